/*
 * Sends four store fields as given: an integer type, the purchase token, the product id and the
 * package name. If a pseudo table is given, IAPBS2C parses it instead, and its handler then gets
 * the parsed purchase record.
 */
using System.Collections;

public class IAPBC2S : CSCommunication.Sender
{
    public static void Send(int type, string purchaseToken, string productId, string packageName, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add(CSSharedData.TYPE, type);
            param.Add(CSSharedData.PURCHASE_TOKEN, purchaseToken);
            param.Add(CSSharedData.PRODUCT_ID, productId);
            param.Add(CSSharedData.PACKAGE_NAME, packageName);
            CSCommunication.SendPacket(typeof(IAPBC2S).Name, param, true);
        }
        else
        {
            IAPBS2C receiver = new IAPBS2C();
            receiver.Parse(pseudo);
        }
    }
}
