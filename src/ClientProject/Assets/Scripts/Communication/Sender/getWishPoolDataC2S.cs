using UnityEngine;
using System.Reflection;
using System.Collections;

public class getWishPoolDataC2S : CSCommunication.Sender
{
    /// <summary>
    /// If pseudo is null, will send request to server!
    /// Otherwise, it will call function to simulate receive process!
    /// </summary>
    /// <param name="pseudo"></param>
    public static void Send(Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            
            // The class name is sent as the packet name, so renaming the class changes what is
            // sent.
            CSCommunication.SendPacket(MethodInfo.GetCurrentMethod().DeclaringType.Name, param);
        }
        else
        {
            // A supplied table skips the network and is parsed directly as a reply.
            new getWishPoolDataS2C().Parse(pseudo);
        }
    }
}
