/*
 * Runs the in-battle skill panel. Init binds up to two skill buttons to the player's fight skills
 * and loads the cut-in portrait, and Run pushes each skill's cooldown fraction into its button on
 * every call. SetEnable and ButtonPromptActive switch between the skill buttons and
 * CSInterfaceGame's main command mode, forcing COMMAND_STATE.None while their overlay is up and
 * restoring CSCommandManager.s_CommandState afterwards. SkillCutIn stores a callback in
 * m_SkillCutInCallback and starts a timed set of tweens. For a player cut-in, the portrait's last
 * move calls SkillCutInOver, which hides the cut-in and runs that callback.
 */
using Holoville.HOTween;
using System;
using UnityEngine;

public class CSInterfaceGameSkill : MonoBehaviour
{
	public void Init()
	{
		this.m_EffectSpeedLine.gameObject.SetActive(false);
		// Both singletons are checked because the button setup reads fight data and the portrait
		// lookup reads the database; if either is missing, the buttons keep their default state.
		if (CSGameManager.s_instance != null && CSDatabase.instance != null)
		{
			CSRoleFightInfo csroleFightInfo = CSGameManager.s_instance.m_RoleFightInfo[ROLE_TYPE.PLAYER];
			this.m_Btn_Skill[0].SetSkill(csroleFightInfo.m_SkillData[0].m_SkillID);
			// The second button is bound only when the VIP skill amount is exactly 2; any other
			// value hides it. ButtonSkillActive uses the same test, so the button stays hidden
			// later too.
			if (CSDataCenter.s_instance.m_VIP.m_SkillAmount == 2)
			{
				this.m_Btn_Skill[1].SetSkill(csroleFightInfo.m_SkillData[1].m_SkillID);
			}
			else
			{
				this.m_Btn_Skill[1].gameObject.SetActive(false);
			}
			CSDatabase.RoleInfo roleInfoById = CSDatabase.instance.GetRoleInfoById(CSDataCenter.m_PKRoleInfo.RoleID);
			this.m_SkillCutIn_Player.SetTexture("Role_Skill", "Texture/Character/" + roleInfoById.m_id, -1, null);
		}
	}

	public void Run()
	{
		if (CSGameManager.s_instance != null)
		{
			// The player's current role data is read here, not m_RoleFightInfo as in Init. Both
			// slots are read every call, so the player must have at least two skill data entries.
			this.m_Btn_Skill[0].SetCDTime(CSGameManager.s_instance.m_RolePlayer.m_RoleData.m_SkillData[0].PercentSkillCdTime);
			this.m_Btn_Skill[1].SetCDTime(CSGameManager.s_instance.m_RolePlayer.m_RoleData.m_SkillData[1].PercentSkillCdTime);
		}
	}

	/// <summary>
	/// Showing this panel (enable true) hides the skill buttons, and hiding it shows them again.
	/// The skill label is always switched on here and is only switched off in SkillCutInOver.
	/// </summary>
	public void SetEnable(bool enable, bool isFoul = false, string skillName = "")
	{
		base.gameObject.SetActive(enable);
		this.ButtonSkillActive(!enable);
		this.m_TextSkillFoul.gameObject.SetActive(isFoul);
		this.m_TextSkill.gameObject.SetActive(true);
		this.m_TextSkill.text = skillName;
		if (CSInterfaceGame.s_Instance != null)
		{
			if (enable)
			{
				CSInterfaceGame.s_Instance.ModeCommand(COMMAND_STATE.None);
			}
			else
			{
				CSInterfaceGame.s_Instance.ModeCommand(CSCommandManager.s_CommandState);
			}
		}
	}

	/// <summary>
	/// Changes the button state and the matching rocker and button prompt effects together, so they
	/// stay in step for the same index.
	/// </summary>
	public void CanUseSkillButton(int Index)
	{
		this.m_Btn_Skill[Index].CanUseSkillButton();
		if (CSInterfaceGame.s_Instance != null)
		{
			CSInterfaceGame.s_Instance.SetRockerPromptEffect(true, Index);
			CSInterfaceGame.s_Instance.SetButtonPromptEffect(true, Index);
		}
	}

