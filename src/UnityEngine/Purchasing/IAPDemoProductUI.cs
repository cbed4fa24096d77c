using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
	/// <summary>
	/// A <c>IAPDemoProductUI</c> holds the UI elements of a product line item.
	/// </summary>
	[AddComponentMenu("Unity IAP/Demo/IAPDemoProductUI")]
	[DisallowMultipleComponent]
	public class IAPDemoProductUI : MonoBehaviour
	{
		/// <summary>
		/// A button for initiating the purchase of a product.
		/// </summary>
		public UnityEngine.UI.Button purchaseButton;

		/// <summary>
		/// A button for recording the receipt of the purchase of a product.
		/// </summary>
		public UnityEngine.UI.Button receiptButton;

		/// <summary>
		/// The title of a product
		/// </summary>
		public Text titleText;

		/// <summary>
		/// The description of a product
		/// </summary>
		public Text descriptionText;

		/// <summary>
		/// The price of a product, as a localized string.
		/// </summary>
		public Text priceText;
	
		/// <summary>
		/// The status, or error, of a product
		/// </summary>
		public Text statusText;
	}
}
