/*
 * Shows the shield count through CountButton.SetText and refreshes it on OnShieldUpdated,
 * listening only while enabled.
 */
using UnityEngine;

public class ShieldViewInfo : CountButton {

	void OnEnable () {
        GameController.OnShieldUpdated.AddListener(OnShieldUpdatedEvent);
        SetText(GameController.instance.shields.ToString());
	}

	void OnDisable () {
        GameController.OnShieldUpdated.RemoveListener(OnShieldUpdatedEvent);
    }

	void OnShieldUpdatedEvent () {
		SetText(GameController.instance.shields.ToString());
	}

}
