/*
 * Base for a role's animation states. A state is entered through DoFirstRun, which subscribes its
 * handlers to the role's animation events, and left through DoLastRun, which removes them; the two
 * must stay paired or handlers fire more than once. Subclasses set m_StateID and m_AnimatorTag in
 * Awake and override the hooks. The base handlers count hits, clear attack effects and parse
 * effect strings. Protected helpers turn attack power and the opponent's defense into damage and
 * pick guard effects and lose-animation indices, and ParseEventHit fills a CSDamageValue from a
 * comma-separated event string.
 */
using UnityEngine;
using System.Collections;

public class CSStateBaseScript : MonoBehaviour {

    // 共通參數
    public Animator         m_Animator;
    public CSRoleStateManager m_Role;
    public string           m_AnimatorTag;
    /// <summary>
    /// Set by each subclass in Awake to its ROLE_STATE value. Several checks below branch on it.
    /// </summary>
    protected int           m_StateID;
    public int              StateID { get { return m_StateID; } }

    private GameObject      Clone;

    public bool     m_CanDefense = false;
    public bool     m_CanDodge = false;
    public bool     m_DodgeDisplayForLeft = false;
    public bool     m_InInterMission = false;

    /// <summary>
    /// Static, so one value is shared by every state on every role. Init resets it to 0.
    /// </summary>
    public static int m_KOAnimationIndex = 0;

	// Awake 使用這個函式來初始化使用的物件
	protected virtual void Awake () 
    {
        // Looks up the Animator and CSRoleStateManager on the same GameObject. Overrides must call
        // base.Awake before using them.
        m_Animator = gameObject.GetComponent<Animator>();
        m_Role = gameObject.GetComponent<CSRoleStateManager>();
	}

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// 使用這個函式來初始化此角色動畫共通參數
    /// </summary>
    public virtual void Init()
    {
        m_KOAnimationIndex = 0;
    }

    /// <summary>
	/// 每次進去角色動畫第一個執行的函式，使用這個函式來初始化此角色動畫的初始參數
	/// </summary>
    public virtual void DoFirstRun( System.Collections.Hashtable Parameter = null )
    {
        // Overrides call base first, so the attack effects are cleared and the handlers registered
        // before any state-specific setup.
        m_Role.ClearAttackEffect();

        // --- 註冊各種 開始/結束 事件的Function ---
        m_Role.OnAnimationStart         += AnimationStart;
        m_Role.OnAnimationHit           += AnimationHit;
        m_Role.OnAnimationFinish        += AnimationFinish;
        m_Role.OnAnimationEnter         += AnimationEnter;
        m_Role.OnAnimationEffectAudio   += AnimationEffectAudio;
        m_Role.OnAnimationEffectObj     += AnimationEffectObj;
        m_Role.OnAnimationAttachObject  += AnimationAttachObject;
        m_Role.OnAnimationDetachObject  += AnimationDetachObject;
        m_Role.OnAnimationRoleAudio     += AnimationRoleAudio;

        m_Role.OnAnimationForSkill      += AnimationForSkill;
        m_Role.OnAnimationSkillBuff     += AnimationSkillBuff;
        // --- 註冊各種 開始/結束 事件的Function ---

        if (m_StateID != (int)ROLE_STATE.JAB && m_StateID != (int)ROLE_STATE.HOOK
            && m_StateID != (int)ROLE_STATE.UPPER && m_StateID != (int)ROLE_STATE.SKILL
            && m_Role.m_IsInCounterattack)
        {
            // Entering any state other than the three punches and SKILL while m_IsInCounterattack
            // is set ends the counterattack slow motion.
            m_Role.OnLeaveSlowMotion();
        }

        // AI 設定
        if( m_Role.m_AICommand != null )
        {
            // The AI, when present, is told which state was entered.
            m_Role.m_AICommand.OnReceiveCommandDoFirst( m_StateID );
        }
    }

    /// <summary>
	/// 在Update執行的時候會執行到的函式
	/// </summary>
    public virtual void DoRun()
    {

    }

