/*
 * Shows live fight numbers for two roles as text labels in a panel. Awake publishes the component
 * through s_instance, and Start picks the equipment tab and then hides the whole panel. While
 * m_Plane is active, Update rebuilds every label each frame by calling SetInfo for the player and
 * the enemy. SetInfo reads role data from the passed state manager and reads equipment and skill
 * bonuses from static CSDataCenter, CSGameManager, CSDatabase and CSCharManager members. The four
 * Click methods each show one of four sub-pages and move the selection frame onto the matching
 * button.
 */
using UnityEngine;

/// <summary>
/// 端遊狀態 (數據) 面板
/// <para>以文字顯示目前參數與數值</para>
/// </summary>
public class CSFavorite_FightInfo : MonoBehaviour 
{
	/// <summary>
	/// Assigned in Awake, so the most recently awakened instance is the one reachable through this
	/// static field.
	/// </summary>
	static public CSFavorite_FightInfo s_instance = null;

	/// <summary>
	/// Serializable so Unity can show and fill one role's set of labels per element of m_Role in
	/// the inspector.
	/// </summary>
	[System.Serializable]
	public class CSInfo
	{
		//角色狀態
		public UILabel m_state;
		
		//[參數]
		public UILabel m_durable;//残血值
		public UILabel m_blood;//血量
		public UILabel m_rage;//怒氣
		public UILabel m_dizzy;//眩暈值
		public UILabel m_defJ;//左拳防禦
		public UILabel m_defH;//右鉤防禦
		public UILabel m_defU;//上鉤防禦
		public UILabel m_speedJ;//左拳最低速度
		public UILabel m_speedH;//右鉤最低速度
		public UILabel m_speedU;//上鉤最低速度
		public UILabel m_atkJ;//左拳傷害
		public UILabel m_atkH;//右窩傷害
		public UILabel m_atkU;//上鉤傷害
		public UILabel m_indexATK;//總攻擊次數/出拳次數
		public UILabel m_indexDodge;//閃躲次數/閃躲次數
		public UILabel m_indexBlock;//防禦次數
		public UILabel m_indexSkill;//技能次數
		
		//[技能]
		public UILabel m_skill1_id;//1技能id
		public UILabel m_skill1_lvDamage;//1技能_效果傷害等級
		public UILabel m_skill1_lvRage;//1技能_效果怒氣等級
		public UILabel m_skill1_lvBlood;//1技能_效果血量等級
		public UILabel m_skill1_lvTime;//1技能_效果時間等級
		public UILabel m_skill1_lvSucc;//1技能_效果成功率等級
		public UILabel m_skill1_valueDamage;//1技能_效果傷害值
		public UILabel m_skill1_valueRage;//1技能_效果怒氣值
		public UILabel m_skill1_valueBlood;//1技能_效果血量值
		public UILabel m_skill1_valueTime;//1技能_效果時間值
		public UILabel m_skill1_valueSucc;//1技能_效果成功率值
		public UILabel m_skill2_id;//2技能id
		public UILabel m_skill2_lvDamage;//2技能_效果傷害等級
		public UILabel m_skill2_lvRage;//2技能_效果怒氣等級
		public UILabel m_skill2_lvBlood;//2技能_效果血量等級
		public UILabel m_skill2_lvTime;//2技能_效果時間等級
		public UILabel m_skill2_lvSucc;//2技能_效果成功率等級
		public UILabel m_skill2_valueDamage;//2技能_效果傷害值
		public UILabel m_skill2_valueRage;//2技能_效果怒氣值
		public UILabel m_skill2_valueBlood;//2技能_效果血量值
		public UILabel m_skill2_valueTime;//2技能_效果時間值
		public UILabel m_skill2_valueSucc;//2技能_效果成功率值
		
		//[道具]
		public UILabel m_equipId_Hair;
		public UILabel m_equipId_Bikini;
		public UILabel m_equipId_Glove;
		public UILabel m_equipId_Waist;
		public UILabel m_equipId_Shoes;
		public UILabel m_equipId_Deco;
		
