/*
 * Sends an empty RandomPlayerC2S request; if a pseudo table is given, RandomPlayerS2C parses it
 * instead.
 */
using System.Collections;

public class RandomPlayerC2S : CSCommunication.Sender
{
    public static void Send(Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            CSCommunication.SendPacket(typeof(RandomPlayerC2S).Name, param, true);
        }
        else
        {
            new RandomPlayerS2C().Parse(pseudo);
        }
    }
}
