/*
 * Rewarded ad button that grants coinsToAdd when UnityAdsWrapper reports the ad finished.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopWatchAd : MonoBehaviour {

	[SerializeField] Text coinCountText;
	[Range(1, 10000)]
	[SerializeField] int coinsToAdd = 500;

	void OnEnable() {
		coinCountText.text = "Get " + coinsToAdd.ToString()+" coins";
	}

	public void WatchAdButtonHandler() {
		UnityAdsWrapper.Show(OnAdFinished);
	}

	void OnAdFinished() {
		Debug.Log("Ad finished");
		// Runs only from the ad callback, not when the button is pressed.
		GameController.instance.UpdateCoins(coinsToAdd, false);
	}
}
