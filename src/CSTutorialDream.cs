/*
 * Dresses the player in the tutorial NPC's equipment and two skills for the tutorial battle, then
 * restores them. InitData saves the six equip slots and two Nirvana_Use skills, copies the NPC's
 * values, and rebuilds the player body. CresteBodyFinish sets up the chapter and enemy through
 * CSGameManager statics, and the enemy callback fires InitCallback. End writes the saved values
 * back and rebuilds the body with the caller's callback, so it relies on InitData having run
 * first.
 */
using UnityEngine;

public class CSTutorialDream : MonoBehaviour
{
	public static CSTutorialDream s_instance;
	private string[] m_EquipIn = new string[6];
	private string m_skill1;
	private string m_skill2;
	private System.Action m_InitCallback;

	void Awake()
	{
		s_instance = this;
	}

	public void InitData(System.Action InitCallback)
	{
		m_InitCallback = InitCallback;
		for(int i = 0; i <= 5; i++)
		{
			m_EquipIn[i] = CSDataCenter.m_PKRoleInfo.EquipIn[i];
		}
		m_skill1 = CSDataCenter.m_PKRoleInfo.Nirvana_Use[0];
		m_skill2 = CSDataCenter.m_PKRoleInfo.Nirvana_Use[1];

		CSDatabase.NpcInfo TutorialNPC = CSDatabase.instance.GetNpcInfoById(CSDatabase.s_TutorialNPC);
		// Without the NPC the player's current outfit stays, but the body is still rebuilt.
		if(TutorialNPC != null)
		{
			for(int i = 0; i <= 5; i++)
			{
				CSDataCenter.m_PKRoleInfo.SetEquipIn(i, TutorialNPC.m_equipIn[i]);
			}

			CSDataCenter.m_PKRoleInfo.Nirvana_Use[0] = TutorialNPC.m_Skill[0].m_Id;
			CSDataCenter.m_PKRoleInfo.Nirvana_Use[1] = TutorialNPC.m_Skill[1].m_Id;
		}
		
		CSCharManager.instance.CreatePlayerBody(CSDataCenter.m_PKRoleInfo, CresteBodyFinish);
	}
	
	private void CresteBodyFinish()
	{
		// The chapter id comes from the BattleButton unlock entry's m_Value.
		CSDatabase.CSTutorialAndLock Data = CSDatabase.instance.GetUnLockData(TutorialType.BattleButton.ToString());
		CSGameManager.s_ChapterData = CSDatabase.instance.GetChapterInfoById(Data.m_Value);
		CSGameManager.s_CreateEnemyBodyCB = CresteEnemyBodyFinish;
		CSGameManager.s_FightingNpcInfo = CSDatabase.instance.GetNpcInfoById(CSGameManager.s_ChapterData.m_NPCID);
	}

	private void CresteEnemyBodyFinish()
	{
		if(m_InitCallback != null)
		{
			m_InitCallback();
			// Cleared so the init callback runs at most once.
			m_InitCallback = null;
		}
	}

	public void End(System.Action Callback)
	{
		for(int i = 0; i <= 5; i++)
		{
			CSDataCenter.m_PKRoleInfo.SetEquipIn(i, m_EquipIn[i]);
		}
		CSDataCenter.m_PKRoleInfo.Nirvana_Use[0] = m_skill1;
		CSDataCenter.m_PKRoleInfo.Nirvana_Use[1] = m_skill2;
		CSCharManager.instance.CreatePlayerBody(CSDataCenter.m_PKRoleInfo, Callback);
	}

	void OnDestroy()
	{
		s_instance = null;
	}
}
