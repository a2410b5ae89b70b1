/*
 * Fills the sibling Text with the localized string for key. It does so once in Start and again
 * whenever LocalizationManager fires its update event through the UIBase subscription.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UIControls
{
	/// <summary>
	/// Derives from UIBase class.
	/// Localizes text component attached to the same GameObject.
	/// </summary>
	[RequireComponent(typeof(Text))]
	[DisallowMultipleComponent]
	public class UILocalizationText : UIBase
	{
		[SerializeField] string key;
		Text text;

		/// <summary>
		/// Caches the Text, so GetComponent runs only until a Text is found.
		/// </summary>
		Text getTextComponent
		{
			get
			{
				if (!text)
					text = GetComponent<Text>();
				return text;
			}
		}

		protected override void OnUpdateLocalization ()
		{
			GetText();
		}

		protected override void OnEnable()
		{
			base.OnEnable ();
		}

		protected override void OnDisable()
		{
			base.OnDisable ();
		}

		void GetText()
		{
			getTextComponent.text = Localization.LocalizationManager.GetText(key);
		}

		void Start()
		{
			GetText();
		}
	}
}
