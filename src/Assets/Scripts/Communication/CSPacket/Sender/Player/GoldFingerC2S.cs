/*
 * Sends an empty GoldFingerC2S request; if a pseudo table is given, nothing is sent and
 * GoldFingerS2C parses it as the reply.
 */
using System.Collections;

public class GoldFingerC2S : CSCommunication.Sender
{
    public static void Send(Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            CSCommunication.SendPacket(typeof(GoldFingerC2S).Name, param, true);
        }
        else
        {
            GoldFingerS2C receiver = new GoldFingerS2C();
            receiver.Parse(pseudo);
        }
    }
}
