/*
 * Drives a wandering map character with a small state machine. Awake registers enter, update and
 * leave callbacks for each state under its enum name. SetData then places and faces the picture
 * randomly inside the range sprite and enters Idle or Dead. FixedUpdate runs the current state's
 * update callback while counting elapsed time, and ChangeStage resets that time, calls the old
 * state's leave callback and then the new state's enter callback. Idle waits and then moves or
 * talks, Talk waits and then moves, and the end of a move tween returns to Idle.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CSMapAI : MonoBehaviour
{

    [SerializeField] CSTexture m_AIPic;
    [SerializeField] UISprite m_TalkIcon;
    [SerializeField] float m_IdleTime;
    [SerializeField] float m_MoveSpeed;
    [SerializeField] float m_TalkTime;

    UISprite m_MoveRange;
    enum AIState
    {
        Idle,
        Move,
        Talk,
        Dead,
    }
    /// <summary>
    /// Maps a state's enum name to a three-item list: index 0 is enter, 1 is the per-tick update, 2
    /// is leave.
    /// </summary>
    Dictionary<string,List<System.Action>> m_State=new Dictionary<string,List<System.Action>>();

    /// <summary>
    /// Callbacks of the current state; it stays null until the first ChangeStage, so FixedUpdate
    /// does nothing before SetData.
    /// </summary>
    List<System.Action> m_StateData = null;
    /// <summary>
    /// Seconds since the current state was entered; Idle and Talk compare it with m_StateLeaveTime.
    /// </summary>
    float m_StateAccTime=0;
    float m_StateLeaveTime = 0;


    Vector3 m_InitScale;

    AIState m_AIState;

	// Use this for initialization
    void Awake()
    {
        // Kept so each SetData can restore the unflipped scale before choosing a new facing.
        m_InitScale = m_AIPic.transform.localScale;
        m_TalkIcon.gameObject.SetActive(false);

        NewState(AIState.Idle.ToString(), Enter_Idle, Do_Idle, Leave_Idle);
        NewState(AIState.Move.ToString(), Enter_Move, Do_Move, Leave_Move);
        NewState(AIState.Talk.ToString(), Enter_Talk, Do_Talk, Leave_Talk);
        NewState(AIState.Dead.ToString(), Enter_Dead, Do_Dead, Leave_Dead);
    }

    void NewState(String StateName, System.Action EnterState, System.Action DoState, System.Action EndState)
    {
        // A name that is already registered keeps its first callbacks, and later registrations are
        // ignored.
        if (!m_State.ContainsKey(StateName))
        {
            List<System.Action> s = new List<System.Action>();
            s.Add(EnterState);
            s.Add(DoState);
            s.Add(EndState);
            m_State.Add(StateName, s);
        }
    }

    public void SetData(UISprite MoveRange,string RoleID,bool IsDead,int depth=-1)
    {
        // Must be assigned before GetRandomPos runs, because that method reads this sprite's
        // position and size.
        m_MoveRange = MoveRange;

        m_AIPic.transform.localScale = m_InitScale;
        m_AIPic.transform.localPosition = GetRandomPos();

        // Integer Range(0,2) yields 0 or 1, so the picture starts mirrored half the time.
        if (UnityEngine.Random.Range(0,2)>0)
        {
            m_AIPic.transform.localScale = new Vector3(-m_InitScale.x, m_InitScale.y, m_InitScale.z);
        }

        if (IsDead == false)
        {
            m_AIPic.SetTexture("NPC", "Texture/Character/" + RoleID,depth);
            ChangeStage(AIState.Idle);
        }
        else
        {
            m_AIPic.SetTexture("NPC_F", "Texture/Character/" + RoleID, depth);
            ChangeStage(AIState.Dead);
        }
    }

    void OnClick()
    {
        CSInterfaceLobby.s_instance.ShowNpcMessage();
    }

    void FixedUpdate()
    {
        if (m_StateData != null)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so this adds one step per
            // call.
            m_StateAccTime += Time.deltaTime;
            m_StateData[1]();
        }
    }

    Vector3 GetRandomPos()
    {
        Vector3 TargetPos;
        // Picks a point inside a rectangle around the sprite's local position, e.g. a 200-wide
        // sprite at x=50 gives x between -50 and 150.
        TargetPos = new Vector3() 
        { 
            x = m_MoveRange.transform.localPosition.x + m_MoveRange.width * UnityEngine.Random.Range(-0.5f, 0.5f), 
            y = m_MoveRange.transform.localPosition.y + m_MoveRange.height * UnityEngine.Random.Range(-0.5f, 0.5f),  
            z = 0, 
        };
        return TargetPos;

    }

    void ChangeStage(AIState State)
    {
        m_StateAccTime = 0;
        m_AIState = State;

        if (m_StateData != null)
        {
            // The leave callback runs before m_StateData is replaced, so it acts on the outgoing
            // state.
            m_StateData[2]();//Leave_Last_State
        }
        
        m_StateData = m_State[m_AIState.ToString()];
        m_StateData[0]();//Enter_State;
    }

    public void Enter_Idle()
    {
        m_StateLeaveTime = m_IdleTime;
    }

    public void Do_Idle()
    {
        if (m_StateAccTime > m_StateLeaveTime)
        {
            // Integer Range(0,10) gives 0 to 9, so values 6 to 9 (four in ten) lead to Move and
            // the rest lead to Talk.
            if (UnityEngine.Random.Range(0,10)>5)
            {
                ChangeStage(AIState.Move);                
            }
            else
            {
                ChangeStage(AIState.Talk);
            }
        }
    }

    public void Leave_Idle()
    {
        
    }

    public void Enter_Move()
    {
        Vector3 TargetPos = GetRandomPos();

        // Faces the target: positive x scale for rightward moves, mirrored scale otherwise.
        if ((TargetPos.x - m_AIPic.transform.localPosition.x) > 0)
        {
            m_AIPic.transform.localScale = new Vector3(m_InitScale.x, m_InitScale.y, m_InitScale.z);
        }
        else
        {
            m_AIPic.transform.localScale = new Vector3(-m_InitScale.x, m_InitScale.y, m_InitScale.z);
        }
        
        // Duration is distance over speed, e.g. 300 units at speed 100 take 3 seconds.
        float TimeToMove = Vector3.Distance(TargetPos, m_AIPic.transform.localPosition)/m_MoveSpeed;
        // The tween moves the picture and calls MoveEnd when it finishes, so the per-tick Do_Move
        // has no work.
        m_AIPic.transform.LocalMoveTo(TargetPos, TimeToMove, Holoville.HOTween.EaseType.Linear, MoveEnd, 0f, Holoville.HOTween.UpdateType.Update);
    }

    void MoveEnd()
    {
        // Mirrors whatever facing the move left, then returns to Idle, which starts a fresh wait.
        m_AIPic.transform.localScale = new Vector3(-m_AIPic.transform.localScale.x, m_AIPic.transform.localScale.y, m_AIPic.transform.localScale.z);
        ChangeStage(AIState.Idle);
    }

    public void Do_Move()
    {

    }

    public void Leave_Move()
    {
    }

    public void Enter_Talk()
    {
        m_StateLeaveTime = m_TalkTime;
        m_TalkIcon.gameObject.SetActive(true);
    }

    public void Do_Talk()
    {
        if (m_StateAccTime > m_StateLeaveTime)
        {
            ChangeStage(AIState.Move);
        }
    }

    public void Leave_Talk()
    {
        m_TalkIcon.gameObject.SetActive(false);
    }

    public void Enter_Dead()
    {
        // Dead has no timeout; only SetData moves it out of this state.
        m_StateLeaveTime = float.MaxValue;
        m_TalkIcon.gameObject.SetActive(true);
    }


    public void Do_Dead()
    {

    }

    public void Leave_Dead()
    {
        m_TalkIcon.gameObject.SetActive(false);
    }
}
