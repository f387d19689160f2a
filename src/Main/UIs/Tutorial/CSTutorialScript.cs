/*
 * Steps through a list of CSTutorial stages on the tutorial panel. DoTutorial starts the current
 * stage and arms Update, which waits a few frames and then lays out the mask, text, optional
 * button and top text. Click hides the stage and advances the index. When the list runs out, it
 * ends the tutorial through CSTutorialManager and fires the change-module callback.
 */
using UnityEngine;
using System;

public class CSTutorialScript : MonoBehaviour
{
	public static CSTutorialScript s_instance;
    public CSTutorialText[] m_TutorialText;
	public CSTutorialMaskScript m_TutorialMaskScript;

	public float m_MaskAlpha = 100.0f / 255.0f;

    public GameObject m_TopObject;
    public UILocalize m_TopText;
    public UILabel m_TopTextValue;

    public CSTutorial[] m_AllTutorial;

    public int m_StageIndex = 0;
    CSTutorial m_NowTutorial = null;
    public bool m_IsSaveInEnd = false;

    bool m_IsCanClick = false;

    void Awake()
    {
		s_instance = this;
        foreach (CSTutorialText text in m_TutorialText)
        {
            text.gameObject.SetActive(false);
        }
       
        m_TutorialMaskScript.SetFullMask(true);
        m_TopObject.gameObject.SetActive(false);

		SetMaskAlpha (m_MaskAlpha);
    }

    void OnDestroy()
    {
        s_instance = null;
    }

    /// <summary>
    /// Writes each stage's array position into its Index before hiding it. SetStartStage relies on
    /// these indexes when it follows m_StartTutorial.
    /// </summary>
    void HideAll()
    {
        for (int i = 0; i < m_AllTutorial.Length; i++)
        {
            CSTutorial tutorial = m_AllTutorial[i];
            if (tutorial != null)
            {
                tutorial.Index = i;
                tutorial.Hide();
            }
        }    
    }

    /// <summary>
    /// If the start stage names a m_StartTutorial, play jumps there and the index is taken from
    /// that stage's Index. An index past the end ends the tutorial immediately.
    /// </summary>
    public void SetStartStage(int Index, CSTutorial[] AllTutorial, bool IsSaveInEnd)
    {
        m_StageIndex = Index;
        m_AllTutorial = AllTutorial;
        m_IsSaveInEnd = IsSaveInEnd;
        HideAll();

        if (m_StageIndex < m_AllTutorial.Length)
        {
            m_NowTutorial = m_AllTutorial[m_StageIndex];
            if (m_NowTutorial.m_StartTutorial != null)
            {
                m_NowTutorial = m_NowTutorial.m_StartTutorial;
                m_StageIndex = m_NowTutorial.Index;
            }
        }
        else
            TutorialEnd();
    }

    /// <summary>
    /// m_IsSaveInEnd decides whether finishing records the tutorial as done or only closes the
    /// panels.
    /// </summary>
    void TutorialEnd()
    {
        if (m_IsSaveInEnd)
            CSTutorialManager.Instance.TutorialEnd(true);
        else
            CSTutorialManager.Instance.DirectEnd();
    }

    Action m_ClickCallback = null;

    public void ClearCallback()
    {
        m_ClickCallback = null;
    }

    /// <summary>
    /// Resets m_ShowButton, so SetButtonEvent must be called after this and before Update lays out
    /// the step. The click callback stored here fires once, on the next Click.
    /// </summary>
    public void DoTutorial(Action ClickCallback = null)
    {
        m_ClickCallback = ClickCallback;
        CSTutorialManager.Instance.SendTutorialStage();

        m_NowTutorial.DoTutorial();
        SetCollisionActive(m_NowTutorial.m_IsCollision);

        if (m_NowTutorial.m_IsShowMask)
        {
            SetMaskAlpha(m_MaskAlpha);
        }
        else
            SetMaskAlpha(0);

        m_IsShow = true;
        m_AccCount = 0;

        m_ShowButton = false;
    }

    bool m_IsShow = false;
    int m_AccCount = 0;

