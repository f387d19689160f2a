/*
 * Takes the knocked-down role through the KO count. Entry picks a fall animation from the
 * attacker's state and action and plays it on the role and its shadow animator. It also disables
 * colliders, sets a camera shot and starts the game's KO event and down text. During GAME_KO it
 * drains durability once per whole second and turns the shared KOTouchValue (raised by presses for
 * a manual player) into a KOClimb blend between 0 and 1. On GAME_KOCLIMB it starts the climb once.
 * The audio event moves the opponent to KOWIN, and animation finish sends both roles to idle.
 */
using UnityEngine;
using System.Collections;

public class CSState_KOLose: CSStateBaseScript
{
    public const ROLE_STATE m_State = ROLE_STATE.KOLOSE;
    /// <summary>
    /// Seconds spent in the count; compared with m_tempKOTimer to detect each new whole second.
    /// </summary>
    private float           m_KOTimer;
    private int             m_tempKOTimer;
    /// <summary>
    /// Durability at entry; each second's drain is 3.3% of this fixed value, not of the current
    /// one.
    /// </summary>
    private float           m_TempDurable;
    private bool            m_Climbing;
    /// <summary>
    /// Grace time after the last press before KOTouchValue starts to fall: 0.5 s at entry, 1 s
    /// after each press.
    /// </summary>
    private float           m_NoTouchTimer;
    private float           m_KOClimb;
    private float           m_tempClimb;
    private float           m_tempAnimtor;
    private ROLE_STATE      m_OpponentState;
    private int             m_OpponentActionIndex;

