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

    // The persistent root "SceneManager" with the managers, the main camera, its UI root and camera, and the logo with its language panel's buttons.
    public static void CreateFirstScene()
    {
        GameObject root = new GameObject("SceneManager");
        root.SetActive(false);
        CSSceneManager sceneManager = root.AddComponent<CSSceneManager>();
        sceneManager.m_IsSelectLanguage = true;
        root.AddComponent<CSDontDestroyOnLoad>();
        root.AddComponent<CSGameApplication>();
        root.AddComponent<CSCommunication>();
        root.AddComponent<CSNetworkManager>();
        root.AddComponent<CSPackageManager>();
        CSDataCenter dataCenter = root.AddComponent<CSDataCenter>();
        dataCenter.m_OutSideTimes.AddRange(new[] { 2, 2, 2 });
        dataCenter.m_SpecialTimes.AddRange(new[] { 5, 5, 5, 5, 5 });
        dataCenter.m_CombineIntervalTime = new[] { 1f, 1f, 1f };  // a combo's time for the punch after a jab, hook, uppercut
        root.AddComponent<CSDataManager>();
        root.AddComponent<CSIAPManager>();
        root.AddComponent<AssetLoader>().m_databaseListFile = "AssetBundleList.txt";
        CSAudioManager audio = root.AddComponent<CSAudioManager>();
        audio.m_RoleSoundName = new string[0];                  // no role voices or sounds are shipped
        audio.m_SoundList = new AudioClip[0];
        root.AddComponent<CSTalkingData>();
        root.AddComponent<LoadConfigDB>().m_ConfigURL = "http://127.0.0.1:8080/reward/game-config/api_config.php";
        root.AddComponent<CSTutorialManager>();
        root.AddComponent<CSTutorialUnlock>();
        root.AddComponent<CSReadNickname>();
        root.AddComponent<CSClientPushNotificationManagerScript>();

        GameObject view = new GameObject("Main Camera");        // the camera that views the boxer (CharManager's, at the origin), from before her
        view.transform.parent = root.transform;
        view.transform.position = new Vector3(0, 1, 3);
        view.transform.rotation = Quaternion.Euler(0, 180, 0);
        view.AddComponent<Camera>().tag = "MainCamera";

        GameObject ui = new GameObject("UIRoot");
        ui.transform.parent = root.transform;
        sceneManager.m_UIRoot = ui.AddComponent<UIRoot>();
        ui.AddComponent<CSUIsManager>();
        ui.AddComponent<CSMessage>();
        GameObject camera = new GameObject("Camera");           // the UI's event camera
        camera.transform.parent = ui.transform;
        camera.AddComponent<Camera>();
        camera.AddComponent<UICamera>();

        GameObject logo = new GameObject("Logo");
        logo.transform.parent = ui.transform;
        GameObject languagePanel = new GameObject("LanguagePanel");
        languagePanel.transform.parent = logo.transform;
        CSShowLogo showLogo = logo.AddComponent<CSShowLogo>();
        showLogo.m_LanguagePanel = languagePanel.AddComponent<UIPanel>();
        foreach (string select in new[] { "SelectEn", "SelectCht", "SelectChs" })
        {
            GameObject button = new GameObject(select);
            button.transform.parent = languagePanel.transform;
            button.AddComponent<UIButton>().onClick.Add(new EventDelegate(showLogo, select));
        }

        root.SetActive(true);
    }
}
