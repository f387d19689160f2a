using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class LanguageTests
{
    // Each language table, read as CSLocalization reads it, holds every key the code asks for: the literal keys of
    // Localization.Get("...") in src and the keys the code composes from the shipped tables' values. (Presence, not
    // Localization.Get(key) != key: rows such as "OK" have their key as text.)
    [Fact]
    public void EveryLanguageTableHoldsEveryKeyTheCodeAsksFor()
    {
        Engine.Reset();
        Program.CreateFirstScene();
        CSLocalization.instance = new CSLocalization();
        CSDatabase.instance.LoadData();

        // A literal with an escape is a message in place of a key (CSDataManager's line-broken text): no row holds it.
        Regex call = new Regex("Localization\\.Get\\s*\\(\\s*\"([^\"\\\\]+)\"\\s*\\)");
        HashSet<string> keys = new HashSet<string>(Directory.GetFiles(Path.Combine(Application.dataPath, ".."), "*.cs", SearchOption.AllDirectories)
            .SelectMany(file => call.Matches(File.ReadAllText(file)).Select(match => match.Groups[1].Value)));
        foreach (CSDatabase.ChapterInfo chapter in CSDatabase.instance.GetChapterTable().Values)
        {
            keys.Add("ChapterConditionType_" + chapter.m_ConditionType);                   // CSInterfaceFighting, assassin game over
            keys.Add("ChapterResultType_" + chapter.m_ConditionType);                      // CSInterfaceGame
            if (chapter.m_Type != CSDatabase.CSChapterType.Dream)
            {
                keys.Add("Chapter" + chapter.m_Chapter);                                   // CSInterfaceMapGeneral
            }
            if (chapter.m_Type == CSDatabase.CSChapterType.Special || chapter.m_Type == CSDatabase.CSChapterType.OutSide)
            {
                keys.Add("SpecialDifficulty_" + chapter.m_Mode);                           // CSInterfaceSpecialItem
            }
            foreach (DayOfWeek day in CSDatabase.instance.GetChapterOpen((int)chapter.m_Type, chapter.m_Chapter))
            {
                keys.Add("Message_OpenTime" + day);                                        // CSInterfaceSpecialButton
            }
        }
        keys.UnionWith(CSDatabase.instance.m_TutorialAndLocData.Values.Select(unlock => unlock.m_LanguageKey));    // CSMessageUnlock
        foreach (CSDatabase.CSTutorialAndLock unlock in CSDatabase.instance.m_TutorialAndLocData.Values.Where(unlock => unlock.m_HasTutorial))
        {
            // CSTutorialManager loads the tutorial's stage by its name; a step shows its text key (CSTutorial.ShowText)
            CSTutorialStage stage = Resources.Load<GameObject>("Prefab/UIs/Tutorial/TutorialPanel_" + unlock.m_ID).GetComponent<CSTutorialStage>();
            keys.UnionWith(stage.m_AllTutorial.Where(step => step.m_TutorialText != null).Select(step => step.m_TalkLocalizeKey));
        }
        keys.UnionWith(Enum.GetValues(typeof(ActivityType)).Cast<ActivityType>().Select(CSDatabase.instance.GetActivityTypeData)
            .Where(type => type != null && type.m_ShowReward != string.Empty).Select(type => type.m_ShowReward)); // CSInterfaceActivityReward
        CSDatabase.EventTimeTable times = (CSDatabase.EventTimeTable)typeof(CSDatabase)
            .GetField("m_eventTimeTable", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(CSDatabase.instance);
        keys.UnionWith(times.Values.SelectMany(list => list).Select(time => "Store_Note_" + time.m_TimeString));   // CSInterfaceStore

        foreach (string table in CSSceneManager.s_instance.GetLanguageTxt())
        {
            HashSet<string> rows = new HashSet<string>();
            CSDatabase.instance.ParseTextData(CSDatabase.instance.LoadTextData(table, string.Empty, true), fields => rows.Add(fields[0]));
            Assert.Empty(keys.Where(key => !rows.Contains(key)).Select(key => table + ": " + key));
        }
    }
}
