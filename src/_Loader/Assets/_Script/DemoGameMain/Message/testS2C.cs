/*
 * Decodes server-to-client responses whose payload arrives as a Hashtable and republishes them as
 * typed static events. Parse chooses a branch from the static cmd, which must be set before each
 * Parse call. It then reads the expected keys, substitutes defaults for missing ones, and raises
 * the matching event. Bag lists are built one element at a time through ParseItem and ParseEquip.
 * A cmd that matches no case, including null, does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static CSRespondData;

public class testS2C : CSCommunication.Receiver
{
	/// <summary>
	/// Static, so every receiver instance shares one cmd; a value left over from an earlier packet
	/// would route the next packet to the wrong branch.
	/// </summary>
	public static string cmd { get;set; }
	/// <summary>
	/// Arguments arrive in the order lv, exp, ap, ap_time, with ap_time already divided by 1000.
	/// </summary>
	static public event System.Action<int, int, int, long> onPlayerAddExpRespond;
	static public event System.Action<int, int> onRoleAddExpRespond;
	static public event System.Action<List<Item>> onItemBagFillRespond;
	static public event System.Action<List<Equip>> onEquipBagFillRespond;
	static public event System.Action<List<int>> onAddCoinRespond;
	static public event System.Action<CSRespondData.Reward, CSRespondData.Reward, CSRespondData.Item> onAddItemOrEquip;

	public override void Parse(Hashtable param)
	{
		switch(cmd)
		{
		case "player_add_exp":
			{
				int lv = 0;
				int exp = 0;
				int ap = 0;
				long ap_time = 0;
				string key = "lv";
			
				// A missing key only logs a warning and leaves the value at 0. A non-numeric value
				// makes int.Parse throw, and then no event is raised.
				if(param.ContainsKey(key))
					{
						lv =int.Parse(param[key].ToString());
					}
					else
					{
						Debug.LogWarning("packet key: " + key + " is not exist!");
					}

				key = "exp";
			
				if(param.ContainsKey(key))
					{
						exp =int.Parse(param[key].ToString());
					}
					else
					{
						Debug.LogWarning("packet key: " + key + " is not exist!");
					}

				key = "ap";
			
				if(param.ContainsKey(key))
					{
						ap =int.Parse(param[key].ToString());
					}
					else
					{
						Debug.LogWarning("packet key: " + key + " is not exist!");
					}

				key = "ap_time";
			
				if(param.ContainsKey(key))
					{
						// Integer division truncates, so 90500 becomes 90.
						ap_time =long.Parse(param[key].ToString())/1000;
					}
					else
					{
						Debug.LogWarning("packet key: " + key + " is not exist!");
					}

				// The null check skips raising when there are no subscribers. The event still
				// fires when some keys were missing, carrying zeros for them.
				if(onPlayerAddExpRespond != null)
					onPlayerAddExpRespond(lv, exp, ap, ap_time);
			}
			break;
		
		case "role_add_exp":
			{
				int lv = 0;
				int exp = 0;
				string key = "lv";
			
				if(param.ContainsKey(key))
					{
						lv =int.Parse(param[key].ToString());
					}
					else
					{
						Debug.LogWarning("packet key: " + key + " is not exist!");
					}

				key = "exp";
			
				if(param.ContainsKey(key))
					{
						exp =int.Parse(param[key].ToString());
					}
					else
					{
						Debug.LogWarning("packet key: " + key + " is not exist!");
					}

				if(onRoleAddExpRespond != null)
					onRoleAddExpRespond(lv, exp);
			}
			break;
		
		case "item_bag_fill":
			{
				List<Item> item = new List<Item>();
				string key = "item";
			
				if(param.ContainsKey(key))
					{
						// The value must be an ArrayList of Hashtables, or the casts throw. A
						// missing key still raises the event, with an empty list.
						foreach(Hashtable ht in (ArrayList)param[key])
						{
							item.Add(ParseItem(ht));
						}
					}
					else
					{
						Debug.LogWarning("packet key: " + key + " is not exist!");
					}

				if(onItemBagFillRespond != null)
					onItemBagFillRespond(item);
			}
			break;
		
		case "equip_bag_fill":
			{
				List<Equip> equip = new List<Equip>();
				string key = "equip";
			
				if(param.ContainsKey(key))
					{
						foreach(Hashtable ht in (ArrayList)param[key])
						{
							equip.Add(ParseEquip(ht));
						}
					}
					else
					{
						Debug.LogWarning("packet key: " + key + " is not exist!");
					}

				if(onEquipBagFillRespond != null)
					onEquipBagFillRespond(equip);
			}
			break;
		
		case "add_coin":
			{
				List<int> coin = new List<int>();
				string key = "coin";
			
				if(param.ContainsKey(key))
					{
						// Each coin entry is converted through ToString and int.Parse, so numeric
						// values of any boxed type are accepted.
						foreach(object obj in (ArrayList)param[key])
						{
							coin.Add(int.Parse(obj.ToString()));
						}
					}
					else
					{
						Debug.LogWarning("packet key: " + key + " is not exist!");
					}

				if(onAddCoinRespond != null)
					onAddCoinRespond(coin);
			}
			break;
		
		case "add_itemORequip":
			{
				// Unlike the other branches, a missing section here is reported as null with no
				// warning.
				CSRespondData.Reward equip = null;
				CSRespondData.Reward change = null;
				CSRespondData.Item item = null;
				string key = "equip";
			
				if(param.ContainsKey(key))
					{
						equip = new  CSRespondData.Reward();
						Hashtable ht = (Hashtable)param[key];
						// The Hashtable indexer returns null for an absent key, so a present
						// section lacking id or amount throws NullReferenceException on ToString.
						equip.id = ht["id"].ToString();
						equip.amount = int.Parse(ht["amount"].ToString());
					}

				key = "change";
			
				if(param.ContainsKey(key))
					{
						change = new  CSRespondData.Reward();
						Hashtable ht = (Hashtable)param[key];
						change.id = ht["id"].ToString();
						change.amount = int.Parse(ht["amount"].ToString());
						// A change section must also carry original_id and original_amount.
						change.original_id = ht["original_id"].ToString();
						change.original_amount = int.Parse(ht["original_amount"].ToString());
					}

				key = "item";
			
				if(param.ContainsKey(key))
					{
						item = new  CSRespondData.Item();
						Hashtable ht = (Hashtable)param[key];
						item.id = ht["id"].ToString();
						item.amount = int.Parse(ht["amount"].ToString());
					}

				// Subscribers must expect null for any of the three arguments.
				if(onAddItemOrEquip != null)
					onAddItemOrEquip(equip, change, item);
			}
			break;
		}
	}

	/// <summary>
	/// Fills an Equip from one packet element. Each absent key logs a warning and leaves that field
	/// at its default, so partial entries are still returned.
	/// </summary>
	private  Equip ParseEquip(Hashtable ht)
	{
		Equip item = new Equip();
		string key = "id";
		
		if(ht.ContainsKey(key))
		{
			item.id = ht[key].ToString();
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}

		key = "lv";
		
		if(ht.ContainsKey(key))
		{
			item.lv = int.Parse(ht[key].ToString());
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}

		key = "quality";
		
		if(ht.ContainsKey(key))
		{
			item.quality = int.Parse(ht[key].ToString());
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}

		key = "slot";
		
		if(ht.ContainsKey(key))
		{
			// Slot entries are stored as strings in packet order.
			foreach(object obj in (ArrayList)ht[key])
			{
				item.slot.Add(obj.ToString());
			}
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}

		key = "prop";
		
		if(ht.ContainsKey(key))
		{
			// Each prop entry is copied with its key stringified and its value parsed as an int,
			// e.g. a value of "15" becomes 15.
			foreach(DictionaryEntry entry in (Hashtable)ht[key])
			{
				item.prop.Add(entry.Key.ToString(), int.Parse(entry.Value.ToString()));
			}
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}

		return item;
	}

	/// <summary>
	/// Reads only id and amount; any other keys in the element are ignored.
	/// </summary>
	private  Item ParseItem(Hashtable ht)
	{
		Item item = new Item();
		string key = "id";
		
		if(ht.ContainsKey(key))
		{
			item.id = ht[key].ToString();
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}

		key = "amount";
		
		if(ht.ContainsKey(key))
		{
			item.amount = int.Parse(ht[key].ToString());
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}

		return item;
	}
}
