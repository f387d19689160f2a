 /*
  * Holds one fighter's passive-skill buff flags and totals and applies a skill's passive effects
  * to them. Use runs a public method named Buff_ plus each effect's type number, found by
  * reflection. Most effects go to the opponent's instance when Target is 0 and to this instance
  * otherwise. Buff_12, Buff_13 and Buff_24 to Buff_38 change the stat values of a
  * CSRoleInfoAddition, and the rest set this class's Buff_ fields. Call Init to link the opponent,
  * then UseInit to reset, then Use. UseInit zeroes this side's Buff_ fields, including values the
  * opponent's Use already wrote there, so every UseInit must come before any Use.
  */
 using UnityEngine;
using System;

[Serializable]
public class CSBattleSkill_Passive {
	
	/// <summary>
	/// The other fighter's passive object, which effects with Target 0 write into. It is taken from
	/// the character control at the Match index and is null-checked before every use.
	/// </summary>
	CSBattleSkill_Passive					m_OpponentInfo;
	
	/// <summary>
	/// Additive totals and flags filled by the Buff_ handlers and reset by UseInit. Flags only ever
	/// turn on here, and Buff_39 to Buff_41 overwrite their value instead of adding to it.
	/// </summary>
	public  float 							Buff_CritProbabilityRangeMax;
	public  float 							Buff_KOCount;
	public  int 							Buff_AddCoin;
	public  bool 							Buff_NoDurable;
	public  float 							Buff_KOClimb;
	public  bool 							Buff_NoDizzy;
	public  bool 							Buff_FullRage;
	public  bool 							Buff_NoBlood;
	public  float 							Buff_Ray;
	public  float 							Buff_AddOpponentDizzy;
	public  float 							Buff_SkillProbabilityInvalid;
	public  float 							Buff_Probability_ReduceDamage_InitiativeSkill;
	public  float 							Buff_Probability_ReduceDamage_FoulSkill;

	/// <summary>
	/// The stat additions that the stat buffs modify. When it is null, those buffs skip this side.
	/// </summary>
	CSRoleInfoAddition 						m_RoleInfoAddition;

	// 被動效果編號: 對應 Buff_24 ~ Buff_38 (裝備 buff 的 key 也用此編號)
	public enum BattleSkillPassiveEffectCode {
		Jab = 24,
		Hook = 25,
		Upper = 26,
		Spirit = 27,
		Vigor = 28,
		Defense_Jab = 29,
		Defense_Hook = 30,
		Defense_Upper = 31,
		Speed_Jab = 32,
		Speed_Hook = 33,
		Speed_Upper = 34,
		/// <summary>
		/// Code 35 raises CritLV, 36 raises BloodReply, 37 raises CritDamage and 38 raises
		/// BloodAddition in the handlers below.
		/// </summary>
		CriticalChance = 35,
		CriticalRecover = 36,
		CriticalDamage = 37,
		CriticalAddition = 38,
	}

	public void Init(ROLE_TYPE Use, ROLE_TYPE Match) {
		// Only the opponent link is set here. The Use role argument is not read.
		m_OpponentInfo = CSCharManager.instance.m_CSCharControl[(int)Match].m_BattleSkill_Passive;
	}

	/// <summary>
	/// Calls EquipInit on the given addition before any buffs are added to it. Passing null leaves
	/// all stat buffs on this side with no effect.
	/// </summary>
	public void UseInit(CSRoleInfoAddition _RoleInfoAddition=null)
	{
		m_RoleInfoAddition = _RoleInfoAddition;

		if( m_RoleInfoAddition !=null )
		{
			m_RoleInfoAddition.EquipInit();
		}

		Buff_AddCoin = 0;
		Buff_AddOpponentDizzy = 0;
		Buff_KOCount = 0;
		Buff_CritProbabilityRangeMax = 0;
		Buff_FullRage = false;
		Buff_KOClimb = 0;
		Buff_Ray = 0;
		Buff_NoBlood = false;
		Buff_NoDizzy = false;
		Buff_NoDurable = false;
		Buff_SkillProbabilityInvalid = 0;
		Buff_Probability_ReduceDamage_InitiativeSkill  = 0 ;
		Buff_Probability_ReduceDamage_FoulSkill = 0;
	}

