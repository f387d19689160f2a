/*
 * Runs the side panel of equipped logistics slots: it refreshes the slot widgets and slides the
 * contents in and out from 620 units to the left. Unequipping starts in `TakeOffLogistics`, which
 * records the requested type in `m_NowWaitRemoveLogisticsType` and sends `TakeOffEquipC2S`. The
 * reply reaches `OnTakeOffEquipLogisticsRespond` only while the panel is enabled, because the
 * handler is subscribed in `OnEnable` and removed in `OnDisable`. On success the handler clears
 * the role's slot, updates the character, refreshes this slot and refreshes the item list for that
 * type.
 */
using System.Collections;
using UnityEngine;

public class CSUILogisticsEquiped : MonoBehaviour
{
    [SerializeField]
    private Transform m_contents;
    /// <summary>
    /// Indexed by logistics type minus one, so enum value 1 uses element 0.
    /// </summary>
    [SerializeField]
    private CSUILogisticsSlot[] m_logisticsSlots;
    /// <summary>
    /// Rest position captured in `Awake`; both slide tweens are computed relative to it.
    /// </summary>
    private Vector3 m_orgPos;
    /// <summary>
    /// The reply carries only an error code, so the type sent in the last request is kept here for
    /// the success branch.
    /// </summary>
    private CSDatabase.LogisticsType m_NowWaitRemoveLogisticsType;

    public static CSUILogisticsEquiped instance { get; private set; }

    private void Awake()
    {
        instance = this;
        m_orgPos = m_contents.localPosition;
        base.gameObject.SetActive(value: false);
    }

    private void OnEnable()
    {
        TakeOffEquipS2C.onRespond += OnTakeOffEquipLogisticsRespond;
    }

    private void OnDisable()
    {
        TakeOffEquipS2C.onRespond -= OnTakeOffEquipLogisticsRespond;
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// `Awake` deactivates the object, so `Start` runs the first time `BringPanel` activates it.
    /// </summary>
    private void Start()
    {
        RefreshInfo();
    }

    public void BringPanel()
    {
        base.gameObject.SetActive(value: true);
        // Jumps the contents 620 units left of rest, then tweens them back over 0.5 s.
        m_contents.localPosition = new Vector3(m_orgPos.x - 620f, m_orgPos.y, m_orgPos.z);
        Holoville.HOTween.HOTween.Kill(m_contents);
        Holoville.HOTween.HOTween.To(m_contents, 0.5f, new Holoville.HOTween.TweenParms().Prop("localPosition", m_orgPos).Ease(Holoville.HOTween.EaseType.Linear).AutoKill());
    }

    public void DropPanel()
    {
        Holoville.HOTween.HOTween.Kill(m_contents);
        // Slides back out to the same 620-unit offset and deactivates on completion, which also
        // unsubscribes the reply handler.
        Holoville.HOTween.HOTween.To(m_contents, 0.5f, new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(m_orgPos.x - 620f, m_orgPos.y, m_orgPos.z)).Ease(Holoville.HOTween.EaseType.Linear).OnComplete(() =>
        {
            base.gameObject.SetActive(value: false);
        })
            .AutoKill());
    }

    public void RefreshInfo()
    {
        CSUILogisticsSlot[] logisticsSlots = m_logisticsSlots;
        foreach (CSUILogisticsSlot cSUILogisticsSlot in logisticsSlots)
        {
            cSUILogisticsSlot.Refresh();
        }
    }

    public void RefreshInfo(CSDatabase.LogisticsType logisticsType)
    {
        // Assumes the enum value minus one matches the slot order; for example, a type with value
        // 3 refreshes element 2.
        m_logisticsSlots[(int)(logisticsType - 1)].Refresh();
    }

    public void TakeOffLogistics(CSDatabase.LogisticsType logisticsType)
    {
        m_NowWaitRemoveLogisticsType = logisticsType;
        int posIndex = (int)(logisticsType - 1);
        // Maps the five named types to the server's slot indices 0–4; any other type falls back to
        // value minus one.
        switch (logisticsType)
        {
            default:
                posIndex = (int)(logisticsType - 1);
                break;
            case CSDatabase.LogisticsType.ProtectionStaff:
                posIndex = 0;
                break;
            case CSDatabase.LogisticsType.Trainer:
                posIndex = 1;
                break;
            case CSDatabase.LogisticsType.Cheerleading:
                posIndex = 2;
                break;
            case CSDatabase.LogisticsType.Mouthguard:
                posIndex = 3;
                break;
            case CSDatabase.LogisticsType.FoldingStool:
                posIndex = 4;
                break;
        }
        // Shows the wait indicator, which the reply handler hides again.
        CSMessageWaitServer.s_instance.SetVisible(isVisible: true);
        Hashtable hashtable = null;
        // Without a live connection, a table with "res" set to 0 is built and passed to the send.
        if (!CSNetworkManager.s_NowNetwork.m_Connection)
        {
            hashtable = new Hashtable();
            hashtable.Add("res", 0);
            TakeOffEquipC2S.Send(posIndex, 1, hashtable);
        }
        TakeOffEquipC2S.Send(posIndex, 1, hashtable);
    }

    private void OnTakeOffEquipLogisticsRespond(int error)
    {
        CSMessageWaitServer.s_instance.SetVisible(isVisible: false);
        // Known codes show localized text, and unknown nonzero codes show the raw code.
        switch (error)
        {
            default:
                CSMessageDisplay.s_instance.OnMessageDisplay($"錯誤代碼[{error}]", 3f);
                break;
            case 1015:
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("TakeOffEquip_1015"), 3f);
                break;
            case 1002:
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("TakeOffEquip_1002"), 3f);
                break;
            case 1003:
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("TakeOffEquip_1003"), 3f);
                break;
            case 0:
                {
                    int num = (int)m_NowWaitRemoveLogisticsType;
                    // Skips the update when the stored type's value is 0 or less, which would give
                    // a negative slot index.
                    if (num - 1 >= 0)
                    {
                        CSDataCenter.m_PKRoleInfo.SetLogistics(num - 1, string.Empty);
                        CSCharManager.instance.SetLogistics_Player();
                        m_logisticsSlots[num - 1].Refresh();
                        // Clears the list's selection before refreshing it, so no row stays marked
                        // as the equipped one.
                        CSUILogisticsItemList.instance.selectedItem = null;
                        CSUILogisticsItemList.instance.RefreshInfo(m_NowWaitRemoveLogisticsType);
                    }
                    break;
                }
        }
    }
}
