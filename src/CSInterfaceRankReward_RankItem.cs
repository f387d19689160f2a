/*
 * Fills one reward row. With an argument it shows a reward bracket from the ranking reward table.
 * With null it shows the player's own entry from CSInterfaceRank.s_instance.m_SelfRankData. A row
 * with a crown sprite shows a crown for positions 1 to 3 and bracket text below that. A row
 * without one shows the player's rank and bracket instead. The bracket's reward list then becomes
 * a horizontal strip of item icons, and icons from the previous call are destroyed first.
 */
using UnityEngine;
using System.Collections;

public class CSInterfaceRankReward_RankItem : MonoBehaviour {

    public int m_Index;
    [SerializeField]
    UILabel m_RoleName;
    [SerializeField]
    UISprite m_CrownIcon;
    [SerializeField]
    UISprite m_RankIcon;
    [SerializeField]
    UILabel m_RankValue;
    [SerializeField]
    UILabel m_ItemValue;
    [SerializeField]
    UILabel m_RoleRankValue;
    [SerializeField]
    UILabel m_RoleRankPercent;
    [SerializeField]
    UILabel m_Total;
    CSRank_RankInfo m_Data;
    CSRank_PlayerData m_PlayerData;
    System.Collections.ArrayList m_ItemArray = new System.Collections.ArrayList();
    System.Collections.ArrayList m_ScriptItemArray = new System.Collections.ArrayList();
    public GameObject m_ItemPrefab;
    public GameObject m_ItemContainer;
    public void SetData(CSRank_RankInfo _Data = null) 
    {
        if (m_ItemArray.Count > 0) {
            foreach (GameObject t_gameobject in m_ItemArray) {
                Destroy(t_gameobject);
            }
        }
        m_ItemArray.Clear();
        m_ScriptItemArray.Clear();
        // Both branches below replace this list with the chosen source's m_RewardItemID.
        System.Collections.ArrayList t_array = new System.Collections.ArrayList();
        string t_percent = string.Empty;
        if (_Data == null) {
            m_PlayerData = CSInterfaceRank.s_instance.m_SelfRankData;
            t_array = m_PlayerData.m_RewardItemID;
            // m_PlayerData is set only on this null-argument path and is kept for later calls.
            t_percent = CSInterfaceRank.s_instance.m_RankDataPanel.ParseRankTitle (m_PlayerData.m_startRank, m_PlayerData.m_endRank);

        }
        else {
            m_Data = _Data;
            t_array = m_Data.m_RewardItemID;
            t_percent = CSInterfaceRank.s_instance.m_RankDataPanel.ParseRankTitle (m_Data.m_startRank, m_Data.m_endRank);
        }
        // A missing m_CrownIcon marks the layout used for the player's own row. That branch reads
        // m_PlayerData rather than m_Data.
        if (m_CrownIcon != null) {
            // m_Index is the 1-based row position set by the reward panel. For m_Index 5, both
            // sprites get the name "Null" and the name label shows the bracket text from
            // ParseRankTitle.
            if (m_Index > 3) {
                m_CrownIcon.spriteName = "Null";
                m_RankIcon.spriteName = "Null";
                m_RoleName.text = t_percent;
                m_RankValue.text = string.Empty;
            } else {
                CSCommonFunctionScript.SetCrownIcon (m_CrownIcon, m_RankIcon, m_Index);
                m_RoleName.text = string.Empty;
                m_RankValue.text = string.Empty;
            }
        } else {
            m_RankValue.text = string.Empty + m_PlayerData.m_RoleRank.ToString ();
            m_RoleRankPercent.text = "(" + Localization.Get ("RankUserRank") + " " + t_percent + ")";
        }
        int t_num = 0;
        // With no reward list the header stays filled, but no icons are made and the activation at
        // the end is skipped.
        if (t_array == null)
            return;
        // foreach casts each ArrayList element to LobbyData. An element of another type throws
        // InvalidCastException.
        foreach (CSRespondData.LobbyData data in t_array) 
        {
            GameObject t_gameobject = Instantiate (m_ItemPrefab, Vector3.zero, Quaternion.identity)as GameObject;
            t_gameobject.transform.parent = m_ItemContainer.transform;
            t_gameobject.transform.localScale = Vector3.one*0.6f;
            // The x offset comes from the number of icons already spawned. The first icon sits at
            // -90, the second at -25 and the third at 40.
            float t_row = m_ItemArray.Count;
            t_gameobject.transform.localPosition = new Vector3 (-90 + t_row * 65, 0, 0);

            m_ItemArray.Add (t_gameobject);
            CSItemObject t_item_script = t_gameobject.gameObject.GetComponent<CSItemObject> ();
            t_item_script.m_ShowInit = true;
            t_item_script.SetData (data.id, data.amount, null, CSMessageItem.s_instance.OverItem);
            // Replaces the amount label text with the raw amount after SetData.
            t_item_script.m_Amount.text = data.amount.ToString ();
            t_item_script.NotShowEquipAmount ();
            // Icons are numbered from 0 in spawn order.
            t_item_script.m_Index = t_num;
            m_ScriptItemArray.Add (t_item_script);
            t_num++;
        }
        if (!gameObject.activeSelf) {
            gameObject.SetActive (true);
        }
    }

    /// <summary>
    /// Hides the crown and rank icon objects and blanks the rank and name labels.
    /// </summary>
    public void Hide()
    {
        m_RankIcon.gameObject.SetActive (false);
        m_CrownIcon.gameObject.SetActive (false);
        m_RankValue.text = string.Empty;
        m_RoleName.text = string.Empty;
    }
    void IconPress 	( ) {
    }
    void IconRelease ( ) {
    }
}
