/*
 * Converts the "list" array of a reply into mission records holding id, status and progress, and
 * passes the list to onRespond subscribers. A missing field logs a warning and keeps the record's
 * default, while a numeric field that fails to parse throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NoticeUpdateMissionS2C : CSCommunication.Receiver
{
	public static event Action<List<CSRespondData.MissionData>> onRespond = null;

	public override void Parse(Hashtable param)
	{
		List<CSRespondData.MissionData> list_data = new List<CSRespondData.MissionData>();
		
		string key = "list";

		// 判断条件，如果产生分支条件时
		if(param.ContainsKey(key)) {
			//列表
			ArrayList listBufferData = param[key] as ArrayList;
			// foreach casts each element to Hashtable, so every element must be one.
			foreach(Hashtable ht in listBufferData)
			{
				CSRespondData.MissionData data = new CSRespondData.MissionData();
				
				key = "id";
				if(ht.ContainsKey(key)) {
					data.id = ht[key].ToString();
				}else{
					Debug.LogWarning("packet key: " + key + " is not exist!");
				}
				
				key = "status";
				if(ht.ContainsKey(key)) {
					data.status = int.Parse(ht[key].ToString());
				}else{
					Debug.LogWarning("packet key: " + key + " is not exist!");
				}
				
				key = "progress";
				if(ht.ContainsKey(key)) {
					data.progress = int.Parse(ht[key].ToString());
				}else{
					Debug.LogWarning("packet key: " + key + " is not exist!");
				}

				list_data.Add(data);
			}
		}else{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}

		// The list is delivered even when "list" is absent, and is then empty.
		if(onRespond != null)
			onRespond(list_data);
	}
}
