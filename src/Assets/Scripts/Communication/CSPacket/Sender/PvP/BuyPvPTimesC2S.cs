/*
 * Sends an empty request named after this class; if a pseudo table is given, nothing is sent and
 * BuyPvPTimesS2C parses that table instead.
 */
using System.Collections;

public class BuyPvPTimesC2S : CSCommunication.Sender
{
    public static void Send(Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            CSCommunication.SendPacket(typeof(BuyPvPTimesC2S).Name, param, true);
        }
        else
        {
            BuyPvPTimesS2C receiver = new BuyPvPTimesS2C();
            receiver.Parse(pseudo);
        }
    }
}
