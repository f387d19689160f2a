/*
 * Drives the full-screen loading overlay, reached through the static s_instance. SetVisible
 * toggles the panel and, when showing it, picks a random background, a random loading tip from the
 * database and a random character portrait. SetText chooses which one of four loading indicators
 * is shown. Awake registers the instance and hides the overlay, so the panel starts hidden.
 */
using System;
using UnityEngine;

public class CSInterfaceBattleLoading : MonoBehaviour
{	
	public static CSInterfaceBattleLoading s_instance;	
	[SerializeField]
	GameObject m_Panel;
	[SerializeField]
	Texture[] m_TextureBgList;
	[SerializeField]
	UITexture m_TextureBg;
	[SerializeField]
	CSTexture m_TextureMax;
	[SerializeField]
	CSTexture m_TextureMin;
	[SerializeField]
	CSTexture m_TextureContent;
	[SerializeField]
	UILabel m_MessageLabel;
	[SerializeField]
	UILabel m_LoadingLabel;
	[SerializeField]
	UITexture m_LoadingTexture;
	[SerializeField]
	UITexture m_Loading_SettingData;
	[SerializeField]
	UITexture m_Loading_PlayerData;
	public UILabel m_Version;

	void Awake()
	{
		s_instance = this;
		SetVisible(false, null);
	}

	public bool IsVisible()
	{
		return m_Panel.activeSelf;
	}

	public void SetVisible(bool IsVisible, string Text = null, bool ShowVersion = false)
	{
		// The version label is set on every call, so any call without ShowVersion hides it,
		// including calls that show the overlay.
		m_Panel.SetActive(IsVisible);

		if(ShowVersion == true)
		{
			m_Version.gameObject.SetActive(true);
			m_Version.text = CSCommonFunctionScript.GetVersion(false);
		}
		else
		{
			m_Version.gameObject.SetActive(false);
		}

		if(IsVisible)
		{
			SetText(Text);
			// Random.Range with int arguments excludes the upper bound, so with 3 backgrounds the
			// index is 0, 1 or 2.
			m_TextureBg.mainTexture = m_TextureBgList[UnityEngine.Random.Range(0, m_TextureBgList.Length)];
			
			CSDatabase.MessageInfo _MessageInfo = CSDatabase.instance.GetRandomMessageInfo(CSDatabase.MessageInfoType.Loading);
			// When no tip or role comes back, the text and textures from the previous showing
			// remain.
			if(_MessageInfo != null)
			{
				m_MessageLabel.text = _MessageInfo.m_content;
				m_TextureContent.SetTexture(_MessageInfo.m_picture	, "Texture/Loading", -1, null);
			}

			CSDatabase.RoleInfo RoleInfo = CSDatabase.instance.GetRandomRole();
			if(RoleInfo != null)
			{
				m_TextureMax.SetTexture("UI_RoleQ", "Texture/Character/" + RoleInfo.m_id, -1, null);
				m_TextureMin.SetTexture("NPC", "Texture/Character/" + RoleInfo.m_id, -1, null);
			}
		}
	}

	public void SetText(string Text)
	{		
		// Text is compared with the localized strings, so the two data-loading images appear only
		// when the caller passes exactly those values. Any other non-empty text goes to the label,
		// and null or empty text shows the generic loading image.
		if(Text == Localization.Get("LoadingSettingData"))
		{
			m_LoadingTexture.gameObject.SetActive(false);
			m_LoadingLabel.gameObject.SetActive(false);
			m_Loading_SettingData.gameObject.SetActive(true);
			m_Loading_PlayerData.gameObject.SetActive(false);
		}
		else if(Text == Localization.Get("LoadingPlayerData"))
		{
			m_LoadingTexture.gameObject.SetActive(false);
			m_LoadingLabel.gameObject.SetActive(false);			
			m_Loading_SettingData.gameObject.SetActive(false);
			m_Loading_PlayerData.gameObject.SetActive(true);
		}
		else if(string.IsNullOrEmpty(Text) == false)
		{			
			m_LoadingTexture.gameObject.SetActive(false);
			m_LoadingLabel.gameObject.SetActive(true);
			m_Loading_SettingData.gameObject.SetActive(false);
			m_Loading_PlayerData.gameObject.SetActive(false);
			
			m_LoadingLabel.text = Text;
		}
		else
		{
			m_LoadingTexture.gameObject.SetActive(true);
			m_LoadingLabel.gameObject.SetActive(false);
			m_Loading_SettingData.gameObject.SetActive(false);
			m_Loading_PlayerData.gameObject.SetActive(false);
		}
	}
}
