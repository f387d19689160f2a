/*
 * Sends a detach-parts request with slot index, equipment id and coin type, or, when a pseudo
 * table is given, parses it with EquipDetachPartsS2C instead of sending.
 */
using System.Collections;

public class EquipDetachPartsC2S : CSCommunication.Sender
{
    public static void Send(int index, string id, int coinType, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add(CSSharedData.INDEX, index);
            param.Add(CSSharedData.ID, id);
            param.Add(CSSharedData.COIN_TYPE, coinType);
            CSCommunication.SendPacket(typeof(EquipDetachPartsC2S).Name, param, true);
        }
        else
        {
            new EquipDetachPartsS2C().Parse(pseudo);
        }
    }
}
