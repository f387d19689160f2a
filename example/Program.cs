// The host's part of the start: what the first scene holds, then the engine's frames until Application.Quit
// or the frame count given as the first argument.
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        int frames = args.Length > 0 ? int.Parse(args[0]) : 300;
        CreateFirstScene();
        Host.Run(frames);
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
        root.AddComponent<CSDataCenter>();
        root.AddComponent<CSDataManager>();
        root.AddComponent<CSIAPManager>().m_IsUseIAP = false;
        root.AddComponent<AssetLoader>();
        root.AddComponent<CSAudioManager>();
        root.AddComponent<CSTutorialManager>();
        root.AddComponent<CSReadNickname>();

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
