 /*
  * Runs one configured active skill for one fighter against the other. It looks up the skill's
  * effects by their type number and calls a public method named after the phase and that number,
  * such as Use_21. Those handlers add damage, dizzy, reply and buff amounts into accumulator
  * fields. DoDamag then hands the totals to the CSState_Skill and zeroes them. Call Init first,
  * then Play, which resolves the two fighters and their state managers and starts the user's skill
  * state, and then call Do once per phase.
  */
 using UnityEngine;
using System.Collections;

public class CSBattleSkill {
    CSRoleFightInfo m_Role_Use;
    CSRoleStateManager m_RoleStateManager_Use;
    CSRoleFightInfo m_Role_Match;
    CSRoleStateManager m_RoleStateManager_Match;

    CSDatabase.SkillInfo m_SkillInfo;
    /// <summary>
    /// Phase-name prefixes indexed by (int)CSBattleSkillType, so the order Begin, Use, End has to
    /// line up with that enum's values. Calling Init again appends more entries, but indices 0 to 2
    /// keep the same names.
    /// </summary>
    ArrayList m_TypeFunName = new ArrayList();

    /// <summary>
    /// Per-phase accumulators that the handlers add into. Clear zeroes them at the end of every
    /// DoDamag, so amounts never carry over from one phase to the next.
    /// </summary>
    float m_AccDamageDurable;
    float m_AccDamageBlood;
    float m_AccDizzy;
    float m_AccReplyDurable;
    float m_AccReplyBlood;
    float m_DizzyTime;
    float m_BuffReduceDamage;
    float m_BuffCantUseUpper;
    float m_BuffJabInvincible;
    float m_BuffCantUseHook;
    float m_BuffCantUseJab;
    /// <summary>
    /// Set only in the Begin phase. It then gates the main damage in the Use and End phases of the
    /// same cast.
    /// </summary>
    public bool m_Successful;

    ROLE_TYPE m_Use;
    ROLE_TYPE m_Match;
    public int m_Index;

    /// <summary>
    /// Only stores role keys and the skill row. The fighters and state managers are resolved later
    /// in Play, so the handlers and DoDamag need Play to have run first.
    /// </summary>
    public void Init(ROLE_TYPE Use, ROLE_TYPE Match, string skillID , int Index) {
        m_Use = Use;
        m_Match = Match;
        m_Index = Index;

        m_TypeFunName.Add("Begin");
        m_TypeFunName.Add("Use");
        m_TypeFunName.Add("End");
        Clear();
		// If no skill matches the id, m_SkillInfo stays null and Do does nothing but return null.
		m_SkillInfo = CSDatabase.instance.GetSkillInfoById(skillID);
    }

    public void Play() {
        m_Role_Use = CSGameManager.s_instance.m_RoleFightInfo[m_Use];
        m_Role_Match = CSGameManager.s_instance.m_RoleFightInfo[m_Match];
        // A PLAYER role takes state manager 1 and an AI role takes 0. Any other role type leaves
        // the field as it was before.
        if (m_Role_Use.RoleType == ROLE_TYPE.PLAYER) {
            m_RoleStateManager_Use = CSCharManager.instance.GetRoleStateManager(1);
        }
        else if (m_Role_Use.RoleType == ROLE_TYPE.AI) {
            m_RoleStateManager_Use = CSCharManager.instance.GetRoleStateManager(0);
        }
        if (m_Role_Match.RoleType == ROLE_TYPE.PLAYER) {
            m_RoleStateManager_Match = CSCharManager.instance.GetRoleStateManager(1);
        }
        else if (m_Role_Match.RoleType == ROLE_TYPE.AI) {
            m_RoleStateManager_Match = CSCharManager.instance.GetRoleStateManager(0);
        }
        m_RoleStateManager_Use.ChangeState(CSAction._14a, null);
    }

	/// <summary>
	/// Resets every accumulator and buff amount. It runs at the end of Init and after each DoDamag.
	/// </summary>
	void Clear(){
		m_AccDamageDurable = 0;
		m_AccDamageBlood = 0;
		m_AccDizzy = 0;
		m_DizzyTime = 0;
		m_AccReplyBlood = 0;
		m_AccReplyDurable = 0;
		m_BuffReduceDamage = 0;
		m_BuffCantUseUpper = 0;
		m_BuffJabInvincible = 0;
		m_BuffCantUseHook = 0;
		m_BuffCantUseJab = 0;
	}

    /// <summary>
    /// The handlers run before the success roll, so Begin handlers cannot read this cast's
    /// m_Successful. The method returns the skill row, or null when the id was not found.
    /// </summary>
    public CSDatabase.SkillInfo Do(CSBattleSkillType Type, CSState_Skill _StateSkill) {

        if (m_SkillInfo != null) {
            DoMethod(m_TypeFunName[(int)Type].ToString());
            if (Type == CSBattleSkillType.Begin) {
				// Unity's int Random.Range excludes the max, so the roll is 1 to 99. With a
				// Success value of 30, rolls 1 to 29 succeed, which is 29 chances in 99.
				int IsSuccess = Random.Range(1,100);
				if (m_SkillInfo.GetSkillAttribute(m_Use, CSDatabase.SkillAttributeType.Success).m_value > IsSuccess) {
					m_Successful = true;
				} else {
					m_Successful = false;
				}
            }
            DoDamag(Type, _StateSkill);
        }
        return m_SkillInfo;
    }

