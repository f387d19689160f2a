using System.Linq;
using UnityEngine;
using Xunit;

// Online against the game-server stand-in, by the views' buttons: its replies keep to what the request names and what
// the account holds.
[Collection("Engine")]
public class OnlineReplyTests
{
    // A guest who has played binds her account to a name and password; the bound account logs in with her player.
    [Fact]
    public void BoundGuestLogsInWithHerPlayer()
    {
        Online(port =>
        {
            string name = CSDataCenter.m_PKHallRoad.Name;
            LogOut(port);
            Engine.Click(CSInterfaceLogin.s_instance, "BtnLogin");
            Engine.Click(CSInterfaceLogin.s_instance, "LoginPanel/Second_Binding/btn_Binding");
            Transform panel = CSInterfaceLogin.s_instance.transform.Find("LoginPanel/Binding");
            panel.Find("Account").GetComponent<UIInput>().value = "boxer01";
            panel.Find("Password").GetComponent<UIInput>().value = "secret01";
            panel.Find("Password_R").GetComponent<UIInput>().value = "secret01";
            Engine.Click(panel, "BtnBinding");
            Engine.Until(() => CSInterfaceLogin.s_instance.transform.Find("LoginPanel/Second_NoBinding").gameObject.activeSelf);

            Engine.Click(CSInterfaceLogin.s_instance, "LoginPanel/Second_NoBinding/btn_Login");
            Engine.Until(() => CSInterfaceLobby.s_instance != null);

            Assert.Equal("boxer01", CSDataManager.s_instance.GetCurrentAccount());
            Assert.Equal(name, CSDataCenter.m_PKHallRoad.Name);
        });
    }

    // Two accounts registered one after the other: the settings show each player's own id.
    [Fact]
    public void TwoAccountsShowTwoIds()
    {
        Online(port =>
        {
            OfflineGame.ToLoginScreen();
            OfflineGame.World(port);
            OfflineGame.Register("first" + port);
            Engine.CreatePlayer();
            Engine.Until(() => CSInterfaceLobby.s_instance != null);
            Engine.Frames(30);
            string first = Account();
            LogOut(port);

            OfflineGame.Register("second" + port, "Second_NoBinding");
            Engine.CreatePlayer();
            Engine.Until(() => CSInterfaceLobby.s_instance != null);
            Engine.Frames(30);

            Assert.NotEqual(first, Account());
            Assert.Contains(CSDataCenter.m_PKRoleInfo.UID, Account());
        }, false);
    }

    // The assassin event's boss fought and lost: the reply is the loss, whose screen shows; no reward is paid and the
    // event stays at its boss.
    [Fact]
    public void LostAssassinFightShowsTheLoss()
    {
        Online(_ =>
        {
            AssassinBattle();
            CSGameManager game = Fight();
            int gold = CSDataCenter.m_PKHallRoad.Coin_General, boss = CSDataCenter.s_instance.m_NowAsnChapter;

            Lose(game);

            Engine.Until(() => CSUIsManager.s_MainPanel.name == "InterfaceGameOver_LoseAssassin");
            Assert.Equal(gold, CSDataCenter.m_PKHallRoad.Coin_General);
            Assert.Equal(boss, CSDataCenter.s_instance.m_NowAsnChapter);
            Assert.Equal(0, CSDataCenter.s_instance.m_NowAsnProgress);
        });
    }

    // An arena fight lost by the player's registered boxer: one more fail, her wins and rank as they were.
    [Fact]
    public void LostArenaFightCountsAFailAndKeepsTheRank()
    {
        Online(_ =>
        {
            CSDataCenter.m_PKHallRoad.LV = 8;                       // the arena's unlock level
            Engine.Click(CSInterfaceLobby.s_instance, "PVP/Button");
            Engine.Until(() => CSInterfacePVP.s_instance != null);
            Engine.Frames(30);
            CSInterfacePVP arena = CSInterfacePVP.s_instance;
            Engine.Click(arena, "ChangeRoleButton");
            Engine.Frames(30);
            CSInterfacePVP_SettingRole team = Object.FindObjectOfType<CSInterfacePVP_SettingRole>();
            Engine.Click(team.transform.Find("List").GetChild(0).gameObject, "Select");
            CSDataCenter data = CSDataCenter.s_instance;
            Engine.Until(() => data.m_PVP_Role == CSDataCenter.m_PKRoleInfo.RoleID);
            Engine.Click(team, "BtnClose");
            Engine.Frames(30);
            int rank = data.m_PVP_Rank, wins = data.m_PVP_Win, fails = data.m_PVP_Lose;
            Engine.Click(arena, "Opponents/Opponent0/Object/Battle");
            CSGameManager game = Fight();

            Lose(game);

            Engine.Until(() => CSUIsManager.s_MainPanel.name == "InterfaceGameOver_Lose");
            Assert.Equal(fails + 1, data.m_PVP_Lose);
            Assert.Equal(wins, data.m_PVP_Win);
            Assert.Equal(rank, data.m_PVP_Rank);
        });
    }

