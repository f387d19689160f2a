/*
 * Sends a chapter report with score, rate and pass flag, or, given a pseudo table, parses it with
 * ReportChapterS2C as the reply without sending.
 */
using System.Collections;

public class ReportChapterC2S : CSCommunication.Sender
{
    public static void Send(ArrayList score, ArrayList rate, bool isPass, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add(CSSharedData.SCORE, score);
            param.Add(CSSharedData.RATE, rate);
            // The flag goes in as a bool, while the score and rate lists go in as passed,
            // unchanged.
            param.Add(CSSharedData.IS_PASS, isPass);
            CSCommunication.SendPacket(typeof(ReportChapterC2S).Name, param, true);
        }
        else
        {
            ReportChapterS2C receiver = new ReportChapterS2C();
            receiver.Parse(pseudo);
        }
    }
}
