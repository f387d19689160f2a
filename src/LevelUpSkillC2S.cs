/*
 * Sends a skill level-up request carrying the skill id and the strengthening property list. With a
 * supplied reply table it runs LevelUpSkillS2C.Parse on that table directly instead.
 */
using System.Collections;

public class LevelUpSkillC2S : CSCommunication.Sender
{
    public static void Send(string id, ArrayList strengthenProp, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add(CSSharedData.ID, id);
            param.Add(CSSharedData.STRENGTHEN_PROP, strengthenProp);
            CSCommunication.SendPacket(typeof(LevelUpSkillC2S).Name, param, true);
        }
        else
        {
            new LevelUpSkillS2C().Parse(pseudo);
        }
    }
}