    // An energy drink used from the item screen gives its stamina and no exp potion goes; fragments sold one, then two,
    // pay the sell panel's price for each.
    [Fact]
    public void ItemUsedOrSoldIsTheOneChosen()
    {
        Online(_ =>
        {
            PacketHallRoad gym = CSDataCenter.m_PKHallRoad;
            CSDatabase.FragmentInfo fragment = CSDatabase.instance.GetFragmentInfoById("0501001");
            fragment.Amount = 3;                                    // the training gloves' fragments, as a chapter drops them
            CSUIItemList list = ItemTests.Items();
            ItemTests.Pick(list, "0201005");
            int ap = gym.AP, drinks = CSDatabase.instance.GetItemAmount("0201005"), potions = CSDatabase.instance.GetItemAmount("0201001");
            Engine.Click(CSUIItemInfo.instance, "Contents/SellAndCombine/CombineOrDetail");
            Engine.Until(() => CSDatabase.instance.GetItemAmount("0201005") == drinks - 1);
            Assert.Equal(ap + CSDatabase.instance.GetItemInfoById("0201005").m_effectValue, gym.AP);
            Assert.Equal(potions, CSDatabase.instance.GetItemAmount("0201001"));

            Engine.Click(CSUIItemMenu.instance, "Contents/EquipDebris");
            ItemTests.Pick(list, fragment.m_id);
            int gold = gym.Coin_General;
            Sell(1);
            Engine.Until(() => fragment.Amount == 2);
            Assert.Equal(gold + fragment.m_sellPrice, gym.Coin_General);
            Sell(2);
            Engine.Until(() => fragment.Amount == 0);
            Assert.Equal(gold + 3 * fragment.m_sellPrice, gym.Coin_General);
        });
    }

    // A jab chip combined from a glove's slot while the glove's information is open: the chip is made, the glove is left
    // as it was. A buff in diamonds of gloves won in play then leaves her gold at what the chip left; her next login has
    // those gloves at the quality of a piece gained, with the buff's stat, and that gold.
    [Fact]
    public void ChipMadeFromAGlovesSlotLeavesTheGlove()
    {
        Online(port =>
        {
            PacketHallRoad gym = CSDataCenter.m_PKHallRoad;
            EquipmentScreen.Open("Gloves");
            CSDatabase.InventoryInfo glove = EquipmentScreen.Info("0103006").inventoryInfo;
            CSDatabase.FragmentInfo pieces = CSDatabase.instance.GetFragmentInfoById("0502001");
            pieces.Amount = pieces.m_condition[0];                  // the jab chip's pieces, as many as one chip takes
            int lv = glove.m_lv, chips = CSDatabase.instance.GetItemAmount("0202001");
            int gloves = CSDatabase.instance.GetFragmentInfoById(glove.m_CombineFrom).Amount;
            Engine.Click(CSUIEquipInfoPanel.instance, "Contents/Slots/Slot3");
            Engine.Frames(30);
            CSUIAccessoryListEntry entry = System.Array.Find(CSUIEquipAccessoriesPanel.instance.GetComponentsInChildren<CSUIAccessoryListEntry>(false),
                e => e.fragmentInfo == pieces);
            Engine.Click(entry, string.Empty);
            Engine.Click(CSUIEquipAccessoriesPanel.instance, "Contents/Detail/Button");
            Engine.Frames(30);
            Engine.Click(CSUIEquipAccessoryCombinePanel.instance, "Contents/Make");
            Engine.Frames(30);

            Engine.Click(CSUIEquipAccessoryCombinePanel2.instance, "Contents/Make");

            Engine.Until(() => CSDatabase.instance.GetItemAmount("0202001") == chips + 1);
            Assert.Equal(0, pieces.Amount);
            Assert.Equal(lv, glove.m_lv);
            Assert.Equal(gloves, CSDatabase.instance.GetFragmentInfoById(glove.m_CombineFrom).Amount);

            int buff = CSDatabase.instance.GetCost(CSDatabase.CostType.PlusBuffVirtual).m_Value[0].m_Cost;
            int[] coins = { gym.Coin_General, gym.Coin_Virtual - buff, gym.Coin_PVP, gym.Coin_Elite };
            ToLobby();
            CSDatabase.instance.SetItemData("0103007", 1);          // the iron gloves, as the first dream fight gives them
            EquipmentScreen.Open("Gloves");
            EquipmentScreen.Info("0103007");
            Buff("PlusBuff/Virtual");
            Assert.Equal(coins, new[] { gym.Coin_General, gym.Coin_Virtual, gym.Coin_PVP, gym.Coin_Elite });
            ToLobby();
            gym = LogInAgain(port);
            glove = CSDatabase.instance.GetInventoryOwn("0103007");
            Assert.Equal((1, 10f, coins[0]), (glove.Quality, glove.m_BuffProperty.Jab, gym.Coin_General));   // the reply's Jab +10
        });
    }

    // A buff of the piece whose information is open, by its buff button: the buff's item (as a chapter drops it) picked
    // and paid in the coin of that button.
    static void Buff(string coin)
    {
        CSDatabase.instance.SetItemData("0202013", 1);
        int buffs = CSUIEquipInfoPanel.instance.inventoryInfo.m_BuffSlot.Count;
        Engine.Click(CSUIEquipInfoPanel.instance, "Contents/PlusBuffButton");
        Engine.Frames(30);
        Engine.Click(System.Array.Find(CSUIEquipInfoPanel.instance.GetComponentsInChildren<CSItemObject>(false), item => item.m_Info.m_id == "0202013"), string.Empty);
        Engine.Click(CSUIEquipInfoPanel.instance, coin);
        Engine.Click(CSUIEquipInfoPanel.instance, "PlusBuff/CheckCost/OK");
        Engine.Until(() => CSUIEquipInfoPanel.instance.inventoryInfo.m_BuffSlot.Count > buffs);
    }

