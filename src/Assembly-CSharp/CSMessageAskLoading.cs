/*
 * Confirmation dialog that can also ask whether to download assets. OnMessageDisplay shows a plain
 * prompt. When asset bundles are in use, OnMessageAskDownload resets the asset loader, queues
 * audio downloads and initialises the loader. It then shows the prompt only if there is something
 * to download; otherwise it takes the no-download path. Each button path fades the panel out and
 * runs its stored callback once.
 */
using System;
using Holoville.HOTween;
using UnityEngine;

public class CSMessageAskLoading : MonoBehaviour
{
	public static CSMessageAskLoading s_instance;
	public UIPanel m_Panel;
	public UILabel m_Content;
	private Action m_ClickOK;
	private Action m_ClickCancel;
	private Action m_NoDownload;
	private bool m_Preload;
	private Color m_Inticolor;
	private Action m_InitCallback;
	private string m_ContentData;

	private void Awake()
	{
		CSMessageAskLoading.s_instance = this;
		// The inspector colour is kept as a BBCode prefix for the text, and the label itself is
		// set to white, so the prefix alone sets the text colour.
		this.m_Inticolor = this.m_Content.color;
		this.m_Content.color = Color.white;
	}

	private void Start()
	{
		base.gameObject.SetActive(false);
		this.m_Panel.gameObject.SetActive(false);
	}

	public void OnMessageDisplay(string str, Action clickOK, Action clickCancel, int depth = 140)
	{
		base.gameObject.SetActive(true);
		this.m_Panel.gameObject.SetActive(true);
		this.m_Panel.depth = depth;
		this.m_Content.text = CSColor.GetBBCode(this.m_Inticolor) + str;
		this.m_ClickOK = clickOK;
		this.m_ClickCancel = clickCancel;
		CSUIsManager.s_PanelEffect(this.m_Panel, true, null, true);
		CSUIsManager.s_SetChildList(this.m_Panel.gameObject, true);
	}

	public void OnMessageAskDownload(string contentData, Action clickOK, Action clickCancel, Action noDownload, Action initCallback = null)
	{
		base.gameObject.SetActive(true);
		this.m_ContentData = contentData;
		this.m_Preload = false;
		this.m_ClickOK = clickOK;
		this.m_ClickCancel = clickCancel;
		this.m_NoDownload = noDownload;
		this.m_InitCallback = initCallback;
		if (CSSceneManager.s_instance.m_UseAssetBoundle)
		{
			AssetLoader.instance.ClearReady();
			AssetLoader.instance.ClearNotDownloadFilterData();
			CSRoleAudio.s_instance.AddDownloadData();
			AssetLoader.instance.Initialize(delegate
			{
				var singleLoadingSize = AssetLoader.instance.CheckDownloadFileSize();
				if (singleLoadingSize > 0f)
				{
					this.Show(singleLoadingSize);
				}
				else
				{
					this.NoDownload();
				}
				// Runs after the show-or-skip decision, and only once.
				if (this.m_InitCallback != null)
				{
					this.m_InitCallback();
					this.m_InitCallback = null;
				}
			});
		}
		else
		{
			// Without asset bundles there is nothing to download, so the OK callback runs at once.
			this.Click_OK();
		}
	}

	private void Show(float downloadSize)
	{
		this.m_Panel.gameObject.SetActive(true);
		// The "##" in the template becomes the size with two decimals in the highlight colour; for
		// example, 12.346 becomes "12.35".
		var str = this.m_ContentData.Replace("##", CSMessage.s_Color + downloadSize.ToString("f2") + "[-]");
		this.m_Content.text = CSColor.GetBBCode(this.m_Inticolor) + str;
		CSUIsManager.s_PanelEffect(this.m_Panel, true, null, true);
		CSUIsManager.s_SetChildList(base.gameObject, true);
	}

	private void Close()
	{
		// Both objects are deactivated only after the fade-out finishes.
		CSUIsManager.s_PanelEffect(this.m_Panel, false, delegate
		{
			this.m_Panel.gameObject.SetActive(false);
			base.gameObject.SetActive(false);
			CSUIsManager.s_SetChildList(base.gameObject, false);
		}, true);
	}

	private void Click_OK()
	{
		this.Close();
		if (this.m_ClickOK != null)
		{
			this.m_ClickOK();
			this.m_ClickOK = null;
		}
	}

	private void Click_Cancel()
	{
		this.Close();
		if (this.m_ClickCancel != null)
		{
			this.m_ClickCancel();
			this.m_ClickCancel = null;
		}
	}

	private void NoDownload()
	{
		this.Close();
		if (this.m_NoDownload != null)
		{
			this.m_NoDownload();
			this.m_NoDownload = null;
		}
	}
}
