/*
 * Holds one tutorial step's settings: text placement, talk key, anchor side, mask, collision and
 * click options, and the step index. DoTutorial and Hide toggle the step's visibility. ShowText
 * shows and places a shared text object, or hides it when the step has no m_TutorialText.
 * FullScreenClick advances the tutorial manager.
 */
using UnityEngine;

public class CSTutorial : MonoBehaviour 
{
	public GameObject			m_TutorialText;
	public CSTutorialTextType	m_TextType;
	public UIAnchor 		m_Anchor;
	public string				m_RoleID = "1100001";
	public UIAnchor.Side 		m_IconAnchor = UIAnchor.Side.Top;
	public BoxCollider			m_ClickBox;
	public bool					m_IsShowMask = true;
	public bool					m_IsCollision = true;
	public bool					m_IsShowTopText = false;
	public bool					m_IsShowClickEffect = true;
	public CSTutorial			m_StartTutorial;
	public string				m_TalkLocalizeKey;
	public int					m_Action;
    public CSMaskCenter         m_MaskCenter;

	public int Index
	{
		get
		{
			return m_Index;
		}
		set
		{
			m_Index = value;
		}
	}
	
	private int m_Index;

	private System.Action m_EventCallback;
	
	public void Hide(){ gameObject.SetActive(false); }
	
	public void DoTutorial()
	{
		gameObject.SetActive(true);
	}
	
	public void ShowText(GameObject TutorialTextObject, CSTutorialText TutorialText, UIAnchor.Side Side)
	{
		if(m_TutorialText != null)
		{
			TutorialTextObject.gameObject.SetActive(true);
			// The role id is reset to a fixed value before every show, so a value set in the
			// inspector is not used.
			m_RoleID = "1100001";
			TutorialText.SetData(m_RoleID, m_TalkLocalizeKey, Side);
			TutorialTextObject.transform.localPosition = m_TutorialText.transform.localPosition;
		}
		else
		{
			TutorialTextObject.gameObject.SetActive(false);
		}
	}
	
	public void SetButtonEvent(CSTutorialText TutorialText, string depiction = "", System.Action callback = null)
	{
		TutorialText.SetButtonEvent(depiction, callback);
	}

	public void FullScreenClick()
	{
		// Same sequence as CSTutorialClick: a click with float.MaxValue, then DoTutorial.
		CSTutorialManager.Instance.Click(float.MaxValue);
		CSTutorialManager.Instance.DoTutorial();
	}
}