    // The mail's attachment taken from the mailbox is the mail's own; a ten-draw of the gacha shows ten drawn, for the
    // price its button shows.
    [Fact]
    public void MailAttachmentAndTenDrawAreWhatWasTaken()
    {
        Online(_ =>
        {
            PacketHallRoad gym = CSDataCenter.m_PKHallRoad;
            Engine.Click(CSInterfaceLobby.s_instance, "MAIL/Button");
            Engine.Frames(2);
            CSInterfaceMailboxItem mail = Object.FindObjectOfType<CSInterfaceMailboxItem>();
            CSDatabase.RewardInfo annex = (CSDatabase.RewardInfo)mail.m_MailData.m_ItemData[0];
            int owned = OfflineGame.Owned(annex.m_ID), gold = gym.Coin_General;
            Engine.Click(mail, "");
            Engine.Click(Object.FindObjectOfType<CSInterfaceMailbox>(), "Info/BtnGet");
            Engine.Until(() => CSDataCenter.s_instance.GetAllMail().Count == 0);
            Assert.Equal(owned + annex.m_Amount, OfflineGame.Owned(annex.m_ID));
            Assert.Equal(gold, gym.Coin_General);

            Engine.Click(Object.FindObjectOfType<CSInterfaceMailbox>(), "Box/BtnClose");
            Engine.Frames(30);
            CSInterfaceLottery.s_LotteryType = CSInterfaceLottery.LotteryType.Normal;
            Engine.Click(CSInterfaceLobby.s_instance, "GASHAPON/Button");
            Engine.Frames(60);
            gym.Coin_General = CSDatabase.instance.GetCostDataByIndex(CSDatabase.CostType.Lottery_Normal, 1, true).m_Cost;   // the ten-draw's price
            Engine.Click(CSInterfaceLottery.s_instance, "Normal/Ten");
            Transform drawn = CSInterfaceLottery.s_instance.transform.Find("MessageItem/MultiItemPanel");
            Engine.Until(() => drawn.GetComponentsInChildren<CSItemObject>(true).Length > 0);
            Assert.Equal((int)CSInterfaceLottery.LotteryTimes.Ten, drawn.GetComponentsInChildren<CSItemObject>(true).Length);
            Assert.Equal(0, gym.Coin_General);
        });
    }

