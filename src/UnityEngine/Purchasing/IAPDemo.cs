namespace UnityEngine.Purchasing
{
	/// <summary>
	/// Holds references for the product list, restore, login and validate buttons, and the version
	/// text. Only one may exist per GameObject, and no behaviour is defined here.
	/// </summary>
	[AddComponentMenu("Unity IAP/Demo/IAP Demo")]
	[DisallowMultipleComponent]
	public class IAPDemo : MonoBehaviour
	{
		/// <summary>
		/// A UI template. Cloned to create a line item for each product.
		/// </summary>
		public GameObject productUITemplate;

		/// <summary>
		/// The content panel which holds the list of products.
		/// </summary>
		public RectTransform contentRect;


		/// <summary>
		/// A button to use to restore transactions.
		/// </summary>
		public UnityEngine.UI.Button restoreButton;

		/// <summary>
		/// A button to use to login.
		/// </summary>
		public UnityEngine.UI.Button loginButton;

		/// <summary>
		/// A button to use to validate an Apple receipt.
		/// </summary>
		public UnityEngine.UI.Button validateButton;

		/// <summary>
		/// A text area for displaying version number.
		/// </summary>
		public UnityEngine.UI.Text versionText;
	}
}
