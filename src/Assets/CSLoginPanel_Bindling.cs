/*
 * Account-binding panel: requires account, password and confirmation to be filled and equal, then
 * asks CSDataManager to bind them; the callback returns to the account panel.
 */
using System;

using UnityEngine;

public class CSLoginPanel_Bindling : CSLoginPanel_Base
{
    public UIInput m_Account;

    public UIInput m_Password;

    public UIInput m_Password_R;

    public GameObject Community;

    private void Awake()
    {
        // The community login group is visible only when the scene manager enables community use.
        this.Community.SetActive(CSSceneManager.s_instance.m_IsUseCommunity);
    }

    public override void Show()
    {
    }

    public void ClickBinding()
    {
        // Fields are checked in order, and the first failure shows one message and stops.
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
        if (this.m_Password_R.value == string.Empty)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Warn_EnterIncomplete"), 3f);
            return;
        }
        // Passwords must match exactly, compared with ordinal string equality.
        if (this.m_Password.value != this.m_Password_R.value)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Warn_PasswordDifferent"), 3f);
            return;
        }
        // BindingResult is called back with an error code once the bind request ends.
        CSDataManager.s_instance.Binding(this.m_Account.value, this.m_Password.value, 1, new Action<int>(this.BindingResult));
    }

    /// <summary>
    /// The error code is not inspected, so success and failure both lead back to the account panel.
    /// </summary>
    private void BindingResult(int error)
    {
        this.ClickReturn();
    }

    public void ClickReturn()
    {
        this.m_InterfaceLogin.ShowAccountPanel();
    }

    /// <summary>
    /// On success, binds the community account of the given Type, with the same return callback.
    /// </summary>
    private void LoginSuccess(int Type, bool IsSuccess)
    {
        if (IsSuccess)
        {
            CSDataManager.s_instance.Binding_Community(Type, new Action<int>(this.BindingResult));
        }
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
}