    // A chapter swept as often as her tickets let takes its AP for each and pays the gold its panel shows for each; the
    // assassin's boss is refused with less AP than the fight takes. With AP bought on the AP screen, a chapter and the
    // boss won take theirs, and each wait of one recovery period gives one AP back, the boss's fight once it is enough.
    // Her AP, level and exp stay through a gift code, and with the coins the store's goods, the sign-in, the gift code and
    // a star-up changed, through her next login, which has today's sign-in taken until the next day; that day the AP
    // screen asks its first price again, and once the sign-in list is used up no sign-in is left to take.
    [Fact]
    public void PlaysTakeTheirAPWhichRecoversAndHerAPAndCoinsStayThroughTheNextLogin()
    {
        Online(port =>
        {
            OfflineGame.LoginOnline(port, () => CSTutorialManager.Instance.TutorialEndOther(TutorialType.BattleAI));    // the top bar's AP button opens after the AI fight
            PacketHallRoad gym = CSDataCenter.m_PKHallRoad;
            CSDatabase.ChapterInfo chapter = CSDatabase.instance.GetChapterInfoById(1001010);
            CSDatabase.instance.GetPassTicket().Amount = 9;
            chapter.m_Evaluate[0] = chapter.m_Evaluate[1] = 1;      // two stars won: the chapter may be swept
            int ap = gym.AP, gold = gym.Coin_General;
            int shown = CSDatabase.instance.GetChapterRewardOfIconById(chapter.m_ID).First(reward => reward.m_ID == "gcoin").m_Amount;
            Engine.Click(ModeTests.MapInfo(chapter.m_ID), "Straight/BtnCount");
            Engine.Until(() => CSDatabase.instance.GetPassTicket().Amount == 0);
            Assert.Equal(ap - 9 * chapter.m_AP_Need, gym.AP);
            Assert.Equal(gold + 9 * shown, gym.Coin_General);
            ToLobby();
            AssassinBattle();
            Engine.Until(() => CSUIsManager.s_MainPanel.name == "InterfaceFighting");
            Engine.Click(CSUIsManager.s_MainPanel, "BtnFightManual");
            Engine.Until(() => OfflineGame.Message() == "Not enough stamina");
            Assert.Equal("InterfaceFighting", CSUIsManager.s_MainPanel.name);
            Engine.Click(CSUIsManager.s_MainPanel, "BtnReturn");
            Engine.Frames(30);
            ToLobby();
            CSDatabase.CSCostData price = CSDatabase.instance.GetCostData(CSDatabase.CostType.BuyAP, true);
            ap = gym.AP + price.m_Value;
            Engine.Click(CSInterfaceBasicInfo.s_instance, "All/BasicAll/AP/Plus");
            Engine.Click(CSMessageChooseAP.s_instance, "BtnBuy");
            Engine.Until(() => gym.AP == ap);

            End(Begin(chapter.m_ID), true);
            Assert.Equal(ap - chapter.m_AP_Need, gym.AP);
            ToLobby();
            ap = gym.AP + 1;
            Engine.Frames(CSDataCenter.s_RecoveryAPTime, 1f);       // one recovery period
            Assert.Equal(ap, gym.AP);
            AssassinBattle();
            End(Fight(), true);
            int boss = CSGameManager.s_ChapterData.m_AP_Need;
            Assert.Equal(ap - boss, gym.AP);                        // from the AP she recovered
            ToLobby();
            chapter = CSDatabase.instance.GetChapterInfoById(1001020);      // the next, her progress (the first shows its hard mode now)
            chapter.m_Evaluate[0] = chapter.m_Evaluate[1] = 1;
            CSDatabase.instance.GetPassTicket().Amount = 7;
            Engine.Click(ModeTests.MapInfo(chapter.m_ID), "Straight/BtnCount");
            Engine.Until(() => CSDatabase.instance.GetPassTicket().Amount == 0);
            ToLobby();
            Assert.Equal(boss - 1, gym.AP);
            Engine.Frames(CSDataCenter.s_RecoveryAPTime, 1f);       // one more period: enough for the boss
            AssassinBattle();
            End(Fight(), false);
            ToLobby();
            ap = gym.AP;
            EquipmentScreen.Open("Gloves");                         // her training gloves starred up with their fragments
            CSDatabase.InventoryInfo gloves = EquipmentScreen.Info("0103006").inventoryInfo;
            CSDatabase.instance.GetFragmentInfoById(gloves.m_CombineFrom).Amount = 20;
            Engine.Click(CSUIEquipInfoPanel.instance, "Contents/Upgrade");
            EquipmentScreen.ClickOK();
            Engine.Until(() => gloves.m_lv == 2);
            ToLobby();

            int lv = gym.LV, exp = gym.Exp;
            CSInterfaceSetting setting = SettingsTests.Open();
            Engine.Click(setting, "Panel/Exchange");
            setting.transform.Find("ExchangePanel/Input").GetComponent<UIInput>().value = "GIFT123456";
            Engine.Click(setting, "ExchangePanel/OK");
            Engine.Until(() => setting.transform.Find("ExchangePanel/Result").gameObject.activeSelf);
            Assert.Equal(new[] { lv, exp, ap }, new[] { gym.LV, gym.Exp, gym.AP });
            ToLobby();
            Engine.Click(CSInterfaceLobby.s_instance, "STORE/Button");
            Engine.Until(() => CSInterfaceStore.s_instance != null);
            Engine.Frames(30);
            foreach (CSInterfaceStoreItem good in CSInterfaceStore.s_instance.GetComponentsInChildren<CSInterfaceStoreItem>(false).Take(2))   // bought with gold, with diamonds
            {
                Engine.Click(good, "");
                Engine.Click(CSInterfaceStore.s_instance, "Info/Object/BtnBuy");
                Engine.Until(() => !CSInterfaceStore.s_instance.m_InfoScript.gameObject.activeSelf);
            }
            Engine.Click(CSInterfaceStore.s_instance, "BtnClose");
            Engine.Frames(30);
            gold = gym.Coin_General;
            Engine.Click(CSInterfaceLobby.s_instance, "SIGNIN_REWARD/Button");
            Engine.Until(() => gym.Coin_General != gold);
            int diamonds = gym.Coin_Virtual;
            gold = gym.Coin_General;
            gym = LogInAgain(port);
            Assert.Equal(new[] { lv, exp, ap, gold, diamonds }, new[] { gym.LV, gym.Exp, gym.AP, gym.Coin_General, gym.Coin_Virtual });
            Assert.Equal((false, 1), (CSDataCenter.s_instance.m_SignInCanGet, CSDataCenter.s_instance.m_AccSignIn));    // today's sign-in taken,
            Engine.Frames(24, 3600f);                               // until the next day
            LogInAgain(port);
            Assert.Equal((true, 1), (CSDataCenter.s_instance.m_SignInCanGet, CSDataCenter.s_instance.m_AccSignIn));
            gym = CSDataCenter.m_PKHallRoad;                        // the second day's sign-in: its row, a potion
            gold = gym.Coin_General;
            int potions = CSDatabase.instance.GetItemAmount("0201001");
            Engine.Click(CSInterfaceLobby.s_instance, "SIGNIN_REWARD/Button");
            Engine.Until(() => CSDatabase.instance.GetItemAmount("0201001") == potions + 1);
            Assert.Equal((gold, 2), (gym.Coin_General, CSDataCenter.s_instance.m_AccSignIn));
            Paid(() =>                                              // the day's AP purchases from the first again
            {
                Engine.Click(CSInterfaceBasicInfo.s_instance, "All/BasicAll/AP/Plus");
                Engine.Click(CSMessageChooseAP.s_instance, "BtnBuy");
                return CSDatabase.instance.GetCostDataByIndex(CSDatabase.CostType.BuyAP, 0).m_Cost;
            });
            Engine.Frames(24, 3600f);                               // the third day's sign-in: the list's last row
            LogInAgain(port);
            Engine.Click(CSInterfaceLobby.s_instance, "SIGNIN_REWARD/Button");
            Engine.Until(() => CSDataCenter.s_instance.m_AccSignIn == 3);
            Engine.Frames(24, 3600f);                               // on the fourth none is left to take
            LogInAgain(port);
            Assert.False(CSDataCenter.s_instance.m_SignInCanGet);
        }, false);
    }

