/*
 * Runs the KO overlay. Show switches it on, records the current game speed, and turns on the tap
 * counter, touch and hand sprites only when the player is knocked out. While active, FixedUpdate
 * polls the game manager each step. It refreshes the tap count when it changes and, whenever the
 * whole-second KO timer changes, replays a pulse animation, a sound and two digit sprites. SpeedUp
 * and SpeedNormal change the shared time speed, and Hide restores the speed that Show recorded.
 */
using Holoville.HOTween;
using UnityEngine;

public class CSInterfaceGameKO : MonoBehaviour
{
    public UILabel m_Climbs;
    public UISprite[] Tex_Reciprocal;
    public UITexture[] Tex_Touch;
    public UISprite[] Tex_Hand;
    public UISprite m_Reciprocaltimer;
    public GameObject m_SpeedBox;

    int m_temp;
    int m_param;
    float m_GameSpeed;

    // Use this for initialization
    void Start()
    {
        //初始，本來是關閉的
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 顯示 KO
    /// </summary>
    /// <param name="isKOLose">true:玩家KO false:敵人KO</param>
    public void Show(bool isKOLose)
    {
        gameObject.SetActive(true);
        // Saved so SpeedNormal can put back the speed that was in effect before any SpeedUp.
        m_GameSpeed = CSGameManager.s_TimeSpeed;

        //不管是誰KO，永遠都是有倒數，但連打倒數只侷限在玩家KO的時候才存在
        m_Climbs.gameObject.SetActive(isKOLose);
        SetClimbsText(0);

        //自動戰鬥中，不可以改變速度
        if (CSGameManager.s_InAutoFight == true)
        {
            m_SpeedBox.SetActive(false);
        }
        else
        {
            m_SpeedBox.SetActive(true);
        }

        foreach (UITexture data in Tex_Touch)
        {
            data.gameObject.SetActive(isKOLose);
        }

        foreach (UISprite data in Tex_Hand)
        {
            data.gameObject.SetActive(isKOLose);
        }

        // int.MaxValue is used so that the first FixedUpdate after Show sees a change and redraws
        // both the count and the timer.
        m_temp = int.MaxValue;
        m_param = int.MaxValue;

        Tex_Reciprocal[0].spriteName = "Null";
        Tex_Reciprocal[1].spriteName = "Null";
    }

    /// <summary>
    /// 設定 文字
    /// </summary>
    /// <param name="Value">數值</param>
    void SetClimbsText(int Value)
    {
        string textMessage = Localization.Get("Battle_Climbs");
        // The localized text's ## marker is replaced by the value wrapped in red NGUI color tags;
        // for 5, ## becomes [FF0000]5[-].
        textMessage = textMessage.Replace("##", "[FF0000]" + Value + "[-]");
        m_Climbs.text = textMessage;
    }

    /// <summary>
    /// 隱藏 KO
    /// </summary>
    public void Hide()
    {
        //如果有開啟的話，才關閉
        if (gameObject.activeSelf == true)
        {
            //恢復原本遊戲速度
            SpeedNormal();

            gameObject.SetActive(false);
        }
    }

    void FixedUpdate()
    {
        if (CSGameManager.s_instance == null)
        {
            return;
        }

        //處理 連打
        int TempValue = (int)CSGameManager.s_instance.KOTouchValue;
        if (m_temp != TempValue)
        {
            m_temp = TempValue;
            SetClimbsText(m_temp);
        }

        //取得 秒數
        int curr = (int)CSGameManager.s_instance.m_KOTimer;

        //比對 秒數是否改變
        if (m_param == curr)
        {
            // Returning here skips the animation and sound unless the whole-second value has
            // changed.
            return;
        }

        //重新寫入 秒數
        m_param = curr;

        //設定 秒數動畫
        CSCommonFunctionScript.AlphaBlending(m_Reciprocaltimer, 0.2f, 1f, null, 0f, EaseType.EaseOutSine);
        // Together with the line above, the timer sprite fades in over 0.2 s and swells to 1.5
        // over 0.1 s. After a 0.45 s delay it fades out over 0.4 s and shrinks to 0 over 0.55 s.
        CSCommonFunctionScript.AlphaBlending(m_Reciprocaltimer, 0.4f, 0f, null, 0.45f, EaseType.EaseOutSine);
        CSCommonFunctionScript.LocalScaleTo(m_Reciprocaltimer.transform, new Vector3(1.5f, 1.5f, 1.5f), .1f, EaseType.EaseInSine);
        CSCommonFunctionScript.LocalScaleTo(m_Reciprocaltimer.transform, new Vector3(0f, 0f, 0f), .55f, EaseType.EaseInSine, null, 0.45f);

        if (curr != 0)
        {
            //產生聲音
            CSAudioManager.m_AudioManager.PlaySound(true, 10 + curr);

            //設定 秒數顯示
            if (curr / 10 == 0)
            {
                // Single-digit values move the tens sprite far to the side and center the units.
                // For 12, the tens sprite shows 1 at -45 and the units sprite shows 2 at 45.
                Tex_Reciprocal[1].spriteName = "Null";
                Tex_Reciprocal[1].transform.localPosition = new Vector3(-1000, 0, 0);
                Tex_Reciprocal[0].transform.localPosition = new Vector3(0, 0, 0);
            }
            else
            {
                Tex_Reciprocal[1].spriteName = "UI00_NumT3_" + curr / 10 % 10;
                Tex_Reciprocal[1].transform.localPosition = new Vector3(-45f, 0, 0);
                Tex_Reciprocal[0].transform.localPosition = new Vector3(45f, 0, 0);
            }

            Tex_Reciprocal[0].spriteName = "UI00_NumT3_" + curr % 10;
        }
        else
        {
            // At zero both digits are set to the sprite named Null and no sound plays.
            Tex_Reciprocal[0].spriteName = "Null";
            Tex_Reciprocal[1].spriteName = "Null";
        }
    }
   
    /// <summary>
    /// 遊戲加速
    /// </summary>
    public void SpeedUp()
    {
        // A fixed speed of 3 is written to both shared speed fields before the scene manager
        // reapplies its last time scale.
        CSGameManager.s_TimeSpeed = 3f;
        CSGameManager.s_ChangeTimeSpeed = CSGameManager.s_TimeSpeed;
        CSSceneManager.s_instance.TimeScaleController(CSSceneManager.s_instance.m_LastTimeScale);
    }

    /// <summary>
    /// 遊戲恢復
    /// </summary>
    public void SpeedNormal()
    {
        CSGameManager.s_TimeSpeed = m_GameSpeed;
        CSGameManager.s_ChangeTimeSpeed = CSGameManager.s_TimeSpeed;
        CSSceneManager.s_instance.TimeScaleController(CSSceneManager.s_instance.m_LastTimeScale);                
    }
}
