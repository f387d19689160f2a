/*
 * Sends a skill id and index as packet EquipSkillC2S. With a pseudo table, nothing is sent and
 * EquipSkillS2C parses that table as the reply.
 */
using System.Collections;

public class EquipSkillC2S : CSCommunication.Sender
{
    public static void Send(string id, int index, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add(CSSharedData.ID, id);
            param.Add(CSSharedData.INDEX, index);
            CSCommunication.SendPacket(typeof(EquipSkillC2S).Name, param, true);
        }
        else
        {
            new EquipSkillS2C().Parse(pseudo);
        }
    }
}
