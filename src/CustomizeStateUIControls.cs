/*
 * Drives the character customization screen: it highlights the chosen item button, shows a price
 * badge for items the current character does not own yet, and buys items when the player has
 * enough coins. Ownership is stored as a PlayerPrefs key made of the selected character's name,
 * "@", and the item's "category@id" string. Selecting an unowned item stores its price and id in
 * currentItems under its category. OnApplyClothButtonPressed later charges from that slot, so a
 * selection must come before applying that category. The glasses button's visibility and icon
 * follow the selected character's AnimationEventReciever.
 */
using MissionSystem;
using System;
using UnityEngine;
using UnityEngine.UI;

public class CustomizeStateUIControls : MonoBehaviour
{
    /// <summary>
    /// A true value hides the glasses button. A false value shows it only when the selected
    /// character has glasses.
    /// </summary>
    public void OnSelectLooksCategory(bool value)
    {
        if (value)
        {
            buttonGlass.gameObject.SetActive(false);
        }
        else
        {
            GameObject selectedCharacter = Selector.instance.selectedObject;
            AnimationEventReciever eventReciever = selectedCharacter.GetComponent<AnimationEventReciever>();
            buttonGlass.gameObject.SetActive(eventReciever.hasGlasses);
        }
    }
    /// <summary>
    /// Found on the root transform in Awake. It receives every selection and purchase so the
    /// character's look can be updated.
    /// </summary>
    private CanvasUI canvasUI;
    [SerializeField]
    private Text[] tags;
    [SerializeField]
    private NeedMoreStarsPopupInCustomizationController needMoreStartPopup;
    [SerializeField]
    private GlassButton buttonGlass;
    [SerializeField]
    private Sprite bgImage_active;
    [SerializeField]
    private Sprite bgImage_deactive;
    [SerializeField]
    private GameObject looksButton;
   
   
    /// <summary>
    /// The previous selection is kept in lastButton so both buttons can be refreshed after a
    /// change.
    /// </summary>
    private ButtonHandler selectedButton;
    ButtonHandler lastButton;
    /// <summary>
    /// Holds the pending purchase for each category, filled on selection and read when apply is
    /// pressed.
    /// </summary>
    Item[] currentItems = new Item[5];

    public void Awake()
    {
        canvasUI = transform.root.GetComponent<CanvasUI>();
    }

    /// <summary>
    /// Every badge starts hidden. The glasses button is shown and set from the selected character,
    /// and the looks button is hidden when ObjectsMoveView's current index is 6.
    /// </summary>
    private void OnEnable()
    {
        foreach (var t in tags)
        {
            t.transform.parent.gameObject.SetActive(false);
        }
        GameObject selectedCharacter = Selector.instance.selectedObject;
        AnimationEventReciever eventReciever = selectedCharacter.GetComponent<AnimationEventReciever>();
        buttonGlass.gameObject.SetActive(eventReciever.hasGlasses);
        buttonGlass.Setup(eventReciever.isEnabled);
        looksButton.SetActive(ObjectsMoveView.instance.getCurrentIndex != 6);
    }
	
