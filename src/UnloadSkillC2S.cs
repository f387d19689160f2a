/*
 * Asks the server to unload the skill at the given index. A supplied reply table is instead parsed
 * straight away by UnloadSkillS2C.
 */
using System.Collections;

public class UnloadSkillC2S : CSCommunication.Sender
{
    public static void Send(int index, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add(CSSharedData.INDEX, index);
            CSCommunication.SendPacket(typeof(UnloadSkillC2S).Name, param, true);
        }
        else
        {
            new UnloadSkillS2C().Parse(pseudo);
        }
    }
}
