/*
 * Sends a buff request with equipId, itemId and type as packet addBuffC2S. With a pseudo table,
 * addBuffS2C parses it locally and nothing goes out.
 */
using System.Collections;

public class addBuffC2S : CSCommunication.Sender
{
    public static void Send(string equipId, string itemId, int type, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add(CSSharedData.EQUIPID, equipId);
            param.Add(CSSharedData.ITEM_ID, itemId);
            param.Add(CSSharedData.TYPE, type);
            CSCommunication.SendPacket(typeof(addBuffC2S).Name, param, true);
        }
        else
        {
            new addBuffS2C().Parse(pseudo);
        }
    }
}