		/// <summary>
		/// Model labels hold the model name found by looking up the matching equipment id in
		/// CSDatabase. They are declared in a different order than the id labels, but SetInfo
		/// matches them by name: index 3 is waist and index 4 is shoes.
		/// </summary>
		public UILabel m_equipModel_Hair;
		public UILabel m_equipModel_Bikini;
		public UILabel m_equipModel_Glove;
		public UILabel m_equipModel_Shoes;
		public UILabel m_equipModel_Waist;
		public UILabel m_equipModel_Deco;
	}

	//類內變數宣告
	public GameObject	m_Plane;//整個頁面
	[SerializeField] GameObject	m_Select;//點選框
	[SerializeField] GameObject	m_BtnEquip;//按鈕
	[SerializeField] GameObject	m_BtnSkill;
	[SerializeField] GameObject	m_BtnState;
	[SerializeField] GameObject	m_BtnValue;
	[SerializeField] GameObject	m_Equip;//參數頁
	[SerializeField] GameObject	m_Skill;
	[SerializeField] GameObject	m_State;
	[SerializeField] GameObject	m_Value;
	/// <summary>
	/// Update uses element 0 for the player and element 1 for the enemy, and SetInfo writes enemy
	/// equipment straight into element 1. The array therefore needs at least two entries.
	/// </summary>
	[SerializeField] CSInfo[] m_Role;//左右玩家資訊
	
	//Override-------------------------------------

	/// <summary>
	/// 啟用時
	/// </summary>
	void Awake()
	{
		// Awake runs before any Start, so other components can use s_instance from their own
		// Start.
		s_instance = this;
	}
	
	/// <summary>
	/// 開始時
	/// </summary>
	void Start()
	{
		// The equipment page is selected before the panel is hidden, so the first time the panel
		// is shown it opens on that page with the frame over its button.
		ClickEquip();
		
		//關閉整體面板
		m_Plane.SetActive(false);
	}
	
	/// <summary>
	/// 更新時
	/// </summary>
	void Update()
	{
		// Labels are only refreshed while the panel is visible; when it is hidden they keep the
		// last text written.
		if( m_Plane.activeSelf )
		{
			//設定玩家資訊與敵人資訊
			SetInfo( m_Role[0], CSPlayerStateManager.s_instance );
			// The enemy's labels are filled from the enemy state manager's singleton, the same way
			// as the player's on the line above.
			SetInfo( m_Role[1], CSEnemyStateManager.s_instance );
		}
	}

	/// <summary>
	/// 轉換狀態
	/// </summary>
	string TransformState( ROLE_STATE _state )
	{
		// Any ROLE_STATE value without a case below falls through and returns this empty string,
		// which leaves the state label blank.
		string tempState = string.Empty;
		
		switch( _state )
		{
		case ROLE_STATE.BLOCK:
			tempState = "防禦";
			break;
		case ROLE_STATE.DIZZY:
			tempState = "暈眩";
			break;
		case ROLE_STATE.DODGE:
			tempState = "閃躲";
			break;
		case ROLE_STATE.ENTER_SCENE:
			tempState = "進場";
			break;
		case ROLE_STATE.HIT:
			tempState = "受傷";
			break;
		case ROLE_STATE.HOOK:
			tempState = "鉤拳";
			break;
		case ROLE_STATE.IDLE:
			tempState = "待機";
			break;
		case ROLE_STATE.INTERMISSION:
			tempState = "休息";
			break;
		case ROLE_STATE.JAB:
			tempState = "刺拳";
			break;
		case ROLE_STATE.KOLOSE:
			tempState = "被擊倒";
			break;
		case ROLE_STATE.KOWIN:
			tempState = "擊倒對手";
			break;
		case ROLE_STATE.LOSE:
			tempState = "失敗";
			break;
		case ROLE_STATE.NONE:
			tempState = "無";
			break;
		case ROLE_STATE.SKILL:
			tempState = "技能";
			break;
		case ROLE_STATE.UPPER:
			tempState = "上鉤拳";
			break;
		case ROLE_STATE.WIN:
			tempState = "勝利";
			break;
		}

		return tempState;
	}

