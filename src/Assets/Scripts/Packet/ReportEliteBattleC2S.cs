/*
 * Sends the result of an elite battle as packet ReportEliteBattleC2S: the index, rid, and the
 * role's and tag's hp and anger. If a pseudo table is given, nothing is sent, and
 * ReportEliteBattleS2C parses that table as though it were the server's reply.
 */
using System.Collections;
using UnityEngine;

public class ReportEliteBattleC2S : CSCommunication.Sender
{
    public static void Send(int index, string rid, int role_hp, int role_anger, int tag_hp, int tag_anger, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add(CSSharedData.INDEX, index);
            param.Add(CSSharedData.RID, rid);
            param.Add(CSSharedData.ROLE_HP, role_hp);
            param.Add(CSSharedData.ROLE_ANGER, role_anger);
            param.Add(CSSharedData.TAG_HP, tag_hp);
            param.Add(CSSharedData.TAG_ANGER, tag_anger);
            CSCommunication.SendPacket(typeof (ReportEliteBattleC2S).Name, param, true);
        }
        else
        {
            new ReportEliteBattleS2C().Parse(pseudo);
        }
    }
}
