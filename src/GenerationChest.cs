/*
 * On wake, may spawn the Chest prefab from Resources at this object's pose. The integer roll
 * covers 0 to 99 and passes when it is at most probability, so 30 gives a 31% chance.
 */
using UnityEngine;

public class GenerationChest : MonoBehaviour
{

    GameObject chest;
    public int probability = 30;

    void Awake()
    {
        
        if (UnityEngine.Random.Range(0, 100) <= probability )
        {
            chest = Resources.Load<GameObject>("Items/Chest/Chest"); 
            Instantiate( chest, transform.position, transform.rotation);
        }
	}
	// Use this for initialization
	void Start ()
    {
       
	
	}
	
	void Update () 
    {
	
	}
}
