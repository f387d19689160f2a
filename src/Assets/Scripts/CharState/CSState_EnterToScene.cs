/*
 * Walks the role from its local position toward a recorded position at 2.5 units per second while
 * facing the opponent, then switches to idle. Leaving the state restores the control's initial
 * transform and asks the game manager to play the round.
 */
using UnityEngine;
using System.Collections;

public class CSState_EnterToScene : CSStateBaseScript {
    public const ROLE_STATE m_State = ROLE_STATE.ENTER_SCENE;
    private Vector3 m_RecordPos;

    protected override void Awake()
    {
        base.Awake();
        m_StateID = 14;
        m_AnimatorTag = "EnterToScene";
    }
    public override void DoFirstRun(Hashtable Parameter = null)
    {
        base.DoFirstRun(Parameter);

        // Without RecordPos, m_RecordPos keeps its previous value, which is Vector3.zero until
        // first set.
        if (Parameter.ContainsKey("RecordPos"))
        {
            m_RecordPos = (Vector3)Parameter["RecordPos"];
        }

        m_Animator.SetBool("EnterToScene", true);
    }
    public override void DoRun()
    {
        // Vector3 inequality is approximate and MoveTowards lands exactly on the target once the
        // step reaches it, so the walk ends and IDLE follows.
        if (m_RecordPos != this.transform.localPosition)
        {
            //移動位置.
            this.transform.localPosition = Vector3.MoveTowards(this.transform.localPosition, m_RecordPos, Time.deltaTime * 2.5f);
            //設置對象旋轉.
            this.transform.LookAt(m_Role.m_OpponentRole.transform);
        }
        else
        {
            m_Role.ChangeState((int)ROLE_STATE.IDLE);
        }
    }
    public override void DoLastRun()
    {
        base.DoLastRun();
        m_Animator.SetBool("EnterToScene", false);
        m_Role.m_CSCharControl.SetInitTransform();
        CSGameManager.s_instance.OnCallPlayRound();
    }
}
