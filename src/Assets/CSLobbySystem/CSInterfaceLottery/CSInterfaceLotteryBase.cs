/*
 * Base for the lottery panels: Show activates the panel, refreshes it through UpdateOnce and runs
 * the tutorial; Hide deactivates it. The other hooks are empty defaults.
 */
using UnityEngine;

public class CSInterfaceLotteryBase : MonoBehaviour
{
	public virtual void Show()
	{
		base.gameObject.SetActive(true);
		this.UpdateOnce();
		CSTutorialManager.Instance.DoTutorial(null);
	}

	public virtual void Hide()
	{
		base.gameObject.SetActive(false);
		CSUIsManager.s_SetChildList(base.gameObject, false);
	}

	public virtual void UpdateOnce()
	{
	}

	public virtual void UpdateBanner()
	{
	}

	public virtual void OpenItemFree()
	{
	}

	public virtual void OpenItemInfo()
	{
	}

	public virtual void CloseItemInfo()
	{
	}

	public CSInterfaceLottery m_InterfaceLottery;
}