    protected override void Awake()
    {
        base.Awake();
        m_StateID       = 9;
        m_AnimatorTag   = "KOLose";
    }
    public override void DoFirstRun(Hashtable Parameter = null)
    {
        base.DoFirstRun(Parameter);

        if(Parameter.ContainsKey("RoleState"))
        {
            m_OpponentState = (ROLE_STATE)Parameter["RoleState"];
        }
        if(Parameter.ContainsKey("ActionIndex"))
        {
            m_OpponentActionIndex = (int) Parameter["ActionIndex"];
        }

        // This index drives the role animator, the shadow's Down value and, for the player, the
        // camera shot.
        m_KOAnimationIndex = LoseAnimation (m_OpponentState,m_OpponentActionIndex);
        
        m_Animator.SetInteger("KOLose", m_KOAnimationIndex);
		m_Animator.SetTrigger ("KOLoseTrigger");
        
        m_Role.m_AnimatorShadow.SetInteger("Down", m_KOAnimationIndex);
        m_Role.m_AnimatorShadow.SetTrigger("Trigger");
        
        m_TempDurable = m_Role.m_RoleData.Durable;
        m_NoTouchTimer = 0.5f;
        m_tempClimb    = 0.0f;
        // Both blends start at 0; KOClimbMax then records the highest KOClimb reached.
        m_Animator.SetFloat("KOClimb", 0.0f);
        
        m_Animator.SetFloat("KOClimbMax", 0.0f);
        
        // Colliders stay disabled while the role lies down; DoLastRun calls SetColliderEnable with
        // (true, false).
        CSGameManager.s_instance.m_GameOver = false;
        CSCharManager.instance.SetColliderEnable(false, true);
        
        m_Animator.SetLayerWeight(2, 0.0f);
        if(CSCameraState.s_instance != null)
        {
            if(m_Role.m_RoleType == ROLE_TYPE.AI)
            {
                CSCameraState.s_instance.CameraAnimatorState = "Camera_Enemy_Down1";
            }
            else if(m_Role.m_RoleType == ROLE_TYPE.PLAYER)
            {
                // Only KOLose values 1 and 2 have a player camera shot; other values keep the
                // current camera state.
                switch(m_Animator.GetInteger("KOLose"))
                {
                    case 1: CSCameraState.s_instance.CameraAnimatorState = "Camera_Player_Down_B1"; break;
                    case 2: CSCameraState.s_instance.CameraAnimatorState = "Camera_Player_Down_C1"; break;
                }
            }
        }
        // Do ko game event
        CSGameManager.s_instance.OnGameKOEvent(m_Role.m_RoleType);
        
        // Play down effect
        if (CSInterfaceGame.s_Text != null)
        {
            // OnGameKOTimeEvent is passed to PlayDown as its callback.
            CSInterfaceGame.s_Text.PlayDown(m_Role.m_RoleType, CSGameManager.s_instance.OnGameKOTimeEvent);
        }
    }
    public override void DoRun()
    {
        m_Role.m_FaceManager.AnimationState = CSFaceManager.ANIMATIONSTATE.Down;

        if (CSGameManager.s_GameState == GAMESTATE.GAME_KO)
        {
            // Counting stops once KO touch is disabled, the game's KO timer reaches 10, or
            // KOTouchValue reaches 100.
            if (!CSGameManager.s_instance.m_KOTouchEnable
                || CSGameManager.s_instance.m_KOTimer >= 10.0f
                || CSGameManager.s_instance.KOTouchValue >= 100.0f)
                return;
            
            m_tempAnimtor     = m_Animator.GetFloat("KOClimb");
            
            m_KOTimer         += Time.deltaTime;
            
            // Drains once per whole second unless Skill_NoDurable is set. Example: with 90
            // durability at entry, each second removes 2.97.
            if ((int)m_KOTimer != m_tempKOTimer)
            {
                m_tempKOTimer     = (int)m_KOTimer;
                if(!m_Role.m_RoleData.Skill_NoDurable)
                    m_Role.m_RoleData.Durable     -= m_TempDurable * 0.033f;
            }
            if (m_Role.m_RoleType == ROLE_TYPE.PLAYER && !CSGameManager.s_InAutoFight)
            {
                if (Input.anyKeyDown) 
                {

                    // The climb target uses KOTouchValue before this press adds to it.
                    m_tempClimb        = CSGameManager.s_instance.KOTouchValue * 0.01f;
                    m_NoTouchTimer     = 1.0f;
                    // A press adds 2 at 30% durability or more and 1 below, so a weaker role needs
                    // twice the presses to reach 100.
                    if (m_Role.m_RoleData.PercentDurable >= 0.3f)
                    {
                        CSGameManager.s_instance.KOTouchValue    += 2.0f;
                    }
                    else
                    {
                        CSGameManager.s_instance.KOTouchValue    += 1.0f;
                    }
                }
                else if (!Input.anyKeyDown 
                    && m_Role.m_RoleData.Skill_KOClimb == 0)
                {
                    // Decay only runs when Skill_KOClimb is 0.
                    m_NoTouchTimer -= Time.deltaTime;
                    if (m_NoTouchTimer <= 0.0f)
                    {
                        // After the grace time KOTouchValue falls by 40 per second and is set to 0
                        // once it is no longer positive. Example: 60 reaches 0 after 1.5 s without
                        // presses.
                        if (CSGameManager.s_instance.KOTouchValue > 0.0f)
                        {
                            CSGameManager.s_instance.KOTouchValue -= 40.0f * Time.deltaTime;
                        }
                        else
                        {
                            CSGameManager.s_instance.KOTouchValue = 0.0f;
                        }
                    }
                    // m_KOClimb still holds last frame's blend, so the target sinks by 0.5 per
                    // second only while that blend is above 0.
                    if (m_KOClimb > 0.0f)
                    {
                        m_tempClimb     -= Time.deltaTime * 0.5f;
                    }
                    else
                    {
                        m_tempClimb     = 0.0f;
                    }
                }
            }
            // 電腦模擬滑動
            else
            {
                // AI and auto fight take the target straight from KOTouchValue, so 100 maps to a
                // full climb of 1.
                m_tempClimb = CSGameManager.s_instance.KOTouchValue * 0.01f;
            }

            // The blend moves at most 1 unit per second from the animator's current value; from 0
            // to a target of 0.5 takes half a second.
            m_KOClimb  = Mathf.MoveTowards(m_tempAnimtor, m_tempClimb, Time.deltaTime);
            
            m_Animator.SetFloat("KOClimb", m_KOClimb);
            
            if (m_Animator.GetFloat("KOClimbMax") < m_KOClimb){
                m_Animator.SetFloat("KOClimbMax", m_KOClimb);
            }
        }
        else if (CSGameManager.s_GameState == GAMESTATE.GAME_KOCLIMB)
        {
            // m_Climbing limits the climb start to once per entry; DoLastRun clears it.
            if (!m_Climbing)
            {
                m_KOAnimationIndex = 0;
                m_Climbing = true;
                OnClimbEvent();
            }
        }
    }
    public override void DoLastRun()
    {
        base.DoLastRun();
        m_Climbing = false;
        m_Animator.SetInteger("KOLose", 0);
        m_Role.m_FaceManager.Change();
        CSCharManager.instance.SetColliderEnable(true, false);
        m_Animator.SetLayerWeight(2, 0.0f);
    }
    public override void AnimationFinish(string _State)
    {
        base.AnimationFinish(_State);
        // CancelInvoke stops any Invoke calls scheduled on this component before leaving the
        // state.
        this.CancelInvoke();
        m_Animator.SetFloat("KOClimb", 1.0f);
        
        m_Role.ChangeState((int)ROLE_STATE.IDLE);
        // Both roles return to idle here, so the opponent leaves KOWIN or whatever state it is in.
        m_Role.m_OpponentRole.ChangeState((int)ROLE_STATE.IDLE);
    }
    public override void AnimationEffectAudio(string _EffectAudio)
    {
        base.AnimationEffectAudio(_EffectAudio);

        // The event string must match a FIGHTAUDIO member name; Enum.Parse throws otherwise.
        FIGHTAUDIO tEffectAudio = (FIGHTAUDIO)System.Enum.Parse(typeof(FIGHTAUDIO), _EffectAudio);

        CSAudioManager.m_AudioManager.PlaySound(true, (int)tEffectAudio, false);
        // TimeScaleController is called with 1 before the opponent switches to KOWIN.
        CSSceneManager.s_instance.TimeScaleController (1.0f);
        
        m_Role.m_OpponentRole.ChangeState((int)ROLE_STATE.KOWIN);
    }
    public override void AnimationRoleAudio(string _EffectAudio)
    {
        base.AnimationRoleAudio(_EffectAudio);
        
        // The role's voice set comes from the fighting NPC info for the AI and from the player
        // role info for the player.
        if(m_Role.m_RoleType == ROLE_TYPE.AI)
            CSAudioManager.m_AudioManager.PlayRoleSound(CSGameManager.s_FightingNpcInfo.m_sound, _EffectAudio);
        else if(m_Role.m_RoleType == ROLE_TYPE.PLAYER)
            CSAudioManager.m_AudioManager.PlayRoleSound(CSDataCenter.s_instance.m_PlayerRoleInfo.m_sound, _EffectAudio);
        
        // 鏡頭慢動作
        if (CSCameraState.s_instance != null)
        {
            CSCameraState.s_instance.OnSlowMotion();
        }
    }
    public override void AnimationEnter()
    {
        base.AnimationEnter();
        CSCameraState.s_instance.OnCameraZoomOut(1.0f, null);
    }
    public override void AnimationEffectObj(string str)
    {
        base.AnimationEffectObj(str);
    }
    /// <summary>
    /// Resets KOLose and the shadow's Down to 0 and pins KOClimb at 1, the full climb value, then
    /// plays the role's "down" voice.
    /// </summary>
    private void OnClimbEvent()
    {
        m_Animator.SetInteger("KOLose", 0);
        m_Animator.SetFloat("KOClimb", 1.0f);
        m_Role.m_AnimatorShadow.SetInteger("Down", 0);

        if(m_Role.m_RoleType == ROLE_TYPE.AI)
        {
            CSAudioManager.m_AudioManager.PlayRoleSound(CSGameManager.s_FightingNpcInfo.m_sound, "down");
        }
        else if(m_Role.m_RoleType == ROLE_TYPE.PLAYER)
        {
            CSAudioManager.m_AudioManager.PlayRoleSound(CSDataCenter.s_instance.m_PlayerRoleInfo.m_sound, "down");
        }
    }
}
