// Stand-in for Prime31's Google In-App Billing plug-in (GoogleIAB): a store that lists the game's products and sells nothing; no purchase is ever paid.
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

    // The store lists the products asked for (the game's own, as registered with the store), with no price it could
    // charge; the player owns none.
    public static void queryInventory(string[] skus)
    {
        List<GoogleSkuInfo> listed = new List<GoogleSkuInfo>();
        foreach (string sku in skus)
        {
            listed.Add(new GoogleSkuInfo { productId = sku });
        }
        GoogleIABManager.RaiseQueryInventorySucceeded(new List<GooglePurchase>(), listed);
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
