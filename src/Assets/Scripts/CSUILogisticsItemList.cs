/*
 * Runs the slide-in list of logistics items for one type. `BringPanel` rebuilds the rows from a
 * sorted table and tracks which row is equipped. Choosing a row checks the role's level, sends
 * `SetupEquipC2S` and keeps the candidate in `m_WaitSelectItem`. `OnEquipLogisticsRespond`,
 * subscribed only while enabled, swaps the selected row on success. When destroyed, the list
 * records a Supply interaction with value 0 unless an equip succeeded during its lifetime, in
 * which case the value-1 record was already added.
 */
using System.Collections.Generic;
using UnityEngine;

public class CSUILogisticsItemList : MonoBehaviour
{
    [SerializeField]
    private GameObject m_logisticsItem;
    [SerializeField]
    private Transform m_contents;
    [SerializeField]
    private UIPanel m_listPanel;
    [SerializeField]
    private Vector3 m_basePos;
    [SerializeField]
    private Vector2 m_offset;
    private UIScrollView m_scrollView;
    private CSUILogisticsItem m_selectedItem;
    private CSUILogisticsItem m_WaitSelectItem;
    private Vector3 m_orgPos;
    private List<CSUILogisticsItem> m_items = new List<CSUILogisticsItem>();
    private CSDatabase.LogisticsType m_logisticsType;
    private bool m_HaveAction;
    private CSSortingLogisticsTable m_SortingLogisticsTable;

    /// <summary>
    /// Write-only; the equipped panel sets it to null after an unequip.
    /// </summary>
    public CSUILogisticsItem selectedItem
    {
        set
        {
            m_selectedItem = value;
        }
    }

    public CSDatabase.LogisticsType logisticsType => m_logisticsType;

    public static CSUILogisticsItemList instance { get; private set; }

    private void Awake()
    {
        instance = this;
        m_orgPos = m_contents.localPosition;
        m_scrollView = m_listPanel.GetComponent<UIScrollView>();
        m_SortingLogisticsTable = new CSSortingLogisticsTable();
        base.gameObject.SetActive(value: false);
    }

    private void OnEnable()
    {
        SetupEquipS2C.onRespond += OnEquipLogisticsRespond;
    }

    private void OnDisable()
    {
        SetupEquipS2C.onRespond -= OnEquipLogisticsRespond;
    }

    /// <summary>
    /// Skipped while the application quits. `m_HaveAction` turns true on the first successful
    /// equip, which has already logged the value 1.
    /// </summary>
    private void OnDestroy()
    {
        if (!CSGameApplication.isQuitting && !m_HaveAction)
        {
            CSDataCenter.s_instance.AddRoleInteractiveData(CSRoleInteractiveType.Supply, 0, CSRoleInteractiveLoc.Null);
        }
        m_WaitSelectItem = null;
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Destroys the previous rows (Unity defers the actual destruction to the end of the frame),
    /// clears the list and unloads unused assets before building new rows.
    /// </summary>
    private void CreateItems(CSDatabase.LogisticsType logisticsType)
    {
        m_logisticsType = logisticsType;
        m_selectedItem = null;
        foreach (CSUILogisticsItem item in m_items)
        {
            Object.Destroy(item.gameObject);
        }
        m_items.Clear();
        Resources.UnloadUnusedAssets();
        int num = 0;
        CSDatabase.LogisticsTable logisticsTableByType = CSDatabase.instance.GetLogisticsTableByType(logisticsType);
        List<CSDatabase.LogisticsInfo> sorting = m_SortingLogisticsTable.GetSorting(logisticsTableByType, logisticsType);
        foreach (CSDatabase.LogisticsInfo item2 in sorting)
        {
            // Rows are filtered by type again, and `num` counts only the rows created, so
            // `m_items[num]` is always the row just added.
            if (logisticsType == CSDatabase.instance.GetLogisticsTypeById(item2.m_id))
            {
                GameObject gameObject = Object.Instantiate(m_logisticsItem);
                gameObject.transform.parent = m_listPanel.transform;
                // Rows step by `m_offset.y` per index. For example, with offset (0, -100) the
                // third row (num 2) sits at `m_basePos` + (0, -200).
                gameObject.transform.localPosition = m_basePos + new Vector3(m_offset.x, num * m_offset.y, 0f);
                gameObject.transform.localScale = Vector3.one;
                gameObject.name = m_logisticsItem.name + num;
                m_items.Add(gameObject.GetComponent<CSUILogisticsItem>());
                // The row that reports itself equipped becomes the selection; if several do, the
                // last one wins.
                if (m_items[num].Init(item2))
                {
                    m_selectedItem = m_items[num];
                }
                num++;
            }
        }
        m_scrollView.ResetPosition();
    }

    public void ChangeSelected(CSUILogisticsItem selectedItem)
    {
        // Clicking the current selection, or a row without info, does nothing.
        if (!(m_selectedItem == selectedItem) && selectedItem.itemInfo != null)
        {
            PacketRoleInfo roleById = CSDataCenter.s_instance.GetRoleById(CSDataCenter.s_instance.GetNowRole());
            // Returns when no role is found, so `RoleID` is read below only with a role present.
            if (roleById == null || roleById.LV < selectedItem.itemInfo.m_equippedLevel)
            {
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("EquipNotEnoughLv"), 3f);
                return;
            }
            m_WaitSelectItem = selectedItem;
            int type = 0;
            // Maps the five named types to server indices 0–4; any other type is sent as 0.
            switch (m_WaitSelectItem.itemInfo.m_type)
            {
                case CSDatabase.LogisticsType.ProtectionStaff:
                    type = 0;
                    break;
                case CSDatabase.LogisticsType.Trainer:
                    type = 1;
                    break;
                case CSDatabase.LogisticsType.Cheerleading:
                    type = 2;
                    break;
                case CSDatabase.LogisticsType.Mouthguard:
                    type = 3;
                    break;
                case CSDatabase.LogisticsType.FoldingStool:
                    type = 4;
                    break;
            }
            CSMessageWaitServer.s_instance.SetVisible(isVisible: true);
            System.Collections.Hashtable hashtable = null;
            if (!CSNetworkManager.s_NowNetwork.m_Connection)
            {
                hashtable = new System.Collections.Hashtable();
                hashtable.Add("res", 0);
            }
            SetupEquipC2S.Send(m_WaitSelectItem.itemInfo.m_id, type, roleById.RoleID, hashtable);
        }
    }

