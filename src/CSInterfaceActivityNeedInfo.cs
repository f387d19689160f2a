/*
 * Shows one required item for an activity. SetData spawns an item icon under the attach point,
 * then UpdateInfo writes the owned count against the required count and colours it by whether the
 * need is met. UpdateInfo can be called again later to refresh, but only after SetData.
 */
using System;
using UnityEngine;

public class CSInterfaceActivityNeedInfo : MonoBehaviour
{
	private CSDatabase.RewardInfo m_RewardInfo;

	[SerializeField]
	private UILabel m_Amount;

	[SerializeField]
	private GameObject m_ItemPrefab;

	[SerializeField]
	private GameObject m_ItemAttach;

	public CSInterfaceActivityNeedInfo()
	{
	}

	public void SetData(CSDatabase.RewardInfo RewardInfo)
	{
		this.m_RewardInfo = RewardInfo;
		GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.m_ItemPrefab, Vector3.zero, Quaternion.identity);
		// Parenting keeps the world transform, so scale and position are reset afterwards to put
		// the icon at the attach point's origin.
		gameObject.transform.parent = this.m_ItemAttach.transform;
		gameObject.transform.localScale = Vector3.one;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.gameObject.GetComponentInChildren<CSItemObject>().SetData(this.m_RewardInfo.m_ID, 0, null, new Action<CSItemObject>(CSMessageItem.s_instance.OverItem), false, false, false);
		this.UpdateInfo();
	}

	public void UpdateInfo()
	{
		int itemAmount = CSDatabase.instance.GetItemAmount(this.m_RewardInfo.m_ID);
		// For example, 3 owned of 5 required shows "3/5" in red, while 5 or more shows green.
		this.m_Amount.text = itemAmount.ToString() + "/" + this.m_RewardInfo.m_Amount.ToString();
		if (itemAmount >= this.m_RewardInfo.m_Amount)
		{
			this.m_Amount.color = new Color(0f, 255f, 0f);
		}
		else
		{
			this.m_Amount.color = Color.red;
		}
	}
}
