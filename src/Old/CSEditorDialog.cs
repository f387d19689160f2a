/*
 * A single confirmation box: static Show sets its text and stores enter and cancel handlers on the
 * instance registered in Awake, which also hides it at start. Each button hides the box before
 * running its optional handler.
 */
using System;
using UnityEngine;

public class CSEditorDialog : MonoBehaviour
{
    private static CSEditorDialog s_instance;

    public UILabel m_Content;

    private Action m_Enter;
    private Action m_Cancel;

    void Awake()
    {
        s_instance = this;
        gameObject.SetActive(false);
    }

    public static void Show(string content, Action enter, Action cancel = null)
    {
        s_instance.gameObject.SetActive(true);
        s_instance.m_Enter = enter;
        s_instance.m_Cancel = cancel;
        s_instance.m_Content.text = content;
    }

    public void ClickEnter()
    {
        gameObject.SetActive(false);

        if (m_Enter != null)
            m_Enter();
    }

    public void ClickCancel()
    {
        gameObject.SetActive(false);

        if (m_Cancel != null)
            m_Cancel();
    }
}
