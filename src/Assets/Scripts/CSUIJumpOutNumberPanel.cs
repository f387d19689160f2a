/*
 * Shows a floating signed number that drifts upward, fades out and then destroys itself, used
 * mainly for coin-balance changes. Each static entry point either reuses the live panel in the
 * static `instance` or loads the "InterfaceJumpOutNumber" prefab asynchronously, parents and
 * positions it, and then calls `BringPanel`. `Awake` registers the panel and hides it, and
 * `BringPanel` makes it visible again. Because the fade ends in `Destroy`, the next call after a
 * display finishes loads a new prefab. `OnDestroy` clears `instance` only if it still points at
 * this object, so a newer panel is not unregistered by an older one.
 */
using System;
using UnityEngine;

public class CSUIJumpOutNumberPanel : MonoBehaviour
{
    [SerializeField]
    private UIPanel m_panel;
    [SerializeField]
    private UILabel m_NumberText;
    /// <summary>
    /// Added to the start position to give the move target: 20 units straight up over the 1.5 s
    /// move.
    /// </summary>
    private Vector3 m_JumpDelta = new Vector3(0f, 20f, 0f);
    public static CSUIJumpOutNumberPanel instance { get; private set; }
    /// <summary>
    /// True only while a panel object exists; it stays false during an asynchronous load.
    /// </summary>
    public static bool isShow => (instance != null);

