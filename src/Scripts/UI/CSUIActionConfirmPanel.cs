/*
 * Shared yes/no confirmation dialog. Show loads the panel prefab on first use and keeps its
 * component in the static instance. BringPanel sets the message, stores the callback and tweens
 * the panel in. OK and Cancel go through DoClick, which clears the callback, tweens the panel out
 * and deactivates it, then reports the choice.
 */
using System;
using UnityEngine;
using Holoville.HOTween;

public class CSUIActionConfirmPanel : MonoBehaviour
{
    public static CSUIActionConfirmPanel instance { get; private set; }

	#region various UI components
	[SerializeField]
    private UIPanel m_panel = null;
    [SerializeField]
    private Transform m_contents = null;

    [SerializeField]
    private UILabel m_message = null;
    #endregion

    private Action<bool> m_onClick = null;

    private void Awake()
    {
        gameObject.SetActive(false);
    }

    private void DoClick(bool isOkay)
    {
        // The callback is cleared before it runs, so a repeated click finds nothing to invoke. A
        // callback that calls Show again keeps its newly stored callback.
        Action<bool> onClick = m_onClick;
        m_onClick = null;

        DropPanel();

        if(onClick != null)
        {
            onClick(isOkay);
        }
    }

    private void BringPanel(string message, Action<bool> onClick)
    {
        m_message.text = string.Format("{0}", message);

        m_onClick = onClick;
        gameObject.SetActive(true);

        m_panel.alpha = 0;
        // Killing the old tweens first keeps an unfinished drop tween from deactivating the panel
        // that was just shown.
        HOTween.Kill(m_panel);
        HOTween.To(m_panel, 0.5f,
                        new TweenParms()
                            .Prop("alpha", 1.0f, false)
                            .Ease(EaseType.Linear)
                            .AutoKill(true)
                        );

        m_contents.localScale = new Vector3(.01f, .01f, .01f);
        HOTween.Kill(m_contents);
        HOTween.To(m_contents, 0.5f,
                        new TweenParms()
                            .Prop("localScale", Vector3.one, false)
                            .Ease(EaseType.EaseInOutBack)
                            .AutoKill(true)
                        );
    }

    private void DropPanel()
    {
        HOTween.Kill(m_panel);
        HOTween.To(m_panel, 0.5f,
                        new TweenParms()
                            .Prop("alpha", 0, false)
                            .Ease(EaseType.Linear)
                            .AutoKill(true)
                        );

        HOTween.Kill(m_contents);
        HOTween.To(m_contents, 0.5f,
                        new TweenParms()
                            .Prop("localScale", new Vector3(.01f, .01f, .01f), false)
                            .Ease(EaseType.EaseInOutBack)
                            .OnComplete(() => { gameObject.SetActive(false); })
                            .AutoKill(true)
                        );
    }

	public void OnOkayClick()
    {
        DoClick(true);
    }

    public void OnCancelClick()
    {
        DoClick(false);
    }

    public static void Show(string message, Action<bool> onClick)
    {
        if(instance == null)
        {
            // On first use the panel is loaded as a child UI, and the message is shown once the
            // panel exists.
            CSUIsManager.s_LoadChildUI("InterfaceActionConfirm", (go) =>
            {
                go.transform.localScale = Vector3.one;

                instance = go.GetComponent<CSUIActionConfirmPanel>();
                instance.BringPanel(message, onClick);
            });
        }
        else
            instance.BringPanel(message, onClick);
	}

}
