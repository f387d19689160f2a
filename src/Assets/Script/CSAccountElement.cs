/*
 * Shows one saved login account in a list row and handles its select, add and remove buttons.
 * SetData stores the account and passes it to the static SetIcon, which fills the label and picks
 * a sprite by account type. Each button path plays a confirm sound or opens a dialog, then calls
 * the data manager or login interface, and every exit path calls OnAccountContainer with all nulls
 * before any panel change. Removal first asks through a choose dialog, and only its confirm
 * callback deletes the account.
 */
using UnityEngine;

public class CSAccountElement : MonoBehaviour 
{
	public UISprite						m_IconType;
	public GameObject					m_NotBindingIcon;
	public UILabel						m_AccountDisplay;

	private CSAccount					m_Data;

	public void SetData(CSAccount _Data)
	{
		m_Data = _Data;
		SetIcon(m_Data, m_IconType, m_AccountDisplay, m_NotBindingIcon);
	}
	
	public void OnBtnClick()
	{
		CSButtonAudioScript.ButtonSound(CSButtonAudioScript.Button_Type.CONFIRM);
		CSDataManager.s_instance.SetCurrentAccount(m_Data.m_Account);
		CSInterfaceLogin.s_instance.OnAccountContainer(null, null, null, null, null);
		CSInterfaceLogin.s_instance.ShowAccountPanel();
	}

	public void OnAddClick()
	{
		CSButtonAudioScript.ButtonSound(CSButtonAudioScript.Button_Type.CONFIRM);
		CSInterfaceLogin.s_instance.OnAccountContainer(null, null, null, null, null);
		CSInterfaceLogin.s_instance.ChangeLoginPanel(CSLoginPanelType.Login);
	}

	public void OnRemoveClick()
	{
		string message = Localization.Get("DeleteAccount");
		// The "##" marker in the localized text is replaced by the account string wrapped in
		// CSMessage.s_Color and the NGUI "[-]" closing tag, so the account shows in colour.
		message = message.Replace("##", CSMessage.s_Color + m_Data.m_Account + "[-]");
		// RemoveCallback runs on confirm; the lambda only closes the account container on cancel,
		// leaving the account in place.
		CSMessageChoose.s_instance.OnMessageDisplay(message, RemoveCallback, () => {
			CSInterfaceLogin.s_instance.OnAccountContainer(null, null, null, null, null);
		});
	}

	private void RemoveCallback()
	{
		CSDataManager.s_instance.RemoveAccount(m_Data.m_Account);
		CSInterfaceLogin.s_instance.OnAccountContainer(null, null, null, null, null);
		CSInterfaceLogin.s_instance.ShowAccountPanel();
	}

	/// <summary>
	/// A null account clears the label and hides the icon, leaving NotBindingIcon untouched.
	/// Otherwise the label shows m_Name when it is neither null nor empty, else m_Account. Icon and
	/// NotBindingIcon may be null, but AmountLabel may not. NotBindingIcon is hidden first and
	/// shown again only for OPEN_UDID, and an unlisted type hides the icon.
	/// </summary>
	public static void SetIcon(CSAccount Account, UISprite Icon, UILabel AmountLabel, GameObject NotBindingIcon)
	{
		if (null == Account)
		{
			AmountLabel.text = string.Empty;
			if (null != Icon)
			{
				Icon.gameObject.SetActive(false);
			}
			return;
		}
		if (Account.m_Name != string.Empty && Account.m_Name != null)
		{
			AmountLabel.text = Account.m_Name;
		}
		else
		{
			AmountLabel.text = Account.m_Account;
		}
		if (null != Icon)
		{
			Icon.gameObject.SetActive(true);
			if (null != NotBindingIcon)
			{
				NotBindingIcon.gameObject.SetActive(false);
			}
			if (Account.m_Type == (int)CSAccount.eType.FB)
			{
				Icon.spriteName = "facebook_icon";
			}
			else if (Account.m_Type == (int)CSAccount.eType.GOOGLE)
			{
				Icon.spriteName = "google_icon";
			}
			else if (Account.m_Type == (int)CSAccount.eType.IOS_GAMECENTER)
			{
				Icon.spriteName = "twitter_icon";
			}
			else if (Account.m_Type == (int)CSAccount.eType.CUSTOMER)
			{
				Icon.spriteName = "LOCK";
			}
			else if (Account.m_Type == (int)CSAccount.eType.OPEN_UDID)
			{
				Icon.spriteName = "LOCK";
				if (null != NotBindingIcon)
				{
					NotBindingIcon.gameObject.SetActive(true);
				}
			}
			else
			{
				Icon.gameObject.SetActive(false);
			}
		}
	}
}
