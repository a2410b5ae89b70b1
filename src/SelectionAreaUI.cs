/*
 * Highlights the selection element whose position matches the saved character index, on enable and
 * on each character-change event.
 */
using UnityEngine;

public class SelectionAreaUI : MonoBehaviour {
	[SerializeField] SelectionAreaElement[] elements;


	void OnEnable () {
		Selector.OnChangeCharNameEvent.AddListener(HandleOnChangeCharNameEvent);
		ApplySelection();
	}

	void OnDisable() {
		Selector.OnChangeCharNameEvent.RemoveListener(HandleOnChangeCharNameEvent);
	}

	/// <summary>
	/// The event's string is ignored; the index is read again from PlayerPrefs.
	/// </summary>
	void HandleOnChangeCharNameEvent (string value) {
		ApplySelection();
	}

	void ApplySelection() {


		// PlayerPrefs.GetInt returns 0 for a missing key, so the first element is highlighted by
		// default.
		int characterIndex = PlayerPrefs.GetInt("CURRENT_CHAR_INDEX");

		int curIdx = 0;
		foreach (var element in elements) {

			element.SetActive(curIdx == characterIndex);

			curIdx++;
		}
	}
}
