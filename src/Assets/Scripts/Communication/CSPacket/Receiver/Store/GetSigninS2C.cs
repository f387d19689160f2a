/*
 * Parses the sign-in reward reply into one SignInAllData holding the reward items and the period
 * they cover, then raises onRespond with it and the result code. Each LIST entry becomes a
 * SignInData numbered by its position; EXPIRATION supplies the start and end. Missing sections
 * only log warnings and leave defaults.
 */
using System;
using System.Collections;
using UnityEngine;
using static CSRespondData;

public class GetSigninS2C : CSCommunication.Receiver
{
	static public event Action<int, SignInAllData> onRespond;

	public override void Parse(Hashtable param)
	{
		string key = CSSharedData.RES;
		if (!param.ContainsKey(key))
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
			
			if (onRespond != null)
				onRespond(-1, null);
			return;
		}
		int netResult = int.Parse(param[key].ToString());
		
		SignInAllData data = new SignInAllData();

		key = CSSharedData.LIST;
		if (param.ContainsKey(key))
		{
			// key is reused for field names inside the loop, but the LIST array was already read.
			foreach (Hashtable table in param[key] as ArrayList)
			{
                SignInData item = new SignInData();

				
				key = CSSharedData.ID;
				if (table.ContainsKey(key))
				{
                    item.id = table[key].ToString();
				}
				else
				{
					Debug.LogWarning("packet key: " + key + " is not exist!");
				}
				
				
				
				key = CSSharedData.AMOUNT;
				if (table.ContainsKey(key))
				{
                    item.amount = int.Parse(table[key].ToString());
				}
				else
				{
					Debug.LogWarning("packet key: " + key + " is not exist!");
				}
                // Numbering is 1-based by arrival order: the first item gets 1, the second 2.
                item.index = data.data.Count+1;
                data.data.Add(item);
			}
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}

        key = CSSharedData.EXPIRATION;
        if (param.ContainsKey(key))
        {
            ArrayList list = param[key] as ArrayList;
            // EXPIRATION is a two-entry array of start then end, each divided by 1000 with the
            // remainder dropped, so 1500999 becomes 1500.
            data.start = long.Parse(list[0].ToString()) / 1000;
            data.end = long.Parse(list[1].ToString()) / 1000;
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

		if (onRespond != null)
            onRespond(netResult, data);
	}
};
