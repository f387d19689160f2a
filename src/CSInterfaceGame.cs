/*
 * Drives the in-fight HUD: health, durability and rage bars, the round clock, KO counters, skill
 * prompts, the dizzy blur, the achievement-condition banner and the end-of-fight screens, all read
 * from CSGameManager state. Start prepares the bars, skills, buff UI and round clones and then
 * applies the current fight and command modes. Update then refreshes the bars, clock, skills, blur
 * and dialogue every frame. Other systems reach the single live instance through s_Instance and
 * the s_Skill, s_Text and s_Pause accessors, which return null before Awake and after OnDestroy or
 * PlayGameOver clear it. The ModeCommand and ModeFight calls, together with
 * CSGameManager.s_InAutoFight, decide which buttons and prompts are visible.
 */
using UnityEngine;
using System;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class CSInterfaceGame : MonoBehaviour
{
    /// <summary>
    /// Time.time of the last change to CheckMode. Update lets CheckMode switch on or off only when
    /// more than one second has passed since this value.
    /// </summary>
    public float TmrAntiMod = 0;
    [SerializeField] private CSInterfaceGameRoundTime m_GameRoundTime;                  // 局間提示
    [SerializeField] private CSInterfaceGameInterMission m_GameInterMission;            // 局間顯示
    [SerializeField] private CSInterfaceGameKO m_GameKO;                                // KOUI
    [SerializeField] private CSInterfaceGameSkill m_GameSkill;                          // 技能
    [SerializeField] private CSInterfaceGameText m_GameText;                            // 對話框
    [SerializeField] private CSInterfaceGamePause m_GamePause;                          // 遊戲暫停
    [SerializeField] private CSPlayEffect m_EffectRoundTime;                            // 局間顯示
    [SerializeField] private UILabel m_RoundTime;                                       // 回合計時
    [SerializeField] private UILabel m_RoundNumber;                                     // 回合編號
    /// <summary>
    /// Paired by index with m_RoundClone: Start creates one UI animation per clone entry using the
    /// same index here, so this array needs at least as many entries as m_RoundClone. PlayRound
    /// also indexes it with the round number minus one.
    /// </summary>
    [SerializeField] private CSPlayEffect[] m_AttachRound;                              // 目前回合動畫特效
    [SerializeField] private GameObject[] m_RoundClone;                                 // 目前回合CLONE物件
    /// <summary>
    /// Index 0 is the enemy counter and index 1 the player counter; m_KOHeart follows the same
    /// order.
    /// </summary>
    [SerializeField] private UILabel[] m_KOCount;                                       // 敵方KO次數
    [SerializeField] private UISprite[] m_KOHeart;                                      // 敵方KO愛心

    [SerializeField] private GameObject m_ButtonMain;                                   // 一般中UI
    [SerializeField] private GameObject m_Btn_Auto;                                     // 自動戰鬥按鈕
    [SerializeField] private GameObject m_Btn_Hand;                                     // 手動戰鬥按鈕

    [SerializeField] private CSSlider m_Bar_Enemy_Durable;                              // 敵方耐久條
    [SerializeField] private CSSlider m_Bar_Enemy_Blood;                                // 敵方血量條
    [SerializeField] private CSSlider m_Bar_Enemy_Rage;                                 // 敵方怒氣條

    [SerializeField] private CSSlider m_Bar_Player_Durable;                             // 玩家耐久條
    [SerializeField] private CSSlider m_Bar_Player_Blood;                               // 玩家血量條
    [SerializeField] private CSSlider m_Bar_Player_Rage;                                // 玩家怒氣條
    [SerializeField] private UISprite m_Player_HP_Effect;                               // 玩家血量條紅%在閃

    [SerializeField] private GameObject[] m_ModeCommand;                                // 不同型態操作Mode
    [SerializeField] private GameObject[] m_ModeFight;                                  // 不同型態戰鬥Mode

    [SerializeField] private GameObject m_ModeBroken;                                   // 破壞Mode
    /// <summary>
    /// Indexed by ROLE_TYPE, so the enemy and player backgrounds sit at those enum positions;
    /// ShowBrokenBG turns on only the one matching the broken role.
    /// </summary>
    [SerializeField] private GameObject[] m_BrokenBG = new GameObject[2];               // 破壞背景

    [SerializeField] private GameObject[] m_RockerPrompt;                               // 搖桿Prompt
    [SerializeField] private GameObject[] m_RockerPromptEffect;                         // 搖桿Prompt
    [SerializeField] private UILabel[] m_RockerPromptSkillName;                         // 搖桿Prompt技能名稱

    [SerializeField] private GameObject[] m_ButtonPrompt;                               // 按鈕Prompt
    [SerializeField] private GameObject[] m_ButtonPromptEffect;                         // 按鈕Prompt
    [SerializeField] private UILabel[] m_ButtonPromptSkillName;                         // 按鈕Prompt技能名稱

    [SerializeField] private GameObject[] m_CatPawPrompt;                               // 貓爪Prompt

    public CSUIBuffController[] m_Buff;                                                 // 遊戲中BUFF UI

    [SerializeField] private GameObject m_ModeAutoOption;                               // 自動戰鬥加速
    [SerializeField] private UISprite m_Btn_TimeSpeed;                                  // 遊戲倍速按鈕
    [SerializeField] private UILabel m_TextInAutoFight;                                 // 加速中文字
    /// <summary>
    /// Dots appended to the auto-fight label; InAutoFightDot grows it one dot at a time and empties
    /// it once it reaches three characters.
    /// </summary>
    public String m_InAutoFightDot;

    [SerializeField] private CSFilterScript m_EffectBlur;                               // 暈眩BLUR
    /// <summary>
    /// When true, Update calls BlurValue every frame; StartBlur sets it and StopBlur clears it.
    /// </summary>
    private Boolean m_BlurEnable;                                                       // BLUR啟動
    /// <summary>
    /// Chooses the BlurValue branch: true while a KO is shown (blur follows KOTouchValue), false
    /// otherwise (blur creeps up to a cap).
    /// </summary>
    private Boolean m_BlurIncrement;                                                    // BLUR增加

    [SerializeField] CSPlayEffect[] m_EffectSweat;                                      // 流汗特效

    /// <summary>
    /// Indexed by ROLE_TYPE, parallel to m_LabelReplyBlood, which holds the "+N HP" text for the
    /// same role.
    /// </summary>
    [SerializeField] CSPlayEffect[] m_EffectReplyBlood;                                 // 戰鬥士氣激昂最右邊資訊
    [SerializeField] UILabel[] m_LabelReplyBlood;

    [SerializeField] private GameObject m_ConditionBackground;                          //成就條件背景
    [SerializeField] private UILabel m_ConditionContent;                                //成就條件內容
    [SerializeField] private UITexture m_ConditionSuccess;                              //成就條件成功
    [SerializeField] private UITexture m_Conditionfailure;                              //成就條件失敗

    [SerializeField] private UISprite m_Screen;                                         // 螢幕大小
    /// <summary>
    /// One-based round number stored by PlayRound and read by PlayRoundSound to pick the sound id.
    /// </summary>
    private Int32 m_Round = 0;
    /// <summary>
    /// Result of the last PlayGameOver call; it is static, so it still holds the result after
    /// s_Instance has been cleared.
    /// </summary>
    public static bool s_IsWin = false;
    public static CSInterfaceGameSkill s_Skill 
    {
        get
        {
            // Null before Awake and again after OnDestroy or PlayGameOver clear s_Instance, so
            // callers must check the result.
            if (s_Instance == null)
            {
                return null;
            }   
            
            else
            {
                return s_Instance.m_GameSkill;
            }
        }
    }

    public static CSInterfaceGameText s_Text
    {
        get
        {
            if (s_Instance == null)
            {
                return null;
            }
            else
            {
                return s_Instance.m_GameText;
            }
        }
    }

    public static CSInterfaceGamePause s_Pause
    {
        get
        {
            if (s_Instance == null)
            {
                return null;
            }
            else
            {
                return s_Instance.m_GamePause;
            }
        }
    }

    public static CSInterfaceGame s_Instance = null;
    /// <summary>
    /// Registers this object as the shared instance before any Start runs and passes it to
    /// BAPovCamera.HookHud.
    /// </summary>
    void Awake()
    {
        s_Instance = this;
        BAPovCamera.HookHud(this);

    }

    /// <summary>
    /// Set by Update when the enemy's blood is above 80% of EnemyBloodMax. While it stays set, the
    /// enemy's blood reaching zero produces a log message; once blood is above zero and more than a
    /// second has passed, it is cleared.
    /// </summary>
    public bool CheckMode;

    /// <summary>
    /// Repeats most of Start's setup without recording EnemyBloodMax; it calls the same helpers in
    /// the same order.
    /// </summary>
    void Enable() 
    {
        if (CSTalkingData.s_instance != null)
        {
            CSTalkingData.s_instance.OnBeginMission(CSGameManager.s_ChapterData.m_ID.ToString(), false);
        }

        if (CSTutorialManager.Instance.IsInTutorial() == false &&
                                                 CSTutorialManager.Instance.CheckIsFinish((int)TutorialType.BattleButton) == false)
        {
            CSTutorialManager.Instance.ShowTutorial(TutorialType.BattleButton, null, true);
        }

        m_EffectBlur.gameObject.SetActive(false);
        m_GameRoundTime.Hide();
        HideBrokenBG();

        // 敵方條狀態
        CSRoleFightInfo EnemyInfo = CSGameManager.s_instance.m_RoleFightInfo[(int)ROLE_TYPE.ENEMY];
        UpdateBar(EnemyInfo, m_Bar_Enemy_Durable, m_Bar_Enemy_Blood, m_Bar_Enemy_Rage, true);

        // 玩家條狀態
        CSRoleFightInfo PlayerInfo = CSGameManager.s_instance.m_RoleFightInfo[ROLE_TYPE.PLAYER];
        UpdateBar(PlayerInfo, m_Bar_Player_Durable, m_Bar_Player_Blood, m_Bar_Player_Rage, true);

        // 攝影機動畫
        if (CSCameraState.s_instance != null)
            CSCameraState.s_instance.SetSceneCameraEnable = true;

        // 技能初始
        m_GameSkill.Init();
        m_ButtonPromptSkillName[0].text = m_GameSkill.GetName(0);
        m_ButtonPromptSkillName[1].text = m_GameSkill.GetName(1);
        m_RockerPromptSkillName[0].text = m_GameSkill.GetName(0);
        m_RockerPromptSkillName[1].text = m_GameSkill.GetName(1);

        // 遊戲UI資訊初始
        Init();

        // 回合動畫CLONE
        for (Int32 Count = 0; Count < m_RoundClone.Length; Count++)
        {
            CSCommonFunctionScript.InstantiateUIAnimation(m_AttachRound[Count], m_RoundClone[Count], false);
        }

        // 新手教學連打
        InitCombineTutorial();

        // 畫面UI提示
        ModeFight(CSGameManager.s_InAutoFight);
        if (CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BattleButton)
        { CSCommandManager.s_CommandState = COMMAND_STATE.Gesture; }
        CSGameManager.s_instance.ModeCommand(CSCommandManager.s_CommandState);

        // 發光提示
        SetButtonPromptEffect(false, 0);
        SetButtonPromptEffect(false, 1);

    }

    void OnDestroy()
    {
        // Cleared first so the static accessors return null even if the buff cleanup below returns
        // early.
        s_Instance = null;

        // During application shutdown other managers may already be torn down, so the buff cleanup
        // is skipped.
        if (CSGameApplication.isQuitting)
            return;

        CSCharManager charMgr = CSCharManager.instance;
        if (charMgr == null)
            return;

        // For every role index below ROLE_TYPE.MAXCOUNT, ends the listed blind, broken-armour,
        // broken-body, bleed, attack-up, defence-up and reply-blood buff states so none outlive
        // this HUD.
        for (int i = 0; i < (int)ROLE_TYPE.MAXCOUNT; i++)
        {
            var stateMgr = charMgr.m_StateManager[i];
            var buffState = stateMgr.BuffState;
            buffState[(int)BUFFSTATE_STATE.BlindSmash].End();
            buffState[(int)BUFFSTATE_STATE.BlindHook].End();
            buffState[(int)BUFFSTATE_STATE.BlindUpper].End();
            buffState[(int)BUFFSTATE_STATE.BrokeArmor1].End();
            buffState[(int)BUFFSTATE_STATE.BrokeArmor2].End();
            buffState[(int)BUFFSTATE_STATE.BrokeArmor3].End();
            buffState[(int)BUFFSTATE_STATE.BrokenHead].End();
            buffState[(int)BUFFSTATE_STATE.BrokenAbs].End();
            buffState[(int)BUFFSTATE_STATE.BleedLight].End();
            buffState[(int)BUFFSTATE_STATE.BleedSerious].End();
            buffState[(int)BUFFSTATE_STATE.AddAttSmash].End();
            buffState[(int)BUFFSTATE_STATE.AddAttHook].End();
            buffState[(int)BUFFSTATE_STATE.AddAttUpper].End();
            buffState[(int)BUFFSTATE_STATE.AddDefSmash].End();
            buffState[(int)BUFFSTATE_STATE.AddDefHook].End();
            buffState[(int)BUFFSTATE_STATE.AddDefUpper].End();
            buffState[(int)BUFFSTATE_STATE.ReplyBlood].End();
        }
    }

    // Use this for initialization
    void Start()
    {
        // Reports the start of the chapter, keyed by the chapter id as a string, when the
        // analytics object exists.
        if (CSTalkingData.s_instance != null)
        {
            CSTalkingData.s_instance.OnBeginMission(CSGameManager.s_ChapterData.m_ID.ToString(), false);
        }

        // Shows the battle-button tutorial only when no tutorial is running and that one has not
        // yet been finished.
        if (CSTutorialManager.Instance.IsInTutorial() == false &&
                                                 CSTutorialManager.Instance.CheckIsFinish((int)TutorialType.BattleButton) == false)
        {
            CSTutorialManager.Instance.ShowTutorial(TutorialType.BattleButton, null, true);
        }

        m_EffectBlur.gameObject.SetActive(false);
        m_GameRoundTime.Hide();
        HideBrokenBG();

        // 敵方條狀態
        CSRoleFightInfo EnemyInfo = CSGameManager.s_instance.m_RoleFightInfo[(int)ROLE_TYPE.ENEMY];
        // IsDirect true sets the sliders immediately instead of easing them from their previous
        // values.
        UpdateBar(EnemyInfo, m_Bar_Enemy_Durable, m_Bar_Enemy_Blood, m_Bar_Enemy_Rage, true);
        // Captures the enemy's starting blood; Update compares current blood against 80% of this
        // figure for CheckMode.
        EnemyBloodMax = EnemyInfo.Blood;

        // 玩家條狀態
        CSRoleFightInfo PlayerInfo = CSGameManager.s_instance.m_RoleFightInfo[ROLE_TYPE.PLAYER];
        UpdateBar(PlayerInfo, m_Bar_Player_Durable, m_Bar_Player_Blood, m_Bar_Player_Rage, true);

        // 攝影機動畫
        if (CSCameraState.s_instance != null)
            CSCameraState.s_instance.SetSceneCameraEnable = true;

        // 技能初始
        m_GameSkill.Init();
        // Skill names are copied to both the button and the joystick prompt labels, so these
        // labels exist for skill slots 0 and 1 only.
        m_ButtonPromptSkillName[0].text = m_GameSkill.GetName(0);
        m_ButtonPromptSkillName[1].text = m_GameSkill.GetName(1);
        m_RockerPromptSkillName[0].text = m_GameSkill.GetName(0);
        m_RockerPromptSkillName[1].text = m_GameSkill.GetName(1);

        // 遊戲UI資訊初始
        Init();

        // 回合動畫CLONE
        for (Int32 Count = 0; Count < m_RoundClone.Length; Count++)
        {
            // Each clone gets the round animation with the same index; see m_AttachRound.
            CSCommonFunctionScript.InstantiateUIAnimation(m_AttachRound[Count], m_RoundClone[Count], false);
        }

        // 新手教學連打
        InitCombineTutorial();

        // 畫面UI提示
        ModeFight(CSGameManager.s_InAutoFight);
        // During the battle-button tutorial the command scheme is forced to Gesture before it is
        // applied, whatever state was saved.
        if (CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BattleButton)
        { CSCommandManager.s_CommandState = COMMAND_STATE.Gesture; }
        CSGameManager.s_instance.ModeCommand(CSCommandManager.s_CommandState);

        // 發光提示
        SetButtonPromptEffect(false, 0);
        SetButtonPromptEffect(false, 1);

    }

    // 遊戲UI資訊初始
    public void Init()
    {
        // Resetting m_NowTime to Int32.MaxValue makes the next UpdateRoundTime see a change and
        // redraw the clock even if the time matches the previous round's last value.
        if (CSGameManager.s_instance != null)
        {
            m_RoundNumber.text = CSGameManager.s_instance.m_RoundIndex.ToString();
            m_NowTime = Int32.MaxValue;
        }
            
        // Besides the labels, this resets the buff UI and both roles' buff states, so calling it
        // mid-round clears active buff displays.
        SetUIKOCount();
        UIBuffInit();
        CSGameManager.s_instance.m_RolePlayer.BuffStateInit();
        CSGameManager.s_instance.m_RoleEnemy.BuffStateInit();
    }

    // 新手教學連打初始
    private void InitCombineTutorial()
    {
        // Only in manual fight during the boxing-combo tutorial: registers BoxingComboTutorialEnd
        // to run when that tutorial finishes.
        if (CSGameManager.s_InAutoFight == false &&
            CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BoxingCombo)
        {
            CSTutorialManager.Instance.SetTutorialFinishCallback(BoxingComboTutorialEnd);
            CSTutorialManager.Instance.CheckIsFinish((int)TutorialType.BoxingCombo);
        }
    }

    // 設定敵方與玩家的KO次數
    public void SetUIKOCount()
    {
        // 敵方
        CSRoleFightInfo EnemyInfo = CSGameManager.s_instance.m_RoleFightInfo[(int)ROLE_TYPE.ENEMY];
        // The label is compared with KO count minus TKO index. When they differ, the heart punches
        // up to scale 2.5 in 0.2 s and back to 1 in 0.05 s, and only the final callback writes the
        // new number. Because of that, a second call during the tween still sees the old text and
        // starts another tween.
        if (m_KOCount[0].text != (EnemyInfo.Skill_KOCount - EnemyInfo.IndexTKO).ToString())
        {
            CSCommonFunctionScript.LocalScaleTo
            (
                m_KOHeart[0].transform, new Vector3(2.5f, 2.5f, 2.5f), 0.2f, EaseType.EaseInSine,
                new TweenDelegate.TweenCallback(() =>
                {
                    CSCommonFunctionScript.LocalScaleTo
                    (
                        m_KOHeart[0].transform, new Vector3(1f, 1f, 1f), 0.05f, EaseType.EaseInSine, new TweenDelegate.TweenCallback(SetUIKOCountCallback_E)
                    );
                })
            );

            CSCommonFunctionScript.LocalMoveTo
            (
                m_KOHeart[0].transform, new Vector3(20f, -10f, 0f), 0.2f, EaseType.EaseInSine,
                new TweenDelegate.TweenCallback(() =>
                {

                    CSCommonFunctionScript.LocalMoveTo
                    (
                        m_KOHeart[0].transform, new Vector3(20f, 0f, 0f), 0.05f, EaseType.EaseInSine
                    );
                })
            );
        }

        // 玩家
        CSRoleFightInfo PlayerInfo = CSGameManager.s_instance.m_RoleFightInfo[ROLE_TYPE.PLAYER];
        if (m_KOCount[1].text != (PlayerInfo.Skill_KOCount - PlayerInfo.IndexTKO).ToString())
        {
            // The player heart uses a negative x scale, so it stays mirrored through the punch;
            // its z scale goes to 1.5 rather than 2.5.
            CSCommonFunctionScript.LocalScaleTo
            (
                m_KOHeart[1].transform, new Vector3(-2.5f, 2.5f, 1.5f), 0.2f, EaseType.EaseInSine,
                new TweenDelegate.TweenCallback(() =>
                {
                    CSCommonFunctionScript.LocalScaleTo
                    (
                        m_KOHeart[1].transform, new Vector3(-1f, 1f, 1f), 0.05f, EaseType.EaseInSine, new TweenDelegate.TweenCallback(SetUIKOCountCallback_P)
                    );
                })
            );

            // The heart also dips 10 units down at x = 20 and returns to y = 0, in step with the
            // scale tween.
            CSCommonFunctionScript.LocalMoveTo
            (
                m_KOHeart[1].transform, new Vector3(20f, -10f, 0f), 0.2f, EaseType.EaseInSine,
                new TweenDelegate.TweenCallback(() =>
                {
                    CSCommonFunctionScript.LocalMoveTo
                    (
                        m_KOHeart[1].transform, new Vector3(20f, 0f, 0f), 0.05f, EaseType.EaseInSine
                    );
                })
            );
        }
    }

    // 設定敵方KO次數
    private void SetUIKOCountCallback_E()
    {
        // Runs after the enemy heart's scale tween ends and recomputes the value at that moment,
        // so changes made during the tween are included.
        CSRoleFightInfo EnemyInfo = CSGameManager.s_instance.m_RoleFightInfo[(int)ROLE_TYPE.ENEMY];   
        m_KOCount[0].text = (EnemyInfo.Skill_KOCount - EnemyInfo.IndexTKO).ToString();
    }

    // 設定玩家KO次數
    private void SetUIKOCountCallback_P()
    {
        CSRoleFightInfo PlayerInfo = CSGameManager.s_instance.m_RoleFightInfo[ROLE_TYPE.PLAYER];
        m_KOCount[1].text = (PlayerInfo.Skill_KOCount - PlayerInfo.IndexTKO).ToString();
    }

    private void PlaySound()
    {
        // Schedules itself again one second later, so after the first call the win sound replays
        // every second until CancelInvoke or destruction.
        Invoke("PlaySound", 1f);
        Debug.Log("win");
        CSAudioManager.m_AudioManager.PlayRoleSound(CSGameManager.s_FightingNpcInfo.m_sound, "win");

    }
    /// <summary>
    /// Enemy blood recorded in Start and used as the reference for the 80% check in Update.
    /// </summary>
    public float EnemyBloodMax = 0;
    void Update()
    {

        if (CSGameManager.s_instance != null)
        {
            // 敵方條狀態
            CSRoleFightInfo EnemyInfo = CSGameManager.s_instance.m_RoleFightInfo[(int)ROLE_TYPE.ENEMY];
            // Without IsDirect the sliders ease towards the new values; the log line below runs
            // every frame.
            UpdateBar(EnemyInfo, m_Bar_Enemy_Durable, m_Bar_Enemy_Blood, m_Bar_Enemy_Rage);
            Debug.Log(" BLOOD " + EnemyInfo.Blood.ToString() + "  MAX" + (EnemyBloodMax * 0.8f).ToString());
            // Example: with EnemyBloodMax 1000, blood above 800 sets CheckMode, but only if more
            // than one second has passed since TmrAntiMod.
            if (EnemyInfo.Blood > (EnemyBloodMax * 0.8f))
            {  
                if (Time.time - TmrAntiMod > 1f)
                {
                    CheckMode = true;
                    TmrAntiMod = Time.time;
                }
            }
            if (CheckMode == true)
            {
                // While CheckMode is set, reaching zero blood only logs; otherwise the flag is
                // cleared after another second, which also resets TmrAntiMod.
                if (EnemyInfo.Blood <= 0)
                {
                    Debug.Log("!!!!!!!!!!!!!!!!!!!!YOU USE MOD!!!!!!!!!!!!!!!!!!!");
                }
                else
                {
                    if (Time.time - TmrAntiMod > 1f)
                    {
                        CheckMode = false;
                        TmrAntiMod = Time.time;
                    }
                }

            }

            // 玩家條狀態
            CSRoleFightInfo PlayerInfo = CSGameManager.s_instance.m_RoleFightInfo[ROLE_TYPE.PLAYER];
            UpdateBar(PlayerInfo, m_Bar_Player_Durable, m_Bar_Player_Blood, m_Bar_Player_Rage);

            // Runs every frame, after both bars, and only while the game manager exists.
            RefreshConditionProgress();
        }

        // 更新技能資訊
        m_GameSkill.Run();

        // 更新回合資訊
        UpdateRoundTime();


        // 更新暈眩效果
        if (m_BlurEnable)
        {
            BlurValue(m_BlurIncrement);
        }

        // 更新對話框資料
        if (m_GameText != null)
        {
            m_GameText.Run();
        }
    }

    // 更新條狀態
    private void UpdateBar(CSRoleFightInfo _RoleFightInfo, CSSlider Slider_Durable, CSSlider Slider_HP, CSSlider Slider_Rage, bool IsDirect = false)
    {
        // PercentDurable and PercentBlood come already normalised; rage is scaled by 0.01, so rage
        // 50 fills half the bar.
        float Percent_Durable = _RoleFightInfo.PercentDurable;
        float Percent_Blood = _RoleFightInfo.PercentBlood;
        float Percent_Rage = (float)(_RoleFightInfo.Rage * 0.01f);

        // The flashing low-blood overlay follows whichever role was passed in. Update calls this
        // for the enemy and then the player, so in each frame the player's value sets the final
        // state.
        if (Percent_Blood < 0.2f)
        {
            m_Player_HP_Effect.gameObject.SetActive(true);
        }
        else
        {
            m_Player_HP_Effect.gameObject.SetActive(false);
        }

        Slider_Durable.SetValue(Percent_Durable, IsDirect);
        Slider_HP.SetValue(Percent_Blood, IsDirect);
        Slider_Rage.SetValue(Percent_Rage, IsDirect);
    }

    /// <summary>
    /// Whole seconds last drawn on the clock; the maximum value forces a redraw after Init.
    /// </summary>
    private Int32 m_NowTime = Int32.MaxValue;
    private void UpdateRoundTime()
    {
        if (CSGameManager.s_instance != null)
        {
            // 判斷時間是否有改變
            if (m_NowTime == (int)CSGameManager.s_instance.m_RoundTime)
            {
                return;
            }

            m_NowTime = (int)CSGameManager.s_instance.m_RoundTime;
        }

        // Ten seconds or less turns the clock red and plays a shake, a scale-up to 1.1 and a
        // return to 1 delayed by 0.5 s.
        if (m_NowTime < 11)
        {
            m_RoundTime.color = Color.red;

            CSCommonFunctionScript.Shake
            (
                m_RoundTime.transform, 0.1f, new Vector3(0, 0, 0), 0, 0, null,
                0.1f, EaseType.EaseInSine
            );

            CSCommonFunctionScript.LocalScaleTo
            (
                m_RoundTime.transform, new Vector3(1.1f, 1.1f, 1.1f), 0.1f, EaseType.EaseInSine
            );

            CSCommonFunctionScript.LocalScaleTo
            (
                m_RoundTime.transform, new Vector3(1f, 1f, 1f), 0.1f, EaseType.EaseInSine, null, 0.5f
            );
        }
        else
        {
            m_RoundTime.color = Color.white;
        }

        // Formats as minutes:seconds with a padded second, for example 75 becomes "1:15" and 65
        // becomes "1:05".
        Int32 Time = m_NowTime / 60;
        m_RoundTime.text = Time.ToString() + ":";
        Time = m_NowTime % 60;
        if (Time < 10)
            m_RoundTime.text += "0";
        m_RoundTime.text += Time.ToString();
    }

    // 播放回合動畫
    public void PlayRound(System.Action PlayEndCB, int Round)
    {
        m_Round = Round;
        // 回合動畫
        m_AttachRound[Round - 1].Play(PlayEndCB, false, float.MaxValue, true);


        // 文字顯示動畫
        PlayRoundDiaplay();
    }
    public void PlayRoundDiaplay()
    {
        // When this effect ends, its callback RoundTime reactivates the effect object and may
        // advance the boxing-combo tutorial.
        m_EffectRoundTime.Play(RoundTime, false, float.MaxValue, true);
    }
    public void PlayRoundSound()
    {
        // The sound id is 10 plus the stored round, for example round 2 plays id 12.
        CSAudioManager.m_AudioManager.PlaySound(true, 10 + m_Round, false);
    }
    // 播放KO時間
    public void PlayKOTime(Boolean isKOLose)
    {
        // In auto fight the KO screen is always shown in its non-lose form.
        if (CSGameManager.s_InAutoFight == true)
            isKOLose = false;

        HideCombineUI();
        m_GameKO.Show(isKOLose);
        // Switching the blur to incremental mode makes Update follow KOTouchValue while the KO
        // screen is up; hiding the command UI stops input.
        m_BlurIncrement = true;
        ModeCommand(COMMAND_STATE.None);

    }

    // 隱藏KO時間
    public void HideGameKO(Boolean Gameing)
    {
        m_GameKO.Hide();
        m_BlurIncrement = false;
        CSCameraBreastWave.m_instance.StopBlur();

        // Pass true when play continues, so the saved command scheme is restored; with false the
        // commands stay hidden.
        if (Gameing == true)
        {
            ModeCommand(CSCommandManager.s_CommandState);
        }
    }

    #region 返回屬性值

    // LOG資料
    public Hashtable GetNowRoleProp()
    {
        // Builds the report sent with the fight result: keys "base" (own attack and defence
        // properties), "game" (round and timer), "index" (attack, dodge, TKO and skill counters in
        // a fixed order), "value" (blood added and max) and "skill" (the two skill ids).
        Hashtable param = new Hashtable();
        CSPropertyValue Prop = CSDataCenter.GetRoleSelfPropertyValue();
        CSDataCenter.GetRoleEquipPropertyValue();
        ArrayList basePro = new ArrayList() {Prop.Jab, Prop.Hook, Prop.Upper, Prop.Spirit, Prop.Vigor, 
                                                Prop.Defense_Jab, Prop.Defense_Hook, Prop.Defense_Upper};
        param.Add("base", basePro);
        ArrayList gamePro = new ArrayList() {CSGameManager.s_instance.m_RoundIndex, CSGameManager.s_instance.m_GameTimer};
        param.Add("game", gamePro);
        ArrayList indexPro = new ArrayList() {CSPlayerStateManager.s_instance.m_RoleData.IndexAttackJab,
                                                CSPlayerStateManager.s_instance.m_RoleData.IndexAttackJabSuccess,
                                                CSPlayerStateManager.s_instance.m_RoleData.IndexAttackHook,
                                                CSPlayerStateManager.s_instance.m_RoleData.IndexAttackHookSuccess,
                                                CSPlayerStateManager.s_instance.m_RoleData.IndexAttackUpper,
                                                CSPlayerStateManager.s_instance.m_RoleData.IndexAttackUpperSuccess,
                                                CSPlayerStateManager.s_instance.m_RoleData.IndexAttackSkill,
                                                CSPlayerStateManager.s_instance.m_RoleData.IndexAttackSkillSuccess,
                                                CSPlayerStateManager.s_instance.m_RoleData.IndexAttackTotal,
                                                CSPlayerStateManager.s_instance.m_RoleData.IndexAttackTotalSuccess,
                                                CSPlayerStateManager.s_instance.m_RoleData.IndexDodge,
                                                CSPlayerStateManager.s_instance.m_RoleData.IndexDodgeSuccess,
                                                CSPlayerStateManager.s_instance.m_RoleData.IndexTKO,
                                                CSPlayerStateManager.s_instance.m_RoleData.IndexTKOTotal,
                                                CSPlayerStateManager.s_instance.m_RoleData.IndexDizzy,
                                                CSPlayerStateManager.s_instance.m_RoleData.IndexDefenseSuccess,
                                                CSPlayerStateManager.s_instance.m_RoleData.IndexSkill};
        param.Add("index", indexPro);
        ArrayList valuePro = new ArrayList() {CSPlayerStateManager.s_instance.m_RoleData.BloodAdd, CSPlayerStateManager.s_instance.m_RoleData.BloodMax};
        param.Add("value", valuePro);
        ArrayList skillPro = new ArrayList() {CSPlayerStateManager.s_instance.m_RoleData.m_SkillData[0].m_SkillID, 
                                                CSPlayerStateManager.s_instance.m_RoleData.m_SkillData[1].m_SkillID};
        param.Add("skill", skillPro);

        return param;
    }

    /// <summary>
    /// Holds only the "base" list: the fighting NPC's three attacks, spirit, vigor and three
    /// defences, in the same order as the player's "base" list.
    /// </summary>
    public Hashtable GetNowNPCProp()
    {
        Hashtable param = new Hashtable();
        ArrayList basePro = new ArrayList() {CSGameManager.s_FightingNpcInfo.m_jab, 
                                                CSGameManager.s_FightingNpcInfo.m_hook, 
                                                CSGameManager.s_FightingNpcInfo.m_uppercut , 
                                                CSGameManager.s_FightingNpcInfo.m_spirit, 
                                                CSGameManager.s_FightingNpcInfo.m_vigor, 
                                                CSGameManager.s_FightingNpcInfo.m_jabDefense, 
                                                CSGameManager.s_FightingNpcInfo.m_hookDefense, 
                                                CSGameManager.s_FightingNpcInfo.m_uppercutDefense};
        param.Add("base", basePro);
        
        return param;
    }
    #endregion

    // 播放遊戲結束
    public void PlayGameOver(Boolean IsWin)
    {
        s_IsWin = IsWin;

        if (s_IsWin)
        {
            // The result is sent as 1 for a win and 0 for a loss, together with both property
            // tables.
            ReportPvEResultC2S.Send(CSGameManager.s_ChapterData, 1, GetNowRoleProp(), GetNowNPCProp());

            if (CSTalkingData.s_instance != null)
            {
                CSTalkingData.s_instance.OnCompleted(CSGameManager.s_ChapterData.m_ID.ToString(), false);
            }
        }
        else
        {
            ReportPvEResultC2S.Send(CSGameManager.s_ChapterData, 0, GetNowRoleProp(), GetNowNPCProp());
            if (CSTalkingData.s_instance != null)
            {
                CSTalkingData.s_instance.OnFailed(CSGameManager.s_ChapterData.m_ID.ToString(), "Fail");
            }
        }

        // Cleared before the result screen loads, so the static accessors return null from here on
        // even though this object still exists.
        s_Instance = null;

        {
            if (s_IsWin)
            {
                // Each chapter type loads a different result UI. NPC chapters and non-assassin
                // losses skip the role win sound.
                CSGameManager.s_instance.PlayFlash(10, Int32.MaxValue);

                // 普通 精英 夢境
                if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Noraml || CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.OutSide 
                    || CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Special || CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Dream)
                {
                    Debug.Log("WIN" + CSGameManager.s_FightingNpcInfo.m_sound);

                    // A default value is written only when the "WIN" preference is missing, and
                    // the stored value is then used as the sound key.
                    if (!PlayerPrefs.HasKey("WIN"))
                    {
                        PlayerPrefs.SetString("WIN", "1100001");
                    }

                    CSAudioManager.m_AudioManager.PlayRoleSound(PlayerPrefs.GetString("WIN"), "win");
                    CSUIsManager.s_LoadMainUI("InterfaceGameOver_WinNormal");
                }
                    // PVP
                else if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.PVP)
                {
                    Debug.Log("WIN" + CSGameManager.s_FightingNpcInfo.m_sound);

                    if (!PlayerPrefs.HasKey("WIN"))
                    {
                        PlayerPrefs.SetString("WIN", "1100001");
                    }

                    CSAudioManager.m_AudioManager.PlayRoleSound(PlayerPrefs.GetString("WIN"), "win");
                    CSUIsManager.s_LoadMainUI("InterfaceGameOver_WinPVP");

                }
                    // NPC
                else if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.NPC)
                {
                    Debug.Log("WINnpc");
                    CSUIsManager.s_LoadMainUI("InterfaceGameOver_WinNPC");
                }

                // 菁英
                else if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.EliteBattle)
                {
                    Debug.Log("WIN" + CSGameManager.s_FightingNpcInfo.m_sound);
                   
                    if (!PlayerPrefs.HasKey("WIN"))
                    {
                        PlayerPrefs.SetString("WIN", "1100001");
                    }

                    CSAudioManager.m_AudioManager.PlayRoleSound(PlayerPrefs.GetString("WIN"), "win");
                    CSUIsManager.s_LoadMainUI("InterfaceGameOver_WinElite");

                }
                    //暗殺
                else if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Assassin)
                {
                    Debug.Log("WIN" + CSGameManager.s_FightingNpcInfo.m_sound);
                    
                    if (!PlayerPrefs.HasKey("WIN"))
                    {
                        PlayerPrefs.SetString("WIN", "1100001");
                    }

                    CSAudioManager.m_AudioManager.PlayRoleSound(PlayerPrefs.GetString("WIN"), "win");
                    CSUIsManager.s_LoadMainUI("InterfaceGameOver_WinAssassin");

                }




            }
            else
            {
                //暗殺 戰敗介面
                if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Assassin)
                {
                    Debug.Log("WIN" + CSGameManager.s_FightingNpcInfo.m_sound);

                    if (!PlayerPrefs.HasKey("WIN"))
                    {
                        PlayerPrefs.SetString("WIN", "1100001");
                    }

                    CSAudioManager.m_AudioManager.PlayRoleSound(PlayerPrefs.GetString("WIN"), "win");
                    CSUIsManager.s_LoadMainUI("InterfaceGameOver_LoseAssassin");
                    Debug.Log("WINas");

                }
                else
                {
                    Debug.Log("WINlose");
                    CSUIsManager.s_LoadMainUI("InterfaceGameOver_Lose");
                }

            }

            
        }
    }

    // 播放局間資訊
    public void PlayInterMission(System.Action PlayEndCB)
    {
        // The combo UI is hidden and the round-time sprite made fully transparent before the
        // intermission effect starts; PlayEndCB is passed to that effect.
        HideCombineUI();
        // 隱藏回合滑動提示
        UISprite SP = m_EffectRoundTime.GetComponent<UISprite>();
        Color TmpColor = SP.color;
        SP.color = new Color(TmpColor.r, TmpColor.g, TmpColor.b, 0f);


        m_GameInterMission.PlayEffect(PlayEndCB);
    }

    // 開啟自動戰鬥顯示回合
    public void PlayAutoRoundTime()
    {
        m_GameRoundTime.Show();
    }

    // 關閉自動戰鬥顯示回合
    public void HideAutoRoundTime()
    {
        m_GameRoundTime.Hide();
    }

    // 播放打擊流汗
    public void PlaySweat(ROLE_TYPE role)
    {
        // Half the screen sprite's size is used as the range. Example: width 1000 gives 500, so
        // player sweat lands between -100 and -250 on x.
        float screenWidth = m_Screen.width * 0.5f;
        float screenHeight = m_Screen.height * 0.5f;
        // The number of drops and each chosen prefab are random; the integer Range excludes its
        // upper bound, so ids stay within the array.
        int count = UnityEngine.Random.Range(1, m_EffectSweat.Length);
        for (int i = 0; i < count; i++)
        {
            // 少出現一點
            int id = UnityEngine.Random.Range(0, m_EffectSweat.Length);
            float x;
            float y;
            if (role == ROLE_TYPE.PLAYER)
            {
                x = UnityEngine.Random.Range(-screenWidth * 0.2f, -screenWidth * 0.5f);
                y = UnityEngine.Random.Range(0, screenHeight * 0.6f);
            }
            else
            {
                // Enemy sweat appears at positive x and higher on the screen (30%–70% of half the
                // height) than the player's (0%–60%).
                x = UnityEngine.Random.Range(screenWidth * 0.2f, screenWidth * 0.5f);
                y = UnityEngine.Random.Range(screenHeight * 0.3f, screenHeight * 0.7f);
            }
            float scale = UnityEngine.Random.Range(0.75f, 1.35f);
            m_EffectSweat[id].PlayClone(null, this.gameObject, true, true, new Vector3(x, y, 0), new Vector3(scale, scale, 0));
        }
    }

    public void PlayReplyBlood(ROLE_TYPE type, float addValue)
    {
        CSPlayEffect effectObject = m_EffectReplyBlood[(int)type];
        // GetComponentInChildren skips inactive objects by default, so the effect object is
        // briefly activated for the search and then turned off again.
        effectObject.gameObject.SetActive(true);
        CSPlayEffect matchObject = effectObject.gameObject.GetComponentInChildren<CSPlayEffect>();
        effectObject.gameObject.SetActive(false);
        if (matchObject == null)
            return;

        // The amount is shown as given, for example 25 becomes "+25HP". The clone is then played
        // under the effect's parent.
        m_LabelReplyBlood[(int)type].text = "+" + addValue + "HP";
        GameObject parent = effectObject.transform.parent.gameObject;
        effectObject.PlayClone(null, parent, true, true);
    }

    // 介面時間顯示
    private void RoundTime()
    {
        m_EffectRoundTime.gameObject.SetActive(true);

        // In the boxing-combo tutorial, the end of the round display advances the tutorial and
        // puts the enemy into the DIZZY state.
        if (CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BoxingCombo)
        {
            CSTutorialManager.Instance.Click(float.MaxValue);
            CSTutorialManager.Instance.DoTutorial();
            CSEnemyStateManager.s_instance.ChangeState((int)ROLE_STATE.DIZZY, CSGlobalScript.s_DizzyParameter(DIRECTION_TYPE.CENTER, Int32.MaxValue));
        }
    }

    // 點選暫停
    public void ClickPause()
    {
        // Pausing is refused only while the boxing-combo or battle-button tutorial is running;
        // otherwise time scale goes to 0 and the pause event is raised.
        if ((CSTutorialManager.Instance.IsInTutorial() == false) ||
            (CSTutorialManager.Instance.GetNowTutorialType() != TutorialType.BoxingCombo &&
            CSTutorialManager.Instance.GetNowTutorialType() != TutorialType.BattleButton))
        {
            m_GamePause.SetEnable(true);
            CSSceneManager.s_instance.TimeScaleController(0);

            CSGameManager.s_instance.OnGamePauseEvent(true);
        }
    }

    // 點選自動戰鬥
    public void ClickAutoFight()
    {
        // Only sets the flag; the visible mode switch comes from ModeFight being called with the
        // new value.
        CSGameManager.s_InAutoFight = true;
    }

    // 點選手動戰鬥
    public void ClickHandFight()
    {
        CSGameManager.s_InAutoFight = false;
    }

    #region 暈眩效果

    // 暈眩效果開始
    public void StartBlur(Camera NowCamera, GameObject Target, RenderTexture texture)
    {
        // Activating the filter and setting its camera, target and render texture lets Update
        // start adjusting its Amount.
        m_BlurEnable = true;
        m_EffectBlur.gameObject.SetActive(true);
        m_EffectBlur.SetTarget(NowCamera, Target, texture);
    }

    // 暈眩效果結束
    public void StopBlur()
    {
        m_BlurEnable = false;
        m_EffectBlur.gameObject.SetActive(false);
    }

    // 參數改變
    public void BlurValue(Boolean Increment)
    {

        // Outside a KO the amount grows by 0.0001 per frame up to 0.02, so the blur reaches its
        // cap after about 200 frames from zero.
        if (Increment == false)
        {
            m_EffectBlur.Amount += 1f / 10000f;
            if (m_EffectBlur.Amount > 200f / 10000f)
            {
                m_EffectBlur.Amount = 200f / 10000f;
            }
        }
        else
        {
            // During a KO the amount is set directly: KOTouchValue 40 gives (100 − 40) × 0.0002 =
            // 0.012, so a higher touch value gives less blur.
            m_EffectBlur.Amount = (100f - CSGameManager.s_instance.KOTouchValue) * (2f / 10000f);
        }
    }
    #endregion

    // 遊戲中BUFF UI初始
    public void UIBuffInit()
    {
        for (int i = 0; i < m_Buff.Length; i++)
        {
            m_Buff[i].init();
        }
    }

    // 遊戲倍速調整
    public void ClickTimeSpeed()
    {
        // Cycles 1 → 2 → 3 → 1; the new speed is also stored as s_ChangeTimeSpeed and reapplied
        // through the last time scale.
        CSGameManager.s_TimeSpeed++;
        if (CSGameManager.s_TimeSpeed > 3f)
        {
            CSGameManager.s_TimeSpeed = 1f;
        }
        CSGameManager.s_ChangeTimeSpeed = CSGameManager.s_TimeSpeed;
        ChangeTimeSpeedText();

        CSSceneManager.s_instance.TimeScaleController(CSSceneManager.s_instance.m_LastTimeScale);
    }

    // 遊戲倍速顯示文字圖片切換
    public void ChangeTimeSpeedText()
    {
        // Maps speed to an icon key: 1 gives 10, 2 gives (2 − 0.5) × 10 = 15, and 3 gives (3 − 1)
        // × 10 = 20.
        int mappingValue = (int)((CSGameManager.s_TimeSpeed - (CSGameManager.s_TimeSpeed - 1f) * 0.5f) * 10);
        m_Btn_TimeSpeed.spriteName = CSGlobalScript.s_FightIcon_TimeSpeed(mappingValue);
        // The button's normal sprite is changed as well, so the icon does not revert after the
        // button's hover or press state.
        m_Btn_TimeSpeed.GetComponent<UIButton>().normalSprite = CSGlobalScript.s_FightIcon_TimeSpeed(mappingValue);
    }

    #region 角色破壞Mode

    public void ShowBrokenBG(ROLE_TYPE Type)
    {
        m_ModeBroken.gameObject.SetActive(true);
        m_BrokenBG[(int)ROLE_TYPE.ENEMY].SetActive(Type == ROLE_TYPE.ENEMY);
        m_BrokenBG[(int)ROLE_TYPE.PLAYER].SetActive(Type == ROLE_TYPE.PLAYER);
    }

    // 玩家擊破顯示
    public void ShowCamera_Player()
    {
        // Attaches the broken-model effect to the player and shows the exploder camera for the
        // player side.
        CSCharManager.instance.GetRoleStateManager((int)ROLE_TYPE.PLAYER).AttachAttackEffect((int)ATTACK_TYPE.Break, "FX_BrokeModel", true, false, false);
        CSExploderCamera.s_instance.ShowCamera(ROLE_TYPE.PLAYER);
    }

    // 敵人擊破顯示
    public void ShowCamera_Enemy()
    {
        // Chapter ids that divide evenly by 10 use the boss break effect, for example 30; 31 uses
        // the normal one.
        if ((CSGameManager.s_ChapterData.m_ID % 10) == 0)
        {
            // BOSS
            CSCharManager.instance.GetRoleStateManager((int)ROLE_TYPE.ENEMY).AttachAttackEffect((int)ATTACK_TYPE.BreakBoss, "FX_BrokeModel", false, false, false);
        }
        else
        {
            // 一般
            CSCharManager.instance.GetRoleStateManager((int)ROLE_TYPE.ENEMY).AttachAttackEffect((int)ATTACK_TYPE.Break, "FX_BrokeModel", false, false, false);
        }
        CSExploderCamera.s_instance.ShowCamera(ROLE_TYPE.ENEMY);
    }

    // 隱藏破壞背景
    public void HideBrokenBG()
    {
        // Called from Start, so the exploder camera instance has to exist before this HUD starts.
        CSExploderCamera.s_instance.HideCamera();
        m_ModeBroken.gameObject.SetActive(false);
        m_BrokenBG[(int)ROLE_TYPE.ENEMY].SetActive(false);
        m_BrokenBG[(int)ROLE_TYPE.PLAYER].SetActive(false);
    }
    #endregion

    #region 貓爪連打
    public void BoxingComboTutorialEnd()
    {
        // Registered by InitCombineTutorial; returns the enemy to IDLE after the DIZZY state set
        // in RoundTime.
        CSEnemyStateManager.s_instance.ChangeState((int)ROLE_STATE.IDLE);
    }
    #endregion

    #region 連打界面

    public void ShowCombineUI(bool IsRandomVale = false)
    {
        // Nothing is shown in auto fight or when the combo UI does not exist. During the
        // battle-button tutorial, or outside tutorials while the combo feature is locked, the UI
        // is also hidden.
        if (CSGameManager.s_InAutoFight == true || CSCombinationPunchNew.s_instance == null)
            return;

        if (CSTutorialManager.Instance.IsInTutorial() == true)
        {
            if (CSTutorialManager.Instance.GetNowTutorialType() != TutorialType.BoxingCombo)
            {
                if (CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BattleButton)
                {
                    CSCombinationPunchNew.s_instance.Hide();
                    return;
                }
            }
        }
        else
        {
            if (CSDatabase.instance.GetLockResult(CSDatabase.LockType.BoxingCombo) == true)
            {
                CSCombinationPunchNew.s_instance.Hide();
                return;
            }
        }

        // IsRandomVale re-rolls the combo before showing; the combo's own CheckShow decides
        // whether it appears at all.
        if (CSCombinationPunchNew.s_instance.CheckShow())
        {
            // 怒氣增加後貓爪連打啟動需要再次擲骰子
            if (IsRandomVale == true)
                CSCombinationPunchNew.s_instance.InitRamdom();

            CSCombinationPunchNew.s_instance.Show();
        }
    }

    public void HideCombineUI()
    {
        if (CSCombinationPunchNew.s_instance != null)
        {
            CSCombinationPunchNew.s_instance.Hide();
        }
    }

    #endregion

    #region 介面顯示Mode

    /// <summary>
    /// Last command state applied; ModeFight, ButtonAutoAndHand and the speed button check it
    /// against None.
    /// </summary>
    public COMMAND_STATE m_ModeCommandState = COMMAND_STATE.None;
    public void ModeCommand(COMMAND_STATE state)
    {
        m_ModeCommandState = state;

        m_GameSkill.ModeCommand(0, state);
        m_GameSkill.ModeCommand(1, state);

        for (int i = 0; i < m_ModeCommand.Length; i++)
        {
            // Shows only the mode object whose index equals the state's integer value minus one,
            // and none in auto fight.
            m_ModeCommand[i].gameObject.SetActive(i == (int)(state - 1) && CSGameManager.s_InAutoFight == false);
        }

        if (state == COMMAND_STATE.None)
            s_Skill.ButtonSkillActive(false);
        else
            s_Skill.ButtonSkillActive(true);

        if (state == COMMAND_STATE.Button)
            ButtonPromptActive(CSCommandManager.s_Prompt);

        if (state == COMMAND_STATE.CatPaw)
            CatPawPromptActive(CSCommandManager.s_Prompt);

        // Leaving joystick mode releases any held joystick press through CSCommandManager.
        if (state == COMMAND_STATE.Rocker)
        {
            RockerPromptActive(CSCommandManager.s_Prompt);
        }
        else
        {
            CSCommandManager.RemoveRockerPress();
        }
           

        ButtonAutoAndHand();
        m_Btn_TimeSpeed.gameObject.SetActive(m_ModeCommandState != COMMAND_STATE.None);
        // The speed button shows in any active command state; the auto-fight options are also
        // hidden in PVP chapters.
        m_ModeAutoOption.SetActive(m_ModeCommandState != COMMAND_STATE.None && CSGameManager.s_ChapterData.m_Type != CSDatabase.CSChapterType.PVP);
    }

    public void ModeFight(bool Auto)
    {

        // Index 0 holds the auto-fight UI and index 1 the manual-fight UI.
        m_ModeFight[0].SetActive(Auto);
        m_ModeFight[1].SetActive(!Auto);

        ButtonAutoAndHand();
        ChangeTimeSpeedText();

        // 加速提示
        if (Auto)
        {
            // Starts the animated "in auto fight" dots every 3 seconds; switching to manual
            // cancels them and, if commands were active, reapplies the saved command scheme.
            InvokeRepeating("InAutoFightDot", 0f, 3f);
        }
        else
        {
            CancelInvoke("InAutoFightDot");
            if (m_ModeCommandState != COMMAND_STATE.None)
                ModeCommand(CSCommandManager.s_CommandState);
        }
    }
    public void InAutoFightDot()
    {
        // Produces "", ".", "..", "..." and then starts again from empty.
        if(m_InAutoFightDot.Length >= 3) 
        {
            m_InAutoFightDot = string.Empty;
        }
        else
        {
            m_InAutoFightDot += ".";
        }
        m_TextInAutoFight.text = Localization.Get("InAutoFight") + m_InAutoFightDot;

    }
    public void ButtonMainActive(bool active)
    {
        m_ButtonMain.SetActive(active);

        ButtonAutoAndHand();
    }

    public void ButtonAutoAndHand()
    {
        // Each button offers the other mode: Auto shows during manual fight and Hand during auto
        // fight. Each also needs its mode enabled by s_FightModeDisplay and a command state other
        // than None.
        m_Btn_Auto.SetActive(CSGameManager.s_InAutoFight == false && CSGlobalScript.s_FightModeDisplay(1) && m_ModeCommandState != COMMAND_STATE.None);
        m_Btn_Hand.SetActive(CSGameManager.s_InAutoFight == true &&  CSGlobalScript.s_FightModeDisplay(0) && m_ModeCommandState != COMMAND_STATE.None);
    }

    public void RockerPromptActive(bool active)
    {
        m_RockerPrompt[0].SetActive(active && CSGameManager.s_InAutoFight == false);
        m_RockerPrompt[1].SetActive(active && CSGameManager.s_InAutoFight == false);
    }

    public void ButtonPromptActive(bool active)
    {
        m_ButtonPrompt[0].SetActive(active && CSGameManager.s_InAutoFight == false);
        m_ButtonPrompt[1].SetActive(active && CSGameManager.s_InAutoFight == false);
    }

    public void CatPawPromptActive(bool active)
    {
        m_CatPawPrompt[0].SetActive(active && CSGameManager.s_InAutoFight == false);
        m_CatPawPrompt[1].SetActive(active && CSGameManager.s_InAutoFight == false);
    }
    public void SetRockerPromptEffect(Boolean show, Int32 index)
    {
        // The glow shows only for skill slots below the VIP skill amount; with amount 1, slot 1
        // never glows.
        m_RockerPromptEffect[index].SetActive(show && CSDataCenter.s_instance.m_VIP.m_SkillAmount > index);
    }
    public void SetButtonPromptEffect(Boolean show, Int32 index)
    {
        m_ButtonPromptEffect[index].SetActive(show && CSDataCenter.s_instance.m_VIP.m_SkillAmount > index);
    }

    // 更新成就條件資訊
    public void RefreshConditionProgress()
    {
        // The banner appears only in assassin chapters, while the combo UI is hidden, neither role
        // is using a skill, and the game is in none of the listed KO, intermission, ready or start
        // states.
        Boolean visible = true;                                 // 條件顯示開關
        Boolean isReach = false;                                // 條件是否完成
        Boolean isFailed = false;                               // 條件是否失敗
        Int32 resultType = CSGameManager.s_ChapterData.m_ConditionType;
        String value = CSGameManager.s_instance.GetConditionValue(resultType).ToString();
        String typeString = Localization.Get("ChapterResultType_" + resultType);

        if (CSCombinationPunchNew.s_instance.IsShow())
        {
            visible = false;
        }

        if (CSGameManager.s_ChapterData.m_Type != CSDatabase.CSChapterType.Assassin)
        {
            visible = false;
        }

        if (CSGameManager.s_instance.m_RolePlayer.m_RoleState == ROLE_STATE.SKILL)
        {
            visible = false;
        }

        if (CSGameManager.s_instance.m_RoleEnemy.m_RoleState == ROLE_STATE.SKILL)
        {
            visible = false;
        }

        if (CSGameManager.s_GameState == GAMESTATE.GAME_KOCLIMB)
        {
            visible = false;
        }

        if (CSGameManager.s_GameState == GAMESTATE.GAME_KO)
        {
            visible = false;
        }

        if (CSGameManager.s_GameState == GAMESTATE.GAME_INTERMISSION)
        {
            visible = false;
        }

        if (CSGameManager.s_GameState == GAMESTATE.GAMEREADY)
        {
            visible = false;
        }

        if (CSGameManager.s_GameState == GAMESTATE.GAMESTART)
        {
            visible = false;
        }

        m_ConditionBackground.SetActive(visible);
        // The success, failure and progress widgets are updated even while the background is
        // hidden.
        isReach = CSGameManager.s_instance.CheckReachCondition();
        isFailed = !isReach; // 可以這樣做是因為enum中不包含結束條件
        switch (resultType)
        {
            // For these types neither success nor failure is shown, only the progress text.
            case (int)ChapterResultType.ChapterResultType_GameOver:
            case (int)ChapterResultType.ChapterResultType_HasNotAbsorb:
            case (int)ChapterResultType.ChapterResultType_NoBroken:
                isReach = false;
                isFailed = false;
                break;

            // Limit-type conditions never show success. The text gets the limit prefix and the
            // progress becomes current/limit.
            case (int)ChapterResultType.ChapterResultType_CantHurt:
            case (int)ChapterResultType.ChapterResultType_KOTime:
                isReach = false;
                typeString = Localization.Get("ChapterConditionLimit") + typeString;
                value += "/" + CSGameManager.s_ChapterData.m_ConditionValue.ToString();
                break;

            case (int)ChapterResultType.ChapterResultType_LifeMin:
                isReach = false;
                value += "/" + CSGameManager.s_ChapterData.m_ConditionValue.ToString();
                break;

            // Most conditions can show success but never failure; the progress reads
            // current/target, for example "3/5".
            default:
                isFailed = false;
                value += "/" + CSGameManager.s_ChapterData.m_ConditionValue.ToString();
                break;
        }

        m_ConditionSuccess.gameObject.SetActive(isReach);
        m_Conditionfailure.gameObject.SetActive(isFailed);
        m_ConditionContent.gameObject.SetActive(!isReach && !isFailed);
        // The localized text carries a "##" marker that is replaced by the progress value.
        typeString = typeString.Replace("##", value);
        m_ConditionContent.text = typeString;
    }
    #endregion
}
