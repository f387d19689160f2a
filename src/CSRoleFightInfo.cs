/*
 * Holds one fighter's battle numbers: limits, current stamina, durability, dizziness and rage,
 * attack and defense counters, and two skill slots. Init must be called before the setters are
 * used, because it stores the face manager and the character control they read and write. The
 * Rage, Blood and SkillUseTimer setters call UpdatUse, which checks each skill's cooldown, rage
 * cost and stamina threshold, then sets CanUseSkill and, for the player, the skill buttons. While
 * the battle tutorial is active, most setters ignore writes, so those values stay fixed. Several
 * Skill_ properties return the passive buffs on the character control, some combined with base
 * values.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CSRoleFightInfo {

	/// <summary>
	/// Decides whether skills target ENEMY or PLAYER and whether UpdatUse updates the skill
	/// buttons.
	/// </summary>
	public ROLE_TYPE m_RoleType;
	CSFaceManager		m_FaceManager;
	CSCharControl m_CharControl;

	public float		m_ATK_Jab;
	public float		m_ATK_Hook;
	public float		m_ATK_Uppercut;

	public float		m_Speed_Jab;
	public float		m_Speed_Hook;
	public float		m_Speed_Uppercut;
	
	public float		m_BloodLimit;
	public float		m_DurableLimit;
	public float		m_DizzyLimit;

	/// <summary>
	/// 持久力
	/// </summary>
	float m_Durable = 0;
	/// <summary>
	/// 體力
	/// </summary>
	float m_Blood = 0;
	/// <summary>
	/// 暈眩
	/// </summary>
	float m_Dizzy = 0;
	/// <summary>
	/// 氣勢
	/// </summary>
	public float		m_Rage = 0; //氣勢

	/// <summary>
	/// Plain per-punch defense values with no clamping.
	/// </summary>
	float m_Defense_Jab = 0;
	float m_Defense_Hook = 0;
	float m_Defense_Uppercut = 0;
	
	int m_IndexTKO;
	int m_IndexTKOTotal;
	
	int m_IndexAttackTotal;
	int m_IndexAttackJab;
	int m_IndexAttackHook;
	int m_IndexAttackUpper;
	int m_IndexAttackSkill;
	int m_IndexDodge;
	
	int m_IndexAttackTotalSuccess;
	int m_IndexAttackJabSuccess;
	int m_IndexAttackHookSuccess;
	int m_IndexAttackUpperSuccess;
	int m_IndexAttackSkillSuccess;
	int m_IndexDefenseSuccess;
	int m_IndexDodgeSuccess;
	 
	
	int m_IndexDizzy;
	int m_IndexSkill;

	/// <summary>
	/// Two slots, filled with indices 0 and 1 by the constructor; InitBattleSkill builds one battle
	/// skill per slot.
	/// </summary>
	public CSSkillData[] m_SkillData = new CSSkillData[2];
	public List<CSBattleSkill> m_BattleSkill = new List<CSBattleSkill>();
	
	float m_BloodAdd = 0;
	float m_BloodMax = 0;
	float m_Rage_Add = 0;
	/// <summary>
	/// Set to 4 by Init and exposed read-only through BaseDizzyTimer.
	/// </summary>
	float m_BaseDizzyTimer = 0;

	public float Rage_Add
	{
		get
		{
			return m_Rage_Add;
		}
	}
	
	public float BaseDizzyTimer
	{
		get
		{
			return m_BaseDizzyTimer;
		}
	}

	public CSRoleFightInfo()
	{
		for (int i = 0; i < m_SkillData.Length; i++)
		{
			m_SkillData[i] = new CSSkillData();
			m_SkillData[i].m_Index = i;
		}
	}

	/// <summary>
	/// The m_Rage value is chosen directly first, and then the Rage = Rage line runs the setter to
	/// refresh the UV ball, skill usability and face manager. Inside the battle tutorial that
	/// setter returns early, so only the raw field is set.
	/// </summary>
	public void Init(CSFaceManager FaceManager,CSCharControl CharControl)
	{
		m_FaceManager = FaceManager;
		m_CharControl = CharControl;

		m_Dizzy = 0;
		m_BaseDizzyTimer = 4f;
		if (m_CharControl.m_BattleSkill_Passive.Buff_FullRage)
			m_Rage = 100;
		else
			m_Rage = 0;

		m_IndexTKO = 0;
		
		m_IndexAttackTotal = 0;  
		m_IndexAttackJab = 0;
		m_IndexAttackHook = 0;
		m_IndexAttackUpper = 0;
		
		m_IndexAttackTotalSuccess = 0; 
		m_IndexAttackJabSuccess = 0; 
		m_IndexAttackHookSuccess = 0; 
		m_IndexAttackUpperSuccess = 0; 
		m_IndexDefenseSuccess = 0;
		m_IndexDodge = 0;
		m_IndexDodgeSuccess = 0;

		m_IndexDizzy = 0;
		m_IndexSkill = 0;
		m_IndexTKOTotal = 0;

		m_BloodAdd = 0;
		m_BloodMax = 0;

		m_CritProbabilityRangeMax = 0;
		// Base KO count; Skill_KOCount adds the passive buff to it.
		m_KOCount = 3;

		Rage = Rage;
		m_Rage_Add = 2f;

		m_WeaknessDamageAddition = 0f;

		// Passing each slot's own timer back through SkillUseTimer clamps it to zero or more and
		// refreshes usability for slots that have skill info.
		foreach (CSSkillData Data in m_SkillData)
		{
			SkillUseTimer(Data,Data.SkillUseTimer);
		}

	}

	public void InitBattleSkill()
	{
		// Clearing first keeps each battle skill's index, taken from the list count, equal to its
		// slot index.
		m_BattleSkill.Clear();
		foreach (CSSkillData Data in m_SkillData)
		{
			NewBattleSkill(Data.m_SkillID);
		}
	}

	void NewBattleSkill(string skillId)
	{
		CSBattleSkill battleSkill = new CSBattleSkill();

		// The owner is passed first and the opponent second, so a player skill gets PLAYER then
		// ENEMY.
		if (m_RoleType == ROLE_TYPE.PLAYER)
			battleSkill.Init(ROLE_TYPE.PLAYER, ROLE_TYPE.ENEMY, skillId, m_BattleSkill.Count);
		else
			battleSkill.Init(ROLE_TYPE.ENEMY, ROLE_TYPE.PLAYER, skillId, m_BattleSkill.Count);

		m_BattleSkill.Add(battleSkill);
	}

	public void UpdatUse(CSSkillData SkillData)
	{
		if (CSInterfaceGame.s_Instance == null)
			return;

		if (SkillData.m_SkillInfo == null)
			return;
		//條件1：耗費體力低於一個比例
		if (m_RoleType == ROLE_TYPE.PLAYER)
		{
			// The heart indicator is off when the skill has no stamina condition or stamina is
			// already at or below the threshold, and on otherwise; the rage indicator works the
			// same way for the rage cost.
			if (SkillData.m_SkillEffectHpLess == null || PercentBlood <= SkillData.m_SkillEffectHpLess.m_value)
				CSInterfaceGame.s_Skill.SetSkillHeartEnable(SkillData.m_Index, false);
			else
				CSInterfaceGame.s_Skill.SetSkillHeartEnable(SkillData.m_Index, true);

			//條件2：耗費氣勢低於一個比例
			if (SkillData.m_SkillEffectCost == null || Rage >= SkillData.m_SkillEffectCost.m_value)
				CSInterfaceGame.s_Skill.SetSkillRageEnable(SkillData.m_Index, false);
			else
				CSInterfaceGame.s_Skill.SetSkillRageEnable(SkillData.m_Index, true);
		}

		// The tutorial step with action 13 during BattleButton forces the skill usable, whatever
		// its cooldown, rage or stamina.
		if (UseSkill_SpecialCondition())
		{
			SkillData.m_CanUseSkill = true;

			if (m_RoleType == ROLE_TYPE.PLAYER)
			{
				CSInterfaceGame.s_Skill.SetSkillHeartEnable(SkillData.m_Index, false);
				CSInterfaceGame.s_Skill.CanUseSkillButton(SkillData.m_Index);
			}
		}
		else
		{
			//判斷是否可以使用
			//條件1：冷卻時間到了
			//條件2：達到使用條件
			//條件3：體力少於百分比
			if (SkillData.SkillUseTimer == 0 &&
				(SkillData.m_SkillEffectCost == null || Rage >= SkillData.m_SkillEffectCost.m_value) &&
				(SkillData.m_SkillEffectHpLess == null || PercentBlood <= SkillData.m_SkillEffectHpLess.m_value))
			{
				SkillData.m_CanUseSkill = true;
				if (m_RoleType == ROLE_TYPE.PLAYER)
					CSInterfaceGame.s_Skill.CanUseSkillButton(SkillData.m_Index);
			}
			else
			{
				SkillData.m_CanUseSkill = false;
				if (m_RoleType == ROLE_TYPE.PLAYER)
					CSInterfaceGame.s_Skill.CannotUseSkillButton(SkillData.m_Index);
			}
		}
	}

	public void SkillUseTimer(CSSkillData SkillData, float Value)
	{
		// 教學系統：阻絕所有在戰鬥介面是當玩家按到技能冷卻狀況。
		if (CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BattleButton)
		{
			// During the BattleButton tutorial every cooldown is forced to zero, so a pressed
			// skill never shows a cooldown.
			Value = 0.0f;
		}

		if (Value < 0) Value = 0;
		SkillData.SkillUseTimer = Value;
		// Slots without skill info only store the timer, because UpdatUse would return early for
		// them anyway.
		if (SkillData.m_SkillInfo != null)
			UpdatUse(SkillData);
	}

	/// <summary>
	/// True only when a tutorial is running, the game state is GAMEING, the tutorial type is
	/// BattleButton or BoxingCombo, and the current step's action is nonzero.
	/// </summary>
	private bool IsInBattleTutorial()
	{
		if (CSTutorialManager.Instance.IsInTutorial() == false)
			return false;

		if (CSGameManager.s_GameState != GAMESTATE.GAMEING)
			return false;

		if (CSTutorialManager.Instance.GetNowTutorialType() != TutorialType.BattleButton &&
			CSTutorialManager.Instance.GetNowTutorialType() != TutorialType.BoxingCombo)
			return false;

		if (CSTutorialManager.Instance.GetNowTutorial().m_Action == 0)
			return false;

		return true;
	}

	public ROLE_TYPE RoleType
	{
		set{ m_RoleType = value; }
		get{ return m_RoleType; }
	}

	public float Blood
	{
		set
		{
			if (IsInBattleTutorial())
				return;

			// Clamped to the range 0 to m_BloodLimit and then capped by current durability; with a
			// limit of 100, durability 60 and a value of 80, the stored value is 60 and the face
			// shows 0.6.
			m_Blood = value;
			if (m_Blood > m_BloodLimit)
				m_Blood = m_BloodLimit;
			else if (m_Blood < 0)
				m_Blood = 0;

			if( m_Blood > m_Durable )
				m_Blood = m_Durable;
			
			m_FaceManager.PercentBlood = m_Blood / m_BloodLimit;
		}
		get
		{
			return m_Blood;
		}
	}
	
	public float Durable
	{
		set
		{ 
			if (IsInBattleTutorial())
				return;

			// Clamped to the range 0 to m_DurableLimit; lowering durability does not by itself
			// lower Blood, which is only capped again on its next write.
			m_Durable = value;
			if (m_Durable > m_DurableLimit)
				m_Durable = m_DurableLimit;
			else if( m_Durable < 0 ) 
				m_Durable = 0.0f;
		}
		get
		{ 
			return m_Durable;
		}
	}

	public float Dizzy
	{
		set
		{
			if (IsInBattleTutorial())
				return;

			// With the no-dizzy passive buff, writes are ignored, so dizziness stays at its
			// current value.
			if (m_CharControl.m_BattleSkill_Passive.Buff_NoDizzy)
				return;
			
			m_Dizzy = value;
			// Only the upper limit is enforced; there is no lower clamp.
			if (m_Dizzy > m_DizzyLimit)
				m_Dizzy = m_DizzyLimit;
		}
		get
		{
			return m_Dizzy;
		}
	}
		
	public float Rage
	{
		set
		{ 
			if (IsInBattleTutorial())
				return;

			// Capped at 100 with no lower bound; the UV ball is shown only at exactly 100, and
			// every skill slot is rechecked because rage costs depend on this value.
			m_Rage = value; 
			if( m_Rage > 100 ) 
				m_Rage = 100;
			if (m_Rage == 100)
				m_CharControl.EnableUVBall(true);
			else
				m_CharControl.EnableUVBall(false);

			foreach (CSSkillData Data in m_SkillData)
			{
				UpdatUse(Data);
			}

			m_FaceManager.Rage = m_Rage;
		}
		get
		{ 
			return m_Rage;
		}
	}
	
	public float Defense_Jab
	{
		set{ m_Defense_Jab = value; }
		get{ return m_Defense_Jab; }
	}
	public float Defense_Hook
	{
		set{ m_Defense_Hook = value; }
		get{ return m_Defense_Hook; }
	}
	public float Defense_Uppercut
	{
		set{ m_Defense_Uppercut = value; }
		get{ return m_Defense_Uppercut; }
	}
	
	public int IndexTKO
	{
		set{m_IndexTKO = value; }
		get{return m_IndexTKO; }
	}
	
	public int IndexTKOTotal
	{
		set{m_IndexTKOTotal = value; }
		get{return m_IndexTKOTotal; }
	}
	
	public int IndexAttackTotal
	{
		set
		{ 
			// This and the following counter setters ignore writes during the battle tutorial, so
			// tutorial hits are not counted.
			if (IsInBattleTutorial())
				return;

			m_IndexAttackTotal = value; 
		}
		get{return m_IndexAttackTotal; }
	}
	
	public int IndexAttackJab
	{
		set 
		{ 
			if (IsInBattleTutorial())
				return;

			m_IndexAttackJab = value; 
		}
		get{return m_IndexAttackJab; }
	}

	public int IndexAttackHook
	{
		set
		{ 
			if (IsInBattleTutorial())
				return;

			m_IndexAttackHook = value; 
		}
		get{return m_IndexAttackHook; }
	}
	
	public int IndexAttackUpper
	{
		set
		{ 
			if (IsInBattleTutorial())
				return;

			m_IndexAttackUpper = value; 
		}
		get{return m_IndexAttackUpper; }
	}
	
	public int IndexAttackSkill
	{
		set
		{ 
			if (IsInBattleTutorial())
				return;

			m_IndexAttackSkill = value; 
		}
		get{return m_IndexAttackSkill; }
	}
	
	public int IndexDodge
	{
		set
		{ 
			if (IsInBattleTutorial())
				return;

			m_IndexDodge = value; 
		}
		get{return m_IndexDodge; }
	}

	public int IndexAttackTotalSuccess
	{
		set
		{ 
			if (IsInBattleTutorial())
				return;

			m_IndexAttackTotalSuccess = value; 
		}
		get{return m_IndexAttackTotalSuccess; }
	}

	public int IndexAttackJabSuccess
	{
		set
		{ 
			if (IsInBattleTutorial())
				return;

			m_IndexAttackJabSuccess = value; 
		}
		get{return m_IndexAttackJabSuccess; }
	}

	public int IndexAttackHookSuccess
	{
		set
		{ 
			if (IsInBattleTutorial())
				return;

			m_IndexAttackHookSuccess = value; 
		}
		get{return m_IndexAttackHookSuccess; }
	}

	public int IndexAttackUpperSuccess
	{
		set
		{ 
			if (IsInBattleTutorial())
				return;

			m_IndexAttackUpperSuccess = value; 
		}
		get{return m_IndexAttackUpperSuccess; }
	}

	public int IndexAttackSkillSuccess
	{
		set
		{ 
			if (IsInBattleTutorial())
				return;

			m_IndexAttackSkillSuccess = value; 
		}
		get{return m_IndexAttackSkillSuccess; }
	}

	public int IndexDefenseSuccess
	{
		set
		{ 
			if (IsInBattleTutorial())
				return;

			m_IndexDefenseSuccess = value; 
		}
		get{return m_IndexDefenseSuccess; }
	}

	public int IndexDodgeSuccess
	{
		set
		{ 
			if (IsInBattleTutorial())
				return;

			m_IndexDodgeSuccess = value; 
		}
		get{return m_IndexDodgeSuccess; }
	}
	
	public int IndexDizzy
	{
		set{m_IndexDizzy = value; }
		get{return m_IndexDizzy; }
	}
	
	public int IndexSkill
	{
		set{m_IndexSkill = value; }
		get{return m_IndexSkill; }
	}

	public float PercentBlood
	{
		get 
		{
			// Reading this also toggles the bikini on the character, on when above half; at 60/100
			// the value is 0.6 and the bikini is enabled, and UpdatUse triggers this on each
			// check.
			float percent = m_Blood / m_BloodLimit;
			m_CharControl.EnableBikini(percent > 0.5f);
			return percent;
		}
	}

	public float PercentDurable
	{
		get{ return m_Durable / m_DurableLimit; }
	}

	public float PercentDizzy
	{
		get{ return m_Dizzy / m_DizzyLimit; }
	}

	public float BloodAdd
	{
		set{ m_BloodAdd = value; }
		get{ return m_BloodAdd; }
	}
	
	public float BloodMax
	{
		set{ m_BloodMax = value; }
		get{ return m_BloodMax; }
	}

	public float m_CritLv;
	public float m_BloodReply;
	public float m_CritDamage;
	public float m_BloodAddition;
	public float m_WeaknessDamageAddition;

	float m_CritProbabilityRangeMax = 0f;
	float m_KOCount = 0f;
	public float Skill_CritProbabilityRangeMax
	{
		set
		{
			m_CritProbabilityRangeMax = value;
		}
		get
		{
			// The passive buff is subtracted from the base, so a larger buff gives a smaller range
			// maximum.
			return m_CritProbabilityRangeMax - m_CharControl.m_BattleSkill_Passive.Buff_CritProbabilityRangeMax;
		}
	}
	public float Skill_KOCount
	{
		get
		{
			// After Init the base is 3, so a buff of 1 gives 4.
			return m_KOCount + m_CharControl.m_BattleSkill_Passive.Buff_KOCount;
		}
	}
	public float Skill_AddCoin
	{
		get 
		{
			return m_CharControl.m_BattleSkill_Passive.Buff_AddCoin;
		}
	}
	
	public bool Skill_NoDurable
	{
		get
		{
			return m_CharControl.m_BattleSkill_Passive.Buff_NoDurable;
		}
	}
	
	public float Skill_KOClimb
	{
		get
		{
			return m_CharControl.m_BattleSkill_Passive.Buff_KOClimb;
		}
	}
	public bool Skill_NoDizzy
	{
		get
		{
			return m_CharControl.m_BattleSkill_Passive.Buff_NoDizzy;
		}
	}
	
	public bool Skill_FullRage
	{
		get
		{
			return m_CharControl.m_BattleSkill_Passive.Buff_FullRage;
		}
	}
	public bool Skill_NoBlood
	{
		get
		{
			return m_CharControl.m_BattleSkill_Passive.Buff_NoBlood;
		}
	}
	public float Skill_Ray
	{
		get
		{
			return m_CharControl.m_BattleSkill_Passive.Buff_Ray;
		}
	}

	public float Skill_AddOpponentDizzy
	{
		get
		{
			return m_CharControl.m_BattleSkill_Passive.Buff_AddOpponentDizzy;
		}
	}

	public float Skill_SkillProbabilityInvalid
	{
		get
		{
			return m_CharControl.m_BattleSkill_Passive.Buff_SkillProbabilityInvalid;
		}
	}

	public float Skill_Probability_ReduceDamage_InitiativeSkill
	{
		get
		{
			return m_CharControl.m_BattleSkill_Passive.Buff_Probability_ReduceDamage_InitiativeSkill;
		}
	}

	public float Skill_Probability_ReduceDamage_FoulSkill
	{
		get
		{
			return m_CharControl.m_BattleSkill_Passive.Buff_Probability_ReduceDamage_FoulSkill;
		}
	}



	/// <summary>
	/// True only in the tutorial step whose action is 13 while the tutorial type is BattleButton;
	/// the null check comes before reading m_Action.
	/// </summary>
	bool UseSkill_SpecialCondition()
	{
		//教學系統Special(使用技能)：教學流程內判斷。
		if (CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorial() != null && CSTutorialManager.Instance.GetNowTutorial().m_Action == 13)
		{
			if (CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BattleButton)
				return true;
		}

		return false;
	}
}
