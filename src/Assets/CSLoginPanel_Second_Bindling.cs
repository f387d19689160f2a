/*
 * Returning-user panel for a bound account. Show rewires the binding button, sets localized text
 * on labels and draws the current account's icon and name. The other buttons open or close the
 * account list through the login interface, switch to the binding panel, or log in with the
 * current stored credentials.
 */
using UnityEngine;

public class CSLoginPanel_Second_Bindling : CSLoginPanel_Base
{
    public GameObject m_AccountContainer;

    public UILabel m_Account;

    public UISprite m_Icon;

    public UISprite m_IconType;

    public UISprite m_BG;

    public BoxCollider m_Box;

    public override void Show()
    {
        // The collider stays off until the account list is opened, and ClickAccountContainer turns
        // it on.
        this.m_Box.enabled = false;
        UILocalize uILocalize;
        UIButton component;
        UILabel component2;
        // Passing true includes inactive children, so hidden labels and buttons are handled too.
        foreach (Transform transform in base.GetComponentsInChildren<Transform>(true))
        {
            if (transform.name == "btn_Binding")
            {
                component = transform.GetComponent<UIButton>();
                if (component != null)
                {
                    // Clearing before adding means repeated Show calls leave a single ClickBinding
                    // handler on the button.
                    component.onClick.Clear();
                    EventDelegate.Add(component.onClick, new EventDelegate.Callback(this.ClickBinding));
                }
            }
            component2 = transform.GetComponent<UILabel>();
            if (!(component2 == null))
            {
                uILocalize = transform.GetComponent<UILocalize>();
                // Only labels with a non-empty UILocalize key are enabled and get their text from
                // Localization.
                if (uILocalize != null && !string.IsNullOrEmpty(uILocalize.key))
                {
                    component2.enabled = true;
                    component2.text = Localization.Get(uILocalize.key);
                }
            }
        }
        CSAccountElement.SetIcon(CSDataManager.s_instance.GetAccount(CSDataManager.s_instance.GetCurrentAccount()), this.m_IconType, this.m_Account, null);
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

    public void ClickBinding()
    {
        this.m_InterfaceLogin.ChangeLoginPanel(CSLoginPanelType.Binding);
    }

    public void ClickLogin()
    {
        int currentType = CSDataManager.s_instance.GetCurrentType();
        // Logs in with CSDataManager's current account, password and type.
        this.m_InterfaceLogin.Login(CSDataManager.s_instance.GetCurrentAccount(), CSDataManager.s_instance.GetCurrentPassword(), currentType, "DoubleDoubleCheck");
    }
}
