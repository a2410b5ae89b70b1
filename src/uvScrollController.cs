/*
 * Has no behaviour, because Start and Update are both empty.
 */
using UnityEngine;

public class uvScrollController : MonoBehaviour
{
    void Start()
    {


    }

    void Update()
    {
        
    }
}
