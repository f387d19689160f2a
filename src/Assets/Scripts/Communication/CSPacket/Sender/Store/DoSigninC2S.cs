/*
 * Sends an empty request named after this class; if a pseudo table is given, nothing is sent and
 * DoSigninS2C parses that table.
 */
using System.Collections;

public class DoSigninC2S : CSCommunication.Sender
{
    public static void Send(Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            CSCommunication.SendPacket(typeof(DoSigninC2S).Name, param, true);
        }
        else
        {
            DoSigninS2C receiver = new DoSigninS2C();
            receiver.Parse(pseudo);
        }
    }
}
