/*
 * Places two child objects at their configured x positions at Start, then swaps their x positions
 * with a 50% chance, so either object can take either lane.
 */
using UnityEngine;

public class TwoEnemyVariant : MonoBehaviour {

	[SerializeField] private GameObject firestGo;
	[SerializeField] private GameObject secondGo;

	[SerializeField] private float firstPosX;
	[SerializeField] private float secondPosX;

	void Start () {
		// Sets the base layout first so that Toggle always swaps from a known arrangement.
		firestGo.transform.localPosition = new Vector3 (firstPosX, firestGo.transform.localPosition.y, firestGo.transform.localPosition.z);
		secondGo.transform.localPosition = new Vector3 (secondPosX, secondGo.transform.localPosition.y, secondGo.transform.localPosition.z);

		if (Random.Range (0f, 100f) <= 50f) {
			Toggle ();
		}
	}

	/// <summary>
	/// Swaps which object uses which configured x, keeping each object's own y and z.
	/// </summary>
	private void Toggle () {
		firestGo.transform.localPosition = new Vector3 (secondPosX, firestGo.transform.localPosition.y, firestGo.transform.localPosition.z);
		secondGo.transform.localPosition = new Vector3 (firstPosX, secondGo.transform.localPosition.y, secondGo.transform.localPosition.z);
	}

	/// <summary>
	/// An editor menu entry that repeats the Start roll and logs the rolled value.
	/// </summary>
	[ContextMenu("Test")]
	private void Test() {
		float roll = Random.Range (0f, 100f);
		Debug.Log (roll);
		if (roll <= 50f) {
			Toggle ();
		}
	}

}
