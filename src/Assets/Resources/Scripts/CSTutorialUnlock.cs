/*
 * Queues unlock entries reached between two levels, plus mission unlocks, and presents them one at
 * a time once the player is free outside the game scene. s_UnlockLevel fills the wait list owned
 * by the single scene instance. It skips entries whose matching tutorial is finished or is the one
 * now running. s_DoWaitList looks at the head entry and does one of three things: drops it and
 * recurses, returns to wait, or opens an unlock message whose callback runs DoTutorial. DoTutorial
 * records the tutorial to show and returns to the lobby if needed, and s_ShowTutorialCallback
 * later consumes that recorded type.
 */
using System.Collections;
using UnityEngine;

public class CSTutorialUnlock : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; every static method reaches the list and the callback type through it, so they
    /// all need an awakened instance.
    /// </summary>
    private static CSTutorialUnlock s_instance = null;
    /// <summary>
    /// FIFO of unlock entry IDs: index 0 is the entry being handled, and s_UnlockLevel adds an
    /// entry only when it is not already present.
    /// </summary>
    private System.Collections.ArrayList m_WaitList = new System.Collections.ArrayList();
    /// <summary>
    /// Tutorial picked by DoTutorial, held until s_ShowTutorialCallback reads it and resets it to
    /// None.
    /// </summary>
    private TutorialType m_ShowCallbackType = TutorialType.None;

    void Awake()
    {
        s_instance = this;
    }

    /// <summary>
    /// Returns the live list, so callers' changes act directly on the queue.
    /// </summary>
    public static System.Collections.ArrayList s_GetWaitList()
    {
        return s_instance.m_WaitList;
    }

    public static void s_ClearWaitList()
    {
        s_instance.m_WaitList.Clear();
    }

    public static void s_UnlockLevel(int currentLv, int toLv)
    {
        // Equal levels mean no new range to check.
        if (currentLv == toLv)
            return;

        System.Collections.ArrayList _List = s_instance.m_WaitList;
        System.Collections.ArrayList _DataTable = new System.Collections.ArrayList();
		
		// The same table is filled with role unlocks for the level range and then passed on for
		// mission unlocks.
		CSDatabase.instance.GetUnLockRoleData(currentLv, toLv, _DataTable);
        CSDatabase.instance.GetUnLockMission(_DataTable);


		for (int i = 0; i < _DataTable.Count; ++i)
        {
			if (_List.Contains (_DataTable [i]) == false)
			{
                string strTableID = _DataTable[i].ToString();
                bool hasFinish = false;

                // The running tutorial counts as finished, so it is not queued a second time.
                string nowStr = CSTutorialManager.Instance.GetNowTutorialType().ToString();

                // Compares the entry ID with every TutorialType name. For example, entry
                // "IndexMission" takes its finished state from that type. An entry that matches no
                // name keeps hasFinish false and is queued.
                for (int _index = 0; _index < ((int)TutorialType.Max); ++_index)
                {
                    TutorialType _Type = (TutorialType)_index;
                    string Str = _Type.ToString();

                    if (Str == strTableID)
                    {
                        hasFinish = CSTutorialManager.Instance.CheckIsFinish((int)_Type);

                        if (nowStr == Str)
                        {
                            hasFinish = true;
                        }
                    }
                }

                if (hasFinish == false && _List.Contains(_DataTable[i]) == false)
				{							
					_List.Add (_DataTable [i]);

				}
			}		
		}		
    }
	
	/// <summary>
	/// Each early return leaves the queue untouched, so a later call retries the same head entry.
	/// </summary>
	public static void s_DoWaitList()
	{            
        System.Collections.ArrayList _List = s_instance.m_WaitList;
		
		if (_List.Count == 0)
			return;

        // Waits while a tutorial runs, before login completes, while an unlock message is already
        // open, in the Game scene, or while the fighting panel is the main panel.
        if (CSTutorialManager.Instance.IsInTutorial())
            return;

        if (CSDataCenter.s_instance.LoginComplete == false)
            return;

        if (CSUIsManager.s_FindChildUI("InterfaceMessageUnlock") != null)
            return;

        if (CSUIsManager.s_CurrentScene == "Game")
            return;

        if (CSUIsManager.s_MainPanel.name == "InterfaceFighting")
            return;
		
		// The head's ID looks up its kind, threshold value and notice and tutorial flags.
		CSDatabase.CSTutorialAndLock _UnlockData = CSDatabase.instance.GetUnLockData(_List[0].ToString());

        if (_UnlockData.m_Type == CSDatabase.TutorialAndLockType.Level)
        {
            // Level unlocks wait until the BattleButton tutorial is finished.
            if (CSTutorialManager.Instance.CheckIsFinish((int)TutorialType.BattleButton) == false)
                return;

            // An entry whose threshold is above the player's hall level is discarded, not kept.
            // For example, LV 3 against m_Value 5 removes the head, and the next entry is tried
            // recursively.
            if (CSDataCenter.m_PKHallRoad.LV < _UnlockData.m_Value)
            {
                if (s_instance.m_WaitList.Count > 0)
                {
                    s_instance.m_WaitList.RemoveAt(0);
                }
                s_DoWaitList();
                return;
            }
        }
        else if (_UnlockData.m_Type == CSDatabase.TutorialAndLockType.Mission)
        {
            // 檢查任務教學
            if (CSTutorialManager.Instance.CheckIsFinish((int)TutorialType.IndexMission) == false)
                return;
        }

		// Only an entry with notice and tutorial flags whose ID names a TutorialType stops the
		// queue for a message. Every other entry falls through and is dropped.
		if (_UnlockData.m_HasNotice == true)
		{
			bool _Tutorial = _UnlockData.m_HasTutorial;
            bool _bFind = false;

            if (_Tutorial == true)
            {
                for (int _index = 0; _index < ((int)TutorialType.Max); ++_index)
                {
                    TutorialType _Type = (TutorialType)_index;
                    string Str = _Type.ToString();

                    if (Str == _List[0].ToString())
                    {
                        _bFind = true;
                    }
                }
            }
		
            if (_bFind && _UnlockData.m_HasTutorial)
            {
                // The head stays queued while the message is up; the callback passes the entry to
                // DoTutorial, which removes it.
                CSMessageUnlock.s_instance.CheckUnlcokShowMessage(_UnlockData.m_ID, _Tutorial,
                    delegate()
                    {
                        s_instance.DoTutorial(_UnlockData);
                    }
                );
                return;
			}
		}

        // The entry is consumed without a tutorial, so it is dropped and the queue continues. The
        // recursion ends when the list empties or a guard returns.
        if (s_instance.m_WaitList.Count > 0)
        {
            s_instance.m_WaitList.RemoveAt(0);
        }
        s_DoWaitList();
	}

    /// <summary>
    /// Runs after the unlock message closes. An entry with an unfinished matching tutorial is
    /// removed and its child UIs are destroyed, and the tutorial is started now or after a return
    /// to the lobby. Any other entry is dropped and the queue continues.
    /// </summary>
    public void DoTutorial(CSDatabase.CSTutorialAndLock unlockData)
    {
        if (unlockData.m_HasTutorial == false)
        {
            if (s_instance.m_WaitList.Count > 0)
            {
                s_instance.m_WaitList.RemoveAt(0);
            }
            s_DoWaitList();
            return;
        }

        for (int _index = 0; _index < ((int)TutorialType.Max); ++_index)
        {
            TutorialType _Type = (TutorialType)_index;
            string Str = _Type.ToString();

            if (Str == unlockData.m_ID.ToString() && 
                CSTutorialManager.Instance.CheckIsFinish((int)_Type) == false)
            {
                s_instance.m_WaitList.RemoveAt(0);
                m_ShowCallbackType = _Type;

                for (int _indexChild = 0; _indexChild < CSUIsManager.s_ChildList.Count; ++_indexChild)
                {
                    CSUIsManager.s_ChildList[_indexChild].SetActive(false);
                    Destroy(CSUIsManager.s_ChildList[_indexChild]);
                }

                // Outside the lobby the lobby is loaded behind the loading screen instead;
                // m_ShowCallbackType stays set until s_ShowTutorialCallback consumes it.
                if (CSUIsManager.s_MainPanel.name != "InterfaceLobby")
                {
                    CSInterfaceBattleLoading.s_instance.SetVisible(true, null, false);
                    CSUIsManager.s_LoadMainUI("InterfaceLobby", string.Empty, null);
                }
                else
                {
                    s_ShowTutorialCallback();
                }
                return;
            }
        }

        if (s_instance.m_WaitList.Count > 0)
        {
            s_instance.m_WaitList.RemoveAt(0);
        }
        s_DoWaitList();
    }

    /// <summary>
    /// Reads the recorded type and resets it to None first, so each recorded tutorial is consumed
    /// once.
    /// </summary>
    public static void s_ShowTutorialCallback()
    {
        TutorialType _Type = s_instance.m_ShowCallbackType;
        s_instance.m_ShowCallbackType = TutorialType.None;

        int TutorialType_LifeTimePassID = 0;
        // Only EquipGloves gets a nonzero candidate. GetPassState uses it only for a finished
        // mission entry, so every other case passes 0.
        if (_Type == TutorialType.EquipGloves)
            TutorialType_LifeTimePassID = (int)PassPortalValue.UPGRADE_SERIOUS;

        CSDatabase.CSTutorialAndLock _UnlockData = CSDatabase.instance.GetUnLockData(_Type.ToString());
        if (_UnlockData != null)
        {
            CSTutorialManager.Instance.ShowTutorial(_Type,null,true,s_instance.GetPassState(_UnlockData, TutorialType_LifeTimePassID));
        }
    }

    /// <summary>
    /// Returns MissionFinishPassState only for a mission entry whose mission is in state GetFinish,
    /// and 0 otherwise. For example, a mission entry with value 12 returns the passed value once
    /// mission 12 reaches GetFinish.
    /// </summary>
    private int GetPassState(CSDatabase.CSTutorialAndLock _TutorialAndLock, int MissionFinishPassState)
    {
        int TutorialType_LifeTimePassID = 0;

        if (_TutorialAndLock.m_Type == CSDatabase.TutorialAndLockType.Mission)
        {
            CSDatabase.MissionInfo MissionTypeInfo = CSDatabase.instance.GetMissionInfoById(_TutorialAndLock.m_Value.ToString());
            if (MissionTypeInfo != null)
            {
                if (MissionTypeInfo.m_State == CSDatabase.MissionState.GetFinish)
                {
                    TutorialType_LifeTimePassID = MissionFinishPassState;
                }
            }
        }
        return TutorialType_LifeTimePassID;
    }
}
