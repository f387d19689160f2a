using UnityEngine;
using System.Collections.Generic;

// The component on the game's persistent root object "SceneManager": the settings the scene gives the game,
// the language, the time scale and the reset back to the login screen.
public class CSSceneManager : MonoBehaviour
{
    // Index order of GetLanguageTxt() and of the PlayerPrefs "GameLanguage" value.
    public enum CSLanguage
    {
        English,
        TraditionalChinese,
        SimpleChinese
    }

    // Where a world's game data comes from (network_info column 6: 1 server, 2 zip, else the built-in data).
    public enum ResourcesDataType
    {
        Resource,
        Assets = Resource,
        Server,
        Zip
    }

    // CSDatabase.LoadTextData compares m_DataType with FromInternalData: the built-in data (Resources).
    public static class DataType
    {
        public const ResourcesDataType FromInternalData = ResourcesDataType.Resource;
    }

    // The "res" codes of LoginS2C/GetOtherRolesS2C (texts Login_1002, Login_1008, Login_1014; 1005: no player yet).
    public enum ResultType
    {
        Success = 0,
        Gold = 1002,
        Nickname = 1005,
        Nottime = 1008,
        VerificationToken = 1014
    }

    public static CSSceneManager s_instance;
    public static bool s_IsFirstTimePlay;

    public string m_Version = "1.0.0";
    public ResourcesDataType m_DataType = ResourcesDataType.Resource;
    public bool m_UseAssetBoundle = false;
    public bool m_UseSettingZipData = false;
    public string m_ZipDataURL = string.Empty;
    public string m_SettingFileName = "Setting";
    public bool m_UseSetting = true;
    public string m_NetworkFileName = "network_info";
    public bool m_CheckChannelVersion = false;
    public bool m_IsSelectLanguage = false;
    public CSLanguage m_Language = CSLanguage.English;
    public bool m_ShowMovie = false;
    public bool m_ShowTutorial = false;
    public bool m_LockSystem = false;
    public bool m_IsExchange = false;
    public bool m_IsUseCommunity = false;
    public bool m_IsStory = false;
    public bool m_IsPVP = false;
    public bool m_IsNPC = false;
    public bool m_IsFive = false;
    public bool m_IsChangeCoin = false;
    public bool m_IsHideBikini = false;
    public string m_NewsURL = string.Empty;
    public string m_DMMURL = string.Empty;
    public string m_FiveStarUrl = string.Empty;
    public string m_TucaoUrl = string.Empty;
    public string m_DownloadApkURL = string.Empty;
    public string m_LotteryEventImage = "http://127.0.0.1:8080/image/";
    public int m_IapType;
    public UIRoot m_UIRoot;
    public float m_LastTimeScale = 1.0f;

    void Awake()
    {
        s_instance = this;
        s_IsFirstTimePlay = !PlayerPrefs.HasKey("GameLanguage");
        // the tables, the settings and the servers write decimals with a point, whatever the device's language
        System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
    }

    void Start()
    {
        // the message, loading and mask panels that the screens reach through their s_instance
        CSMessage.s_instance.InitPanel(null);
    }

    // The game's speed (auto fight, broken-model slow motion) applied to the given scale; 0 pauses and keeps the last scale.
    public void TimeScaleController(float timeScale)
    {
        if (timeScale != 0)
        {
            m_LastTimeScale = timeScale;
        }

        float speed = CSGameManager.s_IsBrokenModel ? CSGameManager.s_IsBrokenModelTimeSpeed : CSGameManager.s_TimeSpeed;
        Time.timeScale = timeScale * speed;
    }

    public void ResetGame(bool isWaitShowPrompt, bool isSignout, string strMessage, float promptTime = 3.0f)
    {
        Debug.Log("ResetGame " + strMessage);
        CSCommunication.Shutdown();
        CSDataCenter.s_instance.m_sessionKey = string.Empty;
        if (isSignout && CSTalkingData.s_instance != null)
        {
            CSTalkingData.s_instance.SetLogout();
        }

        CSGameManager.s_ResetData();
        CSDataCenter.ResetData();
        CSDatabase.ResetData();
        CSUIsManager.s_CreatUIAttach();
        CSUIsManager.s_FrontList.Clear();
        CSUIsManager.s_LoadScene_NextUI("Null", "InterfaceLogin", string.Empty, () =>
        {
            if (isWaitShowPrompt)
            {
                CSMessageDisplay.s_instance.OnMessageDisplay(strMessage, promptTime);
            }
        });
    }

    public void SetLanguage()
    {
        Localization.language = GetLanguageTxt()[(int)m_Language];
    }

    // The language tables (Resources/Data/<name>), one per CSLanguage.
    public List<string> GetLanguageTxt()
    {
        return new List<string> { "srt_en", "srt_cht", "srt_chs" };
    }
}