    public void BringPanel(CSDatabase.LogisticsType logisticsType)
    {
        base.gameObject.SetActive(value: true);
        CreateItems(logisticsType);
        // Starts 650 units right of rest and slides back with an overshoot ease. When the slide
        // finishes, it nudges the scroll view by one unit and runs the tutorial step.
        m_contents.localPosition = new Vector3(m_orgPos.x + 650f, m_orgPos.y, m_orgPos.z);
        Holoville.HOTween.HOTween.Kill(m_contents);
        Holoville.HOTween.HOTween.To(m_contents, 0.5f, new Holoville.HOTween.TweenParms().Prop("localPosition", m_orgPos).Ease(Holoville.HOTween.EaseType.EaseOutBack).OnComplete(() =>
        {
            m_scrollView.MoveRelative(Vector3.up);
            CSTutorialManager.Instance.DoTutorial();
        })
            .AutoKill());
    }

    public void DropPanel()
    {
        Holoville.HOTween.HOTween.Kill(m_contents);
        Holoville.HOTween.HOTween.To(m_contents, 0.5f, new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(m_orgPos.x + 650f, m_orgPos.y, m_orgPos.z)).Ease(Holoville.HOTween.EaseType.EaseInBack).OnComplete(() =>
        {
            base.gameObject.SetActive(value: false);
        })
            .AutoKill());
    }

    /// <summary>
    /// Only redraws when the type matches the current list. Each row is re-run through `Init` with
    /// its own info, and the returned equipped flag is not used to reset `m_selectedItem`.
    /// </summary>
    public void RefreshInfo(CSDatabase.LogisticsType type)
    {
        if (m_items != null)
        {
            if (type != m_logisticsType)
            {
                return;
            }
            for (int i = 0; i < m_items.Count; i++)
            {
                m_items[i].Init(m_items[i].itemInfo);
            }
        }
    }

    private void OnEquipLogisticsRespond(int error)
    {
        CSMessageWaitServer.s_instance.SetVisible(isVisible: false);
        switch (error)
        {
            case 1015:
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("SetupEquip_1015"), 3f);
                break;
            case 1002:
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("SetupEquip_1002"), 3f);
                break;
            case 1003:
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("SetupEquip_1003"), 3f);
                break;
            case 1005:
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("SetupEquip_1005"), 3f);
                break;
            // Success: the old row is unselected before the waiting row is selected, so only one
            // row shows the highlight and the role slot ends up holding the new id.
            case 0:
                m_HaveAction = true;
                CSDataCenter.s_instance.AddRoleInteractiveData(CSRoleInteractiveType.Supply, 1, CSRoleInteractiveLoc.Null);
                if (m_selectedItem != null)
                {
                    m_selectedItem.Unselect();
                }
                m_selectedItem = m_WaitSelectItem;
                m_selectedItem.Select();
                break;
            default:
                CSMessageDisplay.s_instance.OnMessageDisplay($"錯誤代碼[{error}]", 3f);
                break;
        }
    }
}
