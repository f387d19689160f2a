/*
 * Runs a role's knockout sequence when it enters the lose state. It picks a Lose animator value
 * from the preset KO index, the remaining blood and the opponent's last move, then drives the
 * shadow animator and camera, plays the player's lose voice and reports game over. DoRun holds the
 * face in the down pose and moves the KOClimbMax animator float each frame, and DoLastRun clears
 * the values set here. Once the TKO count reaches the skill KO count, animation events also
 * restore time scale, trigger slow motion and zoom the camera out.
 */
using UnityEngine;
using System.Collections;

public class CSState_Lose : CSStateBaseScript
{
    public const ROLE_STATE m_State = ROLE_STATE.LOSE;

    ROLE_STATE m_OpponentState;
    int m_OpponentActionIndex = 0;

    protected override void Awake()
    {
        base.Awake();
        m_StateID = (int)m_State;
        m_AnimatorTag = "Lose";
    }

    public override void DoFirstRun(Hashtable Parameter = null)
    {
        base.DoFirstRun(Parameter);

        // The hundreds of the Lose integer pick the case: 100 plus 1 or 2 for a TKO with blood
        // left, 200 plus LoseAnimation's result for a knockout, and 300 plus the preset KO index
        // otherwise (preset index 2 gives 302).
        int useKOAnimationIndex = m_KOAnimationIndex;
        if (m_KOAnimationIndex == 0)
        {
            if (m_Role.m_RoleData.Blood > 0f)//TKO動畫
            {
                // Random.Range(0, 100) yields 0..99, so this gives 1 or 2, and the shadow stays at
                // Down 0 for a TKO.
                useKOAnimationIndex = Random.Range(0, 100) % 2 + 1;
                m_Animator.SetInteger("Lose", 100 + useKOAnimationIndex);
                m_Role.m_AnimatorShadow.SetInteger("Down", 0);
            }
            else
            {
                // These fields keep their values between KOs, so a key missing from Parameter
                // reuses the opponent state or action index from an earlier call.
                if (Parameter.ContainsKey("RoleState"))
                {
                    m_OpponentState = (ROLE_STATE)Parameter["RoleState"];
                }
                if (Parameter.ContainsKey("ActionIndex"))
                {
                    m_OpponentActionIndex = (int)Parameter["ActionIndex"];
                }
                useKOAnimationIndex = LoseAnimation(m_OpponentState , m_OpponentActionIndex);
                m_Animator.SetInteger("Lose", 200 + useKOAnimationIndex);
                m_Role.m_AnimatorShadow.SetInteger("Down", useKOAnimationIndex);
            }  
        }
        else
        {
            m_Animator.SetInteger("Lose", 300 + useKOAnimationIndex);
            m_Role.m_AnimatorShadow.SetInteger("Down", useKOAnimationIndex);
            if (m_Role.m_RoleType == ROLE_TYPE.PLAYER && CSCameraState.s_instance != null)
            {
                switch (useKOAnimationIndex)
                {
                    case 1:
                        CSCameraState.s_instance.CameraAnimatorState = "Camera_Player_Down_B3End";//趴地面
                        break;
                    case 2:
                        CSCameraState.s_instance.CameraAnimatorState = "Camera_Player_Down_C3End";
                        break;
                }                 
            }
        }

        if (m_Role.m_RoleType == ROLE_TYPE.PLAYER)
        {
            CSAudioManager.m_AudioManager.PlayRoleSound(CSDataCenter.s_instance.m_PlayerRoleInfo.m_sound, "lose");
        }
        
        // KOClimbMax is seeded from KOClimb only when below 0.5, so a value of 0.5 or more carries
        // into DoRun unchanged.
        if (m_Animator.GetFloat("KOClimbMax") < 0.5f)
        {
            m_Animator.SetFloat("KOClimbMax", m_Animator.GetFloat("KOClimb"));
        }
        m_Animator.SetTrigger("LoseTrigger");
        m_Role.m_AnimatorShadow.SetTrigger("Trigger");

        CSGameManager.s_instance.OnGameOverEvent(m_Role.m_RoleType);
    }