    /// <summary>
	/// 每次離開角色動畫最後執行的函式，使用這個函式來還原角色動畫的參數
	/// </summary>
    public virtual void DoLastRun()
    {
        // --- 移除註冊的 開始/結束 事件 ---
        m_Role.OnAnimationStart         -= AnimationStart;
        // These removals mirror the subscriptions in DoFirstRun one for one. A handler added there
        // but not removed here would keep firing in later states.
        m_Role.OnAnimationHit           -= AnimationHit;
        m_Role.OnAnimationFinish        -= AnimationFinish;
        m_Role.OnAnimationEnter         -= AnimationEnter;
        m_Role.OnAnimationEffectAudio   -= AnimationEffectAudio;
        m_Role.OnAnimationEffectObj     -= AnimationEffectObj;
        m_Role.OnAnimationAttachObject  -= AnimationAttachObject;
        m_Role.OnAnimationDetachObject  -= AnimationDetachObject;
        m_Role.OnAnimationRoleAudio     -= AnimationRoleAudio;
        
        m_Role.OnAnimationForSkill      -= AnimationForSkill;
        m_Role.OnAnimationSkillBuff     -= AnimationSkillBuff;
        // --- 移除註冊的 開始/結束 事件 ---

        if(m_Role.m_IsStateSync)
        {
            // On exit the AI is notified only when m_IsStateSync is set, whereas entry notifies it
            // unconditionally.
            if(m_Role.m_AICommand != null)
            {
                m_Role.m_AICommand.OnReceiveCommandDoLast(m_StateID);
            }
        }

        m_Role.m_ThumpHit = false; 
    }

	/// <summary>
	/// 此動畫開始執行時，會執行到此函式
	/// </summary>
    public virtual void AnimationStart()
    {
    }

    /// <summary>
	/// 被攻擊到時會執行到此函式
	/// </summary>
    public virtual void AnimationHit(string _EffectObj)
    {
        // Each hit event adds one to the role data's hit counter.
        m_Role.m_RoleData.IndexAttackTotal++;
    }

    /// <summary>
	/// 此動畫結束時，會執行到此函式
	/// </summary>
    public virtual void AnimationFinish(string _State)
    {
        m_Role.ClearAttackEffect();
    }

    /// <summary>
	/// 此動畫轉換成另一個動畫時會執行到此函式
	/// </summary>
    public virtual void AnimationEnter()
    {

    }

    /// <summary>
	/// 執行到此動畫的某個影格時，執行出聲音
	/// </summary>
    public virtual void AnimationEffectAudio(string _EffectAudio)
    {
    }

    /// <summary>
	/// 執行到此動畫的某個影格時，執行出特效
	/// </summary>
    public virtual void AnimationEffectObj( string str )
    {
        // Parses the form name[,position[,exAtk]]. Example: "FX_Trail,2" outside SKILL becomes
        // "FX_Trail_" plus the glove quality, shown at position 2. A third field of "1" sets the
        // extra-attack flag, and "FX_Weakup_G" at position 8 is flagged for the screen. A
        // non-numeric position becomes 0.
        string[] parameters = str.Split(new string[]{",",},System.StringSplitOptions.None);

        int iEffectPosition = 0;
        string m_EffectObj = parameters[0];

        bool m_EffectExAtkValue = false;
        bool m_Screen = false;

        if( parameters.Length > 1 )
        {
            int.TryParse( parameters[1], out iEffectPosition );

            if(m_EffectObj == "FX_Trail" && m_StateID != (int)ROLE_STATE.SKILL)
            {
                // 拳套特效(戰勝負時為1-2種類型區分)
                m_EffectObj = m_EffectObj + "_" + CSCharManager.instance.m_CSCharControl[(int)m_Role.m_RoleType].m_GloveQuality.ToString();
            }
        }

        if( parameters.Length > 2 )
        {
            m_EffectExAtkValue = (parameters[2] == "1")? true : false;
        }

        if( m_EffectObj == "FX_Weakup_G" && iEffectPosition == 8 )
        {
            m_Screen = true;
        }

        m_Role.AttachAttackEffect( iEffectPosition, m_EffectObj, m_EffectExAtkValue, false, m_Screen );
    }

    /// <summary>
	/// 執行到此動畫的某個影格時，綁附物件
	/// </summary>
    public virtual void AnimationAttachObject(string str)
    {
    }

    /// <summary>
	/// 執行到此動畫的某個影格時，脫離物件
	/// </summary>
    public virtual void AnimationDetachObject(string str)
    {
    }

    /// <summary>
	/// 執行到此動畫的某個影格時，撥放聲音
	/// </summary>
    public virtual void AnimationRoleAudio(string _RoleAudio)
    {
    }

    /// <summary>
	/// 執行到此動畫的某個影格時，觸發技能特效、音效、動畫(注:需給技能的參數)
	/// </summary>
    public virtual void AnimationForSkill()
    {
    }

