/*
 * Reads the entertain_times count from a reply and passes it to onRespond subscribers.
 */
using System;
using System.Collections;
using UnityEngine;

public class NoticeUpdateEntertainS2C : CSCommunication.Receiver
{
	public static event Action<int> onRespond = null;

	public override void Parse(Hashtable param)
	{
		int times = 0;

		string key = "entertain_times";
		// Subscribers are notified only when the key exists; otherwise a warning is logged.
		if(param.ContainsKey(key)) {
			times = int.Parse(param[key].ToString());

			if(onRespond != null)
				onRespond(times);	
		}else{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}
	}
}
