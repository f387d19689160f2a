using System.IO;
using UnityEngine;
using Xunit;

// The boxer roster (InterfaceCharacter), from the boxing hall's Character button or the settings' role icon.
[Collection("Engine")]
public class CharacterTests
{
    // A boxer not yet bought is picked, picked again for the offer and bought: she becomes the active one, her
    // equipment tab shows what she wears; picking the first boxer switches back to her.
    [Fact]
    public void BoxerIsBoughtBecomesTheActiveOneAndTheFirstIsPickedBack()
    {
        OfflineGame.Login();
        Engine.Click(CSInterfaceLobby.s_instance, "HALLROAD/Button");
        Engine.Frames(30);
        Engine.Click(CSUIBoxingHallMenu.instance, "Contents/Character");
        Engine.Frames(30);
        int diamonds = CSDataCenter.m_PKHallRoad.Coin_Virtual;

        CSUISelectCharacter roster = BuyMia();

        Assert.Equal(diamonds - CSDatabase.instance.GetRoleInfoById("1100002").m_price, CSDataCenter.m_PKHallRoad.Coin_Virtual);
        Assert.True(CSDataCenter.m_PKHallRoad.m_ownRoles.ContainsKey("1100002"));
        Assert.Equal("1100002", CSDataCenter.m_PKHallRoad.Last_Use);
        Assert.Equal("1100002", CSDataCenter.m_PKRoleInfo.RoleID);
        Assert.Equal("0102006", CSDataCenter.m_PKRoleInfo.EquipIn[(int)CSDatabase.EquipOrder.Bikini]);

        Engine.Click(roster, "TagEquip");
        Assert.True(roster.transform.Find("Equips/Equip1").gameObject.activeSelf);
        Assert.False(roster.transform.Find("Attributes/Jab").gameObject.activeSelf);
        Assert.Equal("0102006", roster.m_UICharacterEquipScript[(int)CSDatabase.EquipOrder.Bikini].InventoryId);

        Engine.Click(roster, "Switchers/Switcher0");
        Assert.Equal("1100001", CSDataCenter.m_PKHallRoad.Last_Use);
        Assert.Equal("1100001", CSDataCenter.m_PKRoleInfo.RoleID);
        Assert.Equal(CSDatabase.instance.GetRoleInfoById("1100001").m_name, roster.m_CharacterName.text);

        Engine.Click(CSInterfaceBasicInfo.s_instance, "All/Return");
        Engine.Until(() => CSUISelectCharacter.instance == null);
    }

    // A bought boxer's voice pack, with asset bundles on: the roster's voice button asks, and the download screen
    // fetches her pack into the cache and closes; another boxer's pack stays on the server.
    [Fact]
    public void VoicePackOfABoughtBoxerIsDownloaded()
    {
        OfflineGame.Login();
        CSDataCenter.m_PKHallRoad.LV = 2;                                   // the settings' role icon opens the roster from level 2
        string folder = Path.Combine(Path.GetDirectoryName(Application.temporaryCachePath), "server");
        Directory.CreateDirectory(Path.Combine(folder, "Android"));
        File.WriteAllText(Path.Combine(folder, "Android", "AssetBundleList.txt"),
            "@default_version\t7\n@bundle\tRoleAudio_1100002\t0.5\n@version\t2\n@asset\tSound_Role_1100002_1\n"
            + "@bundle\tRoleAudio_1100003\t0.8\n@version\t2\n@asset\tSound_Role_1100003_1\n");
        byte[] pack = { 1, 2, 3 };
        File.WriteAllBytes(Path.Combine(folder, "Android", "RoleAudio_1100002.ab"), pack);
        File.WriteAllBytes(Path.Combine(folder, "Android", "RoleAudio_1100003.ab"), pack);
        int port;
        GameServer server = Engine.StartServer(out port, folder: folder);
        try
        {
            Engine.Click(SettingsTests.Open(), "Panel/Role");
            Engine.Until(() => CSUISelectCharacter.instance != null);
            Engine.Frames(30);
            CSUISelectCharacter roster = BuyMia();
            // bundles on and their index named, as a scene sets them; the host the settings name, on the test's server
            CSSceneManager.s_instance.m_UseAssetBoundle = true;
            AssetLoader.instance.m_databaseListFile = "AssetBundleList.txt";
            AssetLoader.instance.m_downloadHostURL = "http://127.0.0.1:" + port + "/Android/";

            Engine.Click(roster, "Audio");
            Engine.Until(() => CSMessageAskLoading.s_instance.m_Panel.gameObject.activeInHierarchy);
            Engine.Click(CSMessageAskLoading.s_instance, "Panel/BtnOK");
            Engine.Until(() => Object.FindObjectOfType<CSInterfaceDownloadRileAudio>() != null);
            Engine.Until(() => Object.FindObjectOfType<CSInterfaceDownloadRileAudio>() == null);

            string cache = Path.Combine(Application.temporaryCachePath, "AssetBundles");
            Assert.Equal(pack, File.ReadAllBytes(Path.Combine(cache, "RoleAudio_1100002.ab")));
            Assert.False(File.Exists(Path.Combine(cache, "RoleAudio_1100003.ab")));
            Assert.True(CSRoleAudio.s_instance.HasRoleAudioData("1100002"));
            Assert.False(roster.transform.Find("Audio").gameObject.activeSelf);
        }
        finally
        {
            server.Stop();
        }
    }

    // Mia, the second boxer, picked on the roster, picked again for the offer to buy her, and bought.
    static CSUISelectCharacter BuyMia()
    {
        CSUISelectCharacter roster = CSUISelectCharacter.instance;
        Engine.Click(roster, "Switchers/Switcher1");
        Engine.Click(roster, "Switchers/Switcher1");
        Engine.Click(CSMessageChoose.s_instance, "BtnOK");
        return roster;
    }
}
