/*
 * Sends the role id to switch to under CSSharedData.RID. If a pseudo table is given, nothing is
 * sent and ChangeRoleS2C parses that table as the reply.
 */
using System.Collections;

public class ChangeRoleC2S : CSCommunication.Sender
{
    public static void Send(string rid, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add(CSSharedData.RID, rid);
            CSCommunication.SendPacket(typeof(ChangeRoleC2S).Name, param, true);
        }
        else
        {
            ChangeRoleS2C receiver = new ChangeRoleS2C();
            receiver.Parse(pseudo);
        }
    }
}
