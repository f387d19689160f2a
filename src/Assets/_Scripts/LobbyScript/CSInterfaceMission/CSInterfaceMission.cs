/*
 * Init, ClickMission and ClickDaily set m_Cycle and call Show, which destroys the old rows and
 * builds one row per visible mission. A row's Get button calls ClickGet, which remembers the
 * mission in m_GetMission and opens the message. ClickMessageClose then commits that mission and
 * its rewards, so it must follow a ClickGet. Every Show also refreshes the two tab notes.
 */
using System.Collections.Generic;
using UnityEngine;

// The missions screen (prefab InterfaceMission, opened from the lobby): the player's missions and daily missions, each with
// its progress and rewards. A finished mission is collected through the mission message; the tab notes show what waits.
public class CSInterfaceMission : MonoBehaviour
{
    /// <summary>
    /// OnDestroy clears this only while it still points at the destroyed screen, so a newer
    /// screen's reference is kept.
    /// </summary>
    public static CSInterfaceMission s_instance;

    [SerializeField]
    private GameObject m_List;
    [SerializeField]
    private GameObject m_ItemPrefab;
    [SerializeField]
    private CSInterfaceMissionMessage m_Message;
    [SerializeField]
    private GameObject m_NoteMission;
    [SerializeField]
    private GameObject m_NoteDaily;

    private CSDatabase.MissionCycleType m_Cycle;
    private List<GameObject> m_Items = new List<GameObject>();
    /// <summary>
    /// Set by ClickGet and read by ClickMessageClose; it stays null until a Get button has been
    /// clicked.
    /// </summary>
    private CSDatabase.MissionInfo m_GetMission;

    private void Awake()
    {
        s_instance = this;
    }

    private void OnDestroy()
    {
        if (s_instance == this)
        {
            s_instance = null;
        }
    }

    private void Start()
    {
        Init();
    }

    // The missions tab, listed anew.
    public void Init()
    {
        m_Cycle = CSDatabase.MissionCycleType.Mission;
        Show();
    }

    // Lists the missions of the tab shown: those not yet collected whose previous mission is collected.
    public void Show()
    {
        // Old rows are destroyed and the list is cleared before new rows are added, so row
        // positions start again at zero.
        foreach (GameObject item in m_Items)
        {
            Destroy(item);
        }
        m_Items.Clear();

        foreach (CSDatabase.MissionInfo info in CSDatabase.instance.GetMissionByCycleType(m_Cycle))
        {
            CSDatabase.MissionInfo pre = CSDatabase.instance.GetMissionInfoById(info.m_preProcedureID);
            // Skips collected missions, and missions whose previous mission exists but is not yet
            // collected. A mission with no previous mission (pre is null) is shown. In a chain A
            // then B, B appears only once A is GetFinish.
            if (info.m_State == CSDatabase.MissionState.GetFinish || (pre != null && pre.m_State != CSDatabase.MissionState.GetFinish))
            {
                continue;
            }
            NewItem(info);
        }

        UpdateButtonIcon();
    }

    private void NewItem(CSDatabase.MissionInfo info)
    {
        GameObject item = NGUITools.AddChild(m_List, m_ItemPrefab);
        // Rows stack downward 125 units apart: the third row (Count 2) sits at y = -250.
        item.transform.localPosition = new Vector3(0, -125 * m_Items.Count, 0);
        m_Items.Add(item);

        item.transform.Find("Name").GetComponent<UILabel>().text = info.m_name;
        item.transform.Find("Description").GetComponent<UILabel>().text = info.m_description;
        item.transform.Find("Progress").GetComponent<UILabel>().text = info.m_finishAmount + "/" + info.m_targetAmount;

        // Inactive reward slots are included. Slots past the mission's reward count are hidden;
        // with three slots and two rewards, the third is hidden.
        CSInterfaceMissionReward[] rewards = item.GetComponentsInChildren<CSInterfaceMissionReward>(true);
        for (int i = 0; i < rewards.Length; i++)
        {
            if (i < info.m_reward.Count)
            {
                rewards[i].SetData(info.m_reward[i]);
            }
            else
            {
                rewards[i].gameObject.SetActive(false);
            }
        }

        UIButton get = item.transform.Find("BtnGet").GetComponent<UIButton>();
        // The Get button shows only in the Finish state, meaning done but not yet collected.
        get.gameObject.SetActive(info.m_State == CSDatabase.MissionState.Finish);
        // The delegate captures this row's info, so each button collects its own mission.
        get.onClick.Add(new EventDelegate(delegate { ClickGet(info); }));
    }

    // The tab notes: a finished mission waits to be collected.
    public void UpdateButtonIcon()
    {
        // Both notes are set from the data whichever tab is shown.
        m_NoteMission.SetActive(CSDatabase.instance.IsMissionFinish(CSDatabase.MissionCycleType.Mission));
        m_NoteDaily.SetActive(CSDatabase.instance.IsMissionFinish(CSDatabase.MissionCycleType.Daily));
    }

    public void ClickMission()
    {
        m_Cycle = CSDatabase.MissionCycleType.Mission;
        Show();
    }

    public void ClickDaily()
    {
        m_Cycle = CSDatabase.MissionCycleType.Daily;
        Show();
    }

    private void ClickGet(CSDatabase.MissionInfo info)
    {
        m_GetMission = info;
        m_Message.Show(info, info.m_reward);
    }

    // The mission message was closed: the mission is collected and its rewards given.
    public void ClickMessageClose()
    {
        // The mission is marked collected first, so the Show below leaves it out of the list.
        CSDatabase.instance.SetMissionState(m_GetMission.m_id, (int)CSDatabase.MissionState.GetFinish);
        foreach (CSDatabase.RewardInfo reward in m_GetMission.m_reward)
        {
            // Each reward is passed to both the item setter and the coin setter with the same id
            // and amount, the coin one tagged "Mission".
            CSDatabase.instance.SetItemData(reward.m_ID, reward.m_Amount);
            CSDatabase.instance.SetCoinData(reward.m_ID, reward.m_Amount, "Mission");
        }
        Show();
        // Also refreshes the mission icon kept by CSDataCenter, outside this screen.
        CSDataCenter.s_instance.UpdateMissionIcon();
    }

    public void ClickClose()
    {
        // Closing hands control back to CSUIsManager's front UI.
        CSUIsManager.s_LoadFrontUI();
    }
}
