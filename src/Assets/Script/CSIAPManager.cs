/*
 * Wraps Google Play in-app billing behind static events so game code never talks to the billing
 * plugin directly. A single instance, kept by Awake, starts billing in Start and fetches an OAuth
 * access token in a coroutine. Callers then use static methods to query products, buy, consume and
 * verify. Plugin callbacks, subscribed while the component is enabled, fill a shared product list
 * and raise this class's own success and failure events. Each purchase the plugin reports as
 * succeeded also goes to AppsFlyer with a revenue figure looked up by product id. onPayResult and
 * ClientQueryProductListSucceeded feed the same events from outside the plugin, using locally held
 * price data.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// Only one component is kept; its static members are shared, so the instance mainly exists to run
/// coroutines and receive Unity lifecycle calls.
/// </summary>
public class CSIAPManager : MonoBehaviour {

	/* Android */

	[SerializeField]
	private string m_androidPublicKey = "your public key from the Android developer portal here";
	/// <summary>
	/// When false, Start skips billing setup and token fetching, so isBillingSupported stays false
	/// and PurchaseProduct reports failure.
	/// </summary>
	public bool m_IsUseIAP = true;

	/* Apple */

	[SerializeField]
	private string m_clientId = @"YOUR_CLIENT_ID.apps.googleusercontent.com";
	[SerializeField]
	private string m_clientSecret = string.Empty;
	[SerializeField]
	private string m_refreshToken = "YOUR_REFRESH_TOKEN";
	[SerializeField]
	private string m_appleId = "YOUR_APPLE_ID";

	[SerializeField]
	private bool m_sandbox = true;
	/// <summary>
	/// Only read here; nothing in this class branches on it.
	/// </summary>
	public bool isSandBox { get { return m_sandbox; } }

	/// <summary>
	/// Filled by RequestAccessToken; while empty, VerifyGooglePlayTransaction reports -1 without
	/// contacting the server.
	/// </summary>
	private string m_accessToken = string.Empty;

	/// <summary>
	/// Base of the verification URL; package name, product id and purchase token are appended as
	/// path segments in VerifyGooglePlayTransaction.
	/// </summary>
	private string m_googlePlayVerifyUrl = "https://www.googleapis.com/androidpublisher/v1.1/applications";
	/// <summary>
	/// The first component to wake becomes instance; any later one removes itself so the static
	/// events are driven by one object.
	/// </summary>
	void Awake()
	{
		if (instance != null)
		{
			Destroy(this);
			return;
		}

		instance = this;
	}

	/// <summary>
	/// Billing init and the token request both start here, so a verification requested before the
	/// token response arrives fails with -1.
	/// </summary>
	void Start () 
	{
		AppsFlyer.getConversionData();
		if(m_IsUseIAP)
		{
			Debug.Log("AndroidPublicKey:\n" + m_androidPublicKey);
			GoogleIAB.init(m_androidPublicKey);
			StartCoroutine(RequestAccessToken());
		}
	}

	#region IAP purchase

	public static event Action<List<ProductInfo>> onQueryProductListSucceeded;
	public static event Action<string> onQueryProductListFailed;
	public static event Action<TransactionInfo> onPurchaseSucceeded;
	public static event Action<string> onPurchaseFailed;
    
	/// <summary>
	/// Set in Awake and never cleared in this class; VerifyTransaction needs it to start its
	/// coroutine.
	/// </summary>
	public static CSIAPManager instance { get; private set; }
	/// <summary>
	/// False until the plugin raises billingSupportedEvent after init; PurchaseProduct checks it
	/// first.
	/// </summary>
	public static bool isBillingSupported { get; private set; }

	private static List<GoogleSkuInfo> s_skus;
	/// <summary>
	/// Holds the purchases from the latest inventory query; replaced, not merged, on each success.
	/// </summary>
	public static List<GooglePurchase> s_purchases;

	private static List<ProductInfo> s_productInfoList = new List<ProductInfo>();

	/*! Test purchase data when connected server error */
	public static bool s_IsTestPaymentData = false;
	public static bool s_IsTestPaymentError = false;
	public static bool s_IsSavePayment = false;
	public static bool s_IsWaitServerResult = false;
    
	void OnDestroy()
	{
		GoogleIAB.unbindService();
	}
    
	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps the handlers from firing on a disabled
	/// or destroyed component; the handlers are static, so each enable adds exactly one
	/// subscription.
	/// </summary>
	void OnEnable()
	{
		GoogleIABManager.billingSupportedEvent += BillingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += BillingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += QueryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += QueryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += PurchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += PurchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += PurchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += ConsumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += ConsumePurchaseFailedEvent;
	}
    
	void OnDisable()
	{
		GoogleIABManager.billingSupportedEvent -= BillingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= BillingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= QueryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= QueryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= PurchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent -= PurchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= PurchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= ConsumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= ConsumePurchaseFailedEvent;
	}

	/// <summary>
	/// Turns each sku into a ProductInfo appended to the shared list, then raises
	/// onQueryProductListSucceeded with the whole list. QueryProductList clears the list first, so
	/// one query yields one entry per returned sku.
	/// </summary>
	private static void QueryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		Debug.Log(string.Format("QueryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count));
		Prime31.Utils.logObject(purchases);
		Prime31.Utils.logObject(skus);
		s_purchases = purchases;
		s_skus = skus;

		if (skus != null && skus.Count > 0)
		{
			for ( int i = 0; i < skus.Count; i ++ )
			{
				ProductInfo aInfo = new ProductInfo();
				aInfo.productIdentifier = skus[i].productId;
				aInfo.title = skus[i].title;
				aInfo.description = skus[i].description;
				aInfo.price = skus[i].price;
				aInfo.priceCurrencyCode = skus[i].priceCurrencyCode;

				s_productInfoList.Add(aInfo);
			}
		}
		// The list is passed by reference; listeners see later changes unless they copy it.
		if (onQueryProductListSucceeded != null)
		{
			Debug.Log("IAP M onQueryProductListSucceeded");
			onQueryProductListSucceeded(s_productInfoList);
		}
	}

	private static void QueryInventoryFailedEvent(string error)
	{
		Debug.Log("QueryInventoryFailedEvent: " + error);

		if (onQueryProductListFailed != null)
		{
			onQueryProductListFailed(error);
		}
	}

	/// <summary>
	/// Only logs; the purchase still arrives through purchaseSucceededEvent.
	/// </summary>
	private static void PurchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
	{
		Debug.Log("PurchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature);
	}

	/// <summary>
	/// Builds a TransactionInfo from the plugin purchase. Its originalJson is what
	/// VerifyGooglePlayTransaction later parses. Analytics is sent only when someone listens to
	/// onPurchaseSucceeded.
	/// </summary>
	private static void PurchaseSucceededEvent(GooglePurchase purchase)
	{
		Debug.Log("PurchaseSucceededEvent: " + purchase);

		if (onPurchaseSucceeded != null)
		{
			TransactionInfo info = new TransactionInfo();
			info.productIdentifier = purchase.productId;
			info.transactionIdentifier = purchase.orderId;
			info.signature = purchase.signature;
			info.originalJson = purchase.originalJson;
			onPurchaseSucceeded(info);
			
			
			// Product ids not in this table report a revenue of 0; for example "mono.gp_dia650"
			// sends "250".
			int revenue = 0;
			if(info.productIdentifier == "mono.gp_dia175"){
				revenue = 70;
			}
			if(info.productIdentifier == "mono.gp_dia260"){
				revenue = 100;
			}
			if(info.productIdentifier == "mono.gp_dia650"){
				revenue = 250;
			}
			if(info.productIdentifier == "mono.gp_dia1220"){
				revenue = 450;
			}
			if(info.productIdentifier == "mono.gp_dia2700"){
				revenue = 1000;
			}
			if(info.productIdentifier == "mono.gp_dia3750"){
				revenue = 1500;
			}
			if(info.productIdentifier == "mono.gp_dia8400"){
				revenue = 3000;
			}
			
			// All values are strings, as trackRichEvent takes a string dictionary; the quantity is
			// fixed at one per purchase.
			Dictionary<string, string> purchaseEvent = new Dictionary<string, string>();
			purchaseEvent.Add("af_currency", "THB"); 
			purchaseEvent.Add("af_revenue", revenue.ToString());
			purchaseEvent.Add("af_quantity", "1"); 
			purchaseEvent.Add("af_content_id", info.productIdentifier); 
			AppsFlyer.trackRichEvent("af_purchase", purchaseEvent);
		}
	}

	/// <summary>
	/// The numeric response code is logged but not passed on; listeners get only the error text.
	/// </summary>
	private static void PurchaseFailedEvent(string error, int response)
	{
		Debug.Log("PurchaseFailedEvent: " + error + ", response: " + response.ToString());

		if (onPurchaseFailed != null)
		{
			onPurchaseFailed(error);
		}
	}
	/*!
	 * @brief Consume a product that has been purchased
	 **/
	public static void ConsumeProduct(string Id)
	{
		GoogleIAB.consumeProduct(Id);
	}

	private static void ConsumePurchaseSucceededEvent(GooglePurchase purchase)
	{
		Debug.Log("ConsumePurchaseSucceededEvent: " + purchase);
	}

	private static void ConsumePurchaseFailedEvent(string error)
	{
		Debug.Log("ConsumePurchaseFailedEvent: " + error);
	}

	public static void BillingSupportedEvent()
	{
		Debug.Log("BillingSupportedEvent");
		isBillingSupported = true;
	}

	private static void BillingNotSupportedEvent(string error)
	{
		Debug.Log("BillingNotSupportedEvent: " + error);
		isBillingSupported = false;
	}
    [SerializeField]
    private string[] m_storeCountry;
    /// <summary>
    /// Reports a purchase completed outside the plugin. Outcomes are told apart by the transaction
    /// id: the literals "PayCancel" and "PayFailed" are tested first, then an empty id becomes
    /// "PurchaseProductCanceled", and any other value counts as success.
    /// </summary>
    public static void onPayResult(string productIdentifier, string transactionIdentifier)
    {
        if (transactionIdentifier.Equals("PayCancel"))
        {
            Debug.Log("onPayResult ... PayCancel");
            if (onPurchaseFailed != null)
            {
                onPurchaseFailed("PayCancel");
            }
            return;
        }

        if (transactionIdentifier.Equals("PayFailed"))
        {
            Debug.Log("onPayResult ... PayFailed");
            if (onPurchaseFailed != null)
            {
                onPurchaseFailed("PayFailed");
            }
            return;
        }

        if (string.IsNullOrEmpty(transactionIdentifier))
        {
            Debug.Log("onPayResult ... PurchaseProductCanceled");
            if (onPurchaseFailed != null)
            {
                onPurchaseFailed("PurchaseProductCanceled");
            }
            return;
        }

        Debug.Log("onPayResult ... Success");

        if (onPurchaseSucceeded != null)
        {
            // Unlike the plugin path, this fills no signature or originalJson, so verifying such a
            // transaction fails the key check and reports -1.
            TransactionInfo info = new TransactionInfo();
            info.productIdentifier = productIdentifier; ;
            info.transactionIdentifier = transactionIdentifier;
            onPurchaseSucceeded(info);
        }
    }

    /// <summary>
    /// Linear search of the shared list; it returns the first entry whose id matches, or null when
    /// none does, for example before any query has finished.
    /// </summary>
    public ProductInfo GetItemByID(string ID)
    {
        int _i;
        for (_i = 0; _i < s_productInfoList.Count; _i ++ )
        {
            ProductInfo _Info = s_productInfoList[_i];
            if (_Info.productIdentifier == ID)
            {
                return _Info;
            }
        }

        return null;
    }

	/// <summary>
	/// Clears the shared list before asking the plugin, so the result handler rebuilds it from
	/// scratch; results arrive later through the inventory events.
	/// </summary>
	public static void QueryProductList(string[] productIdentifiers)
	{
		Debug.Log("QueryProductList " + productIdentifiers.ToString());
		s_productInfoList.Clear();

		GoogleIAB.queryInventory(productIdentifiers);
	}

    /// <summary>
    /// Builds products from the ids alone and prices them from CSDataCenter data. Price is the
    /// localized "CurrencyCode" string followed by m_Price; ids without data keep an empty price.
    /// Entries are appended to the existing list, which only QueryProductList clears.
    /// </summary>
    public static void ClientQueryProductListSucceeded(string[] productIdentifiers)
    {
        for (int i = 0; i < productIdentifiers.Length; i ++ )
        {
            ProductInfo info = new ProductInfo();
            info.productIdentifier = productIdentifiers[i];
            CSIAP _IAP = CSDataCenter.s_instance.GetIAPData(productIdentifiers[i]);
            if (_IAP != null)
            {
                info.price = Localization.Get("CurrencyCode")+_IAP.m_Price.ToString();
            }
            s_productInfoList.Add(info);
        }

        if (onQueryProductListSucceeded != null)
        {
            onQueryProductListSucceeded(s_productInfoList);
        }
    }
	/// <summary>
	/// Fails at once through onPurchaseFailed when billing is unsupported. Otherwise the result
	/// comes later via the purchase events, not as a return value.
	/// </summary>
	public static void PurchaseProduct(string productIdentifier, string developerPayload = "")
	{
		if (!isBillingSupported)
        {
            if (onPurchaseFailed != null)
            {
                onPurchaseFailed("Billing is not supported!");
            }
            
			return;
		}

		GoogleIAB.purchaseProduct(productIdentifier, developerPayload);
	}

	public void SetSandbox(bool isSandbox)
	{
		m_sandbox = isSandbox;
	}

	/// <summary>
	/// Static entry point that needs a live instance, because coroutines run on a MonoBehaviour;
	/// without one it logs an error and raises no event.
	/// </summary>
	public static void VerifyTransaction(TransactionInfo info)
	{
		if (instance == null)
		{
			Debug.LogError("This script have to attatch to a GameObject.");

			return;
		}

		instance.StartCoroutine(instance.VerifyGooglePlayTransaction(info));
	}

	/// <summary>
	/// Trades the serialized refresh token and client credentials for an access token at Google's
	/// OAuth endpoint. On an HTTP error the token is reset to empty; a response without
	/// "access_token" leaves the earlier value in place.
	/// </summary>
	private IEnumerator RequestAccessToken()
	{
		WWWForm req = new WWWForm();
		req.AddField("refresh_token", m_refreshToken);
		req.AddField("client_id", m_clientId);
		req.AddField("client_secret", m_clientSecret);
		req.AddField("grant_type", "refresh_token");

		using (WWW requestAccessToken = new WWW("https://accounts.google.com/o/oauth2/token", req))
		{
			yield return requestAccessToken;

			if (!string.IsNullOrEmpty(requestAccessToken.error))
			{
				Debug.Log("Get access token error:\n" + requestAccessToken.error);
				m_accessToken = string.Empty;
				yield break;
			}

			Debug.Log("Get access token succeeded");

			Hashtable ht = MiniJSON.jsonDecode(requestAccessToken.text) as Hashtable;

			if (ht.ContainsKey("access_token"))
			{
				m_accessToken = ht["access_token"].ToString();
			}
		}
	}

	/// <summary>
	/// Reports -1 when there is no token, when the purchase JSON lacks packageName, productId or
	/// purchaseToken, or when the request errors. Otherwise it reports the parsed "purchaseState"
	/// from the response.
	/// </summary>
	private IEnumerator VerifyGooglePlayTransaction(TransactionInfo info)
	{
		if (string.IsNullOrEmpty(m_accessToken))
		{
			Debug.Log("Verify Google's transaction error:\nno access token!");

			if (onVerifyTransactionCompleted != null)
			{
				onVerifyTransactionCompleted(-1, info);
			}
		}
		else
		{
			Hashtable ht = MiniJSON.jsonDecode(info.originalJson) as Hashtable;
			if (!ht.ContainsKey("packageName") || !ht.ContainsKey("productId") || !ht.ContainsKey("purchaseToken"))
			{
				Debug.Log("Verify Google's transaction error:\nData is not correct!");
				if (onVerifyTransactionCompleted != null)
				{
					onVerifyTransactionCompleted(-1, info);
				}
			}
			else
			{
				string packageName = ht["packageName"].ToString();
				string productId = ht["productId"].ToString();
				string purchaseToken = ht["purchaseToken"].ToString();
				// The token travels as a query parameter, so the request is a plain GET with no
				// headers.
				string requestUrl = string.Format("{0}/{1}/inapp/{2}/purchases/{3}?access_token={4}", m_googlePlayVerifyUrl, packageName, productId, purchaseToken, m_accessToken);

				using (WWW requestVerify = new WWW(requestUrl))
				{
					yield return requestVerify;

					// Stays -1 unless the response parses, so listeners must treat -1 as "not
					// verified".
					int purchaseState = -1;

					if (!string.IsNullOrEmpty(requestVerify.error))
					{
						Debug.Log("Verify Google Play's transaction error:\n" + requestVerify.error);
					}
					else
					{
						Debug.Log("Verify Google Play's transaction finished:\n" + requestVerify.text);
						
						ht = MiniJSON.jsonDecode(requestVerify.text) as Hashtable;
						string kind = ht["kind"].ToString();
						long purchaseTime = long.Parse(ht["purchaseTime"].ToString());
						purchaseState = int.Parse(ht["purchaseState"].ToString());
						int consumptionState = int.Parse(ht["consumptionState"].ToString());
						string developerPayload = ht["developerPayload"].ToString();
					}

					if (onVerifyTransactionCompleted != null)
					{
						onVerifyTransactionCompleted(purchaseState, info);
					}
				}
			}
		}
	}

	/// <summary>
	/// Arguments are the purchase state (or -1) and the transaction that was checked.
	/// </summary>
	public static event Action<int, TransactionInfo> onVerifyTransactionCompleted;

	/// <summary>
	/// Every property starts as an empty string, so unset fields read as "" rather than null.
	/// </summary>
	public class ProductInfo
	{
		public string productIdentifier { get; set; }
		public string title { get; set; }
		public string description { get; set; }
		public string price { get; set; }
		public string priceCurrencyCode { get; set; }
		
		public ProductInfo()
		{
			productIdentifier = string.Empty;
			title = string.Empty;
			description = string.Empty;
			price = string.Empty;
			priceCurrencyCode = string.Empty;
		}
	}

	/// <summary>
	/// Starts with every string empty; the plugin path sets product, order id, signature and
	/// original JSON, while onPayResult sets only the two identifiers.
	/// </summary>
	public class TransactionInfo
	{
		public string productIdentifier { get; set; }
		public string transactionIdentifier { get; set; }
		public string base64EncodedTransactionReceipt { get; set; }
		public string signature { get; set; }
		public string originalJson { get; set; }

		public TransactionInfo()
		{
			productIdentifier = string.Empty;
			transactionIdentifier = string.Empty;
			base64EncodedTransactionReceipt = string.Empty;
			signature = string.Empty;
			originalJson = string.Empty;
		}
	}
	#endregion
}
