using UnityEngine;
using System.Collections;

public class CSInterfaceRankReward : MonoBehaviour {

    /// <summary>
    /// GameObjects spawned by the last SetData call, destroyed and rebuilt on each call.
    /// </summary>
    System.Collections.ArrayList m_ItemArray = new System.Collections.ArrayList();
    /// <summary>
    /// CSItemObject components of those GameObjects, kept in the same order so that list position
    /// equals each item's m_Index.
    /// </summary>
    System.Collections.ArrayList m_ScriptItemArray = new System.Collections.ArrayList();

    [SerializeField]
    GameObject m_ItemPrefab;
    [SerializeField]
    UIScrollView m_ItemScrollView;
    CSRank_PlayerData m_RankReward = new CSRank_PlayerData();
    [SerializeField]
    UILabel m_RoleItemValue;
    public GameObject m_None_Data;
	void Start () 
    {

	}

    public void SetData() 
    {
        // Old items are destroyed before rebuilding; otherwise every call would stack a new set
        // over the last one.
        if (m_ItemArray.Count > 0) {
            foreach (GameObject t_gameobject in m_ItemArray) {
                Destroy(t_gameobject);
            }
        }
        m_ItemArray.Clear();
        m_ScriptItemArray.Clear();
        // A role rank of 0 is treated as unranked, so the reward list is left empty and the
        // no-data object is shown instead.
        if (CSInterfaceRank.s_instance.m_SelfRankData.m_RoleRank == 0) {
            noRank();
            return;
        }
        gameObject.SetActive (true);
        m_None_Data.SetActive (false);
        m_RankReward = CSInterfaceRank.s_instance.m_SelfRankData;
        m_RoleItemValue.text = Localization.Get ("RankHaveItemNumber") + m_RankReward.m_ItemValue.ToString ();
        int t_num = 0;
        foreach (CSRespondData.LobbyData data in m_RankReward.m_RewardItemID) 
        {
            
            GameObject t_gameobject = Instantiate (m_ItemPrefab, Vector3.zero, Quaternion.identity)as GameObject;
            t_gameobject.transform.parent = m_ItemScrollView.transform;
            t_gameobject.transform.localScale = Vector3.one*0.8f;
            // Items fill a four-wide grid at 80-unit steps from (-120, 50); the sixth item (count
            // 5) gets t_row 1 and t_col 1, giving (-40, -30).
            float t_row = m_ItemArray.Count % 4;
            float t_col = (float)Mathf.Floor (m_ItemArray.Count / 4);
            t_gameobject.transform.localPosition = new Vector3 (-120 + t_row * 80, 50 - t_col * 80, 0);

            m_ItemArray.Add (t_gameobject);
            CSItemObject t_item_script = t_gameobject.GetComponentInChildren<CSItemObject> ();
            t_item_script.m_ShowInit = true;
            t_item_script.SetData (data.id, data.amount, null, CSMessageItem.s_instance.OverItem);
            t_item_script.m_Amount.text = data.amount.ToString ();
            t_item_script.NotShowEquipAmount ();
            t_item_script.m_Index = t_num;
            m_ScriptItemArray.Add (t_item_script);
            t_num++;
        }
        // Called after all children are added so the scroll view resets its position over the new
        // items.
        m_ItemScrollView.ResetPosition ();
    }

    public void noRank()
    {
        gameObject.SetActive (false);
        m_None_Data.SetActive (true);
    }
}
