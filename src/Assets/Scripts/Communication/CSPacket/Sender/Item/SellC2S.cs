/*
 * Sends a sell request with item id and amount, or, when a pseudo table is given, parses it with
 * SellS2C as the reply without sending.
 */
using System.Collections;

public class SellC2S : CSCommunication.Sender
{
    public static void Send(string id, int amount, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add(CSSharedData.ID, id);
            param.Add(CSSharedData.AMOUNT, amount);
            CSCommunication.SendPacket(typeof(SellC2S).Name, param, true);
        }
        else
        {
            new SellS2C().Parse(pseudo);
        }
    }
}