    /// <summary>
	/// 執行到此動畫的某個影格時，賦予技能效果(注:需給技能的參數)
	/// </summary>
    public virtual void AnimationSkillBuff()
    {
    }

    /// <summary>
    /// Rolls a number in 0–100 against the role's Skill_Ray. On success it writes the effect name
    /// and position into m_Damage and returns 5% of m_Blood; on failure m_Damage is untouched and 0
    /// is returned. Example: Skill_Ray 30 succeeds about 30% of the time, and m_Blood 200 yields
    /// 10.
    /// </summary>
    protected float CalculateRay(CSDamageValue m_Damage, float m_Blood)
    {
        float roll = UnityEngine.Random.Range(0.0f, 100.0f);
        if (m_Role.m_RoleData.Skill_Ray < roll) { return 0.0f; };
        m_Damage.m_EffectName = "FX_Skill_P011";
        m_Damage.m_EffectPosition = 3;
        return m_Blood * (5.0f / 100.0f);
    }

    /// <summary>
    /// Only the JAB, HOOK, UPPER and SKILL states produce damage, and any other state returns 0. A
    /// fist of NONE passes the input through unchanged in both branches.
    /// </summary>
    protected float CalculateDamageBlood(CSDatabase.FISTTYPE fist, float DamageBloodorATK)
    {
        float m_DamageBlood = 0;

        switch(m_StateID)
        {
        case (int)ROLE_STATE.JAB:
        case (int)ROLE_STATE.HOOK:
        case (int)ROLE_STATE.UPPER:

            switch(fist)
            {
            case CSDatabase.FISTTYPE.JAB:
                // Punch formula: a scaled base plus a flat part, times a defense factor in which
                // defense 100 is neutral and every 3 points above it lowers damage by 1%. Example:
                // input 200 and Defense_Jab 160 give (20+10)*(1-60/300) = 24.
                m_DamageBlood = (DamageBloodorATK*0.1f +10f)*(1f -(m_Role.m_OpponentRole.m_RoleData.Defense_Jab - 100f)/300f);
                break;
            case CSDatabase.FISTTYPE.HOOK:
                m_DamageBlood = (DamageBloodorATK*0.18f +17.5f)*(1f -(m_Role.m_OpponentRole.m_RoleData.Defense_Hook - 100f)/300f);
                break;
            case CSDatabase.FISTTYPE.UPPER:
                m_DamageBlood = (DamageBloodorATK*0.27f +27f)*(1f -(m_Role.m_OpponentRole.m_RoleData.Defense_Uppercut - 100f)/300f);

                break;

            case CSDatabase.FISTTYPE.NONE:
                m_DamageBlood = DamageBloodorATK;
                break;
            }
            break;

        case (int)ROLE_STATE.SKILL:

            switch(fist)
            {
            case CSDatabase.FISTTYPE.JAB:
                // Skill damage is divided by defense as a fraction of 100, so defense 200 halves
                // it and defense 50 doubles it.
                m_DamageBlood = DamageBloodorATK / (m_Role.m_OpponentRole.m_RoleData.Defense_Jab * 0.01f);
                break;
            case CSDatabase.FISTTYPE.HOOK:
                m_DamageBlood = DamageBloodorATK / (m_Role.m_OpponentRole.m_RoleData.Defense_Hook * 0.01f);
                break;
            case CSDatabase.FISTTYPE.UPPER:
                m_DamageBlood = DamageBloodorATK / (m_Role.m_OpponentRole.m_RoleData.Defense_Uppercut * 0.01f);
                break;

            case CSDatabase.FISTTYPE.NONE:
                m_DamageBlood = DamageBloodorATK;
                break;
            }
            break;
        }

        return m_DamageBlood;
    }

