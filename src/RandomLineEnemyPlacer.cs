/*
 * Places the object in a random lane by setting its local x, at start or from the inspector's
 * Setup menu item. Random.Range with ints excludes the maximum, so the defaults -1 and 2 give -1,
 * 0 or 1. Doubling these yields an x of -2, 0 or 2.
 */
using UnityEngine;

public class RandomLineEnemyPlacer : MonoBehaviour
{
    [SerializeField] private int minRange = -1;
    [SerializeField] private int maxRange = 2;
	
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
        int pos = Random.Range(minRange, maxRange);

        SetPositionX(pos * 2);
    }
}
