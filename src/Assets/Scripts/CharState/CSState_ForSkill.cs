/*
 * Plays a skill reaction animation chosen by the ActionIndex parameter. It forces the face into
 * the Damage expression every frame and returns to idle when the animation finishes.
 */
using UnityEngine;
using System.Collections;

public class CSState_ForSkill: CSStateBaseScript
{
    public const ROLE_STATE m_State = ROLE_STATE.FORSKILL;
    protected override void Awake()
    {
        base.Awake();
        m_StateID = 16;
        m_AnimatorTag = "ForSkill";
    }
    public override void DoFirstRun(Hashtable Parameter = null)
    {
        base.DoFirstRun(Parameter);

        // Without ActionIndex neither the integer nor the trigger is set, so this state gives the
        // animator no ForSkill transition.
        if (Parameter.ContainsKey("ActionIndex"))
        {
            int tActionIndex = (int)Parameter["ActionIndex"];
            m_Animator.SetInteger("ForSkill", tActionIndex);
            m_Animator.SetTrigger("ForSkillTrigger");
        }
    }
    public override void DoRun()
    {
        m_Role.m_FaceManager.AnimationState = CSFaceManager.ANIMATIONSTATE.Damage;
    }
    public override void DoLastRun()
    {
        base.DoLastRun();
        // After DoRun kept forcing Damage, exit zeroes ForSkill and calls the face manager's
        // Change.
        m_Animator.SetInteger("ForSkill", 0);
        m_Role.m_FaceManager.Change();
    }
    public override void AnimationStart()
    {
        base.AnimationStart();
    }
    public override void AnimationFinish(string _State)
    {
        base.AnimationFinish(_State);
        m_Role.ChangeState((int)ROLE_STATE.IDLE);
    }
}