    /// <summary>
    /// True when the opponent's defense for this fist is at least
    /// CSGlobalScript.s_PositiveAndNormalAttributeValue. A fist of NONE always gives false.
    /// </summary>
    protected bool CalculateOpponentDefense(CSDatabase.FISTTYPE fist)
    {
        if(fist == CSDatabase.FISTTYPE.JAB && m_Role.m_OpponentRole.m_RoleData.Defense_Jab >= CSGlobalScript.s_PositiveAndNormalAttributeValue)
        {
            return true;
        }
        else if(fist == CSDatabase.FISTTYPE.HOOK && m_Role.m_OpponentRole.m_RoleData.Defense_Hook >= CSGlobalScript.s_PositiveAndNormalAttributeValue)
        {
            return true;
        }
        else if(fist == CSDatabase.FISTTYPE.UPPER && m_Role.m_OpponentRole.m_RoleData.Defense_Uppercut >= CSGlobalScript.s_PositiveAndNormalAttributeValue)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// When defense is true, each of the three fists swaps to the guard hit effect. NONE, or
    /// defense false, keeps effectName.
    /// </summary>
    protected string EffectDefense(CSDatabase.FISTTYPE fist, string effectName, bool defense)
    {
        string m_effectName = effectName;

        if(defense)
        {
            switch(fist)
            {
            case CSDatabase.FISTTYPE.JAB:
                m_effectName = "FX_Hit_04Guad";
                break;
            case CSDatabase.FISTTYPE.HOOK:
                m_effectName = "FX_Hit_04Guad";
                break;
            case CSDatabase.FISTTYPE.UPPER:
                m_effectName = "FX_Hit_04Guad";
                break;
            }
        }

        return m_effectName;
    }

    /// <summary>
    /// Maps the finishing state to a lose-animation index of 1 or 2, using the action id when the
    /// state is SKILL. Other states and unlisted ids return 0.
    /// </summary>
    public int LoseAnimation(ROLE_STATE state, int actionIndex)
    {
        int index = 0;
        switch(state)
        {
        case ROLE_STATE.JAB:
            index = 1;
            break;
        case ROLE_STATE.HOOK:
            index = 2;
            break;
        case ROLE_STATE.UPPER:
            index = 2;
            break;
        case ROLE_STATE.SKILL:
            switch(actionIndex)
            {
            case 1002:
            case 1004:
            case 1005:
            case 1009:
            case 1010:
            case 1012:
            case 5001:
            case 5002:
            case 5004:
            case 5007:
            case 5008:
            case 5009:
            case 5011:
                index = 1;
                break;

            case 1001:
            case 1003:
            case 1007:
            case 5003:
            case 5005:
            case 5006:
            case 5010:
                index = 2;
                break;

            case 1006:
            case 1008:
            case 1011:
                index = 1;
                break;
            }
            break;
        }

        return index;
    }

    /// <summary>
    /// Fills damageValue from a comma-separated event string. Field 0 is the effect name, 1 the
    /// effect position, 2 the attack direction (also copied to the role's m_ActionDirection), 3 the
    /// skill audio, 5 the heavy-hit flag, 6 an optional hit direction and 7 the clear-trail flag.
    /// Field 4 is not read, and a missing field leaves the earlier value in damageValue, except for
    /// hit direction.
    /// </summary>
    public void ParseEventHit( string str, CSDamageValue damageValue  )
    {
        // Split always returns at least one element, so field 0 is always assigned, possibly as an
        // empty string.
        string[] parameter = str.Split(new string[]{",",},System.StringSplitOptions.None);
        // 攻擊特效
        if( parameter.Length > 0 )
        {
            damageValue.m_EffectName        = parameter[0];
        }
        // 特效位置
        if( parameter.Length > 1 )
        {
            // A non-numeric position writes 0, because TryParse sets its out value on failure.
            int.TryParse( parameter[1], out damageValue.m_EffectPosition );
        }
        // 攻擊方向
        if( parameter.Length > 2 )
        {
            int actionDirection = 0;

            if( int.TryParse( parameter[2], out actionDirection ) )
            {
                damageValue.m_AtkDirection = (DIRECTION_TYPE)actionDirection;
                m_Role.m_ActionDirection = damageValue.m_AtkDirection;
            }
        }
        // 技能攻擊音效
        if( parameter.Length > 3 )
        {
            damageValue.m_EffectAudio_Skill = parameter[3];
        }
        // 是否是重擊
        if( parameter.Length > 5 )
        {
            damageValue.m_ThumpHit = (parameter[5] == "1")? true : false; 
        }
        // 是否強制指定扣血方向
        if( parameter.Length > 6 )
        {
            int hitDirection = 0;
            if( int.TryParse( parameter[6], out hitDirection ) )
            {
                damageValue.m_HitDirection = (DIRECTION_TYPE)hitDirection;
            }
            else
            {
                // Falls back to the attack direction, which may still hold an older value if field
                // 2 was missing or failed to parse.
                damageValue.m_HitDirection = damageValue.m_AtkDirection;
            }
        }
        else
        {
            damageValue.m_HitDirection = damageValue.m_AtkDirection;
        }
        // 是否要清除拳套殘影特效
        if(parameter.Length > 7)
        {
            damageValue.m_ClearAtkTrail = (parameter[7] == "1") ? true : false;
        }
    }
}
