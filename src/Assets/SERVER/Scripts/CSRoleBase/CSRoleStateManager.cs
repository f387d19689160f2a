// A fighter's state machine, base of CSPlayerStateManager and CSEnemyStateManager: runs the CSState_* components on
// this object by their state id, raises the animation events they subscribe to (the animator's clip events call
// OnStart/OnHit/OnFinish/...), takes the hits (blood, durable, dizzy, rage and the counters in m_RoleData) and
// queues the commands of the input and of the AI.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Awake sizes BuffState and creates the AI, Start collects the states, and init is then called for
/// each fight; each Update runs the current state's DoRun, then every buff, then the skill
/// cooldowns, then the AI, in that order.
/// </summary>
public class CSRoleStateManager : MonoBehaviour
{
    // State ids by name (CSEnemyStateManager.State.Dizzy).
    public enum State
    {
        /// <summary>
        /// The values equal ROLE_STATE ids, so (int)State.Dizzy can be passed straight to
        /// ChangeState.
        /// </summary>
        Idle = (int)ROLE_STATE.IDLE,
        Dizzy = (int)ROLE_STATE.DIZZY,
    }

    // Part of a blocked hit's blood damage that still gets through.
    const float BLOCK_DAMAGE_RATE = 0.2f;
    // Attacks kept in m_AttackList: the one running and the next one.
    const int ATTACK_LIST_MAX = 2;

    /// <summary>
    /// Picks this fighter's CSCharControl and its slot in m_RoleFightInfo in init, and decides
    /// where the player-only rules apply: the combo, the tutorial commands and the hit-chain
    /// display.
    /// </summary>
    public ROLE_TYPE m_RoleType;
    /// <summary>
    /// Needed before any hit lands: OnDamage takes it as the attacker of every hit whose attacker
    /// type differs from this fighter's, and a final KO sends it to WIN.
    /// </summary>
    public CSRoleStateManager m_OpponentRole;
    public CSRoleFightInfo m_RoleData = new CSRoleFightInfo();
    /// <summary>
    /// Created in Awake and run every frame by Update; its Run itself decides whether it acts, so
    /// the player's AI idles outside auto fight.
    /// </summary>
    public CSAICommand m_AICommand;

    public Animator m_Animator;
    public Animator m_AnimatorShadow;
    public CSFaceManager m_FaceManager;
    public CSCharControl m_CSCharControl;
    public CSBodyTrail m_CSBodyTrail;
    public GameObject m_FlagEffectDizzy;
    public Transform m_FlagStomachF;
    /// <summary>
    /// Indexed by effect position; GetFlag falls back to this object's own transform for a position
    /// out of range or an empty slot.
    /// </summary>
    public Transform[] m_FlagEffect = new Transform[0];

    public DIRECTION_TYPE m_ActionDirection;
    /// <summary>
    /// OnDamage cuts a hit only while this is true and the attack can be blocked.
    /// </summary>
    public bool m_IsInBlock;
    /// <summary>
    /// While true, every dodgeable hit from the opponent is avoided entirely.
    /// </summary>
    public bool m_IsInDodge;
    public bool m_IsInHit;
    public bool m_IsInSkill;
    /// <summary>
    /// Set by a successful dodge and cleared again by OnLeaveSlowMotion.
    /// </summary>
    public bool m_IsInCounterattack;
    public bool m_IsStateSync = true;
    public bool m_ThumpHit;
    /// <summary>
    /// A one-shot permit: UseTutorialCommand takes it, and init clears it.
    /// </summary>
    public bool m_TutorialCanCommand;
    /// <summary>
    /// Set to the state being entered before the old state's DoLastRun, so that last run can see
    /// which state follows it.
    /// </summary>
    public int m_NextStateIndex;

    // State ids of the attacks asked for; the first is the one running (its DoLastRun removes it).
    public List<int> m_AttackList = new List<int>();

    public event Action OnAnimationStart;
    public event Action<string> OnAnimationHit;
    public event Action<string> OnAnimationFinish;
    public event Action OnAnimationEnter;
    public event Action<string> OnAnimationEffectAudio;
    public event Action<string> OnAnimationEffectObj;
    public event Action<string> OnAnimationAttachObject;
    public event Action<string> OnAnimationDetachObject;
    public event Action<string> OnAnimationRoleAudio;
    public event Action OnAnimationForSkill;
    public event Action OnAnimationSkillBuff;

