/*
 * Scene singleton that coordinates two CSCharControl characters; in the shown calls index 0 is the
 * enemy and index 1 the player. Each frame it derives a shared static CHAR_STATE from both role
 * state managers and applies it to its own transform and Rigidbody. It starts avatar builds after
 * applying battle buffs and default equipment, and sets logistics bonuses, colliders, lights and
 * animator controllers for the two characters.
 */
using System;
using UnityEngine;

public class CSCharManager:MonoBehaviour
{
	/// <summary>
	/// Set in Awake and cleared by DestroyInstance.
	/// </summary>
	public static CSCharManager instance { get; private set; }

	/// <summary>
	/// Static and shared; Update recomputes it and OnCharMotion acts on it.
	/// </summary>
	public static CSCharManager.CHAR_STATE m_CharState;

	public Light[] m_RoleLight;

	public GameObject m_Enemy;

	public GameObject m_Player;

	/// <summary>
	/// Update reads entries 0 and 1, so at least two are required.
	/// </summary>
	public CSRoleStateManager[] m_StateManager;

	/// <summary>
	/// Entry 0 is built by CreateEnemyBody and entry 1 by CreatePlayerBody.
	/// </summary>
	public CSCharControl[] m_CSCharControl;

	public RuntimeAnimatorController[] m_animatorController;

	public Collider m_ColliderGame;

	public Collider m_ColliderBreast;

	public Collider m_ColliderWaist;

	public Collider m_ColliderThigh;

	private Vector3 m_initPosition;

	private Quaternion m_initRotation;

	public Vector3 InitPostion
	{
		get
		{
			return this.m_initPosition;
		}
	}

	public Quaternion InitRotation
	{
		get
		{
			return this.m_initRotation;
		}
	}


	private void Awake()
	{
		CSCharManager.instance = this;
	}

	private void Start()
	{
		this.m_initPosition = base.transform.position;
		this.m_initRotation = base.transform.rotation;
	}

	/// <summary>
	/// OnCharMotion runs before the recompute, so it applies the previous frame's state. Both
	/// managers in state 1 gives NORMAL. Neither in state 6 gives NULL. Otherwise the old value is
	/// kept, so a value set elsewhere survives only while a manager is in state 6.
	/// </summary>
	private void Update()
	{
		if (CSGameManager.s_instance != null)
		{
			this.OnCharMotion();
			if (this.m_StateManager[0].CurrentStateIndex == 1 && this.m_StateManager[1].CurrentStateIndex == 1)
			{
				CSCharManager.m_CharState = CSCharManager.CHAR_STATE.NORMAL;
			}
			else if (this.m_StateManager[0].CurrentStateIndex != 6 && this.m_StateManager[1].CurrentStateIndex != 6)
			{
				CSCharManager.m_CharState = CSCharManager.CHAR_STATE.NULL;
			}
		}
	}

	/// <summary>
	/// Destroys the whole GameObject, not just this component.
	/// </summary>
	public static void DestroyInstance()
	{
		if (CSCharManager.instance != null)
		{
			UnityEngine.Object.Destroy(CSCharManager.instance.gameObject);
			CSCharManager.instance = null;
		}
	}

	/// <summary>
	/// The animator is returned so the caller can drive it with the new controller.
	/// </summary>
	public Animator ChangePlayerAnimatorController(int index, ROLE_TYPE roleType = ROLE_TYPE.PLAYER)
	{
		this.m_CSCharControl[(int)roleType].m_BodyAnimator.runtimeAnimatorController = this.m_animatorController[index];
		return this.m_CSCharControl[(int)roleType].m_BodyAnimator;
	}

	public void CreatePlayerTestShowBody(PacketRoleInfo pk)
	{
		CSCharManager.instance.m_CSCharControl[1].CreateCharacter(pk.BodyFaceId, pk.BodySkinId, pk.BodyBreastId, pk.EquipIn, null);
	}

