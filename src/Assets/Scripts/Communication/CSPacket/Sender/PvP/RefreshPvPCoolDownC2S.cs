/*
 * Sends an empty request named after this class; if a pseudo table is given, nothing goes out and
 * RefreshPvPCoolDownS2C parses that table as the reply.
 */
using System.Collections;

public class RefreshPvPCoolDownC2S : CSCommunication.Sender
{
    public static void Send(Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            CSCommunication.SendPacket(typeof(RefreshPvPCoolDownC2S).Name, param, true);
        }
        else
        {
            RefreshPvPCoolDownS2C receiver = new RefreshPvPCoolDownS2C();
            receiver.Parse(pseudo);
        }
    }
}