	//類內函式宣告-----------------------------------------------
	/// <summary>
	/// 當點選參數按鈕時
	/// </summary>
	void ClickEquip()
	{
		// The frame is moved to the button's world position. Each Click method activates exactly
		// one of the four pages and deactivates the other three.
		m_Select.transform.position = m_BtnEquip.transform.position;
		
		m_Equip.SetActive( true );
		m_Skill.SetActive( false );
		m_State.SetActive( false );
		m_Value.SetActive( false );
	}
	
	/// <summary>
	/// 當點選技能按鈕時
	/// </summary>
	void ClickSkill()
	{
		m_Select.transform.position = m_BtnSkill.transform.position;
		
		m_Equip.SetActive( false );
		m_Skill.SetActive( true );
		m_State.SetActive( false );
		m_Value.SetActive( false );
	}
	
	/// <summary>
	/// 當點選狀態按鈕時
	/// </summary>
	void ClickState()
	{
		m_Select.transform.position = m_BtnState.transform.position;
		
		m_Equip.SetActive( false );
		m_Skill.SetActive( false );
		m_State.SetActive( true );
		m_Value.SetActive( false );
	}
	
	/// <summary>
	/// 當點選數據按鈕時
	/// </summary>
	void ClickValue()
	{
		m_Select.transform.position = m_BtnValue.transform.position;
		
		m_Equip.SetActive( false );
		m_Skill.SetActive( false );
		m_State.SetActive( false );
		m_Value.SetActive( true );
	}
	
