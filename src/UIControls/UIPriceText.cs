using UnityEngine;
using UnityEngine.UI;

namespace UIControls
{
	/// <summary>
	/// Shows the price of a purchase inventory item
	/// in the text component attached to the same GameObject.
	/// </summary>
	[DisallowMultipleComponent]
	[RequireComponent(typeof(Text))]
	public class UIPriceText : MonoBehaviour
	{
		[SerializeField] PurchaseInventoryItems key;
		Text text;

		Text getTextComponent
		{
			get
			{
				if (!text)
					text = GetComponent<Text>();
				return text;
			}
		}

		/// <summary>
		/// The price is read again on every enable, so a changed price shows the next time the
		/// label appears.
		/// </summary>
		void OnEnable()
		{
			getTextComponent.text = System.String.Empty;
			getTextComponent.text = PurchaseInventoryData.GetItem(key);
		}
	}
}
