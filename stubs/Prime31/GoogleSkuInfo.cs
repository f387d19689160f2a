// Stand-in for Prime31's Google In-App Billing plug-in (GoogleSkuInfo): a product listing.
public class GoogleSkuInfo
{
    public string title { get; set; }
    public string price { get; set; }
    public string description { get; set; }
    public string productId { get; set; }
    public string priceCurrencyCode { get; set; }

    public override string ToString()
    {
        return "<GoogleSkuInfo> productId: " + productId + ", title: " + title + ", price: " + price + " " + priceCurrencyCode;
    }
}
