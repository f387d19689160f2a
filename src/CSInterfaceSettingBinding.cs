/*
 * Drives an account-binding panel. Show stores a close callback and activates the object. It then
 * hides several named children, refreshes localized labels, hides unlocalized labels that contain
 * Thai-block characters, and plays the panel's open effect. ClickBinding checks that the account
 * field and both password fields are filled and that the passwords match, then passes them to
 * CSDataManager.s_instance.Binding, whose result callback closes the panel. ClickReturn deletes a
 * PlayerPrefs key and hands Hide to the close effect; Hide deactivates the object and runs the
 * stored callback.
 */
using UnityEngine;

public class CSInterfaceSettingBinding : MonoBehaviour
{
    public UIPanel m_Panel;

    public UIInput m_Account;

    public UIInput m_Password;

    public UIInput m_Password_R;

    public GameObject Community;

    /// <summary>
    /// Set by Show and invoked on each Hide. It stays null if the panel was only opened through
    /// Open, so Hide then just deactivates the object.
    /// </summary>
    private System.Action m_CloseCB;

    public void Open()
    {
        gameObject.SetActive(true);
    }

    public void lose_()
    {
        gameObject.SetActive(false);
    }

    void Awake()
    {
        // Shows the Community child only when the scene manager's m_IsUseCommunity flag is set,
        // although Show later hides every child named Community anyway.
        Community.SetActive(CSSceneManager.s_instance.m_IsUseCommunity);
    }

    public void Show(System.Action CloseCB)
    {
        m_CloseCB = CloseCB;

        gameObject.SetActive(true);

        // The true argument includes inactive children, so the name rules also reach objects that
        // are already hidden. The array also includes this object's own transform.
        Transform[] tfs = GetComponentsInChildren<Transform>(true);
        foreach (var it in tfs)
        {
            if (it.name == "Note" || it.name == "FBCanvas" || it.name == "FMCanvas" || it.name == "Community")
            {
                it.gameObject.SetActive(false);
            }
            else
            {
                if (it.name == "Confirm")
                {
                    it.gameObject.SetActive(true);
                    UISprite spt = it.GetComponent<UISprite>();
                    if (spt != null)
                    {
                        spt.enabled = false;
                    }
                }

                UILocalize il = it.GetComponent<UILocalize>();
                UILabel el = it.GetComponent<UILabel>();

                // A label with a non-empty localization key is re-enabled and refilled from
                // Localization.Get. A label without a UILocalize is scanned for Thai characters
                // instead. A label whose UILocalize has an empty key matches neither branch and is
                // left as it is.
                if (il != null && el != null && !string.IsNullOrEmpty(il.key))
                {
                    el.enabled = true;
                    el.text = Localization.Get(il.key);
                }
                else if (il == null && el != null && el.text != null)
                {
                    string str = el.text;
                    for (int i = 0; i < str.Length; ++i)
                    {
                        var c = str[i];
                        if ('\u0e00' <= c && c <= '\u0e7f') // thai lang range
                        {
                            // The first matching character deactivates the whole object, so a
                            // single Thai character anywhere in the text is enough.
                            it.gameObject.SetActive(false);
                            break;
                        }
                    }
                }
            }
        }
        CSUIsManager.s_PanelEffect(m_Panel, true);
    }

    public void ClickReturn()
    {
        PlayerPrefs.DeleteKey("name_");

        // Hide is handed to the panel effect as its callback rather than called here directly.
        CSUIsManager.s_PanelEffect(m_Panel, false, this.Hide);
    }

    public void Hide()
    {
        gameObject.SetActive(false);

        if (m_CloseCB != null)
        {
            m_CloseCB();
        }
    }

    public void ClickBinding()
    {
        // Each empty field shows the same incomplete-entry warning and returns before the mismatch
        // check runs. Because the test is exact string equality, a value made only of spaces
        // counts as filled.
        if (m_Account.value == string.Empty)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Warn_EnterIncomplete"), 3f);
            return;
        }

        if (m_Password.value == string.Empty)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Warn_EnterIncomplete"), 3f);
            return;
        }

        if (m_Password_R.value == string.Empty)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Warn_EnterIncomplete"), 3f);
            return;
        }

        if (m_Password.value != m_Password_R.value)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Warn_PasswordDifferent"), 3f);
            return;
        }

        CSDataManager.s_instance.Binding(m_Account.value, m_Password.value, 1, BindingResult);
    }

    /// <summary>
    /// The panel closes whatever error code arrives, which also runs the stored close callback.
    /// </summary>
    private void BindingResult(int error)
    {
        Hide();
    }

    private void LoginSuccess(int Type, bool IsSuccess)
    {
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