    /// <summary>
    /// Applies this phase's accumulated totals, then clears them. This happens even when the target
    /// code selects no manager.
    /// </summary>
    void DoDamag(CSBattleSkillType Type, CSState_Skill _StateSkill) {
        if (m_SkillInfo == null) {
            return;
        }
        CSRoleStateManager roleManager = null;
        // Target 1 hits the opponent's manager and target 2 hits the user's own. Any other value
        // applies no damage, buff or reply.
        if (m_SkillInfo.m_target == 1) {
            roleManager = m_RoleStateManager_Match;
        } else if (m_SkillInfo.m_target == 2) {
            roleManager = m_RoleStateManager_Use;
        }
        if (roleManager != null) {
            // This branch runs whenever any damage or dizzy total is nonzero.
            if (m_AccDamageDurable != 0 || m_AccDamageBlood != 0 || m_AccDizzy != 0 || m_DizzyTime != 0) {
                if (m_SkillInfo.m_SkillType == CSDatabase.SkillType.Foul) {
                    float blood = 0;
                    // Foul skills also hurt the user by the totals scaled by m_selfDamage. The
                    // result is capped so Blood and Durable stay at least 1. For example, Blood
                    // 10, accumulated 20 and selfDamage 0.5 give 10, which is clamped to 9.
                    blood = m_AccDamageBlood * m_SkillInfo.m_selfDamage;
                    float durable = 0;
                    durable = m_AccDamageDurable * m_SkillInfo.m_selfDamage;
                    if (_StateSkill.m_Role.m_RoleData.Blood - blood < 1) {
                        blood = _StateSkill.m_Role.m_RoleData.Blood - 1;
                    }
                    if (_StateSkill.m_Role.m_RoleData.Durable - durable < 1) {
                        durable = _StateSkill.m_Role.m_RoleData.Durable - 1;
                    }
                    _StateSkill.DoDamage(m_RoleStateManager_Use, durable, blood, m_AccDizzy, m_DizzyTime);
                }
                // The main damage lands only if the Begin roll succeeded.
                if (m_Successful == true) {
                    _StateSkill.DoDamage(roleManager, m_AccDamageDurable, m_AccDamageBlood, m_AccDizzy, m_DizzyTime);
                }
            } else if (m_SkillInfo.GetSkillAttribute(m_Use, CSDatabase.SkillAttributeType.Damage).m_type == 3) {
                if (Type == CSBattleSkillType.Use) {
                    _StateSkill.DoDamage(roleManager, m_AccDamageDurable, m_AccDamageBlood, m_AccDizzy, m_DizzyTime);
                }
            }
			// Buffs are passed whenever a target manager exists. Only the End handlers add buff
			// amounts, so they are nonzero only in that phase.
			_StateSkill.DoBuff(roleManager, m_BuffReduceDamage, m_BuffCantUseUpper, m_BuffJabInvincible, m_BuffCantUseHook, m_BuffCantUseJab);
        }

        // Reply amounts go straight onto the target manager's Durable and Blood unless the state
        // flags skill buffs as invalid.
        if (roleManager != null && _StateSkill.m_SkillBuffDamageInvalid == false) {
            roleManager.Durable += m_AccReplyDurable;
            roleManager.Blood += m_AccReplyBlood;
        }

        Clear();
    }

    /// <summary>
    /// Builds a name such as Use_21 from the phase and each effect's type. Type.GetMethod(string)
    /// finds only public methods, so handlers must stay public. First every Append effect runs in
    /// list order, then the single Damage attribute for the user's role. A missing handler is only
    /// logged.
    /// </summary>
    void DoMethod(string Method) {
        Method += "_";
        foreach (CSDatabase.SkillEffect effect in m_SkillInfo.m_effect) {
            if (effect.m_AttributeType == CSDatabase.SkillAttributeType.Append) {
                System.Reflection.MethodInfo method = GetType().GetMethod(Method + effect.m_type.ToString());
                if (method != null) {
                    method.Invoke(this, new object[] { effect });
                }
                else {
                    Debug.Log("skill type " + effect.m_type.ToString() + " not found");
                }
            }
        }
        CSDatabase.SkillEffect skill = m_SkillInfo.GetSkillAttribute(m_Use, CSDatabase.SkillAttributeType.Damage);
        System.Reflection.MethodInfo m = GetType().GetMethod(Method + skill.m_type.ToString());
        if (m != null) {
            m.Invoke(this, new object[] { skill });
        } else {
            Debug.Log("skill type " + skill.m_type.ToString() + " not found");
        }

    }

    public void Begin_1(CSDatabase.SkillEffect _SkillEffect) {
    }

