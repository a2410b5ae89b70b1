/*
 * A singleton relay that UI code calls to raise change-button and custom-button clicks, passing
 * each to the listeners subscribed to the matching event. When nothing is subscribed, a click does
 * nothing.
 */
using UnityEngine;

public class EventSystem : MonoBehaviour {
	public delegate void ClickChange(Changes c);
	public event ClickChange OnClickChangeButton;

	public delegate void ClickCustom ();
	public event ClickCustom OnClickCustomButton;

	private static EventSystem _instance;

	public static EventSystem instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<EventSystem> ();
			}
			return _instance;
		}
	}

	public void OnClickChange(Changes c) {
		if (OnClickChangeButton != null) {
			OnClickChangeButton (c);
		}
	}

	public void OnClickCustom() {
		if (OnClickCustomButton != null) {
			OnClickCustomButton ();
		}
	}

	/// <summary>
	/// Awake claims the slot only if the instance getter has not already found an object. A second
	/// copy is kept but never returned by instance.
	/// </summary>
	void Awake () {
		if (_instance == null) {
			_instance = this;
		}
	}
}
