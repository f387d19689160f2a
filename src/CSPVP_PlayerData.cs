/*
 * Holds one parsed PvP opponent, as filled in by CSPVP_NPC.ParseOpponentData.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSPVP_PlayerData
{
	public int m_Index = 0;
	public string m_RoleUID;
	public int m_RoleRank = 0;
	public int m_RoleLv = 0;
	public string m_RoleID;
	public string m_RoleName;

	public int m_Win = 0;
	public int m_Lose = 0;
	public bool m_IsNPC = false;
	public int m_Change;
	public long m_BattleTime;
	public CSRespondData.PvpOpponent m_PvpOpponentData;
	public string m_AIType;

	/// <summary>
	/// Equipment holds six entries and logistics five, in the parser's fixed slot order. m_Skill
	/// holds two skills, and m_SkillBuff starts with the passive skill.
	/// </summary>
	public List<CSPVP_PlayerEquip> m_Equip = new List<CSPVP_PlayerEquip>();
	public List<CSPVP_PlayerLogistic> m_Logistic = new List<CSPVP_PlayerLogistic>();
	public CSDatabase.NpcInfo.Skill[] m_Skill = new CSDatabase.NpcInfo.Skill[2];
	public List<string> m_SkillBuff = new List<string>();
	public CSPropertyValue m_PropertyValue = new CSPropertyValue();
}
