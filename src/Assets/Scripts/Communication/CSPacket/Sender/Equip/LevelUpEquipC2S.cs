/*
 * Sends a level-up-equipment request for one id, or, when a pseudo table is given, parses it with
 * LevelUpEquipS2C instead of sending.
 */
using System.Collections;

public class LevelUpEquipC2S : CSCommunication.Sender
{
    public static void Send(string id, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add(CSSharedData.ID, id);
            CSCommunication.SendPacket(typeof(LevelUpEquipC2S).Name, param, true);
        }
        else
        {
            new LevelUpEquipS2C().Parse(pseudo);
        }
    }
}
