/*
 * Decides the game language at startup, then swaps the logo for the download interface. Start
 * either proceeds directly, shows the language panel on a first play and waits for a Select
 * button, or reuses the language saved in PlayerPrefs. Every path ends in ShowDownload, which
 * loads the download panel and destroys this object once it has loaded.
 */
using UnityEngine;

public class CSShowLogo : MonoBehaviour {
    public UIPanel m_LanguagePanel;

    // Use this for initialization
    void Start ()
    {
        m_LanguagePanel.gameObject.SetActive(false);

            if (CSSceneManager.s_instance.m_IsSelectLanguage == false)
            {
                ShowDownload();
            }
            else
            {
                if (CSSceneManager.s_IsFirstTimePlay)
                {
                    m_LanguagePanel.gameObject.SetActive(true);
                    return;
                }
                else
                {
                    // GetInt returns 0 when the key is missing, and that 0 is cast to the enum
                    // like any stored value.
                    SetLanguage((CSSceneManager.CSLanguage)PlayerPrefs.GetInt("GameLanguage"));
                }
            }
	}

    void ShowDownload()
    {
        CSSceneManager.s_instance.SetLanguage();
        if (CSSceneManager.s_instance.m_ShowMovie == true)
        {
            // Invoke finds the method by name, so renaming EndFinish breaks this delay.
            Invoke("EndFinish", 0.5f);
        }
        else
        {
            EndFinish();
        }
    }

    void EndFinish()
    {                      
        //消除logo物件
        CSLoadingGameObject.LoadPrefabAndInstanceByAsync("InterfaceDownload", "NotAsserBoundlePanels", false, LoadFinish, CSUIsManager.s_UIAttach);
    }

    void LoadFinish(GameObject Panel)
    {
        Destroy(gameObject);
    }

    void SetLanguage(CSSceneManager.CSLanguage Language)
    {
        // Saving the choice lets Start restore it on runs that are not the first play.
        PlayerPrefs.SetInt("GameLanguage", (int)Language);
        CSSceneManager.s_instance.m_Language = Language;
        ShowDownload();
    }

    public void SelectEn()
    {
        SetLanguage(CSSceneManager.CSLanguage.English);
    }

    public void SelectCht()
    {
        SetLanguage(CSSceneManager.CSLanguage.TraditionalChinese);
    }

    public void SelectChs()
    {
        SetLanguage(CSSceneManager.CSLanguage.SimpleChinese);
    }
}
