/*
 * Shows a panel that fades in and slides in from 400 units right of the position it had at Awake,
 * and slides back out before deactivating. Awake records that position and hides the panel;
 * isBring reports whether it is currently active.
 */
using UnityEngine;

using Holoville.HOTween;

public class CSUIEquipComponent : MonoBehaviour
{
    public UIPanel m_panel;
    public UISprite m_frame;
    public UISprite m_border;
    public UISprite m_icon;
    public UILabel m_name;
    public UILabel m_needLevel;
    public UILabel m_price;
    public UILabel m_fragmentAmount;
    public UILabel m_introduction;
    public UILabel m_attribution;

    // singleton reference
    public static CSUIEquipComponent instance { get; private set; }

    /// <summary>
    /// Captured in Awake before any tween moves the object. Both tweens offset from it, so repeated
    /// opens and closes return to the same spot.
    /// </summary>
    Vector3 m_orgPos;

    void Awake()
    {
        instance = this;

        m_orgPos = transform.localPosition;
        gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public bool isBring()
    {
        // Stays true after DropPanel starts, until the slide-out completes and deactivates the
        // object.
        return gameObject.activeSelf;
    }

    public void BringPanel(CSDatabase.InventoryInfo inventoryInfo)
    {
        gameObject.SetActive(true);

        m_panel.alpha = 0;
        HOTween.To(m_panel, 0.3f, new TweenParms().Prop("alpha", 1, false).Ease(EaseType.Linear).AutoKill(true));

        transform.localPosition = new Vector3(m_orgPos.x + 400, m_orgPos.y, m_orgPos.z);
        HOTween.To(transform, 0.5f, new TweenParms().Prop("localPosition", m_orgPos, false).Ease(EaseType.EaseOutBack).AutoKill(true));
    }

    public void DropPanel()
    {
        HOTween.To(m_panel, 0.3f, new TweenParms().Prop("alpha", 0, false).Ease(EaseType.Linear).AutoKill(true));

        // The object is deactivated only when the slide-out finishes, so the panel stays visible
        // while it leaves.
        HOTween.To(transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(m_orgPos.x + 400, m_orgPos.y, m_orgPos.z), false)
            .Ease(EaseType.EaseOutBack).OnComplete(() => {
                gameObject.SetActive(false);
            }).AutoKill(true));
    }

    public void OnSellClick()
    {
    }

    public void OnMakeClick()
    {
    }

    public void OnFragmentSourceClick()
    {
    }
}
