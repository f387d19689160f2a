using System.IO;
using UnityEngine;
using Xunit;

// Asset bundles, when a scene turns m_UseAssetBoundle on: the download screen fetches the bundle index from the host the
// settings name, asks with the size to download, downloads the bundles into the cache with their versions, and the next
// start reuses them. The bundle host is the game-server stand-in, in-process on a free port, serving a folder of the test.
[Collection("Engine")]
public class BundleTests
{
    [Fact]
    public void DownloadScreenCachesTheBundlesAndTheNextStartReusesThem()
    {
        Engine.Reset();
        string folder = Path.Combine(Path.GetDirectoryName(Application.temporaryCachePath), "server");
        string served = Path.Combine(folder, "Android", "Prefab_Effect.ab");
        Directory.CreateDirectory(Path.GetDirectoryName(served));
        File.WriteAllText(Path.Combine(folder, "Android", "AssetBundleList.txt"),
            "@default_version\t7\n@bundle\tPrefab_Effect\t1.5\n@version\t3\n@asset\tPrefab_Effect_Hit\n");
        byte[] bundle = { 1, 2, 3, 4 };
        File.WriteAllBytes(served, bundle);
        int port;
        GameServer server = Engine.StartServer(out port, folder: folder);
        try
        {
            Launch(port);
            Engine.ChooseLanguage();
            Engine.Until(() => CSMessageAskLoading.s_instance != null && CSMessageAskLoading.s_instance.m_Content.text != "");
            Assert.True(CSMessageAskLoading.s_instance.m_Panel.gameObject.activeSelf);
            Assert.Contains("1.50", CSMessageAskLoading.s_instance.m_Content.text);

            CSMessageAskLoading.s_instance.m_Panel.transform.Find("BtnOK").gameObject.SendMessage("OnClick");
            Engine.Until(() => CSInterfaceLogin.s_instance != null);

            string cached = Path.Combine(Application.temporaryCachePath, "AssetBundles", "Prefab_Effect.ab");
            Assert.Equal(bundle, File.ReadAllBytes(cached));
            Assert.Equal(0f, AssetLoader.instance.CheckDownloadFileSize());     // the cached version is the index's
            Assert.Equal(7, PlayerPrefs.GetInt("VersionAB"));

            // the next start, same versions: nothing asked, nothing downloaded (the server's copy changed, the cache's not)
            File.WriteAllBytes(served, new byte[] { 9 });
            Host.Reset();
            Launch(port);
            Engine.Until(() => CSInterfaceLogin.s_instance != null);

            Assert.True(AssetLoader.instance.isReady);                          // the index was read again
            Assert.False(CSMessageAskLoading.s_instance.m_Panel.gameObject.activeSelf);
            Assert.Equal(bundle, File.ReadAllBytes(cached));
        }
        finally
        {
            server.Stop();
        }
    }

    // The program's start with bundles on, as a scene sets them; the settings (as the settings zip leaves them in the
    // cache folder) name the test's server as the download host.
    static void Launch(int port)
    {
        string settings = File.ReadAllText(Path.Combine(Application.dataPath, "BoxingAngel/Resources/Data/Setting/Android_connect_info.txt"));
        File.WriteAllText(Path.Combine(Application.temporaryCachePath, "Android_connect_info.txt"), settings.Replace("127.0.0.1:8080", "127.0.0.1:" + port));
        Program.CreateFirstScene();
        CSSceneManager.s_instance.m_UseAssetBoundle = true;
    }
}
