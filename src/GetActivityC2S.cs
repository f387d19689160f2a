/*
 * Asks the server for the activity list with an empty packet. Given a reply table instead, it
 * feeds that table straight to GetActivityS2C, so subscribers hear back without the network.
 */
using System.Collections;

public class GetActivityC2S : CSCommunication.Sender
{
    public static void Send(Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            CSCommunication.SendPacket(typeof(GetActivityC2S).Name, param, true);
        }
        else
        {
            GetActivityS2C receiver = new GetActivityS2C();
            receiver.Parse(pseudo);
        }
    }
}
