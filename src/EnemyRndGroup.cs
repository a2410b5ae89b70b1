/*
 * Re-enables every listed object and then disables one chosen at random. If objectToMove is
 * active, it takes over the disabled object's local position. Start runs this once, and the
 * context menu repeats it in the editor.
 */
using UnityEngine;

public class EnemyRndGroup : MonoBehaviour {
    [SerializeField] private GameObject[] objectsToDelet;
    [SerializeField] private GameObject objectToMove;

    void Start()
    {
        foreach (GameObject child in objectsToDelet)
        {
            child.SetActive(true);
        }

        OnStart();
    }

    [ContextMenu("Test")]
    private void Test()
    {
        foreach (GameObject child in objectsToDelet)
        {
            child.SetActive(true);
        }

        OnStart();
    }

    private void OnStart()
    {
        // The index ranges from 0 to Length - 1.
        int n = Random.Range(0, objectsToDelet.Length);

        if(objectToMove.activeSelf)
            objectToMove.transform.localPosition = objectsToDelet[n].transform.localPosition;

        objectsToDelet[n].SetActive(false);
    }
}
