/*
 * Sends packet BuyTPC2S with an empty table. With a pseudo table, BuyTPS2C parses it locally
 * instead.
 */
using System.Collections;

public class BuyTPC2S : CSCommunication.Sender
{
    public static void Send(Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            CSCommunication.SendPacket(typeof(BuyTPC2S).Name, param, true);
        }
        else
        {
            new BuyTPS2C().Parse(pseudo);
        }
    }
}
