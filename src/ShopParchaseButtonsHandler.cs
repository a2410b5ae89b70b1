/*
 * Shop buttons that forward each purchase to the scene's InAppPurchase object and hide the
 * starter-kit button once it has been bought.
 */
using UnityEngine;

public class ShopParchaseButtonsHandler : MonoBehaviour {

	[SerializeField] GameObject buttonStarterKit;

	InAppPurchase inAppPurchase;
	InAppPurchase getInAppPurchase {
		get {
			// Unity's overloaded ! is also true for a destroyed object, so the cache is looked up
			// again then.
			if (!inAppPurchase) {
				inAppPurchase = FindObjectOfType<InAppPurchase>();
			}

			return inAppPurchase;
		}
	}
	
	void OnEnable () {
		// The mere presence of the key marks the starter pack as already bought.
		if (PlayerPrefs.HasKey("HAS_STARTER_PACK") && buttonStarterKit.activeSelf) {
			buttonStarterKit.SetActive(false);
		}
	}

	public void PurchaseStarterKitButtonHandler() {
		getInAppPurchase.PurchaseStarterKit(PurchaseStarterKitCallback);
	}

	void PurchaseStarterKitCallback() {
		buttonStarterKit.SetActive(false);
	}

	public void PurchaseHillStarsButtonHandler() {
		getInAppPurchase.PurchaseHillStars();
	}

	public void PurchaseArmfulOfStarsButtonHandler() {
		getInAppPurchase.PurchaseArmfulOfStars();
	}

	public void PurchaseStarBagButtonHandler() {
		getInAppPurchase.PurchaseStarBag();
	}

	public void PurchaseBoxStarsButtonHandler() {
		getInAppPurchase.PurchaseBoxStars();
	}

	public void PurchaseCarStarsButtonHandler() {
		getInAppPurchase.PurchaseCarStars();
	}

	public void Purchase20hpButtonHandler() {
		getInAppPurchase.Purchase20hp();
	}

	public void Purchase120hpButtonHandler() {
		getInAppPurchase.Purchase120hp();
	}

	public void Purchase300hpButtonHandler() {
		getInAppPurchase.Purchase300hp();
	}
}
