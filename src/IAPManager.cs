using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Purchasing;
using Newtonsoft.Json;

/// <summary>
/// In-app purchases through the store. A paid product's receipt goes to the server, which checks it
/// and grants the goods (the roulette product pays a roulette spin instead). A failed or unpaid
/// purchase only takes the loading screen away; nothing is granted.
/// </summary>
public class IAPManager : SCSingleton<IAPManager>, IStoreListener
{
	// store_type sent with a receipt
	public const int STORE_TYPE_GOOGLE = 1;
	public const int STORE_TYPE_APPLE = 2;

	public const string ROULETTE_PRODUCT_GOOGLE = "com.vellefen.shootingchampion_a_roulette";
	public const string ROULETTE_PRODUCT_IOS = "com.vellefen.shootingchampion_i_roulette";

	private IStoreController m_xStoreController = null;
	private IExtensionProvider m_xStoreExtensionProvider = null;

	void Start()
	{
		// Only the roulette product has a fixed id; the shop's products come with the server's shop
		// lists and are added to the store when first bought.
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		builder.AddProduct(GetPlatformProductID(ROULETTE_PRODUCT_GOOGLE, ROULETTE_PRODUCT_IOS), ProductType.Consumable);

		UnityPurchasing.Initialize(this, builder);
	}

	private bool IsIOS()
	{
		return Application.platform == RuntimePlatform.IPhonePlayer;
	}

	private string GetPlatformProductID(string strGoogleID, string strIosID)
	{
		return IsIOS() ? strIosID : strGoogleID;
	}

	/// <summary>
	/// Shows the loading screen and starts the store purchase of the platform's product id. The
	/// answer comes to ProcessPurchase (paid) or OnPurchaseFailed.
	/// </summary>
	public void BuyProductID(string strGoogleID, string strIosID)
	{
		if (m_xStoreController == null)
		{
			Debug.Log("BuyProductID FAIL. Not initialized.");
			return;
		}

		string strProductID = GetPlatformProductID(strGoogleID, strIosID);
		SCSingleton<UIManager>.instance.SetLoading(true);

		Product xProduct = m_xStoreController.products.WithID(strProductID);
		if (xProduct != null)
		{
			m_xStoreController.InitiatePurchase(xProduct);
			return;
		}

		HashSet<ProductDefinition> setProduct = new HashSet<ProductDefinition>();
		setProduct.Add(new ProductDefinition(strProductID, ProductType.Consumable));
		m_xStoreController.FetchAdditionalProducts(setProduct,
			() => m_xStoreController.InitiatePurchase(m_xStoreController.products.WithID(strProductID)),
			(InitializationFailureReason eReason) =>
			{
				Debug.Log(string.Format("BuyProductID FAIL. {0} : {1}", strProductID, eReason));
				SCSingleton<UIManager>.instance.SetLoading(false);
			});
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		Debug.Log("IAPManager OnInitialized");
		m_xStoreController = controller;
		m_xStoreExtensionProvider = extensions;
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log("IAPManager OnInitializeFailed : " + error);
	}

	/// <summary>
	/// A paid purchase. The receipt's fields go to the server, which checks them before granting.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		Product xProduct = args.purchasedProduct;
		Debug.Log("ProcessPurchase : " + xProduct.definition.id);

		int nStoreType;
		string strProductID;
		string strToken;
		string strCheckCode;
		if (IsIOS())
		{
			IOSPurchaseResult tResult = JsonConvert.DeserializeObject<IOSPurchaseResult>(xProduct.receipt);
			nStoreType = STORE_TYPE_APPLE;
			strProductID = xProduct.definition.id;
			strToken = tResult.Payload;
			strCheckCode = Application.identifier;
		}
		else
		{
			GooglePurchaaseResult tResult = JsonConvert.DeserializeObject<GooglePurchaaseResult>(xProduct.receipt);
			GooglePurchaasePayLoad tPayLoad = JsonConvert.DeserializeObject<GooglePurchaasePayLoad>(tResult.Payload);
			GoogleRecipt tRecipt = JsonConvert.DeserializeObject<GoogleRecipt>(tPayLoad.json);
			// purchaseState 0 is a purchased product; any other state grants nothing.
			if (tRecipt.purchaseState != 0)
			{
				Debug.Log("ProcessPurchase purchaseState : " + tRecipt.purchaseState);
				SCSingleton<UIManager>.instance.SetLoading(false);
				return PurchaseProcessingResult.Complete;
			}
			nStoreType = STORE_TYPE_GOOGLE;
			strProductID = tRecipt.productId;
			strToken = tRecipt.purchaseToken;
			strCheckCode = tRecipt.packageName;
		}

		if (strProductID == ROULETTE_PRODUCT_GOOGLE || strProductID == ROULETTE_PRODUCT_IOS)
			SCSingleton<WebNetworkSendManager>.instance.SCReciptToRouletteReward(nStoreType, xProduct.transactionID, strProductID, strToken, strCheckCode);
		else
			SCSingleton<WebNetworkSendManager>.instance.SCReciptToProduct(nStoreType, xProduct.transactionID, strProductID, strToken, strCheckCode);

		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		Debug.Log(string.Format("OnPurchaseFailed : {0} {1}", product == null ? string.Empty : product.definition.id, failureReason));
		SCSingleton<UIManager>.instance.SetLoading(false);
	}
}
