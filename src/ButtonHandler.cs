/*
 * Drives one clothing button on the customization screen, whose toParse string has the form
 * "category@id". Clicks pass that string and the price to the parent CustomizeStateUIControls.
 * CheckIsActive compares the string with CC's temporary config to pick the blue or green status
 * sprite. Refresh uses the PlayerPrefs key "<clear name>@<toParse>" to show either "Owned" or the
 * price. On enable, the button registers with the parent controls and then refreshes at the end of
 * that frame.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class ButtonHandler : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] string toParse = null;
    private CustomizeStateUIControls customizeStateUIControls;
    [SerializeField] private UnityEngine.UI.Text text;
    [SerializeField] private Image statusImage;
    [SerializeField] private Sprite checkGreen;
    [SerializeField] private Sprite checkBlue;

    [SerializeField] private Sprite defaultbutton;
    [Range(1, 1000000), SerializeField]
    int count = 100;

    private Image m_Image;

    private Image bgImage
    {
        get
        {
            if (!m_Image)
            {
                m_Image = GetComponent<Image>();
            }
            return m_Image;
        }
    }

    
    private CC cc;
    private CC getCC
    {
        get
        {
            if (!cc)
            {
                cc = FindObjectOfType<CC>();
            }
            return cc;
        }
    }

    public void Awake()
    {
        // OnEnable uses this reference without a null check, so the button must sit under a
        // CustomizeStateUIControls.
        customizeStateUIControls = transform.GetComponentInParent<CustomizeStateUIControls>();
    }
    
    private void OnEnable()
    {
        if (CheckIsActive())
        {
            customizeStateUIControls.SetButton(this);
        }

        customizeStateUIControls.ButtonOnEnable(this);
        StartCoroutine(delayerRefresh());
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        customizeStateUIControls.OnScelectClothButtonPressed(toParse, count, this);
    }

    public void SetInfo(string info)
    {
        toParse = info;
    }
    
    public void SetText()
    {
        var texts = gameObject.GetComponentsInChildren<Text>();
        // Takes the second Text found on this object and its children, so at least two are
        // required.
        text = texts[1];
    }

    public void SetBgImage(Sprite s)
    {
        bgImage.sprite = s;
    }

    public void Refresh()
    {
        if (text)
        {
            if (PlayerPrefs.HasKey(Selector.instance.getClearName + "@" + toParse))
            {
                foreach (Transform tr in statusImage.transform)
                {
                    tr.gameObject.SetActive(false);
                }
                statusImage.sprite = checkGreen;
                CheckIsActive();
            }
            else
            {
                statusImage.sprite = defaultbutton;
                foreach (Transform tr in statusImage.transform)
                {
                    tr.gameObject.SetActive(true);
                }
                
                // Prices of 1000 or more are shown in thousands: 2500 becomes "2.5K" and 1000
                // becomes "1K", while 999 stays "999".
                text.text = count >= 1000 ? (count * 0.001f).ToString("G7") + "K" : count.ToString();
            }
            // Final label: "Owned" when the ownership key exists, otherwise the price in the same
            // format as above.
            text.text = PlayerPrefs.HasKey(Selector.instance.getClearName + "@" + toParse) ? "Owned" : count >= 1000 ? (count * 0.001f).ToString("G7") + "K" : count.ToString();
        }
    }

    public bool CheckIsActive()
    {
        if (getCC == null)
        {
            return false;
        }

        // Expects "category@id" with integer parts; a string without '@' or with non-numeric parts
        // makes the index or Parse throw.
        var parts = toParse.Split('@');

        int category = int.Parse(parts[0]);
        
        // Category 4 is matched by id against a fixed set of four config values rather than a
        // single slot, and any id other than 1 returns false.
        if (category == 4)
        {
            int id = int.Parse(parts[1]);
            switch (id)
            {
                case 1:
                    if (getCC.getTmpConfig[0] == 10
                        && getCC.getTmpConfig[1] == 24
                        && getCC.getTmpConfig[2] == 9
                        && getCC.getTmpConfig[3] == 10)
                    {
                        statusImage.sprite = checkBlue;
                        return true;
                    }
                    else
                    {
                        statusImage.sprite = checkGreen;
                        return false;
                    }
            }
            return false;
        }
        else
        {
            int id = int.Parse(parts[1]);

            // For other categories the id is compared with the config slot at the category index,
            // so "2@5" is active when slot 2 holds 5.
            if (getCC.getTmpConfig[category] == id)
            {
                statusImage.sprite = checkBlue;
                return true;
            }
            else
            {
                statusImage.sprite = checkGreen;
                return false;
            }
        }
    }
    
    [ContextMenu("Find status image")]
    public void SetImage()
    {
        statusImage = transform.FindChild("StatusImage").GetComponent<Image>();
        statusImage.preserveAspect = true;
    }

    private IEnumerator delayerRefresh()
    {
        yield return new WaitForEndOfFrame();
        Refresh();
    }
}
