/*
 * Loss variant of the game-over panel. Init marks an NPC chapter through the data center and shows
 * lock icons; Dream chapters get the role, skill and equipment locks outright. The click handlers
 * leave toward the character, training or equipment UI only when no lock applies. Leave also
 * registers a scene-load callback that shows a story for this chapter when its ID matches the
 * BattleButton unlock value.
 */
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// 遊戲結束 - 輸
/// </summary>
public class CSInterfaceGameOver_Lose : CSInterfaceGameOver_Base
{
    [SerializeField]
    UISprite m_LockRole;

    [SerializeField]
    UISprite m_LockSkill;

    [SerializeField]
    UISprite m_LockEquip;

    bool m_IsDreamLock;

    /// <summary>
    /// 初始化 - 輸
    /// </summary>
    public override void Init()
    {
        if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.NPC)
        {
            CSDataCenter.s_instance.SetNPCIsWin();
        }

        if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Dream)
        {
            m_IsDreamLock = true;
            m_LockRole.gameObject.SetActive(true);
            m_LockSkill.gameObject.SetActive(true);
        }
        else
        {
            m_IsDreamLock = false;
            // Outside Dream, the role and skill icons follow the lock results, and the equipment
            // icon shows only in Dream.
            m_LockRole.gameObject.SetActive(CSDatabase.instance.GetLockResult(CSDatabase.LockType.ChangeRole, false));
            m_LockSkill.gameObject.SetActive(CSDatabase.instance.GetLockResult(CSDatabase.LockType.TrainSkill, false));
        }
        
        m_LockEquip.gameObject.SetActive(m_IsDreamLock);
    }

    /// <summary>
    /// 離開遊戲結束畫面
    /// </summary>
    public override void Leave(bool FrontUI, string targetUIName = "")
    {
        base.Leave(FrontUI, targetUIName);
        // The callback is assigned after base.Leave has already raised the leave event.
        CSGameManager.s_instance.m_LoadSceneFinishCB = LoadSceneFinishCB;
    }

    void LoadSceneFinishCB()
    {
        int StoryID = CSGameManager.s_ChapterData.m_ID;
        if (CSDatabase.instance.GetUnLockData(CSDatabase.LockType.BattleButton.ToString()).m_Value == StoryID)
        {            
            CSInterfaceStory.Show(CSGameManager.s_ChapterData.m_ID, 1);
        }        
    }

    /// <summary>
    /// 點擊 更換角色
    /// </summary>
    public void ClickChangeRole()
    {
        // The check passes true here, while Init passes false. The panel leaves only when the
        // result is false and the chapter is not Dream.
        if (CSDatabase.instance.GetLockResult(CSDatabase.LockType.ChangeRole, true) == false)
        {
            if (!m_IsDreamLock)
            {
                Leave(false, "InterfaceCharacter");
            }
        }
    }

    /// <summary>
    /// 點擊 修煉 UpgradeSkill
    /// </summary>
    public void ClickUpgradeSkill()
    {
        if (CSDatabase.instance.GetLockResult(CSDatabase.LockType.TrainSkill, true) == false)
        {
            if (!m_IsDreamLock)
            {
                Leave(false, "InterfaceTraining");
            }
        }
    }

    public void ClickUpgradeEquip()
    {
        // Equipment has no lock lookup; only the Dream flag blocks it.
        if (!m_IsDreamLock)
        {
            Leave(false, "InterfaceEquipment");
        }
    }
}
