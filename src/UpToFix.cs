/*
 * On each enable, fills the sibling Text with the localized UP_TO string, replacing every '%' with
 * cnt.
 */
using UnityEngine;
using UnityEngine.UI;

public  class UpToFix : MonoBehaviour {

	Text text;

	[SerializeField]
	string cnt;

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
		getTextComponent.text = Localization.LocalizationManager.GetText("UP_TO").Replace ("%", cnt);
	}

    void Update()
    {}
}