	/// <summary>
	/// A null skill does nothing. Effects run in list order, so for the assigning handlers the last
	/// matching effect wins.
	/// </summary>
	public void Use(CSDatabase.SkillInfo info) {
		if (info == null) {
			return;
		}

		foreach(CSDatabase.SkillEffect effect in info.m_effect)
		{
			// An effect type of Int32.MaxValue is skipped without a lookup or a log message.
			if( effect.m_type != Int32.MaxValue){
				DoMethod("Buff_" + effect.m_type.ToString(),effect);
			}
		}

	}

	/// <summary>
	/// Type.GetMethod(string) returns only public methods, so the handlers must stay public. An
	/// unknown number is logged and the loop continues.
	/// </summary>
	void DoMethod(string Method, CSDatabase.SkillEffect _SkillEffect) {
		System.Reflection.MethodInfo method = GetType().GetMethod(Method);
		if (method != null) {
			method.Invoke(this, new object[] { _SkillEffect });
		} else {
			Debug.Log(Method.ToString() + " not found");
		}
	}
	
	public void Buff_8(CSDatabase.SkillEffect _SkillEffect) {
		// This is the pattern for 8 to 11, 14 to 19 and 39 to 41. Target 0 goes to the opponent
		// when one is linked, and any other Target, or a missing opponent, falls back to this
		// side.
		if (_SkillEffect.Target == 0 && m_OpponentInfo != null) {
			m_OpponentInfo.Buff_CritProbabilityRangeMax += _SkillEffect.m_value;
		} else {
			Buff_CritProbabilityRangeMax += _SkillEffect.m_value;
		}
	}

	public void Buff_9(CSDatabase.SkillEffect _SkillEffect) {
		if (_SkillEffect.Target == 0 && m_OpponentInfo != null) {
			m_OpponentInfo.Buff_KOCount += _SkillEffect.m_value;
		} else {
			Buff_KOCount += _SkillEffect.m_value;
		}
	}
	
	public void Buff_10(CSDatabase.SkillEffect _SkillEffect) {
		if (_SkillEffect.Target == 0 && m_OpponentInfo != null) {
			// The cast truncates toward zero, so a value of 2.7 adds 2 coins.
			m_OpponentInfo.Buff_AddCoin += (int)_SkillEffect.m_value;
		} else {
			Buff_AddCoin += (int)_SkillEffect.m_value;
		}
	}
	
	public void Buff_11(CSDatabase.SkillEffect _SkillEffect) {
		if (_SkillEffect.Target == 0 && m_OpponentInfo != null) {
			m_OpponentInfo.Buff_NoDurable = true;
		} else {
			Buff_NoDurable = true;
		}
	}
	
	public void Buff_12(CSDatabase.SkillEffect _SkillEffect) {
		// Only Target 1 has an effect, and it needs a role addition. Other Target values do
		// nothing.
		if (_SkillEffect.Target == 1) {
            if( m_RoleInfoAddition !=null )
            {
                m_RoleInfoAddition.SkillLv += (int)_SkillEffect.m_value;
            }
		}
	}

    public void Buff_13(CSDatabase.SkillEffect _SkillEffect)
    {
        if (_SkillEffect.Target == 1)
        {
            if (m_RoleInfoAddition != null)
            {
                // Adds the same value to all five base stats.
                m_RoleInfoAddition.m_prop.Jab += _SkillEffect.m_value;
                m_RoleInfoAddition.m_prop.Hook += _SkillEffect.m_value;
                m_RoleInfoAddition.m_prop.Upper += _SkillEffect.m_value;
                m_RoleInfoAddition.m_prop.Spirit += _SkillEffect.m_value;
                m_RoleInfoAddition.m_prop.Vigor += _SkillEffect.m_value;

            }
        }

    }
	
	public void Buff_14(CSDatabase.SkillEffect _SkillEffect) {
		if (_SkillEffect.Target == 0 && m_OpponentInfo != null) {
			m_OpponentInfo.Buff_KOClimb += _SkillEffect.m_value;
		} else {
			Buff_KOClimb += _SkillEffect.m_value;
		}
	}
	