    // What the screens show is what is paid: a buff takes its price and leaves her other coins; a slot removal what it
    // asks, in gold and in diamonds; a friend's stamina received, after a drink, adds as much as the box says;
    // each purchase, made twice, costs the price its screen shows for the times bought: the arena's fight and cool-down,
    // the gold exchange (its exchanges left counted down), training points, a hard chapter's reset, the intermission's
    // blood, and a store refresh, dearer after her next login; the quality-up of gloves made from fragments, and the iron
    // gloves' before and after her next login, the price its box asks. Her next login keeps the training points bought
    // and spent on a skill's growth, the made gloves' quality, a won chapter's stars and the hard mode it opened, whose
    // next reset takes what it asks, and her elite stage.
    [Fact]
    public void FriendsStaminaAndEachPurchaseAreWhatTheScreensShow()
    {
        Online((server, port) =>
        {
            OfflineGame.LoginOnline(port, () => CSTutorialManager.Instance.TutorialEndOther(TutorialType.BattleAI));    // the top bar's buttons open after the AI fight
            PacketHallRoad gym = CSDataCenter.m_PKHallRoad;
            EquipmentScreen.Open("Gloves");
            EquipmentScreen.Info("0103006");                        // her training gloves: a buff with the gold she has
            int buff = CSDatabase.instance.GetCost(CSDatabase.CostType.PlusBuffGeneral).m_Value[0].m_Cost;     // the piece has no buff yet
            int[] coins = { gym.Coin_General - buff, gym.Coin_Virtual, gym.Coin_PVP, gym.Coin_Elite };
            Buff("PlusBuff/General");
            Assert.Equal(coins, new[] { gym.Coin_General, gym.Coin_Virtual, gym.Coin_PVP, gym.Coin_Elite });
            gym.Coin_General = 10000;
            foreach (bool inGold in new[] { true, false })          // its jab chip inserted, then taken out, in gold, then in diamonds
            {
                Engine.Click(CSUIEquipInfoPanel.instance, "Contents/Slots/Slot0");
                Engine.Frames(30);
                Engine.Click(CSUIEquipAccessoryInsertPanel.instance, "Contents/Button");
                Engine.Until(() => CSUIEquipInfoPanel.instance.inventoryInfo.Slot[0] == "0202001");
                Engine.Frames(30);
                Engine.Click(CSUIEquipInfoPanel.instance, "Contents/Slots/Slot0");
                int gold = gym.Coin_General, diamonds = gym.Coin_Virtual;
                CSDatabase.CSCostData price = CSDatabase.instance.GetCostData(CSDatabase.CostType.SlotRemove);
                if (inGold)                                         // the removal panel's buttons: the first commit never shows it
                    CSUIEquipInfoPanel.instance.OnDropAccessoryGeneral();
                else
                    CSUIEquipInfoPanel.instance.OnDropAccessoryVirtual();
                Engine.Until(() => CSUIEquipInfoPanel.instance.inventoryInfo.Slot[0] == string.Empty);
                Assert.Equal(new[] { gold - (inGold ? price.m_Cost : 0), diamonds - (inGold ? 0 : price.m_Value) }, new[] { gym.Coin_General, gym.Coin_Virtual });
            }
            ToLobby();
            server.Push("NoticeFriendGvieS2C", "{\"f_auid\": \"2\"}");     // Mia, a friend, gives her stamina
            Engine.Frames(41, 1f);                                  // the push comes with the next reply, the connection's regular one
            gym.LV = 10;                                            // the level that opens the friends, the arena and the skill tab
            CSUIItemList list = ItemTests.Items();
            ItemTests.Pick(list, "0201005");
            int drinks = CSDatabase.instance.GetItemAmount("0201005");
            Engine.Click(CSUIItemInfo.instance, "Contents/SellAndCombine/CombineOrDetail");
            Engine.Until(() => CSDatabase.instance.GetItemAmount("0201005") == drinks - 1);
            ToLobby();
            Engine.Until(() => CSDataCenter.s_instance.GetFriendByID("2").m_GetState == CSFriendData.GetState.CanGet);
            Engine.Click(CSInterfaceLobby.s_instance, "FRIEND/Button");
            Engine.Until(() => CSInterfaceFriend.s_instance != null);
            Engine.Frames(2);
            int ap = gym.AP;
            Engine.Click(CSInterfaceFriend.s_instance, "BtnGetAll");
            Engine.Until(() => CSMessageClick.s_instance.m_Message.text.Contains(Localization.Get("Friend_Get").Split("##")[0]));
            Assert.Equal(Localization.Get("Friend_Get").Replace("##", CSMessage.s_Color + (gym.AP - ap) + "[-]"), CSMessageClick.s_instance.m_Message.text);
            Assert.Equal(ap + CSDataCenter.s_GetApValue, gym.AP);
            Engine.Click(CSInterfaceFriend.s_instance, "BtnClose");
            Engine.Frames(30);
            gym.Coin_Virtual = 10000;                               // diamonds for each purchase twice

            CSDataCenter.s_instance.m_PVP_Times = 0;
            Engine.Click(CSInterfaceLobby.s_instance, "PVP/Button");
            Engine.Until(() => CSInterfacePVP.s_instance != null);
            Engine.Frames(30);
            foreach (string button in new[] { "Times/BuyTimes/Button", "Times/ResetCD/Button", "Times/ResetCD/Button" })
            {
                Bought(CSInterfacePVP.s_instance, button);
            }
            ToLobby();

            for (int i = 1; i <= 2; i++)
            {
                Engine.Click(CSInterfaceBasicInfo.s_instance, "All/BasicAll/CoinGeneral/Plus");
                Engine.Frames(5);
                CSInterfaceChangeCoin exchange = CSInterfaceChangeCoin.s_instance;
                Paid(() =>
                {
                    int price = int.Parse(exchange.m_Virtual_Value.text);
                    Engine.Click(exchange, "Change");
                    return price;
                });
                Engine.Until(() => exchange.m_ChangeBtn.activeInHierarchy);
                Assert.Contains("[FF0000]" + (CSDataCenter.s_instance.m_VIP.m_ChangeCoinTimes - i) + "[-]/", exchange.m_Times.text);
                Engine.Click(exchange, "BtnClose");
                Engine.Frames(30);
            }

            Engine.Click(OfflineGame.Hall(), "Contents/Training");
            Engine.Frames(30);
            Engine.Click(CSUITrainingMenu.instance, "Contents/Skill");
            Engine.Frames(30);
            Engine.Click(CSUITrainingSuperSkillContents.instance.GetComponentInChildren<CSUITrainingSuperSkillItem>(), "Train");
            Engine.Frames(30);
            Bought(CSUITrainingSuperSkillLearnPanel.instance, "Contents/BuyTrainingPoint");
            Bought(CSUITrainingSuperSkillLearnPanel.instance, "Contents/BuyTrainingPoint");
            int points = CSDataCenter.m_PKHallRoad.PT_Amount;
            Engine.Click(CSUITrainingSuperSkillLearnPanel.instance, "Contents/Learn0/Add");     // a growth learnt: its training points
            Engine.Until(() => CSDataCenter.m_PKHallRoad.PT_Amount < points);
            Engine.Click(CSUITrainingSuperSkillLearnPanel.instance, "Contents/Close");
            Engine.Frames(30);
            ToLobby();

            foreach (int chapter in new[] { 1001010, 1001011 })    // the first won, which opens its hard mode on the map
            {
                CSGameManager game = Begin(chapter);
                CSRoleFightInfo player = game.m_RoleFightInfo[ROLE_TYPE.PLAYER];
                player.Durable = player.m_DurableLimit * 0.5f;       // worn down at the round's end
                game.m_RoundTime = 0.1f;
                Transform spend = CSInterfaceGame.s_Instance.transform.Find("GameInterMission/Other/Spend");
                Engine.Until(() => spend.gameObject.activeInHierarchy);
                Paid(() =>
                {
                    int price = int.Parse(spend.Find("Price").GetComponent<UILabel>().text);
                    Engine.Click(spend, "");
                    Engine.Click(CSMessageChoose.s_instance, "BtnOK");
                    return price;
                });
                End(game, chapter == 1001010);
                ToLobby();
            }
            int[] stars = CSDatabase.instance.GetChapterInfoById(1001010).m_Evaluate.ToArray();
            CSDataCenter.s_instance.Month = 1;                      // a month card's VIP, who may reset a chapter again the same day
            CSDatabase.ChapterInfo hard = CSDatabase.instance.GetChapterInfoById(1001011);
            CSInterfaceMapInfo info = ModeTests.MapInfo(hard.m_ID);
            for (int i = 0; i < 2; i++)
            {
                hard.m_DayAccTimes = hard.m_Times;                  // its fights of the day fought
                Bought(info, "BtnBegin");
            }
            ToLobby();

            gym.LV = 10;                                            // the elite championship's level, the first stage won
            Engine.Click(CSInterfaceLobby.s_instance, "ELITE/Button");
            Engine.Click(ModeTests.ElitePreFight(), "BtnFightManual");
            CSGameManager elite = Fight();
            elite.m_RolePlayer.ChangeState((int)ROLE_STATE.WIN);
            elite.gameObject.SendMessage("SendPacket");
            Engine.Until(() => CSUIsManager.s_MainPanel.name == "InterfaceGameOver_WinElite");
            Engine.Frames(30);
            Engine.Click(CSUIsManager.s_MainPanel, "Box/BtnNext");
            Engine.Until(() => CSUIsManager.s_MainPanel.name == "InterfaceElite");
            Engine.Click(CSUIsManager.s_MainPanel, "BtnClose");
            Engine.Until(() => CSInterfaceLobby.s_instance != null);

            EquipmentScreen.Open("Gloves");                         // the champion gloves made from their fragments, one quality up
            CSDatabase.InventoryInfo made = EquipmentScreen.Info("0103052").inventoryInfo;
            CSDatabase.FragmentInfo fragments = CSDatabase.instance.GetFragmentInfoById(made.m_CombineFrom);
            fragments.Amount = fragments.m_condition[0];
            gym.Coin_General = 10000;
            Engine.Click(CSUIEquipInfoPanel.instance, "Contents/Upgrade");
            EquipmentScreen.ClickOK();
            Engine.Until(() => made.m_currentOwn);
            AdvancedAtItsPrice(made);

            CSDatabase.instance.SetItemData("0103007", 1);          // the iron gloves, as the first dream fight gives them
            int[] refreshes = new int[2];
            for (int i = 0; i < 2; i++)                             // the second store refresh and quality-up after her next login
            {
                if (i > 0)
                {
                    int kept = gym.PT_Amount;                       // the training points bought and spent
                    gym = LogInAgain(port);
                    Assert.Equal(kept, gym.PT_Amount);
                    gym.Coin_Virtual = 10000;
                }
                Engine.Click(CSInterfaceLobby.s_instance, "STORE/Button");
                Engine.Until(() => CSInterfaceStore.s_instance != null);
                Engine.Frames(30);
                refreshes[i] = Bought(CSInterfaceStore.s_instance, "BtnRefresh");
                Engine.Click(CSInterfaceStore.s_instance, "BtnClose");
                Engine.Frames(30);
                EquipmentScreen.Open("Gloves");
                AdvancedAtItsPrice(EquipmentScreen.Info("0103007").inventoryInfo);
            }
            Assert.True(refreshes[0] < refreshes[1]);

            // her next login: the made gloves at the quality shown, the won chapter's stars, its hard mode on the map,
            // whose third reset today is at the price taken, the elite screen at the second stage
            Assert.Equal(3, CSDatabase.instance.GetInventoryOwn("0103052").Quality);
            Assert.Equal(stars, CSDatabase.instance.GetChapterInfoById(1001010).m_Evaluate);
            CSDataCenter.s_instance.Month = 1;
            hard = CSDatabase.instance.GetChapterInfoById(1001011);
            info = ModeTests.MapInfo(hard.m_ID);
            hard.m_DayAccTimes = hard.m_Times;
            Bought(info, "BtnBegin");
            ToLobby();
            gym.LV = 10;
            Engine.Click(CSInterfaceLobby.s_instance, "ELITE/Button");
            ModeTests.ElitePreFight();
            Assert.Equal(2, CSGameManager.s_ChapterData.m_AttachID);
        }, false);
    }

