/*
 * Fills a nameplate with the PK role's name and level and refreshes its skill slots. The contents
 * slide in from 380 units left of their layout position with an overshooting ease, and slide back
 * out on drop. The object stays active throughout; only the position moves. A static instance
 * gives other code access and is cleared only by the copy it points at.
 */
using UnityEngine;

public class CSUIRoleNameplate : MonoBehaviour
{
	[SerializeField]
	private Transform m_contents;

	[SerializeField]
	private UILabel m_roleName;

	[SerializeField]
	private UILabel m_roleLevel;

	[SerializeField]
	private CSUIEquipedSlot m_skillSlot;

	/// <summary>
	/// Public and optional: RefreshInfo checks it for null before refreshing, unlike the other two
	/// slots.
	/// </summary>
	public CSUIEquipedSlot m_skillSlot2;

	[SerializeField]
	private CSUIEquipedSlot m_passiveSkillSlot;

	private Vector3 m_orgPos;

	public static CSUIRoleNameplate instance
	{
		get;
		private set;
	}

	private void Awake()
	{
		instance = this;
		m_orgPos = m_contents.localPosition;
	}

	private void OnDestroy()
	{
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
		m_contents.localPosition = new Vector3(m_orgPos.x - 380f, m_orgPos.y, m_orgPos.z);
		Holoville.HOTween.HOTween.Kill(m_contents);
		Holoville.HOTween.HOTween.To(m_contents, 0.5f, new Holoville.HOTween.TweenParms().Prop("localPosition", m_orgPos).Ease(Holoville.HOTween.EaseType.EaseOutBack)
			.AutoKill());
	}

	public void DropPanel()
	{
		Holoville.HOTween.HOTween.Kill(m_contents);
		Holoville.HOTween.HOTween.To(m_contents, 0.5f, new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(m_orgPos.x - 380f, m_orgPos.y, m_orgPos.z)).Ease(Holoville.HOTween.EaseType.EaseOutBack)
			.AutoKill());
	}

	public void RefreshInfo()
	{
		_ = CSDataCenter.m_PKHallRoad;
		// Without role info, the name and level labels keep their previous text while the slots
		// still refresh.
		if (CSDataCenter.m_PKRoleInfo != null)
		{
			CSDatabase.RoleInfo roleInfoById = CSDatabase.instance.GetRoleInfoById(CSDataCenter.m_PKRoleInfo.RoleID);
			if (roleInfoById != null)
			{
				// An unknown RoleID leaves the old name in place, but the level below is still
				// written.
				m_roleName.text = roleInfoById.m_name;
			}
			// The localized LvText entry becomes a prefix, and the level is appended through the
			// {0} placeholder.
			m_roleLevel.text = string.Format(Localization.Get("LvText") + "{0}", CSDataCenter.m_PKRoleInfo.LV);
		}
		m_skillSlot.Refresh();
		if (m_skillSlot2 != null)
		{
			m_skillSlot2.Refresh();
		}
		m_passiveSkillSlot.Refresh();
	}
}