	/// <summary>
	/// Buffs are applied before the build. Empty equipment slots in pk.EquipIn are filled in place
	/// from the role's defaults before character 1 is built from the array.
	/// </summary>
	public void CreatePlayerBody(PacketRoleInfo pk, Action Callback = null)
	{
		this.SetBattleBuff();
		this.m_CSCharControl[0].EquipInUseDefault_IsNullOrEmpty(pk.EquipIn, pk.RoleID);
		CSCharManager.instance.m_CSCharControl[1].CreateCharacter(pk.BodyFaceId, pk.BodySkinId, pk.BodyBreastId, pk.EquipIn, Callback);
	}

	/// <summary>
	/// The enemy root is activated and the state machines enabled before the enemy's bonuses, buffs
	/// and default equipment are set. Empty slots fall back to the default role.
	/// </summary>
	public void CreateEnemyBody(CSDatabase.NpcInfo _npcInfo, Action Callback = null)
	{
		this.m_Enemy.SetActive(true);
		this.SetStateMachineEnable(true);
		this.SetLogistics_Enemy(_npcInfo);
		this.SetBattleBuff();
		this.m_CSCharControl[0].EquipInUseDefault_IsNullOrEmpty(_npcInfo.m_equipIn, string.Empty);
		this.m_CSCharControl[0].CreateCharacter(_npcInfo.m_faceId, _npcInfo.m_skinId, _npcInfo.m_breastId, _npcInfo.m_equipIn, Callback);
	}

	public void SetStateMachineEnable(bool _enable)
	{
		foreach (CSRoleStateManager csroleStateManager in this.m_StateManager)
		{
			csroleStateManager.enabled = _enable;
		}
	}

	/// <summary>
	/// Only the light whose index equals the enum value stays active.
	/// </summary>
	public void SetRoleLightActive(ROLE_LIGHT roleLight)
	{
		for (int i = 0; i < this.m_RoleLight.Length; i++)
		{
			this.m_RoleLight[i].gameObject.SetActive((int)roleLight == i);
		}
	}

	/// <summary>
	/// Rotation speed is 0.175 × 30 = 5.25 degrees per second about Y, positive for ROTLEFT.
	/// Rotating states and NULL make the Rigidbody kinematic. The other states change nothing, so
	/// isKinematic is not reset here.
	/// </summary>
	public void OnCharMotion()
	{
		switch (CSCharManager.m_CharState)
		{
		default:
			return;
		case CSCharManager.CHAR_STATE.ROTLEFT:
			base.transform.Rotate(0f, 0.175f * Time.deltaTime * 30f, 0f);
			base.GetComponent<Rigidbody>().isKinematic = true;
			return;
		case CSCharManager.CHAR_STATE.ROTRIGHT:
			base.transform.Rotate(0f, -0.175f * Time.deltaTime * 30f, 0f);
			base.GetComponent<Rigidbody>().isKinematic = true;
			return;
		case CSCharManager.CHAR_STATE.NULL:
			base.GetComponent<Rigidbody>().isKinematic = true;
			return;
		case CSCharManager.CHAR_STATE.MOVLEFT:
		case CSCharManager.CHAR_STATE.MOVRIGHT:
		case CSCharManager.CHAR_STATE.NORMAL:
			return;
		}
	}

	public CSRoleStateManager GetRoleStateManager(int Type)
	{
		return this.m_StateManager[Type];
	}

	/// <summary>
	/// The breast flag drives the breast, waist and thigh colliders together.
	/// </summary>
	public void SetColliderEnable(bool _Game, bool _Breast)
	{
		this.m_ColliderGame.enabled = _Game;
		this.m_ColliderBreast.enabled = _Breast;
		this.m_ColliderWaist.enabled = _Breast;
		this.m_ColliderThigh.enabled = _Breast;
	}

