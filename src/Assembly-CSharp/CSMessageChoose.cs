/*
 * Two-button confirmation dialog shared through a static instance. OnMessageDisplay closes the
 * news panel if it is open. It then sets the text, colour, optional button captions and callbacks,
 * and shows the panel. Each button hides the panel immediately, then runs its callback.
 */
using System;
using UnityEngine;

public class CSMessageChoose : MonoBehaviour
{
	public static CSMessageChoose s_instance;
	public bool DeleteName = false;
	public UIPanel m_Panel;
	public UILabel m_Message;
	public UILabel m_Cancel;
	public UILabel m_Enter;
	private Action m_ClickOK;
	private Action m_ClickCancel;
	private Color m_InitColor;

	private void Awake()
	{
		CSMessageChoose.s_instance = this;
		this.m_InitColor = this.m_Message.color;
	}

	private void Start()
	{
		base.gameObject.SetActive(false);
	}

	public void OnMessageDisplay(string str, Action clickOK, Action clickCancel = null, bool ChangeColor = true, int depth = 140, string btnEnter = "", string btnCancel = "")
	{
		if (CSLoginPanel_News.s_instance != null)
		{
			CSLoginPanel_News.s_instance.Close();
		}
		this.m_Panel.gameObject.SetActive(true);
		this.m_Panel.depth = depth;
		// ChangeColor picks white; otherwise the label's colour captured in Awake is used.
		if (ChangeColor)
		{
			this.m_Message.color = Color.white;
		}
		else
		{
			this.m_Message.color = this.m_InitColor;
		}
		this.m_Message.text = str;
		this.m_ClickOK = clickOK;
		this.m_ClickCancel = clickCancel;
		// An empty caption keeps whatever text the button already had, including text from an
		// earlier call.
		if (!string.IsNullOrEmpty(btnCancel))
		{
			this.m_Cancel.text = btnCancel;
		}
		if (!string.IsNullOrEmpty(btnEnter))
		{
			this.m_Enter.text = btnEnter;
		}
		CSUIsManager.s_PanelEffect(this.m_Panel, true, null, true);
		CSUIsManager.s_SetChildList(this.m_Panel.gameObject, true);
	}

	private void Close()
	{
		this.CloseFinish();
	}

	public void CloseFinish()
	{
		this.m_Panel.gameObject.SetActive(false);
		CSUIsManager.s_SetChildList(this.m_Panel.gameObject, false);
	}

	public void ClickOK()
	{
		this.Close();
		// With DeleteName set, OK also removes the stored "name_" preference before the callback
		// runs.
		if (this.DeleteName)
		{
			PlayerPrefs.DeleteKey("name_");
		}
		// Callbacks are not cleared, so they stay stored until the next display replaces them.
		if (this.m_ClickOK != null)
		{
			this.m_ClickOK();
		}
	}

	public void ClickCancel()
	{
		this.Close();
		if (this.m_ClickCancel != null)
		{
			this.m_ClickCancel();
		}
	}
}