    /// <summary>
    /// Layout is deferred: m_AccCount climbs 0 to 3 over three frames, and the fourth Update does
    /// the work. A stage without a click box gets the full mask and allows full-screen clicks. A
    /// stage with a click box gets a hole in the mask over that box.
    /// </summary>
    void Update()
    {
        if (!m_IsShow)
            return;

        if (m_AccCount < 3)
        {
            m_AccCount++;
            return;
        }

        m_IsShow = false;

        m_TutorialMaskScript.SetCollisionActive(m_NowTutorial.m_IsCollision);

        if (m_NowTutorial.m_ClickBox == null)
        {
            m_IsCanClick = true;
            m_TutorialMaskScript.ShowFullMask();
        }
        else
        { 
            m_IsCanClick = false;
            m_TutorialMaskScript.ShowButtonMask(m_NowTutorial.m_ClickBox, m_NowTutorial.m_Anchor, m_NowTutorial.m_IsShowClickEffect, m_NowTutorial.m_MaskCenter);
        }

        // The text object is picked by casting m_TextType to an index, so m_TutorialText must be
        // ordered to match that enum.
        m_NowTutorial.ShowText(m_TutorialText[(int)m_NowTutorial.m_TextType].gameObject, m_TutorialText[(int)m_NowTutorial.m_TextType], m_NowTutorial.m_IconAnchor);
	

        if (m_ShowButton)
        {
            m_NowTutorial.SetButtonEvent(m_TutorialText[(int)m_NowTutorial.m_TextType],
                m_ButtonDepiction, m_ButtonCallback);
        }

        if (m_NowTutorial.m_IsShowTopText)
        {
            m_TopObject.gameObject.SetActive(true);
            m_TopText.key = m_NowTutorial.m_TalkLocalizeKey;
            // Toggling the object off and on makes the localized label refresh after its key
            // changes.
            m_TopText.gameObject.SetActive(false);
            m_TopText.gameObject.SetActive(true);
        }
        else
        {
            m_TopObject.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Only advances the index and prepares the next stage. Showing it needs a separate DoTutorial,
    /// as FullScreenClick and ClickAndDoTutorial do. The click and change-module callbacks are each
    /// cleared after firing once.
    /// </summary>
    public void Click()
    {
        if (m_ClickCallback != null)
        {
            m_ClickCallback();
            m_ClickCallback = null;
        }

        if (m_NowTutorial != null)
        {
            m_NowTutorial.Hide();
        }

        foreach (CSTutorialText text in m_TutorialText)
        {
            text.gameObject.SetActive(false);
        }

        m_TopObject.gameObject.SetActive(false);
        m_StageIndex += 1;

        bool IsEquals = false;

        if (m_StageIndex < m_AllTutorial.Length)
        {
            m_IsCanClick = false;
            m_TutorialMaskScript.ShowOrHide(false);
            m_TutorialMaskScript.SetFullMask(true);
            m_NowTutorial = m_AllTutorial[m_StageIndex];
        }
        else
        {
            m_TutorialMaskScript.Hide();
            TutorialEnd();

            IsEquals = true;
        }

        if (IsEquals)
        {
            if (m_ChangeModuleCallback != null)
            {
                m_ChangeModuleCallback();
                m_ChangeModuleCallback = null;
            }
        }
    }

    void FullScreenClick()
    {
        if (m_IsCanClick)
        {
            Click();
            DoTutorial();
        }
    }

    void ClickAndDoTutorial()
    { 
        Click();
        DoTutorial();
    }

    Action m_ChangeModuleCallback = null;

    public void SetChangeModuleCallback(Action Callback)
    {
        m_ChangeModuleCallback = Callback;
    }

	public void SetMaskAlpha(float Alpha){
		m_TutorialMaskScript.SetMaskAlpha (Alpha);
	}

    public void SetCollisionActive(bool Active)
    {
        m_TutorialMaskScript.SetCollisionActive(Active);
    }

    /// <summary>
    /// Returns the negation of m_IsCanClick. It is true while a click-box step is shown and false
    /// on full-screen steps.
    /// </summary>
    public bool IsCanClick() 
    {
        return !m_IsCanClick;
    }

    public CSTutorial GetNowTutorial()
    {
        return m_NowTutorial;
    }

    /// <summary>
    /// Lowers the index ahead of the next Click. Example: Value 1 makes that Click land back on the
    /// same stage.
    /// </summary>
    public void SubStageIndex(int Value)
    { 
        m_StageIndex -= Value;
    }


    bool m_ShowButton = false;
    string m_ButtonDepiction = string.Empty;
    Action m_ButtonCallback = null;
    public void SetButtonEvent(string depiction = "", Action callback = null)
    {
        m_ButtonDepiction = depiction;
        m_ButtonCallback = callback;
        m_ShowButton = true;
    }
}