	/// <summary>
	/// Both characters are reset through UseInit with their own role bonuses. The player then gets
	/// the current suit skills and the passive skill from CSDataCenter.m_PKRoleInfo. The enemy gets
	/// the fighting NPC's skill buffs only when chapter data and the NPC are both set.
	/// </summary>
	public void SetBattleBuff()
	{
		this.m_CSCharControl[0].m_BattleSkill_Passive.UseInit(this.m_CSCharControl[0].m_RoleInfoAddition);
		this.m_CSCharControl[1].m_BattleSkill_Passive.UseInit(this.m_CSCharControl[1].m_RoleInfoAddition);
		CSDatabase.SuitSkill suitSkillOfCurrent = CSDatabase.instance.GetSuitSkillOfCurrent();
		if (suitSkillOfCurrent != null)
		{
			foreach (CSDatabase.SuitInfo suitInfo in suitSkillOfCurrent.Values)
			{
				this.m_CSCharControl[1].m_BattleSkill_Passive.Use(suitInfo.m_skillInfo);
			}
		}
		CSDatabase.SkillInfo skillInfoById = CSDatabase.instance.GetSkillInfoById(CSDataCenter.m_PKRoleInfo.PassiveSkill);
		this.m_CSCharControl[1].m_BattleSkill_Passive.Use(skillInfoById);
		if (CSGameManager.s_ChapterData == null || CSGameManager.s_FightingNpcInfo == null)
		{
			return;
		}
		foreach (string skillid in CSGameManager.s_FightingNpcInfo.m_skillBuff)
		{
			CSDatabase.SkillInfo skillInfoById2 = CSDatabase.instance.GetSkillInfoById(skillid);
			this.m_CSCharControl[0].m_BattleSkill_Passive.Use(skillInfoById2);
		}
	}

	/// <summary>
	/// Logistics slot i maps to LogisticsType i + 1, so slot 0 becomes type 1.
	/// </summary>
	public void SetLogistics_Player()
	{
		PacketRoleInfo roleById = CSDataCenter.s_instance.GetRoleById(CSDataCenter.s_instance.GetNowRole());
		for (int i = 0; i < roleById.Logistics.Length; i++)
		{
			CSDatabase.LogisticsInfo logisticsInfoById = CSDatabase.instance.GetLogisticsInfoById(roleById.Logistics[i]);
			this.m_CSCharControl[1].m_RoleInfoAddition.SetLogistics((CSDatabase.LogisticsType)(i + 1), logisticsInfoById);
		}
	}

	public void SetLogistics_Enemy(CSDatabase.NpcInfo _npcInfo)
	{
		this.m_CSCharControl[0].m_RoleInfoAddition.m_AddPlayerExp = _npcInfo.m_addPlayerExp;
		this.m_CSCharControl[0].m_RoleInfoAddition.m_AddRoleExp = _npcInfo.m_addRoleExp;
		this.m_CSCharControl[0].m_RoleInfoAddition.m_DeduceDizzyTime = _npcInfo.m_deduceDizzyTime;
		this.m_CSCharControl[0].m_RoleInfoAddition.m_DeduceSkillDamage = _npcInfo.m_deduceSkillDamage;
		this.m_CSCharControl[0].m_RoleInfoAddition.m_ReplyDurable = _npcInfo.m_replyDurable;
	}

	public CSFaceManager GetFaceManager(ROLE_TYPE type)
	{
		return this.m_CSCharControl[(int)type].m_CSFaceManager;
	}

	public void SetInitTransform(bool childToInit = true)
	{
		base.transform.position = this.m_initPosition;
		base.transform.rotation = this.m_initRotation;
		if (childToInit)
		{
			this.m_CSCharControl[0].SetInitTransform();
			this.m_CSCharControl[1].SetInitTransform();
		}
	}

	public enum CHAR_STATE
	{
		NULL,
		ROTLEFT,
		ROTRIGHT,
		MOVLEFT,
		MOVRIGHT,
		NORMAL
	}
}