    private void Awake()
    {
        instance = this;
        base.gameObject.SetActive(value: false);
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public static void ShowGeneralCoin(int number)
    {
        // Both the parent (`m_BasicAll`) and the anchor label come from `CSInterfaceBasicInfo`, so
        // without that screen nothing is shown.
        if (CSInterfaceBasicInfo.s_instance == null) return;
        // `instance` stays null until the load callback runs, so each call made before then starts
        // its own load.
        if (instance == null)
        {
            CSLoadingGameObject.LoadPrefabAndInstanceByAsync("InterfaceJumpOutNumber", "Prefab/UIs", IsLoadAssetBoundle: true, delegate (GameObject go)
            {
                go.transform.parent = CSInterfaceBasicInfo.s_instance.m_BasicAll.transform;
                go.transform.localScale = Vector3.one;
                // Anchors the number 30 units left of the general-coin label's parent. The same
                // value is passed to `BringPanel`, which sets the position again before tweening.
                go.transform.localPosition = CSInterfaceBasicInfo.s_instance.Lab_CoinGeneral.transform.parent.localPosition + Vector3.left * 30f;
                instance = go.GetComponent<CSUIJumpOutNumberPanel>();
                instance.BringPanel(number, CSInterfaceBasicInfo.s_instance.Lab_CoinGeneral.transform.parent.localPosition + Vector3.left * 30f);
            });
        }
        else
        {
            instance.BringPanel(number, CSInterfaceBasicInfo.s_instance.Lab_CoinGeneral.transform.parent.localPosition + Vector3.left * 30f);
        }
    }
    public static void ShowGeneralCoin(float number)
    {
        if (CSInterfaceBasicInfo.s_instance == null) return;
        if (instance == null)
        {
            CSLoadingGameObject.LoadPrefabAndInstanceByAsync("InterfaceJumpOutNumber", "Prefab/UIs", IsLoadAssetBoundle: true, delegate (GameObject go)
            {
                go.transform.parent = CSInterfaceBasicInfo.s_instance.m_BasicAll.transform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = CSInterfaceBasicInfo.s_instance.Lab_CoinGeneral.transform.parent.localPosition + Vector3.left * 30f;
                instance = go.GetComponent<CSUIJumpOutNumberPanel>();
                instance.BringPanel(number, CSInterfaceBasicInfo.s_instance.Lab_CoinGeneral.transform.parent.localPosition + Vector3.left * 30f);
            });
        }
        else
        {
            instance.BringPanel(number, CSInterfaceBasicInfo.s_instance.Lab_CoinGeneral.transform.parent.localPosition + Vector3.left * 30f);
        }
    }
    /// <summary>
    /// Same as the general-coin path, but anchored to the virtual-coin label.
    /// </summary>
    public static void ShowVirtualCoin(int number)
    {
        if (CSInterfaceBasicInfo.s_instance == null) return;
        if (instance == null)
        {
            CSLoadingGameObject.LoadPrefabAndInstanceByAsync("InterfaceJumpOutNumber", "Prefab/UIs", IsLoadAssetBoundle: true, delegate (GameObject go)
            {
                go.transform.parent = CSInterfaceBasicInfo.s_instance.m_BasicAll.transform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = CSInterfaceBasicInfo.s_instance.Lab_CoinVirtual.transform.parent.localPosition + Vector3.left * 30f;
                instance = go.GetComponent<CSUIJumpOutNumberPanel>();
                instance.BringPanel(number, CSInterfaceBasicInfo.s_instance.Lab_CoinVirtual.transform.parent.localPosition + Vector3.left * 30f);
            });
        }
        else
        {
            instance.BringPanel(number, CSInterfaceBasicInfo.s_instance.Lab_CoinVirtual.transform.parent.localPosition + Vector3.left * 30f);
        }
    }
    public static void ShowVirtualCoin(float number)
    {
        if (CSInterfaceBasicInfo.s_instance == null) return;
        if (instance == null)
        {
            CSLoadingGameObject.LoadPrefabAndInstanceByAsync("InterfaceJumpOutNumber", "Prefab/UIs", IsLoadAssetBoundle: true, delegate (GameObject go)
            {
                go.transform.parent = CSInterfaceBasicInfo.s_instance.m_BasicAll.transform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = CSInterfaceBasicInfo.s_instance.Lab_CoinVirtual.transform.parent.localPosition + Vector3.left * 30f;
                instance = go.GetComponent<CSUIJumpOutNumberPanel>();
                instance.BringPanel(number, CSInterfaceBasicInfo.s_instance.Lab_CoinVirtual.transform.parent.localPosition + Vector3.left * 30f);
            });
        }
        else
        {
            instance.BringPanel(number, CSInterfaceBasicInfo.s_instance.Lab_CoinVirtual.transform.parent.localPosition + Vector3.left * 30f);
        }
    }
    /// <summary>
    /// Generic form with a caller-chosen parent and local position. It does not need
    /// `CSInterfaceBasicInfo`.
    /// </summary>
    public static void Show(float number, Transform parentobject, Vector3 position)
    {
        if (instance == null)
        {
            CSLoadingGameObject.LoadPrefabAndInstanceByAsync("InterfaceJumpOutNumber", "Prefab/UIs", IsLoadAssetBoundle: true, delegate (GameObject go)
            {
                go.transform.parent = parentobject;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = position;
                instance = go.GetComponent<CSUIJumpOutNumberPanel>();
                instance.BringPanel(number, position);
            });
        }
        else
        {
            instance.BringPanel(number, position);
        }
    }
    /// <summary>
    /// Shared display routine for the float overloads. It activates the panel, formats and colours
    /// the text, then starts two tweens that both finish 1.5 s later.
    /// </summary>
    private void BringPanel(float number, Vector3 position)
    {
        base.gameObject.SetActive(value: true);
        // Zero counts as a gain, so 5 shows "+5", 0 shows "+0", and -3 shows "-3" (the minus sign
        // comes from `ToString`).
        if (number >= 0f)
        {
            m_NumberText.gradientBottom = new Color(0f, 1f, 0.0078f);
            m_NumberText.text = "+" + number;
        }
        else
        {
            m_NumberText.gradientBottom = Color.red;
            m_NumberText.text = number.ToString();
        }
        // Resets alpha because a reused panel may be partway through an earlier fade.
        m_panel.alpha = 1f;
        // Killing the running fade first keeps two tweens from driving alpha at once and keeps the
        // old tween's destroy callback from cutting the new display short.
        Holoville.HOTween.HOTween.Kill(m_panel);
        // Holds full opacity for 1 s, then fades linearly to 0 over 0.5 s. The completion callback
        // destroys the whole object.
        Holoville.HOTween.HOTween.To(m_panel, 0.5f, new Holoville.HOTween.TweenParms().Prop("alpha", (object)0f).Ease(Holoville.HOTween.EaseType.Linear).Delay(1f).OnComplete(() =>
        {
            UnityEngine.Object.Destroy(base.gameObject);
        })
            .AutoKill());
        base.transform.localPosition = position;
        Holoville.HOTween.HOTween.Kill(base.transform);
        // Moves linearly from `position` to `position + (0, 20, 0)` over 1.5 s, matching the 1 s
        // delay plus 0.5 s fade.
        Holoville.HOTween.HOTween.To(base.transform, 1.5f, new Holoville.HOTween.TweenParms().Prop("localPosition", position + m_JumpDelta).Ease(Holoville.HOTween.EaseType.Linear).AutoKill());
    }
    /// <summary>
    /// Integer twin of the float routine, with the same colours, timing and self-destruction.
    /// </summary>
    private void BringPanel(int number, Vector3 position)
    {
        base.gameObject.SetActive(value: true);
        if (number >= 0)
        {
            m_NumberText.gradientBottom = new Color(0f, 1f, 0.0078f);
            m_NumberText.text = "+" + number;
        }
        else
        {
            m_NumberText.gradientBottom = Color.red;
            m_NumberText.text = number.ToString();
        }
        m_panel.alpha = 1f;
        Holoville.HOTween.HOTween.Kill(m_panel);
        Holoville.HOTween.HOTween.To(m_panel, 0.5f, new Holoville.HOTween.TweenParms().Prop("alpha", (object)0f).Ease(Holoville.HOTween.EaseType.Linear).Delay(1f).OnComplete(() =>
        {
            UnityEngine.Object.Destroy(base.gameObject);
        })
            .AutoKill());
        base.transform.localPosition = position;
        Holoville.HOTween.HOTween.Kill(base.transform);
        Holoville.HOTween.HOTween.To(base.transform, 1.5f, new Holoville.HOTween.TweenParms().Prop("localPosition", position + m_JumpDelta).Ease(Holoville.HOTween.EaseType.Linear).AutoKill());
    }
}
