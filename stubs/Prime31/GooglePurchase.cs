// Stand-in for Prime31's Google In-App Billing plug-in (GooglePurchase): a purchase record.
public class GooglePurchase
{
    public string orderId { get; set; }
    public string productId { get; set; }
    public string originalJson { get; set; }
    public string signature { get; set; }

    public override string ToString()
    {
        return "<GooglePurchase> productId: " + productId + ", orderId: " + orderId;
    }
}
