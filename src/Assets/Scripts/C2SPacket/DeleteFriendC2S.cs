/*
 * Sends a delete-friend request with the given UID under the key "auid", or, when a pseudo table
 * is given, parses it locally as a DeleteFriendS2C reply.
 */
using UnityEngine;
using System.Collections;
using static CSCommunication;

public class DeleteFriendC2S : Sender
{
    public static void Send(string UID, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable packet = new Hashtable();
            packet.Add("auid", UID);

            SendPacket(typeof(DeleteFriendC2S).Name, packet);
        }
        else
        {
            new DeleteFriendS2C().Parse(pseudo);
        }
    }
}
