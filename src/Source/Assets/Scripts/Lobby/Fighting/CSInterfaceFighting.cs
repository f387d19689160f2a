/*
 * Drives the pre-fight screen for whichever chapter is stored in CSGameManager.s_ChapterData.
 * Start fills the title, condition text, enemy weakness icons and the role and skill widgets. It
 * then loads an arena background, and only when that load finishes does it run any pending
 * tutorial and reveal the fight buttons. A fight click either sends a start request for the
 * chapter type and waits for the matching server reply, which OnEnable subscribed to, or starts at
 * once. StartBattle then charges AP for some types and loads the Game scene after a short delay.
 * In elite battles the player can cycle roles, and OnDestroy pushes the final choice to the data
 * center.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class CSInterfaceFighting : MonoBehaviour {
    /// <summary>
    /// Awake overwrites this static on every instance, and nothing here clears it on destroy, so it
    /// keeps pointing at the last screen that woke.
    /// </summary>
    public static CSInterfaceFighting s_instance;

    [SerializeField]
    private MeshRenderer m_Background;
    [SerializeField]
    private UIButton m_BtnReturn;
    [SerializeField]
    private UIButton m_BtnReviseEquip;
    [SerializeField]
    private UIButton m_BtnFightAutomatic;
    [SerializeField]
    private UIButton m_BtnFightManual;
    [SerializeField]
    private UILabel m_TextFightManual;
    [SerializeField]
    private CSContinuousTexture m_IconLogo;
    [SerializeField]
    private CSInterfaceAutoMode m_GroupAutoOption;
    [SerializeField]
    private UILabel m_TxtChapterName;
    [SerializeField]
    private GameObject m_GroupCondition;
    [SerializeField]
    private UILabel m_ConditionContent;
    [SerializeField]
    private GameObject m_GroupPropInfo_Player;
    [SerializeField]
    private GameObject m_GroupPropInfo_Enemy;
    /// <summary>
    /// SetAttribute fills these slots in order, one per shown weakness, and hides the rest. The
    /// array must have at least as many slots as there are weaknesses to show.
    /// </summary>
    [SerializeField]
    private CSWeakPromptIcon[] m_WeakPromptIconItem;
    [SerializeField]
    private CSAbilityValue m_AbilityValueP;
    [SerializeField]
    private CSAbilityValue m_AbilityValueE;
    [SerializeField]
    private UILabel m_MessageContent;
    [SerializeField]
    private UILabel m_MessageTitle;
    /// <summary>
    /// Only ClickShowLogistics fills these slots, one per non-empty logistics id and in that order.
    /// CloseInfoMessageIcon hides every slot before each info toggle.
    /// </summary>
    [SerializeField]
    private UISprite[] m_MessageIcon;
    /// <summary>
    /// Start tints this and m_BtnLogistics white only when there is something to list. Otherwise
    /// they keep the colour set on the object.
    /// </summary>
    [SerializeField]
    private UISprite m_BtnSuit;
    [SerializeField]
    private UISprite m_BtnLogistics;
    [SerializeField]
    private UILabel m_PromptIconMessage;
    [SerializeField]
    private CSRoleTalk m_RoleTalk;
    [SerializeField]
    private GameObject m_GroupSeletRole;
    /// <summary>
    /// Shown only for EliteBattle chapters; Start hides it first and only the EliteBattle case
    /// turns it back on.
    /// </summary>
    [SerializeField]
    private GameObject m_GroupFrome;
    [SerializeField]
    private UILabel m_FromeServer;
    [SerializeField]
    private UILabel m_FromeGymLv;

    /// <summary>
    /// UdateSkillIcon turns these skill buttons on only in elite battles, and only for skills that
    /// resolve to a SkillInfo.
    /// </summary>
    [SerializeField]
    private GameObject m_BtnSkill_1;
    [SerializeField]
    private UISprite m_SkillIcon_1;
    [SerializeField]
    private GameObject m_BtnSkill_2;
    [SerializeField]
    private UISprite m_SkillIcon_2;
    [SerializeField]
    private GameObject m_BtnPassiveSkill;
    [SerializeField]
    private UISprite m_PassiveSkillIcon;

    [SerializeField]
    private GameObject m_TutorialEffect;

    [SerializeField]
    private UIAtlas m_AtlasRole;
    [SerializeField]
    private UIAtlas m_AtlasSkill;

    public UIAtlas AtlasRole { get { return m_AtlasRole; } }
    public UIAtlas AtlasSkill { get { return m_AtlasSkill; } }

    private CSCharManager m_CharManager = null;
    /// <summary>
    /// Replaced in Start by GetSuitSkillOfCurrent, which may leave it null, so ClickShowEquip
    /// checks for null before enumerating its entries.
    /// </summary>
    private CSDatabase.SuitSkill m_SuitSkill = new CSDatabase.SuitSkill();
    private CSDatabase.SkillInfo m_PassiveSkill = null;

    /// <summary>
    /// The role id seen at Awake. OnDestroy compares the current role against it to decide whether
    /// to send a role change.
    /// </summary>
    private string m_InitSelectRole = null;
    /// <summary>
    /// Index into m_OwnRoleList. It stays -1 until InitRole finds the active role, and ClickLeft
    /// and ClickRight wrap it within the list.
    /// </summary>
    private int m_CurrentRoleIndex = -1;
    /// <summary>
    /// Filled only by InitRole, and only for elite battles where the player owns more than one
    /// role.
    /// </summary>
    private List<PacketRoleInfo> m_OwnRoleList = new List<PacketRoleInfo>();
    /// <summary>
    /// Set by BeginGameScene so the Game scene is requested only once, even if StartBattle runs
    /// more than once before the load begins.
    /// </summary>
    private bool m_IsInLoadingBattleScene = false;

    void Awake() {
        s_instance = this;
        // Reads RoleID without a null check on m_PKRoleInfo, unlike OnDestroy, so the role info
        // must exist when this screen wakes.
        m_InitSelectRole = CSDataCenter.m_PKRoleInfo.RoleID;
    }

    void OnDestroy() {
        // When the application is quitting, the role sync and the skill-info hide below are
        // skipped entirely.
        if (CSGameApplication.isQuitting) {
            return;
        }

        if (CSDataCenter.m_PKRoleInfo != null) {
            string currentRole = CSDataCenter.m_PKRoleInfo.RoleID;
            // Only a role that differs from the one at Awake triggers ChangeRole, so leaving
            // without using the elite role selector sends nothing.
            if (currentRole != m_InitSelectRole) {
                CSDataCenter.s_instance.ChangeRole(currentRole, null);
            }
        }
        HideSkillInfo();
    }

    void OnEnable() {
        // Unsubscribing in OnDisable with new delegate objects still works, because C# delegate
        // equality compares the target and method rather than the instance.
        PlayChapterS2C.onRespond += new System.Action<int, bool>(OnPlayChapterRespond);
        playAssassinS2C.onRespond += new System.Action<int>(OnPlayAssassinRespond);
        StartPvPBattleS2C.onRespond += new System.Action<int, CSRespondData.PvpBattleStart>(OnPlayPvpChapterRespond);
    }

    void OnDisable() {
        PlayChapterS2C.onRespond -= new System.Action<int, bool>(OnPlayChapterRespond);
        playAssassinS2C.onRespond -= new System.Action<int>(OnPlayAssassinRespond);
        StartPvPBattleS2C.onRespond -= new System.Action<int, CSRespondData.PvpBattleStart>(OnPlayPvpChapterRespond);
    }

    // Use this for initialization
    void Start() {
        CSAudioManager.m_AudioManager.ChangeMusic(7, true);

        m_CharManager = CSCharManager.instance;
        m_CharManager.SetRoleLightActive(ROLE_LIGHT.FIGHT);

        m_GroupFrome.SetActive(false);
        m_GroupCondition.gameObject.SetActive(false);

        // InitRole runs before the chapter switch and calls UpdateRoleInfo, so the fight button
        // state and skill icons are set before the title texts.
        InitRole();

        HideSkillInfo();

        CSDatabase.CSChapterType CurChater = CSGameManager.s_ChapterData.m_Type;
        switch (CurChater) {
            case CSDatabase.CSChapterType.Noraml: {
                    // Builds "chapter-section name", e.g. chapter 3, section 2 and name "Gym" give
                    // "3-2 Gym".
                    m_TxtChapterName.text = CSGameManager.s_ChapterData.m_Chapter.ToString() + "-" + CSGameManager.s_ChapterData.m_Section.ToString() + " " + CSGameManager.s_ChapterData.m_Name;
                    m_TextFightManual.text = Localization.Get("Fight");
                    CSInterfaceMapGeneral.SetArrow(CSGameManager.s_ChapterData.m_ID);
                    break;
                }
            case CSDatabase.CSChapterType.PVP: {
                    m_TxtChapterName.text = Localization.Get("Angel Tournament");
                    m_TextFightManual.text = Localization.Get("Fight");
                    break;
                }
            case CSDatabase.CSChapterType.EliteBattle: {
                    m_TxtChapterName.text = Localization.Get("Elite Championship");
                    m_TextFightManual.text = Localization.Get("Fight");
                    m_AbilityValueP.ShowHP();
                    m_AbilityValueE.ShowHP();

                    m_GroupFrome.SetActive(true);
                    m_FromeServer.text = string.Empty;
                    // Shows the player level as the localized LvText, a colon and the level, e.g.
                    // level 12 gives "<LvText>:12". The server label is left empty.
                    m_FromeGymLv.text = Localization.Get("LvText") + ":" + CSGameManager.s_ChapterData.m_ElitePlayerInfo.m_PlayerLv;
                    break;
                }
            case CSDatabase.CSChapterType.NPC: {
                    m_TxtChapterName.text = CSGameManager.s_ChapterData.m_Name;
                    m_TextFightManual.text = Localization.Get("Fight");
                    break;
                }
            case CSDatabase.CSChapterType.Assassin: {
                    m_TxtChapterName.text = CSGameManager.s_ChapterData.m_Name;
                    m_TextFightManual.text = Localization.Get("ChapterConditionFight");

                    // The condition text comes from a key built from the condition type, and every
                    // "##" in it is then replaced by the condition value. For example, type 2 with
                    // value 5 reads key "ChapterConditionType_2" and writes "5" in place of "##".
                    m_ConditionContent.text = Localization.Get("ChapterConditionType_" + CSGameManager.s_ChapterData.m_ConditionType.ToString());
                    m_ConditionContent.text = m_ConditionContent.text.Replace("##", CSGameManager.s_ChapterData.m_ConditionValue.ToString());
                    // When the label is wider than 245, each "[D14738]" colour tag gets a line
                    // break and an indent put in front of it. The extra width is pushed onto a new
                    // line.
                    if(m_ConditionContent.width > 245){
                        m_ConditionContent.text = m_ConditionContent.text.Replace("[D14738]", "\n    [D14738]");
                    }

                    m_GroupCondition.gameObject.SetActive(true);
                    // Assassin chapters hide the logo and the enemy ability panel and show the
                    // condition group instead.
                    m_IconLogo.gameObject.SetActive(false);
                    m_AbilityValueE.gameObject.SetActive(false);
                    break;
                }
            default: {
                m_TxtChapterName.text = CSGameManager.s_ChapterData.m_Name;
                m_TextFightManual.text = Localization.Get("Fight");
                break;
            }
        }

        SetAttribute();

        m_CharManager.SetInitTransform(true);

        // A single non-empty logistics id is enough to tint the logistics button, so the loop
        // stops at the first one.
        foreach(string id in CSDataCenter.m_PKRoleInfo.Logistics){
            if(!string.IsNullOrEmpty(id)){
                m_BtnLogistics.color = Color.white;
                break;
            }
        }

        m_SuitSkill = CSDatabase.instance.GetSuitSkillOfCurrent();
        if (m_SuitSkill != null) {
            m_BtnSuit.color = Color.white;
        }

        m_PassiveSkill = CSDatabase.instance.GetSkillInfoById(CSDataCenter.m_PKRoleInfo.PassiveSkill);
        // The suit button is tinted when either a suit skill or a passive skill exists, because
        // ClickShowEquip lists both.
        if (m_BtnSuit.color != Color.white && m_PassiveSkill != null) {
            m_BtnSuit.color = Color.white;
        }
        

        // Runs last; everything after the background load continues in LoadingFinishBG.
        ShowBG();
    }

    private void SetAttribute() {
        // Both info panels start hidden; the show-info toggles rely on this, since each one flips
        // activeSelf.
        m_GroupPropInfo_Player.SetActive(false);
        m_GroupPropInfo_Enemy.SetActive(false);

        int index = 0;

        // A defense is flagged only at or below the weak threshold or at or above the positive
        // threshold. Values strictly between the two get no icon.
        if (CSGameManager.s_FightingNpcInfo.m_jabDefense <= CSGlobalScript.s_NormalAndWeakAttributeValue || CSGameManager.s_FightingNpcInfo.m_jabDefense >= CSGlobalScript.s_PositiveAndNormalAttributeValue) {
            m_WeakPromptIconItem[index].gameObject.SetActive(true);
            m_WeakPromptIconItem[index].ShowProp(CSDatabase.PropertyCode.Defense_Jab, CSGameManager.s_FightingNpcInfo.m_jabDefense);
            index++;
        }

        if (CSGameManager.s_FightingNpcInfo.m_hookDefense <= CSGlobalScript.s_NormalAndWeakAttributeValue || CSGameManager.s_FightingNpcInfo.m_hookDefense >= CSGlobalScript.s_PositiveAndNormalAttributeValue) {
            m_WeakPromptIconItem[index].gameObject.SetActive(true);
            m_WeakPromptIconItem[index].ShowProp(CSDatabase.PropertyCode.Defense_Hook, CSGameManager.s_FightingNpcInfo.m_hookDefense);
            index++;
        }

        if (CSGameManager.s_FightingNpcInfo.m_uppercutDefense <= CSGlobalScript.s_NormalAndWeakAttributeValue || CSGameManager.s_FightingNpcInfo.m_uppercutDefense >= CSGlobalScript.s_PositiveAndNormalAttributeValue) {
            m_WeakPromptIconItem[index].gameObject.SetActive(true);
            m_WeakPromptIconItem[index].ShowProp(CSDatabase.PropertyCode.Defense_Upper, CSGameManager.s_FightingNpcInfo.m_uppercutDefense);
            index++;
        }

        // Equipment, role and skill weaknesses each take the next free slot after the defense
        // icons. For example, weak jab, normal hook and strong uppercut use slots 0 and 1, and one
        // weak equip then takes slot 2.
        for (int i = 0; i < CSGameManager.s_FightingNpcInfo.m_weaknessEquip.Count; i++) {
            CSDatabase.InventoryInfo inventoryinfo = CSDatabase.instance.GetInventoryInfoById(CSGameManager.s_FightingNpcInfo.m_weaknessEquip[i]);

            m_WeakPromptIconItem[index].gameObject.SetActive(true);
            m_WeakPromptIconItem[index].ShowEquip(inventoryinfo.m_icon, inventoryinfo.m_name);
            index++;
        }

        for (int i = 0; i < CSGameManager.s_FightingNpcInfo.m_weaknessRole.Count; i++) {
            CSDatabase.RoleInfo roleinfo = CSDatabase.instance.GetRoleInfoById(CSGameManager.s_FightingNpcInfo.m_weaknessRole[i]);

            m_WeakPromptIconItem[index].gameObject.SetActive(true);
            // Role icons use the sprite name "head_" followed by the role id.
            m_WeakPromptIconItem[index].ShowRole("head_" + roleinfo.m_id, roleinfo.m_name);
            index++;
        }

        for (int i = 0; i < CSGameManager.s_FightingNpcInfo.m_weaknessSkill.Count; i++) {
            CSDatabase.SkillInfo skillnirvana = CSDatabase.instance.GetSkillInfoById(CSGameManager.s_FightingNpcInfo.m_weaknessSkill[i]);

            m_WeakPromptIconItem[index].gameObject.SetActive(true);
            m_WeakPromptIconItem[index].ShowSkill(skillnirvana.m_icon, skillnirvana.m_name);
            index++;
        }

        // Every slot left over after the last weakness is hidden, so icons from earlier data never
        // stay visible.
        for (; index < m_WeakPromptIconItem.Length; index++) {
            m_WeakPromptIconItem[index].gameObject.SetActive(false);
        }
    }

    void ShowBG() {
        // Any chapter type not matched below keeps the plain name with no number and writes no
        // "Arena" preference.
        string texturename = "BoxingArena";

        if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Noraml || CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.NPC) {

            int index = 1;
            // For Normal and NPC chapters the arena number comes from the single character right
            // after the length of "outer_floor_d", plus one. For example, "outer_floor_d3" gives
            // 3, then 4, so "BoxingArena4". A name no longer than that prefix keeps 1. A non-digit
            // makes TryParse write 0 with no increment, giving "BoxingArena0".
            if (CSGameManager.s_ChapterData.m_FloorTextureOut.Length > "outer_floor_d".Length) {
                if (int.TryParse(CSGameManager.s_ChapterData.m_FloorTextureOut.Substring("outer_floor_d".Length, 1), out index)) {
                    index++;
                }
            }

            texturename += index.ToString();
        }
        else if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Special) {
            texturename = "BoxingArena9";
            // The fixed-arena types also store their arena number under the "Arena" key in
            // PlayerPrefs. The Normal and NPC branch does not write it.
            PlayerPrefs.SetInt("Arena", 9);
        }
        else if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.OutSide) {
            if (CSGameManager.s_ChapterData.m_Chapter == 2) {
                texturename = "BoxingArena8";
                PlayerPrefs.SetInt("Arena", 8);
            }
            else {
                texturename = "BoxingArena7";
                PlayerPrefs.SetInt("Arena", 7);
            }
        }
        else if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.PVP) {
            texturename = "BoxingArena7";
            PlayerPrefs.SetInt("Arena", 7);
        }
        else if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.EliteBattle) {
            texturename = "BoxingArena7";
            PlayerPrefs.SetInt("Arena", 7);
        }
        else if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Dream) {
            texturename = "BoxingArena9";
            PlayerPrefs.SetInt("Arena", 9);
        }
        else if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Assassin) {
            texturename = "BoxingArena10";
            PlayerPrefs.SetInt("Arena", 10);
        }

        // The background loads asynchronously into m_Background's material, and LoadingFinishBG
        // runs when it is done.
        CSLoadingTexture.LoadAndInstanceByAsync(texturename, CSResourceManager.GetFullPath("Texture/BG"), true, LoadingFinishBG, m_Background.material);
    }

    void LoadingFinishBG(Texture2D GO) {
        // Runs at most one tutorial: BattleFree1 once ChapterSelect is done, or BattleAI once
        // BattleFree1 is done. The tutorial then calls LoadingFinishTutorial through the stage
        // callback. With neither pending, the screen continues at once.
        if (CSTutorialManager.Instance.CheckIsFinish((int)TutorialType.ChapterSelect) && !CSTutorialManager.Instance.CheckIsFinish((int)TutorialType.BattleFree1)) {
            CSTutorialManager.Instance.SetLoadingStageCallBack(LoadingFinishTutorial);
            CSTutorialManager.Instance.ShowTutorial(TutorialType.BattleFree1);
        }
        else if (CSTutorialManager.Instance.CheckIsFinish((int)TutorialType.BattleFree1) && !CSTutorialManager.Instance.CheckIsFinish((int)TutorialType.BattleAI)) {
            CSTutorialManager.Instance.SetLoadingStageCallBack(LoadingFinishTutorial);
            CSTutorialManager.Instance.ShowTutorial(TutorialType.BattleAI);
        }
        else {
            LoadingFinishTutorial();
        }
    }

    void LoadingFinishTutorial() {
        CSInterfaceBasicInfo.s_instance.OnBasicDisplay(BASICINFO.NULL);
        CSPromptManager.s_CheckTargetType(m_BtnFightManual.transform, CSPromptManager.TargetType.Fight_General, null);

        // During the BattleButton tutorial of a Dream chapter, the return and revise-equipment
        // buttons are removed and only the fight buttons remain.
        if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Dream && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BattleButton) {
            m_BtnReviseEquip.gameObject.SetActive(false);
            m_BtnReturn.gameObject.SetActive(false);
        }

        // The manual and auto buttons are shown according to fight-mode display settings 0 and 1
        // respectively.
        m_BtnFightManual.gameObject.SetActive(CSGlobalScript.s_FightModeDisplay(0));
        m_BtnFightAutomatic.gameObject.SetActive(CSGlobalScript.s_FightModeDisplay(1));

        m_GroupAutoOption.Show();
        // The battle-loading cover stays up for one more second before HideBattleLoading removes
        // it.
        Invoke("HideBattleLoading", 1.0f);
    }

    void HideBattleLoading() {
        CSTutorialManager.Instance.DoTutorial();
        CSTutorialManager.Instance.SetVisible(true);
        if (CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BattleButton) {
            CSTutorialManager.Instance.SetMaskAlpha(0);
        }
        CSInterfaceBattleLoading.s_instance.SetVisible(false);
        // The talk shown is chosen by the chapter ID minus its mode.
        m_RoleTalk.ShowTalk(CSGameManager.s_ChapterData.m_ID - CSGameManager.s_ChapterData.m_Mode);
    }

    public void ClickFightAuto() {
        // Auto fight starts only when both s_FightFist and s_FightMode are non-zero. Otherwise the
        // click does nothing, with no message.
        if (CSDataCenter.s_FightFist != 0 && CSDataCenter.s_FightMode != 0) {
            CSGameManager.s_InAutoFight = true;
            EnterFight();
        }
    }

    public void ClickFightManual() {
        CSGameManager.s_InAutoFight = false;
        EnterFight();
    }

    void EnterFight() {
        // The wait indicator shown here is hidden again by each response handler, or directly in
        // the EliteBattle and Dream branches.
        CSMessageWaitServer.s_instance.SetVisible(true);

        // When the network connection is up, json stays null for PvP, Special, OutSide, Normal and
        // Assassin, and only the chapter or opponent id is passed. Offline, a local reply table is
        // built and passed instead.
        Hashtable json=null;
        if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.PVP) {
            if (!CSNetworkManager.s_NowNetwork.m_Connection) {
                json = new Hashtable();
                json.Add("res", "0");
                // Offline PvP reply: for example, max 5 with m_PVP_Times 2 sends pvp_times 4.
                // OnPlayPvpChapterRespond then sets m_PVP_Times to 5 - 4 = 1. pvp_flag is the
                // current time multiplied by 1000.
                json.Add("pvp_times", CSDataCenter.s_PVP_TimesMax - (CSDataCenter.s_instance.m_PVP_Times - 1));
                json.Add("pvp_flag", CSDataCenter.s_instance.GetNowTime() * 1000);
            }

            StartPvPBattleC2S.Send(CSGameManager.s_PVP_Opponent.m_Index, json);
        } else if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.NPC) {

            // NPC chapters always send a local reply table, whatever the connection state.
            json = new Hashtable();
            json.Add("res", "0");

            PlayChapterC2S.Send(CSGameManager.s_ChapterData.m_ID.ToString(), json);
        }
        else if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Special || CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.OutSide) {
            if (!CSNetworkManager.s_NowNetwork.m_Connection) {
                json = new Hashtable();
                json.Add("res", "0");
            }
            
            PlayChapterC2S.Send(CSGameManager.s_ChapterData.m_ID.ToString(), json);
        }
        else if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Noraml) {
            if (!CSNetworkManager.s_NowNetwork.m_Connection) {
                json = new Hashtable();
                json.Add("res", "0");

                bool isPass = false;
                // Offline Normal chapters report isPass when m_PosType is 1 and the last decimal
                // digit of the ID is below 3. For example, ID 1052 gives true and ID 1057 gives
                // false.
                if (CSGameManager.s_ChapterData.m_PosType == 1 && CSGameManager.s_ChapterData.m_ID % 10 < 3) {
                    isPass = true;
                }
                json.Add("isPass", isPass);
            }
            PlayChapterC2S.Send(CSGameManager.s_ChapterData.m_ID.ToString(), json);
        }
        else if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.EliteBattle) {
            // EliteBattle and Dream send no request, so the wait and loading overlays are cleared
            // here before StartBattle.
            CSMessageWaitServer.s_instance.SetVisible(false);
            CSUIsManager.s_ShowLoading(false);
            StartBattle();
        }
        else if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Dream) {
            CSMessageWaitServer.s_instance.SetVisible(false);
            CSUIsManager.s_ShowLoading(false);
            CSTutorialManager.Instance.Click();
            StartBattle();
        }
        else if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Assassin) {
            if (!CSNetworkManager.s_NowNetwork.m_Connection) {
                json = new Hashtable();
                json.Add("rs", "0");
            }

            // Assassin fights are keyed by the data center's current assassin chapter, not by
            // s_ChapterData.m_ID. The local reply uses the key "rs".
            playAssassinC2S.Send(CSDataCenter.s_instance.m_NowAsnChapter.ToString(), json);
        }
    }

    void OnPlayPvpChapterRespond(int error, CSRespondData.PvpBattleStart result) {
        CSMessageWaitServer.s_instance.SetVisible(false);
        CSUIsManager.s_ShowLoading(false);

        if (error != (int)CSNetworkReturnCode.SUCCESS) {
            // Failures show a localized message built from the error code for 3 seconds, and the
            // player stays on this screen.
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("StartPvPBattle_" + error.ToString()), 3.0f);
        }
        else {
            // Stores the server's remaining-times figure as max minus pvp_times, together with the
            // pvp_flag time, before starting.
            CSDataCenter.s_instance.m_PVP_Times = CSDataCenter.s_PVP_TimesMax - result.pvp_times;
            CSDataCenter.s_instance.m_PVP_Time = result.pvp_flag;

            StartBattle();
        }
    }

    /// <summary>
    /// Handles replies for NPC, Special, OutSide and Normal chapters, which all send through
    /// PlayChapterC2S.
    /// </summary>
    void OnPlayChapterRespond(int error, bool isPass) {
        CSMessageWaitServer.s_instance.SetVisible(false);
        CSUIsManager.s_ShowLoading(false);

        switch (error) {
            case (int)CSNetworkReturnCode.SUCCESS : {
                 CSTutorialManager.Instance.Click();
                 // The pass flag from the reply is written to the chapter data before the battle
                 // scene loads.
                 CSGameManager.s_ChapterData.m_IsPass = isPass;
                 StartBattle();
                break;
            }
            // For code 1023, OutSide and Special chapters show the message and then leave for
            // their own interface with the lobby behind it. Other types only show the message.
            case 1023: {
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("PlayChapter_" + error.ToString()), 3.0f);

                if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.OutSide) {
                    CSInterfaceBattleLoading.s_instance.SetVisible(true);
                    CSUIsManager.s_LoadMainUI("InterfaceOutSideGame", "InterfaceLobby");
                }
                else if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Special) {
                    CSInterfaceBattleLoading.s_instance.SetVisible(true);
                    CSUIsManager.s_LoadMainUI("InterfaceSpecial", "InterfaceLobby");
                }
                break;
            }
            default: {
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("PlayChapter_" + error.ToString()), 3.0f);
                break;
            }
        }
    }

    void OnPlayAssassinRespond(int error) {
        CSMessageWaitServer.s_instance.SetVisible(false);
        CSUIsManager.s_ShowLoading(false);

        if (error == (int)CSNetworkReturnCode.SUCCESS) {
            CSTutorialManager.Instance.Click();
            StartBattle();
        }
        else {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("playAssassin_" + error.ToString()), 3.0f);
        }
    }

    public void StartBattle() {
        // AP is charged by the chapter's m_AP_Fail only for Normal, OutSide, Special and Assassin.
        // It is deducted here, before the fight takes place. PvP, EliteBattle, Dream and NPC
        // fights cost no AP at this point.
        if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Noraml ||
            CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.OutSide ||
            CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Special ||
            CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Assassin) {
            CSDataCenter.m_PKHallRoad.AP -= CSGameManager.s_ChapterData.m_AP_Fail;
        }

        CSUIsManager.s_ShowLoading(true);
        // The loading overlay is shown first, and the scene switch follows half a second later
        // through BeginGameScene.
        Invoke("BeginGameScene", 0.5f);
    }

    void BeginGameScene() {
        if (!m_IsInLoadingBattleScene) {
            m_IsInLoadingBattleScene = true;
            // Both characters get the NORMAL animator controller, enemy first and then player,
            // before the Game scene is loaded.
            CSCharManager.instance.ChangePlayerAnimatorController((int)ROLE_ANIM_CONTROLLER_TYPE.NORMAL, ROLE_TYPE.ENEMY);
            CSCharManager.instance.ChangePlayerAnimatorController((int)ROLE_ANIM_CONTROLLER_TYPE.NORMAL, ROLE_TYPE.PLAYER);
            CSUIsManager.s_LoadScene("Game", null);
        }
    }

    public void ClickSetting() {
        // Covers this screen with the battle-loading overlay and switches music, then opens the
        // boxing hall panel with this interface's name passed as the argument.
        CSInterfaceBattleLoading.s_instance.SetVisible(true);
        CSAudioManager.m_AudioManager.ChangeMusic(5, true);
        CSUIBoxingHallPanel.OpenPanel("InterfaceFighting");
    }

    public void ShowInfoPlayer() {
        // Toggles the player panel with a scale tween. Opening sets Y scale to 0 at once, the
        // zero-length tween's callback flips the panel active, and it then grows to full size over
        // 0.25 seconds. Closing snaps to full size, shrinks over 0.15 seconds, and flips the panel
        // inactive in the completion callback.
        if (!m_GroupPropInfo_Player.activeSelf) {
            CSCommonFunctionScript.LocalScaleTo(m_GroupPropInfo_Player.transform, new Vector3(1, 0, 1), 0, EaseType.EaseInSine, SetActionPlayer);
            CSCommonFunctionScript.LocalScaleTo(m_GroupPropInfo_Player.transform, new Vector3(1, 1, 1), 0.25f, EaseType.EaseInSine, delegate() {
                // In the BattleFree1 tutorial, the tutorial step advances only after the panel's
                // animation finishes, in both directions.
                if (CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BattleFree1) {
                    CSTutorialManager.Instance.DoTutorial();
                }
            });

        }
        else {
            CSCommonFunctionScript.LocalScaleTo(m_GroupPropInfo_Player.transform, new Vector3(1, 1, 1), 0, EaseType.EaseInSine);
            CSCommonFunctionScript.LocalScaleTo(m_GroupPropInfo_Player.transform, new Vector3(1, 0, 1), 0.15f, EaseType.EaseInSine, delegate() {
                SetActionPlayer();

                if (CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BattleFree1) {
                    CSTutorialManager.Instance.DoTutorial();
                }
            });
        }
    }

    public void ShowInfoEnemy() {
        // Same open and close tween as the player panel, but with no tutorial step.
        if (!m_GroupPropInfo_Enemy.activeSelf) {
            CSCommonFunctionScript.LocalScaleTo(m_GroupPropInfo_Enemy.transform, new Vector3(1, 0, 1), 0, EaseType.EaseInSine, SetActionEnemy);
            CSCommonFunctionScript.LocalScaleTo(m_GroupPropInfo_Enemy.transform, new Vector3(1, 1, 1), 0.25f, EaseType.EaseInSine);
        }
        else {
            CSCommonFunctionScript.LocalScaleTo(m_GroupPropInfo_Enemy.transform, new Vector3(1, 1, 1), 0, EaseType.EaseInSine);
            CSCommonFunctionScript.LocalScaleTo(m_GroupPropInfo_Enemy.transform, new Vector3(1, 0, 1), 0.15f, EaseType.EaseInSine, SetActionEnemy);
        }

    }

    void SetActionPlayer() {
        // Flips rather than sets the state, so each call must pair with exactly one open or close
        // animation.
        m_GroupPropInfo_Player.SetActive(!m_GroupPropInfo_Player.activeSelf);
    }

    void SetActionEnemy() {
        m_GroupPropInfo_Enemy.SetActive(!m_GroupPropInfo_Enemy.activeSelf);
    }

    public void ClickShowInfo() {
        if (CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BattleFree1) {
            // A tutorial click with float.MaxValue is sent during BattleFree1 before the panels
            // toggle.
            CSTutorialManager.Instance.Click(float.MaxValue);
        }

        m_IconLogo.RunAgain();
        // Both panels toggle independently. They stay in step because SetAttribute hides both and
        // only this click opens or closes them.
        ShowInfoPlayer();
        ShowInfoEnemy();
    }

    public void ClickShowEquip() {
        CloseInfoMessageIcon();

        // Each click flips the shared message label, so clicking Equip right after Logistics hides
        // the text instead of switching it.
        m_MessageContent.gameObject.SetActive(!m_MessageContent.gameObject.activeSelf);
        m_MessageTitle.text = Localization.Get("Fight_Equips");
        m_MessageContent.text = string.Empty;

        if (m_SuitSkill != null) {
            // Each suit entry with a skill adds its description, with a blank line between
            // descriptions. The passive skill's description is appended last.
            foreach (KeyValuePair<string, CSDatabase.SuitInfo> value in m_SuitSkill) {
                if (value.Value != null) {
                    if (!string.IsNullOrEmpty(m_MessageContent.text)) {
                        m_MessageContent.text += "\n\n";
                    }

                    if (value.Value.m_skillInfo != null) {
                        m_MessageContent.text += value.Value.m_skillInfo.m_description;
                    }
                }
            }
        }

        if (m_PassiveSkill != null) {
            if (!string.IsNullOrEmpty(m_MessageContent.text)) {
                m_MessageContent.text += "\n\n";
            }
            m_MessageContent.text += m_PassiveSkill.m_description;
        }
    }

    public void ClickShowLogistics() {
        CloseInfoMessageIcon();
        m_MessageContent.gameObject.SetActive(!m_MessageContent.gameObject.activeSelf);
        m_MessageTitle.text = Localization.Get("Fight_Logistics");
        m_MessageContent.text = string.Empty;

        int index = 0;
        // Each non-empty logistics id adds its description and fills the next icon slot. Empty ids
        // are skipped without using a slot.
        foreach(string key in CSDataCenter.m_PKRoleInfo.Logistics){
            if(!string.IsNullOrEmpty(key)){
                CSDatabase.LogisticsInfo logisticid = CSDatabase.instance.GetLogisticsInfoById(key);

                if (!string.IsNullOrEmpty(m_MessageContent.text)) {
                    m_MessageContent.text += "\n\n";
                }

                m_MessageContent.text += CSDatabase.instance.GetLogisticDescription(logisticid);

                m_MessageIcon[index].gameObject.SetActive(true);
                m_MessageIcon[index].spriteName = logisticid.m_icon;
                index++;
            }
        }
    }

    public void ClickReturn() {
        CSInterfaceBasicInfo.s_instance.OnReturnClick();
    }

    public void IconMessage(string Message) {
        // Cancelling the pending Hide stops a timer left by an earlier release from clearing the
        // message just shown.
        CancelInvoke("Hide");

        if (CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BattleFree1) {
            CSTutorialManager.Instance.Click(float.MaxValue);
            CSTutorialManager.Instance.DoTutorial();

        }

        m_PromptIconMessage.gameObject.SetActive(true);
        m_PromptIconMessage.text = Message;
    }

    public void IconRelease() {
        if (CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BattleFree1) {
            // The prompt stays up for 1 second after release during the BattleFree1 tutorial, and
            // 0.5 seconds otherwise.
            Invoke("Hide", 1.0f);
        }
        else {
            Invoke("Hide", 0.5f);
        }
    }

    void Hide() {
        // In BattleFree1, hiding the prompt also advances the tutorial, as showing it did.
        if (CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BattleFree1) {
            CSTutorialManager.Instance.Click(float.MaxValue);
            CSTutorialManager.Instance.DoTutorial();

        }

        m_PromptIconMessage.gameObject.SetActive(false);
        m_PromptIconMessage.text = string.Empty;
    }

    void CloseInfoMessageIcon() {
        foreach (UISprite icon in m_MessageIcon) {
            icon.gameObject.SetActive(false);
        }
    }

    void InitRole() {
        UpdateRoleInfo();

        m_GroupSeletRole.SetActive(false);
        // The role selector exists only in elite battles, and only when the player owns more than
        // one role.
        if (CSGameManager.s_ChapterData.m_Type != CSDatabase.CSChapterType.EliteBattle) {
            return;
        }

        Dictionary<string, PacketRoleInfo> rolemap = CSDataCenter.s_instance.GetAllRoleData();
        if (rolemap.Count == 1) {
            return;
        }

        m_GroupSeletRole.SetActive(true);

        PacketRoleInfo CurrentRole = CSDataCenter.m_PKRoleInfo;
        int index = 0;
        // Records the active role's position in enumeration order, for example roles A, B and C
        // with B active give index 1. If the active role is absent, the index stays -1, and the
        // first ClickRight moves it to 0.
        foreach (KeyValuePair<string, PacketRoleInfo> value in rolemap) {
            m_OwnRoleList.Add(value.Value);

            if (m_CurrentRoleIndex == -1) {
                if (value.Value.RoleID == CurrentRole.RoleID) {
                    m_CurrentRoleIndex = index;
                }
                else {
                    index++;
                }
            }
        }
    }

    public void ClickRight() {
        m_CurrentRoleIndex++;
        // Wraps around the list, e.g. with three roles, right from index 2 goes to 0 and left from
        // 0 goes to 2.
        if (m_CurrentRoleIndex >= m_OwnRoleList.Count) { 
            m_CurrentRoleIndex = 0; 
        }
        ChangeCharacter();
    }

    public void ClickLeft() {
        m_CurrentRoleIndex--;
        if (m_CurrentRoleIndex < 0) {
            m_CurrentRoleIndex = m_OwnRoleList.Count - 1;
        }
        ChangeCharacter();
    }

    void ChangeCharacter() {
        // The selector stays hidden while the new body is built. ChangeRoleFinish shows it again,
        // so further clicks wait for the rebuild.
        m_GroupSeletRole.SetActive(false);

        string rid = m_OwnRoleList[m_CurrentRoleIndex].RoleID;
        CSRespondData.Role role = new CSRespondData.Role();
        role.rid = rid;
        // The change is applied locally through a response object carrying only the role id,
        // without a server request.
        CSDataCenter.s_instance.SetDataWithChangeRoleResult(role);

        // RoleID is taken from m_PKHallRoad.Last_Use, not from rid, before the player body is
        // rebuilt.
        CSDataCenter.m_PKRoleInfo.RoleID = CSDataCenter.m_PKHallRoad.Last_Use;
        CSCharManager.instance.CreatePlayerBody(CSDataCenter.m_PKRoleInfo, ChangeRoleFinish);
    }

    void ChangeRoleFinish() {
        m_GroupSeletRole.SetActive(true);
        UpdateRoleInfo();
    }

    void UpdateRoleInfo() {
        if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.EliteBattle) {
            
            // In an elite battle, a role with zero EliteHP cannot use the manual fight button; any
            // other case re-enables it.
            if (CSDataCenter.m_PKRoleInfo.EliteHP == 0) {
                m_BtnFightManual.enabled = false;
                m_BtnFightManual.state = UIButtonColor.State.Disabled;
            }
            else {
                m_BtnFightManual.enabled = true;
                m_BtnFightManual.state = UIButtonColor.State.Normal;
            }
        }
        else {
            m_BtnFightManual.enabled = true;
            m_BtnFightManual.state = UIButtonColor.State.Normal;
        }
        

        m_AbilityValueP.UpdatData();

        UdateSkillIcon();
    }

    void UdateSkillIcon() {
        // All three skill buttons start hidden, and only elite battles turn back on the ones whose
        // skill ids resolve.
        m_BtnSkill_1.SetActive(false);
        m_BtnSkill_2.SetActive(false);
        m_BtnPassiveSkill.SetActive(false);

        if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.EliteBattle) {

            CSDatabase.SkillInfo skillinfo = CSDatabase.instance.GetSkillInfoById(CSDataCenter.m_PKRoleInfo.Nirvana_Use[0]);
            if (skillinfo != null) {
                m_BtnSkill_1.SetActive(true);
                m_SkillIcon_1.spriteName = skillinfo.m_icon;
            }

            skillinfo = CSDatabase.instance.GetSkillInfoById(CSDataCenter.m_PKRoleInfo.Nirvana_Use[1]);
            if (skillinfo != null) {
                m_BtnSkill_2.SetActive(true);
                m_SkillIcon_2.spriteName = skillinfo.m_icon;
            }

            skillinfo = CSDatabase.instance.GetSkillInfoById(CSDataCenter.m_PKRoleInfo.PassiveSkill);
            if (skillinfo != null) {
                m_BtnPassiveSkill.SetActive(true);
                m_PassiveSkillIcon.spriteName = skillinfo.m_icon;
            }

        }
    }

    /// <summary>
    /// Parameterless entry points for active skill slots 0 and 1, which index the role's
    /// Nirvana_Use list.
    /// </summary>
    void ShowSkillInfo1() {
        ShowSkillInfo(0);
    }

    void ShowSkillInfo2() {
        ShowSkillInfo(1);
    }

    void ShowSkillInfo(int Index) {
        CSDatabase.SkillInfo skillNirvana = CSDatabase.instance.GetSkillInfoById(CSDataCenter.m_PKRoleInfo.Nirvana_Use[Index]);

        // The skill panel is shown at Vector3.zero.
        CSMessageSkillInfo.s_instance.OnMessageDisplay(skillNirvana, Vector3.zero, false);
    }

    /// <summary>
    /// Also called from Start and OnDestroy, so a skill panel left open does not carry over into or
    /// out of this screen.
    /// </summary>
    void HideSkillInfo() {
        CSMessageSkillInfo.s_instance.OnMessageHide();
    }

    void ShowPassiveSkillInfo() {
        CSDatabase.SkillInfo skillNirvana = CSDatabase.instance.GetSkillInfoById(CSDataCenter.m_PKRoleInfo.PassiveSkill);
        CSMessageSkillInfo.s_instance.OnMessageDisplay(skillNirvana, Vector3.zero, false);
    }

    /// <summary>
    /// Uses the same shared panel as the active skills, so this hides whichever skill info is
    /// currently shown.
    /// </summary>
    void HidePassiveSkillInfo() {
        CSMessageSkillInfo.s_instance.OnMessageHide();
    }
}
