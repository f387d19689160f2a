/*
 * Runs a jab punch with the same shape as the hook state. Entry sets the animator speed from the
 * jab speed stat and a side from Direction. The animation hit event fills a reused CSDamageValue,
 * sends it to the opponent's OnDamage and applies the result back to this role. The jab deals less
 * dizziness and rage than the hook and keeps a larger share of its damage as durability damage.
 * Its speed stays fixed for the whole animation. Exit resets speed and flags and leaves any
 * counterattack slow motion.
 */
using UnityEngine;
using System.Collections;

public class CSState_Jab: CSStateBaseScript
{
    public const ROLE_STATE     m_State = ROLE_STATE.JAB;
    
    private CSDamageValue      DamageValue;
    private CSAttackResult     AttackResult;
    
    protected override void Awake()
    {
        base.Awake();
        m_StateID       = 2;
        m_AnimatorTag   = "Jab";
        
        DamageValue        = new CSDamageValue();
        AttackResult       = new CSAttackResult();
    }
    public override void DoFirstRun(Hashtable Parameter = null)
    {
        base.DoFirstRun(Parameter);
        m_Animator.speed = m_Role.m_RoleData.m_Speed_Jab;
        // Without Direction the Jab integer keeps its value, which DoLastRun leaves at 0, so such
        // an entry plays with 0.
        if (Parameter.ContainsKey("Direction"))
        {
            m_Role.m_ActionDirection = (DIRECTION_TYPE)Parameter["Direction"];
            if (m_Role.m_ActionDirection == DIRECTION_TYPE.RIGHT)
                m_Animator.SetInteger("Jab", 1);
            else if (m_Role.m_ActionDirection == DIRECTION_TYPE.LEFT)
                m_Animator.SetInteger("Jab", 2);
        }

        DamageValue.init();
        AttackResult.init();
    }
    /// <summary>
    /// Unlike the hook, no per-frame speed change, so thump and combination-punch states do not
    /// alter the jab.
    /// </summary>
    public override void DoRun()
    {
    }
    public override void DoLastRun()
    {
        base.DoLastRun();
        m_Animator.speed = 1.0f;
        m_Animator.SetInteger("Jab", 0);
        // Passes this state's id (2) to the role's attack-list removal on exit.
        m_Role.RemoveAttackList(m_StateID);
        m_Animator.SetBool("DodgeToATK", false);

        // Counterattack slow motion ends when the jab exits, whether or not it landed.
        if (m_Role.m_IsInCounterattack)
        {
            m_Role.OnLeaveSlowMotion();
        }
    }
    public override void AnimationStart()
    {
        base.AnimationStart();
    }

    public override void AnimationHit (string _EffectObj)
    {
        base.AnimationHit(_EffectObj);

        m_Role.m_RoleData.IndexAttackJab++;

        ParseEventHit(_EffectObj, DamageValue);

        DamageValue.m_OpponentDefense    = CalculateOpponentDefense (CSDatabase.FISTTYPE.JAB);
        DamageValue.m_EffectName         = EffectDefense (CSDatabase.FISTTYPE.JAB, DamageValue.m_EffectName, DamageValue.m_OpponentDefense);
        DamageValue.m_BloodTotal         = CalculateDamageBlood (CSDatabase.FISTTYPE.JAB, m_Role.m_RoleData.m_ATK_Jab);
        // Durability damage is three quarters of the blood damage, taken before the ray bonus.
        // Example: 20 blood gives 15 durability, then a ray of 4 makes blood 24.
        DamageValue.m_Durable            = DamageValue.m_BloodTotal * 0.75f;
        DamageValue.m_BloodTotal         += CalculateRay (DamageValue, m_Role.m_OpponentRole.m_RoleData.m_BloodLimit);
        DamageValue.m_Dizzy              = 2.0f;
        DamageValue.m_DizzyTime          = m_Role.m_RoleData.BaseDizzyTimer;
        DamageValue.m_Rage_Normal        = 2.0f;
        DamageValue.m_Rage_Crit          = 8.0f;
        DamageValue.m_State              = ROLE_STATE.JAB;
        DamageValue.m_EffectAudio_Normal = FIGHTAUDIO.Punch_JabHit;
        DamageValue.m_EffectAudio_Crit   = FIGHTAUDIO.Punch_JabHitO;
        DamageValue.m_ActionIndex        = m_Animator.GetInteger("Jab");
        DamageValue.m_AttackerType       = m_Role.m_RoleType;

        AttackResult = m_Role.m_OpponentRole.OnDamage(DamageValue);

        m_Role.OnDamageResult(AttackResult);

        // Adds a fifth of Rage_Add; with Rage_Add 10 a jab gives 2 rage and a hook 20.
        m_Role.m_RoleData.Rage += m_Role.m_RoleData.Rage_Add * 0.2f;

        m_Role.m_FaceManager.Change();
    }
    public override void AnimationFinish(string _State)
    {
        base.AnimationFinish(_State);
        // Unlike the hook, this checks the current tutorial type instead of m_TutorialCanCommand,
        // so each jab that finishes during the BattleButton step calls DoTutorial.
        if(CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BattleButton)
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
        // Plays sound index 0 on the jab's audio event.
        CSAudioManager.m_AudioManager.PlaySound(true, 0, false);
    }
    public override void AnimationEffectObj(string _EffectObj)
    {
        base.AnimationEffectObj(_EffectObj);
    }
}
