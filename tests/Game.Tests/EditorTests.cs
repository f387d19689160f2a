/*
 * Runs the data editor against a copy of the shipped data folder and checks that the editor and
 * the game read and write the same table files. The editor's scene is built from the EditorScene
 * description: one popup child per name in s_Popups replaces its POPUPS placeholder, and the
 * result is written as a prefab under a temporary Assets folder. Application.dataPath is then
 * pointed at that folder so both the editor and CSDatabase use the copy. After the editor saves,
 * the game is reset and loads from the same folder to see what was saved.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class EditorTests
{
    // The editor's scene (scenes are not written): the editor's scripts and the widgets they bind, as a view.
    const string EditorScene = @"{ ""name"": ""Editor"",
  ""components"": {
    ""CSEditorManager"": { ""m_VersionType"": ""VersionType"", ""m_MessageController"": ""Message"", ""m_MessageContent"": ""Message"" },
    ""CSEditorData"": { ""m_UIAtlas"": [], ""m_ListActionBody"": [], ""m_ListActionFace"": [], ""m_ListActionBody_New"": [],
                        ""m_ListActionFace_New"": [], ""m_ListEmoticons"": [] },
    ""CSEditorParseInfo"": {},
    ""CSEditorSaveInfo"": {},
    ""CSEditorCamera"": { ""m_Camera"": ""Camera"", ""m_Target"": ""Target"", ""m_Character"": ""Character"" },
    ""CSEditorUIInfo"": { ""m_ModeObject"": [ ""Mode"" ], ""m_ActionType"": ""ActionType"",
      ""m_PopupListActionFace"": ""ACTION_FACE"", ""m_PopupListEmoticons"": ""EMOTICONS"", ""m_PopupListActionBody"": ""ACTION_BODY"",
      ""m_PopupListHair"": ""HAIR"", ""m_PopupListBikini"": ""BIKINI"", ""m_PopupListGlove"": ""GLOVE"", ""m_PopupListWaist"": ""WAIST"",
      ""m_PopupListShoes"": ""SHOES"", ""m_PopupListDecoration"": ""DECORATION"", ""m_PopupListHeadgear"": ""HEADGEAR"",
      ""m_PopupListFace"": ""FACE"", ""m_PopupListBreast"": ""BREAST"", ""m_PopupListSkin"": ""SKIN"" } },
  ""children"": [
    { ""name"": ""VersionType"", ""components"": { ""UILabel"": {} } },
    { ""name"": ""Message"", ""components"": { ""UILabel"": {} } },
    { ""name"": ""ActionType"", ""components"": { ""UILabel"": {} } },
    { ""name"": ""Mode"" },
    { ""name"": ""Camera"", ""components"": { ""Camera"": {} } },
    { ""name"": ""Target"" },
    { ""name"": ""Character"", ""components"": { ""Animator"": {}, ""CSEditorAvatar"": {},
                                               ""CSEditorCharacter"": { ""m_AnimatorBody"": ""Character"", ""m_AnimatorController"": [ null ] } } },
    POPUPS ] }";

    /// <summary>
    /// Each name serves as the popup child's name, its m_Type and m_Value, and the target of the
    /// matching m_PopupList field in CSEditorUIInfo.
    /// </summary>
    static readonly string[] s_Popups = { "ACTION_FACE", "EMOTICONS", "ACTION_BODY", "HAIR", "BIKINI", "GLOVE", "WAIST", "SHOES",
        "DECORATION", "HEADGEAR", "FACE", "BREAST", "SKIN" };

    [Fact]
    public void EditorLoadsTheTablesAndSavesNpcInfoWhereTheGameReadsIt()
    {
        Engine.Reset();
        // A random folder per run keeps runs from sharing files; the last part is named Assets so
        // paths under dataPath resolve as in the project.
        string assets = Path.Combine(Path.GetTempPath(), "BoxingAngelTests", Path.GetRandomFileName(), "Assets");
        string data = Path.Combine(assets, "BoxingAngel", "Resources", "Data");
        // The editor's save writes into this copy, leaving the shipped tables untouched.
        CopyFolder(Path.Combine(Application.dataPath, "BoxingAngel", "Resources", "Data"), data);
        string popups = string.Join(",\n", s_Popups.Select(p => "{ \"name\": \"" + p + "\", \"components\": { \"UILabel\": {}, "
            + "\"CSEditorPopupList\": { \"m_Type\": \"" + p + "\", \"m_Value\": \"" + p + "\" } } }"));
        File.WriteAllText(Path.Combine(assets, "BoxingAngel", "Resources", "EditorScene.prefab"), EditorScene.Replace("POPUPS", popups));
        // Set only after copying from the real dataPath, since every later read and write resolves
        // against it.
        Application.dataPath = assets;

        // The editor starts: its manager reads equip_info and AvatarModule from the Resources folder 0.1 s after Start.
        Object.Instantiate(Resources.Load<GameObject>("EditorScene"));
        // Six frames cover the manager's read 0.1 s after Start.
        Engine.Frames(6);
        CSEditorData editor = CSEditorData.s_instance;
        Assert.Equal(new[] { "0101001", "0101006" }, editor.m_equipHair.Keys.OrderBy(k => k));
        Assert.Equal("CH00F001", editor.m_bodyFace["2201001"].m_Model);
        // The colour's B channel is stored on a 0 to 255 scale, here 210.
        Assert.Equal(210f, editor.m_bodyColor.Values.First().B);
        // The NPC being edited starts on the first hair 0101001 and face 2201001.
        Assert.Equal("0101001", editor.m_NpcInfo.m_EquipHair);
        Assert.Equal("2201001", editor.m_NpcInfo.m_BodyFace);
        Assert.Contains("0101006", CSEditorUIInfo.s_instance.m_PopupListHair.m_items);

        // The game reads the shipped npc_info from the same folder.
        Assert.NotNull(LoadGameData().GetNpcInfoById("2001001"));

        // The save writes npc_info there; it has no rows (OnSaveFile hands OnSaveFileToPath an empty array).
        CSEditorSaveInfo.s_instance.OnSaveFile();
        // OnFindFile resolves npc_info to the copied data folder, the same file the game loads.
        Assert.Equal(Path.Combine(data, "npc_info.txt"), CSEditorData.s_instance.OnFindFile("npc_info"));
        // OnSaveFile passes an empty array, so the file is written with no rows at all.
        Assert.Equal("", File.ReadAllText(Path.Combine(data, "npc_info.txt")));

        // The game, started anew on the same folder, reads back what the editor saved: no NPC.
        Engine.Reset();
        // Set again after Reset so the fresh game loads the saved copy.
        Application.dataPath = assets;
        Assert.Empty(LoadGameData().GetNpcTable());
        // An npc_info with no rows loads as an empty table and flags a data error.
        Assert.True(CSDatabase.s_IsDataError);
    }

    // What the login does once the world is chosen: the first scene's managers, then the tables.
    static CSDatabase LoadGameData()
    {
        Program.CreateFirstScene();
        // PreInit runs before LoadData, in the order the login uses.
        CSDatabase.instance.PreInit();
        CSDatabase.instance.LoadData();
        return CSDatabase.instance;
    }

    static void CopyFolder(string from, string to)
    {
        // Every file in every subfolder is copied, keeping its relative path.
        foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            string target = Path.Combine(to, Path.GetRelativePath(from, file));
            // The target folder is created first because File.Copy needs it to exist; without an
            // overwrite flag, File.Copy fails on a file that is already there.
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target);
        }
    }
}
