/*
 * Runs the popup offered after game over: it nearly freezes time, drains a countdown bar, and its
 * button revives the player by spending a key, watching a rewarded ad or starting a purchase.
 * OnEnable picks the dialog layout and subscribes to the GameController key and purchase events,
 * and OnDisable removes them. The pause flag stops the drain and blocks further presses while an
 * ad or purchase is pending. A finished ad starts a three-second countdown in Update before play
 * resumes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SaveMePopupController : MonoBehaviour {

	/// <summary>
	/// Fixed-step seconds for a full drain, and also the divisor that maps amount to the 0..1 bar
	/// fill.
	/// </summary>
	[SerializeField][Range(1,10)] float statusBarElapseTime;
	[SerializeField] StatusBarController statusBar;
	[SerializeField] Text lifesCntText;
	[SerializeField] GameOverPopupController gameOverPopupController;
	[SerializeField] Sprite iconUseLife;
	[SerializeField] Sprite iconShopLife;
	[SerializeField] Sprite iconVideoLife;
	[SerializeField] Image lifeImage;

	[SerializeField] float dialogDefaultSize = 312f;
	[SerializeField] float dialogBigSize = 624f;

	[SerializeField] GameObject defaultButton;
	[SerializeField] GameObject videoButtonButton;

	[SerializeField] RectTransform dialog;

	[SerializeField] CoundownController coundownController;


	/// <summary>
	/// Static, so it outlives the popup; once an ad has revived the player, the ad paths and the
	/// tall video layout are skipped.
	/// </summary>
	public static bool adUsedThisGame = false;
	public float amount { get; private set; }
	bool pointerIn;

	/// <summary>
	/// Static count of completed VungleControls ads; after two, presses fall through to the
	/// AdColony and purchase paths.
	/// </summary>
	static int vungleShowTimes;

	[SerializeField]
	bool pause = false;

	void FixedUpdate() {

		if (!GameManager.instance.GameOver)
			return;

		if (pause)
			return;

		if (amount > 0f) { 
            // Holding the button outside this element multiplies the drain: with elapse 5 and
            // fixedDeltaTime 0.02, a step removes 0.2 instead of 0.02, so 25 steps empty the bar
            // instead of 250.
            amount -= Time.fixedDeltaTime * (Input.GetMouseButton(0) && !pointerIn ? statusBarElapseTime * 2 : 1f);
			statusBar.SetAmount(Mathf.Clamp01(amount / statusBarElapseTime));
		}
	}

	void OnEnable() {

		// Child 1 is hidden when an ad finishes, so it is shown again each time the popup opens.
		this.transform.GetChild(1).gameObject.SetActive(true);

		// A near-zero time scale freezes scaled-time gameplay behind the popup, which is why the
		// after-ad countdown uses unscaled time.
		Time.timeScale = 1e-09f;
		pause = false;

		amount = statusBarElapseTime;
		statusBar.SetAmount(Mathf.Clamp01(amount / statusBarElapseTime));

		GameController.OnKeysCountChanged.AddListener(OnKeysUpdated);
		GameController.OnPurchaseFailed.AddListener(OnPurchaseFailed);
		GameController.OnPurchaseSucceded.AddListener(OnPurchaseSucceded);

		// if has life
		if (GameController.instance.key.getValue > 0) {
			// The tall layout with the video button appears only when no keys are left, no ad has
			// been used this game and an AdColony ad is ready.
			ToggleDialogView(false);
		}
		// if no life
		else {
			
			//first time
			if (!adUsedThisGame && AdColonyControls.isAdvertAvailable)
				ToggleDialogView(true);
			else
				ToggleDialogView(false);
		}

		// Fill the key count now, because the listener fires only on later changes.
		OnKeysUpdated();

		pointerIn = false;
	}

	void OnDisable() {
		GameController.OnKeysCountChanged.RemoveListener(OnKeysUpdated);
		GameController.OnPurchaseFailed.RemoveListener(OnPurchaseFailed);
		GameController.OnPurchaseSucceded.RemoveListener(OnPurchaseSucceded);
	}

	void OnKeysUpdated() {
		// Zero and negative counts both display as 0.
		if (GameController.instance.key.getValue <= 0)
			lifesCntText.text = "0";
		else
			lifesCntText.text = GameController.instance.key.ToString();
	}

	void OnPurchaseFailed() {
		pause = false;
		// Zeroing amount stops FixedUpdate draining; the bar keeps its last drawn fill.
		amount = 0f;
    }

    void OnPurchaseSucceded() {
        pause = false;

        // Same revive as spending an owned key: shield on, GameOver cleared, one key taken, time
        // scale back to 1.
        GameController.instance.ActiveShieldCheat();
        GameManager.instance.GameOver = false;
        GameController.instance.UpdateKeys(-1);

        Time.timeScale = 1;
    }

    bool dir = false;
	/// <summary>
	/// Editor test from the component context menu; each run flips between the tall and default
	/// layouts.
	/// </summary>
	[ContextMenu("Test")]
	public void TestToglleDialog() {
		dir = !dir;
		ToggleDialogView(dir);
	}


	void ToggleDialogView(bool value) {
		if (value) {
			videoButtonButton.SetActive(true);
			defaultButton.SetActive(false);
			// Only the height changes; the width is kept from the current sizeDelta.
			dialog.sizeDelta = new Vector2(dialog.sizeDelta.x, dialogBigSize);
		} else {
			videoButtonButton.SetActive(false);
			defaultButton.SetActive(true);
			dialog.sizeDelta = new Vector2(dialog.sizeDelta.x, dialogDefaultSize);
		}
	}

	IEnumerator delayedTimeScale() {
		yield return new WaitForSeconds(1f);
	}


	public void OnUseLifeButtonPressed() {

		// Ignore presses while an ad or purchase from an earlier press is still pending.
		if (pause)
			return;

		// if has life
		if (GameController.instance.key.getValue > 0) {
            GameController.instance.ActiveShieldCheat();
            GameManager.instance.GameOver = false;
            GameController.instance.UpdateKeys(-1);

            Time.timeScale = 1;
			gameObject.SetActive(false);

			return;
		} 

        if (vungleShowTimes<2)
        {
            if (!adUsedThisGame && VungleControls.isAdvertAvailable)
            {
                pause = true;
                VungleControls.ShowAd(()=> {
                    vungleShowTimes++;
                    OnAdFinishedEventHandler();
        });
            return;
            }
            else
            {
            // show popup 20 hp
            InAppPurchase inapp = FindObjectOfType<InAppPurchase>();
            // The result comes back through OnPurchaseSucceded or OnPurchaseFailed, and both clear
            // pause.
            inapp.Purchase20hp();

                pause = true;
                return;
            }
        }   

        if (!adUsedThisGame && AdColonyControls.isAdvertAvailable) {
			pause = true;

			AdColonyControls.ShowAd(OnAdFinishedEventHandler);
			return;
		}

		// show popup 20 hp
		{
			InAppPurchase inapp = FindObjectOfType<InAppPurchase>();
			inapp.Purchase20hp();
		}

		pause = true;

		return;
    }

	void OnAdFinishedEventHandler() {
        adUsedThisGame = true;
        // No key is spent here: the countdown shows, child 1 hides, and Update revives the player
        // after 3 seconds.
        coundownController.gameObject.SetActive(true);
		transform.GetChild(1).gameObject.SetActive(false);


        timeout = true;
        timer = 3f;

    }

    float timer;
    bool timeout;

    private void Update() {

        if (!coundownController)
            return;

        if (timeout) {
            // Unscaled time, because the time scale is still near zero while the popup is up.
            timer -= Time.unscaledDeltaTime;
            coundownController.SetTime(timer);

            if (timer <= 0) {
                coundownController.gameObject.SetActive(false);
                timeout = false;

                pause = false;

                Time.timeScale = 1;

                GameController.instance.ActiveShieldCheat();
                GameManager.instance.GameOver = false;
            }
        }
    }

    public void OnPointEnter() {
		pointerIn = true;
	}

	public void OnPointExit() {
		pointerIn = false;
	}
}
