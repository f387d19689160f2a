/*
 * Draws one logistics row: the icon (darkened and given the base frame when not owned), the name,
 * the level requirement, the equipped highlight, and an attention marker that depends on fragment
 * counts. `Init` fills the row from a `LogisticsInfo` and returns whether the role already wears
 * it; `CSUILogisticsItemList` uses that result to pick its selected row. `Select` and `Unselect`
 * are called by the list after the server accepts an equip. A click either reports that the item
 * is not owned or asks the list to change the selection.
 */
using UnityEngine;

public class CSUILogisticsItem : MonoBehaviour
{
    [SerializeField]
    private UILabel m_name;
    [SerializeField]
    private UILabel m_limits;
    [SerializeField]
    private GameObject m_equiped;
    [SerializeField]
    private GameObject m_CanCombineIcon;
    [SerializeField]
    private CSItemObject m_itemObject;
    [SerializeField]
    protected CSButtonSoftScript m_SoftScript;
    [SerializeField]
    protected UISprite m_SoftIcon;
    [SerializeField]
    private UISprite m_background;
    private bool m_isEquiped;
    private bool m_IsFirstTimeEnter = true;
    private CSDatabase.LogisticsInfo m_itemInfo;
    public CSDatabase.LogisticsInfo itemInfo => m_itemInfo;

    /// <summary>
    /// Can be called again on the same row to redraw it after role data changes; the return value
    /// is the equipped state just read from the role.
    /// </summary>
    public bool Init(CSDatabase.LogisticsInfo itemInfo)
    {
        m_CanCombineIcon.SetActive(value: false);
        m_itemInfo = itemInfo;
        m_itemObject.SetData(m_itemInfo.m_id, 0, null, null);
        m_name.text = itemInfo.m_name;
        string text = Localization.Get("Boxer LV Req:");
        m_limits.text = text + itemInfo.m_equippedLevel;
        if (!itemInfo.m_currentOwn)
        {
            m_itemObject.m_Pic.color = Color.black;
            // Unowned items use the frame for quality 0 whatever their real quality.
            m_itemObject.m_Frame.spriteName = CSDatabase.instance.GetFrameName(0);
        }
        else
        {
            m_itemObject.m_Pic.color = Color.white;
            m_itemObject.m_Frame.spriteName = CSDatabase.instance.GetFrameName(m_itemInfo.Quality);
        }
        m_isEquiped = RefreshEquiped();
        // Fragment and marker logic applies only below the maximum star count; fully starred items
        // always get the plain "index_icon" marker and no pulse.
        if (m_itemInfo.m_lv < CSGlobalScript.s_MaxStarCount)
        {
            CSDatabase.FragmentInfo fragmentInfoById = CSDatabase.instance.GetFragmentInfoById(m_itemInfo.m_CombineFrom);
            // Need is the fragment count required for the next step. Owned items index
            // `m_condition` by current level, unowned ones use entry 0, and missing fragment data
            // falls back to 1.
            int need = 1;
            if (itemInfo.m_currentOwn)
            {
                int level = itemInfo.m_lv;
                // Keeps the level index below `s_MaxStarCount`, the top value this branch allows.
                if (level >= CSGlobalScript.s_MaxStarCount)
                {
                    level = CSGlobalScript.s_MaxStarCount - 1;
                }
                need = fragmentInfoById?.m_condition[level] ?? 1;
            }
            else
            {
                need = fragmentInfoById?.m_condition[0] ?? 1;
            }
            // With no fragment data the comparison never passes, so the 1 fallback never shows the
            // marker by itself. For example, `Amount` 5 against a need of 3 shows "Exclmark".
            if (fragmentInfoById != null && fragmentInfoById.Amount >= need)
            {
                if (!m_isEquiped)
                {
                    m_CanCombineIcon.SetActive(value: false);
                }
                if (m_SoftScript != null)
                {
                    if (m_SoftIcon != null)
                    {
                        m_SoftIcon.spriteName = "Exclmark";
                    }
                    if (!m_IsFirstTimeEnter)
                    {
                        m_SoftScript.enabled = true;
                        m_SoftScript.SoftStart();
                    }
                }
            }
            else if (m_SoftScript != null)
            {
                if (m_SoftIcon != null)
                {
                    m_SoftIcon.spriteName = "index_icon";
                }
                m_SoftScript.enabled = false;
                m_SoftScript.StopSoft();
            }
        }
        else if (m_SoftScript != null)
        {
            if (m_SoftIcon != null)
            {
                m_SoftIcon.spriteName = "index_icon";
            }
            m_SoftScript.enabled = false;
            m_SoftScript.StopSoft();
        }
        return m_isEquiped;
    }

