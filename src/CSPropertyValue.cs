/*
 * Holds fifteen float stats and the arithmetic used to build them up: reset, clone, component-wise
 * add, add by numeric code or by position, and scaling by growth values or a factor list. The
 * fields are public and the class is serializable, so Unity can show and save them. Every method
 * changes this instance in place, except Copy and the static GetAccAllValue.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CSPropertyValue
{
	/// <summary>
	/// The field order here matches the positional indices used by AddAttribute(int, float) and
	/// Mul(List&lt;float&gt;): 0 for Jab up to 14 for BloodAddition.
	/// </summary>
	public float Jab = 0;
	public float Hook = 0;
	public float Upper = 0;
	public float Spirit = 0;
	public float Vigor = 0;
	public float Defense_Jab = 0;
	public float Defense_Hook = 0;
	public float Defense_Upper = 0;
	public float Speed_Jab = 0;
	public float Speed_Hook = 0;
	public float Speed_Upper = 0;
	public float CritLV = 0;
	public float BloodReply = 0;
	public float CritDamage = 0;
	public float BloodAddition = 0;
	
	public void init()
	{
		Jab = 0;
		Hook = 0;
		Upper = 0;
		Spirit = 0;
		Vigor = 0;
		
		Defense_Jab = 0;
		Defense_Hook = 0;
		Defense_Upper = 0;
		
		Speed_Jab = 0;
		Speed_Hook = 0;
		Speed_Upper = 0;
		
		CritLV = 0;
		BloodReply = 0;
		CritDamage = 0;
		BloodAddition = 0;
	}
	
	/// <summary>
	/// Returns a separate instance holding the same values, so the copy can be changed without
	/// touching this one.
	/// </summary>
	public CSPropertyValue Copy()
	{
		CSPropertyValue copy = new CSPropertyValue();
		copy.Jab = Jab;
		copy.Hook = Hook;
		copy.Upper = Upper;
		copy.Spirit = Spirit;
		copy.Vigor = Vigor;
		copy.Defense_Jab = Defense_Jab;
		copy.Defense_Hook = Defense_Hook;
		copy.Defense_Upper = Defense_Upper;
		copy.Speed_Jab = Speed_Jab;
		copy.Speed_Hook = Speed_Hook;
		copy.Speed_Upper = Speed_Upper;
		copy.CritLV = CritLV;
		copy.BloodReply = BloodReply;
		copy.CritDamage = CritDamage;
		copy.BloodAddition = BloodAddition;
		return copy;
	}
	
	/// <summary>
	/// Adds each of rhs's fifteen values onto the matching field; rhs must not be null.
	/// </summary>
	public void Add(CSPropertyValue rhs)
	{
		Jab += rhs.Jab;
		Hook += rhs.Hook;
		Upper += rhs.Upper;
		Spirit += rhs.Spirit;
		Vigor += rhs.Vigor;
		
		Defense_Jab += rhs.Defense_Jab;
		Defense_Hook += rhs.Defense_Hook;
		Defense_Upper += rhs.Defense_Upper;

		Speed_Jab += rhs.Speed_Jab;
		Speed_Hook += rhs.Speed_Hook;
		Speed_Upper += rhs.Speed_Upper;
		
		CritLV += rhs.CritLV;
		BloodReply += rhs.BloodReply;
		CritDamage += rhs.CritDamage;
		BloodAddition += rhs.BloodAddition;
	}

	/// <summary>
	/// Keys are numeric property codes held as text, and they differ from the positional indices:
	/// 1–8 are the base and defense stats, 11–13 are speed, and 21–24 are crit and blood. A key
	/// that is not a whole number leaves m_Receive at 0 after TryParse; 0 and any other unlisted
	/// code match no case, so that entry is skipped. For example, {"2": 5, "22": 1.5} adds 5 to
	/// Hook and 1.5 to BloodReply.
	/// </summary>
	public void AddAttribute(Dictionary<string, float> factor)
	{
		foreach(KeyValuePair<string, float> temp in factor)
		{
			int m_Receive = -1;
			int.TryParse(temp.Key, out m_Receive);
			switch(m_Receive)
			{
			case 1:
				Jab += temp.Value;
				break;
			case 2:
				Hook += temp.Value;
				break;
			case 3:
				Upper += temp.Value;
				break;
			case 4:
				Spirit += temp.Value;
				break;
			case 5:
				Vigor += temp.Value;
				break;
			case 6:
				Defense_Jab += temp.Value;
				break;
			case 7:
				Defense_Hook += temp.Value;
				break;
			case 8:
				Defense_Upper += temp.Value;
				break;
			case 11:
				Speed_Jab += temp.Value;
				break;
			case 12:
				Speed_Hook += temp.Value;
				break;
			case 13:
				Speed_Upper += temp.Value;
				break;
			case 21:
				CritLV += temp.Value;
				break;
			case 22:
				BloodReply += temp.Value;
				break;
			case 23:
				CritDamage += temp.Value;
				break;
			case 24:
				BloodAddition += temp.Value;
				break;
			}
		}
	}

	/// <summary>
	/// Uses the positional indices 0–14 in field order; any other index changes nothing.
	/// </summary>
	public void AddAttribute(int index, float value)
	{
		switch(index)
		{
		case 0:
			Jab += value;
			break;
		case 1:
			Hook += value;
			break;
		case 2:
			Upper += value;
			break;
		case 3:
			Spirit += value;
			break;
		case 4:
			Vigor += value;
			break;
		case 5:
			Defense_Jab += value;
			break;
		case 6:
			Defense_Hook += value;
			break;
		case 7:
			Defense_Upper += value;
			break;
		case 8:
			Speed_Jab += value;
			break;
		case 9:
			Speed_Hook += value;
			break;
		case 10:
			Speed_Upper += value;
			break;
		case 11:
			CritLV += value;
			break;
		case 12:
			BloodReply += value;
			break;
		case 13:
			CritDamage += value;
			break;
		case 14:
			BloodAddition += value;
			break;
		}
	}
	
	/// <summary>
	/// Scales only the five base stats by the role's growth values; the other ten fields stay as
	/// they are.
	/// </summary>
	public void Mul(CSDatabase.RoleInfo roleInfo)
	{
		Jab *= roleInfo.m_grownJab;
		Hook *= roleInfo.m_grownHook;
		Upper *= roleInfo.m_grownUppercut;
		Spirit *= roleInfo.m_grownSpirit;
		Vigor *= roleInfo.m_grownVigor;
	}
	
	/// <summary>
	/// The list needs at least eight entries, which scale the base and defense stats. Longer lists
	/// add speed fields one at a time: nine entries include Speed_Jab, ten add Speed_Hook and
	/// eleven add Speed_Upper. Beyond eleven, indices 11 through 14 are all read, so such a list
	/// must hold fifteen entries.
	/// </summary>
	public void Mul(List<float> factor)
	{
		Jab *=  factor[0];
		Hook *= factor[1];
		Upper *= factor[2];
		Spirit *= factor[3];
		Vigor *= factor[4];

		Defense_Jab *=  factor[5];
		Defense_Hook *=  factor[6];
		Defense_Upper *=  factor[7];

		if(factor.Count > 8)
		{
			Speed_Jab *= factor[8];
			if(factor.Count > 9)
			{
				Speed_Hook *= factor[9];
				if(factor.Count > 10)
				{
					Speed_Upper *= factor[10];
					if(factor.Count > 11)
					{
						CritLV *= factor[11];
						BloodReply *= factor[12];
						CritDamage *= factor[13];
						BloodAddition *= factor[14];
					}
				}
			}
		}
	}

	/// <summary>
	/// Sums the five base stats and the three defense stats; speed, crit and blood values are left
	/// out.
	/// </summary>
	public static float GetAccAllValue(CSPropertyValue property)
	{
		return property.Jab + property.Hook + property.Upper + property.Vigor + property.Spirit + property.Defense_Jab + property.Defense_Hook + property.Defense_Upper;
	}
}
