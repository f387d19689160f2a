/*
 * Plays role voice clips through a single audio object and keeps the set of enabled role IDs in
 * PlayerPrefs as one underscore-terminated string, such as "1100001_1100003_". Start must run
 * before SetVolume or a finished load, because it creates the audio object they use. It also
 * registers "1100001" when that ID is not already stored. PlayAudio starts an asynchronous load,
 * and LoadFinish plays the result only if it is still the newest request. AddDownloadData turns
 * the stored ID list into download filter entries.
 */
using UnityEngine;
using System;

/// <summary>
/// 角色音效管理
/// </summary>
public class CSRoleAudio : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so the last instance to wake wins; Start reads it back through this field.
    /// </summary>
    public static CSRoleAudio s_instance;

    /// <summary>
    /// PlayerPrefs key that holds the underscore-terminated role ID list.
    /// </summary>
    static string KeyRoleAudio = "RoleAudio";

    public string m_InitPath = "Sound/RoleAudio";
    /// <summary>
    /// Name of the most recent PlayAudio request; LoadFinish compares against it so that a slower
    /// earlier load cannot replace a newer one.
    /// </summary>
    string m_PlaySoundName = string.Empty;

    public AudioClip NowClip
    {
        get
        {
            return m_NowClip;
        }
    }

    AudioObject m_NowAudio = null;
    AudioClip m_NowClip = null;

    private void Awake()
    {
        s_instance = this;
    }

    // Use this for initialization
    void Start () {
        // ignoreListenerVolume makes this source follow only its own volume, not the global
        // AudioListener volume.
        m_NowAudio = CSAudioManager.m_AudioManager.NewAudioObject("Role");
        m_NowAudio.m_Source.ignoreListenerVolume = true;

        CSAudioManager.m_AudioManager.SetRoleAudioVolume(CSAudioManager.m_AudioManager.GetRoleAudio());

        // Guarantees that the ID "1100001" is always in the stored list after the first Start.
        if (!s_instance.HasRoleAudioData("1100001"))
            s_instance.SaveRoleAudioData("1100001", true);

    }

    /// <summary>
    /// Throws if called before Start has created m_NowAudio.
    /// </summary>
    public void  SetVolume(float Volume)
    {
        m_NowAudio.m_Source.volume = Volume;
    }

    public void Stop()
    {
        // Clearing m_NowClip lets NowClip report no clip once playback is stopped.
        if(m_NowAudio != null)
        {
            if (m_NowAudio.m_Source != null)
                m_NowAudio.m_Source.Stop();
            m_NowClip = null;
        }
    }

    /// <summary>
    /// Roles not in the stored list are silently skipped; for RoleID "1100003" the clip is loaded
    /// from "Sound/RoleAudio/1100003".
    /// </summary>
    public void PlayRoleAudio(string SoundName, string RoleID)
    {
        if(HasRoleAudioData(RoleID))
        {
            string path = m_InitPath + "/" + RoleID;
            PlayAudio(SoundName, path);
        }
    }

    public void PlayAudio(string SoundName, string Path = "")
    {
        // When role audio is globally off, nothing is stopped, recorded or loaded.
        if (CSAudioManager.IsRoleAudio)
        {
            Stop();

            // The default empty Path falls back to the base folder m_InitPath.
            if (Path == string.Empty)
                Path = m_InitPath;

            m_PlaySoundName = SoundName;

            Debug.Log(SoundName + " / " + Path);

            GameObject go = CSLoadingAudioObject.LoadPrefabAndInstanceByAsync(SoundName, Path, true, LoadFinish);
            // The loader's instance is parented under this object so it lives in this object's
            // hierarchy.
            go.transform.parent = gameObject.transform;
        }
    }

    public void LoadFinish(AudioClip GO , string SoundName)
    {
        Debug.Log("G)="+ GO);
        if(GO != null)
        { 
            Debug.Log(m_PlaySoundName + " " + SoundName);
            // A load that finishes after a newer request carries an old SoundName and is dropped.
            if(m_PlaySoundName == SoundName)
            {
                m_NowAudio.m_Source.clip = GO;
                m_NowAudio.m_Source.Play();

                m_NowClip = GO;
            }


        }   
    }

    /// <summary>
    /// Tries the IDs "1100001" through "1100006" in order and returns the first whose folder under
    /// Sound/RoleAudio contains FileName, or an empty string if none does.
    /// </summary>
    public string GetAudioFilePath(string FileName)
    {
        for(int i = 1; i <= 6; i++)
        {
            string ID = "110000" + i.ToString();
            if (Resources.Load("Sound/RoleAudio/" + ID + "/" + FileName) != null)
                return ID;
        }

        return string.Empty;
    }

    /// <summary>
    /// 存檔
    /// </summary>
    /// <param name="RoleID"></param>
    /// <param name="Add"></param>
    public void SaveRoleAudioData(string RoleID,bool Add)
    {
        // Adding appends "ID_" only when the ID is not already present, so it is never stored
        // twice.
        if(Add)
        {
            if(!HasRoleAudioData(RoleID))
            {
                string Save = GetRoleAudioData();
                Save += RoleID + "_";
                PlayerPrefs.SetString(KeyRoleAudio, Save);
                PlayerPrefs.Save();
            }
        }
        else
        {
            if(HasRoleAudioData(RoleID))
            {
                // Removing rebuilds the string from the split parts, skipping empty parts and the
                // removed ID, and keeps the trailing "_" format.
                string[] RoleIDs = GetRoleAudioData().Split('_');
                string Save = string.Empty;
                foreach(var ID in RoleIDs)
                {
                    if (string.IsNullOrEmpty(ID))
                        continue;

                    if (!ID.Equals(RoleID))
                        Save += ID + "_";
                }

                PlayerPrefs.SetString(KeyRoleAudio, Save);
                PlayerPrefs.Save();
            }
        }
    }

    /// <summary>
    /// True when RoleID occurs anywhere inside the stored string, with no split on "_".
    /// </summary>
    public bool HasRoleAudioData(string RoleID)
    {
        string RoleIDs = GetRoleAudioData();
        if (RoleIDs == string.Empty)
            return false;

        if (RoleIDs.Contains(RoleID))
            return true;

        return false;
    }

    public string GetRoleAudioData()
    {
        if (!PlayerPrefs.HasKey(KeyRoleAudio))
            return string.Empty;

        return PlayerPrefs.GetString(KeyRoleAudio);
    }

    public void ClearRoleAudioData()
    {
        PlayerPrefs.DeleteKey(KeyRoleAudio);
    }

    /// <summary>
    /// 將下載所需資訊加入資料庫
    /// </summary>
    public void AddDownloadData()
    {
        // Previous filters are cleared first, so the result reflects only the current stored list.
        AssetLoader.instance.ClearNotDownloadFilterData();

        string RoleIDs = GetRoleAudioData();
        if(RoleIDs == string.Empty)
        {
            // With no stored roles a single "None" filter is added instead.
            AssetLoader.instance.AddDownloadFilterData("RoleAudio_", "None");
            return;
        }

        foreach(var ID in RoleIDs.Split(new string[] { "_"}, StringSplitOptions.None))
        {
            AssetLoader.instance.AddDownloadFilterData("RoleAudio_", ID);
        }

    }



}
