/*
 * Reloads the primary localization table when a language button calls OnChangeLangButtonPressed.
 * On each update event, the two serialized labels get the START_GAME and QUIT_GAME text. The IMGUI
 * buttons fetch the same strings on every OnGUI call, and pressing them does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UIControls
{
	public class UITest : UIBase
	{

		[SerializeField] Text startButtonText;
		[SerializeField] Text quitButtonText;

		public void OnChangeLangButtonPressed(string lang)
		{
			Localization.LocalizationManager.LoadLocalization(lang);
		}

		protected override void OnUpdateLocalization ()
		{
			startButtonText.text = Localization.LocalizationManager.GetText("START_GAME");
			quitButtonText.text = Localization.LocalizationManager.GetText("QUIT_GAME");
		}

		void OnGUI()
		{
			if (GUI.Button(new Rect(10, 10, Screen.width - 20, 30), Localization.LocalizationManager.GetText("START_GAME")))
			{
				
			}
			if (GUI.Button(new Rect(10, 50, Screen.width - 20, 30), Localization.LocalizationManager.GetText("QUIT_GAME")))
			{
				
			}
		}

	}
}