	public void CannotUseSkillButton(int Index)
	{
		this.m_Btn_Skill[Index].CannotUseSkillButton();
		if (CSInterfaceGame.s_Instance != null)
		{
			CSInterfaceGame.s_Instance.SetRockerPromptEffect(false, Index);
			CSInterfaceGame.s_Instance.SetButtonPromptEffect(false, Index);
		}
	}

	public void SetSkillHeartEnable(int Index, bool enable)
	{
		// Auto fight forces the heart indicator off, but a false request is always passed through.
		if (enable && CSGameManager.s_InAutoFight)
		{
			enable = false;
		}
		this.m_Btn_Skill[Index].SetHeartEnable(enable);
	}

	public void SetSkillRageEnable(int Index, bool enable)
	{
		if (enable && CSGameManager.s_InAutoFight)
		{
			enable = false;
		}
		this.m_Btn_Skill[Index].SetRageEnable(enable);
	}

	/// <summary>
	/// BALive is notified before the skill plays. Index picks the player's m_BattleSkill slot,
	/// which becomes the manager's current battle skill.
	/// </summary>
	public void UseSkill(int Index)
	{
		BALive.OnLocalSkill(Index);
		CSRoleFightInfo csroleFightInfo = CSGameManager.s_instance.m_RoleFightInfo[ROLE_TYPE.PLAYER];
		CSGameManager.s_instance.m_NowBattleSkill = csroleFightInfo.m_BattleSkill[Index];
		CSGameManager.s_instance.m_NowBattleSkill.Play();
	}

	/// <summary>
	/// The portrait starts at x = -2 × Screen.width, far off the left edge, before its move tweens
	/// run. The white flash and background tweens run for every role type.
	/// </summary>
	public void SkillCutIn(ROLE_TYPE m_type, Action SkillCutInCallback, string SkillId = "")
	{
		this.m_SkillCutInObj.SetActive(true);
		this.m_SkillCutInCallback = SkillCutInCallback;
		this.m_SkillCutIn_Player.transform.localPosition = new Vector3(Screen.width * -2f, 0f, this.m_SkillCutIn_Player.transform.localPosition.z);
		this.m_SkillCutIn_Player.gameObject.SetActive(m_type == ROLE_TYPE.PLAYER);
		this.SkillCutInBG_White();
		if (m_type == ROLE_TYPE.PLAYER)
		{
			this.SkillCutIn_Player();
		}
		this.SkillCutInBG();
	}

	private void SkillCutInBG_White()
	{
		// Every duration and delay is divided by s_TimeSpeed, so with s_TimeSpeed 2 a 0.47 s tween
		// takes 0.235 s. TimeScaleIndependentUpdate keeps the timing free of Time.timeScale. The
		// flash snaps to zero height, grows to full height over 0.17 s after 0.1 s, then shrinks
		// over 0.47 s starting at 0.2 s.
		CSCommonFunctionScript.LocalScaleTo(this.m_SkillCutInBG_White.transform, new Vector3(1f, 0f, 1f), 0f / CSGameManager.s_TimeSpeed, EaseType.EaseInSine, null, 0f / CSGameManager.s_TimeSpeed, false, UpdateType.TimeScaleIndependentUpdate);
		CSCommonFunctionScript.LocalScaleTo(this.m_SkillCutInBG_White.transform, new Vector3(1f, 1f, 1f), 0.17f / CSGameManager.s_TimeSpeed, EaseType.EaseInSine, null, 0.1f / CSGameManager.s_TimeSpeed, false, UpdateType.TimeScaleIndependentUpdate);
		CSCommonFunctionScript.LocalScaleTo(this.m_SkillCutInBG_White.transform, new Vector3(1f, 0f, 1f), 0.47f / CSGameManager.s_TimeSpeed, EaseType.EaseInSine, null, 0.2f / CSGameManager.s_TimeSpeed, false, UpdateType.TimeScaleIndependentUpdate);
	}

