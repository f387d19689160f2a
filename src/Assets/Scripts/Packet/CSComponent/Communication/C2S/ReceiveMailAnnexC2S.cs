/*
 * Sends the mail serial whose attachment is being claimed. If a pseudo table is given, a new
 * ReceiveMailAnnexS2C parses it and no packet goes out.
 */
using System.Collections;

public class ReceiveMailAnnexC2S : CSCommunication.Sender
{
    public static void Send(long serial, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add(CSSharedData.SERIAL, serial);
            CSCommunication.SendPacket(typeof(ReceiveMailAnnexC2S).Name, param, true);
        }
        else
        {
            new ReceiveMailAnnexS2C().Parse(pseudo);
        }
    }
}
