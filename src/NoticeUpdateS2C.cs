/*
 * Decodes a change notice whose "cmd" value picks which part of one NoticeUpdate record gets
 * filled: equipment list, item list, coin values, player stats or role stats. Parse switches on
 * cmd and hands list entries to ParseEquip and ParseItem. onRespond subscribers receive the record
 * even when cmd is missing or unknown, with only its defaults set. Equipment entries carry slots
 * padded to six, a property map, numbered buffs mapped onto named fields and a list of buff slots.
 */
using System;
using System.Collections;
using UnityEngine;

public class NoticeUpdateS2C : CSCommunication.Receiver
{
	public static event Action<CSRespondData.NoticeUpdate> onRespond = null;

	public override void Parse(Hashtable param)
	{
		CSRespondData.NoticeUpdate notice_data = new CSRespondData.NoticeUpdate();

		string key = "cmd";
		if(param.ContainsKey(key)) {
			// Only one branch runs per notice, so a single record never mixes, say, item and coin
			// data.
			switch(param[key].ToString())
			{ 
			case "equip":
			{
				key = "list";
				if(param.ContainsKey(key)) {
					ArrayList al = (ArrayList)param[key];
					for(int i=0; i<al.Count; i++) {
						notice_data.equipList.Add(ParseEquip(al[i] as Hashtable));
					}
				}
				break;
			}
			case "item":
			{
				key = "list";
				if(param.ContainsKey(key)){
					ArrayList al = (ArrayList)param[key];
					for(int i=0; i<al.Count; i++) {
						notice_data.itemList.Add(ParseItem(al[i] as Hashtable));
					}
				}
				break;
			}
			case "coin":
			{
				key = "coin";
				if(param.ContainsKey(key)){
					// Coin values come from a "coin" array, not "list", and each element is parsed
					// as an int in order.
					ArrayList al = (ArrayList)param[key];
					for(int i=0; i<al.Count; i++) {
						notice_data.coin.Add(int.Parse(al[i].ToString()));
					}
				}
				break;
			}
			case "player":
			{        
				key = "lv";
				// Player and role stats use TryParse, so a value that fails to parse sets the
				// field to 0 instead of throwing.
				if(param.ContainsKey(key))
					int.TryParse(param[key].ToString(), out notice_data.player_lv);
				   
				key = "exp";
				if(param.ContainsKey(key))
					int.TryParse(param[key].ToString(), out notice_data.player_exp);
				   
				key = "ap";
				if(param.ContainsKey(key))
					int.TryParse(param[key].ToString(), out notice_data.player_ap);
	
				key = "ap_time";
				if(param.ContainsKey(key))
					notice_data.player_ap_time = long.Parse(param[key].ToString()) / 1000;
				break;
			}
			case "role":
			{
				key = "lv";
				if(param.ContainsKey(key))
					int.TryParse(param[key].ToString(), out notice_data.role_lv);
				   
				key = "exp";
				if(param.ContainsKey(key))
					int.TryParse(param[key].ToString(), out notice_data.role_exp);

				break;
			}
			}
		}

		if(onRespond != null)
			onRespond(notice_data);
	}

	/// <summary>
	/// Returns an item with id and amount. A missing key logs a warning and keeps the default.
	/// </summary>
	private CSRespondData.Item ParseItem(Hashtable ht)
	{
		CSRespondData.Item item = new CSRespondData.Item();

		string key = "id";
		if(ht.ContainsKey(key)) {
			item.id = ht[key].ToString();
		}else{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}
		
		key = "amount";
		if(ht.ContainsKey(key)) {
			item.amount = int.Parse(ht[key].ToString());
		}else{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}

		return item;
	}
	