	private void SkillCutIn_Player()
	{
		// At speed 1 the portrait slides to -5% of the background width at 0.2 s, drifts to +5%
		// over 1 s from 0.35 s, and exits to twice the width at 1.35 s. SkillCutInOver fires when
		// this exit ends, about 1.5 s in.
		CSCommonFunctionScript.LocalMoveTo(this.m_SkillCutIn_Player.transform, new Vector3((float)this.m_SkillCutInBG.width * -0.05f, 0f, 0f), 0.15f / CSGameManager.s_TimeSpeed, EaseType.EaseInSine, null, 0.2f / CSGameManager.s_TimeSpeed, UpdateType.TimeScaleIndependentUpdate);
		CSCommonFunctionScript.LocalMoveTo(this.m_SkillCutIn_Player.transform, new Vector3((float)this.m_SkillCutInBG.width * 0.05f, 0f, 0f), 1f / CSGameManager.s_TimeSpeed, EaseType.EaseInSine, null, 0.35f / CSGameManager.s_TimeSpeed, UpdateType.TimeScaleIndependentUpdate);
		CSCommonFunctionScript.LocalMoveTo(this.m_SkillCutIn_Player.transform, new Vector3((float)this.m_SkillCutInBG.width * 2f, 0f, 0f), 0.15f / CSGameManager.s_TimeSpeed, EaseType.EaseInSine, new Holoville.HOTween.Core.TweenDelegate.TweenCallback(this.SkillCutInOver), 1.35f / CSGameManager.s_TimeSpeed, UpdateType.TimeScaleIndependentUpdate);
	}

	private void SkillCutIn_Enemy()
	{
		// Mirrors the player sequence in the opposite direction and also ends in SkillCutInOver.
		CSCommonFunctionScript.LocalMoveTo(this.m_SkillCutIn_Enemy.transform, new Vector3((float)this.m_SkillCutInBG.width * 0.05f, 0f, 0f), 0.15f / CSGameManager.s_TimeSpeed, EaseType.EaseInSine, null, 0.2f / CSGameManager.s_TimeSpeed, UpdateType.TimeScaleIndependentUpdate);
		CSCommonFunctionScript.LocalMoveTo(this.m_SkillCutIn_Enemy.transform, new Vector3((float)this.m_SkillCutInBG.width * -0.05f, 0f, 0f), 1f / CSGameManager.s_TimeSpeed, EaseType.EaseInSine, null, 0.35f / CSGameManager.s_TimeSpeed, UpdateType.TimeScaleIndependentUpdate);
		CSCommonFunctionScript.LocalMoveTo(this.m_SkillCutIn_Enemy.transform, new Vector3((float)this.m_SkillCutInBG.width * -2f, 0f, 0f), 0.15f / CSGameManager.s_TimeSpeed, EaseType.EaseInSine, new Holoville.HOTween.Core.TweenDelegate.TweenCallback(this.SkillCutInOver), 1.35f / CSGameManager.s_TimeSpeed, UpdateType.TimeScaleIndependentUpdate);
	}

	private void SkillCutInBG()
	{
		// The background fades in over 0.25 s and fades out over 1.2 s from 0.3 s. At the same
		// time it snaps to 0.8 height and collapses to zero height over that same 1.2 s window.
		CSCommonFunctionScript.AlphaBlending(this.m_SkillCutInBG, 0.25f / CSGameManager.s_TimeSpeed, 1f, null, 0f / CSGameManager.s_TimeSpeed, EaseType.EaseOutSine, UpdateType.TimeScaleIndependentUpdate);
		CSCommonFunctionScript.AlphaBlending(this.m_SkillCutInBG, 1.2f / CSGameManager.s_TimeSpeed, 0f, null, 0.3f / CSGameManager.s_TimeSpeed, EaseType.EaseOutSine, UpdateType.TimeScaleIndependentUpdate);
		CSCommonFunctionScript.LocalScaleTo(this.m_SkillCutInBG.transform, new Vector3(1f, 0.8f, 1f), 0f / CSGameManager.s_TimeSpeed, EaseType.EaseInSine, null, 0f / CSGameManager.s_TimeSpeed, false, UpdateType.TimeScaleIndependentUpdate);
		CSCommonFunctionScript.LocalScaleTo(this.m_SkillCutInBG.transform, new Vector3(1f, 0f, 1f), 1.2f / CSGameManager.s_TimeSpeed, EaseType.EaseInSine, null, 0.3f / CSGameManager.s_TimeSpeed, false, UpdateType.TimeScaleIndependentUpdate);
	}

