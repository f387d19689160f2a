/*
 * Sends a setup-equipment request with equipment id, slot index and rid, or, when a pseudo table
 * is given, parses it with SetupEquipS2C instead of sending anything.
 */
using System.Collections;

public class SetupEquipC2S : CSCommunication.Sender
{
    public static void Send(string id, int index, string rid, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add(CSSharedData.ID, id);
            param.Add(CSSharedData.INDEX, index);
            param.Add(CSSharedData.RID, rid);
            CSCommunication.SendPacket(typeof(SetupEquipC2S).Name, param, true);
        }
        else
        {
            new SetupEquipS2C().Parse(pseudo);
        }
    }
}
