/*
 * Sends a create-player request carrying player_name and rid, or, when a pseudo table is given,
 * passes it straight to CreatePlayerS2C.Parse with nothing sent over the network.
 */
using UnityEngine;
using System.Collections;
using static CSCommunication;

public class CreatePlayerC2S : Sender
{
    /// <summary>
    /// With pseudo null the packet is sent under the class name "CreatePlayerC2S"; otherwise the
    /// server's reply is simulated locally.
    /// </summary>
    public static void Send(string player_name, string rid, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable packet = new Hashtable();
            packet.Add("player_name", player_name);
            packet.Add("rid", rid);

            SendPacket(typeof(CreatePlayerC2S).Name, packet);
        }
        else
        {
            new CreatePlayerS2C().Parse(pseudo);
        }
    }
}