    /// <summary>
    /// One component per state id; a second component with the same StateID replaces the first.
    /// </summary>
    Dictionary<int, CSStateBaseScript> m_States;
    CSStateBaseScript m_CurrentState;
    int m_CurrentStateIndex = (int)ROLE_STATE.NONE;
    /// <summary>
    /// Runs parallel to m_AttackList: each entry is added and removed at the same index as its
    /// state id, so the two lists must always stay the same length.
    /// </summary>
    List<Hashtable> m_AttackParameter = new List<Hashtable>();
    /// <summary>
    /// At most one pending dodge; a newer request overwrites the older one, and null means none is
    /// pending.
    /// </summary>
    Hashtable m_DodgeParameter;
    /// <summary>
    /// This fighter's own landed attacks in a row; it is reset when one of its attacks fails, when
    /// it takes an unblocked hit, and by CancelCombo.
    /// </summary>
    int m_ContinuousHit;
    /// <summary>
    /// A list rather than a dictionary, so the same effect name can be held more than once until
    /// ClearAttackEffect drops them all.
    /// </summary>
    List<KeyValuePair<string, GameObject>> m_AttackEffect = new List<KeyValuePair<string, GameObject>>();
    /// <summary>
    /// At most one held object per name.
    /// </summary>
    Dictionary<string, GameObject> m_AttachObject = new Dictionary<string, GameObject>();

    /// <summary>
    /// Indexed by buff code, so its length has to cover every code of the indexing enums.
    /// </summary>
    public CSBuffState[] BuffState { get; private set; }

    public int CurrentStateIndex
    {
        get { return m_CurrentStateIndex; }
    }

    public ROLE_STATE m_RoleState
    {
        get { return (ROLE_STATE)m_CurrentStateIndex; }
    }

    public float Blood
    {
        get { return m_RoleData.Blood; }
        set { m_RoleData.Blood = value; }
    }

    public float Durable
    {
        get { return m_RoleData.Durable; }
        set { m_RoleData.Durable = value; }
    }

    // Two or more hits in a row are being counted.
    public bool ContinuousHitEnable
    {
        // For example 3 counted hits give true; 1 gives false.
        get { return m_ContinuousHit > 1; }
    }

    protected virtual void Awake()
    {
        m_Animator = gameObject.GetComponent<Animator>();
        m_AICommand = new CSAICommand();

        // One slot per buff code of the enums that index it.
        int count = 0;
        // The count is the largest value over the four enums plus one, so every code of them
        // indexes in range; if the largest were ROLE_BUFFSTATE.CantUseJab = 23, the array would
        // have 24 slots, and the unused codes in between still get a buff object.
        foreach (Type type in new Type[] { typeof(BUFF_TYPE), typeof(BUFFSTATE_STATE), typeof(ROLE_BUFFSTATE), typeof(eBuffEffect) })
        {
            foreach (object value in Enum.GetValues(type))
            {
                count = Mathf.Max(count, Convert.ToInt32(value) + 1);
            }
        }
        BuffState = new CSBuffState[count];
        for (int i = 0; i < count; i++)
        {
            BuffState[i] = new CSBuffState();
        }
    }

    protected virtual void Start()
    {
        // GetState also collects on demand, so a ChangeState that comes before Start still finds
        // the states.
        CollectStates();
    }

    // The subclass sets the fighter's values first, then calls this.
    public virtual void init()
    {
        if (m_CSCharControl == null)
        {
            // Taken from CSCharManager by role type, unless it was set already.
            m_CSCharControl = CSCharManager.instance.m_CSCharControl[(int)m_RoleType];
        }
        if (m_FaceManager == null)
        {
            m_FaceManager = m_CSCharControl.m_CSFaceManager;
        }

        m_RoleData.RoleType = m_RoleType;
        // The durability limit is made equal to the blood limit before m_RoleData.Init runs.
        m_RoleData.m_DurableLimit = m_RoleData.m_BloodLimit;
        m_RoleData.Init(m_FaceManager, m_CSCharControl);
        m_RoleData.Durable = m_RoleData.m_DurableLimit;
        if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.EliteBattle)
        {
            // An elite fighter starts at the HP (a percent of its durability) and rage carried from its last fight.
            bool player = m_RoleType == ROLE_TYPE.PLAYER;
            // For example, a limit of 1000 and EliteHP 40 give 400; in an elite fight the enemy's
            // values come from s_FightingNpcInfo, which must be set.
            m_RoleData.Durable = m_RoleData.m_DurableLimit * (player ? CSDataCenter.m_PKRoleInfo.EliteHP : CSGameManager.s_FightingNpcInfo.EliteHP) / 100f;
            m_RoleData.Rage = player ? CSDataCenter.m_PKRoleInfo.EliteRage : CSGameManager.s_FightingNpcInfo.EliteRage;
        }
        // Blood always starts full, elite fight or not; only durability and rage carry over.
        m_RoleData.Blood = m_RoleData.m_BloodLimit;
        m_RoleData.InitBattleSkill();
        // Registers this fighter's data under its role type, so a later init replaces the earlier
        // entry.
        CSGameManager.s_instance.m_RoleFightInfo[m_RoleType] = m_RoleData;

