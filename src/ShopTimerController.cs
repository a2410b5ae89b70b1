/*
 * Drives the timed double-coins offer: it loads the saved end time into GameController, then each
 * frame compares the current time with it. While it is running, the button shows the remaining
 * time with the enabled sprite; once it ends, it shows the price with the disabled sprite. Any
 * change of dailyModifer is saved.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShopTimerController : MonoBehaviour {
	[SerializeField] Text doubleCoinsButtonText;
	[SerializeField] Image buttonImage;
	[SerializeField] Sprite enabledSprite;
	[SerializeField] Sprite disabledSprite;

	InAppPurchase inAppPurchase;

	InAppPurchase getInAppPurchase {
		get {
			if (!inAppPurchase) {
				inAppPurchase = FindObjectOfType<InAppPurchase>();
			}

			return inAppPurchase;
		}
	}

	void OnEnable () {
		if (SaveLoadData.hasSavedDailyModiferTime)
			GameController.instance.nextDoubleCoinsTime = SaveLoadData.LoadDoubleDailyModiferTime();
	}
	
	void Update () {
		if (DateTime.Now < GameController.instance.nextDoubleCoinsTime) {

			if (!GameController.instance.dailyModifer) {
				// Saved only on the off-to-on transition, not every frame.
				GameController.instance.dailyModifer = true;	
				buttonImage.sprite = enabledSprite;
				SaveLoadData.SaveDailyModifer(true);
			}

			GameController.instance.doubleCoinsTimeSpan = GameController.instance.nextDoubleCoinsTime - DateTime.Now;
			// No zero padding: 1 h 5 m 9 s shows as 1:5:9.
			string timerText = GameController.instance.doubleCoinsTimeSpan.Hours.ToString() + ":" +GameController.instance.doubleCoinsTimeSpan.Minutes.ToString() + ":" + GameController.instance.doubleCoinsTimeSpan.Seconds;
			doubleCoinsButtonText.text = timerText;
		}
		else {

			if (GameController.instance.dailyModifer) {
				GameController.instance.dailyModifer = false;	
				SaveLoadData.SaveDailyModifer(false);
				buttonImage.sprite = disabledSprite;
			}

			// After expiry the button shows the price text for the double-stars item.
			doubleCoinsButtonText.text = PurchaseInventoryData.GetItem(PurchaseInventoryItems.SKU_DOUBLE_STARS);
		}

		
		// Keeps the sprite in step when dailyModifer was changed somewhere other than this frame's
		// transition.
		if (GameController.instance.dailyModifer && buttonImage.sprite != enabledSprite) {
			buttonImage.sprite = enabledSprite;
		}

		if (!GameController.instance.dailyModifer && buttonImage.sprite != disabledSprite) {
			buttonImage.sprite = disabledSprite;
		}
	}

	DateTime AddDaysTo(DateTime lastRun, int days)
	{
		DateTime temp = lastRun.AddDays(days);
		// Rebuilding from components drops the sub-second part; AddHoursTo does the same.
		return new DateTime(temp.Year, temp.Month, temp.Day, temp.Hour, temp.Minute, temp.Second);
	}

	DateTime AddHoursTo(DateTime lastRun, int hours)
	{
		DateTime temp = lastRun.AddHours(hours);
		return new DateTime(temp.Year, temp.Month, temp.Day, temp.Hour, temp.Minute, temp.Second);
	}

	public void GetDoubleCoinsButtonHandler() {
		// Buying is blocked while the modifier is still active.
		if (!GameController.instance.dailyModifer)
			getInAppPurchase.PurchaseDoubleStars();
		else
			Debug.Log("Daily modifer already in action");
	}
}
