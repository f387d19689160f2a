/*
 * Runs one skill button. SetSkill looks up the skill, caches its cost, cooldown, damage, success
 * and HP-threshold attributes, and decides from the player's rage and health whether the skill is
 * usable. It also fills up to four coloured requirement lines into a tooltip. m_NowState remembers
 * the last usability applied (1 unusable, 2 usable), so repeated calls do not redo the visual
 * changes. A click goes ClickSkill → Use → CheckUseSkill, then back to the panel's UseSkill with
 * this item's m_Index. The tooltip show and hide handlers also step a tutorial forward.
 */
using UnityEngine;

public class CSInterfaceGameSkillItem : MonoBehaviour
{
	private void Start()
	{
		// In auto fight the whole item is hidden at start.
		if (CSGameManager.s_InAutoFight)
		{
			base.gameObject.SetActive(false);
		}
	}

	private void OnEnable()
	{
		// The requirement tooltip is hidden each time the item becomes active, so it never
		// reappears left open.
		this.m_NeedMessage.gameObject.SetActive(false);
	}

	public void SetSkill(string SkillID)
	{
		this.m_SkillInfo = CSDatabase.instance.GetSkillInfoById(SkillID);
		// An unknown ID hides the button and blanks the icon. It leaves the item unusable, with
		// m_SkillInfo null, which the other methods check.
		if (this.m_SkillInfo == null)
		{
			this.m_SkillButton.gameObject.SetActive(false);
			this.m_SkillIcon.spriteName = "NULL";
			this.CannotUseSkillButton();
			this.SetHeartEnable(false);
			return;
		}
		this.m_SkillEffectCdTime = this.m_SkillInfo.GetSkillAttribute(ROLE_TYPE.PLAYER, CSDatabase.SkillAttributeType.CDTime);
		this.m_SkillEffectDamage = this.m_SkillInfo.GetSkillAttribute(ROLE_TYPE.PLAYER, CSDatabase.SkillAttributeType.Damage);
		this.m_SkillEffectCost = this.m_SkillInfo.GetSkillAttribute(ROLE_TYPE.PLAYER, CSDatabase.SkillAttributeType.Cost);
		this.m_SkillEffectSuccess = this.m_SkillInfo.GetSkillAttribute(ROLE_TYPE.PLAYER, CSDatabase.SkillAttributeType.Success);
		this.m_SkillEffectHpLess = this.m_SkillInfo.GetSkillAttribute(ROLE_TYPE.PLAYER, CSDatabase.SkillAttributeType.HpLess);
		this.m_SkillIcon.spriteName = this.m_SkillInfo.m_icon;
		CSRoleFightInfo csroleFightInfo = CSGameManager.s_instance.m_RoleFightInfo[ROLE_TYPE.PLAYER];
		// A null attribute means there is no requirement. For example, cost 30 with Rage 25 fails,
		// and an HpLess of 50 with PercentBlood 40 passes. Both conditions must hold for the skill
		// to be usable.
		if ((this.m_SkillEffectCost == null || (float)csroleFightInfo.Rage >= this.m_SkillEffectCost.m_value) && (this.m_SkillEffectHpLess == null || csroleFightInfo.PercentBlood <= this.m_SkillEffectHpLess.m_value))
		{
			this.CanUseSkillButton();
		}
		else
		{
			this.CannotUseSkillButton();
		}
		// The tooltip starts 250 wide. Each shown line widens it to its label width plus 50 when
		// that is larger, so a 230-wide label gives 280.
		this.m_NeedMessage.width = 250;
		CSUITrainingSuperSkillLearnItem csuitrainingSuperSkillLearnItem = this.m_NeedContent[0];
		if (csuitrainingSuperSkillLearnItem != null)
		{
			csuitrainingSuperSkillLearnItem.gameObject.SetActive(false);
		}
		if (this.m_SkillEffectCost != null)
		{
			csuitrainingSuperSkillLearnItem.gameObject.SetActive(true);
			// Each requirement line has its own colour: yellow for cost, white for cooldown, green
			// for the HP threshold and cyan for success.
			this.m_color = CSColor.GetBBCode(byte.MaxValue, byte.MaxValue, 0);
			csuitrainingSuperSkillLearnItem.SetData(this.m_SkillInfo, this.m_SkillEffectCost, this.m_color);
			if (csuitrainingSuperSkillLearnItem.GetComponent<UILabel>().width + 50 > this.m_NeedMessage.width)
			{
				this.m_NeedMessage.width = csuitrainingSuperSkillLearnItem.GetComponent<UILabel>().width + 50;
			}
		}
		csuitrainingSuperSkillLearnItem = this.m_NeedContent[1];
		if (csuitrainingSuperSkillLearnItem != null)
		{
			csuitrainingSuperSkillLearnItem.gameObject.SetActive(false);
		}
		if (this.m_SkillEffectCdTime != null)
		{
			csuitrainingSuperSkillLearnItem.gameObject.SetActive(true);
			this.m_color = CSColor.GetBBCode(byte.MaxValue, byte.MaxValue, byte.MaxValue);
			csuitrainingSuperSkillLearnItem.SetData(this.m_SkillInfo, this.m_SkillEffectCdTime, this.m_color);
			if (csuitrainingSuperSkillLearnItem.GetComponent<UILabel>().width + 50 > this.m_NeedMessage.width)
			{
				this.m_NeedMessage.width = csuitrainingSuperSkillLearnItem.GetComponent<UILabel>().width + 50;
			}
		}
		csuitrainingSuperSkillLearnItem = this.m_NeedContent[2];
		if (csuitrainingSuperSkillLearnItem != null)
		{
			csuitrainingSuperSkillLearnItem.gameObject.SetActive(false);
		}
		if (this.m_SkillEffectHpLess != null)
		{
			csuitrainingSuperSkillLearnItem.gameObject.SetActive(true);
			this.m_color = CSColor.GetBBCode(33, 240, 76);
			csuitrainingSuperSkillLearnItem.SetData(this.m_SkillInfo, this.m_SkillEffectHpLess, this.m_color);
			if (csuitrainingSuperSkillLearnItem.GetComponent<UILabel>().width + 50 > this.m_NeedMessage.width)
			{
				this.m_NeedMessage.width = csuitrainingSuperSkillLearnItem.GetComponent<UILabel>().width + 50;
			}
		}
		csuitrainingSuperSkillLearnItem = this.m_NeedContent[3];
		if (csuitrainingSuperSkillLearnItem != null)
		{
			csuitrainingSuperSkillLearnItem.gameObject.SetActive(false);
		}
		if (this.m_SkillEffectSuccess != null)
		{
			csuitrainingSuperSkillLearnItem.gameObject.SetActive(true);
			this.m_color = CSColor.GetBBCode(0, byte.MaxValue, byte.MaxValue);
			csuitrainingSuperSkillLearnItem.SetData(this.m_SkillInfo, this.m_SkillEffectSuccess, this.m_color);
			if (csuitrainingSuperSkillLearnItem.GetComponent<UILabel>().width + 50 > this.m_NeedMessage.width)
			{
				this.m_NeedMessage.width = csuitrainingSuperSkillLearnItem.GetComponent<UILabel>().width + 50;
			}
		}
	}

