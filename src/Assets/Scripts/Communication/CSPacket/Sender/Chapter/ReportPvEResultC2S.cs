using System.Collections;

// Fight outcome snapshot (PV_TYPE: 0 lose, 1 win, 2 leave); nothing waits for a reply.
public class ReportPvEResultC2S : CSCommunication.Sender
{
    public static void Send(CSDatabase.ChapterInfo chapter, int result, Hashtable role, Hashtable npc)
    {
        Hashtable param = new Hashtable();
        param.Add(CSSharedData.CH_ID, chapter.m_ID.ToString());
        param.Add(CSSharedData.RESULT, result);
        param.Add(CSSharedData.ROLE, role);
        param.Add(CSSharedData.NPC, npc);
        CSCommunication.SendPacket(typeof(ReportPvEResultC2S).Name, param, false);
    }
}
