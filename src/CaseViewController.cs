using System;
using System.Collections;
using Localization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Opens a case: after a short wait the Suitecase draws the prize, which is paid and shown in the
/// view until it is closed.
/// </summary>
[RequireComponent(typeof(Suitecase))]
public class CaseViewController : MonoBehaviour
{
	[SerializeField]
	private GameObject view;
	[SerializeField]
	private Text prizeText;
	[SerializeField]
	private float openTime = 1f;

	private bool isOpeningProcess;
	public bool getIsOpreningProcess
	{
		get { return isOpeningProcess; }
	}

	public bool isActive
	{
		get { return view.activeSelf; }
	}

	public void OpenCase()
	{
		StartCoroutine(Open());
	}

	public void OnCloseButtonPressed()
	{
		view.SetActive(false);
	}

	/// <summary>
	/// The wait runs in unscaled time, so a case also opens while the game is paused.
	/// </summary>
	private IEnumerator Open()
	{
		isOpeningProcess = true;
		view.SetActive(true);
		prizeText.text = string.Empty;
		for (float timer = openTime; timer > 0; timer -= Time.unscaledDeltaTime)
		{
			yield return null;
		}

		Prizes prize = GetComponent<Suitecase>().OpenSuitecase();
		// Suitecase reads this count to allow a jackpot.
		SPlayerPrefs.SetInt("TOTAL_CASES_OPEND", SPlayerPrefs.GetInt("TOTAL_CASES_OPEND", 0) + 1);
		switch (prize.id)
		{
			case PrizesID.HP:
				GameController.instance.UpdateKeys(prize.amount);
				break;
			case PrizesID.SHIELD:
				GameController.instance.UpdateShields(prize.amount);
				break;
			case PrizesID.MODIFER:
				// A day of double coins, read by ShopTimerController as a bought one is.
				GameController.instance.nextDoubleCoinsTime = DateTime.Now.AddDays(1);
				SaveLoadData.SaveDoubleDailyModiferTime(GameController.instance.nextDoubleCoinsTime);
				break;
			default:
				GameController.instance.UpdateCoins(prize.amount, false);
				break;
		}
		GameController.instance.foundCaseInCurrentGame = false;
		prizeText.text = LocalizationManager.GetText("PRIZE_" + prize.id).Replace("%", prize.amount.ToString());
		isOpeningProcess = false;
	}
}
