/*
 * Sends an empty NoticeFriendGvieC2S request; if a pseudo table is given, a new
 * NoticeFriendGvieS2C parses it instead.
 */
using System.Collections;

public class NoticeFriendGvieC2S : CSCommunication.Sender
{
    public static void Send(Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            CSCommunication.SendPacket(typeof(NoticeFriendGvieC2S).Name, param, true);
        }
        else
        {
            new NoticeFriendGvieS2C().Parse(pseudo);
        }
    }
}
