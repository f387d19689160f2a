/*
 * Returning-user panel for an unbound account. Show may save the label text, forces the login
 * button variants, sets localized text on labels and draws the current account. The other buttons
 * open or close the account list, switch to registration, or log in with the stored current
 * credentials.
 */
using UnityEngine;

public class CSLoginPanel_Second_NoBindling : CSLoginPanel_Base
{
    public GameObject m_AccountContainer;

    public UILabel m_Account;

    public UISprite m_Icon;

    public UISprite m_IconType;

    public UISprite m_BG;

    public BoxCollider m_Box;

    private void Awake()
    {
        // The account-type icon is hidden for this panel from the start.
        this.m_IconType.gameObject.SetActive(false);
    }

    public override void Show()
    {
        this.m_Box.enabled = false;
        CSAccount account = CSDataManager.s_instance.GetAccount(CSDataManager.s_instance.GetCurrentAccount());

        // The label is read before SetIcon runs below, so this saves, under key "name_", the text
        // already shown before this call when it is longer than 10 chars.
        if (this.m_Account.text.Length > 10)
        {
            PlayerPrefs.SetString("name_", this.m_Account.text);
        }
        foreach (Transform transform in base.GetComponentsInChildren<Transform>(true))
        {
            // Each Show activates "btn_Login" and deactivates "btn_Login (1)".
            if (transform.name == "btn_Login")
            {
                transform.gameObject.SetActive(true);
            }
            if (transform.name == "btn_Login (1)")
            {
                transform.gameObject.SetActive(false);
            }
            UILabel component = transform.GetComponent<UILabel>();
            UILocalize component2 = transform.GetComponent<UILocalize>();
            // A label is localized only when it also has a UILocalize with a non-empty key.
            if (component != null && component2 != null && !string.IsNullOrEmpty(component2.key))
            {
                component.enabled = true;
                component.text = Localization.Get(component2.key);
            }
        }
        CSAccountElement.SetIcon(account, this.m_IconType, this.m_Account, null);
    }

    public void ClickAccountContainer()
    {
        this.m_Box.enabled = true;
        this.m_InterfaceLogin.OnAccountContainer(this.m_AccountContainer, this.m_Account, this.m_Icon, this.m_Box, this.m_BG);
    }

    public void ClickCloseAccountContainer()
    {
        // Passing nulls to OnAccountContainer is how the list is closed.
        this.m_InterfaceLogin.OnAccountContainer(null, null, null, null, null);
    }

    public void ClickRegister()
    {
        this.m_InterfaceLogin.ChangeLoginPanel(CSLoginPanelType.Register);
    }

    public void ClickLogin()
    {
        int currentType = CSDataManager.s_instance.GetCurrentType();
        // Logs in with CSDataManager's current account, password and type.
        this.m_InterfaceLogin.Login(CSDataManager.s_instance.GetCurrentAccount(), CSDataManager.s_instance.GetCurrentPassword(), currentType, "DoubleDoubleCheck");
    }
}
