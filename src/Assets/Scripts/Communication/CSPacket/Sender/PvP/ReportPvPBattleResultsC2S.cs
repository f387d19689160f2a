/*
 * Sends the integer battle result under CSSharedData.RESULT, unchanged. If a pseudo table is
 * given, it goes to ReportPvPBattleResultsS2C instead of the network.
 */
using System.Collections;

public class ReportPvPBattleResultsC2S : CSCommunication.Sender
{
    public static void Send(int result, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add(CSSharedData.RESULT, result);
            CSCommunication.SendPacket(typeof(ReportPvPBattleResultsC2S).Name, param, true);
        }
        else
        {
            ReportPvPBattleResultsS2C receiver = new ReportPvPBattleResultsS2C();
            receiver.Parse(pseudo);
        }
    }
}
