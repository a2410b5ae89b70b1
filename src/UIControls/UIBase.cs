using UnityEngine;

namespace UIControls
{
	/// <summary>
	/// Base class for objects attached to GUI components (e.g. Text, Button etc.).
	/// Adds handling for Localization events.
	/// </summary>
	public class UIBase : MonoBehaviour
	{
		/// <summary>
		/// Overrides must call the base method, or localization updates are never received.
		/// </summary>
		protected virtual void OnEnable()
		{
			Localization.LocalizationManager.AddListener(OnUpdateLocalization);
		}

		protected virtual void OnDisable()
		{
			Localization.LocalizationManager.RemoveListener(OnUpdateLocalization);
		}

		/// <summary>
		/// Called by LocalizationManager class
		/// </summary>
		protected virtual void OnUpdateLocalization()
		{
			
		}
	}
}