	/// <summary>
	/// Builds one equipment record field by field. buff and buff_item are optional and log nothing
	/// when absent.
	/// </summary>
	private CSRespondData.Equip ParseEquip(Hashtable ht)
	{
		CSRespondData.Equip equip = new CSRespondData.Equip();
		
		string key = "id";
		if(ht.ContainsKey(key)) {
			equip.id = ht[key].ToString();
		}else{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}
		
		key = "lv";
		if(ht.ContainsKey(key)) {
			equip.lv = int.Parse(ht[key].ToString());
		}else{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}
		
		key = "quality";
		if(ht.ContainsKey(key)) {
			equip.quality = int.Parse(ht[key].ToString());
		}else{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}
		
		key = "slot";
		if(ht.ContainsKey(key)) {
			ArrayList al = (ArrayList)ht[key];
			for(int slot=0; slot<al.Count; slot++) {
				equip.slot.Add(al[slot].ToString());
			}	
			
			// 如果数组小于6个补空字符串补足6个
			while(equip.slot.Count < 6) {
				equip.slot.Add(string.Empty);
			}
		}else{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}
		
		key = "prop";
		if(ht.ContainsKey(key)) {
			Hashtable ht_prop = (Hashtable)ht[key];
			foreach(DictionaryEntry de in ht_prop) {
				// Every property value must parse as a float, otherwise float.Parse throws.
				equip.prop.Add(de.Key.ToString(), float.Parse(de.Value.ToString()));
			}
		}else{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}
		
		key = "buff";
		// An empty string stands for no buffs, so the cast to Hashtable is skipped.
		if (ht.ContainsKey(key) && !string.IsNullOrEmpty(ht[key].ToString()))
		{

			Hashtable ht_buff = (Hashtable)ht[key];
			
			foreach (DictionaryEntry de in ht_buff)
			{
				int sData = -1;
				
				// A key that isn't a number makes TryParse set sData to 0, which matches no case,
				// so that buff is ignored.
				int.TryParse(de.Key.ToString() , out sData); 
				
				 
				
				// Codes 1 to 5 fill Jab through Vigor, 6 to 8 the Defense fields, 11 to 13 the
				// Speed fields and 21 to 24 the crit and blood fields. Any other code, such as 9,
				// is skipped.
				switch (sData)
				{
				case 1:
					
				{
					// A value that fails float.TryParse sets the field to 0, overwriting any
					// earlier value.
					float.TryParse(de.Value.ToString(), out equip.buffProperty.Jab);
					
				}
					break;
					
				case 2:
				{
					float.TryParse(de.Value.ToString(), out equip.buffProperty.Hook);
				}
					break;
					
				case 3:
				{
					float.TryParse(de.Value.ToString(), out equip.buffProperty.Upper);
				}
					break;
					
				case 4:
				{
					float.TryParse(de.Value.ToString(), out equip.buffProperty.Spirit);
				}
					break;
					
				case 5:
				{
					float.TryParse(de.Value.ToString(), out equip.buffProperty.Vigor);
				
				}
					break;
					
					
					
					
					
					
				case 6:
				{
					float.TryParse(de.Value.ToString(), out equip.buffProperty.Defense_Jab);
				}
					break;
					
				case 7:
				{
					float.TryParse(de.Value.ToString(), out equip.buffProperty.Defense_Hook);
				}
					break;
					
				case 8:
				{
					float.TryParse(de.Value.ToString(), out equip.buffProperty.Defense_Upper);
				
				}
					break;
					
					
					
					
					
					
				case 11:
				{
					float.TryParse(de.Value.ToString(), out equip.buffProperty.Speed_Jab);
				
				}
					break;
					
					
				case 12:
				{
					float.TryParse(de.Value.ToString(), out equip.buffProperty.Speed_Hook);
				}
					break;
					
				case 13:
				{
					float.TryParse(de.Value.ToString(), out equip.buffProperty.Speed_Upper);
				}
					break;
					
					
					
					
					
					
				case 21:
				{
					float.TryParse(de.Value.ToString(), out equip.buffProperty.CritLV);
				}
					break;
					
					
				case 22:
				{
					float.TryParse(de.Value.ToString(), out equip.buffProperty.BloodReply);
				}
					break;
					
					
				case 23:
				{
					float.TryParse(de.Value.ToString(), out equip.buffProperty.CritDamage);
				}
					break;
					
					
				case 24:
				{
					float.TryParse(de.Value.ToString(), out equip.buffProperty.BloodAddition);
				}
					break;
					
					
					
					
					
				}
				
			}
			
		}
		
		key = "buff_item";
		// buff_item follows the same empty-string rule, and each element's text is appended to
		// buffSlot in order.
		if (ht.ContainsKey(key) && !string.IsNullOrEmpty(ht[key].ToString()))
		{
			
			ArrayList al = (ArrayList)ht[key];
			
			foreach (var item in al)
			{
				equip.buffSlot.Add(item.ToString());
			}
		}

		return equip;
	}
}
