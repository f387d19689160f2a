/*
 * Plays the role's hit reaction. Entry reads the attack direction and the attacker's state, picks
 * a Hit animation number and marks the role as in hit. Each frame it sets the animator speed, and
 * exit restores speeds, layer weight and the Hit value. An AniIndex parameter selects a broken
 * variant instead: it halves the opponent's animator speed and sets animator layer 2 to full
 * weight until exit.
 */
using UnityEngine;
using System.Collections;

public class CSState_Hit: CSStateBaseScript
{
    public const ROLE_STATE m_State = ROLE_STATE.HIT;
    public DIRECTION_TYPE   m_DirectionType;
    private bool m_broke;
    private ROLE_STATE      m_OpponentState;
    protected override void Awake()
    {
        base.Awake();
        m_StateID = 7;
        m_AnimatorTag = "Hit";
    }
    public override void DoFirstRun(Hashtable Parameter = null)
    {
        base.DoFirstRun(Parameter);
        m_Role.m_IsInHit = true;
        // Direction and RoleState are read with no key check, unlike AniIndex, so both entries are
        // required.
        m_DirectionType = (DIRECTION_TYPE)Parameter["Direction"];
        m_OpponentState = (ROLE_STATE)Parameter["RoleState"];
        m_Role.m_ActionDirection = m_DirectionType;

        m_Animator.SetTrigger("HitTrigger");
       
        if (Parameter.ContainsKey ("AniIndex"))
        {
            // AniIndex is parsed from its string form, so a boxed int or a numeric string both
            // work.
            int index = int.Parse (Parameter ["AniIndex"].ToString ());
            m_Animator.SetInteger ("Hit", index);
            m_broke = true;
            m_Role.m_OpponentRole.m_Animator.speed = 0.5f;

            m_Role.m_Animator.SetLayerWeight(2, 1.0f);
        }
        else
        {
            // Example: UPPER or SKILL from the LEFT gives Hit 3, HOOK from the LEFT gives 6, and
            // any JAB gives 5 whatever the direction. Pairs not listed leave Hit unchanged.
            if (m_OpponentState == ROLE_STATE.UPPER || m_OpponentState == ROLE_STATE.SKILL)
            {
                if (m_DirectionType == DIRECTION_TYPE.RIGHT)
                    m_Animator.SetInteger("Hit", 1);
                else if (m_DirectionType == DIRECTION_TYPE.CENTER)
                    m_Animator.SetInteger("Hit", 2);
                else if (m_DirectionType == DIRECTION_TYPE.LEFT)
                    m_Animator.SetInteger("Hit", 3);
                else if (m_DirectionType == DIRECTION_TYPE.STOMACH)
                    m_Animator.SetInteger("Hit", 7);
            }
            else if (m_OpponentState == ROLE_STATE.JAB)
                m_Animator.SetInteger("Hit", 5);
            
            else if (m_OpponentState == ROLE_STATE.HOOK)
            {
                
                if (m_DirectionType == DIRECTION_TYPE.RIGHT)
                    m_Animator.SetInteger("Hit", 4);
                else if (m_DirectionType == DIRECTION_TYPE.CENTER)
                    m_Animator.SetInteger("Hit", 5);
                else if (m_DirectionType == DIRECTION_TYPE.LEFT)
                    m_Animator.SetInteger("Hit", 6);
            }
        }

        m_Role.m_FaceManager.AnimationState = CSFaceManager.ANIMATIONSTATE.Damage;
    }
    public override void DoRun()
    {
		// Speed changes only while base layer 0 is in a Hit-tagged state. The broken variant
		// re-sends BrokenModel each frame at speed 1, and a thump hit copies the opponent's Thump
		// float as this role's speed.
		if (m_Animator.GetCurrentAnimatorStateInfo (0).IsTag (m_AnimatorTag)) {
            if (m_broke)
            {
                m_Animator.SetTrigger("BrokenModel");
                m_Animator.speed = 1.0f;
            }
            else if(m_Role.m_OpponentRole.m_ThumpHit)
                m_Animator.speed = m_Role.m_OpponentRole.m_Animator.GetFloat("Thump");
            else
                m_Animator.speed = 1.0f;
		}
    }
    public override void DoLastRun()
    {
        base.DoLastRun();
        m_Role.m_IsInHit = false;
        // When the next state is another hit, the face keeps the Damage expression instead of
        // being changed.
        if(m_Role.m_NextStateIndex != (int)ROLE_STATE.HIT)
            m_Role.m_FaceManager.Change();
        m_broke = false;
        m_Animator.speed = 1.0f;

        m_Role.m_Animator.SetLayerWeight(2, 0.0f);
        m_Role.m_OpponentRole.m_Animator.speed = 1.0f;
        m_Animator.SetInteger("Hit", 0);
    }
    public override void AnimationStart()
    {
        base.AnimationStart();
    }
    public override void AnimationFinish(string _State)
    {
        base.AnimationFinish(_State);
        m_Role.m_IsInHit = false;
        m_Role.ChangeState((int)ROLE_STATE.IDLE);
    }
}
