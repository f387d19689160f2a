/*
 * Runs the startup loading screen as a chain of steps. It optionally fetches and unzips a settings
 * archive, then loads localization overrides, then checks the channel version, then applies
 * per-version server settings, and finally asks to download asset bundles before opening the login
 * UI. Each step calls the next one directly or through a delayed Invoke, so the order is fixed.
 * Most results go into shared fields on CSSceneManager.s_instance, AssetLoader and CSIAPManager,
 * which later scenes read. Progress is a 0–1 fraction shown on the slider and as a percent with
 * two decimals. Refusing either prompt ends in Application.Quit.
 */
using UnityEngine;
using System;

public class CSDownload : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is non-null only while this loading screen
    /// exists.
    /// </summary>
    public static CSDownload s_instance;
    public UILabel m_LoadingText;
    public UISlider m_Slider;
    public UILabel m_DownloadText;
    public UILabel m_Version;
    public UITexture m_Classification;

    private void Awake()
    {
        s_instance = this;
        // Starts the display at zero so the label reads 0.00% before the first progress callback
        // arrives.
        m_LoadingText.text = "0.00%";
        m_Slider.value = 0.0f;
    }

    private void OnDestroy()
    {
        s_instance = null;
    }

    private void Start()
    {
        CSAudioManager.m_AudioManager.ChangeMusic(1, true);
        UpdataVersionText();
        // Invoke looks the method up by its name string, so renaming DownloadSettingZipData
        // silently stops the chain. The first step waits one second.
        Invoke("DownloadSettingZipData", 1.0f);
    }

    private void DownloadSettingZipData()
    {
        // 下载设定档 zip
        if (CSSceneManager.s_instance.m_UseSettingZipData)
        {
            // The URL is passed through CheckURL and stored back on the scene manager before it is
            // used, so later readers see the same value.
            CSSceneManager.s_instance.m_ZipDataURL =
                CSCommonFunctionScript.CheckURL(CSSceneManager.s_instance.m_ZipDataURL);
            // LoadZipFile calls DownloadSettingZipDataFinish when the archive has been fetched,
            // and that continues the chain.
            CSLoadingZip.LoadZipFile(CSSceneManager.s_instance.m_ZipDataURL, CSSceneManager.s_instance.m_SettingFileName, DownloadSettingZipDataFinish);
        }
        else
        {
            ParseReWriteLocalization();
        }
    }

    private void DownloadSettingZipDataFinish()
    {
        // 設定檔解壓縮至本機的路徑
        CSZip.Unzip(CSSceneManager.s_instance.m_SettingFileName);
        // The archive is deleted only after it has been unzipped; reversing these two calls would
        // leave nothing to extract.
        CSZip.DeleteZip(CSSceneManager.s_instance.m_SettingFileName);
        ParseReWriteLocalization();
    }

    private void ParseReWriteLocalization()
    {
        // Each parsed row of "cover_localization" is a key in field 0 and text in field 1, and it
        // overrides that Localization entry. This must finish before any Localization.Get below,
        // such as the version prompt.
        string jTextData = CSDatabase.instance.LoadTextData("cover_localization", "Setting", false);
        CSDatabase.instance.ParseTextData(jTextData, fields =>
        {
            Localization.SetKeyValue(fields[0], fields[1]);
        });

        CheckChannelVersionData();
    }

    /// <summary>
    /// Parses both strings as System.Version, which compares component by component as numbers and
    /// throws on a malformed string. For example, "1.2.3" against "1.10.0" compares 2 with 10 and
    /// returns -1. The raw CompareTo result is collapsed to -1, 0 or 1.
    /// </summary>
    private int CompareVersion(string player, string channel)
    {
        Version playerVersion = new Version(player);
        Version channelVersion = new Version(channel);
        int result = playerVersion.CompareTo(channelVersion);

        if (result > 0)
            return 1;
        else if (result < 0)
            return -1;
        else
            return 0;
    }

    private void CheckChannelVersionData()
    {
        // 建立渠道版號
        CSDatabase.instance.InitChannelVersionData();
        // Every channel lookup in this method and in CheckSettingData uses this fixed channel
        // number.
        int channelType = 1;

        // With the check turned off, both the version comparison and the download-URL lookup are
        // skipped.
        if (!CSSceneManager.s_instance.m_CheckChannelVersion)
        {
            CheckSettingData(channelType);
            return;
        }

        CSSceneManager.s_instance.m_DownloadApkURL = CSDatabase.instance.GetDownloadUrlByChannel(channelType);
        string channelVersion = CSDatabase.instance.GetVersionByChannel(channelType);
        string playerVersion = CSSceneManager.s_instance.m_Version;
        int r = CompareVersion(playerVersion,channelVersion);
        Debug.Log("玩家版本:" + playerVersion + "\n渠道:" + channelType + " 版本:" + channelVersion + "\n結果:" + r);
        // Only a player version older than the channel version shows the prompt. An equal or newer
        // version continues loading.
        if (r == -1)
            // 有新的版號下載
        {
            // Both answers end the app: ClickNo quits directly, and ClickDownloadApk schedules
            // ClickNo.
            CSMessageAskLoading.s_instance.OnMessageDisplay(Localization.Get("Http_1027"), ClickDownloadApk, ClickNo, 140);
        }
        else
        {
            CheckSettingData(channelType);
        }
    }

    private void ClickDownloadApk()
    {
        // The store page opens only when a download URL was found. The URL itself is only written
        // to the log.
        if (!string.IsNullOrEmpty(CSSceneManager.s_instance.m_DownloadApkURL))
        {
            Debug.Log("openAppOnUrl:" + CSSceneManager.s_instance.m_DownloadApkURL);
            EtceteraAndroid.openReviewPageInPlayStore(false);
        }
        // The quit is scheduled whether or not a URL was present.
        Invoke("ClickNo", 0.1f);
    }

    private void ClickNo()
    {
        Application.Quit();
    }

    /// <summary>
    /// Copies the channel's five-star, tucao, network file and IAP settings into the scene manager.
    /// When m_UseSetting is on, it then applies the row of "Android_connect_info" that matches the
    /// current version. Every path ends in DownloadCDN.
    /// </summary>
    private void CheckSettingData(int channelType)
    {
        CSSceneManager.s_instance.m_FiveStarUrl = CSDatabase.instance.GetFiveStartUrlByChannel(channelType);
        Debug.Log("five star url: " + CSSceneManager.s_instance.m_FiveStarUrl);

        CSSceneManager.s_instance.m_TucaoUrl = CSDatabase.instance.GetTucaoUrlByChannel(channelType);
        Debug.Log("tucao url: " + CSSceneManager.s_instance.m_TucaoUrl);

        CSSceneManager.s_instance.m_NetworkFileName = CSDatabase.instance.GetNetworkFileNameByChannel(channelType);
        Debug.Log("network file name: " + CSSceneManager.s_instance.m_NetworkFileName);

        CSSceneManager.s_instance.m_IapType =
            CSDatabase.instance.GetIapTypeByChannel(channelType);
        Debug.Log("network iap type: " + CSSceneManager.s_instance.m_IapType.ToString());

        if (!CSSceneManager.s_instance.m_UseSetting)
        {
            DownloadCDN();
            return;
        }
        // 下載設定檔
        string name = "Android_connect_info";
        string jTextData = CSDatabase.instance.LoadTextData(name, "Setting", false);
        CSDatabase.instance.ParseTextData(jTextData, fields =>
        {
            // Only a row whose field 0 equals m_Version is applied. If no row matches, every
            // setting below keeps its earlier value; if several rows match, the later ones
            // overwrite the earlier ones. A matching row is read up to field 19, and fields 12–14
            // are not read.
            if (CSSceneManager.s_instance.m_Version.Equals(fields[0]))
            {
                AssetLoader.instance.m_downloadHostURL = fields[1];
                // The host is assigned before ResetDownloadUrl so that the reset builds its URLs
                // from the new host.
                AssetLoader.instance.ResetDownloadUrl();

                //2014-09-08 基本汇率是否可以交换
                if (fields[2] == "1")
                {
                    CSSceneManager.s_instance.m_IsExchange = true;
                }
                else
                {
                    CSSceneManager.s_instance.m_IsExchange = false;
                }
                //2014-10-21 活动通知
                CSSceneManager.s_instance.m_NewsURL = fields[3];

                //2014-10-24 是否要透过沙盒测试内购
                if (fields[4] == "1")
                {
                    CSIAPManager.instance.SetSandbox(true);
                }
                else
                {
                    CSIAPManager.instance.SetSandbox(false);
                }

                //2014-10-29 是否使用社群
                if (fields[5] == "1")
                {
                    CSSceneManager.s_instance.m_IsUseCommunity = true;
                }
                else
                {
                    CSSceneManager.s_instance.m_IsUseCommunity = false;
                }

                //2014-10-27 显示破损套装规则
                switch (fields[6])
                {
                    case "0": CSDataCenter.s_instance.m_BrokenAutoName = false; break;
                    case "1": CSDataCenter.s_instance.m_BrokenAutoName = true; break;
                    case "2": CSDataCenter.s_instance.m_BrokenMoldeHP = -1; break;
                    case "3": CSDataCenter.s_instance.m_BrokenToNaked = true; break;
                }
                CSDataCenter.s_instance.m_BrokenMolde = fields[7];

                //2014-10-28 首頁的抽卡活動圖片
                CSSceneManager.s_instance.m_LotteryEventImage = fields[8];
                // The raw image URL from field 8 is stored first and then replaced by its CheckURL
                // form.
                CSSceneManager.s_instance.m_LotteryEventImage = CSCommonFunctionScript.CheckURL(CSSceneManager.s_instance.m_LotteryEventImage);

                //2014-10-28 開啟新手教學
                if (fields[9] == "0")
                {
                    CSSceneManager.s_instance.m_ShowTutorial = false;
                }
                else
                {
                    CSSceneManager.s_instance.m_ShowTutorial = true;
                }

                //關閉功能按鈕的鎖
                if (fields[10] == "0")
                {
                    CSSceneManager.s_instance.m_LockSystem = false;
                }
                else
                {
                    CSSceneManager.s_instance.m_LockSystem = true;
                }

                //可不可以使用內購
                if (fields[11] == "1")
                {
                    CSIAPManager.instance.m_IsUseIAP = true;
                }
                else
                {
                    CSIAPManager.instance.m_IsUseIAP = false;
                }


                //2014-11-18 是否開放測試 NPC實作
                if (fields[15] == "1")
                {
                    CSSceneManager.s_instance.m_IsNPC = true;
                }
                else
                {
                    CSSceneManager.s_instance.m_IsNPC = false;
                }

                //2014-1118 是否開放測試 NPC個人故事
                if (fields[16] == "1")
                {
                    CSSceneManager.s_instance.m_IsStory = true;
                }
                else
                {
                    CSSceneManager.s_instance.m_IsStory = false;
                }

                //2014-12-01 是否開放測試 PVP
                if (fields[17] == "1")
                {
                    CSSceneManager.s_instance.m_IsPVP = true;
                }
                else
                {
                    CSSceneManager.s_instance.m_IsPVP = false;
                }

                //2014-12-01 是否開放五星好評
                if (fields[18] == "1")
                {
                    CSSceneManager.s_instance.m_IsFive = true;
                }
                else
                {
                    CSSceneManager.s_instance.m_IsFive = false;
                }

                //2014-12-01 转货按钮
                if (fields[19] == "1")
                {
                    CSSceneManager.s_instance.m_IsChangeCoin = true;
                }
                else
                {
                    CSSceneManager.s_instance.m_IsChangeCoin = false;
                }
            }
        });  // ParseTextData()

        DownloadCDN();
    }  // CheckSettingData()

    private void UpdataVersionText()
    {
        // Called from Start, and passed to the download prompt as its last callback so the label
        // can be refreshed from there.
        m_Version.text = CSCommonFunctionScript.GetVersion(false);
    }

    private void DownloadCDN()
    {
        // Without asset bundles, loading goes straight to WaitLoadingFinish with no prompt.
        if (CSSceneManager.s_instance.m_UseAssetBoundle)
        {
            // 建立語系
            if (CSSceneManager.s_instance.m_IsSelectLanguage)
            {
                // With no language selected, s_Language is set to null rather than to a default
                // name.
                AssetLoader.s_Language = CSSceneManager.s_instance.m_Language.ToString();
            }
            else
            {
                AssetLoader.s_Language = null;
            }

            Debug.Log("Begin AssetBundle ...");

            // AskDownloadData_OK is passed twice, so two of the prompt's actions start the same
            // bundle download.
            CSMessageAskLoading.s_instance.OnMessageAskDownload(Localization.Get("AskLoadingText"), AskDownloadData_OK, AskDownloadData_Cancel, AskDownloadData_OK, UpdataVersionText);
        }
        else
        {
            WaitLoadingFinish();
        }
    }

    private void AskDownloadData_OK()
    {
		AssetLoader.instance.LoadAssetBundlesToLocal(OnLoadBundlesToLocalFinished);
    }

    private void AskDownloadData_Cancel()
    {
        Application.Quit();
    }

    /// <summary>
    /// May be called many times during the download. Each call shows its progress, but the finish
    /// step is scheduled only when Result is 1 and Progress has reached 1. For example, Result 1
    /// with Progress 0.5 only shows 50.00%.
    /// </summary>
    private void OnLoadBundlesToLocalFinished(int Result, float Progress)
    {
        if (Result == 1 && Progress >= 1.0f)
        {
            Invoke("WaitLoadingFinish", 0.2f);
        }

        UpdateValue(Progress);
    }

    /// <summary>
    /// Adds a delta to the current slider value. For example, 0.25 plus 0.1 shows 35.00%.
    /// </summary>
    public void AddUpdateValue(float AddValue)
    {
        float Value = m_Slider.value + AddValue;
        m_Slider.value = Value;
        m_LoadingText.text = (Value * 100.0f).ToString("F2") + "%";
    }

    private void UpdateValue(float Progress)
    {
        m_Slider.value = Progress;
        m_LoadingText.text = (Progress * 100.0f).ToString("F2") + "%";
    }

    private void WaitLoadingFinish()
    {
        // Saves the bundle version and initialises the atlases before the login UI is requested.
        AssetLoader.instance.SaveVersion();
        UpdateValue(1.0f);

        CSDataManager.s_instance.InitAtlas();
        DownloadFinish();
    }

    private void DownloadFinish()
    {
        UpdateValue(1.0f);

        // Invoked by name after 0.2 seconds, so the full bar can be shown before the login UI
        // loads.
        Invoke("ParseData", 0.2f);
    }

    private void ParseData()
    {
        CSUIsManager.s_LoadMainUI("InterfaceLogin", string.Empty, null);
    }

    /// <summary>
    /// Sets up the other message panels before destroying this object. Destroying it triggers
    /// OnDestroy, which clears s_instance.
    /// </summary>
    public void DelDownloadUI()
    {
        // 初始化其他的Panel 
        CSMessage.s_instance.InitOtherPanel();

        Destroy(gameObject);
    }
}