    // On the training screen her boxer trained a point, a skill bought and a growth of it learnt, each for the gold and
    // training points the screen takes: her next login answers the same gold and points, the point trained and the
    // growth's level.
    [Fact]
    public void TrainingAndSkillsCostWhatTheScreensTake()
    {
        Online(port =>
        {
            PacketHallRoad gym = CSDataCenter.m_PKHallRoad;
            gym.LV = 10;                                            // the level that opens the skill tab
            Engine.Click(OfflineGame.Hall(), "Contents/Training");
            Engine.Frames(30);
            int points = gym.PT_Amount;
            Engine.Click(Object.FindObjectOfType<CSUITrainingContents>().GetComponentInChildren<CSUITrainingItem>(), "Train");
            Engine.Until(() => gym.PT_Amount < points);
            Engine.Click(CSUITrainingMenu.instance, "Contents/Skill");
            Engine.Frames(30);
            CSUITrainingSuperSkillItem upper = System.Array.Find(CSUITrainingSuperSkillContents.instance.GetComponentsInChildren<CSUITrainingSuperSkillItem>(false),
                item => item.skillInfo.m_id == "0301003");      // the Angel Uppercut, not owned
            Engine.Click(upper, "Train");
            Engine.Click(CSMessageChoose.s_instance, "BtnOK");
            Engine.Until(() => upper.skillInfo.skilllv == 1);
            Engine.Click(upper, "Train");
            Engine.Frames(30);
            points = gym.PT_Amount;
            Engine.Click(CSUITrainingSuperSkillLearnPanel.instance, "Contents/Learn2/Add");     // its third growth, of mode 2
            Engine.Until(() => gym.PT_Amount < points);
            Engine.Click(CSUITrainingSuperSkillLearnPanel.instance, "Contents/Close");
            Engine.Frames(30);
            ToLobby();
            System.Func<int[]> held = () => new[] { gym.Coin_General, gym.PT_Amount, (int)CSDataCenter.m_PKRoleInfo.PT.Jab,
                CSDatabase.instance.GetCanLevelUpAttribute("0301003", CSDatabase.instance.GetSkillInfoById("0301003").m_CanLevelUpSkillEffects[2]).Lv };
            int[] shown = held();

            gym = LogInAgain(port);

            Assert.Equal(shown, held());
        }, true, replies =>
        {
            replies["LoginC2S"][1]["player"]["coin"][0] = 10000;    // gold for each, and a boxer above her points' level
            replies["LoginC2S"][1]["role"]["lv"] = 10;
        });
    }