	/// <summary>
	/// 將玩家資訊傳至畫面
	/// </summary>
	void SetInfo( CSInfo info, CSRoleStateManager roleManager )
	{
		//Set參數
		//[參數]
		info.m_state.text = TransformState( roleManager.m_RoleState );
		// Gauges are written as "current/limit". For example, Blood 80 with m_BloodLimit 120 shows
		// "80/120".
		info.m_durable.text = roleManager.m_RoleData.Durable.ToString() + "/" + roleManager.m_RoleData.m_DurableLimit.ToString();//残血值
		info.m_blood.text = roleManager.m_RoleData.Blood.ToString() + "/" + roleManager.m_RoleData.m_BloodLimit.ToString();//血量
		// Unlike the other gauges, rage uses a fixed denominator of 100 rather than a limit read
		// from role data. A Rage of 35 shows "35/100".
		info.m_rage.text = roleManager.m_RoleData.Rage.ToString() + "/" + 100.ToString();//怒氣
		info.m_dizzy.text = roleManager.m_RoleData.Dizzy.ToString() + "/" + roleManager.m_RoleData.m_DizzyLimit.ToString();//眩暈值

		// Appending string.Empty leaves the ToString result unchanged; these labels show the bare
		// number.
		info.m_defJ.text = roleManager.m_RoleData.Defense_Jab.ToString() + string.Empty;//左拳防禦
		info.m_defH.text = roleManager.m_RoleData.Defense_Hook.ToString() + string.Empty;//右鉤防禦
		info.m_defU.text = roleManager.m_RoleData.Defense_Uppercut.ToString() + string.Empty;//上鉤防禦
		
		info.m_speedJ.text = roleManager.m_RoleData.m_Speed_Jab.ToString() + string.Empty;//左拳最低速度
		info.m_speedH.text = roleManager.m_RoleData.m_Speed_Hook.ToString() + string.Empty;//右鉤最低速度
		info.m_speedU.text = roleManager.m_RoleData.m_Speed_Uppercut.ToString() + string.Empty;//上鉤最低速度

		info.m_atkJ.text = roleManager.m_RoleData.m_ATK_Jab.ToString() + string.Empty;//左拳傷害
		info.m_atkH.text = roleManager.m_RoleData.m_ATK_Hook.ToString() + string.Empty;//右窩傷害
		info.m_atkU.text = roleManager.m_RoleData.m_ATK_Uppercut.ToString() + string.Empty;//上鉤傷害
		
		// The successful count comes first, then the total. For example, 3 landed punches out of
		// 10 thrown shows "3/10". The block and skill labels below show a single count only.
		info.m_indexATK.text = roleManager.m_RoleData.IndexAttackTotalSuccess.ToString() + "/" + roleManager.m_RoleData.IndexAttackTotal.ToString();//總攻擊次數/出拳次數
		info.m_indexDodge.text = roleManager.m_RoleData.IndexDodgeSuccess.ToString() + "/" + roleManager.m_RoleData.IndexDodge.ToString();//閃躲次數/閃躲次數
		info.m_indexBlock.text = roleManager.m_RoleData.IndexDefenseSuccess.ToString() + string.Empty;//防禦次數
		info.m_indexSkill.text = roleManager.m_RoleData.IndexSkill.ToString() + string.Empty;//技能次數
		
		//[道具]
		//玩家狀態
		if( CSDataCenter.m_PKRoleInfo != null && roleManager.m_RoleType == ROLE_TYPE.PLAYER )
		{
			//1.Set裝備id
			info.m_equipId_Hair.text = CSDataCenter.m_PKRoleInfo.EquipIn[ 0 ];
			// EquipIn indices 0 to 5 are read as hair, bikini, glove, waist, shoes and deco. This
			// branch runs only when CSDataCenter.m_PKRoleInfo is set and the role type is PLAYER.
			info.m_equipId_Bikini.text = CSDataCenter.m_PKRoleInfo.EquipIn[ 1 ];
			info.m_equipId_Glove.text = CSDataCenter.m_PKRoleInfo.EquipIn[ 2 ];
			info.m_equipId_Waist.text = CSDataCenter.m_PKRoleInfo.EquipIn[ 3 ];
			info.m_equipId_Shoes.text = CSDataCenter.m_PKRoleInfo.EquipIn[ 4 ];
			info.m_equipId_Deco.text = CSDataCenter.m_PKRoleInfo.EquipIn[ 5 ];

			//2.Set裝備模型
			CSDatabase.InventoryInfo tempInventoryInfo = new CSDatabase.InventoryInfo();
			
			// The InventoryInfo created just above is replaced by each lookup result. When a
			// lookup returns null, that model label is not cleared and keeps whatever text it had
			// before.
			tempInventoryInfo = CSDatabase.instance.GetInventoryInfoById( CSDataCenter.m_PKRoleInfo.EquipIn[ 0 ] );
			if( tempInventoryInfo != null )
				info.m_equipModel_Hair.text = tempInventoryInfo.m_model;

			tempInventoryInfo = CSDatabase.instance.GetInventoryInfoById( CSDataCenter.m_PKRoleInfo.EquipIn[ 1 ] );
			if( tempInventoryInfo != null )
				info.m_equipModel_Bikini.text = tempInventoryInfo.m_model;

			tempInventoryInfo = CSDatabase.instance.GetInventoryInfoById( CSDataCenter.m_PKRoleInfo.EquipIn[ 2 ] );
			if( tempInventoryInfo != null )
				info.m_equipModel_Glove.text = tempInventoryInfo.m_model;

			tempInventoryInfo = CSDatabase.instance.GetInventoryInfoById( CSDataCenter.m_PKRoleInfo.EquipIn[ 3 ] );
			if( tempInventoryInfo != null )
				info.m_equipModel_Waist.text = tempInventoryInfo.m_model;

			tempInventoryInfo = CSDatabase.instance.GetInventoryInfoById( CSDataCenter.m_PKRoleInfo.EquipIn[ 4 ] );
			if( tempInventoryInfo != null )
				info.m_equipModel_Shoes.text = tempInventoryInfo.m_model;

			tempInventoryInfo = CSDatabase.instance.GetInventoryInfoById( CSDataCenter.m_PKRoleInfo.EquipIn[ 5 ] );
			if( tempInventoryInfo != null )
				info.m_equipModel_Deco.text = tempInventoryInfo.m_model;
		}
		
		//敵方狀態
		if( CSGameManager.s_FightingNpcInfo != null && roleManager.m_RoleType == ROLE_TYPE.OPPONENT )
		{
			//1.Set裝備id
			m_Role[1].m_equipId_Hair.text = CSGameManager.s_FightingNpcInfo.m_equipIn[ 0 ];
			// This branch writes to m_Role[1] rather than to info. Because Update passes m_Role[1]
			// for the enemy, these are the same labels. It runs only when
			// CSGameManager.s_FightingNpcInfo is set and the role type is OPPONENT.
			m_Role[1].m_equipId_Bikini.text = CSGameManager.s_FightingNpcInfo.m_equipIn[ 1 ];
			m_Role[1].m_equipId_Glove.text = CSGameManager.s_FightingNpcInfo.m_equipIn[ 2 ];
			m_Role[1].m_equipId_Waist.text = CSGameManager.s_FightingNpcInfo.m_equipIn[ 3 ];
			m_Role[1].m_equipId_Shoes.text = CSGameManager.s_FightingNpcInfo.m_equipIn[ 4 ];
			m_Role[1].m_equipId_Deco.text = CSGameManager.s_FightingNpcInfo.m_equipIn[ 5 ];
			
			//2.Set裝備模型
			CSDatabase.InventoryInfo tempInventoryInfo = new CSDatabase.InventoryInfo();
			
			// As in the player branch, a null lookup leaves the previous model text in place.
			tempInventoryInfo = CSDatabase.instance.GetInventoryInfoById( CSGameManager.s_FightingNpcInfo.m_equipIn[ 0 ] );
			if( tempInventoryInfo != null )
				m_Role[1].m_equipModel_Hair.text = tempInventoryInfo.m_model;
			
			tempInventoryInfo = CSDatabase.instance.GetInventoryInfoById( CSGameManager.s_FightingNpcInfo.m_equipIn[ 1 ] );
			if( tempInventoryInfo != null )
				m_Role[1].m_equipModel_Bikini.text = tempInventoryInfo.m_model;

			tempInventoryInfo = CSDatabase.instance.GetInventoryInfoById( CSGameManager.s_FightingNpcInfo.m_equipIn[ 2 ] );
			if( tempInventoryInfo != null )
				m_Role[1].m_equipModel_Glove.text = tempInventoryInfo.m_model;

			tempInventoryInfo = CSDatabase.instance.GetInventoryInfoById( CSGameManager.s_FightingNpcInfo.m_equipIn[ 3 ] );
			if( tempInventoryInfo != null )
				m_Role[1].m_equipModel_Waist.text = tempInventoryInfo.m_model;

			tempInventoryInfo = CSDatabase.instance.GetInventoryInfoById( CSGameManager.s_FightingNpcInfo.m_equipIn[ 4 ] );
			if( tempInventoryInfo != null )
				m_Role[1].m_equipModel_Shoes.text = tempInventoryInfo.m_model;
			
			tempInventoryInfo = CSDatabase.instance.GetInventoryInfoById( CSGameManager.s_FightingNpcInfo.m_equipIn[ 5 ] );
			if( tempInventoryInfo != null )
				m_Role[1].m_equipModel_Deco.text = tempInventoryInfo.m_model;
		}
		
		//[技能]
		//取得技能等級加成
		int skillLvSeveral = CSCharManager.instance.m_CSCharControl[ (int)roleManager.m_RoleType ].m_RoleInfoAddition.SkillLv;
		
		//Set技能一
		if( roleManager.m_RoleData.m_SkillData[0].m_SkillInfo != null )
		{
			//Id
			info.m_skill1_id.text = roleManager.m_RoleData.m_SkillData[0].m_SkillID;
			
			//等級
			info.m_skill1_lvBlood.text = ( roleManager.m_RoleData.m_SkillData[0].m_SkillEffectHpLess.Lv + skillLvSeveral ).ToString() + string.Empty;
			// Each displayed level is the stored effect level plus skillLvSeveral. That bonus is
			// the SkillLv of the CSCharControl entry indexed by the role type cast to int. For
			// example, a stored Lv 2 with a bonus of 1 shows "3".
			info.m_skill1_lvDamage.text = ( roleManager.m_RoleData.m_SkillData[0].m_SkillEffectDamage.Lv + skillLvSeveral ).ToString() + string.Empty;
			info.m_skill1_lvRage.text = ( roleManager.m_RoleData.m_SkillData[0].m_SkillEffectCost.Lv + skillLvSeveral ).ToString() + string.Empty;
			info.m_skill1_lvSucc.text = ( roleManager.m_RoleData.m_SkillData[0].m_SkillEffectSuccess.Lv + skillLvSeveral ).ToString() + string.Empty;
			info.m_skill1_lvTime.text = ( roleManager.m_RoleData.m_SkillData[0].m_SkillEffectCdTime.Lv + skillLvSeveral ).ToString() + string.Empty;

			//數值
			info.m_skill1_valueBlood.text = roleManager.m_RoleData.m_SkillData[0].m_SkillEffectHpLess.m_value.ToString() + string.Empty;
			// Effect values are shown as stored, without adding the skill level bonus.
			info.m_skill1_valueDamage.text = roleManager.m_RoleData.m_SkillData[0].m_SkillEffectDamage.m_value.ToString() + string.Empty;
			info.m_skill1_valueRage.text = roleManager.m_RoleData.m_SkillData[0].m_SkillEffectCost.m_value.ToString() + string.Empty;
			info.m_skill1_valueSucc.text = roleManager.m_RoleData.m_SkillData[0].m_SkillEffectSuccess.m_value.ToString() + string.Empty;
			info.m_skill1_valueTime.text = roleManager.m_RoleData.m_SkillData[0].m_SkillEffectCdTime.m_value.ToString() + string.Empty;
		}
		
		//Set技能二
		if( roleManager.m_RoleData.m_SkillData[1].m_SkillInfo != null )
		{
			//Id
			info.m_skill2_id.text = roleManager.m_RoleData.m_SkillData[1].m_SkillID;
			
			//等級
			info.m_skill2_lvBlood.text = ( roleManager.m_RoleData.m_SkillData[1].m_SkillEffectHpLess.Lv + skillLvSeveral ).ToString() + string.Empty;
			// Skill two is filled exactly like skill one. When a slot's m_SkillInfo is null, none
			// of its labels are written, so they keep their earlier text.
			info.m_skill2_lvDamage.text = ( roleManager.m_RoleData.m_SkillData[1].m_SkillEffectDamage.Lv + skillLvSeveral ).ToString() + string.Empty;
			info.m_skill2_lvRage.text = ( roleManager.m_RoleData.m_SkillData[1].m_SkillEffectCost.Lv + skillLvSeveral ).ToString() + string.Empty;
			info.m_skill2_lvSucc.text = ( roleManager.m_RoleData.m_SkillData[1].m_SkillEffectSuccess.Lv + skillLvSeveral ).ToString() + string.Empty;
			info.m_skill2_lvTime.text = ( roleManager.m_RoleData.m_SkillData[1].m_SkillEffectCdTime.Lv + skillLvSeveral ).ToString() + string.Empty;
			
			//數值
			info.m_skill2_valueBlood.text = roleManager.m_RoleData.m_SkillData[1].m_SkillEffectHpLess.m_value.ToString() + string.Empty;
			info.m_skill2_valueDamage.text = roleManager.m_RoleData.m_SkillData[1].m_SkillEffectDamage.m_value.ToString() + string.Empty;
			info.m_skill2_valueRage.text = roleManager.m_RoleData.m_SkillData[1].m_SkillEffectCost.m_value.ToString() + string.Empty;
			info.m_skill2_valueSucc.text = roleManager.m_RoleData.m_SkillData[1].m_SkillEffectSuccess.m_value.ToString() + string.Empty;
			info.m_skill2_valueTime.text = roleManager.m_RoleData.m_SkillData[1].m_SkillEffectCdTime.m_value.ToString() + string.Empty;
		}
	}
}
