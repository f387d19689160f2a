using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// A world whose game data comes from its server (network_info column 6 = 1) downloads FileVersion, FileIndex
// and the tables they list into the cache at login, and CSDatabase then reads the downloaded tables.
[Collection("Engine")]
public class DataDownloadTests
{
    [Fact]
    public void ServerWorldDownloadsItsChangedTableAtLoginAndTheDatabaseReadsIt()
    {
        Engine.Reset();
        string folder = Path.Combine(Path.GetTempPath(), "BoxingAngelTests", Path.GetRandomFileName());
        Directory.CreateDirectory(folder);
        string shipped = File.ReadAllText(Path.Combine(Application.dataPath, "BoxingAngel/Resources/Data/role_info.txt"));
        File.WriteAllText(Path.Combine(folder, "role_info.txt"), shipped.Replace("\tMia\t", "\tMaya\t"));
        File.WriteAllText(Path.Combine(folder, "FileVersion.txt"), "role_info\t2\n");
        File.WriteAllText(Path.Combine(folder, "FileIndex.txt"), "role_info\t2\n");
        int port;
        GameServer server = Engine.StartServer(out port, folder: folder);
        bool loggedIn = false;
        Action<int, List<CSRespondData.Role>> onRoles = (res, roles) => loggedIn = res == 0;
        GetOtherRolesS2C.onRespond += onRoles;
        try
        {
            OfflineGame.ToLoginScreen();
            // the shipped online world, pointed at the test's server, its data coming from there
            CSNetwork world = CSDatabase.instance.GetNetworkInfoDataByID(1).Copy();
            world.m_IP = "127.0.0.1:" + port;
            world.m_FileUrl = world.m_FileIP = "http://127.0.0.1:" + port + "/";
            world.m_ResourcesDataType = CSSceneManager.ResourcesDataType.Server;
            CSNetworkManager.s_instance.SetNetwork(world);

            OfflineGame.Register("loader" + port);
            Engine.CreatePlayer();
            Engine.Until(() => loggedIn);

            Assert.True(File.Exists(Path.Combine(Application.temporaryCachePath, "FileIndex.txt")));
            Assert.Contains("\tMaya\t", File.ReadAllText(Path.Combine(Application.temporaryCachePath, "role_info.txt")));
            Assert.Equal("Maya", CSDatabase.instance.GetRoleInfoById("1100002").m_name);
        }
        finally
        {
            GetOtherRolesS2C.onRespond -= onRoles;
            server.Stop();
            Directory.Delete(folder, true);
        }
    }
}