	public void Buff_15(CSDatabase.SkillEffect _SkillEffect) {
		if (_SkillEffect.Target == 0 && m_OpponentInfo != null) {
			m_OpponentInfo.Buff_NoDizzy = true;
		} else {
			Buff_NoDizzy = true;
		}
	}
	
	public void Buff_16(CSDatabase.SkillEffect _SkillEffect) {
		if (_SkillEffect.Target == 0 && m_OpponentInfo != null) {
			m_OpponentInfo.Buff_FullRage = true;
		} else {
			Buff_FullRage = true;
		}
	}
	
	public void Buff_17(CSDatabase.SkillEffect _SkillEffect) {
		if (_SkillEffect.Target == 0 && m_OpponentInfo != null) {
			m_OpponentInfo.Buff_NoBlood = true;
		} else {
			Buff_NoBlood = true;
		}
	}
	
	public void Buff_18(CSDatabase.SkillEffect _SkillEffect) {
		if (_SkillEffect.Target == 0 && m_OpponentInfo != null) {
			m_OpponentInfo.Buff_Ray += _SkillEffect.m_value;
		} else {
			Buff_Ray += _SkillEffect.m_value;
		}
	}
	
	public void Buff_19(CSDatabase.SkillEffect _SkillEffect) {
		if (_SkillEffect.Target == 0 && m_OpponentInfo != null) {
			m_OpponentInfo.Buff_AddOpponentDizzy += _SkillEffect.m_value;
		} else {
			Buff_AddOpponentDizzy += _SkillEffect.m_value;
		}
	}

    public void Buff_24(CSDatabase.SkillEffect _SkillEffect)
	{
		// This is the pattern for 24 to 38. Target 0 needs both the opponent and its addition and
		// does nothing otherwise, Target 1 needs this side's addition, and any other Target
		// changes nothing. Unlike the field buffs, there is no fallback to self.
		if (_SkillEffect.Target == 0) {
			if (m_OpponentInfo != null) {
                if (m_OpponentInfo.m_RoleInfoAddition != null)
                {
                    m_OpponentInfo.m_RoleInfoAddition.m_prop.Jab += _SkillEffect.m_value;
                }
			}
		} else if (_SkillEffect.Target == 1) {
            if (m_RoleInfoAddition != null)
            {
                m_RoleInfoAddition.m_prop.Jab += _SkillEffect.m_value;
            }
		}
	}

    public void Buff_25(CSDatabase.SkillEffect _SkillEffect)
	{
        if (_SkillEffect.Target == 0)
        {
			if (m_OpponentInfo != null) {
                if (m_OpponentInfo.m_RoleInfoAddition != null)
                {
                    m_OpponentInfo.m_RoleInfoAddition.m_prop.Hook += _SkillEffect.m_value;
                }
			}
		} else if (_SkillEffect.Target == 1) {
            if (m_RoleInfoAddition != null)
            {
                m_RoleInfoAddition.m_prop.Hook += _SkillEffect.m_value;
            }
		}
	}

    public void Buff_26(CSDatabase.SkillEffect _SkillEffect)
	{
        if (_SkillEffect.Target == 0)
        {
			if (m_OpponentInfo != null) {
                if (m_OpponentInfo.m_RoleInfoAddition != null)
                {
                    m_OpponentInfo.m_RoleInfoAddition.m_prop.Upper += _SkillEffect.m_value;
                }
			}
		} else if (_SkillEffect.Target == 1) {
            if (m_RoleInfoAddition != null)
            {
                m_RoleInfoAddition.m_prop.Upper += _SkillEffect.m_value;
            }
		}
	}
	
    public void Buff_27(CSDatabase.SkillEffect _SkillEffect)
	{
        if (_SkillEffect.Target == 0)
        {
			if (m_OpponentInfo != null) {
                if (m_OpponentInfo.m_RoleInfoAddition != null)
                {
                    m_OpponentInfo.m_RoleInfoAddition.m_prop.Spirit += _SkillEffect.m_value;
                }
			}
		} else if (_SkillEffect.Target == 1) {
            if (m_RoleInfoAddition != null)
            {
                m_RoleInfoAddition.m_prop.Spirit += _SkillEffect.m_value;
            }
		}
	}
	
