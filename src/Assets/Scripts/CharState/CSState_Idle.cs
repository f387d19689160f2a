/*
 * Keeps a role idle. Entry clears DodgeToATK, raises the Idle flag and runs the role's AI command
 * if one is set. Each frame before game over it either runs queued attacks or checks queued
 * dodges, and it sends the role to GETUP when a knocked-out opponent is in DAMAGE.
 */
using UnityEngine;
using System.Collections;

public class CSState_Idle : CSStateBaseScript
{
    public const ROLE_STATE     m_State = ROLE_STATE.IDLE;
    protected override void Awake()
    {
        base.Awake();
        m_StateID = 1;
        m_AnimatorTag = "Idle";
    }
    public override void DoFirstRun(Hashtable Parameter = null)
    {
        base.DoFirstRun(Parameter);

        m_Animator.SetBool("DodgeToATK", false);
        m_Animator.SetBool("Idle", true);
        if (m_Role.m_AICommand != null)
            m_Role.m_AICommand.OnRunCommand();
    }
    public override void DoRun()
    {
        if (CSGameManager.s_GameState != GAMESTATE.GAME_OVER)
        {
            // The opponent counts as knocked out when its KO count equals Skill_KOCount or its
            // durability is exactly 0; the switch happens only while that opponent is in DAMAGE.
            if (m_Role.m_OpponentRole.m_RoleData.IndexTKO == m_Role.m_OpponentRole.m_RoleData.Skill_KOCount ||
                m_Role.m_OpponentRole.m_RoleData.Durable == 0.0f)
            {
                if (m_Role.m_OpponentRole.CurrentStateIndex == (int)ROLE_STATE.DAMAGE)
                    m_Role.ChangeState((int)ROLE_STATE.GETUP);
            }

            // Queued attacks take priority: pending dodges are cleared before the attack list
            // runs, so one kind of action is handled per frame.
            if (m_Role.m_AttackList.Count > 0)
            {
                m_Role.ClearDodgeAndDodge();
                m_Role.CheckRunAttackList();
            }
            else
            {
                m_Role.CheckRunDodgeAndDodge();
            }
        }
    }
    public override void DoLastRun()
    {
        base.DoLastRun();
        m_Animator.SetBool("Idle", false);
    }
}
