/*
 * Registration panel: checks the fields and that both passwords match, then logs in with the new
 * credentials as type 1.
 */
using UnityEngine;

public class CSLoginPanel_Register : CSLoginPanel_Base
{
    public UIInput m_Account;

    public UIInput m_Password;

    public UIInput m_Password_R;

    public override void Show()
    {
    }

    public void ClickEnter()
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
        // Exact ordinal comparison; a case or whitespace difference fails.
        if (this.m_Password.value != this.m_Password_R.value)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Warn_PasswordDifferent"), 3f);
            return;
        }
        // The confirmation is passed as the fourth argument; by this point it equals the password.
        this.m_InterfaceLogin.Login(this.m_Account.value, this.m_Password.value, 1, this.m_Password_R.value);
    }

    public void ClickReturn()
    {
        this.m_InterfaceLogin.ShowAccountPanel();
    }
}
