/*
 * On wake, may spawn the Magnet prefab from Resources at this object's pose. The roll covers 0 to
 * 99, so probability 30 gives a 31% chance.
 */
using UnityEngine;

public class GenerationMagnet : MonoBehaviour
{

    GameObject magnet;
    public int probability = 30;

    void Awake()
    {
        
        if (UnityEngine.Random.Range(0, 100) <= probability )
        {
            magnet = Resources.Load<GameObject>("Items/Magnet/Magnet"); 
            Instantiate( magnet, transform.position, transform.rotation);
        }
	}
}
