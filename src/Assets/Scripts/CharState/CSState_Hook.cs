/*
 * Runs a hook punch. Entry sets the animator speed from the role's hook speed stat and picks a
 * side; each frame that base speed may be scaled. The animation's hit event fills a CSDamageValue,
 * passes it to the opponent's OnDamage and feeds the returned CSAttackResult back to this role.
 * The damage and result objects are created once in Awake and re-initialised on each entry. On
 * finish the role goes to idle, first advancing the tutorial for a player whose
 * m_TutorialCanCommand is false.
 */
using UnityEngine;
using System.Collections;

public class CSState_Hook: CSStateBaseScript
{
    public const ROLE_STATE m_State = ROLE_STATE.HOOK;

    /// <summary>
    /// Reused for every hook; init in DoFirstRun prepares it before each punch.
    /// </summary>
    private CSDamageValue      DamageValue;
    private CSAttackResult     AttackResult;
    private float              m_AnimatorSpeed;

    protected override void Awake()
    {
        base.Awake();
        m_StateID       = 3;
        m_AnimatorTag   = "Hook";
        
        DamageValue        = new CSDamageValue();
        AttackResult       = new CSAttackResult();
    }
    public override void DoFirstRun(Hashtable Parameter = null)
    {
        base.DoFirstRun(Parameter);
        m_Animator.speed = m_Role.m_RoleData.m_Speed_Hook;
        // Kept so DoRun scales the base stat speed, not a speed already scaled on an earlier
        // frame, which would compound each frame.
        m_AnimatorSpeed = m_Animator.speed;

        if (Parameter.ContainsKey("Direction"))
        {
            m_Role.m_ActionDirection = (DIRECTION_TYPE)Parameter["Direction"];
            if (m_Role.m_ActionDirection == DIRECTION_TYPE.RIGHT)
                m_Animator.SetInteger("Hook", 1);
            else if (m_Role.m_ActionDirection == DIRECTION_TYPE.LEFT)
                m_Animator.SetInteger("Hook", 2);
        }

        DamageValue.init();
        AttackResult.init();
    }
    public override void DoRun()
    {
		if (m_Animator.GetCurrentAnimatorStateInfo (0).IsTag (m_AnimatorTag)) {
            // While a combination punch is in use the hook plays at speed 1, whatever its stat.
            if (CSCombinationPunchNew.s_instance != null && CSCombinationPunchNew.s_instance.IsUsing) {
                m_Animator.speed = 1.0f;
            } else if (m_Role.m_ThumpHit) {
                // Example: a hook speed of 1.2 with Thump at 0.5 plays at 0.6.
                m_Animator.speed = m_AnimatorSpeed * m_Animator.GetFloat ("Thump");
            } else {
                m_Animator.speed = m_AnimatorSpeed;
            }
		} 
    }
    public override void DoLastRun()
    {
        base.DoLastRun();
        m_Animator.speed = 1.0f;
        m_Animator.SetInteger("Hook", 0);
        if (m_Role.m_IsInCounterattack)
        {
            m_Role.OnLeaveSlowMotion();
        }
        // Passes this state's id (3) to the role's attack-list removal on exit.
        m_Role.RemoveAttackList(m_StateID);
        m_Animator.SetBool("DodgeToATK", false);
    }
    public override void AnimationStart()
    {
        base.AnimationStart();
    }
    public override void AnimationHit(string _EffectObj)
    {
        base.AnimationHit(_EffectObj);
        m_Role.m_RoleData.IndexAttackHook++;
        ParseEventHit(_EffectObj, DamageValue);

        // Order matters. The defense value feeds the effect choice, and m_Durable is half the
        // blood damage taken before CalculateRay adds its bonus, so the bonus does not raise
        // durability damage. Example: 40 blood gives 20 durability, then a ray of 5 makes blood
        // 45.
        DamageValue.m_OpponentDefense       = CalculateOpponentDefense (CSDatabase.FISTTYPE.HOOK);
        DamageValue.m_EffectName            = EffectDefense (CSDatabase.FISTTYPE.HOOK, DamageValue.m_EffectName, DamageValue.m_OpponentDefense);
        DamageValue.m_BloodTotal            = CalculateDamageBlood (CSDatabase.FISTTYPE.HOOK, m_Role.m_RoleData.m_ATK_Hook);
        DamageValue.m_Durable               = DamageValue.m_BloodTotal * 0.5f;
        DamageValue.m_BloodTotal            += CalculateRay (DamageValue, m_Role.m_OpponentRole.m_RoleData.m_BloodLimit);
        // Hook-specific values: dizziness 5 against the jab's 2, and rage 3 normal or 10 critical
        // against the jab's 2 and 8.
        DamageValue.m_Dizzy                 = 5.0f;
        DamageValue.m_DizzyTime             = m_Role.m_RoleData.BaseDizzyTimer;
        DamageValue.m_Rage_Normal           = 3.0f;
        DamageValue.m_Rage_Crit             = 10.0f;
        DamageValue.m_State                 = ROLE_STATE.HOOK;
        DamageValue.m_EffectAudio_Normal    = FIGHTAUDIO.Punch_HookHit;
        DamageValue.m_EffectAudio_Crit      = FIGHTAUDIO.Punch_HookHitO;
        // Reports which side was thrown: 1 right, 2 left, as set on entry.
        DamageValue.m_ActionIndex           = m_Animator.GetInteger("Hook");
        DamageValue.m_AttackerType          = m_Role.m_RoleType;

        AttackResult = m_Role.m_OpponentRole.OnDamage(DamageValue);
        m_Role.OnDamageResult(AttackResult);
        // The attacker gains twice Rage_Add per hook; with Rage_Add 10 that is 20, against 2 for a
        // jab.
        m_Role.m_RoleData.Rage += m_Role.m_RoleData.Rage_Add * 2.0f;
        m_Role.m_FaceManager.Change();
    }
    public override void AnimationFinish(string _State)
    {
        base.AnimationFinish(_State);
        // Setting m_TutorialCanCommand true makes later hooks skip this branch while it stays
        // true.
        if(CSTutorialManager.Instance.IsInTutorial() && !m_Role.m_TutorialCanCommand && m_Role.m_RoleType == ROLE_TYPE.PLAYER)
        {
            CSTutorialManager.Instance.DoTutorial();
            m_Role.m_TutorialCanCommand = true;
        }
        m_Role.ChangeState((int)ROLE_STATE.IDLE);
    }
    public override void AnimationEnter()
    {
        base.AnimationEnter();
    }
    public override void AnimationEffectAudio(string _EffectAudio)
    {
        base.AnimationEffectAudio(_EffectAudio);
        // Plays sound index 1 for the hook, where the jab plays 0.
        CSAudioManager.m_AudioManager.PlaySound(true, 1, false);
    }
    public override void AnimationEffectObj(string _EffectObj)
    {
        base.AnimationEffectObj(_EffectObj);
    }
}
