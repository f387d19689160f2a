/*
 * Sends the id of a passive skill to equip as packet EquipPassiveSkillC2S. With a pseudo table,
 * EquipPassiveSkillS2C parses it locally instead.
 */
using System.Collections;

public class EquipPassiveSkillC2S : CSCommunication.Sender
{
    public static void Send(string id, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add(CSSharedData.ID, id);
            CSCommunication.SendPacket(typeof(EquipPassiveSkillC2S).Name, param, true);
        }
        else
        {
            new EquipPassiveSkillS2C().Parse(pseudo);
        }
    }
}
