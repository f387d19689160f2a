// The host's part of the start: what the first scene holds, then the engine's frames until Application.Quit
// or the frame count given as the first argument.
using System.IO;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        int frames = args.Length > 0 ? int.Parse(args[0]) : 300;
        // The game-server stand-in, on the port the worlds table (Data/Setting/network_info) names.
        string root = Path.GetFullPath(Path.Combine(Application.dataPath, "..", ".."));
        GameServer server = new GameServer(8080, Path.Combine(root, "stubs/GameServer/replies.json"), Path.Combine(Application.dataPath, "BoxingAngel/Resources"));
        server.Start();
        CreateFirstScene();
        Host.Run(frames);
        server.Stop();
    }

    // The persistent root "SceneManager" with the managers, its UI root, and the logo with its language panel.
    public static void CreateFirstScene()
    {
        GameObject root = new GameObject("SceneManager");
        root.SetActive(false);
        CSSceneManager sceneManager = root.AddComponent<CSSceneManager>();
        root.AddComponent<CSDontDestroyOnLoad>();
        root.AddComponent<CSGameApplication>();
        root.AddComponent<CSCommunication>();
        root.AddComponent<CSNetworkManager>();
        root.AddComponent<CSPackageManager>();
        CSDataCenter dataCenter = root.AddComponent<CSDataCenter>();
        dataCenter.m_OutSideTimes.AddRange(new[] { 2, 2, 2 });
        dataCenter.m_SpecialTimes.AddRange(new[] { 5, 5, 5, 5, 5 });
        root.AddComponent<CSDataManager>();
        root.AddComponent<CSIAPManager>().m_IsUseIAP = false;
        root.AddComponent<AssetLoader>();
        root.AddComponent<CSAudioManager>().m_RoleSoundName = new string[0];
        root.AddComponent<CSTutorialManager>();
        root.AddComponent<CSTutorialUnlock>();
        root.AddComponent<CSReadNickname>();
        root.AddComponent<CSClientPushNotificationManagerScript>();

        GameObject ui = new GameObject("UIRoot");
        ui.transform.parent = root.transform;
        sceneManager.m_UIRoot = ui.AddComponent<UIRoot>();
        ui.AddComponent<CSUIsManager>();
        ui.AddComponent<CSMessage>();

        GameObject logo = new GameObject("Logo");
        logo.transform.parent = ui.transform;
        GameObject languagePanel = new GameObject("LanguagePanel");
        languagePanel.transform.parent = logo.transform;
        logo.AddComponent<CSShowLogo>().m_LanguagePanel = languagePanel.AddComponent<UIPanel>();

        root.SetActive(true);
    }
}
