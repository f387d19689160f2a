/*
 * Sends an insert-parts request with slot index, equipment id and item id, or, when a pseudo table
 * is given, parses it with EquipInsertPartsS2C instead of sending.
 */
using System.Collections;

public class EquipInsertPartsC2S : CSCommunication.Sender
{
    public static void Send(int index, string id, string itemId, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add(CSSharedData.INDEX, index);
            param.Add(CSSharedData.ID, id);
            param.Add(CSSharedData.ITEM_ID, itemId);
            CSCommunication.SendPacket(typeof(EquipInsertPartsC2S).Name, param, true);
        }
        else
        {
            new EquipInsertPartsS2C().Parse(pseudo);
        }
    }
}
