/*
 * Runs the victory screen for a normal chapter and exposes the live instance through s_instance.
 * Init totals coins, shows bonus-scaled experience, fills the rank, spawns reward items and sets
 * the experience bar, then starts the bar animation after the role effect's delay. PlayExpBar and
 * PlayExpEnd alternate once per level gained before writing the result into
 * CSDataCenter.m_PKRoleInfo. Leave then queues CheckLevelUp to run after the next scene loads.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class CSInterfaceGameOver_WinNormal : CSInterfaceGameOver_Base
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null whenever no such screen exists.
    /// </summary>
    public static CSInterfaceGameOver_WinNormal s_instance;

    [SerializeField]
    private UILabel m_RoleLv;
    [SerializeField]
    private UILabel m_RoleAddExp;
    [SerializeField]
    private UILabel m_BarExp;
    [SerializeField]
    private UISprite m_RoleIcon;
    [SerializeField]
    private UILabel m_GymExp;
    [SerializeField]
    private UILabel m_Coin;
    public float m_TweenExpBar = 0;
    float m_TargetExpBar = 0;
    public int m_TweenExp = 0;
    int m_TargetExp = 0;
    [SerializeField]
    private UISlider m_ExpSlider;
    [SerializeField]
    private CSEffect_Alpha m_RoleEffect;
    [SerializeField]
    private GameObject m_ItemPrefab;
    [SerializeField]
    private UIScrollView m_ItemScrollView;
    [SerializeField]
    private CSEffect_Alpha m_RewardEffect;
    [SerializeField]
    private GameObject m_ShowIsPass;

    void Awake()
    {
        s_instance = this;
        // HideBox runs as soon as the component wakes, before Init fills anything.
        HideBox();
    }
    private void OnDestroy()
    {
        s_instance = null;
        // The item message is hidden only while the application is not quitting.
        if (!CSGameApplication.isQuitting)
        {
            CSMessageItem.s_instance.OnMessageHide();
        }        
    }
    public override void Init()
    {
        int coin = 0;
        foreach (int per in CSGameManager.s_instance.m_Coin) { coin += per; }
        m_Coin.text = coin.ToString();

        CSDatabase.ChapterInfo chapter = CSDatabase.instance.GetChapterInfoById(CSGameManager.s_ChapterData.m_ID);

        // The player's percentage bonus scales the chapter experience, and the int cast truncates
        // the result. For example, 200 experience with a bonus of 50 gives +300, and 101 gives
        // 151.5, shown as +151. Gym experience uses the same formula with the hall-road values.
        int add_role_exp = (int)(chapter.m_Exp_Player * (1.0f + CSCharManager.instance.m_CSCharControl[(int)ROLE_TYPE.PLAYER].m_RoleInfoAddition.m_AddRoleExp * 0.01f));
        m_RoleAddExp.text = "+" + add_role_exp.ToString();

        int gym_exp = (int)(chapter.m_Exp_Hallroad * (1.0f + CSCharManager.instance.m_CSCharControl[(int)ROLE_TYPE.PLAYER].m_RoleInfoAddition.m_AddPlayerExp * 0.01f));
        m_GymExp.text = "+" + gym_exp.ToString();

        int chapter_start_level = CSDataCenter.m_PKRoleInfo.LV;
        int chapter_start_exp = CSDataCenter.m_PKRoleInfo.Exp;

        m_RoleLv.text = Localization.Get("LvText") + chapter_start_level.ToString();
        m_RoleIcon.spriteName = "head_" + CSDataCenter.m_PKRoleInfo.RoleID;

        int player_nextlevel_exp = CSDatabase.instance.GetRoleExp(chapter_start_level);
        // The starting fraction is the pre-battle experience over this level's threshold, so 30 of
        // 120 starts the bar at 0.25.
        m_TweenExpBar = chapter_start_exp / (float)player_nextlevel_exp;
        m_ExpSlider.value = m_TweenExpBar;
        m_TweenExp = chapter_start_exp;
        m_BarExp.text = chapter_start_exp.ToString() + "/" + player_nextlevel_exp.ToString();

        InitRank();

        for (int i = 0; i < CSGameManager.s_instance.m_Reward.Count; i++)
        {
            CSRespondData.Reward reward = CSGameManager.s_instance.m_Reward[i];
            GameObject reward_item = GameObject.Instantiate(m_ItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            CSItemObject item_obj = reward_item.gameObject.GetComponentInChildren<CSItemObject>();
            item_obj.SetData(reward.id, reward.amount, null, CSMessageItem.s_instance.OverItem, true, false, false);
            item_obj.ShowAddIcon(reward.id);

            reward_item.transform.parent = m_ItemScrollView.transform;
            reward_item.transform.localScale = Vector3.one;
            // Each reward is placed 105 units to the right of the previous one, starting at x = 0.
            reward_item.transform.localPosition = new Vector3(105 * i, 0, 0);
        }

        // When the role is capped at the hall-road level with a full threshold, the label shows
        // LevelMax and the fill animation is skipped. Invoke calls either method by its name
        // string after the role effect's delay.
        if (CSDataCenter.m_PKRoleInfo.LV == CSDataCenter.m_PKHallRoad.LV && CSDataCenter.m_PKRoleInfo.Exp == player_nextlevel_exp)
        {
            m_BarExp.text = Localization.Get("LevelMax");
            Invoke("PlayExpEnd", m_RoleEffect.GetDelayTime());
        }
        else
            Invoke("PlayExpBar", m_RoleEffect.GetDelayTime());
        // The pass marker is shown only if the chapter's m_IsPass flag is set.
        m_ShowIsPass.SetActive(CSGameManager.s_ChapterData.m_IsPass);
    }

    private void PlayExpBar()
    {
        int player_level = CSDataCenter.m_PKRoleInfo.LV;
        int player_nextlevel_exp = CSDatabase.instance.GetRoleExp(player_level);
        // Only the last level fills to the earned fraction. Lower levels fill to 1.0 so that
        // PlayExpEnd can move up a level.
        if (player_level == CSGameManager.s_instance.m_Role_lv)
        {
            m_TargetExp = CSGameManager.s_instance.m_Role_exp;
            m_TargetExpBar = CSGameManager.s_instance.m_Role_exp / (float)player_nextlevel_exp;
        }
        else
        {
            m_ExpSlider.value = m_TweenExp;
            m_BarExp.text = m_TweenExp.ToString() + "/" + player_nextlevel_exp.ToString();
            m_TargetExpBar = 1.0f;
            m_TargetExp = player_nextlevel_exp;
        }

        UpdateExp();
        // HOTween finds the two public fields by these names, so renaming them stops the
        // animation. The duration is the fraction left to fill in seconds, so 0.25 to 1.0 takes
        // 0.75 seconds.
        HOTween.To(this, 1 * (m_TargetExpBar - m_TweenExpBar), new TweenParms()
            .Prop("m_TweenExpBar", m_TargetExpBar)
          .Prop("m_TweenExp", m_TargetExp)
            .Ease(EaseType.Linear)
            .OnUpdate(delegate { UpdateExp(); })
        .OnComplete(() => { PlayExpEnd(); })
        );
    }

    private void UpdateExp()
    {
        m_ExpSlider.value = m_TweenExpBar;
        int player_level = CSDataCenter.m_PKRoleInfo.LV;
        // The threshold is read again on every step, so the divisor follows LV as PlayExpEnd
        // raises it.
        int player_nextlevel_exp = CSDatabase.instance.GetRoleExp(player_level);
        m_BarExp.text = m_TweenExp.ToString() + "/" + player_nextlevel_exp.ToString();
    }

    public void PlayExpEnd()
    {
        // One bar pass runs per level gained. From level 2 to a result of level 3, the bar fills
        // once at level 2, resets to zero, then fills at level 3 to the earned experience.
        if (CSDataCenter.m_PKRoleInfo.LV < CSGameManager.s_instance.m_Role_lv)
        {
            CSDataCenter.m_PKRoleInfo.LV++;
            m_RoleLv.text = Localization.Get("LvText") + CSDataCenter.m_PKRoleInfo.LV.ToString();
            m_TweenExp = 0;
            m_TweenExpBar = 0;
            PlayExpBar();
        }
        else
        {
            // Only here does the shared role info take the post-battle level and experience.
            CSDataCenter.m_PKRoleInfo.LV = CSGameManager.s_instance.m_Role_lv;
            CSDataCenter.m_PKRoleInfo.Exp = CSGameManager.s_instance.m_Role_exp;

            int player_nextlevel_exp = CSDatabase.instance.GetRoleExp(CSDataCenter.m_PKRoleInfo.LV);
            if (CSDataCenter.m_PKRoleInfo.LV == CSDataCenter.m_PKHallRoad.LV && CSDataCenter.m_PKRoleInfo.Exp == player_nextlevel_exp)
                m_BarExp.text = Localization.Get("LevelMax");
            PlayReward();
        }
    }

    private void PlayReward()
    {
        // PlayEnd is invoked by name after the reward effect's spend time.
        Invoke("PlayEnd", m_RewardEffect.GetSpendTime());
    }

    public override void Leave(bool FrontUI, string targetUIName = "")
    {
        // The callback is set before leaving, and the game manager runs it once the next scene has
        // loaded.
        CSGameManager.s_instance.m_LoadSceneFinishCB = CheckLevelUp;
        base.Leave(true);
    }
    public void CheckLevelUp()
    {
        // The level-up message shows only if the hall-road level rose. ClickUnLockOK continues
        // from its confirm action or runs at once.
        if (CSGameManager.s_PKHallRoadLevelAfter > CSGameManager.s_PKHallRoadLevelBefore)
        {
            CSMessageLevelUp.s_instance.OnMessageDisplay(CSGameManager.s_PKHallRoadApBefore,CSGameManager.s_PKHallRoadLevelBefore, CSGameManager.s_PKHallRoadLevelAfter, ClickUnLockOK);
        }
        else
        {
            ClickUnLockOK();
        }
    }
    private void ClickUnLockOK()
    {
        // The chapter story is skipped on the battle AI unlock chapter or when story display is
        // off. Both paths reach ShowStoryEnd.
        if (CSGameManager.s_ChapterData.m_ID != CSDatabase.instance.GetUnLockData(CSDatabase.LockType.BattleAI.ToString()).m_Value && CSDataManager.s_instance.GetShowStory())
        {           
           CSInterfaceStory.Show(CSGameManager.s_ChapterData.m_ID, 1, ShowStoryEnd);
        }
        else
        {
            ShowStoryEnd();
        }
    }
    private void ShowStoryEnd()
    {
        if (!CSTutorialManager.Instance.CheckIsFinish((int)TutorialType.KnowBlueprint))
        {

            CSDatabase.CSTutorialAndLock know_BP = CSDatabase.instance.GetUnLockData(CSDatabase.LockType.KnowBlueprint.ToString());
            // The tutorial needs an unfinished KnowBlueprint tutorial, this chapter matching its
            // unlock value and an owned Bikini blueprint.
            if (know_BP!=null&&know_BP.m_Value == CSGameManager.s_ChapterData.m_ID)
            {
                System.Collections.Generic.List<CSDatabase.InventoryType> bp_list = CSDatabase.instance.FindOwnBlueprint(false);
                foreach (CSDatabase.InventoryType per in bp_list)
                {
                    if (per == CSDatabase.InventoryType.Bikini)
                        CSTutorialManager.Instance.ShowTutorial(TutorialType.KnowBlueprint, null, true);
                }
            }
        }

        ArrayList unlock_list = new ArrayList();
        // Unlocks are looked up only on the first pass of the chapter.
        if(CSGameManager.s_IsFirstParstLevel)
        {
            CSDatabase.instance.GetUnLockChapterData(CSGameManager.s_ChapterData.m_ID, unlock_list);
        }
        if (unlock_list.Count > 0)
        {
            foreach (string per in unlock_list)
            {
                if (per == CSDatabase.LockType.KnowElite.ToString())
                {
                    CSPromptManager.s_Prompt_FightElite = true;
                }

                // The wait list runs after each unlock message closes, or directly below when
                // there are none.
                CSMessageUnlock.s_instance.CheckUnlcokShowMessage(per, false, () => { CSTutorialUnlock.s_DoWaitList(); });
            }
        }
        else
        {
            CSTutorialUnlock.s_DoWaitList();
        }

        // NPC creation happens only on replays of Noraml chapters.
        if (!CSGameManager.s_IsFirstParstLevel && CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Noraml)
        {
            CSDataCenter.s_instance.CreateNPC(CSGameManager.s_ChapterData);
        }
    }
}
