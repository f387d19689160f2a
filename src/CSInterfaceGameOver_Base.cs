/*
 * Base for the game-over panels: each instance has a GameOverType, and InitPanel keeps only the
 * matching panel active. On Start it spawns the attached UI animation, hides the evaluation popup,
 * records a role interaction for the chapter type, runs the subclass's Init, and plays the end
 * effect. That effect's callback, PlayEnd, reveals the box. ClickNext or a subclass calls Leave,
 * which resets the time scale, hides the box and camera, and hands control to the game manager
 * with an optional target UI name.
 */
using System;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// 遊戲結束基礎
/// </summary>
public class CSInterfaceGameOver_Base : MonoBehaviour
{
    #region SerializeField

    /// <summary>
    /// 顯示類型
    /// </summary>
    [SerializeField]
    GameOverType m_Type;

    /// <summary>
    /// 框框
    /// </summary>
    [SerializeField]
    GameObject m_Box;

    /// <summary>
    /// 遊戲結束 - 特效播放
    /// </summary>
    [SerializeField]
    CSPlayEffect m_Effect;

    /// <summary>
    /// 附著特效
    /// </summary>
    [SerializeField]
    CSEffect_Animation m_Effect_Attach;

    /// <summary>
    /// 複製特效
    /// </summary>
    [SerializeField]
    GameObject m_Effect_Clone;

    /// <summary>
    /// 等級字樣
    /// </summary>
    [SerializeField]
    UISprite[] m_RankWord;

    /// <summary>
    /// 星星
    /// </summary>
    [SerializeField]
    UISprite[] m_Star;

    /// <summary>
    /// 評價說明
    /// </summary>
    [SerializeField]
    GameObject m_EvaluateDescription;

    /// <summary>
    /// 評價解說文字
    /// </summary>
    [SerializeField]
    UILabel m_EvaluateDescriptionText;

    /// <summary>
    /// 平滑移動攝影機
    /// </summary>
    [SerializeField]
    Camera m_SmoothMoveCamera;

    #endregion      

    void Awake()
    {
        HideBox();
    }

    /// <summary>
    /// 隱藏框框
    /// </summary>
    public void HideBox()
    {
        m_Box.SetActive(false);
    }

    /// <summary>
    /// 起始畫面
    /// </summary>
    /// <param name="Type"></param>
    public void InitPanel(GameOverType Type)
    {
        if (m_Type == Type)
        {
            gameObject.SetActive(true);
            return;
        }

        gameObject.SetActive(false);
    }

    void Start()
    {
         CSCommonFunctionScript.InstantiateUIAnimation(m_Effect_Attach, m_Effect_Clone, true);
        
        IconRelease();
        SetRoleInteractive();
        // Init runs after the shared setup and before the effect starts, so subclasses set up
        // their widgets while the box is still hidden.
        Init();

        // PlayEnd is passed as the finish callback, and the box stays hidden until it fires.
        m_Effect.Play(PlayEnd, false, float.MaxValue, false);
    }    

    /// <summary>
    /// Evaluation values index this array, so 0 gives F, 1 gives S and 2 gives A.
    /// </summary>
    public static string[] s_EvaluateScore = new string[] { "F", "S", "A", "B", "C", "D" };

    /// <summary>
    /// 自定義初始化
    /// </summary>
    public virtual void Init()
    {

    }    

    /// <summary>
    /// 顯示評價
    /// </summary>
    public void InitRank()
    {

        for (int i = 0; i < 3; ++i)
        {
            // Only the first three evaluations get a rank sprite; for a value of 2 the sprite name
            // becomes UI_RankA.
            m_RankWord[i].spriteName = "UI_Rank" + s_EvaluateScore[CSGameManager.s_instance.m_GameEvaluate[i]];
            m_RankWord[i].MakePixelPerfect();
        }

        int NowIndex = 0;

        //設定星星的開闔
        foreach (int data in CSGameManager.s_instance.m_GameEvaluate)
        {
            // Unlike the loop above, this walks every evaluation, so m_Star needs at least as many
            // entries as m_GameEvaluate. A star is lit only for the values 1 and 2, which map to S
            // and A.
            if (data == 1 || data == 2)
            {
                m_Star[NowIndex].gameObject.SetActive(true);
            }
            else
            {
                m_Star[NowIndex].gameObject.SetActive(false);
            }

            NowIndex++;
        }        
    }

    /// <summary>
    /// 設定角色 對應玩家棋盤玩法
    /// </summary>
    void SetRoleInteractive()
    {
        // A win records 1 and a loss records 0.
        int InteractiveValue = CSInterfaceGame.s_IsWin ? 1 : 0;

        // Normal, PVP and NPC chapters all record as Battle. Chapter types not listed here record
        // nothing.
        if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Noraml)
        {
            CSDataCenter.s_instance.AddRoleInteractiveData(CSRoleInteractiveType.Battle, InteractiveValue);
        }
        else if(CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.OutSide)
        {
            CSDataCenter.s_instance.AddRoleInteractiveData(CSRoleInteractiveType.OutSide, InteractiveValue);
        }
        else if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Special)
        {
            CSDataCenter.s_instance.AddRoleInteractiveData(CSRoleInteractiveType.Special, InteractiveValue);
        }
        else if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.PVP)
        {
            CSDataCenter.s_instance.AddRoleInteractiveData(CSRoleInteractiveType.Battle, InteractiveValue);
        }
        else if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.NPC)
        {
            CSDataCenter.s_instance.AddRoleInteractiveData(CSRoleInteractiveType.Battle, InteractiveValue);
        }
        
    }

    /// <summary>
    /// 點擊下一個
    /// </summary>
    public void ClickNext()
    {
        m_Box.SetActive(false);
        Leave(true);
    }

    /// <summary>
    /// 特效播放完畢
    /// </summary>
    public void PlayEnd()
    {
        m_Box.SetActive(true);
    }

    /// <summary>
    /// 離開遊戲結束畫面
    /// </summary>
    public virtual void Leave(bool FrontUI, string targetUIName = "")
    {
        // The scene time scale is reset to 1 before control is handed off.
        CSSceneManager.s_instance.TimeScaleController(1f);

        m_Box.SetActive(false);
        m_SmoothMoveCamera.gameObject.SetActive(false);
        // targetUIName defaults to an empty string when the caller names no interface.
        CSGameManager.s_instance.OnGameLeaveEvent(targetUIName);
    }
    
    /// <summary>
    /// 顯示評價細節
    /// </summary>
    /// <param name="Index"></param>
    void IconPress(string Index)
    {
        m_EvaluateDescription.SetActive(true);
        // Keys are built from the index: IconPress_1 passes "2", giving a green Evaluate2 title
        // over white Evaluate2D text.
        string textEvaluate = "[00FF00]" + Localization.Get("Evaluate" + Index) + "[-]" + "\n";
        textEvaluate += "[FFFFFF]" + Localization.Get("Evaluate" + Index + "D") + "[-]";
        m_EvaluateDescriptionText.text = textEvaluate;
    }

    /// <summary>
    /// 放開評價細節
    /// </summary>
    void IconRelease()
    {
        m_EvaluateDescription.SetActive(false);
    }

    /// <summary>
    /// 第一個評價Icon按下
    /// </summary>
    public void IconPress_0()
    {
        IconPress("1");
    }

    /// <summary>
    /// 第二個評價Icon按下
    /// </summary>
    public void IconPress_1()
    {
        IconPress("2");
    }

    /// <summary>
    /// 第三個評價Icon按下
    /// </summary>
    public void IconPress_2()
    {
        IconPress("3");
    }
}
