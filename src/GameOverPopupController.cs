/*
 * Game over popup. On enable it shows the coins earned this run and the distance floored to a
 * whole number, then listens for coin changes until disabled. If a case was found this run, it
 * opens the case unless it is already opening. Its buttons let the player spend a key to continue
 * with a shield, watch an ad, or leave. The replay and shop buttons set a GameManager flag and
 * then leave.
 */
using Localization;
using UnityEngine;
using UnityEngine.UI;

public class GameOverPopupController : MonoBehaviour {
    [SerializeField]
    private Text description;
    [SerializeField]
    private Text distance;
    [SerializeField]
    private GameObject watchAdButton;

    public void OnUseLifeButtonPressed()
    {
        // Continuing needs at least one key. It clears GameOver, spends one key, activates a
        // shield and resumes normal time; with no keys it only logs.
        if (GameController.instance.key.getValue > 0)
        {
            GameManager.instance.GameOver = false;
            GameController.instance.UpdateKeys(-1);
            GameController.instance.ActiveShield();
            Time.timeScale = 1;
        }
        else
        {
            Debug.Log("No lifes");
        }
    }

    public void OnLeaveButtonPressed()
    {
        GameManager.instance.GameOver = false;
        Time.timeScale = 1;
        GameManager.instance.SetAllowToLoadLevel();
    }
   
    void OnEnable()
    {
        description.text = GameController.instance.coinsThisGame.ToString();
        distance.text = Mathf.FloorToInt(GameController.instance.distance.getValue).ToString();
        watchAdButton.SetActive(true);
        // Added here and removed in OnDisable, so each enable adds the listener once.
        GameController.OnCoinThisGameCountChanged.AddListener(OnCoinsUpdated);

        if (GameController.instance.foundCaseInCurrentGame)
        {
            if (GameController.instance.caseViewController == null)
            {
                // The case view is looked up only when no reference is cached.
                GameController.instance.caseViewController = FindObjectOfType<CaseViewController>();
            }

            // A case already opening is not opened again.
            if (GameController.instance.caseViewController.getIsOpreningProcess)
            {
                return;
            }

            GameController.instance.caseViewController.OpenCase();
        }
    }

    void OnDisable()
    {
        GameController.OnCoinThisGameCountChanged.RemoveListener(OnCoinsUpdated);
    }

    void OnCoinsUpdated()
    {
        description.text = GameController.instance.coinsThisGame.ToString();
    }

    void OnKeysUpdated()
    {
    }

    public void WatchAdButtonHandler()
    {
        UnityAdsWrapper.Show(OnAdFinished);
    }

	private void OnAdFinished()
	{
		Debug.Log("Ad finished");
		// Grants this run's coins a second time, so 120 earned this run adds 120 more. The button
		// is then hidden until the popup is enabled again.
		GameController.instance.UpdateCoins(GameController.instance.coinsThisGame.getValue, false);
		description.text = GameController.instance.coinsThisGame.ToString();
		watchAdButton.SetActive(false);
	}

    /// <summary>
    /// The flag is set before leaving so GameManager can act on it when the level loads.
    /// </summary>
    public void HandlePlayButton()
    {
        GameManager.instance.replayTrigger = true;
        OnLeaveButtonPressed();
    }

    public void HandleShopButton()
    {
        GameManager.instance.shopTrigger = true;
        OnLeaveButtonPressed();
    }
}
