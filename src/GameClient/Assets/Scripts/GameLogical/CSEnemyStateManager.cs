/*
 * Sets up the enemy fighter from the current fight's NpcInfo. Awake registers the singleton, and
 * Start marks the role as ENEMY and links the player singleton as its opponent. init, which needs
 * Start to have run, scales attacks and the blood and dizzy limits by a difficulty read from
 * PlayerPrefs, then installs skills and copies speeds and crit values. It calls base.init before
 * adding weakness damage drawn from the player's PK equipment, role and skills.
 */
using UnityEngine;


public class CSEnemyStateManager : CSRoleStateManager
{
    protected static CSEnemyStateManager instance;
    /// <summary>
    /// Logs when no instance has been registered yet, but still returns null.
    /// </summary>
    public static CSEnemyStateManager s_instance
    {
        get 
        {
            if (instance == null)
            {
                Debug.Log("You must add this script to a gameobject!!!");
            }

            return instance; 
        }
    }

    protected override void Awake()
    {
        base.Awake();

        // Set after base.Awake, so base setup has already run by the time the instance is
        // reachable through s_instance.
        instance = this;
    }

    protected override void Start()
    {
        base.Start();

        m_RoleType = ROLE_TYPE.ENEMY;
        m_OpponentRole = CSPlayerStateManager.s_instance;
    }
    
