/*
 * Downloads an index text file from a base URL, saves it in Application.temporaryCachePath, then
 * fetches each file the index lists, one at a time, and saves it beside the index. The public
 * CheckData stores the callback and filters. The private CheckData requests the index through
 * OnGetData. LoadingVersionTextFinish parses the index and queues entries into m_DownloadData
 * through OnUpdataData. DoDownload and LoadingTextFinish then walk that queue with m_AccIndex
 * until OnNextInterface passes m_Download, the names accepted from the index, to the caller.
 */
using UnityEngine;
using System.IO;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// check data & download
/// </summary>
public class CSCheckData
{
    private System.Action<ArrayList> m_Callback;

    /// <summary>
    /// The callback and both filters are stored before the URL check. With a null or empty URL
    /// nothing is fetched, and the callback gets m_Download as it stands.
    /// </summary>
    public void CheckData(ArrayList NotDownloadData, string FileName, string URL, System.Action<ArrayList> Callback, bool IsFilterLanguage)
    {
        m_Callback = Callback;
        m_NotDownloadData = NotDownloadData;
        m_IsFilterLanguage = IsFilterLanguage;
        if (string.IsNullOrEmpty(URL))
        {
            OnNextInterface();
			return;
        }

        m_FileName = FileName;
        m_BaseURL = URL;
        CheckData();
    }    

    /// <summary>
    /// Files queued for download, in index order. m_AccIndex points at the entry being fetched.
    /// </summary>
    private List<CSDownloadData> m_DownloadData = new List<CSDownloadData>();

    private void CheckData()
    {
        CSDownloadData NowDownloadData = new CSDownloadData();
        NowDownloadData.m_FileName = m_FileName;
        OnGetData(NowDownloadData, true);
        return;
    }

    /// <summary>
    /// Names accepted from the index. A name is added before its version is checked, so it appears
    /// here even when its version column is not an integer and its file is never queued.
    /// </summary>
    private ArrayList m_Download = new ArrayList();

    private System.String m_FileName;
    private System.String m_BaseURL;
    /// <summary>
    /// Index into m_DownloadData. Only LoadingTextFinish advances it.
    /// </summary>
    private System.Int32 m_AccIndex;

    private void OnGetData( CSDownloadData _NowDownloadData ,System.Boolean IsInfoText )
    {
        // Every request, the index included, uses base URL + name + ".txt". IsInfoText chooses the
        // handler: LoadingVersionTextFinish for the index, LoadingTextFinish for each listed file.
        _NowDownloadData.m_URL = m_BaseURL + _NowDownloadData.m_FileName + ".txt";
        Debug.Log("===================NowDownloadData.m_URL" + _NowDownloadData.m_URL);
        if (IsInfoText)
        {
            CSLoadingWWWText.LoadTextFile(_NowDownloadData, LoadingVersionTextFinish);
            return;
        }
        CSLoadingWWWText.LoadTextFile(_NowDownloadData, LoadingTextFinish);
    }

    /// <summary>
    /// The body discards its argument, so ShowLog calls produce no output.
    /// </summary>
    private void ShowLog( String Log )
    { 
    }