	public void SetCDTime(float CDTime)
	{
		// CDTime is a fill fraction, and the cooldown prompt shows while it is above zero.
		this.m_SkillCD.fillAmount = CDTime;
		this.m_NeedPromptTime.gameObject.SetActive(CDTime > 0f);
	}

	public void SetHeartEnable(bool enable)
	{
		// Without a skill, the indicators stay off whatever the caller asks.
		if (this.m_SkillInfo == null)
		{
			enable = false;
		}
		this.m_SkillHeart.gameObject.SetActive(enable);
		this.m_NeedPromptBlood.gameObject.SetActive(enable);
	}

	public void SetRageEnable(bool enable)
	{
		if (this.m_SkillInfo == null)
		{
			enable = false;
		}
		this.m_NeedPromptCost.gameObject.SetActive(enable);
	}

	public void ClickSkill()
	{
		// The button's enabled flag, set by the usability methods and ModeCommand, filters clicks
		// before the fuller check in Use.
		if (this.m_SkillButton.enabled)
		{
			this.Use();
		}
	}

	public void Use()
	{
		if (this.CheckUseSkill())
		{
			CSInterfaceGame.s_Skill.UseSkill(this.m_Index);
		}
	}

	public bool CheckUseSkill()
	{
		// Requires a bound skill, permission from the player state manager, and the usability flag
		// from the last rage and health check.
		return this.m_SkillInfo != null && CSPlayerStateManager.s_instance.CheckCanUseSkill() && this.m_CanUse;
	}

