/*
 * Runs an uppercut for a role. Entering sets the animator speed from the role's uppercut speed and
 * picks the right or left uppercut from the Direction parameter. DoRun keeps adjusting speed for
 * combo use or thump hits. On the hit event it builds the damage value, sends it to the opponent,
 * passes the result back to the role and adds rage. The finish event returns the role to idle, and
 * DoLastRun resets speed, the Upper integer and the attack list entry.
 */
using UnityEngine;
using System.Collections;

public class CSState_Upper : CSStateBaseScript 
{
    public const ROLE_STATE m_State = ROLE_STATE.UPPER;

    CSDamageValue DamageValue;
    CSAttackResult AttackResult;
    float m_AnimatorSpeed;

    //初始
    protected override void Awake()
    {
        base.Awake();
        m_StateID = (int)ROLE_STATE.UPPER;
        m_AnimatorTag = "Upper";
        DamageValue = new CSDamageValue();
        AttackResult = new CSAttackResult();
    }

    //每次進入此state時都會呼叫，用來初始該State的參數
    public override void DoFirstRun(Hashtable Parameter = null)
    {
        base.DoFirstRun(Parameter);

        // The speed is saved after setting so DoRun can scale from it later.
        m_Animator.speed = m_Role.m_RoleData.m_Speed_Uppercut;
        m_AnimatorSpeed = m_Animator.speed;
        if (Parameter.ContainsKey("Direction"))
        {
            // 重點, 設定方向給animator來決定撥那個動作。
            m_Role.m_ActionDirection = (DIRECTION_TYPE)Parameter["Direction"];
            // Upper 1 is the right uppercut and 2 the left; any other direction, or no Direction
            // key, leaves the integer as it was.
            if (m_Role.m_ActionDirection == DIRECTION_TYPE.RIGHT)
            {
                m_Animator.SetInteger("Upper", 1);
            }
            else if (m_Role.m_ActionDirection == DIRECTION_TYPE.LEFT)
            {
                m_Animator.SetInteger("Upper", 2);
            }
        }

        DamageValue.init();
        AttackResult.init();
    }

    public override void DoRun()
    {
        if (m_Animator.GetCurrentAnimatorStateInfo(0).IsTag(m_AnimatorTag))
        {
            // Speed changes apply only while the current state is tagged Upper. An active combo
            // forces 1.0, which takes priority over a thump hit.
            if (CSCombinationPunchNew.s_instance != null && CSCombinationPunchNew.s_instance.IsUsing == true)
            {
                m_Animator.speed = 1.0f;
            }
            else if (m_Role.m_ThumpHit)
            {
                // While the thump flag is set, speed is the base speed times the Thump float.
                // Unlike the skill state, this does not clamp the value or clear the flag.
                m_Animator.speed = m_AnimatorSpeed * m_Animator.GetFloat("Thump");
            }
            else
            {
                m_Animator.speed = m_AnimatorSpeed;
            }
        }
    }

    //轉換動畫結束，離開此State時呼叫
    public override void DoLastRun()
    {
        base.DoLastRun();

        m_Animator.speed = 1.0f;
        m_Animator.SetInteger("Upper", 0);

        if (m_Role.m_IsInCounterattack == true)
        {
            m_Role.OnLeaveSlowMotion();
        }

        // The uppercut's entry is removed from the role's attack list on every exit, whether or
        // not it hit.
        m_Role.RemoveAttackList(m_StateID);
        m_Animator.SetBool("DodgeToATK", false);
    }

    //事件
    public override void AnimationStart()
    {
        base.AnimationStart();
    }

    public override void AnimationHit(string _EffectObj)
    {
        base.AnimationHit(_EffectObj);

        //本局使用次數
        m_Role.m_RoleData.IndexAttackUpper++;

        ParseEventHit(_EffectObj, DamageValue);
        DamageValue.m_OpponentDefense = CalculateOpponentDefense(CSDatabase.FISTTYPE.UPPER);
        DamageValue.m_EffectName = EffectDefense(CSDatabase.FISTTYPE.UPPER, DamageValue.m_EffectName, DamageValue.m_OpponentDefense);
        DamageValue.m_BloodTotal = CalculateDamageBlood(CSDatabase.FISTTYPE.UPPER, m_Role.m_RoleData.m_ATK_Uppercut);
        // Durability is a quarter of the blood damage, taken before CalculateRay adds to blood, so
        // the ray bonus does not raise durability; 40 blood gives 10 durable.
        DamageValue.m_Durable = DamageValue.m_BloodTotal * 0.25f;
        DamageValue.m_BloodTotal += CalculateRay(DamageValue, m_Role.m_OpponentRole.m_RoleData.m_BloodLimit);
        DamageValue.m_Dizzy = 15.0f;
        DamageValue.m_DizzyTime = m_Role.m_RoleData.BaseDizzyTimer;
        DamageValue.m_Rage_Normal = 5.0f;
        DamageValue.m_Rage_Crit = 15.0f;
        DamageValue.m_State = ROLE_STATE.UPPER;
        DamageValue.m_EffectAudio_Normal = FIGHTAUDIO.Punch_UpperHit;
        DamageValue.m_EffectAudio_Crit = FIGHTAUDIO.Punch_UpperHitO;
        DamageValue.m_ActionIndex = m_Animator.GetInteger("Upper");
        DamageValue.m_AttackerType = m_Role.m_RoleType;

        AttackResult = m_Role.m_OpponentRole.OnDamage(DamageValue);

        m_Role.OnDamageResult(AttackResult);

        // 加怒氣
        m_Role.m_RoleData.Rage += m_Role.m_RoleData.Rage_Add * 2.0f;

        m_Role.m_FaceManager.Change();
    }

    public override void AnimationFinish(string _State)
    {
        base.AnimationFinish(_State);

        // In the tutorial, a player's uppercut advances the tutorial, gives the player control and
        // switches the opponent's AI to the block step.
        if (CSTutorialManager.Instance.IsInTutorial() && m_Role.m_TutorialCanCommand == false && m_Role.m_RoleType == ROLE_TYPE.PLAYER)
        {
            //大絕教學
            CSTutorialManager.Instance.DoTutorial(null);
            m_Role.m_TutorialCanCommand = true;
            m_Role.m_OpponentRole.m_AICommand.m_InTutorial = CSAICommand.INTUTORIAL.BLOCK;
        }

        //判斷狀態結束跳回IDLE
        m_Role.ChangeState((int)ROLE_STATE.IDLE);
    }

    public override void AnimationEnter()
    {
        base.AnimationEnter();
    }

    public override void AnimationEffectAudio(string _EffectAudio)
    {
        base.AnimationEffectAudio(_EffectAudio);
        CSAudioManager.m_AudioManager.PlaySound(true, 2);//滑步音效
    }

    public override void AnimationEffectObj(string _EffectObj)
    {
        base.AnimationEffectObj(_EffectObj);
    }
}
