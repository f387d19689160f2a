using UnityEngine;
using System.Reflection;
using System.Collections;

/// <summary>
/// chapterId : 字串,
/// </summary>
 
public class playAssassinC2S : CSCommunication.Sender
{
    /// <summary>
    /// If pseudo is null, will send request to server!
    /// Otherwise, it will call function to simulate receive process!
    /// </summary>
    /// <param name="pseudo"></param>
    public static void Send(string chapterId, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            // chapterId is sent exactly as given.
            param.Add("chapterId", chapterId);
            
            CSCommunication.SendPacket(MethodInfo.GetCurrentMethod().DeclaringType.Name, param);
        }
        else
        {
            // The pseudo table goes straight to playAssassinS2C, so subscribers see it as a reply.
            // chapterId is unused in this path.
            new playAssassinS2C().Parse(pseudo);
        }
    }
}
