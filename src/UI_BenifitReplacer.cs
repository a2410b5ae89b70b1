/*
 * On each enable, writes the localized PROFIT text, a space and textToAdd into the sibling Text.
 */
using UnityEngine;
using UnityEngine.UI;

public  class UI_BenifitReplacer : MonoBehaviour {

	Text text;

	[SerializeField]
	string textToAdd;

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
		getTextComponent.text = Localization.LocalizationManager.GetText("PROFIT") + " " +  textToAdd;
	}

    void Update()
    {}
}