    public void ButtonOnEnable(ButtonHandler button)
    {
        button.SetBgImage(bgImage_deactive);
    }
    /// <summary>
    /// toParse has the form "category@itemID", so "2@7" gives category 2 and item 7; a malformed
    /// string makes int.Parse throw. The previous button is set back to the inactive background
    /// before the new one is marked.
    /// </summary>
    public void OnScelectClothButtonPressed(string toParse, int count, ButtonHandler button)
    {
        if (selectedButton)
        {
            selectedButton.SetBgImage(bgImage_deactive);
        }
        lastButton = selectedButton;
        selectedButton = button;

        button.SetBgImage(bgImage_active);

        string[] parts = toParse.Split('@');
        int category = int.Parse(parts[0]);
        int itemID = int.Parse(parts[1]);

        if (category < 4)
        {
            // An owned item hides its badge and is applied as owned (true). An unowned item shows
            // its price and is previewed with false.
            if (PlayerPrefs.HasKey(Selector.instance.getClearName+"@"+toParse))
            {
                if (tags[category].transform.parent.gameObject.activeSelf)
                {
                    tags[category].transform.parent.gameObject.SetActive(false);
                }
                tags[4].transform.parent.gameObject.SetActive(false);
                canvasUI.OnScelectClothButtonPressed(category, itemID, true);
            }
            else
            {
                if (!tags[category].transform.parent.gameObject.activeSelf)
                {
                    tags[category].transform.parent.gameObject.SetActive(true);
                }
                tags[4].transform.parent.gameObject.SetActive(false);
                // Counts from 1000 upward are shown in thousands, so 1500 becomes "1.5K" and 999
                // stays "999".
                tags[category].text = count >= 1000 ? (count * 0.001f).ToString("G7") + "K" : count.ToString();
                currentItems[category].toParse = toParse;
                currentItems[category].cnt = count;

                currentItems[category].category = category;
                currentItems[category].id = itemID;
                canvasUI.OnScelectClothButtonPressed(category, itemID, false);
            }
        }
        else
        {
            // In categories 4 and above, the character's glasses are switched off before the item
            // is applied.
            HandleGlassButton1();
            if (PlayerPrefs.HasKey(Selector.instance.getClearName + "@" + toParse))
            {
                foreach (var t in tags)
                {
                    t.transform.parent.gameObject.SetActive(false);
                }
                tags[4].transform.parent.gameObject.SetActive(false);
                canvasUI.OnScelectClothButtonPressed(category, itemID, true);
            }
            else
            {
                foreach (var t in tags)
                {
                    t.transform.parent.gameObject.SetActive(false);
                }
                tags[4].transform.parent.gameObject.SetActive(true);
                tags[category].text = count >= 1000 ? (count * 0.001f).ToString("G7") + "K" : count.ToString();
                currentItems[category].toParse = toParse;
                currentItems[category].cnt = count;
                currentItems[category].category = category;
                currentItems[category].id = itemID;
                canvasUI.OnScelectClothButtonPressed(category, itemID, false);
            }
        }

        // Both the new and the previous button are refreshed so their looks match the new
        // selection.
        if(selectedButton)
            selectedButton.Refresh();
        if(lastButton)
            lastButton.Refresh();

    }

    /// <summary>
    /// Records the selection without changing any background sprite.
    /// </summary>
    public void SetButton(ButtonHandler button)
    {
        lastButton = selectedButton;
        selectedButton = button;
    }

    /// <summary>
    /// The price stored for the category is compared with the coin balance. An item that is already
    /// owned costs nothing and only reaches the log. If coins are short, the popup gets the
    /// shortfall: a 5000 price with 3200 coins passes 1800.
    /// </summary>
    public void OnApplyClothButtonPressed(int category)
    {
        if (currentItems[category].cnt <= GameController.instance.coins.getValue)
        {
			string parameterToCompare = Selector.instance.getClearName + "@" + currentItems[category].toParse;
            if (!PlayerPrefs.HasKey(parameterToCompare))
			{
				// The ownership key is written before coins are taken, and the GetDress mission
				// then advances once per purchase.
				PlayerPrefs.SetInt(parameterToCompare, 1);
				GameController.instance.UpdateCoins(-currentItems[category].cnt, false);
                Debug.Log(currentItems[category].cnt.ToString() + "   " + GameController.instance.coins.ToString());
                canvasUI.OnScelectClothButtonPressed(category, currentItems[category].id, true);
			    tags[category].transform.parent.gameObject.SetActive(false);
				if (selectedButton)
				    selectedButton.Refresh();

                MissionSystem.Mission.IncrementMissionProgress(Types.GetDress);
			}
        }
        else
        {
            needMoreStartPopup.gameObject.SetActive(true);
            needMoreStartPopup.Setup(currentItems[category].cnt - GameController.instance.coins.getValue);
            Debug.LogWarning("Need More Coins");
        }
        Debug.Log("To Save "+Selector.instance.getClearName + "@" + currentItems[category].toParse);
    }

    /// <summary>
    /// Glasses toggle only when the character has them and the first entry of CC's temporary config
    /// is not 10. The icon is then updated to the new state.
    /// </summary>
    public void HandleGlassButton()
    {
        CC cc = FindObjectOfType<CC>();
        AnimationEventReciever checkEventReciever = cc.character.GetComponent<AnimationEventReciever>();

        if(cc.getTmpConfig[0]!=10 && checkEventReciever.hasGlasses) {
            checkEventReciever.ToggleGlasses();
            buttonGlass.Setup(checkEventReciever.isEnabled);
        }
    }
    /// <summary>
    /// Turns glasses off whenever the character has them, and leaves the button icon unchanged.
    /// </summary>
    public void HandleGlassButton1()
    {
        CC cc = FindObjectOfType<CC>();
        AnimationEventReciever checkEventReciever = cc.character.GetComponent<AnimationEventReciever>();

        if (checkEventReciever.hasGlasses)
        {
            checkEventReciever.SetGlasses(false);
        }
    }
}
