/*
 * Runs a special skill from the battle skill the game manager currently holds. DoFirstRun asks
 * that battle skill to begin and, if no skill info comes back, returns the role to idle at once.
 * Otherwise it pays the rage cost, sets animator values and UI prompts, and decides whether the
 * skill's buffs are voided. During the animation, events call back into the battle skill (Use on
 * hit or buff, End on finish), and DoDamage and DoBuff apply the effects. While the slow, cut-in
 * and fast camera callbacks run, they take over time scale from DoRun. DoLastRun undoes the UI,
 * attachments, camera and animator changes and starts the skill's cooldown.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class CSState_Skill : CSStateBaseScript 
{
    public const ROLE_STATE m_State = ROLE_STATE.SKILL;

    CSDamageValue DamageValue;
    CSAttackResult AttackResult;
    int m_SkillActionIndex = 0;
    /// <summary>
    /// Null until the battle skill's Begin returns info, and left null if it returns none;
    /// DoDamage, DoBuff and the cooldown in DoLastRun all skip work while it is null.
    /// </summary>
    CSDatabase.SkillInfo m_SkillInfo = null;
    string m_AttachObject;
    int m_AttachPosition = 0;
    /// <summary>
    /// Icon handles returned by the opponent's buff panel, kept so DoLastRun can end each one.
    /// </summary>
    List<int> m_UIBuffIndex = null;
    private bool m_AttackSuccess = false;
    public bool m_SkillBuffDamageInvalid = false;
    /// <summary>
    /// True from AnimationEnter until OnToFastCallBack; while true, DoRun leaves time scale to the
    /// camera callbacks.
    /// </summary>
    public bool m_ControllerTimeScale = false;
    float m_AnimatorSpeed;

    //初始
    protected override void Awake()
    {
        base.Awake();
        m_StateID = (int)m_State;
        m_AnimatorTag = "Skill";
        DamageValue = new CSDamageValue();
        AttackResult = new CSAttackResult();
        m_UIBuffIndex = new List<int>();

        m_SkillActionIndex = 0;
        m_AttackSuccess = false;
    }

    public override void DoFirstRun(Hashtable Parameter = null)
    {
        base.DoFirstRun(Parameter);

        //本局使用次數
        m_Role.m_RoleData.IndexSkill++;
        m_Role.m_IsInSkill = true;

        // Begin runs before any state is set up here, so a null result ends the state without
        // touching rage, UI or the animator.
        m_SkillInfo = CSGameManager.s_instance.m_NowBattleSkill.Do(CSBattleSkillType.Begin, this);
        if (m_SkillInfo == null)
        {
            TheEnd();
            return;
        }

        // Skill damage counts are added to both the total and the skill-only attack counters only
        // when m_target is 1.
        if (m_SkillInfo.m_target == 1)
        {
            CSDatabase.SkillEffect skillEffect = m_SkillInfo.GetSkillAttribute(m_Role.m_RoleType, CSDatabase.SkillAttributeType.Damage);
            m_Role.m_RoleData.IndexAttackTotal += skillEffect.m_DamageCount;
            m_Role.m_RoleData.IndexAttackSkill += skillEffect.m_DamageCount;
        }

        m_Role.m_FaceManager.ChangeState((int)CSFaceManager.ANIMATIONSTATE.Attack);
        m_Animator.SetTrigger("SkillTrigger");
        m_AnimatorSpeed = m_Animator.speed;

        m_Role.m_RoleData.Rage -= m_SkillInfo.GetSkillAttribute(m_Role.m_RoleType, CSDatabase.SkillAttributeType.Cost).m_value;

        // The battle skill decides success; the animator flag and the Use and End calls in later
        // events all depend on this value.
        m_AttackSuccess = CSGameManager.s_instance.m_NowBattleSkill.m_Successful;
        m_Animator.SetBool("SkillSuccess", m_AttackSuccess);

        // The action field is tried as the animator index first; if it fails, the id after its
        // first three characters is used, so id "0301003" parses "01003" as 1003. If both fail,
        // TryParse leaves the index at 0 and the Skill integer is not set.
        if (int.TryParse(m_SkillInfo.m_action, out m_SkillActionIndex))
        {
            m_Animator.SetInteger("Skill", m_SkillActionIndex);
        }
        else if (int.TryParse(m_SkillInfo.m_id.Substring(3), out m_SkillActionIndex))
        {
            m_Animator.SetInteger("Skill", m_SkillActionIndex);
        }

        m_CanDefense = m_SkillInfo.m_canDefense;
        m_CanDodge = m_SkillInfo.m_canDodge;
        m_DodgeDisplayForLeft = m_SkillInfo.m_DodgeDisplayForLeft;

        // Icons go on the opponent's panel for whichever of dodge or block this skill prevents.
        SetUIBuffIcon(m_CanDodge, m_CanDefense);

        // When the player is the target, both prompts show for a skill that can be blocked but not
        // dodged. Otherwise a single prompt shows, left (0) or right (1) by DodgeDisplayForLeft,
        // and only if either response is allowed.
        if ((int)m_Role.m_RoleType == (int)ROLE_TYPE.OPPONENT)
        {
            if(m_CanDefense == true && m_CanDodge == false)
            {
                CSInterfaceGame.s_Skill.ButtonPromptActive(0, true);
                CSInterfaceGame.s_Skill.ButtonPromptActive(1, true);
            }
            else
            {
                int ActiveIndex = 0;
                if (m_DodgeDisplayForLeft == false)
                {
                    ActiveIndex = 1;
                }
                CSInterfaceGame.s_Skill.ButtonPromptActive(ActiveIndex, m_CanDefense || m_CanDodge);
            }
            if (CSInterfaceGame.s_Instance != null)
            {
                CSInterfaceGame.s_Instance.ButtonMainActive(false);
            }
        }

        if (CSCameraState.s_instance != null)
        {
            // The camera state name is the skill's camera name plus _Enemy or _Player, so both
            // variants must exist in the camera animator.
            if ((int)m_Role.m_RoleType == (int)ROLE_TYPE.OPPONENT)
                CSCameraState.s_instance.CameraAnimatorState = m_SkillInfo.m_camera + "_Enemy";
            else
                CSCameraState.s_instance.CameraAnimatorState = m_SkillInfo.m_camera + "_Player";
        }

        if (m_SkillInfo.m_id == "0301003")
        {
            m_Role.m_CSBodyTrail.OnEnableBodyTrail(true);
        }

        CSInterfaceGame.s_Skill.SetEnable(true, m_SkillInfo.m_SkillType == CSDatabase.SkillType.Foul, m_SkillInfo.m_name);
        DamageValue.init();
        AttackResult.init();
        m_AttachObject = string.Empty;
        m_SkillBuffDamageInvalid = false;
        if (m_SkillInfo.m_SkillType == CSDatabase.SkillType.Initiative)
        {
            // Random.Range(1, 100) yields 1..99, so the skill's buffs are voided when the
            // probability exceeds the roll; a probability of 30 voids on rolls 1..29, or 29 in 99.
            int result = Random.Range(1, 100);
            if (m_Role.m_RoleData.Skill_SkillProbabilityInvalid > result)
            {
                m_SkillBuffDamageInvalid = true;
            }
        }
    }

    public override void DoRun()
    {
        if (!m_ControllerTimeScale && m_Role.m_IsStateSync)
        {
            // The animator's TimeScale curve drives global time; zero or negative values are
            // clamped to 0.01 so time never fully stops.
            float timescale = m_Animator.GetFloat("TimeScale") <= 0.0f ? 0.01f : m_Animator.GetFloat("TimeScale");
            CSSceneManager.s_instance.TimeScaleController(timescale);
        }

        if (m_Animator.GetCurrentAnimatorStateInfo(0).IsTag(m_AnimatorTag) && m_Role.m_ThumpHit)
        {
            // After a thump hit, speed follows the Thump curve, with 0 or less treated as 1. Once
            // the curve reaches 1 the thump flag clears and the last speed stays set.
            float ThumpTimeScale = m_Animator.GetFloat("Thump") <= 0.0f ? 1.0f : m_Animator.GetFloat("Thump");
            m_Animator.speed = m_AnimatorSpeed * ThumpTimeScale;
            if (ThumpTimeScale >= 1.0f)
            {
                m_Role.m_ThumpHit = false;
            }
        }
    }

    public override void DoLastRun()
    {
        base.DoLastRun();

        CSInterfaceGame.s_Skill.SetEnable(false, false, string.Empty);

        if (CSInterfaceGame.s_Instance != null)
        {
            CSInterfaceGame.s_Instance.ButtonMainActive(true);
        }

        if (m_Role.m_IsInCounterattack == true)
        {
            m_Role.OnLeaveSlowMotion();
        }

        m_AttackSuccess = false;
        m_Animator.SetInteger("Skill", 0);
        m_Animator.SetBool("SkillSuccess", m_AttackSuccess);
        m_Animator.speed = 1.0f;
        m_Role.m_IsInSkill = false;
        m_Role.m_FaceManager.Change();
        
        CSGameManager.s_IsInSkillOfDodge = false;

        //清除UI上Buff的Icon
        if (CSInterfaceGame.s_Instance != null)
        {
            // The buff handles are ended only when the game interface exists, but the list is
            // cleared either way, so handles from this run never carry into the next.
            for (int i = 0; i < m_UIBuffIndex.Count; i++)
            {
                CSInterfaceGame.s_Instance.m_Buff[(int)m_Role.m_OpponentRole.m_RoleType].End(m_UIBuffIndex[i]);
            }
        }        
        m_UIBuffIndex.Clear();

        //清除血包
        if (m_AttachObject != string.Empty)
        {
            // Anything still attached by AnimationAttachObject is detached using the stored
            // position.
            m_Role.AttackAndDetackObject(false, m_AttachPosition, m_AttachObject);
        }
        if (CSCameraState.s_instance != null && CSCameraState.s_instance.CameraAnimatorState.Substring(0, 12) == "Camera_Skill")
        {            
            CSCameraState.s_instance.CameraAnimatorState = "Camera_Battle02";
        }

        m_Role.m_CSBodyTrail.OnEnableBodyTrail(false);

        if (m_SkillInfo != null)
        {
            // The cooldown is tied to the skill slot at the battle skill's index and uses the
            // CDTime value for this role type.
            m_Role.m_RoleData.SkillUseTimer(m_Role.m_RoleData.m_SkillData[CSGameManager.s_instance.m_NowBattleSkill.m_Index], m_SkillInfo.GetSkillAttribute(m_Role.m_RoleType, CSDatabase.SkillAttributeType.CDTime).m_value);
        }
    }

    public void DoDamage(CSRoleStateManager targetRole, float tempDamageDurable, float tempDamageBlood, float tempDamageDizzy, float tempDamageDizztTimer)
    {
        // Without skill info no damage is sent; the damage value is otherwise filled from the
        // skill's fist type and the numbers passed in by the battle skill.
        if (m_SkillInfo != null)
        {
            DamageValue.m_OpponentDefense = CalculateOpponentDefense(m_SkillInfo.m_fist);
            DamageValue.m_EffectName = EffectDefense(m_SkillInfo.m_fist, DamageValue.m_EffectName, DamageValue.m_OpponentDefense);
            DamageValue.m_BloodTotal = CalculateDamageBlood(m_SkillInfo.m_fist, tempDamageBlood);

            // Durability damage is half the computed blood damage plus the passed value, so 40
            // blood and 10 durable gives 30; dizzy always gets 15 added.
            DamageValue.m_Durable = DamageValue.m_BloodTotal * 0.5f + tempDamageDurable;
            DamageValue.m_Dizzy = tempDamageDizzy + 15.0f;
            DamageValue.m_DizzyTime = tempDamageDizztTimer;
            DamageValue.m_Rage_Normal = 20.0f;
            DamageValue.m_Rage_Crit = 30.0f;
            DamageValue.m_State = ROLE_STATE.SKILL;
            DamageValue.m_SkillType = m_SkillInfo.m_SkillType;
            DamageValue.m_ActionIndex = m_Animator.GetInteger("Skill");
            DamageValue.m_AttackerType = m_Role.m_RoleType;

            DamageValue.m_SkillBuffDamageInvalid = m_SkillBuffDamageInvalid;


            // The target returns its own result, and this replaces the stored AttackResult that
            // DoBuff reads later.
            AttackResult = targetRole.OnDamage(DamageValue);

            m_Role.OnDamageResult(AttackResult);
        }
    }

    public void DoBuff(CSRoleStateManager targetRole, float tempReduceDamage, float tempCantUseUpper, float tempJabInvincible, float tempCantUseHook, float tempCantUseJab)
    {
        // Voided buffs and missing skill info skip every buff. The three CantUse buffs also need
        // the last DoDamage to have succeeded, while ReduceDamage and InvincibleJab apply
        // regardless, and any zero value is skipped.
        if (m_SkillBuffDamageInvalid == false && m_SkillInfo != null)
        {
            if (tempReduceDamage != 0f)
            {
                targetRole.BuffState[(int)ROLE_BUFFSTATE.ReduceDamage].Use(tempReduceDamage);
            }
            if (tempCantUseUpper != 0f && AttackResult.m_ResultAttack == RESULT_ATTACK.SUCC)
            {
                targetRole.BuffState[(int)ROLE_BUFFSTATE.CantUseUpper].Use(tempCantUseUpper);
            }
            if (tempCantUseHook != 0f && AttackResult.m_ResultAttack == RESULT_ATTACK.SUCC)
            {
                targetRole.BuffState[(int)ROLE_BUFFSTATE.CantUseHook].Use(tempCantUseHook);
            }
            if (tempCantUseJab != 0f && AttackResult.m_ResultAttack == RESULT_ATTACK.SUCC)
            {
                targetRole.BuffState[(int)ROLE_BUFFSTATE.CantUseJab].Use(tempCantUseJab);
            }
            if (tempJabInvincible != 0f )
            {
                targetRole.BuffState[(int)ROLE_BUFFSTATE.InvincibleJab].Use(tempJabInvincible);
            }
        }
    }

    //事件
    public override void AnimationStart()
    {
        base.AnimationStart();

        if (CSInterfaceGame.s_Instance != null)
        {
            CSInterfaceGame.s_Instance.HideCombineUI();
        }
        
    }

    public override void AnimationHit(string _EffectObj)
    {
        // The hit is parsed into DamageValue before Use runs, so the battle skill's DoDamage call
        // sees the hit's effect data.
        ParseEventHit(_EffectObj, DamageValue);

        CSGameManager.s_IsInSkillOfDodge = false;
      
        //事件中途判斷
        if (m_AttackSuccess == true)
        {
            // Only a successful skill applies its effects here; failed skills call Use from
            // AnimationForSkill instead.
            CSGameManager.s_instance.m_NowBattleSkill.Do(CSBattleSkillType.Use, this);
        }

        if ((int)m_Role.m_RoleType == (int)ROLE_TYPE.OPPONENT)
        {
            CSInterfaceGame.s_Skill.ButtonPromptActive(0, false);
            CSInterfaceGame.s_Skill.ButtonPromptActive(1, false);
        }
    }

    public override void AnimationFinish(string _State)
    {
        base.AnimationFinish(_State);

        //事件結束判斷
        if (m_AttackSuccess == true)
        {
            CSGameManager.s_instance.m_NowBattleSkill.Do(CSBattleSkillType.End, this);
        }

        // In the tutorial, a role that cannot take commands advances the tutorial. If its first
        // skill slot has info, the opponent is given control and its first battle skill is played
        // as the current one.
        if (CSTutorialManager.Instance.IsInTutorial() && m_Role.m_TutorialCanCommand == false)
        {
            //大絕教學
            CSTutorialManager.Instance.DoTutorial(null);
            if (m_Role.m_RoleData.m_SkillData[0].m_SkillInfo != null)
            {
                m_Role.m_OpponentRole.m_TutorialCanCommand = true;
                CSGameManager.s_instance.m_NowBattleSkill = m_Role.m_OpponentRole.m_RoleData.m_BattleSkill[0]; 
                CSGameManager.s_instance.m_NowBattleSkill.Play();
            }            
        }

        TheEnd();
    }

    public override void AnimationEnter()
    {
        base.AnimationEnter();

        // This starts the slow, cut-in and fast callback chain; DoRun stops driving time scale
        // until OnToFastCallBack clears the flag.
        m_ControllerTimeScale = true;
        if (CSCameraState.s_instance != null)
        {
            CSCameraState.s_instance.OnTimeToSlow(OnToSlowCallBack);
        }
    }

    /// <summary>
    /// Only the player gets the cut-in, and its callback continues the chain; other roles go
    /// straight to the speed-up.
    /// </summary>
    public void OnToSlowCallBack()
    {
        if (m_Role.m_RoleType == ROLE_TYPE.PLAYER)
        {
            CSInterfaceGame.s_Skill.SkillCutIn(m_Role.m_RoleType, OnCutInCallBack);
        }
        else
            OnCutInCallBack();
    }

    public void OnCutInCallBack()
    {
        if (CSCameraState.s_instance != null)
        {
            CSCameraState.s_instance.OnTimeToFast(true, OnToFastCallBack);
        }
    }

    public void OnToFastCallBack()
    {
        m_ControllerTimeScale = false;
    }

    public override void AnimationEffectAudio(string _EffectAudio)
    {
        base.AnimationEffectAudio(_EffectAudio);
        CSAudioManager.m_AudioManager.PlayRoleSound("Skill", _EffectAudio);
    }

    public override void AnimationEffectObj(string str)
    {
        base.AnimationEffectObj(str);
    }

    public override void AnimationAttachObject(string str)
    {
        base.AnimationAttachObject(str);
        // The event string is "name,index", for example "obj,2" for object obj at position 2; a
        // failed parse leaves the index at 0.
        string[] parameter = str.Split(',');
        int Index = 0;
        int.TryParse(parameter[1], out Index);
        m_Role.AttackAndDetackObject(true, Index, parameter[0]);

        // Only the latest attached object is remembered for cleanup in DoLastRun.
        m_AttachObject = parameter[0];
        m_AttachPosition = Index;
    }

    public override void AnimationDetachObject(string str)
    {
        base.AnimationDetachObject(str);
        string[] parameter = str.Split(',');
        int Index = 0;
        int.TryParse(parameter[1], out Index);
        m_Role.AttackAndDetackObject(false, Index, parameter[0]);
    }

    // 撥放音檔
    public override void AnimationRoleAudio(string _RoleAudio)
    {
        base.AnimationRoleAudio(_RoleAudio);
        // "sp" becomes "sp1" or "sp2" at random before the voice is looked up.
        if (_RoleAudio == "sp")
        {
            _RoleAudio += (Random.Range(0, 100) % 2 + 1).ToString();
        }

        if (m_Role.m_RoleType == ROLE_TYPE.OPPONENT)
        {
            CSAudioManager.m_AudioManager.PlayRoleSound(CSGameManager.s_FightingNpcInfo.m_sound, _RoleAudio);
        }
        else if (m_Role.m_RoleType == ROLE_TYPE.PLAYER)
        {
            CSAudioManager.m_AudioManager.PlayRoleSound(CSDataCenter.s_instance.m_PlayerRoleInfo.m_sound, _RoleAudio);
        }
    }

    //設定對方身上的Buff Icon
    public void SetUIBuffIcon(bool Dodge, bool Block)
    {
        string buffKey = string.Empty;
        if (Dodge == false)//無閃避
        {
            buffKey = "Icon_Buff_undodge";
            if (CSInterfaceGame.s_Instance != null)
            {
                m_UIBuffIndex.Add(CSInterfaceGame.s_Instance.m_Buff[(int)m_Role.m_OpponentRole.m_RoleType].Use(buffKey));
            }
        }
        if (Block == false)//不可格擋
        {
            buffKey = "Icon_Buff_undef";
            if (CSInterfaceGame.s_Instance != null)
            {
                m_UIBuffIndex.Add(CSInterfaceGame.s_Instance.m_Buff[(int)m_Role.m_OpponentRole.m_RoleType].Use(buffKey));
            }
        }
    }

    public override void AnimationForSkill()
    {
        // A failed skill shows a miss (when the text UI exists) and still calls Use so the battle
        // skill can run its failed path. A successful one shocks the opponent only for action
        // indexes 5009 to 5011.
        if (!m_AttackSuccess)
        {
            if (CSInterfaceGame.s_Text != null)
                CSInterfaceGame.s_Text.PlayMiss();

            CSGameManager.s_instance.m_NowBattleSkill.Do(CSBattleSkillType.Use, this);
        }
        else
        {
            base.AnimationForSkill();
            switch (m_SkillActionIndex)
            {
                case 5009://波動拳
                case 5010://電光拳
                case 5011://怒火重車(搶道拳)
                    m_Role.m_OpponentRole.ChangeState((int)ROLE_STATE.SHOCK, CSGlobalScript.s_ForSkillParameter(m_SkillActionIndex));
                    break;
            }
        }
    }

    /// <summary>
    /// 召喚、分身出現
    /// </summary>
    public override void AnimationSkillBuff()
    {
        base.AnimationSkillBuff();
        if (m_AttackSuccess == true)
        {
            CSGameManager.s_instance.m_NowBattleSkill.Do(CSBattleSkillType.Use, this);
        }
    }
    
    void TheEnd()
    {
        // Returns the role to idle and restores the combined UI; used both for a missing skill and
        // after the finish animation.
        m_Role.ChangeState((int)ROLE_STATE.IDLE);

        if (CSInterfaceGame.s_Instance != null)
        {
            CSInterfaceGame.s_Instance.ShowCombineUI(false);
        }
    }
}