    /// <summary>
    /// Compares this item's id with every id in the role's logistics array and highlights the row
    /// with "act_bar_y" on the first match. With no role info, the row is drawn as not equipped.
    /// </summary>
    private bool RefreshEquiped()
    {
        if (CSDataCenter.m_PKRoleInfo != null)
        {
            string[] logistics = CSDataCenter.m_PKRoleInfo.Logistics;
            foreach (string equippedId in logistics)
            {
                if (equippedId == m_itemInfo.m_id)
                {
                    m_equiped.SetActive(value: true);
                    m_background.color = Color.white;
                    m_background.spriteName = "act_bar_y";
                    return true;
                }
            }
        }
        m_equiped.SetActive(value: false);
        m_background.color = Color.white;
        m_background.spriteName = "act_bar";
        return false;
    }

    /// <summary>
    /// Runs only after the server has accepted the equip. It writes the id into slot type minus one
    /// of the role data, then refreshes the character model and the matching slot in the equipped
    /// panel.
    /// </summary>
    public void Select()
    {
        m_isEquiped = true;
        m_equiped.SetActive(value: true);
        m_background.color = Color.white;
        m_background.spriteName = "act_bar_y";
        if (m_CanCombineIcon != null)
        {
            m_CanCombineIcon.SetActive(value: false);
        }
        CSDatabase.LogisticsType logisticsTypeById = CSDatabase.instance.GetLogisticsTypeById(m_itemInfo.m_id);
        CSDataCenter.m_PKRoleInfo.SetLogistics((int)(logisticsTypeById - 1), m_itemInfo.m_id);
        CSCharManager.instance.SetLogistics_Player();
        CSUILogisticsEquiped.instance.RefreshInfo(logisticsTypeById);
    }

    /// <summary>
    /// Only resets this row's visuals; the role slot is overwritten by the newly selected item,
    /// which belongs to the same type list.
    /// </summary>
    public void Unselect()
    {
        m_isEquiped = false;
        m_equiped.SetActive(value: false);
        m_background.color = Color.white;
        m_background.spriteName = "act_bar";
        if (m_CanCombineIcon != null && m_itemInfo.m_lv < CSGlobalScript.s_MaxStarCount)
        {
            CSDatabase.FragmentInfo fragmentInfoById = CSDatabase.instance.GetFragmentInfoById(m_itemInfo.m_CombineFrom);
            int need = 1;
            if (itemInfo.m_currentOwn)
            {
                // Unlike `Init`, the level index is not clamped here, but the surrounding check
                // already requires `m_lv` to be below the maximum.
                need = fragmentInfoById?.m_condition[itemInfo.m_lv] ?? 1;
            }
            else
            {
                need = fragmentInfoById?.m_condition[0] ?? 1;
            }
            if (fragmentInfoById != null && fragmentInfoById.Amount >= need)
            {
                m_CanCombineIcon.SetActive(value: false);
            }
        }
    }

    public void ShowAlreadySelected()
    {
        string text = Localization.Get("Already equipped");
        // The bracketed hex codes are colour tags in the label text: the name is drawn in pink and
        // the message in white.
        string message = $"[FF6699]{m_itemInfo.m_name}\n[FFFFFF]{text}";
        CSMessageDisplay.s_instance.OnMessageDisplay(message, 1.5f);
    }

    public void OnItemClick()
    {
        // Reports the click to the tutorial before any ownership check, so the tutorial advances
        // even when the item cannot be equipped.
        CSTutorialManager.Instance.Click(float.MaxValue);
        CSTutorialManager.Instance.DoTutorial();
        if (!m_itemInfo.m_currentOwn)
        {
            string text = Localization.Get("EquipNotOwner");
            string message = $"[FF5699]{m_itemInfo.m_name}\n[FFFFFF]{text}";
            CSMessageDisplay.s_instance.OnMessageDisplay(message, 1.5f);
        }
        else
        {
            CSUILogisticsItemList.instance.ChangeSelected(this);
        }
    }

    public void OnHintsClick()
    {
        // Passes this row so the info panel can act back on it.
        CSUIItemInfoPanel.Show(m_itemInfo, m_isEquiped, this);
    }
}