    public void Buff_28(CSDatabase.SkillEffect _SkillEffect)
	{
        if (_SkillEffect.Target == 0)
        {
			if (m_OpponentInfo != null) {
                if (m_OpponentInfo.m_RoleInfoAddition != null)
                {
                    m_OpponentInfo.m_RoleInfoAddition.m_prop.Vigor += _SkillEffect.m_value;
                }
			}
		} else if (_SkillEffect.Target == 1) {
            if (m_RoleInfoAddition != null)
            {
                m_RoleInfoAddition.m_prop.Vigor += _SkillEffect.m_value;
            }
		}
	}

    public void Buff_29(CSDatabase.SkillEffect _SkillEffect)
	{
        if (_SkillEffect.Target == 0)
        {
			if (m_OpponentInfo != null) {
                if (m_OpponentInfo.m_RoleInfoAddition != null)
                {
                    m_OpponentInfo.m_RoleInfoAddition.m_prop.Defense_Jab += _SkillEffect.m_value;
                }
			}
		} else if (_SkillEffect.Target == 1) {
            if (m_RoleInfoAddition != null)
            {
                m_RoleInfoAddition.m_prop.Defense_Jab += _SkillEffect.m_value;
            }
		}
	}

    public void Buff_30(CSDatabase.SkillEffect _SkillEffect)
	{
        if (_SkillEffect.Target == 0)
        {
			if (m_OpponentInfo != null) {
                if (m_OpponentInfo.m_RoleInfoAddition != null)
                {
                    m_OpponentInfo.m_RoleInfoAddition.m_prop.Defense_Hook += _SkillEffect.m_value;
                }
			}
		} else if (_SkillEffect.Target == 1) {
            if (m_RoleInfoAddition != null)
            {
                m_RoleInfoAddition.m_prop.Defense_Hook += _SkillEffect.m_value;
            }
		}
	}

    public void Buff_31(CSDatabase.SkillEffect _SkillEffect)
	{
        if (_SkillEffect.Target == 0)
        {
			if (m_OpponentInfo != null) {
                if (m_OpponentInfo.m_RoleInfoAddition != null)
                {
                    m_OpponentInfo.m_RoleInfoAddition.m_prop.Defense_Upper += _SkillEffect.m_value;
                }
			}
		} else if (_SkillEffect.Target == 1) {
            if (m_RoleInfoAddition != null)
            {
                m_RoleInfoAddition.m_prop.Defense_Upper += _SkillEffect.m_value;
            }
		}
	}

    public void Buff_32(CSDatabase.SkillEffect _SkillEffect)
	{
        if (_SkillEffect.Target == 0)
        {
			if (m_OpponentInfo != null) {
                if (m_OpponentInfo.m_RoleInfoAddition != null)
                {
                    m_OpponentInfo.m_RoleInfoAddition.m_prop.Speed_Jab += _SkillEffect.m_value;
                }
			}
		} else if (_SkillEffect.Target == 1) {
            if (m_RoleInfoAddition != null)
            {
                m_RoleInfoAddition.m_prop.Speed_Jab += _SkillEffect.m_value;
            }
		}
	}

    public void Buff_33(CSDatabase.SkillEffect _SkillEffect)
	{
        if (_SkillEffect.Target == 0)
        {
			if (m_OpponentInfo != null) {
                if (m_OpponentInfo.m_RoleInfoAddition != null)
                {
                    m_OpponentInfo.m_RoleInfoAddition.m_prop.Speed_Hook += _SkillEffect.m_value;
                }
			}
		} else if (_SkillEffect.Target == 1) {
            if (m_RoleInfoAddition != null)
            {
                m_RoleInfoAddition.m_prop.Speed_Hook += _SkillEffect.m_value;
            }
		}
	}

