using UnityEngine;
using System.Reflection;
using System.Collections;

/// <summary>
/// type : 1(刷道具總表) 2(刷裝備總表) 8(鈿幣轉蛋總表) 49(每日轉蛋總表) 50(友情轉蛋總表) 51(雙紋高額轉蛋總表) 53(活動轉蛋總表)
/// consumeItem : {type = 101, amount = 1}
/// </summary>
 
public class startWishPoolGachaC2S : CSCommunication.Sender
{
    /// <summary>
    /// If pseudo is null, will send request to server!
    /// Otherwise, it will call function to simulate receive process!
    /// </summary>
    /// <param name="pseudo"></param>
    public static void Send(int actiivityType, Hashtable consumeItem, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            // The key is spelled "actiivityType", the same as the parameter. Changing the string
            // changes the packet. consumeItem goes as given, e.g. {type = 101, amount = 1}.
            param.Add("actiivityType", actiivityType);
            param.Add("consumeItem", consumeItem);
            
            CSCommunication.SendPacket(MethodInfo.GetCurrentMethod().DeclaringType.Name, param);
        }
        else
        {
            new startWishPoolGachaS2C().Parse(pseudo);
        }
    }
}
