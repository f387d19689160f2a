/*
 * Reacts to the app moving between background and foreground, and to quit and escape-key requests.
 * On pause it ends CSTalkingData tracking, records the time, starts push notification counting and
 * raises OnPause; on resume it begins tracking again, cancels pending notifications, resets the
 * game if more than 1800 seconds passed, and raises OnResume. Escape opens a confirmation message
 * whose choice calls ExitGame, which quits the application.
 */
using System;
using UnityEngine;

/// <summary>
/// 控制前後台與結束功能
/// </summary>
public class CSGameApplication : MonoBehaviour {
    public static CSGameApplication s_instance;

    /// <summary>
    /// Both start as empty delegates so pauseGame and resumeGame can invoke them without a null
    /// check when nothing has subscribed.
    /// </summary>
    public static System.Action OnPause = () => { };
    public static System.Action OnResume = () => { };

    private bool pauseState;
    private bool focusState;

    public static bool isQuitting = false;

    private float pauseTime; // 紀錄暫停時間

    void Awake()
    {
        s_instance = this;
    }

    //进入或离开后台时调用此事件方法
    void OnApplicationPause(bool pause)
    {
        // Ignores repeated reports of the same state, so pause and resume work runs once per
        // change.
        if (pause == pauseState)
        {
            return;
        }

        pauseState = pause;
        if (pause)
        {
            // 切換至背景要做的事情
            pauseGame();
        }
        else
        {
            // 切換至前景要做的事情
            resumeGame();
        }
    }

    //程序开始或失去焦点时调用此事件方法
    void OnApplicationFocus()
    {
        if (pauseState)
        {
            focusState = true;
        }
    }

    private void pauseGame()
    {
        Debug.Log("=========== 暫停遊戲。。");
        if (CSTalkingData.s_instance != null)
        {
            CSTalkingData.s_instance.End();
        }

        // Uses realtimeSinceStartup, which Time.timeScale does not affect, so the resume check
        // measures real elapsed time.
        pauseTime = Time.realtimeSinceStartup; // 紀錄暫停時間

        if (CSClientPushNotificationManagerScript.Instance != null)
        {
            CSClientPushNotificationManagerScript.Instance.CheckAndStartCountNotifications();
        }

        OnPause();
    }

    private void resumeGame()
    {
        Debug.Log("=========== 遊戲恢復  " + (Time.realtimeSinceStartup - pauseTime));
        if (CSTalkingData.s_instance != null)
        {
            CSTalkingData.s_instance.Begin();
        }

        if (CSClientPushNotificationManagerScript.Instance != null)
        {
            CSClientPushNotificationManagerScript.Instance.CancelAllPushNotifications();
        }


        // 判斷是否暫駐時長過長
        if (CSSceneManager.s_instance != null)
        {
            // 1800 seconds is 30 minutes; for example, paused at 100 s and resumed at 2000 s gives
            // 1900 > 1800, so the game is reset, while a gap of exactly 1800 is not.
            if (Time.realtimeSinceStartup - pauseTime > 1800)
            {
                CSSceneManager.s_instance.ResetGame(true, true, "resume timeout !!!!!!!!!");
            }
        }

        OnResume();
    }

    private void exitGame()
    {
        isQuitting = true;
    }

    void OnApplicationQuit()
    {
        exitGame();
    }

    void OnDestroy()
    {
        Debug.Log("GameMain..Ondestroy..");
    }

    void Update()
    {
        // In Unity, the Android back button is also reported as escape, so pressing it opens the
        // exit confirmation.
        if (Input.GetKeyDown("escape"))
        {
            // Do Exit
            ShowExitUI();
        }
    }

    /// <summary>
    /// 判斷是否使用SDKUI
    /// </summary>
    /// <param name="IsUse"></param>
    private void IsUseSdkUI(bool IsUse)
    {
        if (IsUse)
        {
            // 顯示SDK中的對話框
            CSSDK.s_instance.Exit(DoExit);
        }
        else
        {
            ShowExitUI();
        }
    }

    private void ShowExitUI()
    {
        string _ExitText = Localization.Get("Message_ExitGame");
        CSMessageChoose.s_instance.OnMessageDisplay(_ExitText, ExitGame, null, false, 510000, Localization.Get("quit"));
    }

    public void ExitGame()
    {
        DoExit(true);
    }

    /// <summary>
    /// Quits only on a true result; false leaves the game running.
    /// </summary>
    public void DoExit(bool IsSuccess)
    {
        if (IsSuccess)
        {
            Application.Quit();
        }
    }
}
