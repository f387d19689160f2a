/*
 * Shows the role's stat totals and equipped slots. The contents slide in and out along x by 570
 * with an overshooting ease. RefreshInfo folds the equipment property values into the role's own
 * values and passes each result to its attribute item. Each of the three defense items also gets a
 * standard value and a range display. OnClickInfo toggles a detail sub-panel that fades and
 * slides, and its active state serves as the toggle flag.
 */
using UnityEngine;

public class CSUIRoleInfo : MonoBehaviour
{
	[SerializeField]
	private Transform m_contents;

	[SerializeField]
	private CSUIAttributeValueItem m_rolePS;

	[SerializeField]
	private CSUIAttributeValueItem m_roleVigor;

	[SerializeField]
	private CSUIAttributeValueItem m_roleJab;

	[SerializeField]
	private CSUIAttributeValueItem m_roleHook;

	[SerializeField]
	private CSUIAttributeValueItem m_roleUppercut;

	[SerializeField]
	private CSUIAttributeValueItem m_roleDefenseJab;

	[SerializeField]
	private CSUIAttributeValueItem m_roleDefenseHook;

	[SerializeField]
	private CSUIAttributeValueItem m_roleDefenseUpper;

	[SerializeField]
	private CSUIEquipedSlot[] m_equipedSlots;

	[SerializeField]
	private UIPanel m_DetailInfoPanel;

	[SerializeField]
	private Transform m_DetailInfoContents;

	private Vector3 m_orgPos;

	public static CSUIRoleInfo instance
	{
		get;
		private set;
	}

	private void Awake()
	{
		instance = this;
		m_orgPos = m_contents.localPosition;
		// The detail panel starts inactive, which OnClickInfo reads as hidden, so the first click
		// shows it.
		m_DetailInfoPanel.gameObject.SetActive(false);
	}

	private void OnDestroy()
	{
		// Clears the static only if a newer copy has not already replaced it in its own Awake.
		if (instance == this)
		{
			instance = null;
		}
	}

	private void Start()
	{
		RefreshInfo();
	}

	public void BringPanel()
	{
		// This panel is never deactivated here. It is only moved 570 units right on x, then eased
		// back to its layout position.
		m_contents.localPosition = new Vector3(m_orgPos.x + 570f, m_orgPos.y, m_orgPos.z);
		Holoville.HOTween.HOTween.Kill(m_contents);
		Holoville.HOTween.HOTween.To(m_contents, 0.5f, new Holoville.HOTween.TweenParms().Prop("localPosition", m_orgPos).Ease(Holoville.HOTween.EaseType.EaseOutBack)
			.AutoKill());
	}

