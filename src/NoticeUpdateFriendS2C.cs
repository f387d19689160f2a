/*
 * Builds one friend record from the reply's flat fields using the base class parse helpers, then
 * passes it to onRespond subscribers.
 */
using System;
using System.Collections;
using UnityEngine;

public class NoticeUpdateFriendS2C : CSCommunication.Receiver
{
	public static event Action<CSRespondData.FriendData> onRespond = null;

	public override void Parse(Hashtable param)
	{
		CSRespondData.FriendData data = new CSRespondData.FriendData();

		data.type = this.ParseInt(param, "type");
		data.action = this.ParseInt(param, "action");
		data.uid = this.ParseString(param, "f_auid");
		data.name = this.ParseString(param, "f_name");
		data.lv = this.ParseInt(param, "f_lv");
		// Integer division by 1000 drops the last three digits, e.g. 1500 becomes 1.
		data.ltime = this.ParseLong(param, "f_ltime") / 1000;
		data.rid = this.ParseString(param, "f_rid");
		data.give_flag = this.ParseInt(param, "give_flag");

		if(onRespond != null)
			onRespond(data);
	}
}
