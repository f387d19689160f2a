/*
 * Sends the store id under CSSharedData.STORE_ID in a packet named after this class. If a pseudo
 * table is given, it goes to RefreshStoreS2C and nothing is sent.
 */
using System.Collections;

public class RefreshStoreC2S : CSCommunication.Sender
{
    public static void Send(int store_id, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add(CSSharedData.STORE_ID, store_id);
            CSCommunication.SendPacket(typeof(RefreshStoreC2S).Name, param, true);
        }
        else
        {
            RefreshStoreS2C receiver = new RefreshStoreS2C();
            receiver.Parse(pseudo);
        }
    }
}
