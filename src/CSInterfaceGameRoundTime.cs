/*
 * Runs a short countdown shown during auto fight. Show starts it at 6 seconds and sets a shared
 * static flag. Update counts the time down; at 1 second it stops, turns off the spend UI and ends
 * the intermission one second later. FixedUpdate watches the whole-second value and, each time it
 * changes, pulses the timer sprite, plays a sound and shows the digits.
 */
using Holoville.HOTween;
using UnityEngine;

public class CSInterfaceGameRoundTime : MonoBehaviour
{
	private void Update()
	{
		// s_Update is static, so it is shared by every instance, while m_IsShow belongs to this
		// one.
		if (CSInterfaceGameRoundTime.s_Update && this.m_IsShow)
		{
			this.m_Time -= Time.deltaTime;
			if (this.m_Time <= 1f)
			{
				this.m_Time = 0f;
				this.m_IsShow = false;
				this.m_InterfaceGameInterMission.SpendUIEnable(false);
				// Invoke finds the method by its name, so renaming ClickInterMissionEnd silently
				// stops the intermission from ending.
				base.Invoke("ClickInterMissionEnd", 1f);
			}
		}
	}

	private void ClickInterMissionEnd()
	{
		this.m_InterfaceGameInterMission.ClickInterMissionEnd();
	}

	private void FixedUpdate()
	{
		// Casting cuts off the fraction, so 5.7 gives 5, and the rest runs only when the whole
		// second changes.
		int param = (int)this.m_Time;
		if (this.m_param == param)
		{
			return;
		}
		this.m_param = param;
		// The sprite fades in, then fades out after 0.45 s, while it grows to 1.5 and then shrinks
		// to zero: one pulse per second.
		CSCommonFunctionScript.AlphaBlending(this.m_Reciprocaltimer, 0.2f, 1f, null, 0f, EaseType.EaseOutSine, UpdateType.Update);
		CSCommonFunctionScript.AlphaBlending(this.m_Reciprocaltimer, 0.4f, 0f, null, 0.45f, EaseType.EaseOutSine, UpdateType.Update);
		CSCommonFunctionScript.LocalScaleTo(this.m_Reciprocaltimer.transform, new Vector3(1.5f, 1.5f, 1.5f), 0.1f, EaseType.EaseInSine, null, 0f, false, UpdateType.Update);
		CSCommonFunctionScript.LocalScaleTo(this.m_Reciprocaltimer.transform, new Vector3(0f, 0f, 0f), 0.55f, EaseType.EaseInSine, null, 0.45f, false, UpdateType.Update);
		if (param != 0)
		{
			// The sound id is offset by 10, so 3 plays sound 13.
			CSAudioManager.m_AudioManager.PlaySound(true, 10 + param, false);
			// With 12, the tens digit 1 sits at -45 and the units digit 2 at 45. A single digit is
			// centred and the tens sprite moves off screen.
			if (param / 10 == 0)
			{
				this.Tex_Reciprocal[1].spriteName = "Null";
				this.Tex_Reciprocal[1].transform.localPosition = new Vector3(-1000f, 0f, 0f);
				this.Tex_Reciprocal[0].transform.localPosition = new Vector3(0f, 0f, 0f);
			}
			else
			{
				this.Tex_Reciprocal[1].spriteName = "UI00_NumT3_" + (param / 10 % 10).ToString();
				this.Tex_Reciprocal[1].transform.localPosition = new Vector3(-45f, 0f, 0f);
				this.Tex_Reciprocal[0].transform.localPosition = new Vector3(45f, 0f, 0f);
			}
			this.Tex_Reciprocal[0].spriteName = "UI00_NumT3_" + (param % 10).ToString();
			return;
		}
		this.Tex_Reciprocal[0].spriteName = "Null";
		this.Tex_Reciprocal[1].spriteName = "Null";
	}

	public void Show()
	{
		if (CSGameManager.s_InAutoFight)
		{
			base.gameObject.SetActive(true);
			this.Tex_Reciprocal[0].spriteName = "Null";
			this.Tex_Reciprocal[1].spriteName = "Null";
			CSInterfaceGameRoundTime.s_Update = true;
			this.m_IsShow = true;
			this.m_Time = 6f;
		}
	}

	public void Hide()
	{
		base.gameObject.SetActive(false);
	}

	public static bool s_Update;

	public CSInterfaceGameInterMission m_InterfaceGameInterMission;

	public UISprite[] Tex_Reciprocal;

	public UISprite m_Reciprocaltimer;

	private int m_param;

	private float m_Time;

	private bool m_IsShow;
}
