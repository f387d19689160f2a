/*
 * Sends a make-equipment request for one id, or, when a pseudo table is given, parses it with a
 * new MakeEquipS2C instead of sending.
 */
using System.Collections;

public class MakeEquipC2S : CSCommunication.Sender
{
    public static void Send(string id, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add(CSSharedData.ID, id);
            CSCommunication.SendPacket(typeof(MakeEquipC2S).Name, param, true);
        }
        else
        {
            new MakeEquipS2C().Parse(pseudo);
        }
    }
}
