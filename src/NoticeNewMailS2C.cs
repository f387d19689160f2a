/*
 * Turns a reply table into a list of mail records and hands it to onRespond subscribers. Each
 * entry of the "list" array is read field by field. A missing field only logs a warning and keeps
 * the record's default, while a present numeric field that fails to parse throws. Both time fields
 * are stored divided by 1000.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NoticeNewMailS2C : CSCommunication.Receiver
{
	public static event Action<List<CSRespondData.MailData>> onRespond = null;

	public override void Parse(Hashtable param)
	{
		// key is reused for every field name; when "list" is missing the loop never runs, so the
		// final warning still names "list".
		string key = "list";

		List<CSRespondData.MailData> list_data = new List<CSRespondData.MailData>();

		// paser list
		if(param.ContainsKey(key))
		{
			ArrayList listBufferData = param[key] as ArrayList;
			foreach(Hashtable ht in listBufferData)
			{
				CSRespondData.MailData data = new CSRespondData.MailData();

				key = "serial";
				if(ht.ContainsKey(key)) {
					data.serial = long.Parse(ht[key].ToString());
				}else{
					Debug.LogWarning("packet key: " + key + " is not exist!");
				}

				key = "sendTime";
				if(ht.ContainsKey(key)) {
					// Integer division drops the last three digits, e.g. 1700000000123 becomes
					// 1700000000; expiryTime below is treated the same way.
					data.send_time = long.Parse(ht[key].ToString()) / 1000;
				}else{
					Debug.LogWarning("packet key: " + key + " is not exist!");
				}

				key = "sender";
				if(ht.ContainsKey(key)) {
					data.sender = ht[key].ToString();
				}else{
					Debug.LogWarning("packet key: " + key + " is not exist!");
				}

				key = "title";
				if(ht.ContainsKey(key)) {
					data.title = ht[key].ToString();
				}else{
					Debug.LogWarning("packet key: " + key + " is not exist!");
				}

				key = "content";
				if(ht.ContainsKey(key)) {
					data.content = ht[key].ToString();
				}else{
					Debug.LogWarning("packet key: " + key + " is not exist!");
				}

				key = "annex";
				if(ht.ContainsKey(key)) {
					ArrayList al = ht[key] as ArrayList;
					// Each annex entry becomes one item with id and amount and is appended to the
					// mail's annex list.
					foreach(Hashtable table in al) {
						CSRespondData.MailItemData item_data = new CSRespondData.MailItemData();
						item_data.id = table["id"].ToString();
						item_data.amount = int.Parse(table["amount"].ToString());
						data.annex.Add(item_data);
					}
				}else{
					Debug.LogWarning("packet key: " + key + " is not exist!");
				}

				key = "read_flag";
				if(ht.ContainsKey(key)) {
					data.read_flag = int.Parse(ht[key].ToString());
				}else{
					Debug.LogWarning("packet key: " + key + " is not exist!");
				}

				key = "expiryTime";
				if(ht.ContainsKey(key)) {
					data.expiry_time = long.Parse(ht[key].ToString()) / 1000;
				}else{
					Debug.LogWarning("packet key: " + key + " is not exist!");
				}

				key = "content_parm";
				if(ht.ContainsKey(key)) {
					// content_parm may be an empty string or an array. Only a first element of 0
					// takes pvp from the second element, e.g. [0, 3] gives pvp 3. A missing key
					// logs nothing.
					if(ht[key].ToString() != string.Empty)
					{
						ArrayList al_Paras = ht[key] as ArrayList;
						if(al_Paras.Count > 0)
						{
							int cparams = int.Parse(al_Paras[0].ToString());
							if(cparams == 0)
							{
								data.pvp = int.Parse(al_Paras[1].ToString());
							}
						}
					}

				}
				list_data.Add(data);
			}
		}else{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}


		// Subscribers get the list even when "list" was absent, in which case it is empty.
		if(onRespond != null)
			onRespond(list_data);	
	}
}
