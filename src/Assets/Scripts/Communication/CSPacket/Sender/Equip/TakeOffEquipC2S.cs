using System.Collections;

/// <summary>
/// Send takes a slot index and type, not an id; a non-null pseudo table goes to
/// TakeOffEquipS2C.Parse and nothing is sent.
/// </summary>
public class TakeOffEquipC2S : CSCommunication.Sender
{
    public static void Send(int index, int type, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add(CSSharedData.INDEX, index);
            param.Add(CSSharedData.TYPE, type);
            CSCommunication.SendPacket(typeof(TakeOffEquipC2S).Name, param, true);
        }
        else
        {
            new TakeOffEquipS2C().Parse(pseudo);
        }
    }
}
