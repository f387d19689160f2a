/*
 * Sends a player name under CSSharedData.NAME to search for. If a pseudo table is given, a new
 * FindPlayerS2C parses it instead.
 */
using System.Collections;

public class FindPlayerC2S : CSCommunication.Sender
{
    public static void Send(string name, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add(CSSharedData.NAME, name);
            CSCommunication.SendPacket(typeof(FindPlayerC2S).Name, param, true);
        }
        else
        {
            new FindPlayerS2C().Parse(pseudo);
        }
    }
}
