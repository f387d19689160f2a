using System.Collections;

// Reconnect: takes the session back with the key the login gave.
public class DockingC2S : CSCommunication.Sender
{
    public static void Send(string sessionKey, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add(CSSharedData.SESSION_KEY, sessionKey);
            CSCommunication.SendPacket(typeof(DockingC2S).Name, param, true);
        }
        else
        {
            DockingS2C receiver = new DockingS2C();
            receiver.Parse(pseudo);
        }
    }
}
