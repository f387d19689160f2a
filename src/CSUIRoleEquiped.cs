/*
 * Keeps a panel of equipment slots hidden until it is brought. It then slides in along x from 260
 * units right of its layout position. When dropped it slides back out and deactivates at the end.
 * The static instance points at the most recently awakened copy.
 */
using UnityEngine;

public class CSUIRoleEquiped : MonoBehaviour
{
	[SerializeField]
	private Transform m_contents;

	[SerializeField]
	private CSUIEquipedSlot[] m_equipedSlots;

	private Vector3 m_orgPos;

	public static CSUIRoleEquiped instance
	{
		get;
		private set;
	}

	private void Awake()
	{
		instance = this;
		m_orgPos = m_contents.localPosition;
		// Deactivating here delays Start, and with it the first RefreshInfo, until BringPanel
		// first activates the object.
		base.gameObject.SetActive(false);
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
		base.gameObject.SetActive(true);
		m_contents.localPosition = new Vector3(m_orgPos.x + 260f, m_orgPos.y, m_orgPos.z);
		// Stops any slide still running on the contents, so two tweens never drive the position at
		// once when bring and drop are called in quick succession.
		Holoville.HOTween.HOTween.Kill(m_contents);
		Holoville.HOTween.HOTween.To(m_contents, 0.3f, new Holoville.HOTween.TweenParms().Prop("localPosition", m_orgPos).Ease(Holoville.HOTween.EaseType.Linear)
			.AutoKill());

	}

	public void DropPanel()
	{
		Holoville.HOTween.HOTween.Kill(m_contents);
		Holoville.HOTween.HOTween.To(m_contents, 0.3f, new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(m_orgPos.x + 260f, m_orgPos.y, m_orgPos.z)).Ease(Holoville.HOTween.EaseType.Linear)
			.OnComplete(delegate
			{
				base.gameObject.SetActive(false);
			})
			.AutoKill());

	}

	public void RefreshInfo()
	{
		CSUIEquipedSlot[] equipedSlots = m_equipedSlots;
		foreach (CSUIEquipedSlot cSUIEquipedSlot in equipedSlots)
		{
			cSUIEquipedSlot.Refresh();
		}
	}
}
