/*
 * Steps through a set of tutorial pages, showing exactly one at a time with previous and next
 * buttons, and destroys itself when skipped. m_NowIndex starts at 0, so Awake shows the first
 * page. ClickNext and ClickPrevious move the index and redraw the pages through ShowStage.
 */
using System;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// 遊戲 - 新手教學
/// </summary>
public class CSInterfaceGameHelp : MonoBehaviour
{
    /// <summary>
    /// 階段列表
    /// </summary>
    public GameObject[] m_Stage;

    /// <summary>
    /// 上一頁
    /// </summary>
    public GameObject m_Button_Previous;

    /// <summary>
    /// 下一頁
    /// </summary>
    public GameObject m_Button_Next;

    /// <summary>
    /// 現在階段
    /// </summary>
    int m_NowIndex;

    /// <summary>
    /// 關閉回呼
    /// </summary>
    System.Action m_CloseCallback;

    void Awake()
    {
        ShowStage();
    }

    /// <summary>
    /// 顯示階段
    /// </summary>
    void ShowStage()
    {
        foreach(GameObject data in m_Stage)
        {
            data.gameObject.SetActive(false);
        }

        // Previous is hidden on the first page and Next on the last, which keeps the index within
        // the array as long as only these buttons change it.
        if(m_NowIndex == 0)
        {
            m_Button_Previous.gameObject.SetActive(false);
        }
        else
        {
            m_Button_Previous.gameObject.SetActive(true);
        }

        if (m_NowIndex == m_Stage.Length - 1)
        {
            m_Button_Next.gameObject.SetActive(false);
        }
        else
        {
            m_Button_Next.gameObject.SetActive(true);
        }
        
        // Every page was hidden above, so only this one stays visible.
        m_Stage[m_NowIndex].gameObject.SetActive(true);
    }

    /// <summary>
    /// 設定關閉回呼
    /// </summary>
    public void SetCloseCallback(System.Action CloseCallback)
    {
        m_CloseCallback = CloseCallback;
    }

    /// <summary>
    /// 點擊跳過
    /// </summary>
    public void ClickSkip()
    {
        // The callback may be null, and it runs before the object is destroyed.
        if (m_CloseCallback != null)
        {
            m_CloseCallback();
        }

        Destroy(gameObject);
    }

    /// <summary>
    /// 點擊下一個
    /// </summary>
    public void ClickNext()
    {
        m_Stage[m_NowIndex].gameObject.SetActive(true);
        m_NowIndex++;
        ShowStage();
    }

    /// <summary>
    /// 點擊上一個
    /// </summary>
    public void ClickPrevious()
    {
        m_Stage[m_NowIndex].gameObject.SetActive(true);
        m_NowIndex--;
        ShowStage();
    }
}
