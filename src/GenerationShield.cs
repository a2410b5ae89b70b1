/*
 * On wake, may spawn the Shield prefab from Resources at this object's pose. The roll covers 0 to
 * 99, so probability 30 gives a 31% chance.
 */
using UnityEngine;

public class GenerationShield : MonoBehaviour
{

    GameObject shield;
    public int probability = 30;

    void Awake()
    {
        
        if (UnityEngine.Random.Range(0, 100) <= probability )
        {
            shield = Resources.Load<GameObject>("Items/Shield/Shield"); 
            Instantiate( shield, transform.position, transform.rotation);
        }
	}
}
