/*
 * Shows an integer level as a row of child segments, turning on the first `amount` children
 * whenever the value changes.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class SegmentProgressBarController : MonoBehaviour {
	[SerializeField][Range(0,6)] int amountController;

	/// <summary>
	/// Starts at -1 so the first assignment, even 0, differs and refreshes the children.
	/// </summary>
	int currentAmount = -1;

	public int amount {
		get {
			return currentAmount;
		}
		set {
			if (currentAmount != value) {
				currentAmount = value;
				OnValueChanged(currentAmount);
			}
		}
	}

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Mirrors the value into the inspector field for display; this runs in edit mode too.
		amountController = amount;
	}

	void OnValueChanged(int value) {


		for (int i = 0; i < transform.childCount; i++) {
				// Example: value 3 with 6 children turns on children 0–2 and turns off 3–5.
				transform.GetChild(i).gameObject.SetActive(i < value);
				
			
		}
	}
}
