using UnityEngine;
using Xunit;

[Collection("Engine")]
public class TrainingTests
{
    // TutorialAndLock opens training at level 2 and its skill tab at 3, the logistics with the coach at 5: below them the
    // hall's Training and Logistics buttons and the tab only say the level they need.
    [Fact]
    public void TrainingItsSkillTabAndTheLogisticsOpenAtTheirLevels()
    {
        OfflineGame.Login();
        CSDataCenter.m_PKHallRoad.LV = 1;
        CSUIBoxingHallMenu hall = OfflineGame.Hall();
        Engine.Click(hall, "Contents/Logistics");
        Engine.Frames(30);
        Assert.Null(CSUILogisticsPanel.instance);
        Assert.Equal(Needs(5), OfflineGame.Message());
        Engine.Click(hall, "Contents/Training");
        Engine.Frames(30);
        Assert.Null(CSUITrainingPanel.instance);
        Assert.Equal(Needs(2), OfflineGame.Message());

        CSDataCenter.m_PKHallRoad.LV = 2;
        Engine.Click(hall, "Contents/Training");
        Engine.Frames(30);
        Engine.Click(CSUITrainingMenu.instance, "Contents/Skill");
        Engine.Frames(30);
        Assert.True(CSUITrainingContents.instance.gameObject.activeSelf);
        Assert.False(CSUITrainingSuperSkillContents.instance.gameObject.activeSelf);
        Assert.Equal(Needs(3), OfflineGame.Message());

        CSDataCenter.m_PKHallRoad.LV = 3;
        Engine.Click(CSUITrainingMenu.instance, "Contents/Skill");
        Engine.Frames(30);
        Assert.False(CSUITrainingContents.instance.gameObject.activeSelf);
        Assert.Equal(new[] { "0301001", "0301002", "0301003" },
            System.Array.ConvertAll(CSUITrainingSuperSkillContents.instance.GetComponentsInChildren<CSUITrainingSuperSkillItem>(false), item => item.skillInfo.m_id));
    }

    // The Angel Uppercut (0301003, not owned; bought from level 3, skill_info's limit_lv, when the skill tab opens) bought
    // on the skill tab for the price it shows, then its first strength learned on its learning panel for the points and
    // gold skill_growth_mode_info asks.
    [Fact]
    public void ASkillIsBoughtThenLearnedOnTheSkillTab()
    {
        OfflineGame.Login();
        Engine.Click(OfflineGame.Hall(), "Contents/Training");
        Engine.Frames(30);
        Engine.Click(CSUITrainingMenu.instance, "Contents/Skill");
        Engine.Frames(30);
        CSUITrainingSuperSkillItem upper = System.Array.Find(CSUITrainingSuperSkillContents.instance.GetComponentsInChildren<CSUITrainingSuperSkillItem>(false),
            item => item.skillInfo.m_id == "0301003");
        CSDatabase.SkillInfo skill = upper.skillInfo;
        int price = int.Parse(upper.transform.Find("GoldPanel/Gold").GetComponent<UILabel>().text);
        int gold = CSDataCenter.m_PKHallRoad.Coin_General;

        Engine.Click(upper, "Train");
        Engine.Click(CSMessageChoose.s_instance, "BtnOK");
        Assert.Equal(1, skill.skilllv);
        Assert.Equal(gold - price, CSDataCenter.m_PKHallRoad.Coin_General);

        Engine.Click(upper, "Train");
        Engine.Frames(30);
        CSDatabase.SkillEffect strength = CSDatabase.instance.GetCanLevelUpAttribute(skill.m_id, skill.m_CanLevelUpSkillEffects[0]);
        CSDatabase.LevelUpSkillCost cost = CSDatabase.instance.GetSkillLevelCost(strength.m_LevelUpModeCode, strength.Lv);
        int points = CSDataCenter.m_PKHallRoad.PT_Amount;
        gold = CSDataCenter.m_PKHallRoad.Coin_General;
        Engine.Click(CSUITrainingSuperSkillLearnPanel.instance, "Contents/Learn0/Add");

        Assert.Equal(2, strength.Lv);
        Assert.Equal(points - cost.m_TrainPointRequire, CSDataCenter.m_PKHallRoad.PT_Amount);
        Assert.Equal(gold - cost.m_CoinRequire, CSDataCenter.m_PKHallRoad.Coin_General);
        Assert.Equal(Localization.Get("LvText") + "2", CSUITrainingSuperSkillLearnPanel.instance.transform.Find("Contents/Learn0/Level").GetComponent<UILabel>().text);

        // online, a learning the server refuses: the growth's Add clicked again asks one level of it again
        Loopback server = OfflineGame.GoOnline();
        Engine.Click(CSUITrainingSuperSkillLearnPanel.instance, "Contents/Learn0/Add");
        server.Reply("LevelUpSkillS2C", OfflineGame.Error(1022));
        Engine.Click(CSUITrainingSuperSkillLearnPanel.instance, "Contents/Learn0/Add");
        Assert.Equal(new[] { 1 }, System.Array.ConvertAll(((System.Collections.ArrayList)server.Sent("LevelUpSkillC2S")[CSSharedData.STRENGTHEN_PROP]).ToArray(), System.Convert.ToInt32));
        Assert.Equal(2, strength.Lv);
    }

    // A skill's information, from its Hints button on the equipment screen's skill list. The Rapid Jabs and the Spinning
    // Hook both deal damage: each one's information shows its own numbers.
    [Fact]
    public void ASkillsInformationShowsFromTheEquipmentSkillList()
    {
        OfflineGame.Login();
        Engine.Click(OfflineGame.Hall(), "Contents/Equipment");
        Engine.Frames(30);
        Engine.Click(CSUICategory.instance, "Contents/Skill");
        Engine.Frames(30);
        CSUIInventoryItemSkill[] skills = Object.FindObjectOfType<CSUIInventory>().GetComponentsInChildren<CSUIInventoryItemSkill>(false);
        CSUIInventoryItemSkill skill = skills[0];

        Engine.Click(skill, "Hints");
        Engine.Frames(30);
        Assert.Equal(skill.baseInfo.m_name, CSUISkillInfoPanel.instance.transform.Find("Contents/Name").GetComponent<UILabel>().text);
        ShowsItsNumbers((CSDatabase.SkillInfo)skill.baseInfo);

        Engine.Click(CSUISkillInfoPanel.instance, "Contents/Close");
        Engine.Frames(30);
        Assert.Null(CSUISkillInfoPanel.instance);

        Engine.Click(skills[1], "Hints");
        Engine.Frames(30);
        ShowsItsNumbers((CSDatabase.SkillInfo)skills[1].baseInfo);
    }

    // The information panel's effects: each of the skill's effects with its number in green.
    static void ShowsItsNumbers(CSDatabase.SkillInfo info)
    {
        string shown = CSUISkillInfoPanel.instance.transform.Find("Contents/Description2").GetComponent<UILabel>().text;
        Assert.StartsWith("[FF2A71]", shown);                        // the panel's colour, given 0-255
        foreach (CSDatabase.SkillEffect effect in info.m_effect)
        {
            Assert.Contains("[00CC00]" + effect.m_value + "[-]", shown);
        }
    }

    // What a locked button says.
    static string Needs(int level)
    {
        return string.Format("{0} {1} {2}", Localization.Get("Gym Lv Req:"), CSMessage.s_Color + level + "[-]", Localization.Get("Unlock"));
    }
}
