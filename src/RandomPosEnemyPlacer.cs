/*
 * Sets the object's local x to one randomly chosen entry of positions, at start or from the
 * inspector's Setup menu item. The local y and z stay the same. positions must have at least one
 * entry.
 */
using UnityEngine;

public class RandomPosEnemyPlacer : MonoBehaviour
{
    [SerializeField] private float[] positions;
	
	void Start ()
    {
        Setup();
	}

    public void SetPositionX(float value)
    {
        transform.localPosition = new Vector3(value, transform.localPosition.y, transform.localPosition.z);
    }

    [ContextMenu("Setup")]
    private void Setup()
    {
        int pos = Random.Range(0, positions.Length);

        SetPositionX(positions[pos]);
    }
}
