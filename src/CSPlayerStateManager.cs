/*
 * Prepares the player's fighter before a fight. The static s_instance points at the last awoken
 * player, and Start marks the role as the player and takes the current enemy instance as its
 * opponent. init combines the role's own and equipment property values into m_RoleData, fills the
 * two skill slots, and then runs the base setup. It must run after Start so that m_OpponentRole is
 * set when passed to m_AICommand.
 */
using UnityEngine;

/// <summary>
/// 玩家角色的comporent內的參數管理
/// </summary>

public class CSPlayerStateManager : CSRoleStateManager
{
    protected static CSPlayerStateManager instance;
    public static CSPlayerStateManager s_instance
    {
        get
        {
            //如果instance為空表示此script沒有被gameObject引用到
            if (instance == null)
            {
                Debug.Log("You must add this script to a gameobject!!!");
            }
            return instance;
        }
    }
    /// <summary>
    /// Awake
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        instance = this;
    }
    protected override void Start()
    {
        base.Start();
        //設定是玩家
        m_RoleType = ROLE_TYPE.PLAYER;
        //找到對手, 敵人
        m_OpponentRole = CSEnemyStateManager.s_instance;
    }

    public override void init()
    {
        this.transform.localRotation = Quaternion.identity;
        //設定角色AICommand
        m_AICommand.Init(this, m_OpponentRole);

        CSPropertyValue PlayerSelfValue = CSDataCenter.GetRoleSelfPropertyValue();
        CSPropertyValue PlayerEquipValue = CSDataCenter.GetRoleEquipPropertyValue();
        // Equipment values are added into the role's own values, and all stats below come from
        // this sum.
        PlayerSelfValue.Add(PlayerEquipValue);
        m_RoleData.m_ATK_Jab = PlayerSelfValue.Jab;
        m_RoleData.m_ATK_Hook = PlayerSelfValue.Hook;
        m_RoleData.m_ATK_Uppercut = PlayerSelfValue.Upper;

        //血量上限 = (耐力屬性*0.05+1)*50+350
        m_RoleData.m_BloodLimit = (PlayerSelfValue.Vigor * 0.05f + 1) * 50 + 350;
        m_RoleData.Defense_Jab = PlayerSelfValue.Defense_Jab;
        m_RoleData.Defense_Hook = PlayerSelfValue.Defense_Hook;
        m_RoleData.Defense_Uppercut = PlayerSelfValue.Defense_Upper;
        //失神力上限 = 精神力屬性 * 0.3 + 50
        m_RoleData.m_DizzyLimit = PlayerSelfValue.Spirit * 0.3f + 50;
        // Slot 0 and slot 1 get their skill ids from Nirvana_Use[0] and Nirvana_Use[1], so both
        // lists need at least two entries.
        CSSkillData skilldata_free = m_RoleData.m_SkillData[0];
        skilldata_free.m_RoleType = ROLE_TYPE.PLAYER;
        skilldata_free.m_SkillID = CSDataCenter.m_PKRoleInfo.Nirvana_Use[0];
        skilldata_free.Init();

        CSSkillData skilldata = m_RoleData.m_SkillData[1];
        skilldata.m_RoleType = ROLE_TYPE.PLAYER;
        skilldata.m_SkillID = CSDataCenter.m_PKRoleInfo.Nirvana_Use[1];
        skilldata.Init();
        m_RoleData.m_Speed_Jab = 1.0f;
        m_RoleData.m_Speed_Hook = 1.0f;
        m_RoleData.m_Speed_Uppercut = 1.0f;

        m_RoleData.m_CritLv = PlayerSelfValue.CritLV;
        m_RoleData.m_BloodReply = PlayerSelfValue.BloodReply;
        m_RoleData.m_CritDamage = PlayerSelfValue.CritDamage;
        m_RoleData.m_BloodAddition = PlayerSelfValue.BloodAddition;

        // Called last, so the base setup sees the values filled in above.
        base.init();
    }

    public override CSAttackResult OnDamage(CSDamageValue DamageValue)
    {
        return base.OnDamage(DamageValue);
    }
}
