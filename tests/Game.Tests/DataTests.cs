/*
 * Checks how CSDatabase loads its tables and answers rule lookups from the shipped data. Each test
 * starts from Engine.Reset. It then loads the tables the way the login does (LoadTables), or runs
 * the offline login (LogInOffline), which fills CSDataCenter.m_PKHallRoad with the player state
 * that the lock, star-up and quality-up checks read. The source set on the scene manager decides
 * whether a table found in temporaryCachePath replaces the built-in one.
 */
using System.IO;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class DataTests
{
    // The program's first scene (CSSceneManager names the data source) and the tables loaded as the login loads them.
    static void LoadTables(CSSceneManager.ResourcesDataType source = CSSceneManager.ResourcesDataType.Resource)
    {
        Program.CreateFirstScene();
        // CreateFirstScene must run first so the scene manager exists. The source must be set
        // before LoadData, because the Resource and Server cases below read different copies of
        // the same table.
        CSSceneManager.s_instance.m_DataType = source;
        CSLocalization.instance = new CSLocalization();
        CSDatabase.instance.LoadData();
    }

    // The program's start up to its login screen, then logging in there on the offline world of network_info (id 2):
    // LoadData, then the pseudo reply of CSInterfaceLogin.SendLogin into CSDataCenter.SetDataWithLoginResult.
    static void LogInOffline()
    {
        OfflineGame.ToLoginScreen();
        CSNetworkManager.s_instance.SetNetwork(2);
        CSInterfaceLogin.s_instance.LoginGmaeServer();
        // The login reply is applied over frames. Setting m_PKHallRoad is the sign that it
        // arrived, and the wait gives up after 60 frames, leaving later asserts to fail.
        for (int i = 0; i < 60 && CSDataCenter.m_PKHallRoad == null; i++)
        {
            Engine.Frames(1);
        }
    }

    [Theory]
    [InlineData(CSSceneManager.ResourcesDataType.Resource, "Mia")]
    [InlineData(CSSceneManager.ResourcesDataType.Server, "Maya")]
    public void DownloadedTablesInTheCacheWinOverTheBuiltInOnesUnlessTheWorldUsesBuiltInData(CSSceneManager.ResourcesDataType source, string name)
    {
        Engine.Reset();
        string shipped = File.ReadAllText(Path.Combine(Application.dataPath, "BoxingAngel/Resources/Data/role_info.txt"));
        // Puts a copy of role_info where a downloaded table would lie, differing only in Mia
        // becoming Maya, so the role's name shows which copy LoadData read.
        File.WriteAllText(Path.Combine(Application.temporaryCachePath, "role_info.txt"), shipped.Replace("\tMia\t", "\tMaya\t"));

        LoadTables(source);

        Assert.False(CSDatabase.s_IsDataError);
        // With Resource the shipped Mia wins even though the cached file exists; with Server the
        // cached Maya does.
        Assert.Equal(name, CSDatabase.instance.GetRoleInfoById("1100002").m_name);
    }

    [Theory]
    [InlineData("0103006", CSDatabase.DataType.Equipment)]
    [InlineData("9901001", CSDatabase.DataType.None)]
    [InlineData("", CSDatabase.DataType.None)]
    public void IdIsClassifiedByItsPrefix(string id, CSDatabase.DataType type)
    {
        Engine.Reset();

        // The leading digits classify the id: 0103006 is Equipment, 9901001 matches no kind, and
        // an empty id gives None rather than throwing.
        Assert.Equal(type, CSDatabase.instance.GetDataTypeById(id));
    }

    // TutorialAndLock: PVP is a level lock (type 2) opening at gym level 8.
    [Theory]
    [InlineData(true, 7, true)]
    [InlineData(true, 8, false)]
    [InlineData(false, 1, false)]
    public void LevelLockHoldsBelowTheTablesLevel(bool lockSystem, int level, bool locked)
    {
        Engine.Reset();
        LoadTables();
        // With m_LockSystem false, PVP reads as open even at level 1.
        CSSceneManager.s_instance.m_LockSystem = lockSystem;
        CSRespondData.Player player = new CSRespondData.Player();
        player.lv = level;
        player.coin.AddRange(new[] { 0, 0, 0, 0 });
        // The lock check reads the player's level through CSDataCenter.m_PKHallRoad, so the test
        // player is installed there.
        CSDataCenter.m_PKHallRoad = new PacketHallRoad(player);

        // Level 7 is below the opening level 8, so PVP is locked; at exactly 8 it is open.
        Assert.Equal(locked, CSDatabase.instance.GetLockResult(CSDatabase.LockType.PVP));
    }

    [Fact]
    public void StarUpNeedsTheFragmentsTheTableAsksForTheNextStar()
    {
        Engine.Reset();
        LogInOffline();   // owns every equipment at its init_lv 1, and 50 of each fragment
        CSDatabase db = CSDatabase.instance;

        CSDatabase.InventoryInfo training = db.GetInventoryInfoById("0103006");   // fragment 0501001: 10, 20, 30, 40, 50
        Assert.True(db.CheckStarUp(training));
        // Leaves 19 of the 50 fragments, one short of the 20 the table asks for the star after
        // level 1.
        db.SetItemData("0501001", -31);
        Assert.False(db.CheckStarUp(training));

        CSDatabase.InventoryInfo iron = db.GetInventoryInfoById("0103007");       // fragment 0505007: 10, 20, 30, then none
        // At level 3 the table lists no further fragment amount, so the check refuses however many
        // fragments are owned.
        iron.m_lv = 3;
        Assert.False(db.CheckStarUp(iron));
    }

    [Fact]
    public void QualityUpNeedsEverySlotFilledAndAQualityLeft()
    {
        Engine.Reset();
        LogInOffline();
        CSDatabase.InventoryInfo gloves = CSDatabase.instance.GetInventoryInfoById("0103006");
        gloves.m_QualityMax = 5;
        gloves.Quality = 3;
        gloves.Slot.Clear();
        gloves.Slot.AddRange(new[] { "0201001", "0201001", "0201001", "0201001", "0201001", "0201001" });
        // Quality 3 is below the maximum of 5 and all six slots hold an item, so the upgrade is
        // allowed.
        Assert.True(CSDatabase.instance.CheckQualityUp(gloves));

        gloves.Slot[5] = "";
        // A single empty slot is enough to refuse.
        Assert.False(CSDatabase.instance.CheckQualityUp(gloves));

        gloves.Slot[5] = "0201001";
        // With every slot filled again, quality at its maximum still refuses.
        gloves.Quality = 5;
        Assert.False(CSDatabase.instance.CheckQualityUp(gloves));
    }
}
