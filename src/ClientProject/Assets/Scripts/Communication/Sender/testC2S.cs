/*
 * Sends test commands to the server, one method per command. Each method builds a table with a
 * "cmd" name plus its arguments and sends it under this class's name, found by reflection. Before
 * sending, each method records the command in the static testS2C.cmd, so only the most recently
 * sent command name is held there.
 */
using UnityEngine;
using System.Reflection;
using System.Collections;

/// <summary>
/// cmd ： player_add_exp{exp} 加經驗
/// cmd ： role_add_exp{exp}   加技藝經驗
/// cmd ： item_bag_fill     道具補滿
/// cmd ： equip_bag_fill     裝備補滿
/// cmd ： add_coin{type, amount}
/// cmd ： add_itemORequip{id, amount}
///   
/// </summary>
 
public class testC2S : CSCommunication.Sender
{
    public static void Send_player_add_exp(int exp)
    {
        // The same string is stored in testS2C.cmd and sent as "cmd", so the two always agree.
        testS2C.cmd = "player_add_exp";
        Hashtable param = new Hashtable();
        param.Add("cmd", testS2C.cmd);
        param.Add("exp", exp);
        CSCommunication.SendPacket(MethodInfo.GetCurrentMethod().DeclaringType.Name, param);
    }

    public static void Send_role_add_exp(int exp)
    {
        testS2C.cmd = "role_add_exp";
        Hashtable param = new Hashtable();
        param.Add("cmd", testS2C.cmd);
        param.Add("exp", exp);
        CSCommunication.SendPacket(MethodInfo.GetCurrentMethod().DeclaringType.Name, param);
    }

    public static void Send_item_bag_fill()
    {
        testS2C.cmd = "item_bag_fill";
        Hashtable param = new Hashtable();
        param.Add("cmd", testS2C.cmd);
      
        CSCommunication.SendPacket(MethodInfo.GetCurrentMethod().DeclaringType.Name, param);
    }

    public static void Send_equip_bag_fill()
    {
        testS2C.cmd = "equip_bag_fill";
        Hashtable param = new Hashtable();
        param.Add("cmd", testS2C.cmd);

        CSCommunication.SendPacket(MethodInfo.GetCurrentMethod().DeclaringType.Name, param);
    }

    /// <summary>
    /// The coin type and amount are sent exactly as given, with no checks here.
    /// </summary>
    public static void Send_add_coin(int type, int amount)
    {
        testS2C.cmd = "add_coin";
        Hashtable param = new Hashtable();
        param.Add("cmd", testS2C.cmd);
        param.Add("type", type);
        param.Add("amount", amount);
        CSCommunication.SendPacket(MethodInfo.GetCurrentMethod().DeclaringType.Name, param);
    }

    /// <summary>
    /// The command string is spelled "add_itemORequip", unlike this method's name, and the server
    /// sees that spelling.
    /// </summary>
    public static void Send_add_itemOrEquip(string id, int amount)
    {
        testS2C.cmd = "add_itemORequip";
        Hashtable param = new Hashtable();
        param.Add("cmd", testS2C.cmd);
        param.Add("id", id);
        param.Add("amount", amount);
        CSCommunication.SendPacket(MethodInfo.GetCurrentMethod().DeclaringType.Name, param);
    }

}
