/*
 * Drives the leaderboard panel. On Start it fills the player's own rank row from the role
 * registered for PVP, or hides that row and shows a "not joined" note when no such role is found,
 * then requests the leaderboard either way. OnEnable subscribes GetRankResult to the response,
 * which converts each entry to CSPVP_PlayerData, appends it to m_DataArray and calls Show. Show
 * creates one row per stored entry under the scroll view, 100 units apart. Closing plays the panel
 * fade, then destroys the window and unloads unused assets.
 */
using System;
using UnityEngine;
using System.Collections;
/***************************************
 * 名称：排行介面
 * 功能：管理排行介面
 * 摘要：管理排行介面
***************************************/
public class CSInterfacePVP_Rank : MonoBehaviour
{
    // Variable
    //--UI
    [SerializeField]
    private UIPanel m_Panel = null;                 // Panel
    [SerializeField]
    private CSInterfacePVP_RankItem m_SelfRank = null;  // 自己的排名         
    [SerializeField]
    private GameObject m_ItemPrefab = null;             // 選擇角色
    [SerializeField]
    private UIScrollView m_ItemScrollView = null;       // 可以上下拉動的視窗
    [SerializeField]
    private UILabel m_NotJoinNote = null;               // 尚未參加

    /// <summary>
    /// Holds the created row objects; its count sets the vertical position of the next row.
    /// </summary>
    private ArrayList m_ItemArray = new ArrayList();        // 角色物件陣列
    private CSPVP_PlayerData m_SelfRankData = new CSPVP_PlayerData();

    // Data
    private ArrayList m_DataArray = new ArrayList();

    // const
    private static int s_RankCount = 51;

    // Function
    //--Unity
    private void OnEnable()
    {
        // Paired with the removal in OnDisable, so a disabled or destroyed panel stops receiving
        // leaderboard responses.
        GetPvPLeaderboardS2C.onRespond += GetRankResult;
    }

    private void OnDisable()
    {
        GetPvPLeaderboardS2C.onRespond -= GetRankResult;
    }

    // 開始
    void Start()
    {
        // A null result means no role is registered for PVP, which leads to the else branch.
        PacketRoleInfo Data = CSDataCenter.s_instance.GetRoleById(CSDataCenter.s_instance.m_PVP_Role);
        if (Data != null)
        {
            // 設置自己的排名
            m_SelfRankData.m_RoleID = Data.RoleID;
            m_SelfRankData.m_RoleLv = Data.LV;
            // The name comes from m_PKHallRoad rather than from the role data.
            m_SelfRankData.m_RoleName = CSDataCenter.m_PKHallRoad.Name;
            m_SelfRankData.m_RoleRank = CSDataCenter.s_instance.m_PVP_Rank;
            m_SelfRank.SetData(m_SelfRankData);
            m_NotJoinNote.gameObject.SetActive(false);
        }
        else
        {
            // 隱藏
            m_SelfRank.Hide();
            m_NotJoinNote.gameObject.SetActive(true);
        }
        
        // The leaderboard is requested whether or not the player's own role was found.
        GetRankData();
    }

    // 取得角色資料
    private void GetRankData()
    {
        // 等待Server回應
        CSMessageWaitServer.s_instance.SetVisible(true);

        // 假資料
        Hashtable Data = null;
        // Without a connection, the code builds ten random entries and a "res" of "0" as the local
        // response.
        if (CSNetworkManager.s_NowNetwork.m_Connection == false)
        {
            // Hashtable
            Data = new Hashtable();

            // ArrayList
            ArrayList DataArray = new ArrayList();

            // 隨機產生角色
            for (int i = 0; i < 10; i++)
            {
                // Hashtable
                Hashtable RankData = new Hashtable();

                // 隨機的玩家ID
                RankData.Add("auid", UnityEngine.Random.Range(100000, 999999).ToString());
                // 隨機的玩家名稱
                RankData.Add("name", "Beleive" + UnityEngine.Random.Range(1, 100).ToString());
                // 隨機的角色ID
                RankData.Add("rid", (1100001 + UnityEngine.Random.Range(0, 6)).ToString());
                // 隨機的角色等級
                RankData.Add("lv", UnityEngine.Random.Range(50, 100));

                // 放置到ArrayList
                DataArray.Add(RankData);
            }

            // 成功
            Data.Add("res", "0");
            Data.Add("list", DataArray);
        }
        // Passes 1 and s_RankCount (51), together with Data, which is null while connected and
        // holds the locally built list otherwise.
        GetPvPLeaderboardC2S.Send(1, s_RankCount, Data);
    }
    // 設定角色資料
    public void GetRankResult(int Error, System.Collections.ArrayList ResultData)
    {
        // 訊息等待結束
        CSMessageWaitServer.s_instance.SetVisible(false);

        // 失敗
        if (Error != 0)
        {
            // 顯示訊息
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("GetPvPLeaderboard_" + Error.ToString()), 3.0f);
        }
        // 成功
        else
        {
            // Each entry is cast to CSRespondData.PvpRank; an entry of any other type throws
            // InvalidCastException.
            foreach (var Data in ResultData)
            {
                // 角色資訊
                CSRespondData.PvpRank Info = (CSRespondData.PvpRank)Data;

                // 角色資料
                CSPVP_PlayerData PlayerData = new CSPVP_PlayerData();
                PlayerData.m_RoleUID = Info.auid;
                PlayerData.m_RoleRank = Info.rank;
                PlayerData.m_RoleID = Info.rid;
                PlayerData.m_RoleName = Info.name;
                PlayerData.m_RoleLv = Info.lv;
                // m_DataArray is only appended to, never cleared, and Show walks the whole list.
                m_DataArray.Add(PlayerData);
            }
            Show();
        }
    }

    // 顯示
    public void Show()
    {
        foreach (CSPVP_PlayerData Data in m_DataArray)
        {
            // 產生
            GameObject ItemObj = (GameObject)Instantiate(m_ItemPrefab, Vector3.zero, Quaternion.identity);
            ItemObj.transform.parent = m_ItemScrollView.transform;
            ItemObj.transform.localScale = Vector3.one;
            // Rows stack downward: the first row sits at 0, the second at -100 and the third at
            // -200.
            ItemObj.transform.localPosition = new Vector3(0, -100 * m_ItemArray.Count, 0);
            m_ItemArray.Add(ItemObj);

            // 設定
            CSInterfacePVP_RankItem ScriptMember = ItemObj.gameObject.GetComponentInChildren<CSInterfacePVP_RankItem>();
            // The row script is looked up on the instance or its children, so the prefab must
            // carry CSInterfacePVP_RankItem.
            ScriptMember.SetData(Data);
        }
    }

    //  點擊關閉按鈕
    public void ClickClose()
    {
        // Panel Disappear
        CSUIsManager.s_PanelEffect(m_Panel, false, CloseFinish);
    }
    //  結束淡出視窗
    public void CloseFinish()
    {
        // 刪除視窗
        Destroy(gameObject);

        // 物件設定
        CSUIsManager.s_SetChildList(gameObject, false);

        // 釋放未使用資源
        Resources.UnloadUnusedAssets();
    }

    // 點擊圖示
    private void IconPress()
    {
        // 顯示選手資訊
        CSMessageRolePVP.s_instance.OnMessageDisplay(m_SelfRankData, new Vector3(80, 0, 0), false);
    }
    // 離開點擊圖示
    private void IconRelease()
    {
        // Hides the popup that IconPress opened for the player's own rank.
        CSMessageRolePVP.s_instance.OnMessageHide();
    }
}
