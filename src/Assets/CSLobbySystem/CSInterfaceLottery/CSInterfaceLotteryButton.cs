/*
 * Shows a lottery tab button according to GachaType and keeps its activity note in step with the
 * accumulated draw counts. RefreshButton runs on enable and again from the screen's refresh; the
 * note is polled every FixedUpdate.
 */
using UnityEngine;

public class CSInterfaceLotteryButton : MonoBehaviour
{
	private void OnEnable()
	{
		this.RefreshButton();
	}

	public void RefreshButton()
	{
		// GachaType 1 shows the Choice button and hides Cosplay, and 2 does the reverse. Normal
		// and Virtual buttons, and any other GachaType, are left as they are.
		if (CSDataCenter.GachaType == 1)
		{
			if (this.m_Type == CSInterfaceLottery.LotteryType.Choice)
			{
				base.gameObject.SetActive(true);
				return;
			}
			if (this.m_Type == CSInterfaceLottery.LotteryType.Cosplay)
			{
				base.gameObject.SetActive(false);
			}
		}
		else if (CSDataCenter.GachaType == 2)
		{
			if (this.m_Type == CSInterfaceLottery.LotteryType.Choice)
			{
				base.gameObject.SetActive(false);
				return;
			}
			if (this.m_Type == CSInterfaceLottery.LotteryType.Cosplay)
			{
				base.gameObject.SetActive(true);
			}
		}
	}

	public void SetNoteActive(bool Active)
	{
		// The note is toggled only when its state differs from the requested one.
		if (this.m_Note_Activity.gameObject.activeSelf != Active)
		{
			this.m_Note_Activity.gameObject.SetActive(Active);
		}
	}

	/// <summary>
	/// Dispatches on the serialized m_Type; a button of type None does nothing.
	/// </summary>
	private void FixedUpdate()
	{
		if (this.m_Type == CSInterfaceLottery.LotteryType.Normal)
		{
			this.UpdateNormal();
			return;
		}
		if (this.m_Type == CSInterfaceLottery.LotteryType.Virtual)
		{
			this.UpdateVirtual();
			return;
		}
		if (this.m_Type == CSInterfaceLottery.LotteryType.Choice)
		{
			this.UpdateChoice();
			return;
		}
		if (this.m_Type == CSInterfaceLottery.LotteryType.Cosplay)
		{
			this.UpdateCosplay();
		}
	}

	private void UpdateNormal()
	{
		if (CSDataCenter.s_instance.m_LotteryTimes_Normal > 0)
		{
			this.SetNoteActive(false);
			return;
		}
		this.SetNoteActive(false);
	}

	private void UpdateVirtual()
	{
		this.SetNoteActive(false);
	}

	private void UpdateChoice()
	{
		// The note appears once the count reaches s_LotteryFreeChooseTimes: with a threshold of
		// 10, a count of 9 hides it and 10 shows it.
		if (CSDataCenter.s_instance.m_LotteryAccTimes_Choice >= CSDataCenter.s_LotteryFreeChooseTimes)
		{
			this.SetNoteActive(true);
			return;
		}
		this.SetNoteActive(false);
	}

	private void UpdateCosplay()
	{
		if (CSDataCenter.s_instance.m_LotteryAccTimes_Cosplay >= CSDataCenter.s_LotteryFreeChooseTimes)
		{
			this.SetNoteActive(true);
			return;
		}
		this.SetNoteActive(false);
	}

	public void FixSize()
	{
		if (this.m_BasicSprite != null)
		{
			this.m_BasicSprite.MakePixelPerfect();
		}
	}

	[SerializeField]
	private CSInterfaceLottery.LotteryType m_Type;

	[SerializeField]
	private UISprite m_Note_Activity;

	public UIBasicSprite m_BasicSprite;
}
