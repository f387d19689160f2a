/*
 * Modal message box created on demand. The first time, Show loads the InterfaceNotification prefab
 * asynchronously, parents it under the UI root and then displays the message; later calls reuse
 * the same instance. BringPanel stores the close callback, fades the panel in and scales the
 * contents up. OnCloseClick runs that callback, and DropPanel animates out, deactivating the
 * object when the scale tween finishes.
 */
using UnityEngine;
using System;
using Holoville.HOTween;

public class CSUINotificationPanel : MonoBehaviour
{
    [SerializeField]
    UIPanel             m_panel;

    [SerializeField]
    Transform           m_contents;

    [SerializeField]
    UILabel             m_message;

    [SerializeField]
    UIButton            m_closeButton;

    /// <summary>
    /// Set only in the load callback of Show, not in Awake.
    /// </summary>
    public static CSUINotificationPanel     instance                                        { get; private set; }

    System.Action       m_onClose;

    void Awake()
    {
        // Starts hidden so nothing shows until BringPanel activates it.
        gameObject.SetActive(false);
    }

    void BringPanel(string message, System.Action onClose)
    {
        // Prefixes a color tag so the message text starts in white.
        m_message.text      = string.Format("[FFFFFF]{0}", message);
        m_onClose           = onClose;

        gameObject.SetActive(true);

        m_panel.alpha       = 0.0f;
        // Killing the running tweens lets a new message restart the fade and scale even if an
        // earlier open or close animation is still playing, so a close in progress cannot finish
        // and hide the new message.
        HOTween.Kill(m_panel);
        HOTween.To(m_panel, 0.5f, new TweenParms().Prop("alpha", 1.0f).Ease(EaseType.Linear).AutoKill(true));

        m_contents.localScale   = new Vector3(0.01f, 0.01f, 0.01f);
        HOTween.Kill(m_contents);
        HOTween.To(m_contents, 0.5f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseInOutBack).AutoKill(true));
    }

    void DropPanel()
    {
        HOTween.Kill(m_panel);
        HOTween.To(m_panel, 0.5f, new TweenParms().Prop("alpha", 0).Ease(EaseType.Linear).AutoKill(true));

        HOTween.Kill(m_contents);
        // Deactivation waits for the scale tween to complete so the shrink stays visible; the
        // alpha fade runs alongside it over the same 0.5 s.
        HOTween.To(m_contents, 0.5f, new TweenParms().Prop("localScale", new Vector3(0.01f, 0.01f, 0.01f)).Ease(EaseType.EaseInOutBack).OnComplete(() =>
        {
            gameObject.SetActive(false);
        }).AutoKill(true));
    }

    public void OnCloseClick()
    {
        // The callback runs at once, before the closing animation starts.
        if (m_onClose != null)
        {
            m_onClose();
        }

        DropPanel();
    }

    public static void Show(string message, System.Action onClose)
    {
        if (instance == null)
        {
            CSLoadingGameObject.LoadPrefabAndInstanceByAsync("InterfaceNotification", "Prefab/UIs", true, (GameObject go) =>
            {
                // Scale is reset after reparenting so the box keeps unit scale relative to the UI
                // root.
                go.transform.parent             = CSUIsManager.s_UIAttach.transform;
                go.transform.localScale         = Vector3.one;
                instance                        = go.GetComponent<CSUINotificationPanel>();
                instance.BringPanel(message, onClose);
            }, null);
        }
        else
        {
            instance.BringPanel(message, onClose);
        }
    }
}