    // A glove's quality-up with its slots filled with jab chips, as it asks: it takes the gold its box asks.
    static void AdvancedAtItsPrice(CSDatabase.InventoryInfo glove)
    {
        for (int slot = 0; slot < glove.Slot.Count; slot++)
        {
            glove.Slot[slot] = "0202001";
        }
        int gold = CSDataCenter.m_PKHallRoad.Coin_General = 10000;
        Engine.Click(CSUIEquipInfoPanel.instance, "Contents/Advance");
        int cost = PriceAsked();
        EquipmentScreen.ClickOK();
        Engine.Until(() => CSDataCenter.m_PKHallRoad.Coin_General != gold);
        Assert.Equal(gold - cost, CSDataCenter.m_PKHallRoad.Coin_General);
        ToLobby();
    }

    // The lobby's wish button opens the server's wish pool; the player's items added until the exchange is offered are
    // given for its reward.
    [Fact]
    public void WishPoolExchangesTheItemsGiven()
    {
        Online(_ =>
        {
            Engine.Click(CSInterfaceLobby.s_instance, "WISH/Button");
            Engine.Until(() => Object.FindObjectOfType<CSInterfaceWish>() != null);
            Engine.Frames(1);
            CSInterfaceWish wish = Object.FindObjectOfType<CSInterfaceWish>();
            CSItemCount item = wish.GetComponentInChildren<CSItemCount>();
            int owned = item.m_Info.Amount;
            while (!wish.transform.Find("BtnExchange").gameObject.activeSelf)
            {
                Engine.Click(item, "");
            }
            int given = item.ExchangeCount;

            Engine.Click(wish, "BtnExchange");

            Engine.Until(() => CSMessageItemClick.s_instance.m_Panel.gameObject.activeSelf);
            Assert.Equal(owned - given, item.m_Info.Amount);
        });
    }

    // The job against the game-server stand-in on a free port, which stops after it; a new player's login (the login
    // screen's fast login) first, unless the job logs in itself.
    static void Online(System.Action<int> job, bool login = true, System.Action<System.Text.Json.Nodes.JsonObject> replies = null)
    {
        Online((_, port) => job(port), login, replies);
    }

    // The same, with the shipped replies edited (replies) when it gives an edit.
    static void Online(System.Action<GameServer, int> job, bool login = true, System.Action<System.Text.Json.Nodes.JsonObject> replies = null)
    {
        Engine.Reset();
        int port;
        GameServer server = replies == null ? Engine.StartServer(out port) : ModeTests.Serve(out port, replies);
        try
        {
            if (login)
            {
                OfflineGame.LoginOnline(port);
            }
            job(server, port);
        }
        finally
        {
            server.Stop();
        }
    }

