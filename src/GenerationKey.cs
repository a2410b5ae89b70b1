/*
 * On wake, may spawn the Key prefab from Resources at this object's pose. The roll covers 0 to 99,
 * so the default of 10 passes 11 of 100 times.
 */
using UnityEngine;

public class GenerationKey : MonoBehaviour
{

    GameObject key;
    public int probability = 10;


    void Awake()
    {
        
        if (UnityEngine.Random.Range(0, 100) <= probability )
        {

            
            key = Resources.Load<GameObject>("Items/Key/Key"); 
            Instantiate( key, transform.position, transform.rotation);
        }
	}
}
