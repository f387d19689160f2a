/*
 * Makes sure the current network's zip data package is present and current, then unzips it. The
 * version recorded in PlayerPrefs under the zip name is compared with the server version. If the
 * zip is missing or older, OnUpdataData deletes it and downloads it again; otherwise it goes
 * straight to DownloadFinish. OnUpdataData sets m_FileName and m_Version before DownloadFinish
 * reads them. The callback runs only after a successful unzip or when the offline cache is ready.
 */
using UnityEngine;
using System.IO;
using System;

/// <summary>
/// check zip data & download
/// </summary>
public class CSCheckZipData
{
    private System.Action m_Callback = null;

    private void ShowLog(String Log)
    {
        Debug.Log(Log);
    }

    public void CheckData(System.Action Callback)
    {
        m_Callback = Callback;
        CSNetwork L_Network = CSDatabase.instance.GetNetworkInfoDataByID(CSNetworkManager.s_NowNetwork.m_ID);
        if (L_Network == null)
        {
            //如果為null 則使用第二組資料(測試用)
            L_Network = CSDatabase.instance.GetNetworkInfoDataByID(1);
        }

        // If neither network record exists, this returns without invoking the callback.
        if (L_Network == null)
        {
            return;
        }
        
        // The network's own URL replaces the default only when it also names its zip file. Without
        // a file name, the zip is named after the network ID.
        m_DownloadURL = CSSceneManager.s_instance.m_ZipDataURL;
        String ZipName;
        if (string.IsNullOrEmpty(L_Network.m_ZipFileName))
        {
            ZipName = L_Network.m_ID.ToString();
        }
        else
        {
            if (!string.IsNullOrEmpty(L_Network.m_ZipFileURL))
            {
                m_DownloadURL = L_Network.m_ZipFileURL;
            }
            ZipName = L_Network.m_ZipFileName;
        }
        
        if (!CSZip.IsExit(ZipName))
        {
            OnUpdataData(ZipName, true, L_Network.m_Version);
            return;
        }

        // The key is missing on first use, so this yields 0. Example: local 3 and server 5 starts
        // a download; local 5 and server 5, or local 6 and server 5, keep the local file and
        // version.
        Int32 LocalVersion = PlayerPrefs.GetInt(ZipName);
        ShowLog(L_Network.m_Name.ToString() + ":" + ZipName + " ver client:" + LocalVersion.ToString() + " server:" + L_Network.m_Version.ToString());
        //如果伺服器的版本大於客戶端的版本 則刪除原有的檔案 並重新下載
        if (LocalVersion < L_Network.m_Version)
        {
            
            OnUpdataData(ZipName, true, L_Network.m_Version);
            return;
        }
        OnUpdataData(ZipName, false, LocalVersion);
    }

    private String m_DownloadURL;

    private String m_FileName;

    private Int32 m_Version;

    private void OnUpdataData(String fileName, Boolean isUpdata, Int32 version)
    {
        m_FileName = fileName;
        m_Version = version;
        if (isUpdata)
        {
            CSZip.DeleteZip(fileName);
            ShowLog("update  file:  " + fileName);
            CSLoadingZip.LoadZipFile(m_DownloadURL, m_FileName, DownloadFinish);
        }
        else
        {
            ShowLog("!!!!!!!!!!!!!!!!!!!!!!  No File Download:  " + fileName);
            DownloadFinish();
        }
    }

    private void DownloadFinish()
    {
        Int32 isSuccess = CSZip.Unzip(m_FileName);
        // A return value of 1 means success. Only then is the version saved, so after a failure
        // the stored version stays as it was.
        if (isSuccess == 1)
        {
            PlayerPrefs.SetInt(m_FileName, m_Version);
            PlayerPrefs.Save();
            m_Callback();
            m_Callback = null;
        }
        else if (BAOffline.CacheReady)
        {
            // offline: cached game tables for a network
            // whose data package can't be refreshed from the server
            Debug.Log("[BAOffline] zip de datos no disponible (" + isSuccess + "): se usan las tablas en cache");
            m_Callback();
            m_Callback = null;
        }
        else
        {
            // Other results run no callback; they are turned into a message that is logged and
            // sent as an event.
            String Temp = isSuccess.ToString() + " ";
            switch (isSuccess)
            {
                case -1:
                    Temp += "could not initialize zip archive";
                    break;
                case -2:
                    Temp += "failed reading content info";
                    break;
                case -3:
                    Temp += "failed extraction";
                    break;
                case -4:
                    Temp += "not found zip file";
                    break;
                default:
                    Temp += "Other";
                    break;
            }
            Debug.Log(Temp);
            if (CSTalkingData.s_instance != null)
            {
                CSTalkingData.s_instance.OnEvent("資料錯誤", "解壓縮zip錯誤", Temp);
            }
        }
    }
}
