/*
 * Sends the item id, amount and role id under their CSSharedData keys, with the class name as the
 * packet name. A pseudo table skips sending and goes straight to UseItemS2C.Parse.
 */
using System.Collections;

public class UseItemC2S : CSCommunication.Sender
{
    public static void Send(string id, int amount, string role_id, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add(CSSharedData.ID, id);
            param.Add(CSSharedData.AMOUNT, amount);
            param.Add(CSSharedData.ROLE_ID, role_id);
            CSCommunication.SendPacket(typeof(UseItemC2S).Name, param, true);
        }
        else
        {
            UseItemS2C receiver = new UseItemS2C();
            receiver.Parse(pseudo);
        }
    }
}
