/*
 * Builds the scrolling list of ranking reward rows and the player's own reward row. Start hides
 * the panel, and OpenPanel activates it before calling SetData. SetData destroys the rows made by
 * the previous call. It copies CSInterfaceRank.s_instance.m_RankRewardArray and sorts the copy by
 * ascending m_Index. It then spawns one row prefab per entry and hands the entry to that row.
 * Last, it shows or hides _SelfRankScript depending on the self-rank no-data object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CSInterfaceRankRewardPanel : MonoBehaviour {

    System.Collections.ArrayList m_ItemArray = new System.Collections.ArrayList();
    System.Collections.ArrayList m_ScriptItemArray = new System.Collections.ArrayList();
    public GameObject m_RewardRankItem;
    public UIScrollView m_ItemScrollView;
    public CSInterfaceRankReward_RankItem _SelfRankScript;
    void Start ()
    {
        
        CloseBPanel ();
    }

    public void Init()
    {

    }

    public void SetData()
    {
        // Without this cleanup, each reopen would stack a new set of rows on top of the old ones.
        if (m_ItemArray.Count > 0) {
            foreach (GameObject t_data in m_ItemArray) {
                Destroy (t_data);
            }
        }
        m_ItemArray.Clear ();
        m_ScriptItemArray.Clear ();
        // Sorting a copy leaves the shared reward array in its original order.
        List<CSRank_RankInfo> t_rank_data_array = new List<CSRank_RankInfo>();
        foreach (CSRank_RankInfo data in CSInterfaceRank.s_instance.m_RankRewardArray) {
            t_rank_data_array.Add (data);
        }
        CSRank_RankInfo t_info = new CSRank_RankInfo ();
        // Exchange sort on m_Index. For indices 3,1,2 the pass with i=0 swaps to 1,3,2, and the
        // pass with i=1 swaps to 1,2,3.
        for (int i = 0; i < t_rank_data_array.Count; i++) {
            for (int j = i + 1; j < t_rank_data_array.Count; j++) {
                if (t_rank_data_array [i].m_Index > t_rank_data_array [j].m_Index) {
                    t_info = t_rank_data_array [i];
                    t_rank_data_array [i] = t_rank_data_array [j];
                    t_rank_data_array [j] = t_info;
                }
            }
        }

        int t_num = 0;
        foreach (CSRank_RankInfo data in t_rank_data_array) 
        {
            GameObject t_gameobject = Instantiate (m_RewardRankItem, Vector3.zero, Quaternion.identity)as GameObject;
            t_gameobject.transform.parent = m_ItemScrollView.transform;
            t_gameobject.transform.localScale = Vector3.one;
            // Rows stack downward 85 units apart, so the third row (t_num 2) sits at y = -170.
            t_gameobject.transform.localPosition = new Vector3 (0, -t_num * 85, 0);
            m_ItemArray.Add (t_gameobject);
            CSInterfaceRankReward_RankItem t_script = t_gameobject.gameObject.GetComponent<CSInterfaceRankReward_RankItem> ();
            // The row gets its 1-based position after sorting, not the entry's own m_Index. The
            // row uses this number to decide whether it shows a crown.
            t_script.m_Index = t_num+1;
            t_script.SetData (data);
            m_ScriptItemArray.Add (t_script);
            t_num++;
        }
        // Resets the scroll view once all rows are in place under it.
        m_ItemScrollView.ResetPosition ();
        // The own-reward row stays hidden while the self-rank panel shows its no-data object.
        // Otherwise SetData() with no argument makes the row read
        // CSInterfaceRank.s_instance.m_SelfRankData.
        if (CSInterfaceRank.s_instance.m_RankDataPanel.m_SelfRank.m_None_Data.activeSelf) {
            _SelfRankScript.gameObject.SetActive (false);
        } else {
            _SelfRankScript.gameObject.SetActive (true);
            _SelfRankScript.SetData ();
        }
    }


    public void CloseBPanel()
    {
        gameObject.SetActive (false);
    }

    public void OpenPanel()
    {
        gameObject.SetActive (true);
        SetData ();
    }
}
