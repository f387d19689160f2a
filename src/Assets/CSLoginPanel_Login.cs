/*
 * Account login panel: requires a non-empty account and password, then logs in as type 1.
 */
using UnityEngine;

public class CSLoginPanel_Login : CSLoginPanel_Base
{
    public UIInput m_Account;

    public UIInput m_Password;

    public GameObject Community;

    private void Awake()
    {
        // The community login group is visible only when the scene manager enables community use.
        this.Community.SetActive(CSSceneManager.s_instance.m_IsUseCommunity);
    }

    public override void Show()
    {
    }

    public void ClickEnter()
    {
        if (this.m_Account.value == string.Empty)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Warn_EnterIncomplete"), 3f);
            return;
        }
        if (this.m_Password.value == string.Empty)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Warn_EnterIncomplete"), 3f);
            return;
        }
        // Type 1 and the fixed fourth argument "DoubleDoubleCheck" are the values the other
        // saved-credential logins in these panels also pass.
        this.m_InterfaceLogin.Login(this.m_Account.value, this.m_Password.value, 1, "DoubleDoubleCheck");
    }

    public void ClickReturn()
    {
        this.m_InterfaceLogin.ShowAccountPanel();
    }

    public void ClickFacebook()
    {
    }

    public void ClickGoogle()
    {
    }

    public void ClickTwitter()
    {
    }

    /// <summary>
    /// On success, records Type on the login interface, then logs in with the interface's stored
    /// account and password and that recorded type.
    /// </summary>
    private void LoginSuccess(int Type, bool IsSuccess)
    {
        if (IsSuccess)
        {
            this.m_InterfaceLogin.m_TypeRecord = Type;
            this.m_InterfaceLogin.Login(this.m_InterfaceLogin.m_AcccountRecord, this.m_InterfaceLogin.m_PasswordRecord, this.m_InterfaceLogin.m_TypeRecord, "DoubleDoubleCheck");
        }
    }
}
