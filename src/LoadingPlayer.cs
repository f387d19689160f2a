/*
 * Drives login setup once the loading scene starts. It loads the character manager prefab
 * asynchronously, then runs a strict chain of server requests in which each completion callback
 * issues the next request. In order, these are: today's open chapters, mail, sign-in, activity
 * data, activity records, user item activity records, IAP data, lottery items, missions, friend
 * data, wish pool, general chapter and friend requests. The last callback unlocks levels, builds
 * the player body and then opens the lobby or a tutorial screen. Tutorial players may first have
 * their currency, items, level and experience reset and rebuilt from completed tutorial rewards.
 */
using UnityEngine;

public class CSLoadingPlayer : MonoBehaviour
{
	private void Start()
	{
		CSLoadingGameObject.LoadPrefabAndInstanceByAsync("CharManager", "Prefab", IsLoadAssetBoundle: true, InitCharacter, CSSceneManager.s_instance.gameObject);
	}

	/// <summary>
	/// The loaded object is not used. SetLogistics_Player runs right after the first request is
	/// issued, without waiting for its reply.
	/// </summary>
	private void InitCharacter(GameObject GO)
	{
		CSDataCenter.s_instance.GetTodayOpenChapter(GetTodayOpenChapterOK);
		CSCharManager.instance.SetLogistics_Player();
	}

	private void GetTodayOpenChapterOK()
	{
		CSDataCenter.s_instance.GetMailFromServer(GetMailCB);
	}

	private void GetMailCB()
	{
		CSDataCenter.s_instance.GetSignInDataFromServer(GetSignInCB);
	}

	private void GetSignInCB()
	{
		CSDataCenter.s_instance.GetActivityDataFromServer(GetActivityDataCB);
	}

	private void GetActivityDataCB()
	{
		CSDataCenter.s_instance.GetActivityRecordDataFromServer(GetActivityRecordDataCB);
	}

	private void GetActivityRecordDataCB()
	{
		CSDataCenter.s_instance.GetUserItemActivityRecord(GetUserItemActivityRecordCB);
	}

	private void GetUserItemActivityRecordCB()
	{
        // The handler names in this chain do not always match the request they issue, so go by the
        // calls: here IAP data is requested, then lottery items in the next handler.
        CSDataCenter.s_instance.GetIapDataFromServer(GetLotteryItemFromServerCB);
	}

	private void GetLotteryItemFromServerCB()
	{
		CSDataCenter.s_instance.GetLotteryItemFromServer( GetIapDataFromServerCB);
	}

	private void GetIapDataFromServerCB()
	{
		CSDataCenter.s_instance.GetMissionFromServer(GetMissionCB);
	}

	private void GetMissionCB()
	{
		CSDataCenter.s_instance.GetFriendDataFromServer(GetWishPoolDataCB);
	}

	private void GetWishPoolDataCB()
	{
		CSDataCenter.s_instance.GetWishPoolDataFromServer(GetGeneralChapterCB);
	}

	private void GetGeneralChapterCB()
	{
		CSDataCenter.s_instance.GetGeneralChapterFromServer(GetFriendDataCB);
	}

	private void GetFriendDataCB()
	{
		CSDataCenter.s_instance.GetFriendRequestDataFromServer(GetFriendRequestDataCB);
	}

	private void GetFriendRequestDataCB()
	{
		CSTutorialUnlock.s_UnlockLevel(0, CSDataCenter.m_PKHallRoad.LV);
		// Login is marked complete only inside the body-creation callback, after every request
		// above has returned.
		CSCharManager.instance.CreatePlayerBody(CSDataCenter.m_PKRoleInfo, delegate
		{
			CSDataCenter.s_instance.LoginComplete = true;
			if (!CSSceneManager.s_instance.m_ShowTutorial)
			{
				CSUIsManager.s_LoadMainUI("InterfaceLobby");
			}
			else
			{
				InitTutorialItem();
				// Tutorial steps 16 and 19 pick the first screen; both unfinished opens the
				// introduction, 16 done but 19 not opens the general map, and both done opens the
				// lobby.
				if (!CSTutorialManager.Instance.CheckIsFinish(16))
				{
					CSUIsManager.s_LoadMainUI("Tutorial_Introductionl", "InterfaceLobby");
					CSAudioManager.m_AudioManager.ChangeMusic(5);
				}
				else if (!CSTutorialManager.Instance.CheckIsFinish(19))
				{
					CSUIsManager.s_LoadMainUI("InterfaceMapGeneral", "InterfaceLobby");
					CSAudioManager.m_AudioManager.ChangeMusic(5);
				}
				else
				{
					CSUIsManager.s_LoadMainUI("InterfaceLobby");
				}
			}
		});
	}

	private void InitTutorialItem()
	{
		// While tutorial step 19 is unfinished, the progress on the server is discarded: coins,
		// items and fragments are cleared, the player goes back to level 1 with 0 experience, and
		// only rewards of finished tutorial steps are granted back.
		if (!CSTutorialManager.Instance.CheckIsFinish(19))
		{
			CSDataCenter.m_PKHallRoad.Coin_General = 0;
			CSDataCenter.m_PKHallRoad.Coin_Virtual = 0;
			CSDatabase.instance.ClearItemData();
			CSDatabase.instance.ClearFragmentData();
			CSDataCenter.m_PKHallRoad.LV = 1;
			CSDataCenter.m_PKHallRoad.Exp = 0;
			AddTutorialItem(TutorialType.BattleButton);
			AddTutorialItem(TutorialType.BattleFree1);
			AddTutorialItem(TutorialType.BattleAI);
		}
	}

	private void AddTutorialItem(TutorialType Type)
	{
		// Unfinished steps grant nothing.
		if (CSTutorialManager.Instance.CheckIsFinish((int)Type))
		{
			CSDatabase.CSTutorialAndLock unLockData = CSDatabase.instance.GetUnLockData(Type.ToString());
			System.Collections.ArrayList arrayChapterRewardOfIconById = CSDatabase.instance.GetArrayChapterRewardOfIconById(unLockData.m_Value);
			foreach (CSDatabase.RewardInfo rewardInfo in arrayChapterRewardOfIconById)
			{
				if (rewardInfo.m_ID == "vcoin")
				{
					CSDataCenter.m_PKHallRoad.Coin_Virtual += rewardInfo.m_Amount;
				}
				else if (rewardInfo.m_ID == "gcoin")
				{
					CSDataCenter.m_PKHallRoad.Coin_General += rewardInfo.m_Amount;
				}
				else
				{
					// Any reward id other than the two coin ids is treated as an item.
					CSDatabase.instance.SetItemData(rewardInfo.m_ID, rewardInfo.m_Amount);
				}
			}
			CSDatabase.ChapterInfo chapterInfoById = CSDatabase.instance.GetChapterInfoById(unLockData.m_Value);
			if (chapterInfoById != null)
			{
				// Experience is assigned, not added, so the last finished step wins. For example,
				// with BattleButton and BattleFree1 finished, the values come from BattleFree1's
				// chapter, if it exists.
				CSDataCenter.m_PKHallRoad.Exp = chapterInfoById.m_Exp_Hallroad;
				CSDataCenter.m_PKRoleInfo.Exp = chapterInfoById.m_Exp_Player;
			}
		}
	}
}
