/*
 * Shows one equipped logistics item for the slot type set in the inspector, reading the equipped
 * id from CSDataCenter.m_PKRoleInfo.Logistics. Refresh either fills the slot with a pop-in scale
 * animation or clears it to an empty frame. Clicking a filled slot asks CSUILogisticsEquiped to
 * unequip that type.
 */
using UnityEngine;
using Holoville.HOTween;

public class CSUILogisticsSlot : MonoBehaviour
{

    [SerializeField]
    CSDatabase.LogisticsType    m_index;

    [SerializeField]
    UISprite                    m_frame;

    [SerializeField]
    CSItemObject                m_itemObject;

    /// <summary>
    /// Non-null only while the slot shows an item; OnSlotClick uses it to decide whether there is
    /// anything to take off.
    /// </summary>
    CSDatabase.LogisticsInfo    m_itemInfo;

    void Awake()
    {
        // Stores the authored scale before any tween changes it, so the pop animation always
        // returns to that size.
        m_ScaleToSize       = transform.localScale;
    }

    public void Refresh()
    {
        if (CSDataCenter.m_PKRoleInfo != null)
        {
            string  logistics                       = CSDataCenter.m_PKRoleInfo.Logistics[(int)m_index - 1];

            if (!string.IsNullOrEmpty(logistics))
            {
                m_itemInfo                          = CSDatabase.instance.GetLogisticsInfoById(logistics);

                m_frame.spriteName                  = "equip_box";
                m_itemObject.m_Pic.gameObject.SetActive(true);
                m_itemObject.m_Frame.gameObject.SetActive(true);
                m_itemObject.SetData(logistics);

                // Shrinks to 0.8, then eases back with overshoot to the stored scale. Killing
                // first stops an earlier pop from fighting this one when refreshes come quickly.
                m_frame.transform.parent.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                HOTween.Kill(m_frame.transform.parent);
                HOTween.To(m_frame.transform.parent, 0.5f, new TweenParms().Prop("localScale", m_ScaleToSize).Ease(EaseType.EaseOutBack).AutoKill(true));

                return;
            }

            m_itemInfo                              = null;
        }

        // Reached when there is no role info or when the slot's id is null or empty.
        m_itemInfo                                  = null;
        m_itemObject.SetData(string.Empty);
        m_itemObject.m_Pic.gameObject.SetActive(false);
        m_itemObject.m_Frame.gameObject.SetActive(false);
        m_itemObject.ShowStar();
        m_frame.spriteName                          = "equip_box";
    }

    public void OnSlotClick()
    {
        // Reports the click to the tutorial before the filled-slot check, so the click counts even
        // on an empty slot.
        CSTutorialManager.Instance.Click(float.MaxValue);

        if (m_itemInfo != null)
        {
            CSUILogisticsEquiped.instance.TakeOffLogistics(m_index);
        }
    }

    private Vector3 m_ScaleToSize = Vector3.one;
}
