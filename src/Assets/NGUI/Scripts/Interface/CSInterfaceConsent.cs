/*
 * Shows the game service terms with text loaded from the database. Once the check icon is active,
 * it saves CheckGameService as "true" in PlayerPrefs, blocks input, and closes the panel with its
 * effect after half a second.
 */
using UnityEngine;

public class CSInterfaceConsent : MonoBehaviour 
{
	[SerializeField]
	UIPanel m_Panel;
	[SerializeField]
	UISprite m_IconGameService;
	[SerializeField]
	UILabel m_LabelGameService;	
	
	void Start()
	{		
		m_IconGameService.gameObject.SetActive(false);		
		m_LabelGameService.text = CSDatabase.instance.LoadTextData("GameService", "UrlFile", true);		
	}

	public void ClickGameService()
	{
		m_IconGameService.gameObject.SetActive(true);
		CheckFinish();
	}
	
	public void ClickCancelGameService()
	{
		// This toggles the icon, so a second tap unchecks it and CheckFinish then does nothing.
		m_IconGameService.gameObject.SetActive(!m_IconGameService.gameObject.activeSelf);
		CheckFinish();
	}

	void CheckFinish()
	{
		if(m_IconGameService.gameObject.activeSelf)
		{
			PlayerPrefs.SetString("CheckGameService", "true");
			PlayerPrefs.Save();
			CSNotClickPanel.s_instance.SetVisible(true);
			Invoke("ShowLoading", 0.5f);
		}
	}

    void ShowLoading()
    {
        CSUIsManager.s_PanelEffect(m_Panel, false, CloseFinish, true);
    }

    public void CloseFinish()
    {
		CSNotClickPanel.s_instance.SetVisible(false);
        Destroy(this.gameObject);                   
        CSUIsManager.s_SetChildList(this.gameObject, false);
    }
}