    public override void init()
    {
        // m_OpponentRole is assigned in Start, so this call needs Start to have run.
        m_AICommand.Init(this, m_OpponentRole);

        CSDatabase.NpcInfo NpcInfo = CSGameManager.s_FightingNpcInfo;
        CSDatabase.ChapterInfo ChapterData = CSGameManager.s_ChapterData;
        ChapterData.m_NPCDifficult = 2f;	// 精銳難度，原基礎2倍作為起始。

        // The PVP, DUAL and ASSASSIN keys are checked in that order, and the first one present
        // replaces the starting 2 with its own stored value. Only when none is present are
        // difficult and superboss added. PlayerPrefs.GetFloat returns 0 for a missing key, so with
        // no keys at all the result is 2.
        if ( UnityEngine.PlayerPrefs.HasKey("PVP") ) 
        {
            ChapterData.m_NPCDifficult = UnityEngine.PlayerPrefs.GetFloat( "pvpdifficult" );
        }
        else if (UnityEngine.PlayerPrefs.HasKey ("DUAL"))
        {
			ChapterData.m_NPCDifficult = UnityEngine.PlayerPrefs.GetFloat ("dualdifficult");
		}	
        else if (UnityEngine.PlayerPrefs.HasKey ("ASSASSIN") ) 
        {
			ChapterData.m_NPCDifficult = UnityEngine.PlayerPrefs.GetFloat ("assassindifficult");
		}
        else 
        {
            ChapterData.m_NPCDifficult += UnityEngine.PlayerPrefs.GetFloat("difficult") + UnityEngine.PlayerPrefs.GetFloat("superboss");
        }

        Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>" + ChapterData.m_NPCDifficult.ToString() + "    PVP" + UnityEngine.PlayerPrefs.HasKey("PVP").ToString() + " PVPDifficult" + UnityEngine.PlayerPrefs.GetFloat("pvpdifficult").ToString());
        Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>" + ChapterData.m_NPCDifficult.ToString() + "    ASSASSIN" + UnityEngine.PlayerPrefs.HasKey("ASSASSIN").ToString() + " ASSASSINDifficult" + UnityEngine.PlayerPrefs.GetFloat("assassindifficult").ToString());
        Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>" + ChapterData.m_NPCDifficult.ToString() + "    DUAL" + UnityEngine.PlayerPrefs.HasKey("DUAL").ToString() + " DUALDifficult" + UnityEngine.PlayerPrefs.GetFloat("dualdifficult").ToString());

        // Attacks scale linearly with difficulty: jab 10 at difficulty 2 gives 20. The defenses
        // below are not scaled.
        m_RoleData.m_ATK_Jab = NpcInfo.m_jab * ChapterData.m_NPCDifficult;
        m_RoleData.m_ATK_Hook = NpcInfo.m_hook * ChapterData.m_NPCDifficult;
        m_RoleData.m_ATK_Uppercut = NpcInfo.m_uppercut * ChapterData.m_NPCDifficult;
        // With vigor 10 and difficulty 2: 10*2*0.1+1 = 3, times 50 is 150, plus 350 gives 500.
        m_RoleData.m_BloodLimit = (NpcInfo.m_vigor * ChapterData.m_NPCDifficult * 0.1f + 1) * 50 + 350;
        // With spirit 10 and difficulty 2: 10*2*0.3 = 6, plus 50 gives 56.
        m_RoleData.m_DizzyLimit = NpcInfo.m_spirit * ChapterData.m_NPCDifficult * 0.3f + 50;
        m_RoleData.Defense_Jab = NpcInfo.m_jabDefense;
        m_RoleData.Defense_Hook = NpcInfo.m_hookDefense;
        m_RoleData.Defense_Uppercut = NpcInfo.m_uppercutDefense;
        Debug.Log("xxxxxxxxxxxxxxxxxxxm_NPCDifficult" + ChapterData.m_NPCDifficult.ToString());
        int i = 0;
        // Skills fill m_RoleData.m_SkillData in the order of NpcInfo.m_Skill, which must have no
        // more entries than m_SkillData. Each skill's levels are set in the database for the enemy
        // role type before its slot is initialized.
        foreach ( CSDatabase.NpcInfo.Skill TempSkill in NpcInfo.m_Skill )
        {
			CSDatabase.instance.SetSkillLv( TempSkill.m_Id , m_RoleType , TempSkill.m_LvTime , TempSkill.m_LvRage , TempSkill.m_LvDamage , TempSkill.m_LvBlood , TempSkill.m_LvSuccess );

            CSSkillData Skill = m_RoleData.m_SkillData[i];
            Skill.m_RoleType = ROLE_TYPE.ENEMY;
            Skill.m_SkillID = TempSkill.m_Id;
            Skill.Init();
            ++i;
        }

        m_RoleData.m_Speed_Jab = NpcInfo.m_jabSpeed;
        m_RoleData.m_Speed_Hook = NpcInfo.m_hookSpeed;
        m_RoleData.m_Speed_Uppercut = NpcInfo.m_uppercutSpeed;
        // In auto fight the opponent takes the enemy's speeds, so both sides attack at the same
        // rates.
        if( CSGameManager.s_InAutoFight )
        {
            m_OpponentRole.m_RoleData.m_Speed_Jab = m_RoleData.m_Speed_Jab;
            m_OpponentRole.m_RoleData.m_Speed_Hook = m_RoleData.m_Speed_Hook;
            m_OpponentRole.m_RoleData.m_Speed_Uppercut = m_RoleData.m_Speed_Uppercut;
        }


        m_RoleData.m_CritLv = NpcInfo.m_critLv;
        m_RoleData.m_BloodReply = NpcInfo.m_bloodReply;
        m_RoleData.m_CritDamage = NpcInfo.m_cirtDamage;
        m_RoleData.m_BloodAddition = NpcInfo.m_bloodAddition;
        // Blood addition is added after the difficulty scaling, so it is not multiplied: 500 plus
        // an addition of 20 gives 520.
        m_RoleData.m_BloodLimit += m_RoleData.m_BloodAddition;

        base.init();
        // Counts matches between the NPC's weakness lists and the player's PK setup. Each weakness
        // equip id counts once per equipped slot that holds it, the role id once per matching
        // weakness role entry, and each weakness skill once per used skill slot that holds it.
        // Empty slots are skipped.
        int WeaknessCount = 0;
        for ( int i1 = 0 ; i1 < CSGameManager.s_FightingNpcInfo.m_weaknessEquip.Count ; i1++ )
        {
            for ( int i2 = 0 ; i2 < CSDataCenter.m_PKRoleInfo.EquipIn.Length ; i2 ++ )
            {
                if ( string.IsNullOrEmpty( CSDataCenter.m_PKRoleInfo.EquipIn [ i2 ] ) == false )
                {
                    if ( CSDataCenter.m_PKRoleInfo.EquipIn [ i2 ] == CSGameManager.s_FightingNpcInfo.m_weaknessEquip[i1] )
                    {
                        WeaknessCount = WeaknessCount + 1;
                    }
                }

            }
        }
        for ( int i1 = 0 ; i1 < CSGameManager.s_FightingNpcInfo.m_weaknessRole.Count ; i1++ )
        {
                    if ( CSDataCenter.m_PKRoleInfo.RoleID == CSGameManager.s_FightingNpcInfo.m_weaknessRole[i1] )
                    {
                        WeaknessCount = WeaknessCount + 1;
                    }
        }

        for ( int i1 = 0 ; i1 < CSGameManager.s_FightingNpcInfo.m_weaknessSkill.Count ; i1++ )
        {
            for ( int i2 = 0 ; i2 < CSDataCenter.m_PKRoleInfo.Nirvana_Use.Length ; i2 ++ )
            {
                if ( string.IsNullOrEmpty( CSDataCenter.m_PKRoleInfo.Nirvana_Use [ i2 ] ) == false )
                {
                    if ( CSDataCenter.m_PKRoleInfo.Nirvana_Use [ i2 ] == CSGameManager.s_FightingNpcInfo.m_weaknessSkill[i1] )
                    {
                        WeaknessCount = WeaknessCount + 1;
                    }
                }

            }
        }




        // Each match adds m_weaknessAddition percent: an addition of 10 with 3 matches gives
        // 10*3*0.01 = 0.3.
        m_RoleData.m_WeaknessDamageAddition = CSGameManager.s_FightingNpcInfo.m_weaknessAddition * WeaknessCount * 0.01f;
    }
    
    /// <summary>
    /// Adds nothing to the base damage handling.
    /// </summary>
    public override CSAttackResult OnDamage(CSDamageValue DamageValue)
    {
        return base.OnDamage(DamageValue);
    }
}
