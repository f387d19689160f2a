/*
 * Plays the intermission animation by setting its flag and trigger and raising m_InInterMission,
 * then returns to idle when the animation finishes.
 */
using UnityEngine;
using System.Collections;

public class CSState_InterMission: CSStateBaseScript
{
    public const ROLE_STATE m_State = ROLE_STATE.INTERMISSION;
    protected override void Awake()
    {
        base.Awake();
        m_StateID = 15;
        m_AnimatorTag = "InterMission";
    }
    public override void DoFirstRun(Hashtable Parameter = null)
    {
        base.DoFirstRun(Parameter);

        m_Animator.SetBool("InterMission", true);
        m_Animator.SetTrigger("InterMissionTrigger");
        m_InInterMission = true;
    }
    public override void DoRun()
    {
        // Once m_InInterMission becomes false, the InterMission bool is cleared on every following
        // frame; DoLastRun does not reset either flag.
        if (m_InInterMission == false)
        {
            m_Animator.SetBool("InterMission", false);
        }
    }
    public override void DoLastRun()
    {
        base.DoLastRun();
    }

    public override void AnimationFinish(string _State)
    {
        base.AnimationFinish(_State);
        m_Role.ChangeState((int)ROLE_STATE.IDLE);
    }
}