    private void LoadingVersionTextFinish( CSDownloadData Data )
    {
        // If the index download fails, this returns before DoDownload, so the callback is not
        // invoked.
        if( Data.m_WWW == null )
        {
            CSMessageDisplay.s_instance.OnMessageDisplay("Download error!!\n" + Data.m_FileName, -1);
            Debug.Log( Data.m_URL + "'s error!" );

            return;
        }

        if( Data.m_WWW.text == null )
        {
            Debug.Log( Data.m_URL + "'s content is empty!" );
            return;
        }

        ShowLog( Data.m_URL + " Loading..." );
        // Splitting on both \n and \r and dropping empty entries makes LF and CRLF files parse
        // alike, with no blank lines.
        String[] Separators = { "\n", "\r" };
        
		String[] Datas = Data.m_WWW.text.Split( Separators , System.StringSplitOptions.RemoveEmptyEntries );
        
		ShowLog( Data.m_URL + " load completed!" );
        ShowLog( Data.m_WWW.text );
        ShowLog( "====================================================================" );

        String FullPath = Path.Combine( Application.temporaryCachePath, Data.m_FileName + ".txt" );

        try
        {
            // The raw index is saved before parsing. An IOException stops the parse at that point,
            // but DoDownload below still runs with whatever was already queued.
            File.WriteAllBytes( FullPath, Data.m_WWW.bytes );

            ArrayList L_LanguageFilterData = null;
            if (m_IsFilterLanguage)
            {
                L_LanguageFilterData = CSLocalization.instance.GetLanguageFilterName();
            }
            for (int i = 0; i < Datas.Length; i++)
            {
                String[] separator = { "\t" };
                // Each line is tab-separated: column 0 is the name and column 1 the version. Lines
                // with fewer than two columns are skipped. For example, "items\t7" queues items
                // with version 7.
                String[] Multidata = Datas[i].Split(separator, StringSplitOptions.None);
                if (Multidata.Length >= 2)
                {
                    //如果名稱在排除項目，就不下載
                    if (m_NotDownloadData != null && m_NotDownloadData.Contains(Multidata[0]))
                    {
                        ShowLog("略過下載 " + Multidata[0]);
                        continue;
                    }
                    // With language filtering on, a name equal to any entry of the filter list is
                    // skipped, the same way as excluded names.
                    if(L_LanguageFilterData != null)
                    {
                        bool IsLoggerLa = false;
                        foreach (String LanguageName in L_LanguageFilterData)
                        {
                            if(Multidata[0] == LanguageName)
                            {
                                Debug.Log("濾掉語言檔案 " + Multidata[0]);
                                IsLoggerLa = true;
                                break;
                            }

                        }
                        if(IsLoggerLa)
                        {
                            continue;
                        }
                    }    
                    m_Download.Add(Multidata[0]);
                    Int32 VersionNumber;
                    // Only integer versions are queued, so the Int32.Parse in OnUpdataData does
                    // not throw.
                    if (Int32.TryParse(Multidata[1], out VersionNumber))
                    {
                        this.OnUpdataData(Multidata[0], Multidata[1], true);
                    }
                }
            }
        }
        catch (IOException e)
        {
            Debug.Log(e);
            if (CSTalkingData.s_instance != null)
            {
                CSTalkingData.s_instance.OnEvent("資料儲存錯誤", "txt", e.ToString());
            }
            CSUIsManager.BalckAndCanNotClick(e.ToString());
        }
        DoDownload();
    }

    private Boolean m_IsFilterLanguage;

    private ArrayList m_NotDownloadData;

    /// <summary>
    /// The only call passes isUpdata true. With false, a name whose .txt already exists in the
    /// cache would not be queued.
    /// </summary>
    private void OnUpdataData(String fileName, String Version, Boolean isUpdata)
    {
        if( isUpdata )
        {
            ShowLog( "!!!!!!!!!!!!!!!!!!!!!!   Loading:  " + m_DownloadData.Count.ToString() + "   " + fileName );
        }
        else
        {
            if (File.Exists( Path.Combine( Application.temporaryCachePath, fileName + ".txt" ) ))
            {
                ShowLog( "no new Update file  :" + fileName );
                return;
            }
            ShowLog( "!!!!!!!!!!!!!!!!!!!!!!   Loading:  " + m_DownloadData.Count.ToString() + "   " + fileName );
        }

        CSDownloadData Data = new CSDownloadData();
        Data.m_FileName = fileName;
        Data.m_Version = Int32.Parse( Version );
        m_DownloadData.Add( Data );
    }

    private void LoadingTextFinish( CSDownloadData Data )
    {
        if( Data.m_WWW != null )
        {
            String FullPath = Path.Combine( Application.temporaryCachePath, Data.m_FileName + ".txt" );

            try
            {
                File.WriteAllBytes( FullPath, Data.m_WWW.bytes );
            }
            catch (IOException e)
            {
                Debug.Log(e);
                if(CSTalkingData.s_instance != null)
                {
                    CSTalkingData.s_instance.OnEvent("資料儲存錯誤", "txt", e.ToString());
                }
                CSUIsManager.BalckAndCanNotClick(e.ToString());
            }
            
            ShowLog( FullPath );
            ShowLog( "____________" + Data.m_FileName + "____________" );
            ShowLog( Data.m_WWW.text );
            ShowLog( "====================================================================" );
        }

        // The index advances after every completion, whether the file failed or was saved, so one
        // bad file does not stop the rest.
        m_AccIndex++;
        DoDownload();
    }

    private void DoDownload()
    {
        // With an empty queue, this branch is taken on the first call, right after the index is
        // handled.
        if( m_AccIndex >= m_DownloadData.Count )
        {
            OnNextInterface();
            return;
        }

        OnGetData( m_DownloadData[m_AccIndex], false );
    }

    private void OnNextInterface()
    {
        // The callback is cleared after use, so repeated calls invoke it at most once.
        if (m_Callback != null)
        {
            m_Callback(m_Download);
            m_Callback = null;
        }
    }
}
