/*
 * Stun state. Entry picks the animator's Dizzy pose from the hit direction, works out the stun
 * time and starts the DIZZY buff with it, resets the role's dizzy gauge, counts the stun, and
 * shows the stun effect and sound. Each update runs the timer down and returns to IDLE once it is
 * spent. Exit resets the pose, buff, timer, gauge and effect.
 */
using UnityEngine;
using System.Collections;

public class CSState_Dizzy : CSStateBaseScript
{
    // 此角色動畫的狀態名稱
    public  const ROLE_STATE m_State = ROLE_STATE.DIZZY;

    public DIRECTION_TYPE m_DirectionType;
    public float m_DizzyTimer;

    protected override void Awake()
    {
        base.Awake();

        m_StateID = (int)ROLE_STATE.DIZZY;
        m_AnimatorTag = "Dizzy";
    }

	// 進入此狀態時最先執行的函式，使用這個函式來初始化參數
    public override void DoFirstRun( System.Collections.Hashtable Parameter = null )
	{
        base.DoFirstRun( Parameter );
        // RIGHT, CENTER, LEFT and STOMACH map to Dizzy values 1–4. Any other direction leaves the
        // integer as it was.
        if( Parameter.ContainsKey( "Direction" ) )
        {
            m_DirectionType = (DIRECTION_TYPE)Parameter["Direction"];
            switch(m_DirectionType)
            {
            case DIRECTION_TYPE.RIGHT:
                m_Animator.SetInteger("Dizzy", 1);
                break;

            case DIRECTION_TYPE.CENTER:
                m_Animator.SetInteger("Dizzy", 2);
                break;

            case DIRECTION_TYPE.LEFT:
                m_Animator.SetInteger("Dizzy", 3);
                break;

            case DIRECTION_TYPE.STOMACH:
                m_Animator.SetInteger("Dizzy", 4);
                break;
            }
        }

        if( Parameter.ContainsKey( "Timer" ) )
        {
            // The unboxing cast needs the entry stored as a float. A Timer of 0 means
            // BaseDizzyTimer is used, and m_DeduceDizzyTime is subtracted afterwards; for example,
            // a 3 s base with 0.5 deducted gives 2.5 s. Without a Timer entry the timer keeps
            // whatever value it already holds.
            m_DizzyTimer = (float)Parameter["Timer"];
            if( m_DizzyTimer == 0 )
            {
                m_DizzyTimer = m_Role.m_RoleData.BaseDizzyTimer;
            }

            m_DizzyTimer -= CSCharManager.instance.m_CSCharControl[(int)m_Role.m_RoleType].m_RoleInfoAddition.m_DeduceDizzyTime;
            m_Role.BuffState[(int)eBuffEffect.DIZZY].Use(m_DizzyTimer);
        }

        m_Animator.SetTrigger( "DizzyTrigger" );
        m_Role.m_RoleData.Dizzy = 0.0f;
        m_Role.m_RoleData.IndexDizzy++;

        // 打開暈眩的特效
        m_Role.m_FlagEffectDizzy.SetActive(true);
        CSAudioManager.m_AudioManager.PlaySound(true, (int)CV_EFFECT.UI_STUN, false);

        // For ROLE_A, CanUse stays true only for the length of this state, and DoLastRun sets it
        // back to false.
        if(m_Role.m_RoleType == ROLE_TYPE.ROLE_A && CSCombinationPunchNew.s_instance != null)
        {
            CSCombinationPunchNew.s_instance.CanUse = true;
        }
        
    }

	// 在Update執行的時候會執行到的函式
	public override void DoRun()
    {
        m_DizzyTimer -= Time.deltaTime;
        // While CSGameManager.s_IsBrokenModel is set, the stun does not end even after the timer
        // is spent.
        if (m_DizzyTimer <= 0 && !CSGameManager.s_IsBrokenModel )
        {
            m_Role.ChangeState((int)ROLE_STATE.IDLE);
        }

        // Re-applied on every frame while the role is stunned.
        m_Role.m_FaceManager.AnimationState = CSFaceManager.ANIMATIONSTATE.Damage;
    }

	// 離開此狀態時會最先執行的函式，使用這個函式來還原參數
	public override void DoLastRun()
	{
        base.DoLastRun();
        m_Animator.SetInteger("Dizzy", 0);

        m_Role.m_FaceManager.Change();

        m_DizzyTimer = 0.0f;
        m_Role.m_RoleData.Dizzy = 0.0f;

        m_Role.BuffState[(int)eBuffEffect.DIZZY].End();

        // 關閉暈眩的特效
        m_Role.m_FlagEffectDizzy.SetActive(false);
        if(m_Role.m_RoleType == ROLE_TYPE.ROLE_A && CSCombinationPunchNew.s_instance != null)
        {
            CSCombinationPunchNew.s_instance.CanUse = false;
        }
        
    }

    // 此動畫結束時，會執行到此函式
    public override void AnimationFinish(string _State)
    {
        base.AnimationFinish (_State);
    }
}
