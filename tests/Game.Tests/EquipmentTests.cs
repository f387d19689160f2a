/*
 * Drives the hall's screens through user clicks and pushed server replies, then checks the shared
 * data center and database for the outcome: staff worn, starred up and taken off; mail read and
 * collected; gear and suits worn; an item sold; a point trained; a skill chosen; a friend request
 * answered; and refused replies leaving everything unchanged. Every test starts with
 * OfflineGame.Login and reaches its screen through Engine.Click followed by Engine.Frames, so each
 * screen has had frames to appear before its buttons are looked up. Tests that involve the server
 * get a Loopback, push messages with Reply and read what the game sent with Sent. The private
 * helpers at the end open the logistics screen, run an upgrade, build the mail and friend JSON
 * pushes, and find the shown mail and friend items.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The Engine collection runs these tests one at a time, because they all read and write the same
/// static fields, such as CSDataCenter.m_PKRoleInfo and the screens' instance fields.
/// </summary>
[Collection("Engine")]
public class EquipmentTests
{
    [Fact]
    public void LogisticsStaffIsWornAndTakenOff()
    {
        OfflineGame.Login();
        CSUILogisticsItem trainer = Logistics();
        // LogisticsType is offset by one from the Logistics array's index, so the trainer's slot
        // is its value minus one; the same offset is used for ProtectionStaff further down.
        int trainerSlot = (int)CSDatabase.LogisticsType.Trainer - 1;

        // Engine.Click finds a button by path under a screen, so the staff item is clicked through
        // its parent with its own name as the path.
        Engine.Click(trainer.transform.parent, trainer.name);

        // Wearing writes her id into the slot; her computed value must then show up as the extra
        // player exp of character control index 1.
        Assert.Equal("0401001", CSDataCenter.m_PKRoleInfo.Logistics[trainerSlot]);
        Assert.Equal(CSDatabase.instance.CalculateLogisticsValue(trainer.itemInfo),
            CSCharManager.instance.m_CSCharControl[1].m_RoleInfoAddition.m_AddPlayerExp);

        // Inactive slots are included so that indexing by the slot number does not shift when some
        // slots are hidden.
        CSUILogisticsSlot slot = CSUILogisticsEquiped.instance.GetComponentsInChildren<CSUILogisticsSlot>(true)[trainerSlot];
        Engine.Click(CSUILogisticsEquiped.instance, slot.name);

        // Taking her off leaves an empty string in the slot.
        Assert.Equal(string.Empty, CSDataCenter.m_PKRoleInfo.Logistics[trainerSlot]);
    }

    [Fact]
    public void StarUpOfAStaffSpendsFragmentsAndGold()
    {
        OfflineGame.Login();
        CSUILogisticsItem trainer = Logistics();
        // The info and fragment objects are kept, so the assertions after Upgrade read their
        // fields as changed in place.
        CSDatabase.LogisticsInfo info = trainer.itemInfo;
        CSDatabase.FragmentInfo fragment = CSDatabase.instance.GetFragmentInfoById(info.m_CombineFrom);
        // The level is read before the upgrade because m_condition and m_combineCostPrice are
        // indexed by the level being left; at level 1, for example, the star costs m_condition[1]
        // fragments and m_combineCostPrice[1] gold.
        int lv = info.m_lv;
        int fragments = fragment.Amount;
        int gold = CSDataCenter.m_PKHallRoad.Coin_General;

        Upgrade(trainer);

        Assert.Equal(lv + 1, info.m_lv);
        Assert.Equal(fragments - fragment.m_condition[lv], fragment.Amount);
        Assert.Equal(gold - fragment.m_combineCostPrice[lv], CSDataCenter.m_PKHallRoad.Coin_General);
    }

    // The protection staff tab lists the bodyguard (equip_info 0402001), whose fragments (fragment_info 0504002) are
    // enough for her next star, and wears her in her slot.
    [Fact]
    public void TheBodyguardIsWornFromTheProtectionStaffTab()
    {
        OfflineGame.Login();
        Logistics();
        Engine.Click(CSUILogisticsMenu.instance, "Contents/ProtectionStaff");
        Engine.Frames(10);
        // The tab's first listed item is taken as its member.
        CSUILogisticsItem guard = CSUILogisticsItemList.instance.GetComponentInChildren<CSUILogisticsItem>();
        CSDatabase.FragmentInfo fragment = CSDatabase.instance.GetFragmentInfoById(guard.itemInfo.m_CombineFrom);

        Engine.Click(guard.transform.parent, guard.name);

        Assert.Equal("0402001", guard.itemInfo.m_id);
        Assert.Equal("0504002", fragment.m_id);
        // The hint icon's sprite is checked together with a fragment count that meets the
        // condition of her current level.
        Assert.True(fragment.Amount >= fragment.m_condition[guard.itemInfo.m_lv]);
        Assert.Equal("Exclmark", guard.transform.Find("Hints/Icon").GetComponent<UISprite>().spriteName);
        Assert.Equal("0402001", CSDataCenter.m_PKRoleInfo.Logistics[(int)CSDatabase.LogisticsType.ProtectionStaff - 1]);
    }

    // The other staff tabs list their member too (the cheer team, the mouthguard and the campstool, equip_info 0403001 to
    // 0405001), each with her fragments (fragment_info 0504003 to 0504005).
    [Fact]
    public void EachStaffTabListsItsMember()
    {
        OfflineGame.Login();
        Logistics();
        // Each pair is a tab button under Contents and the equip_info id of its first item; that
        // item's fragment must name the same id as its corresponding equipment.
        foreach (string[] tab in new[] { new[] { "Cheerleading", "0403001" }, new[] { "Mouthguard", "0404001" }, new[] { "FoldingStool", "0405001" } })
        {
            Engine.Click(CSUILogisticsMenu.instance, "Contents/" + tab[0]);
            Engine.Frames(10);
            CSUILogisticsItem staff = CSUILogisticsItemList.instance.GetComponentInChildren<CSUILogisticsItem>();

            Assert.Equal(tab[1], staff.itemInfo.m_id);
            Assert.Equal(tab[1], CSDatabase.instance.GetFragmentInfoById(staff.itemInfo.m_CombineFrom).m_correspondingEquipment);
        }
    }

    [Fact]
    public void MailIsReadAndItsAttachmentCollected()
    {
        OfflineGame.Login();
        Loopback server = Loopback.Connect();
        // Both mails are pushed before the mailbox opens, so its list already holds them: 901
        // without an attachment, 902 with three of item 0201001.
        server.Reply("NoticeNewMailS2C", NewMail(901, string.Empty));
        server.Reply("NoticeNewMailS2C", NewMail(902, "{ \"id\": \"0201001\", \"amount\": 3 }"));
        int potions = CSDatabase.instance.GetItemAmount("0201001");
        Engine.Click(CSInterfaceLobby.s_instance, "MAIL/Button");
        Engine.Frames(2);
        CSInterfaceMailbox mailbox = Object.FindObjectOfType<CSInterfaceMailbox>();

        // The empty path clicks the mail item itself. The info panel is closed, and a frame
        // passes, before the second mail is opened.
        Engine.Click(MailItem(901), "");
        Engine.Click(mailbox, "Info/BtnClose");
        Engine.Frames(1);
        Engine.Click(MailItem(902), "");
        Engine.Click(mailbox, "Info/BtnGet");

        // The mail without an attachment stays in the dictionary marked Read, while the collected
        // one is removed, and the count read at the start rises by the attachment's 3.
        Assert.Equal(CSDataCenter.MailState.Read, CSDataCenter.s_instance.GetAllMail()[901].m_State);
        Assert.False(CSDataCenter.s_instance.GetAllMail().ContainsKey(902));
        Assert.Equal(potions + 3, CSDatabase.instance.GetItemAmount("0201001"));
    }

    // A gear picked in the equipment screen's list shows how it changes the boxer's values; its change button wears it.
    [Fact]
    public void GearIsWornFromTheList()
    {
        OfflineGame.Login();
        EquipmentScreen.Open("Bikini");
        int bikini = (int)CSDatabase.EquipOrder.Bikini;
        string worn = CSDataCenter.m_PKRoleInfo.EquipIn[bikini];
        CSPropertyValue before = CSDataCenter.GetRoleEquipPropertyValue(CSDataCenter.m_PKRoleInfo);
        // This is the Vigor difference between the new bikini and the worn one; for example, worn
        // 10 and new 14 give 4. The panel shows the absolute value, so a drop of 4 would also read
        // "4".
        int change = (int)CSDataCenter.GetEquipmentPropertyValue("0102006").Vigor - (int)CSDataCenter.GetEquipmentPropertyValue(worn).Vigor;

        EquipmentScreen.Click("0102006");
        Assert.Equal(Mathf.Abs(change).ToString(), CSUIRoleAttribute.instance.transform.Find("Contents/Vigor/Change/Value").GetComponent<UILabel>().text);
        EquipmentScreen.Click("0102006", "ChangePanel");

        Assert.Equal("0102006", CSDataCenter.m_PKRoleInfo.EquipIn[bikini]);
        // The total after wearing is the total before, minus the old piece and plus the new one;
        // the NotEqual that follows makes sure the two pieces differ, so a real change is checked.
        Assert.Equal(before.Vigor - CSDataCenter.GetEquipmentPropertyValue(worn).Vigor + CSDataCenter.GetEquipmentPropertyValue("0102006").Vigor,
            CSDataCenter.GetRoleEquipPropertyValue(CSDataCenter.m_PKRoleInfo).Vigor);
        Assert.NotEqual(before.Vigor, CSDataCenter.GetRoleEquipPropertyValue(CSDataCenter.m_PKRoleInfo).Vigor);
    }

    // A gear's detail, opened from its information screen, wears every owned piece of its suit: the starter set's
    // gloves and belt replace the iron gloves and the bare waist, and the suit's bonus (+5 jab defence) applies. The
    // belts' take-off item then takes the belt off again.
    [Fact]
    public void SuitIsWornFromTheDetailAndTheBeltTakenOffFromTheList()
    {
        OfflineGame.Login();
        EquipmentScreen.Open("Gloves");
        EquipmentScreen.Wear("0103007");
        Engine.Click(EquipmentScreen.Info("0103006"), "Contents/Detail");
        Engine.Frames(30);
        EquipmentScreen.Wear("0103006");                            // one piece from the list while the detail is open
        Assert.Equal("0103006", CSDataCenter.m_PKRoleInfo.EquipIn[(int)CSDatabase.EquipOrder.Gloves]);

        Engine.Click(CSUIEquipDetailPanel.instance, "Contents/Scroll/Suits/WearSuit");
        Engine.Frames(30);

        // The range takes the first five EquipIn slots as an array, in slot order.
        Assert.Equal(new[] { "0101006", "0102020", "0103006", "0104001", "0105006" }, CSDataCenter.m_PKRoleInfo.EquipIn[..5]);
        Assert.Equal(5f, CSDataCenter.GetEquipAddition(CSDataCenter.m_PKRoleInfo.EquipIn).Defense_Jab);
        Assert.Equal(Localization.Get("WearOwnSuit"), OfflineGame.Message());

        // Hook defence is read with the suit on, so taking off belt 0104001 must lower it by
        // exactly that belt's Defense_Hook; Click(null) picks the list's take-off item.
        float defense = CSDataCenter.GetRoleEquipPropertyValue(CSDataCenter.m_PKRoleInfo).Defense_Hook;
        EquipmentScreen.Tab("Waist");
        EquipmentScreen.Click(null);

        Assert.Equal(string.Empty, CSDataCenter.m_PKRoleInfo.EquipIn[(int)CSDatabase.EquipOrder.Waist]);
        Assert.Equal(defense - CSDataCenter.GetEquipmentPropertyValue("0104001").Defense_Hook, CSDataCenter.GetRoleEquipPropertyValue(CSDataCenter.m_PKRoleInfo).Defense_Hook);
    }

    [Fact]
    public void SellingAnItemPaysItsPrice()
    {
        OfflineGame.Login();
        Engine.Click(OfflineGame.Hall(), "Contents/Item");
        Engine.Frames(30);
        // The item list's first entry is sold once: its amount drops by one and the gold rises by
        // its m_sellPrice.
        CSDatabase.ItemInfo item = CSUIItemList.instance.GetComponentInChildren<CSUIItemListEntry>().itemInfo;
        int amount = item.Amount;
        int gold = CSDataCenter.m_PKHallRoad.Coin_General;

        Engine.Click(CSUIItemInfo.instance, "Contents/SellAndCombine/Sell");
        Engine.Frames(2);
        Engine.Click(CSUISellItemPanel.instance, "Contents/Sell");

        Assert.Equal(amount - 1, item.Amount);
        Assert.Equal(gold + item.m_sellPrice, CSDataCenter.m_PKHallRoad.Coin_General);
    }

    [Fact]
    public void TrainingAPointRaisesTheBoxersAttribute()
    {
        OfflineGame.Login();
        Engine.Click(OfflineGame.Hall(), "Contents/Training");
        Engine.Frames(30);
        int points = CSDataCenter.m_PKHallRoad.PT_Amount;
        // Trained sums all eight PT attributes, so one point raises the sum by one whichever
        // attribute the first item trains; the gold is only checked to drop.
        float trained = Trained(CSDataCenter.m_PKRoleInfo.PT);
        int gold = CSDataCenter.m_PKHallRoad.Coin_General;

        Engine.Click(CSUITrainingContents.instance.GetComponentInChildren<CSUITrainingItem>(), "Train");

        Assert.Equal(points - 1, CSDataCenter.m_PKHallRoad.PT_Amount);
        Assert.Equal(trained + 1, Trained(CSDataCenter.m_PKRoleInfo.PT));
        Assert.True(CSDataCenter.m_PKHallRoad.Coin_General < gold);
    }

    // The equipment screen's second skill tab: a boxer's own skill (Mia's uppercut) is not for sale there, it names
    // her instead of a buy button; once learned with her, picking it sends the choice for the server to apply.
    [Fact]
    public void SkillChoiceIsSentForTheServerToApply()
    {
        OfflineGame.Login();
        Loopback server = OfflineGame.GoOnline();
        List<int> replies = new List<int>();
        // onRespond is reached through the type, so the handler is kept in a variable to remove
        // that same delegate after the reply, leaving no subscriber for later tests.
        System.Action<int> onReply = replies.Add;
        EquipSkillS2C.onRespond += onReply;
        EquipmentScreen.Open("Skill2");

        EquipmentScreen.Click("0301003");
        Assert.False(CSUIRoleAttribute.instance.transform.Find("ContentsSkill/BuyPanel").gameObject.activeSelf);
        Assert.Contains("Mia", CSUIRoleAttribute.instance.transform.Find("ContentsSkill/LimitLevel").GetComponent<UILabel>().text);
        // While the skill is not yet learned, picking it sends no EquipSkillC2S.
        Assert.Null(server.Sent("EquipSkillC2S"));

        // The skill level is set straight on the database's skill info, without a server round
        // trip.
        CSDatabase.instance.GetSkillInfoById("0301003").skilllv = 1;                // learned with Mia
        EquipmentScreen.Click("0301003");
        // An error code of 0 is the accepted reply, which the handler records as the single value
        // 0.
        server.Reply("EquipSkillS2C", OfflineGame.Error(0));
        EquipSkillS2C.onRespond -= onReply;

        // The second skill tab is slot index 1, both in the sent message and in Nirvana_Use.
        Assert.Equal("0301003", server.Sent("EquipSkillC2S")[CSSharedData.ID]);
        Assert.Equal(1, System.Convert.ToInt32(server.Sent("EquipSkillC2S")[CSSharedData.INDEX]));
        Assert.Equal(new[] { 0 }, replies);
        Assert.Equal("0301003", CSDataCenter.m_PKRoleInfo.Nirvana_Use[1]);
    }

    [Fact]
    public void FriendRequestIsSentAndOneReceivedIsAnswered()
    {
        OfflineGame.Login();
        Loopback server = Loopback.Connect();
        server.Reply("NoticeUpdateFriendS2C", Friend(1));             // Mia asks to be friends
        Engine.Click(CSInterfaceLobby.s_instance, "FRIEND/Button");
        Engine.Frames(2);
        CSInterfaceFriend screen = CSInterfaceFriend.s_instance;

        Engine.Click(screen, "Types/Invite");
        // The invited entry is captured before its button is pressed, so DoesNotContain can check
        // that its item has left the list.
        CSFriendData invited = Shown().m_Data;
        Engine.Click(Shown(), "BtnInvite");
        Assert.Equal(Localization.Get("Friend_GetAskOK"), OfflineGame.Message());
        Assert.DoesNotContain(Object.FindObjectsByType<CSInterfaceFriendItem>(FindObjectsInactive.Exclude, FindObjectsSortMode.None), item => item.m_Data == invited);

        Engine.Click(screen, "Types/Request");
        Engine.Click(Shown(), "BtnAccepted");
        Assert.Equal(Localization.Get("Friend_AcceptedOK"), OfflineGame.Message());
        // Accepting removes Mia (id 777) from the requests at once, but she appears as a friend
        // only after the server's type 0 push.
        Assert.False(CSDataCenter.s_instance.GetFriendRequestData().ContainsKey("777"));
        server.Reply("NoticeUpdateFriendS2C", Friend(0));             // the server makes her a friend
        Assert.Equal("Mia", CSDataCenter.s_instance.GetFriendByID("777").m_Name);
    }

    [Fact]
    public void RefusedRepliesChangeNothing()
    {
        OfflineGame.Login();
        Loopback server = OfflineGame.GoOnline();
        int potions = CSDatabase.instance.GetItemAmount("0201001");
        server.Reply("NoticeNewMailS2C", NewMail(903, "{ \"id\": \"0201001\", \"amount\": 3 }"));
        Engine.Click(CSInterfaceLobby.s_instance, "MAIL/Button");
        Engine.Frames(2);
        CSInterfaceMailbox mailbox = Object.FindObjectOfType<CSInterfaceMailbox>();
        Engine.Click(MailItem(903), "");
        Engine.Click(mailbox, "Info/BtnGet");
        // Error 1002 refuses the collection: its message is shown, and mail 903 stays in the
        // dictionary.
        server.Reply("ReceiveMailAnnexS2C", OfflineGame.Error(1002));
        Assert.Equal("The attachments could not be collected", OfflineGame.Message());
        Assert.True(CSDataCenter.s_instance.GetAllMail().ContainsKey(903));

        CSUILogisticsItem trainer = Logistics();
        CSDatabase.FragmentInfo fragment = CSDatabase.instance.GetFragmentInfoById(trainer.itemInfo.m_CombineFrom);
        int lv = trainer.itemInfo.m_lv;
        int fragments = fragment.Amount;
        int gold = CSDataCenter.m_PKHallRoad.Coin_General;

        Engine.Click(trainer.transform.parent, trainer.name);
        server.Reply("SetupEquipS2C", OfflineGame.Error(1015));
        Assert.Equal(Localization.Get("SetupEquip_1015"), OfflineGame.Message());
        // The null fallback accepts a slot that was never set as well as an empty one.
        Assert.Equal(string.Empty, CSDataCenter.m_PKRoleInfo.Logistics[(int)CSDatabase.LogisticsType.Trainer - 1] ?? string.Empty);

        Upgrade(trainer);
        server.Reply("LevelUpEquipS2C", OfflineGame.Error(1016));
        Assert.Equal(Localization.Get("LevelUpEquip_1016"), OfflineGame.Message());

        // All values read before the three refused actions must be unchanged: level, fragments,
        // gold and potions.
        Assert.Equal(lv, trainer.itemInfo.m_lv);
        Assert.Equal(fragments, fragment.Amount);
        Assert.Equal(gold, CSDataCenter.m_PKHallRoad.Coin_General);
        Assert.Equal(potions, CSDatabase.instance.GetItemAmount("0201001"));
    }

    // The hall's logistics screen, on its first tab (the coach): its first staff member.
    static CSUILogisticsItem Logistics()
    {
        Engine.Click(OfflineGame.Hall(), "Contents/Logistics");
        // Ten frames let the list fill before its first item is taken.
        Engine.Frames(10);
        return CSUILogisticsItemList.instance.GetComponentInChildren<CSUILogisticsItem>();
    }

    // A staff member made or starred up from her information's upgrade button, the question answered yes.
    static void Upgrade(CSUILogisticsItem staff)
    {
        Engine.Click(staff, "Hints");
        // Two frames let the info panel appear before its upgrade button is looked up, because
        // Engine.Click requires the button to be active.
        Engine.Frames(2);
        Engine.Click(CSUIItemInfoPanel.instance, "Contents/BtnUpgrade");
        Engine.Click(CSMessageChoose.s_instance, "BtnOK");
    }

    static float Trained(CSPropertyValue pt)
    {
        return pt.Jab + pt.Hook + pt.Upper + pt.Spirit + pt.Vigor + pt.Defense_Jab + pt.Defense_Hook + pt.Defense_Upper;
    }

    // The server's push of a new unread mail.
    static Hashtable NewMail(long serial, string annex)
    {
        // The serial and the annex object are spliced into the JSON, so an empty annex gives an
        // empty attachment list; read_flag 0 makes the mail unread.
        return OfflineGame.Json("{ \"list\": [ { \"serial\": " + serial + ", \"sendTime\": 1700000000000, \"sender\": \"GM\", \"title\": \"Gift\", " +
            "\"content\": \"For you\", \"annex\": [ " + annex + " ], \"read_flag\": 0, \"expiryTime\": 4102444800000, \"content_parm\": \"\" } ] }");
    }

    // The server's push about Mia: type 1 a friend request, type 0 a friend.
    static Hashtable Friend(int type)
    {
        // The f_auid "777" is the id the friend test looks up after the pushes.
        return OfflineGame.Json("{ \"type\": " + type + ", \"action\": 0, \"f_auid\": \"777\", \"f_name\": \"Mia\", \"f_lv\": 5, " +
            "\"f_ltime\": 1700000000000, \"f_rid\": \"1100002\", \"give_flag\": 0 }");
    }

    static CSInterfaceFriendItem Shown()
    {
        // Index 0 fails when no friend item is shown; otherwise it takes the first one found.
        return Object.FindObjectsByType<CSInterfaceFriendItem>(FindObjectsInactive.Exclude, FindObjectsSortMode.None)[0];
    }

    static CSInterfaceMailboxItem MailItem(long serial)
    {
        foreach (CSInterfaceMailboxItem item in Object.FindObjectsByType<CSInterfaceMailboxItem>(FindObjectsInactive.Exclude, FindObjectsSortMode.None))
        {
            if (item.m_MailData.m_ID == serial)
            {
                return item;
            }
        }
        // Null is returned when no shown item has that serial, and the caller's click then fails.
        return null;
    }
}
