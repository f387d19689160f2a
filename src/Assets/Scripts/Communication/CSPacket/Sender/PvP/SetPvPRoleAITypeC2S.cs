/*
 * Sends the same two fields as RegisterPvPContestantC2S, a role id and an AI type, but under its
 * own class name as the packet name. A pseudo table goes to SetPvPRoleAITypeS2C instead.
 */
using System.Collections;

public class SetPvPRoleAITypeC2S : CSCommunication.Sender
{
    public static void Send(string rid, string pvp_ai_type, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add(CSSharedData.RID, rid);
            param.Add(CSSharedData.PVP_AI_TYPE, pvp_ai_type);
            CSCommunication.SendPacket(typeof(SetPvPRoleAITypeC2S).Name, param, true);
        }
        else
        {
            SetPvPRoleAITypeS2C receiver = new SetPvPRoleAITypeS2C();
            receiver.Parse(pseudo);
        }
    }
}
