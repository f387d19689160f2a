// Stand-in for Prime31's Google In-App Billing plug-in (GoogleIAB): a store that sells nothing; no purchase is ever paid.
using System.Collections.Generic;

public class GoogleIAB
{
    // Google Play's BILLING_RESPONSE_RESULT_ITEM_UNAVAILABLE
    const int ItemUnavailable = 4;

    public static void init(string publicKey)
    {
        GoogleIABManager.RaiseBillingSupported();
    }

    public static void unbindService()
    {
    }

    // The store knows none of the products and the player owns none.
    public static void queryInventory(string[] skus)
    {
        GoogleIABManager.RaiseQueryInventorySucceeded(new List<GooglePurchase>(), new List<GoogleSkuInfo>());
    }

    public static void purchaseProduct(string sku, string developerPayload)
    {
        GoogleIABManager.RaisePurchaseFailed("Item unavailable: " + sku, ItemUnavailable);
    }

    public static void consumeProduct(string sku)
    {
        GoogleIABManager.RaiseConsumePurchaseFailed("Item not owned: " + sku);
    }
}
