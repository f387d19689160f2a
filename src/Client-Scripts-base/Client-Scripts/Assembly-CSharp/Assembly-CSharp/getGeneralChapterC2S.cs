using System.Collections;

// packet form client to server
// name : getGeneralChapterC2S
// time : 2018/10/18 下午 03:10:43 (GMT+8:00)

public class getGeneralChapterC2S : CSCommunication.Sender
{
    /// <summary>
    /// The request carries no fields. When pseudo is set, getGeneralChapterS2C parses the table
    /// locally instead of anything being sent.
    /// </summary>
    public static void Send(Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable send = new Hashtable();
            CSCommunication.SendPacket(typeof(getGeneralChapterC2S).Name, send, true);
        }
        else
        {
            (new getGeneralChapterS2C()).Parse(pseudo);
        }
    }
}
