using System.Collections.Generic;
using UnityEngine;

// The speech bubbles of the pre-fight screen: the chapter's lines (chapter_talk_info) for the current role, one after another.
public class CSRoleTalk : MonoBehaviour
{
    public UILabel m_TalkEnemy;
    public UILabel m_TalkPlayer;
    // Seconds a line stays.
    public float m_TalkTime = 2.0f;

    List<CSDatabase.ChapterTalk> m_Talk;
    int m_Index;

    public void ShowTalk(int ChapterID)
    {
        CancelInvoke();
        m_Talk = CSDatabase.instance.GetChapterTalkByID(CSDataCenter.m_PKRoleInfo.RoleID, ChapterID);
        m_Index = 0;
        NextTalk();
    }

    void NextTalk()
    {
        m_TalkEnemy.gameObject.SetActive(false);
        m_TalkPlayer.gameObject.SetActive(false);
        if (m_Talk == null || m_Index >= m_Talk.Count)
        {
            return;
        }

        CSDatabase.ChapterTalk talk = m_Talk[m_Index];
        m_Index++;
        UILabel label = talk.m_TalkType == CSDatabase.Talk_Type.ENEMY ? m_TalkEnemy : m_TalkPlayer;
        label.text = CSLocalization.Get(talk.m_Talk);
        label.gameObject.SetActive(true);
        Invoke("NextTalk", m_TalkTime);
    }
}
