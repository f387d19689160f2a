/*
 * Sends a store id and an index under STORE_ID and INDEX in a packet named after this class. If a
 * pseudo table is given, StoreShoppingS2C parses it instead of anything being sent.
 */
using System.Collections;

public class StoreShoppingC2S : CSCommunication.Sender
{
    public static void Send(int store_id, int index, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add(CSSharedData.STORE_ID, store_id);
            param.Add(CSSharedData.INDEX, index);
            CSCommunication.SendPacket(typeof(StoreShoppingC2S).Name, param, true);
        }
        else
        {
            StoreShoppingS2C receiver = new StoreShoppingS2C();
            receiver.Parse(pseudo);
        }
    }
}
