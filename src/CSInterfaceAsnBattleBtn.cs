/*
 * Starts an assassin battle. ShowStoryEnd shows the loading screen, and half a second later
 * LoadBody sets the chapter, enemy NPC and a completion callback on the game manager. LoadBodyOK
 * then opens the fighting UI with the assassin entry.
 */
using System;
using UnityEngine;

public class CSInterfaceAsnBattleBtn : MonoBehaviour
{
	public CSInterfaceAsnBattleBtn()
	{
	}

	public void ShowStoryEnd()
	{
		CSInterfaceBattleLoading.s_instance.SetVisible(true, null, false);
		// Invoke finds the method by its name string, so renaming LoadBody breaks this call.
		base.Invoke("LoadBody", 0.5f);
	}

	private void LoadBody()
	{
		CSDataCenter.s_instance.m_NowChapterInfo = CSDatabase.instance.GetChapterInfoById(CSDataCenter.s_instance.m_NowAsnChapter);
		CSGameManager.s_ChapterData = CSDataCenter.s_instance.m_NowChapterInfo;
		CSGameManager.s_CreateEnemyBodyCB = new Action(this.LoadBodyOK);
		CSGameManager.s_FightingNpcInfo = CSDatabase.instance.GetNpcInfoById(CSDataCenter.s_instance.m_NowChapterInfo.m_NPCID);
	}

	private void LoadBodyOK()
	{
		string entryName = string.Empty;
		entryName = "InterfaceAssassin";
		CSUIsManager.s_LoadMainUI("InterfaceFighting", entryName, null);
	}
}
