/*
 * Holds a role's bonus values: equipment properties with an extra skill level, and five logistics
 * values, each set by its own logistics type. EquipInit and LogisticsInit reset each group to
 * zero.
 */
using UnityEngine;

[System.Serializable]
public class CSRoleInfoAddition {
	public CSPropertyValue m_prop = new CSPropertyValue ();
	
	int m_SkillLv;

    public void EquipInit ()
	{
		m_prop.init ();
		SkillLv = 0;
	}

	public void LogisticsInit ()
	{
        m_AddPlayerExp = 0.0f;
        m_AddRoleExp = 0.0f;
        m_DeduceDizzyTime = 0.0f;
        m_DeduceSkillDamage = 0.0f;
        m_ReplyDurable = 0.0f;
	}

	/// <summary>
	/// Setting the level immediately writes it into the shared skill table, so every assignment,
	/// including the reset in EquipInit, changes the skill data for all users of that table.
	/// </summary>
	public int SkillLv {
		get {
			return m_SkillLv;
		}
		set {
			m_SkillLv = value;
			ResetAdditionalSkillLevelToOwnSkills ();
		}
	}

	public void ResetAdditionalSkillLevelToOwnSkills ()
	{
		foreach (CSDatabase.SkillInfo si in CSDatabase.instance.GetSkillTable().Values) {
			// Only level-1 entries get the extra level, applied to five player attributes each.
			if (si.skilllv == 1) {
				si.GetSkillAttribute (ROLE_TYPE.PLAYER, CSDatabase.SkillAttributeType.CDTime).AdditionSkillLv = m_SkillLv;
				si.GetSkillAttribute (ROLE_TYPE.PLAYER, CSDatabase.SkillAttributeType.Cost).AdditionSkillLv = m_SkillLv;
				si.GetSkillAttribute (ROLE_TYPE.PLAYER, CSDatabase.SkillAttributeType.Damage).AdditionSkillLv = m_SkillLv;
				si.GetSkillAttribute (ROLE_TYPE.PLAYER, CSDatabase.SkillAttributeType.HpLess).AdditionSkillLv = m_SkillLv;
				si.GetSkillAttribute (ROLE_TYPE.PLAYER, CSDatabase.SkillAttributeType.Success).AdditionSkillLv = m_SkillLv;
			}
		}
	}

	public float m_AddPlayerExp;
	public float m_AddRoleExp;
	public float m_DeduceDizzyTime;
	public float m_DeduceSkillDamage; 
	public float m_ReplyDurable;

	public void SetLogistics (CSDatabase.LogisticsType _LogisticsType, CSDatabase.LogisticsInfo _LogisticsInfo)
	{
		// A null info gives 0, which clears the bonus for that type; a type not listed in the
		// switch changes nothing.
		float iAdd = 0;
		if (_LogisticsInfo != null)
			iAdd = CSDatabase.instance.CalculateLogisticsValue (_LogisticsInfo);
		
		switch (_LogisticsType) {
		case CSDatabase.LogisticsType.ProtectionStaff:
			m_DeduceDizzyTime = iAdd;
			break;
		case CSDatabase.LogisticsType.Trainer:
			m_AddPlayerExp = iAdd;
			break;
		case CSDatabase.LogisticsType.Cheerleading:
			m_AddRoleExp = iAdd;
			break;
		case CSDatabase.LogisticsType.Mouthguard:
			m_DeduceSkillDamage = iAdd;
			break;
		case CSDatabase.LogisticsType.FoldingStool:
			m_ReplyDurable = iAdd;
			break;
		}		
	}
}
