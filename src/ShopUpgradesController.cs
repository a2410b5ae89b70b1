/*
 * Upgrade shop for shield, magnet and multiplier, each treated the same way and tracked by its
 * maxTime. The segment bar shows maxTime in steps of 5. The button shows the next cost from
 * GameController.GetNextCostByCurrentLevel, or Max. A failed upgrade below 30 opens the coin popup
 * with the shortfall. Each successful upgrade refreshes only its own bar and texts.
 */
using UnityEngine;
using UnityEngine.UI;

[DisallowMultipleComponent]
public class ShopUpgradesController : MonoBehaviour {

	[SerializeField] SegmentProgressBarController shieldProgressController;
	[SerializeField] SegmentProgressBarController magnetProgressController;
	[SerializeField] SegmentProgressBarController modiferProgressController;

	[SerializeField] Text shieldButtonText;
	[SerializeField] Text magnetButtonText;
	[SerializeField] Text modiferButtonText;

	[SerializeField] Text shieldDescription;
	[SerializeField] Text magnetDescription;
	[SerializeField] Text modiferDescription;

	[SerializeField] NeedMoreStarsPopupInCustomizationController buyStartPopup;

	string shieldDescriptionText;
	string magnetDescriptionText;
	string modiferDescriptionText;

	private void Awake() {
		// Localized templates are fetched once and reused, with "%" replaced by the current
		// maxTime.
		shieldDescriptionText = Localization.LocalizationManager.GetText("SHIELD_DESC");
		magnetDescriptionText = Localization.LocalizationManager.GetText("MAGNET_DESC");
		modiferDescriptionText = Localization.LocalizationManager.GetText("MULTIPLIER_DESC");
	}

	void OnEnable () {
		Debug.Log("Updating progress bars");
		SetShieldProgressAmount();
		SetMagnetProgressAmount();
		SetModiferProgressAmount();
		SetMagnetButtonText();
		SetShieldButtonText();
		SetModiferButtonText();
	}

	public void UpdgradeMagnet() {
		if (GameController.instance.UpdgradeMagnet()) {
			SetMagnetProgressAmount();
			SetMagnetButtonText();
		}
		else {
			// A failure below 30 is treated as a coin shortfall; at 30 or more nothing is shown.
			if (GameController.instance.t_magnet.maxTime < 30f) {
				buyStartPopup.gameObject.SetActive(true);
				// Example: next cost 800 with 650 coins asks for 150.
				int needCoins = GameController.GetNextCostByCurrentLevel(GameController.instance.t_magnet.maxTime) - GameController.instance.coins.getValue;
				buyStartPopup.Setup(needCoins);
			}
		}
	}

	public void UpdgradShield() {
		if (GameController.instance.UpdgradeShield()) {
			SetShieldProgressAmount();
			SetShieldButtonText();
		} 
		else {
			if (GameController.instance.t_shield.maxTime < 30f) {
				buyStartPopup.gameObject.SetActive(true);
				int needCoins = GameController.GetNextCostByCurrentLevel(GameController.instance.t_shield.maxTime) - GameController.instance.coins.getValue;
				buyStartPopup.Setup(needCoins);
			}
		}
	}

	public void UpdgradeModifer() {
		if (GameController.instance.UpdgradeModifer()) {
			SetModiferProgressAmount();
			SetModiferButtonText();
		}
		else {
			if (GameController.instance.t_modifier.maxTime < 30f) {
				buyStartPopup.gameObject.SetActive(true);
				int needCoins = GameController.GetNextCostByCurrentLevel(GameController.instance.t_modifier.maxTime) - GameController.instance.coins.getValue;
				buyStartPopup.Setup(needCoins);
			}
		}
	}

	void SetMagnetButtonText() {
		int cost = GameController.GetNextCostByCurrentLevel(GameController.instance.t_magnet.maxTime);

		// Zero or negative cost shows Max; 1500 becomes 1.5K and 2000 becomes 2K, since G7 drops
		// trailing zeros.
		magnetButtonText.text = cost > 0 ? cost >= 1000 ? (cost*0.001f).ToString("G7")+"K" : cost.ToString()  : "Max";
		magnetDescription.text = magnetDescriptionText.Replace("%",GameController.instance.t_magnet.maxTime.ToString());
	}

	void SetShieldButtonText() {
		int cost = GameController.GetNextCostByCurrentLevel(GameController.instance.t_shield.maxTime);

		shieldButtonText.text = cost > 0 ? cost >= 1000 ? (cost*0.001f).ToString("G7")+"K" : cost.ToString()  : "Max";
		shieldDescription.text = shieldDescriptionText.Replace("%",GameController.instance.t_shield.maxTime.ToString());
	}

	void SetModiferButtonText() {
		int cost = GameController.GetNextCostByCurrentLevel(GameController.instance.t_modifier.maxTime);

		modiferButtonText.text = cost > 0 ? cost >= 1000 ? (cost*0.001f).ToString("G7")+"K" : cost.ToString()  : "Max";
		modiferDescription.text = modiferDescriptionText.Replace("%",GameController.instance.t_modifier.maxTime.ToString());
	}

	void SetShieldProgressAmount() {
		// Integer division: maxTime 17.5 floors to 17, and 17 / 5 gives 3 segments.
		shieldProgressController.amount = Mathf.FloorToInt(GameController.instance.t_shield.maxTime) / 5 ;
	}

	void SetMagnetProgressAmount() {
		magnetProgressController.amount = Mathf.FloorToInt(GameController.instance.t_magnet.maxTime) / 5;
	}

	void SetModiferProgressAmount() {
		modiferProgressController.amount = Mathf.FloorToInt(GameController.instance.t_modifier.maxTime) / 5;
	}
}
