/*
 * Sends one role id under CSSharedData.RID in a packet named after this class. If a pseudo table
 * is given, BuyRoleS2C parses it instead.
 */
using System.Collections;

public class BuyRoleC2S : CSCommunication.Sender
{
    public static void Send(string rid, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add(CSSharedData.RID, rid);
            CSCommunication.SendPacket(typeof(BuyRoleC2S).Name, param, true);
        }
        else
        {
            BuyRoleS2C receiver = new BuyRoleS2C();
            receiver.Parse(pseudo);
        }
    }
}
