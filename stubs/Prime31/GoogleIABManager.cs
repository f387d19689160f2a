// Stand-in for Prime31's Google In-App Billing plug-in (GoogleIABManager): the billing events the game listens to.
using System;
using System.Collections.Generic;

/// <summary>
/// The game subscribes to these static events, but only four are ever raised, each through its
/// internal Raise method and skipped when nothing is subscribed.
/// </summary>
public class GoogleIABManager
{
    public static event Action billingSupportedEvent;
    public static event Action<string> billingNotSupportedEvent;
    public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
    public static event Action<string> queryInventoryFailedEvent;
    public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
    public static event Action<GooglePurchase> purchaseSucceededEvent;
    public static event Action<string, int> purchaseFailedEvent;
    public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
    public static event Action<string> consumePurchaseFailedEvent;

    internal static void RaiseBillingSupported()
    {
        billingSupportedEvent?.Invoke();
    }

    internal static void RaiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        queryInventorySucceededEvent?.Invoke(purchases, skus);
    }

    internal static void RaisePurchaseFailed(string error, int response)
    {
        purchaseFailedEvent?.Invoke(error, response);
    }

    internal static void RaiseConsumePurchaseFailed(string error)
    {
        consumePurchaseFailedEvent?.Invoke(error);
    }
}