	public void SkillButtonEnable(bool enable)
	{
		if (this.m_SkillInfo == null)
		{
			this.m_SkillButton.gameObject.SetActive(false);
			return;
		}
		this.m_SkillButton.gameObject.SetActive(enable);
	}

	public void CannotUseSkillButton()
	{
		// Both usability methods start from m_NowState 0, so whichever is called first always
		// takes effect.
		if (this.m_NowState != 1)
		{
			this.m_NowState = 1;
			this.m_SkillEffect.gameObject.SetActive(false);
			this.m_CanUse = false;
			this.m_SkillButton.enabled = false;
			this.m_SkillButton.SetState(UIButtonColor.State.Disabled, true);
		}
	}

	public void CanUseSkillButton()
	{
		if (this.m_NowState != 2)
		{
			this.m_NowState = 2;
			this.m_SkillEffect.gameObject.SetActive(true);
			this.m_CanUse = true;
			this.m_SkillButton.enabled = true;
			this.m_SkillButton.SetState(UIButtonColor.State.Normal, true);
		}
	}

	private void ShowNeedMessage()
	{
		if (CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorial().m_Action == 99)
		{
			CSTutorialManager.Instance.Click(3.40282347E+38f);
			CSTutorialManager.Instance.DoTutorial(null);
		}
		if (this.m_SkillInfo != null)
		{
			this.m_NeedMessage.gameObject.SetActive(true);
		}
	}

	private void HideNeedMessage()
	{
		if (CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorial().m_Action == 99)
		{
			// During the tutorial step with action 99, hiding waits 2 s. Invoke looks the method
			// up by name, so ToHideNeedMessage must keep its name.
			base.Invoke("ToHideNeedMessage", 2f);
			return;
		}
		this.ToHideNeedMessage();
	}

	private void ToHideNeedMessage()
	{
		if (CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorial().m_Action == 99)
		{
			CSTutorialManager.Instance.Click(3.40282347E+38f);
			CSTutorialManager.Instance.DoTutorial(null);
		}
		this.m_NeedMessage.gameObject.SetActive(false);
	}

	public void ModeCommand(COMMAND_STATE state)
	{
		// Syncs the button with the cached usability flag and resets the effect's alpha. Its
		// TweenAlpha runs only in Gesture state.
		this.m_SkillButton.enabled = this.m_CanUse;
		this.m_SkillEffect.alpha = 1f;
		this.m_SkillEffect.GetComponent<TweenAlpha>().enabled = (state == COMMAND_STATE.Gesture);
	}

	/// <summary>
	/// The slot index passed to the panel's UseSkill.
	/// </summary>
	[SerializeField]
	private int m_Index;

	[SerializeField]
	private UISprite m_SkillIcon;

	[SerializeField]
	private UIButton m_SkillButton;

	[SerializeField]
	private UISprite m_SkillEffect;

	[SerializeField]
	private UISprite m_SkillCD;

	[SerializeField]
	private UISprite m_SkillHeart;

	[SerializeField]
	private UISprite m_NeedMessage;

	[SerializeField]
	private CSUITrainingSuperSkillLearnItem[] m_NeedContent;

	[SerializeField]
	private UISprite m_NeedPromptCost;

	[SerializeField]
	private UISprite m_NeedPromptBlood;

	[SerializeField]
	private UISprite m_NeedPromptTime;

	public CSDatabase.SkillInfo m_SkillInfo;

	/// <summary>
	/// Last usability applied: 0 before any call, 1 unusable, 2 usable.
	/// </summary>
	public int m_NowState;

	private CSDatabase.SkillEffect m_skillEffect;

	private string m_color;

	private CSDatabase.SkillEffect m_SkillEffectDamage;

	private CSDatabase.SkillEffect m_SkillEffectCost;

	private CSDatabase.SkillEffect m_SkillEffectSuccess;

	private CSDatabase.SkillEffect m_SkillEffectHpLess;

	private CSDatabase.SkillEffect m_SkillEffectCdTime;

	/// <summary>
	/// Set only by the two usability methods and read by CheckUseSkill and ModeCommand.
	/// </summary>
	private bool m_CanUse;
}
