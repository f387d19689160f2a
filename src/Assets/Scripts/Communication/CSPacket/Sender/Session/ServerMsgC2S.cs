using System.Collections;

// Asks for the pending server messages (ServerMsgS2C, which the server also pushes).
public class ServerMsgC2S : CSCommunication.Sender
{
    public static void Send(Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            CSCommunication.SendPacket(typeof(ServerMsgC2S).Name, param, false);
        }
        else
        {
            ServerMsgS2C receiver = new ServerMsgS2C();
            receiver.Parse(pseudo);
        }
    }
}
