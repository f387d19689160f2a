/*
 * Stores a "vcoin" integer as CSDataCenter.m_PKHallRoad.Coin_Virtual. Without that key nothing
 * changes, and no event is raised either way.
 */
using UnityEngine;
using System.Collections;

public class reloadVcoinS2C : CSCommunication.Receiver
{
    public override void Parse(Hashtable param)
    {
        Hashtable parseParam = param as Hashtable;

        //* parse vcoin
        string key = "vcoin";
        if (parseParam.ContainsKey(key))
        {
            int vCoin = int.Parse(parseParam[key].ToString());
            CSDataCenter.m_PKHallRoad.Coin_Virtual = vCoin;
        }
    }
}