	private void SkillCutInOver()
	{
		// The cut-in object is hidden before the stored callback runs, and both skill labels are
		// cleared after it.
		this.m_SkillCutInObj.SetActive(false);
		this.m_SkillCutInCallback();
		this.m_TextSkill.gameObject.SetActive(false);
		this.m_TextSkillFoul.gameObject.SetActive(false);
	}

	/// <summary>
	/// The second button is only updated while CSInterfaceGame exists, and even then only when two
	/// skills are allowed.
	/// </summary>
	public void ButtonSkillActive(bool enable)
	{
		this.m_Btn_Skill[0].SkillButtonEnable(enable);
		if (CSInterfaceGame.s_Instance != null)
		{
			this.m_Btn_Skill[1].SkillButtonEnable(enable && CSDataCenter.s_instance.m_VIP.m_SkillAmount == 2);
		}
	}

	public void ButtonPromptActive(int index, bool enable)
	{
		// Auto fight suppresses prompts. When a prompt is shown, the main buttons are hidden and
		// the command mode goes to None.
		if (enable && CSGameManager.s_InAutoFight)
		{
			enable = false;
		}
		if (CSInterfaceGame.s_Instance != null)
		{
			CSInterfaceGame.s_Instance.ButtonMainActive(!enable);
			if (enable)
			{
				CSInterfaceGame.s_Instance.ModeCommand(COMMAND_STATE.None);
			}
			else
			{
				CSInterfaceGame.s_Instance.ModeCommand(CSCommandManager.s_CommandState);
			}
		}
		// Both prompt objects follow enable whatever the index, while only the effect at index is
		// toggled.
		this.m_Btn_Prompt[0].SetActive(enable);
		this.m_Btn_Prompt[1].SetActive(enable);
		this.m_EffectPrompt[index].enabled = enable;
	}

	public void ModeCommand(int index, COMMAND_STATE state)
	{
		this.m_Btn_Skill[index].ModeCommand(state);
	}

	public bool CheckUseSkill(int index)
	{
		return this.m_Btn_Skill[index].CheckUseSkill();
	}

	public void Use(int index)
	{
		this.m_Btn_Skill[index].Use();
	}

	/// <summary>
	/// Returns an empty string when the slot has no skill info, for example when SetSkill found no
	/// matching ID.
	/// </summary>
	public string GetName(int index)
	{
		string result = string.Empty;
		if (this.m_Btn_Skill[index].m_SkillInfo != null)
		{
			result = this.m_Btn_Skill[index].m_SkillInfo.m_name;
		}
		return result;
	}

	/// <summary>
	/// Indexed by skill slot. Init and Run use entries 0 and 1.
	/// </summary>
	[SerializeField]
	private CSInterfaceGameSkillItem[] m_Btn_Skill;

	[SerializeField]
	private GameObject[] m_Btn_Prompt;

	[SerializeField]
	private TweenScale[] m_EffectPrompt;

	[SerializeField]
	private UISprite m_EffectSpeedLine;

	[SerializeField]
	private GameObject m_SkillCutInObj;

	[SerializeField]
	private UITexture m_SkillCutInBG_White;

	[SerializeField]
	private UITexture m_SkillCutInBG;

	[SerializeField]
	private CSTexture m_SkillCutIn_Player;

	[SerializeField]
	private CSTexture m_SkillCutIn_Enemy;

	[SerializeField]
	private UILabel m_TextSkill;

	[SerializeField]
	private UILabel m_TextSkillFoul;

	/// <summary>
	/// Set by SkillCutIn and invoked once by SkillCutInOver.
	/// </summary>
	private Action m_SkillCutInCallback;
}
