/*
 * Plays a win pose chosen at random, points the player's camera at the win shot, plays the win
 * voice and shows the game-over UI. The face is held happy every frame until exit.
 */
using UnityEngine;
using System.Collections;
using System;

public class CSState_Win : CSStateBaseScript 
{
    public const ROLE_STATE m_State = ROLE_STATE.WIN;

    //初始
    protected override void Awake()
    {
        base.Awake();
        m_StateID = (int)m_State;
        m_AnimatorTag = "Win";
    }

    //每次進入此state時都會呼叫，用來初始該State的參數
    public override void DoFirstRun(Hashtable Parameter = null)
    {
        base.DoFirstRun(Parameter);

        // Integer Random.Range excludes the maximum, so winIndex is 1..5; DoLastRun resets Win to
        // 0.
        int winIndex = UnityEngine.Random.Range(1, 6);
        
        m_Animator.SetInteger("Win", winIndex);
        m_Animator.SetTrigger("WinTrigger");

        if (m_Role.m_RoleType == ROLE_TYPE.PLAYER)
        {
            if (CSCameraState.s_instance != null)
            {
                CSCameraState.s_instance.CameraAnimatorState = "Camera_Player_Win";
            }
            CSAudioManager.m_AudioManager.PlayRoleSound("1100905", "win");//勝場語音
        }

        CSGameManager.s_instance.OnGameOverShowUI();
    }

    public override void DoRun()
    {
        //快樂的表情设定
        m_Role.m_FaceManager.AnimationState = CSFaceManager.ANIMATIONSTATE.Emotion_happy;
    }

    //轉換動畫結束，離開此State時呼叫
    public override void DoLastRun()
    {
        base.DoLastRun();
        m_Animator.SetInteger("Win", 0);
    }
}
