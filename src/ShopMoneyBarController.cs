/*
 * Shows coin and key totals, filling them immediately on enable and then on each GameController
 * change event.
 */
using UnityEngine;
using UnityEngine.UI;

[DisallowMultipleComponent]
public class ShopMoneyBarController : MonoBehaviour {

	[SerializeField] Text moneyCountText;
	[SerializeField] Text keyCounText;


	void OnEnable () {
		GameController.OnCoinCountChanged.AddListener(OnCoinsUpdated);
		GameController.OnKeysCountChanged.AddListener(OnKeysUpdated);

		OnCoinsUpdated();
		OnKeysUpdated();
	}

	void OnDisable () {
		GameController.OnCoinCountChanged.RemoveListener(OnCoinsUpdated);
		GameController.OnKeysCountChanged.RemoveListener(OnKeysUpdated);
	}

	void OnCoinsUpdated () {
		// Either text may be left unassigned, and then that count is skipped.
		if (!moneyCountText)
			return;
		moneyCountText.text = GameController.instance.coins.ToString();
	}

	void OnKeysUpdated() {
		if (!keyCounText)
			return;
		keyCounText.text = GameController.instance.key.ToString();
	}
}
