/*
 * Requests another player's role details, sending the account id and the role id. A pseudo reply
 * is parsed locally by getRoleDetailS2C rather than sent.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

using static CSCommunication;
using static CSRespondData;

public class getRoleDetailC2S : Sender
{
    public static void Send(string _auid, string _roleId, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable msg = new Hashtable();

            msg.Add("auid", _auid);
            msg.Add("roleId", _roleId);

            SendPacket(typeof(getRoleDetailC2S).Name, msg);
        }
        else
        {
            new getRoleDetailS2C().Parse(pseudo);
        }
    }
}
