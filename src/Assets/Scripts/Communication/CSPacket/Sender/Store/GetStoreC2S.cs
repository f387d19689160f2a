/*
 * Requests the contents of the store identified by store_id, or parses a given pseudo table
 * through GetStoreS2C, which then raises its onRespond; store_id is ignored in that case.
 */
using LitJson;
using System.Collections;
using static CSCommunication;

public class GetStoreC2S : CSCommunication.Sender
{
    public static void Send(int store_id, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
			param.Add(CSSharedData.STORE_ID, store_id);
            CSCommunication.SendPacket(typeof(GetStoreC2S).Name, param, true);
        }
        else
        {
            GetStoreS2C receiver = new GetStoreS2C();
            receiver.Parse(pseudo);
        }
    }
}
