/*
 * Sends the token and the account under the TOKEN and ACC keys, in that order, as the packet named
 * after this class. A pseudo table is handed to LoginS2C instead.
 */
using System.Collections;

public class LoginC2S : CSCommunication.Sender
{
    public static void Send(string token, string account, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add(CSSharedData.TOKEN, token);
            param.Add(CSSharedData.ACC, account);
            CSCommunication.SendPacket(typeof(LoginC2S).Name, param, true);
        }
        else
        {
            LoginS2C receiver = new LoginS2C();
            receiver.Parse(pseudo);
        }
    }
}
