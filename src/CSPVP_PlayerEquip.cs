/*
 * Holds one opponent equipment entry; the parser caps its quality and level at the database
 * maximums.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSPVP_PlayerEquip
{
	public int m_Lv;
	public int m_Quality;
	public string m_ID;
	public CSPropertyValue m_PropertyValue;
	public List<string> m_Slot;
	public Dictionary<string, float> m_Prop;
	public CSPropertyValue m_BuffProperty = new CSPropertyValue();
	public List<string> m_BuffSlot = new List<string>();
}