    // The item screen's sell panel for the item picked, that many sold.
    static void Sell(int count)
    {
        Engine.Click(CSUIItemInfo.instance, "Contents/SellAndCombine/Sell");
        Engine.Frames(2);
        for (int i = 1; i < count; i++)
        {
            Engine.Click(CSUISellItemPanel.instance, "Contents/Add");
        }
        Engine.Click(CSUISellItemPanel.instance, "Contents/Sell");
    }

    // The fight's preparation screen (opened by the mode's battle button) and its fight button; once the server lets the
    // fight start, the "Game" scene's objects.
    static CSGameManager Fight()
    {
        Engine.Until(() => CSUIsManager.s_MainPanel.name == "InterfaceFighting");
        Engine.Click(CSUIsManager.s_MainPanel, "BtnFightManual");
        Engine.Until(() => Application.loadedLevelName == "Game");
        CSGameManager game = FightTests.GameScene();
        Engine.Until(() => CSGameManager.s_GameState == GAMESTATE.GAMEING);
        return game;
    }

    // The chapter begun from its information on the map, its story tapped through, and its fight.
    static CSGameManager Begin(int chapter)
    {
        Engine.Click(ModeTests.MapInfo(chapter), "BtnBegin");
        for (int i = 0; i < 300 && CSUIsManager.s_MainPanel.name != "InterfaceFighting"; i++)
        {
            CSInterfaceStory story = Object.FindObjectOfType<CSInterfaceStory>();
            if (story != null)
            {
                Engine.Click(story, "Next");
            }
            Engine.Frames(2);
        }
        return Fight();
    }

    // The player knocked out: the game over, its result shown and reported as the game does.
    static void Lose(CSGameManager game)
    {
        game.OnGameOverEvent(ROLE_TYPE.PLAYER);
        game.OnGameOverShowUI();
    }

    // The fight won (the opponent knocked out) or lost, reported, and its result's screen left by its Next.
    static void End(CSGameManager game, bool won)
    {
        if (won)
        {
            game.m_RolePlayer.ChangeState((int)ROLE_STATE.WIN);
        }
        game.OnGameOverEvent(won ? ROLE_TYPE.ENEMY : ROLE_TYPE.PLAYER);
        game.OnGameOverShowUI();
        Engine.Until(() => CSUIsManager.s_MainPanel.name.StartsWith("InterfaceGameOver_"));
        Engine.Frames(60);
        Engine.Click(CSUIsManager.s_MainPanel, "Box/BtnNext");
        Engine.Frames(60);
    }

    // The assassin event's screen, by the lobby's button, and its battle button.
    static void AssassinBattle()
    {
        Engine.Click(CSInterfaceLobby.s_instance, "ASSASSIN/Button");
        Engine.Until(() => Object.FindObjectOfType<CSInterfaceAssassin>() != null);
        Engine.Frames(30);
        Engine.Click(Object.FindObjectOfType<CSInterfaceAssassin>().m_BattleBtn, "Button");
    }

    // A purchase by the screen's button, confirmed in its choice box: the diamonds it takes are the price the box asks,
    // which it returns.
    static int Bought(Component screen, string button)
    {
        Engine.Until(() => !CSMessageWaitServer.s_instance.m_Panel.gameObject.activeSelf);     // the screen's data arrived: nothing covers it
        return Paid(() =>
        {
            Engine.Click(screen, button);
            int price = PriceAsked();
            Engine.Click(CSMessageChoose.s_instance, "BtnOK");
            return price;
        });
    }

    // A purchase made by the user's clicks, which answer the price shown: the diamonds it takes are that price.
    static int Paid(System.Func<int> buy)
    {
        int diamonds = CSDataCenter.m_PKHallRoad.Coin_Virtual;
        int price = buy();
        Engine.Until(() => CSDataCenter.m_PKHallRoad.Coin_Virtual != diamonds);
        Assert.Equal(diamonds - price, CSDataCenter.m_PKHallRoad.Coin_Virtual);
        return price;
    }

    // The price the choice box asks, its first coloured number.
    static int PriceAsked()
    {
        return int.Parse(System.Text.RegularExpressions.Regex.Match(CSMessageChoose.s_instance.m_Message.text, @"\](\d+)\[-\]").Groups[1].Value);
    }

    // The lobby, by the top bar's return.
    static void ToLobby()
    {
        while (CSInterfaceLobby.s_instance == null)
        {
            Engine.Click(CSInterfaceBasicInfo.s_instance, "All/Return");
            Engine.Frames(30);
        }
    }

    // The player's id as the settings show it.
    static string Account()
    {
        return SettingsTests.Open().transform.Find("Panel/Account").GetComponent<UILabel>().text;
    }

    // Her next login, after the settings' log out, by the login screen's login: her gym then.
    static PacketHallRoad LogInAgain(int port)
    {
        LogOut(port);
        Engine.Click(CSInterfaceLogin.s_instance, "BtnLogin");
        Engine.Click(CSInterfaceLogin.s_instance, "LoginPanel/Second_Binding/btn_Login");
        Engine.Until(() => CSInterfaceLobby.s_instance != null);
        Engine.Frames(30);
        return CSDataCenter.m_PKHallRoad;
    }

    // The settings' log out, back to the login screen, whose world is again the stand-in on that port.
    static void LogOut(int port)
    {
        Engine.Click(Object.FindObjectOfType<CSInterfaceSetting>() ?? SettingsTests.Open(), "Panel/LogOut");
        Engine.Until(() => CSInterfaceLogin.s_instance != null);
        Engine.Frames(1);
        OfflineGame.World(port);
        Engine.Until(() => CSInterfaceLogin.s_instance.transform.Find("BtnLogin").gameObject.activeInHierarchy);
    }
}
