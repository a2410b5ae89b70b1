/*
 * Sets the sibling Text on each enable. With useReplace, every '%' in the localized text becomes
 * textToAdd; otherwise textToAdd and a space come before it. Language changes are not picked up
 * until the next enable.
 */
using UnityEngine;
using UnityEngine.UI;

public  class UILocalizationTextReplacer : MonoBehaviour {

	Text text;

	[SerializeField]
	string textToAdd;

    [SerializeField]
	string key;

    [SerializeField]
	bool useReplace;

	Text getTextComponent
	{
		get
		{
			if (!text)
				text = GetComponent<Text>();
			return text;
		}
	}

	void OnEnable () {
        if (useReplace)
        {
            getTextComponent.text = Localization.LocalizationManager.GetText(key).Replace ("%", textToAdd);
        }
        else
        {
            getTextComponent.text = textToAdd + " " + Localization.LocalizationManager.GetText(key);
        }
	}

    void Update()
    {}
}
