/*
 * Sends the equipment id under "equipid" in a packet named after this class; when a pseudo table
 * is given, nothing is sent and clearBuffS2C parses that table as the reply.
 */
using System.Collections;

// packet form client to server
// name : clearBuffC2S
// time : 2018/10/2 下午 05:30:44 (GMT+8:00)

public class clearBuffC2S : CSCommunication.Sender
{
    public static void Send(string equipId, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable send = new Hashtable();
            send.Add("equipid", equipId);
            CSCommunication.SendPacket(typeof(clearBuffC2S).Name, send, true);
        }
        else
        {
            (new clearBuffS2C()).Parse(pseudo);
        }
    }
}
