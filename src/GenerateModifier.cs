/*
 * On wake, may spawn the Modifier prefab from Resources at this object's pose. Random.Range(0,
 * 100) returns 0 to 99, so probability 30 passes for 31 of 100 values.
 */
using UnityEngine;

public class GenerateModifier : MonoBehaviour
{
    
    GameObject modifier;
    public int probability = 30;

    void Awake()
    {
        
        if (UnityEngine.Random.Range(0, 100) <= probability )
        {
            modifier = Resources.Load<GameObject>("Items/Modifier/Modifier"); 
            Instantiate( modifier, transform.position, transform.rotation);
        }
	}
}
