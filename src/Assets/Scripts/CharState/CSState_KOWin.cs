/*
 * Plays the winner's KO pose by setting KOWin to 1 on entry and 0 on exit, with no per-frame work.
 * The losing role's KOLose state moves this role into KOWIN and later back to IDLE.
 */
using UnityEngine;
using System.Collections;

public class CSState_KOWin: CSStateBaseScript
{
    public const ROLE_STATE m_State = ROLE_STATE.KOWIN;
    protected override void Awake()
    {
        base.Awake();
        m_StateID = 10;
        m_AnimatorTag = "KOWin";
    }
    public override void DoFirstRun(Hashtable Parameter = null)
    {
        base.DoFirstRun(Parameter);
        m_Animator.SetInteger("KOWin", 1);
    }
    public override void DoRun()
    {
        
    }
    public override void DoLastRun()
    {
        base.DoLastRun();
        m_Animator.SetInteger("KOWin", 0);
    }
}