	public void DropPanel()
	{
		Holoville.HOTween.HOTween.Kill(m_contents);
		// Drop leaves the object active, so the contents rest 570 units off their layout position
		// until brought again.
		Holoville.HOTween.HOTween.To(m_contents, 0.5f, new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(m_orgPos.x + 570f, m_orgPos.y, m_orgPos.z)).Ease(Holoville.HOTween.EaseType.EaseOutBack)
			.AutoKill());
	}

	public void RefreshInfo()
	{
		_ = CSDataCenter.m_PKHallRoad;
		// Stats are shown only when the data center exists, but the equipped slots below refresh
		// either way.
		if (CSDataCenter.s_instance != null)
		{
			CSPropertyValue a = CSDataCenter.GetRoleSelfPropertyValue();
			CSPropertyValue b = CSDataCenter.GetRoleEquipPropertyValue();
			// Add folds the equipment values b into a, and every ShowIcon below reads its value
			// from a.
			a.Add(b);
			m_roleJab.ShowIcon(CSDatabase.PropertyCode.Jab, a.Jab);
			m_roleHook.ShowIcon(CSDatabase.PropertyCode.Hook, a.Hook);
			m_roleUppercut.ShowIcon(CSDatabase.PropertyCode.Upper, a.Upper);
			m_roleVigor.ShowIcon(CSDatabase.PropertyCode.Vigor, a.Vigor);
			m_rolePS.ShowIcon(CSDatabase.PropertyCode.Spirit, a.Spirit);
			// Each defense item gets two calls: ShowIcon with
			// CSGlobalScript.s_StandardAttributeValue as an extra argument, then ShowIconRange
			// with the same code and value.
			m_roleDefenseJab.ShowIcon(CSDatabase.PropertyCode.Defense_Jab, a.Defense_Jab, CSGlobalScript.s_StandardAttributeValue);
			m_roleDefenseJab.ShowIconRange(CSDatabase.PropertyCode.Defense_Jab, a.Defense_Jab);
			m_roleDefenseHook.ShowIcon(CSDatabase.PropertyCode.Defense_Hook, a.Defense_Hook, CSGlobalScript.s_StandardAttributeValue);
			m_roleDefenseHook.ShowIconRange(CSDatabase.PropertyCode.Defense_Hook, a.Defense_Hook);
			m_roleDefenseUpper.ShowIcon(CSDatabase.PropertyCode.Defense_Upper, a.Defense_Upper, CSGlobalScript.s_StandardAttributeValue);
			m_roleDefenseUpper.ShowIconRange(CSDatabase.PropertyCode.Defense_Upper, a.Defense_Upper);
		}
		CSUIEquipedSlot[] equipedSlots = m_equipedSlots;
		foreach (CSUIEquipedSlot cSUIEquipedSlot in equipedSlots)
		{
			cSUIEquipedSlot.Refresh();
		}
	}

	public void OnClickInfo()
	{
		// HideDetailInfo keeps the panel active until its slide completes. A second click during a
		// hide therefore finds it active and restarts the hide instead of showing it.
		if (m_DetailInfoPanel.gameObject.activeSelf)
		{
			HideDetailInfo();
		}
		else
		{
			ShowDetailInfo();
		}
	}

	private void ShowDetailInfo()
	{
		m_DetailInfoPanel.gameObject.SetActive(true);
		// Alpha is reset to 0 and the contents are placed at x 1000 before tweening. Every show
		// then fades in and slides to the origin from the same start, even if a hide was midway.
		m_DetailInfoPanel.alpha = 0f;
		Holoville.HOTween.HOTween.Kill(m_DetailInfoPanel);
		Holoville.HOTween.HOTween.To(m_DetailInfoPanel, 0.5f, new Holoville.HOTween.TweenParms().Prop("alpha", 1f).Ease(Holoville.HOTween.EaseType.Linear)
			.AutoKill());
		m_DetailInfoContents.localPosition = new Vector3(1000f, 0f, 0f);
		Holoville.HOTween.HOTween.Kill(m_DetailInfoContents);
		Holoville.HOTween.HOTween.To(m_DetailInfoContents, 0.5f, new Holoville.HOTween.TweenParms().Prop("localPosition", Vector3.zero).Ease(Holoville.HOTween.EaseType.EaseInOutBack)
			.AutoKill());
	}

	private void HideDetailInfo()
	{
		Holoville.HOTween.HOTween.Kill(m_DetailInfoPanel);
		Holoville.HOTween.HOTween.To(m_DetailInfoPanel, 0.5f, new Holoville.HOTween.TweenParms().Prop("alpha", 0).Ease(Holoville.HOTween.EaseType.Linear)
			.AutoKill());
		Holoville.HOTween.HOTween.Kill(m_DetailInfoContents);
		// Reverses the show over the same 0.5 seconds: alpha goes to 0 and the contents return to
		// x 1000.
		Holoville.HOTween.HOTween.To(m_DetailInfoContents, 0.5f, new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(1000f, 0f, 0f)).Ease(Holoville.HOTween.EaseType.EaseInOutBack)
			.OnComplete(delegate
			{
				// Deactivation waits for the slide to finish, and it is what makes OnClickInfo
				// treat the panel as hidden again.
				m_DetailInfoPanel.gameObject.SetActive(false);
			})
			.AutoKill());
	}
}
