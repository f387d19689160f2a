using System.IO;
using System.IO.Compression;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class SettingsZipTests
{
    // A scene set to download the settings zip and check the channel version: the served zip's channelVersion either
    // matches the build (its feature flags are read, the login opens) or names a newer one (the update is asked for).
    [Theory]
    [InlineData("1.0.0", false)]
    [InlineData("1.1.0", true)]
    public void StartDownloadsTheSettingsZipChecksTheChannelVersionAndReadsTheFlags(string channelVersion, bool asksUpdate)
    {
        Engine.Reset();
        string folder = Path.Combine(Application.temporaryCachePath, "..", "server");
        Directory.CreateDirectory(folder);
        int port;
        GameServer server = Engine.StartServer(out port, folder: folder);
        string host = "http://127.0.0.1:" + port + "/";
        using (ZipArchive zip = ZipFile.Open(Path.Combine(folder, "Setting.zip"), ZipArchiveMode.Create))
        {
            // community, five star and the change-coin button on; the shipped settings have them off
            Entry(zip, "Android_connect_info", "1.0.0\t" + host + "\t1\t" + host + "news\t1\t1\t1\tCH00BC51\t" + host + "image/\t1\t1\t0\t0\t0\t0\t1\t1\t1\t1\t1");
            Entry(zip, "channelVersion", "1\t" + channelVersion + "\t" + host + "apk\t" + host + "rate\t" + host + "feedback\tnetwork_info\t1");
        }
        try
        {
            Program.CreateFirstScene();
            CSSceneManager.s_instance.m_UseSettingZipData = true;
            CSSceneManager.s_instance.m_ZipDataURL = host.TrimEnd('/');
            CSSceneManager.s_instance.m_CheckChannelVersion = true;
            Engine.ChooseLanguage();

            Engine.Until(() => CSInterfaceLogin.s_instance != null
                || (CSMessageAskLoading.s_instance != null && CSMessageAskLoading.s_instance.m_Content.text != ""));
            Assert.False(File.Exists(CSZip.GetZipPath("Setting")));
            Assert.True(File.Exists(Path.Combine(Application.temporaryCachePath, "channelVersion.txt")));
            Assert.Equal(host + "apk", CSSceneManager.s_instance.m_DownloadApkURL);
            if (asksUpdate)
            {
                Assert.Null(CSInterfaceLogin.s_instance);
                Assert.EndsWith(Localization.Get("Http_1027"), CSMessageAskLoading.s_instance.m_Content.text);
                Assert.False(CSSceneManager.s_instance.m_IsUseCommunity);
            }
            else
            {
                Assert.Equal(host + "rate", CSSceneManager.s_instance.m_FiveStarUrl);
                Assert.True(CSSceneManager.s_instance.m_IsUseCommunity);
                Assert.True(CSSceneManager.s_instance.m_IsFive);
                Assert.True(CSSceneManager.s_instance.m_IsChangeCoin);
                Engine.Until(() => CSUIsManager.s_MainPanel == CSInterfaceLogin.s_instance.gameObject);
            }
        }
        finally
        {
            server.Stop();
        }
    }

    static void Entry(ZipArchive zip, string name, string row)
    {
        using (StreamWriter writer = new StreamWriter(zip.CreateEntry(name + ".txt").Open()))
            writer.Write("header\n" + row + "\n");
    }

    // The settings zip leaves cover texts in the cache; the download screen reads them over the language table.
    [Fact]
    public void DownloadScreenRewritesTextsFromTheCoverLocalization()
    {
        Engine.Reset();
        const string key = "Audio_BoxingAngel";
        Program.CreateFirstScene();
        Engine.ChooseLanguage(); // the logo sets the language and opens the download screen
        string text = Localization.Get(key);
        // What the settings zip leaves in the cache folder.
        File.WriteAllText(Path.Combine(Application.temporaryCachePath, "cover_localization.txt"), "key\ttext\n" + key + "\tBoxing Angel II\n");
        try
        {
            // The screen's Start, then its invoke a second later that reads the cover texts.
            Engine.Frames(5, 0.25f);

            Assert.NotNull(CSDownload.s_instance);
            Assert.Equal("Boxing Angel II", Localization.Get(key));
        }
        finally
        {
            Localization.SetKeyValue(key, text);
        }
    }
}
