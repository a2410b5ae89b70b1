/*
 * Opens a case for a coin price, or shows the popup with how many coins are missing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopOpenCase : MonoBehaviour {

	[SerializeField] CaseViewController caseView;
	[SerializeField] Text casebuttonText;

	[SerializeField] NeedMoreStarsPopupInCustomizationController buyStartPopup;
	
	[Range(1,10000)]
	[SerializeField] int caseCost = 500;

	void OnEnable () {
		casebuttonText.text = caseCost.ToString();
	}

	public void HandleOpenCaseButton() {
		
		if (GameController.instance.coins.getValue >= caseCost) {
			caseView.OpenCase();
			GameController.instance.UpdateCoins(-caseCost, false);
		}
		else {
			buyStartPopup.gameObject.SetActive(true);
			// Example: cost 500 with 320 coins asks for 180.
			int needCoins = caseCost - GameController.instance.coins.getValue;
			buyStartPopup.Setup(needCoins);
		}
	}
}
