/*
 * Fills the lose screen from the current chapter's condition type. It writes the localized
 * condition and result texts, each with "##" replaced by a number, and shows the success or
 * failure texture according to CheckReachCondition.
 */
using UnityEngine;

public class CSInterfaceGameOver_LoseAssassin : CSInterfaceGameOver_Base
{
    [SerializeField]
    private UILabel m_Condition;
    [SerializeField]
    private UILabel m_ResultContent;
    [SerializeField]
    private UITexture m_ResultSueecss;
    [SerializeField]
    private UITexture m_ResultFailure;

    public override void Init()
    {
        int id = CSGameManager.s_ChapterData.m_ConditionType;
        m_Condition.text = Localization.Get("ChapterConditionType_" + id.ToString());
        // The condition text's "##" takes the value the chapter requires. The result text below
        // takes the value actually reached, from GetConditionValue for the same condition type.
        m_Condition.text = m_Condition.text.Replace("##", CSGameManager.s_ChapterData.m_ConditionValue.ToString());

        m_ResultContent.text = Localization.Get("ChapterResultType_" + id.ToString());
        m_ResultContent.text = m_ResultContent.text.Replace("##", CSGameManager.s_instance.GetConditionValue(id).ToString());
        bool isSuccess = CSGameManager.s_instance.CheckReachCondition();
      
        m_ResultSueecss.gameObject.SetActive(isSuccess);
        m_ResultFailure.gameObject.SetActive(!isSuccess);
    }

    public override void Leave(bool FrontUI, string targetUIName = "")
    {
        base.Leave(FrontUI, targetUIName);
        // Stored as the game manager's load-finish callback. It replays this chapter's story only
        // when this chapter is the one that unlocks the battle button.
        CSGameManager.s_instance.m_LoadSceneFinishCB = LoadSceneFinishCB;
    }

    private void LoadSceneFinishCB()
    {
        int chapter_unlock = CSDatabase.instance.GetUnLockData(CSDatabase.LockType.BattleButton.ToString()).m_Value;
        if (chapter_unlock == CSGameManager.s_ChapterData.m_ID)
        {
            CSInterfaceStory.Show(CSGameManager.s_ChapterData.m_ID, 1, null);
        }
    }
}
