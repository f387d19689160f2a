/*
 * Runs a role's dodge state. On entry it records the dodge side, chooses the animator's Dodge
 * value and drops any queued attacks. Each frame it writes the shared static
 * CSCharManager.m_CharState from both roles' directions. When the animation finishes it returns
 * the role to idle. m_IsInDodge is set on entry only when the opponent's state index is 13, is set
 * again when the animation starts, and is cleared on exit.
 */
using UnityEngine;
using System.Collections;

public class CSState_Dodge: CSStateBaseScript
{
    public const ROLE_STATE m_State = ROLE_STATE.DODGE;
    public DIRECTION_TYPE   m_DirectionType;
    protected override void Awake()
    {
        base.Awake();
        m_StateID       = 6;
        m_AnimatorTag   = "Dodge";
    }
    public override void DoFirstRun(Hashtable Parameter = null)
    {
        base.DoFirstRun(Parameter);

        // Without a Direction entry, the Dodge integer keeps its value and IndexDodge is not
        // counted. A direction other than RIGHT or LEFT is recorded but selects no animation.
        if (Parameter.ContainsKey("Direction"))
        {
            m_DirectionType = (DIRECTION_TYPE)Parameter["Direction"];
            m_Role.m_ActionDirection = m_DirectionType;

            if (m_DirectionType == DIRECTION_TYPE.RIGHT)
                m_Animator.SetInteger("Dodge", 1);

            else if (m_DirectionType == DIRECTION_TYPE.LEFT)
                m_Animator.SetInteger("Dodge", 2);

            m_Role.m_RoleData.IndexDodge++;
        }

        // Stays true through the dodge. AnimationFinish, Idle entry and the Jab and Hook exits set
        // it back to false.
        m_Animator.SetBool("DodgeToATK", true);
        if (m_Role.m_AttackList.Count > 0)
            m_Role.m_AttackList.Clear();

        if (m_Role.m_OpponentRole.CurrentStateIndex == 13)
        {
            m_Role.m_IsInDodge = true;
        }
    }
    public override void DoRun()
    {
        // Attacks queued during the dodge are run each frame; those queued before entry were
        // already cleared.
        if (m_Role.m_AttackList.Count > 0)
            m_Role.CheckRunAttackList();

        // Both roles dodging toward each other (this one RIGHT, the opponent LEFT) selects
        // MOVLEFT, and any other opponent state selects ROTLEFT. The LEFT branch mirrors this with
        // MOVRIGHT and ROTRIGHT.
        if(m_DirectionType == DIRECTION_TYPE.RIGHT)
        {
            if (m_Role.m_OpponentRole.m_RoleState == ROLE_STATE.DODGE && m_Role.m_OpponentRole.m_ActionDirection == DIRECTION_TYPE.LEFT)
                CSCharManager.m_CharState = CSCharManager.CHAR_STATE.MOVLEFT;
            else
                CSCharManager.m_CharState = CSCharManager.CHAR_STATE.ROTLEFT;

        }
        else if (m_DirectionType == DIRECTION_TYPE.LEFT)
        {
            if (m_Role.m_OpponentRole.m_RoleState == ROLE_STATE.DODGE && m_Role.m_OpponentRole.m_ActionDirection == DIRECTION_TYPE.RIGHT)
                CSCharManager.m_CharState = CSCharManager.CHAR_STATE.MOVRIGHT; 
            else
                CSCharManager.m_CharState = CSCharManager.CHAR_STATE.ROTRIGHT;
        }
    }
    public override void DoLastRun()
    {
        base.DoLastRun();
        // Resetting to 0 means a later entry without a Direction starts with no dodge side.
        m_Animator.SetInteger("Dodge", 0);
        m_Role.m_IsInDodge = false;
    }
    public override void AnimationStart()
    {
        base.AnimationStart();
        m_Role.m_IsInDodge = true;
    }
    public override void AnimationFinish(string _State)
    {
        base.AnimationFinish(_State);
        if (m_Role.m_IsInCounterattack)
        {
            m_Role.OnLeaveSlowMotion();
        }
        m_Animator.SetBool("DodgeToATK", false);
        m_Role.ChangeState((int)ROLE_STATE.IDLE);
    }
}
