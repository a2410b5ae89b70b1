/*
 * The trigger callback has an empty body, so contacts do nothing.
 */
using UnityEngine;

public class DestroyCoins : MonoBehaviour {

	void OnTriggerEnter(Collider __col)
    {
    }
}
