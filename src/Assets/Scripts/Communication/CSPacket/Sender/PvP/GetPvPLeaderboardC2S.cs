/*
 * Requests leaderboard entries between start and end, or, when a pseudo reply table is given,
 * skips the network and feeds it to GetPvPLeaderboardS2C so its onRespond fires locally.
 */
using LitJson;
using System.Collections;
using static CSCommunication;

public class GetPvPLeaderboardC2S : CSCommunication.Sender
{
    public static void Send(int start, int end, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add(CSSharedData.START, start);
            param.Add(CSSharedData.END, end);
            // The class name doubles as the packet name.
            CSCommunication.SendPacket(typeof(GetPvPLeaderboardC2S).Name, param, true);
        }
        else
        {
            GetPvPLeaderboardS2C receiver = new GetPvPLeaderboardS2C();
            receiver.Parse(pseudo);
        }
    }
}
