/*
 * Sends an empty buy-blood request, or, when a pseudo table is given, skips the network and runs
 * it through BuyBloodS2C.Parse as a reply.
 */
using System.Collections;

public class BuyBloodC2S : CSCommunication.Sender
{
    public static void Send(Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            CSCommunication.SendPacket(typeof(BuyBloodC2S).Name, param, true);
        }
        else
        {
            BuyBloodS2C receiver = new BuyBloodS2C();
            receiver.Parse(pseudo);
        }
    }
}
