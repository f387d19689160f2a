/*
 * Sends the payment id, order time, item id, integer price, note and account id in a packet named
 * after this class. A non-null pseudo table skips the network and goes straight to
 * dmmPurchasebeforeS2C.Parse, so callers get their result through the same onRespond path.
 */
using System.Collections;

// packet form client to server
// name : dmmPurchasebeforeC2S
// time : 2018/10/18 下午 03:43:24 (GMT+8:00)

public class dmmPurchasebeforeC2S : CSCommunication.Sender
{
    public static void Send(string paymentId, string orderedTime, string itemId, int price, string note, string dmmId, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable send = new Hashtable();
            send.Add("paymentId", paymentId);
            send.Add("orderedTime", orderedTime);
            send.Add("itemId", itemId);
            send.Add("price", price);
            send.Add("note", note);
            send.Add("dmmId", dmmId);
            CSCommunication.SendPacket(typeof(dmmPurchasebeforeC2S).Name, send, true);
        }
        else
        {
            (new dmmPurchasebeforeS2C()).Parse(pseudo);
        }
    }
}
