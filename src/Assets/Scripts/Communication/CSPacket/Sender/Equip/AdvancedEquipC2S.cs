/*
 * Sends an advance-equipment request for one id, or, when a pseudo table is given, parses it with
 * a new AdvancedEquipS2C instead of sending.
 */
using System.Collections;

public class AdvancedEquipC2S : CSCommunication.Sender
{
    public static void Send(string id, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add(CSSharedData.ID, id);
            CSCommunication.SendPacket(typeof(AdvancedEquipC2S).Name, param, true);
        }
        else
        {
            new AdvancedEquipS2C().Parse(pseudo);
        }
    }
}