        CancelCombo();
        m_IsInBlock = false;
        m_IsInDodge = false;
        m_IsInHit = false;
        m_IsInSkill = false;
        m_IsInCounterattack = false;
        m_ThumpHit = false;
        m_TutorialCanCommand = false;
        BuffStateInit();
    }

    void Update()
    {
        if (m_CurrentState != null)
        {
            m_CurrentState.DoRun();
        }

        foreach (CSBuffState buff in BuffState)
        {
            buff.Run();
        }

        // Cooldowns tick only during the round, so a pause or an intermission holds them.
        if (CSGameManager.s_GameState == GAMESTATE.GAMEING)
        {
            foreach (CSSkillData skill in m_RoleData.m_SkillData)
            {
                // The last step can leave a timer a little below zero; from then on it is no
                // longer touched.
                if (skill.SkillUseTimer > 0)
                {
                    m_RoleData.SkillUseTimer(skill, skill.SkillUseTimer - Time.deltaTime);
                }
            }
        }

        if (m_AICommand != null)
        {
            // Runs last, so the AI's choices see the state after this frame's DoRun.
            m_AICommand.Run();
        }
    }

    #region State machine
    void CollectStates()
    {
        m_States = new Dictionary<int, CSStateBaseScript>();
        foreach (CSStateBaseScript state in gameObject.GetComponents<CSStateBaseScript>())
        {
            m_States[state.StateID] = state;
        }
    }

    CSStateBaseScript GetState(int Index)
    {
        if (m_States == null)
        {
            CollectStates();
        }
        CSStateBaseScript state;
        m_States.TryGetValue(Index, out state);
        return state;
    }

    // Attacks, dodges and blocks are commands: taken only in the round and from a state that allows them.
    // Any other state id is entered at once (an id with no CSState_* component is ignored).
    public void ChangeState(int Index, Hashtable Parameter = null)
    {
        // States are never handed a null parameter.
        if (Parameter == null)
        {
            Parameter = new Hashtable();
        }
        if (m_RoleType == ROLE_TYPE.PLAYER && Index != CSStateData.STATE.UI_READY && CSCombinationPunchNew.s_instance != null)
        {
            CSCombinationPunchNew.s_instance.Command(Index);    // the player's punches make up the combo; another state in the fight breaks it
        }

        switch (Index)
        {
            case (int)ROLE_STATE.JAB:
            case (int)ROLE_STATE.HOOK:
            case (int)ROLE_STATE.UPPER:
                // A punch needs the round to be on, no buff barring it and fewer than two attacks
                // queued; with a jab running and one hook queued, a third punch is dropped.
                if (!CanCommand() || !CanUseAttack(Index) || m_AttackList.Count >= ATTACK_LIST_MAX)
                {
                    return;
                }
                // Punches start only from idle or chain from a punch or a dodge; block, hit, dizzy
                // and skill refuse them.
                if (!IsFree(m_CurrentStateIndex) || m_CurrentStateIndex == (int)ROLE_STATE.BLOCK)
                {
                    return;
                }
                // In the tutorial the player's jab is free, but a hook or uppercut spends the
                // permit.
                if (Index != (int)ROLE_STATE.JAB && !UseTutorialCommand())
                {
                    return;
                }
                m_AttackList.Add(Index);
                m_AttackParameter.Add(Parameter);
                // From idle the new attack starts at once; during an attack it waits in the list
                // behind the running one.
                if (m_CurrentStateIndex == (int)ROLE_STATE.IDLE)
                {
                    CheckRunAttackList();
                }
                return;

            case (int)ROLE_STATE.DODGE:
                if (!CanCommand())
                {
                    return;
                }
                // A dodge runs at once from idle, is kept from a punch or a dodge, and is dropped
                // from block or any other state.
                if (m_CurrentStateIndex == (int)ROLE_STATE.IDLE)
                {
                    RunState(Index, Parameter);
                }
                else if (IsFree(m_CurrentStateIndex) && m_CurrentStateIndex != (int)ROLE_STATE.BLOCK)
                {
                    m_DodgeParameter = Parameter;
                }
                return;

            case (int)ROLE_STATE.BLOCK:
                // A block starts only from idle during the round; from anywhere else it is
                // dropped.
                if (CanCommand() && m_CurrentStateIndex == (int)ROLE_STATE.IDLE)
                {
                    RunState(Index, Parameter);
                }
                return;

            // Apart from the tutorial permit, a skill is not checked here: the caller checks
            // CheckCanUseSkill first.
            case (int)ROLE_STATE.SKILL:
                if (!UseTutorialCommand())
                {
                    return;
                }
                break;
        }

        // Hit, dizzy, KO, win and every other state id are entered at once, even outside the
        // round.
        RunState(Index, Parameter);
    }

    void RunState(int Index, Hashtable Parameter)
    {
        CSStateBaseScript next = GetState(Index);
        // An id with no state component leaves everything unchanged, m_NextStateIndex included.
        if (next == null)
        {
            return;
        }

        // The order matters: the next id is set first, then the old state ends, then the new state
        // becomes current and starts.
        m_NextStateIndex = Index;
        if (m_CurrentState != null)
        {
            m_CurrentState.DoLastRun();
        }
        m_CurrentState = next;
        m_CurrentStateIndex = Index;
        next.DoFirstRun(Parameter);
    }

    bool CanCommand()
    {
        return CSGameManager.s_GameState == GAMESTATE.GAMEING;
    }

    // States a fighter can act from.
    static bool IsFree(int Index)
    {
        // Hit, dizzy, skill, KO and the scene states are not free.
        switch (Index)
        {
            case (int)ROLE_STATE.IDLE:
            case (int)ROLE_STATE.JAB:
            case (int)ROLE_STATE.HOOK:
            case (int)ROLE_STATE.UPPER:
            case (int)ROLE_STATE.BLOCK:
            case (int)ROLE_STATE.DODGE:
                return true;
        }
        return false;
    }

    bool CanUseAttack(int Index)
    {
        switch (Index)
        {
            case (int)ROLE_STATE.JAB:
                return !BuffState[(int)ROLE_BUFFSTATE.CantUseJab].m_IsUse;
            case (int)ROLE_STATE.HOOK:
                return !BuffState[(int)ROLE_BUFFSTATE.CantUseHook].m_IsUse;
            case (int)ROLE_STATE.UPPER:
                return !BuffState[(int)ROLE_BUFFSTATE.CantUseUpper].m_IsUse;
        }
        return true;
    }

    // In the tutorial the player's hook, uppercut and skill wait for the step before: one each, until the state's end gives it back.
    bool UseTutorialCommand()
    {
        if (m_RoleType != ROLE_TYPE.PLAYER || !CSTutorialManager.Instance.IsInTutorial())
        {
            return true;
        }
        if (!m_TutorialCanCommand)
        {
            return false;
        }
        // The permit is spent, so the next hook, uppercut or skill waits for a new one.
        m_TutorialCanCommand = false;
        return true;
    }

    public void CheckRunAttackList()
    {
        if (m_AttackList.Count == 0)
        {
            return;
        }
        // A punch barred by a buff since it was queued is dropped without running; only one is
        // dropped per call, so the next queued punch waits for the next call.
        if (!CanUseAttack(m_AttackList[0]))
        {
            m_AttackList.RemoveAt(0);
            m_AttackParameter.RemoveAt(0);
            return;
        }
        RunState(m_AttackList[0], m_AttackParameter[0]);
    }

    public void RemoveAttackList(int Index)
    {
        // Only the first entry with that state id is removed, together with its parameter.
        int at = m_AttackList.IndexOf(Index);
        if (at >= 0)
        {
            m_AttackList.RemoveAt(at);
            m_AttackParameter.RemoveAt(at);
        }
    }

    // A dodge asked for during an attack or a dodge runs when the fighter is back in idle.
    public void CheckRunDodgeAndDodge()
    {
        if (m_DodgeParameter == null)
        {
            return;
        }
        Hashtable parameter = m_DodgeParameter;
        // Taken and cleared before running, so the pending dodge runs only once.
        m_DodgeParameter = null;
        RunState((int)ROLE_STATE.DODGE, parameter);
    }

    public void ClearDodgeAndDodge()
    {
        m_DodgeParameter = null;
    }

    public void CancelCombo()
    {
        m_AttackList.Clear();
        m_AttackParameter.Clear();
        m_DodgeParameter = null;
        m_ContinuousHit = 0;
        if (m_AICommand != null)
        {
            m_AICommand.ClearCombination();
        }
    }

    public bool CheckCanUseSkill()
    {
        // No skill outside the round, while either fighter is in a skill, or from a state that is
        // not free.
        if (CSGameManager.s_GameState != GAMESTATE.GAMEING || m_IsInSkill)
        {
            return false;
        }
        if (m_OpponentRole != null && m_OpponentRole.m_IsInSkill)
        {
            return false;
        }
        return IsFree(m_CurrentStateIndex);
    }
    #endregion

    #region Animation events (called by the animator's clips)
    /// <summary>
    /// Each event raiser does nothing when no one is subscribed.
    /// </summary>
    public void OnStart()
    {
        if (OnAnimationStart != null)
        {
            OnAnimationStart();
        }
    }

    public void OnHit(string _EffectObj)
    {
        if (OnAnimationHit != null)
        {
            OnAnimationHit(_EffectObj);
        }
    }

    public void OnFinish(string _State)
    {
        if (OnAnimationFinish != null)
        {
            OnAnimationFinish(_State);
        }
    }

    public void OnEnter()
    {
        if (OnAnimationEnter != null)
        {
            OnAnimationEnter();
        }
    }

    public void OnEffectObj(string _EffectObj)
    {
        if (OnAnimationEffectObj != null)
        {
            OnAnimationEffectObj(_EffectObj);
        }
    }

    public void OnEffectAudio(string _EffectAudio)
    {
        if (OnAnimationEffectAudio != null)
        {
            OnAnimationEffectAudio(_EffectAudio);
        }
    }

    public void OnRoleAudio(string _RoleAudio)
    {
        if (OnAnimationRoleAudio != null)
        {
            OnAnimationRoleAudio(_RoleAudio);
        }
    }

    public void OnAttachObject(string _Object)
    {
        if (OnAnimationAttachObject != null)
        {
            OnAnimationAttachObject(_Object);
        }
    }

    public void OnDetachObject(string _Object)
    {
        if (OnAnimationDetachObject != null)
        {
            OnAnimationDetachObject(_Object);
        }
    }

    public void OnForSkill()
    {
        if (OnAnimationForSkill != null)
        {
            OnAnimationForSkill();
        }
    }

    public void OnSkillBuff()
    {
        if (OnAnimationSkillBuff != null)
        {
            OnAnimationSkillBuff();
        }
    }
    #endregion

    #region Damage
    // No hit lands while entering, resting, down or after the result.
    bool CanBeHit()
    {
        // These states return the result without any damage.
        switch (m_CurrentStateIndex)
        {
            case (int)ROLE_STATE.NONE:
            case (int)ROLE_STATE.ENTER_SCENE:
            case (int)ROLE_STATE.INTERMISSION:
            case (int)ROLE_STATE.KOLOSE:
            case (int)ROLE_STATE.KOWIN:
            case (int)ROLE_STATE.WIN:
            case (int)ROLE_STATE.LOSE:
                return false;
        }
        return true;
    }

    // A hit from the opponent (or from this fighter's own skill): dodged, blocked or taken.
    public virtual CSAttackResult OnDamage(CSDamageValue DamageValue)
    {
        // The result starts from its init defaults and copies the effect data; only an unblocked
        // hit that lands sets SUCC.
        CSAttackResult result = new CSAttackResult();
        result.init();
        result.m_EffectName = DamageValue.m_EffectName;
        result.m_EffectPosition = DamageValue.m_EffectPosition;
        result.m_EffectAudio_Normal = DamageValue.m_EffectAudio_Normal;
        result.m_EffectAudio_Crit = DamageValue.m_EffectAudio_Crit;
        result.m_EffectAudio_Skill = DamageValue.m_EffectAudio_Skill;
        result.m_ThumpHit = DamageValue.m_ThumpHit;
        result.m_BeAtkType = m_RoleType;
        result.m_ClearAtkTrail = DamageValue.m_ClearAtkTrail;
        result.m_AtkDirection = DamageValue.m_AtkDirection;

        if (!CanBeHit())
        {
            return result;
        }

        // A skill says itself whether it can be dodged or blocked; punches always can.
        CSRoleStateManager attacker = DamageValue.m_AttackerType == m_RoleType ? this : m_OpponentRole;
        bool skill = DamageValue.m_State == ROLE_STATE.SKILL;
        CSStateBaseScript attackState = attacker.m_CurrentState;
        // A skill whose attacker has no current state can be neither dodged nor blocked.
        bool canDodge = !skill || (attackState != null && attackState.m_CanDodge);
        bool canBlock = !skill || (attackState != null && attackState.m_CanDefense);

        // The fighter's own skill is never dodged; the player also dodges a dodgeable skill while
        // CSGameManager.s_IsInSkillOfDodge is set. A dodge takes no damage and returns at once.
        if (attacker != this && canDodge && (m_IsInDodge || (skill && m_RoleType == ROLE_TYPE.PLAYER && CSGameManager.s_IsInSkillOfDodge)))
        {
            m_RoleData.IndexDodgeSuccess++;
            m_IsInCounterattack = true;
            if (CSCameraState.s_instance != null)
            {
                CSCameraState.s_instance.OnSlowMotion();
            }
            return result;
        }
        // While InvincibleJab is active, a jab has no effect at all.
        if (DamageValue.m_State == ROLE_STATE.JAB && BuffState[(int)ROLE_BUFFSTATE.InvincibleJab].m_IsUse)
        {
            return result;
        }

        float blood = DamageValue.m_BloodTotal;
        float durable = DamageValue.m_Durable;
        // The damage is zeroed, but the hit still goes through the block, KO and state checks
        // below.
        if (DamageValue.m_SkillBuffDamageInvalid)
        {
            blood = 0;
            durable = 0;
        }
        if (skill)
        {
            // For example, m_DeduceSkillDamage 30 gives a factor of 0.7; values over 100 clamp to
            // 0.
            float deduce = Mathf.Clamp01(1f - m_CSCharControl.m_RoleInfoAddition.m_DeduceSkillDamage * 0.01f);
            blood *= deduce;
            durable *= deduce;
        }
        // Applied after the skill cut; an addition of 0.5 makes 70 blood into 105.
        blood *= 1f + m_RoleData.m_WeaknessDamageAddition;

        bool blocked = m_IsInBlock && canBlock;
        // A blocked hit of 100 blood costs 20 blood and no durability.
        if (blocked)
        {
            m_RoleData.IndexDefenseSuccess++;
            blood *= BLOCK_DAMAGE_RATE;
            durable = 0;
            m_Animator.SetBool("BlockShackTrigger", true);
        }
        else
        {
            result.m_ResultAttack = RESULT_ATTACK.SUCC;
            m_ContinuousHit = 0;
        }

        m_RoleData.Durable -= durable;
        m_RoleData.Blood -= blood;
        // BloodAdd sums all the blood taken; BloodMax below keeps the largest single hit.
        m_RoleData.BloodAdd += blood;
        // The hit that takes the blood under the break share (m_BrokenMoldeHP) breaks the clothes: the attacker's break show.
        float breakBlood = m_RoleData.m_BloodLimit * CSDataCenter.s_instance.m_BrokenMoldeHP;
        // Only the hit that crosses the line breaks the clothes: with a limit of 1000 and a share
        // of 0.3, a hit taking blood from 350 to 250 crosses 300.
        if (CSExploderAllObjects.s_instance != null && m_RoleData.Blood < breakBlood && m_RoleData.Blood + blood >= breakBlood)
        {
            CSExploderAllObjects.s_instance.ExplodeObject(attacker.m_RoleType);
        }
        if (blood > m_RoleData.BloodMax)
        {
            m_RoleData.BloodMax = blood;
        }

        // Not kept, so the next ClearAttackEffect removes it.
        AttachAttackEffect(result.m_EffectPosition, result.m_EffectName, false, false, false);
        if (m_RoleType == ROLE_TYPE.ENEMY && CSInterfaceGame.s_Text != null)
        {
            // Only the enemy's damage is shown, cut down to a whole number.
            CSInterfaceGame.s_Text.PlayDamage((int)blood, blocked, false);
        }

        if (m_RoleData.Blood <= 0)
        {
            // Down: the third time (Skill_KOCount) ends the fight at once.
            result.m_LastAttack = true;
            m_RoleData.IndexTKO++;
            m_RoleData.IndexTKOTotal++;
            Hashtable parameter = CSGlobalScript.s_KOLoseParameter(DamageValue.m_State, DamageValue.m_ActionIndex);
            // This comes before the block and own-skill return, so those can knock a fighter down
            // too; with Skill_KOCount 3, the first two downs are KOLOSE and the third is LOSE,
            // with the opponent's WIN.
            if (m_RoleData.IndexTKO >= m_RoleData.Skill_KOCount)
            {
                ChangeState((int)ROLE_STATE.LOSE, parameter);
                m_OpponentRole.ChangeState((int)ROLE_STATE.WIN);
            }
            else
            {
                ChangeState((int)ROLE_STATE.KOLOSE, parameter);
            }
            return result;
        }
        // A blocked hit, the fighter's own skill and a hit while dizzy change no state.
        if (blocked || attacker == this || m_CurrentStateIndex == (int)ROLE_STATE.DIZZY)
        {
            return result;
        }

        // Rage and dizziness rise only from an unblocked opponent hit, which also adds the
        // attacker's Skill_AddOpponentDizzy.
        m_RoleData.Rage += DamageValue.m_Rage_Normal;
        m_RoleData.Dizzy += DamageValue.m_Dizzy + attacker.m_RoleData.Skill_AddOpponentDizzy;
        // Reaching the limit makes the fighter dizzy; anything under it gives a hit reaction.
        if (m_RoleData.Dizzy >= m_RoleData.m_DizzyLimit)
        {
            ChangeState((int)ROLE_STATE.DIZZY, CSGlobalScript.s_DizzyParameter(DamageValue.m_HitDirection, DamageValue.m_DizzyTime));
        }
        else
        {
            ChangeState((int)ROLE_STATE.HIT, CSGlobalScript.s_HitParameter(DamageValue.m_HitDirection, DamageValue.m_State));
        }
        return result;
    }

    // What became of this fighter's own attack.
    public void OnDamageResult(CSAttackResult AttackResult)
    {
        if (AttackResult.m_ResultAttack == RESULT_ATTACK.SUCC)
        {
            m_RoleData.IndexAttackTotalSuccess++;
            // Counted by the state that is running when the result comes in.
            switch (m_CurrentStateIndex)
            {
                case (int)ROLE_STATE.JAB:
                    m_RoleData.IndexAttackJabSuccess++;
                    break;
                case (int)ROLE_STATE.HOOK:
                    m_RoleData.IndexAttackHookSuccess++;
                    break;
                case (int)ROLE_STATE.UPPER:
                    m_RoleData.IndexAttackUpperSuccess++;
                    break;
                case (int)ROLE_STATE.SKILL:
                    m_RoleData.IndexAttackSkillSuccess++;
                    break;
            }
            m_ThumpHit = AttackResult.m_ThumpHit;
            m_ContinuousHit++;
            // The player's chain is shown from the second hit on.
            if (m_RoleType == ROLE_TYPE.PLAYER && m_ContinuousHit > 1 && CSInterfaceGame.s_Text != null)
            {
                CSInterfaceGame.s_Text.PlayHit(m_ContinuousHit);
            }
        }
        else
        {
            m_ContinuousHit = 0;
        }

        if (AttackResult.m_ClearAtkTrail)
        {
            ClearAttackEffect();
        }
    }

    public void OnLeaveSlowMotion()
    {
        m_IsInCounterattack = false;
        // The time scale goes back to normal speed.
        CSSceneManager.s_instance.TimeScaleController(1);
    }
    #endregion

    #region Effects
    // An effect of CSLoadEffectObj at a flag of this fighter (or of the opponent, or at the camera).
    public void AttachAttackEffect(int Position, string EffectName, bool OnOpponent, bool Keep, bool Screen)
    {
        if (CSLoadEffectObj.s_instance == null || string.IsNullOrEmpty(EffectName))
        {
            return;
        }
        GameObject effect = CSLoadEffectObj.s_instance.GetEffect(EffectName);
        if (effect == null)
        {
            return;
        }

        // Screen wins whenever there is a main camera; otherwise the effect goes to the position
        // flag of this fighter or of the opponent.
        Transform flag = Screen && Camera.main != null ? Camera.main.transform : (OnOpponent ? m_OpponentRole : this).GetFlag(Position);
        effect.transform.parent = flag;
        effect.transform.localPosition = Vector3.zero;
        // Kept effects are not tracked, so ClearAttackEffect leaves them in place.
        if (!Keep)
        {
            m_AttackEffect.Add(new KeyValuePair<string, GameObject>(EffectName, effect));
        }
    }

    public void ClearAttackEffect()
    {
        foreach (KeyValuePair<string, GameObject> effect in m_AttackEffect)
        {
            DropEffect(effect.Key, effect.Value);
        }
        m_AttackEffect.Clear();
    }

    // An object held during a skill (a blood pack): shown at the flag, then taken away.
    public void AttackAndDetackObject(bool Attach, int Position, string Name)
    {
        GameObject held;
        // An object already held under the name is dropped first, so an attach replaces it and a
        // detach removes it.
        if (m_AttachObject.TryGetValue(Name, out held))
        {
            DropEffect(Name, held);
            m_AttachObject.Remove(Name);
        }
        if (!Attach || CSLoadEffectObj.s_instance == null)
        {
            return;
        }
        held = CSLoadEffectObj.s_instance.GetEffect(Name);
        if (held != null)
        {
            held.transform.parent = GetFlag(Position);
            held.transform.localPosition = Vector3.zero;
            m_AttachObject[Name] = held;
        }
    }

    Transform GetFlag(int Position)
    {
        if (Position >= 0 && Position < m_FlagEffect.Length && m_FlagEffect[Position] != null)
        {
            return m_FlagEffect[Position];
        }
        return transform;
    }

    // A shared effect of CSLoadEffectObj is hidden for reuse, a clone destroyed.
    static void DropEffect(string Name, GameObject Effect)
    {
        if (Effect == null)
        {
            return;
        }
        CSLoadEffectObj.CSEffectObject shared;
        // Only the pool's own shared instance is kept for reuse; any other object under that name
        // is destroyed.
        if (CSLoadEffectObj.s_instance != null && CSLoadEffectObj.s_instance.m_effect.TryGetValue(Name, out shared) && shared.m_Effect == Effect)
        {
            Effect.SetActive(false);
        }
        else
        {
            Destroy(Effect);
        }
    }
    #endregion

    #region Buffs and game events
    public void BuffStateInit()
    {
        for (int i = 0; i < BuffState.Length; i++)
        {
            // Each slot learns its owner's role type and its own code.
            BuffState[i].init(m_RoleType, i);
        }
    }

    // The rest between rounds is over: the intermission state lets its animation end.
    public void OnGameInterMissionEndEvent()
    {
        if (m_CurrentState != null)
        {
            m_CurrentState.m_InInterMission = false;
        }
    }

    // Leaving the fight: no state runs any more and nothing stays subscribed.
    public void OnGameLeaveEvent()
    {
        CancelCombo();
        ClearAttackEffect();
        // The current state is dropped without its DoLastRun.
        m_CurrentState = null;
        m_CurrentStateIndex = (int)ROLE_STATE.NONE;
        // Every subscriber is dropped, so the states of the next fight must subscribe again.
        OnAnimationStart = null;
        OnAnimationHit = null;
        OnAnimationFinish = null;
        OnAnimationEnter = null;
        OnAnimationEffectAudio = null;
        OnAnimationEffectObj = null;
        OnAnimationAttachObject = null;
        OnAnimationDetachObject = null;
        OnAnimationRoleAudio = null;
        OnAnimationForSkill = null;
        OnAnimationSkillBuff = null;
        m_IsInBlock = false;
        m_IsInDodge = false;
        m_IsInHit = false;
        m_IsInSkill = false;
        m_IsInCounterattack = false;
        m_ThumpHit = false;
        if (m_AICommand != null)
        {
            // The AI then resets its timers at its first run in the next round.
            m_AICommand.m_First = false;
        }
    }
    #endregion
}
