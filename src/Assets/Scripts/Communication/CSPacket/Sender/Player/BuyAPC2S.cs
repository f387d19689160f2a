/*
 * Sends an empty BuyAPC2S request; if a pseudo table is given, nothing is sent and BuyAPS2C parses
 * that table as the reply.
 */
using System.Collections;

public class BuyAPC2S : CSCommunication.Sender
{
    public static void Send(Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            CSCommunication.SendPacket(typeof(BuyAPC2S).Name, param, true);
        }
        else
        {
            BuyAPS2C receiver = new BuyAPS2C();
            receiver.Parse(pseudo);
        }
    }
}
