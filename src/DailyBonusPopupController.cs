/*
 * Shows a daily bonus as the amount followed by the localized STARS text, and hides itself when
 * closed.
 */
using Localization;
using UnityEngine;
using UnityEngine.UI;

public class DailyBonusPopupController : MonoBehaviour {
    [SerializeField]
    private Text amountText;

    public void Generate(int amount)
    {
        amountText.text = amount.ToString() +" "+ LocalizationManager.GetText("STARS");
    }
    public void CloseButtonHandler()
    {
        gameObject.SetActive(false);
    }
}
