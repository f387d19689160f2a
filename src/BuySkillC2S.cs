/*
 * Sends the id of a skill to buy as packet BuySkillC2S. With a pseudo table, BuySkillS2C parses it
 * locally instead.
 */
using System.Collections;

public class BuySkillC2S : CSCommunication.Sender
{
    public static void Send(string id, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add(CSSharedData.ID, id);
            CSCommunication.SendPacket(typeof(BuySkillC2S).Name, param, true);
        }
        else
        {
            new BuySkillS2C().Parse(pseudo);
        }
    }
}