    public void Use_1(CSDatabase.SkillEffect _SkillEffect) {
        m_AccDamageBlood += _SkillEffect.m_value;
    }

    public void End_1(CSDatabase.SkillEffect _SkillEffect) {
    }

    public void Begin_2(CSDatabase.SkillEffect _SkillEffect) {
    }

    public void Use_2(CSDatabase.SkillEffect _SkillEffect) {
        if (m_SkillInfo.m_target == 1) {
            // Percent of the target side's blood limit. For example, a limit of 1000 with value 5
            // adds 50.
            m_AccDamageBlood += m_Role_Match.m_BloodLimit * _SkillEffect.m_value * 0.01f;
        } else if (m_SkillInfo.m_target == 2) {
            m_AccDamageBlood += m_Role_Use.m_BloodLimit * _SkillEffect.m_value * 0.01f;
        }
    }

    public void End_2(CSDatabase.SkillEffect _SkillEffect) {
    }

    public void Begin_3(CSDatabase.SkillEffect _SkillEffect) {
    }

    public void Use_3(CSDatabase.SkillEffect _SkillEffect) {
        if (m_SkillInfo.m_target == 1) {
            // Scales the missing blood by a percent. For example, limit 1000, Blood 600 and value
            // 10 add 40.
            m_AccDamageBlood += (m_Role_Use.m_BloodLimit - m_Role_Use.Blood) * _SkillEffect.m_value * 0.01f;
        } else if (m_SkillInfo.m_target == 2) {
            m_AccDamageBlood += (m_Role_Match.m_BloodLimit - m_Role_Match.Blood) * _SkillEffect.m_value * 0.01f;
        }
    }

    public void End_3(CSDatabase.SkillEffect _SkillEffect) {
    }

    public void Begin_4(CSDatabase.SkillEffect _SkillEffect) {
    }

    public void Use_4(CSDatabase.SkillEffect _SkillEffect) {
        // Splits the dizzy limit evenly over the hit count. For example, a limit of 100 over 4
        // hits adds 25 per Use call, and the effect value adds to the dizzy time.
        int damageCount = m_SkillInfo.GetSkillAttribute(m_Role_Use.m_RoleType , CSDatabase.SkillAttributeType.Damage).m_DamageCount;

        m_AccDizzy += m_Role_Match.m_DizzyLimit / damageCount;
        m_DizzyTime += _SkillEffect.m_value;
    }

    public void End_4(CSDatabase.SkillEffect _SkillEffect) {
    }

    public void Begin_5(CSDatabase.SkillEffect _SkillEffect) {
    }

    public void Use_5(CSDatabase.SkillEffect _SkillEffect) {
    }

    public void End_5(CSDatabase.SkillEffect _SkillEffect) {
        // Buff handlers fire in the End phase, and DoBuff receives the totals in that same phase's
        // DoDamag.
        m_BuffReduceDamage += _SkillEffect.m_value;
    }

    public void Begin_6(CSDatabase.SkillEffect _SkillEffect) {
    }

    public void Use_6(CSDatabase.SkillEffect _SkillEffect) {
    }

    public void End_6(CSDatabase.SkillEffect _SkillEffect) {
        m_BuffCantUseUpper += _SkillEffect.m_value;
    }

    public void Begin_7(CSDatabase.SkillEffect _SkillEffect) {
    }

    public void Use_7(CSDatabase.SkillEffect _SkillEffect) {
    }

    public void End_7(CSDatabase.SkillEffect _SkillEffect) {
        m_BuffJabInvincible += _SkillEffect.m_value;
    }

	public void Begin_20( CSDatabase.SkillEffect _SkillEffect )
	{
	}
	
	public void Use_20( CSDatabase.SkillEffect _SkillEffect )
	{
		// One value feeds both Durable and Blood recovery.
		m_AccReplyDurable += _SkillEffect.m_value;
		m_AccReplyBlood += _SkillEffect.m_value;
	}
	
	public void End_20( CSDatabase.SkillEffect _SkillEffect )
	{
	}

	public void Begin_21( CSDatabase.SkillEffect _SkillEffect )
	{
	}
	
	public void Use_21( CSDatabase.SkillEffect _SkillEffect )
	{
		m_AccDamageDurable += _SkillEffect.m_value;
	}
	
	public void End_21( CSDatabase.SkillEffect _SkillEffect )
	{
	}

	public void Begin_22( CSDatabase.SkillEffect _SkillEffect )
	{
	}
	
	public void Use_22( CSDatabase.SkillEffect _SkillEffect )
	{
	}
	
	public void End_22( CSDatabase.SkillEffect _SkillEffect )
	{
		m_BuffCantUseHook += _SkillEffect.m_value;
	}

	public void Begin_23( CSDatabase.SkillEffect _SkillEffect )
	{
	}
	
	public void Use_23( CSDatabase.SkillEffect _SkillEffect )
	{
	}
	
	public void End_23( CSDatabase.SkillEffect _SkillEffect )
	{
		m_BuffCantUseJab += _SkillEffect.m_value;
	}
}