    public override void DoRun()
    {
        m_Role.m_FaceManager.AnimationState = CSFaceManager.ANIMATIONSTATE.Down;
        
        //Camera趴地計時控制
        if (m_Animator.GetFloat("KOClimbMax") <= 0.5f && m_Animator.GetFloat("KOClimbMax") > -0.1f)
        {            
            // In (-0.1, 0.5] KOClimbMax falls 0.25 per second until it drops to -0.1 or below and
            // stops, so 0.5 takes about 2.4 s.
            m_Animator.SetFloat("KOClimbMax", m_Animator.GetFloat("KOClimbMax") - Time.deltaTime * 0.25f);
        }
        // In (0.5, 1) it rises 0.5 per second, so 0.6 reaches 1 after 0.8 s; from 1 upward the
        // shadow's Down is reset to 0 every frame.
        if (m_Animator.GetFloat("KOClimbMax") < 1f && m_Animator.GetFloat("KOClimbMax") > 0.5f)
        {
            m_Animator.SetFloat("KOClimbMax", m_Animator.GetFloat("KOClimbMax") + Time.deltaTime * 0.5f);
        }
        else if (m_Animator.GetFloat("KOClimbMax") >= 1f)
        {
            m_Role.m_AnimatorShadow.SetInteger("Down", 0);
        }
    }

    public override void DoLastRun()
    {
        base.DoLastRun();
        m_Animator.SetInteger("Lose", 0);
        m_Animator.SetInteger("TKOTimer", 0);
        m_Role.m_AnimatorShadow.SetInteger("Down", 0);
        m_Role.m_FaceManager.Change();
    }

    //動畫播完呼叫函式
    public override void AnimationFinish(string _State)
    {
        base.AnimationFinish(_State);
    }

    //動畫下的音效
    public override void AnimationEffectAudio(string _EffectAudio)
    {
        base.AnimationEffectAudio(_EffectAudio);
        // The event string must name a FIGHTAUDIO member, otherwise Enum.Parse throws.
        FIGHTAUDIO Audio = (FIGHTAUDIO)System.Enum.Parse(typeof(FIGHTAUDIO), _EffectAudio);
        CSAudioManager.m_AudioManager.PlaySound(true, (int)Audio);

        if (m_Role.m_RoleData.IndexTKO >= m_Role.m_RoleData.Skill_KOCount)
        {
            CSSceneManager.s_instance.TimeScaleController(1.0f);
        }
    }

    public override void AnimationRoleAudio(string _EffectAudio)
    {
        base.AnimationRoleAudio(_EffectAudio);
        // Opponents use the fighting NPC's sound set and players use the player role's; any other
        // role type only gets the slow-motion check below.
        if (m_Role.m_RoleType == ROLE_TYPE.OPPONENT)
        {
            CSAudioManager.m_AudioManager.PlayRoleSound(CSGameManager.s_FightingNpcInfo.m_sound, _EffectAudio);
        }
        else if (m_Role.m_RoleType == ROLE_TYPE.PLAYER)
        {
            CSAudioManager.m_AudioManager.PlayRoleSound(CSDataCenter.s_instance.m_PlayerRoleInfo.m_sound, _EffectAudio);
        }
        if (m_Role.m_RoleData.IndexTKO >= m_Role.m_RoleData.Skill_KOCount && CSCameraState.s_instance != null)
        {
            CSCameraState.s_instance.OnSlowMotion();
        }
    }

    public override void AnimationEnter()
    {
        base.AnimationEnter();
        if (m_Role.m_RoleData.IndexTKO >= m_Role.m_RoleData.Skill_KOCount && CSCameraState.s_instance != null)
        {
            CSCameraState.s_instance.OnCameraZoomOut(1.0f);//TKO漸出。
        }
    }
}