    public void Buff_34(CSDatabase.SkillEffect _SkillEffect)
	{
        if (_SkillEffect.Target == 0)
        {
			if (m_OpponentInfo != null) {
                if (m_OpponentInfo.m_RoleInfoAddition != null)
                {
                    m_OpponentInfo.m_RoleInfoAddition.m_prop.Speed_Upper += _SkillEffect.m_value;
                }
			}
		} else if (_SkillEffect.Target == 1) {
            if (m_RoleInfoAddition != null)
            {
                m_RoleInfoAddition.m_prop.Speed_Upper += _SkillEffect.m_value;
            }
		}
	}

 
	
	public void Buff_35(CSDatabase.SkillEffect _SkillEffect) {
		if (_SkillEffect.Target == 0) {
            if (m_OpponentInfo != null)
            {
                if (m_OpponentInfo.m_RoleInfoAddition != null)
                {
                    m_OpponentInfo.m_RoleInfoAddition.m_prop.CritLV += _SkillEffect.m_value;
                }
            }
		} else if (_SkillEffect.Target == 1) {
            if (m_RoleInfoAddition != null)
            {
                m_RoleInfoAddition.m_prop.CritLV += _SkillEffect.m_value;
            }
		}
	}
	
	public void Buff_36(CSDatabase.SkillEffect _SkillEffect) {
		if (_SkillEffect.Target == 0) {
			if (m_OpponentInfo != null) {
                if (m_OpponentInfo.m_RoleInfoAddition != null)
                {
                    m_OpponentInfo.m_RoleInfoAddition.m_prop.BloodReply += _SkillEffect.m_value;
                }
			}
		} else if (_SkillEffect.Target == 1) {
            if (m_RoleInfoAddition != null)
            {
                m_RoleInfoAddition.m_prop.BloodReply += _SkillEffect.m_value;
            }
		}
	}
	
	public void Buff_37(CSDatabase.SkillEffect _SkillEffect) {
		if (_SkillEffect.Target == 0) {
			if (m_OpponentInfo != null) {
                if (m_OpponentInfo.m_RoleInfoAddition != null)
                {
                    m_OpponentInfo.m_RoleInfoAddition.m_prop.CritDamage += _SkillEffect.m_value;
                }
			}
		} else if (_SkillEffect.Target == 1) {
            if (m_RoleInfoAddition != null)
            {
                m_RoleInfoAddition.m_prop.CritDamage += _SkillEffect.m_value;
            }
		}
	}
	
	public void Buff_38(CSDatabase.SkillEffect _SkillEffect) {
		if (_SkillEffect.Target == 0) {
			if (m_OpponentInfo != null) {
                if (m_OpponentInfo.m_RoleInfoAddition != null)
                {
                    m_OpponentInfo.m_RoleInfoAddition.m_prop.BloodAddition += _SkillEffect.m_value;
                }
			}
		} else if (_SkillEffect.Target == 1) {
            if (m_RoleInfoAddition != null)
            {
                m_RoleInfoAddition.m_prop.BloodAddition += _SkillEffect.m_value;
            }
		}
	}
	
	public void Buff_39(CSDatabase.SkillEffect _SkillEffect) {
		if (_SkillEffect.Target == 0 && m_OpponentInfo != null) {
			// This assigns instead of adding, so repeated effects of this type do not stack. The
			// same holds for Buff_40 and Buff_41.
			m_OpponentInfo.Buff_SkillProbabilityInvalid = _SkillEffect.m_value;
		} else {
			Buff_SkillProbabilityInvalid = _SkillEffect.m_value;
		}
	}

	public void Buff_40(CSDatabase.SkillEffect _SkillEffect) {
		if (_SkillEffect.Target == 0 && m_OpponentInfo != null) {
			m_OpponentInfo.Buff_Probability_ReduceDamage_InitiativeSkill = _SkillEffect.m_value;
		} else {
			Buff_Probability_ReduceDamage_InitiativeSkill = _SkillEffect.m_value;
		}
	}

	public void Buff_41(CSDatabase.SkillEffect _SkillEffect) {
		if (_SkillEffect.Target == 0 && m_OpponentInfo != null) {
			m_OpponentInfo.Buff_Probability_ReduceDamage_FoulSkill = _SkillEffect.m_value;
		} else {
			Buff_Probability_ReduceDamage_FoulSkill = _SkillEffect.m_value;
		}
	}
}
