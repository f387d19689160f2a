/*
 * Manages all game audio from one component: two looping music sources that crossfade, a pool of
 * one-shot sound sources, per-role sound sets, and volume settings stored in PlayerPrefs. Awake
 * builds the music sources and the sound pool, and Start applies the saved volumes. ChangeMusic
 * and PlayMusic2 load the next track, and Update drives the crossfade and restarts stopped music.
 * The PlaySound overloads claim a free pool slot, and a coroutine releases the slot once the
 * clip's length has passed. The enable flags and volume levels are static or shared fields that
 * every play method checks before it makes any sound.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class CSAudioManager : MonoBehaviour
{
    /// <summary>
    /// Points at whichever instance ran Awake last; other scripts reach the manager through it.
    /// </summary>
    public static CSAudioManager m_AudioManager;

    // m_SoundList 中的介面音效索引
    public enum AUDIOTYPE
    {
        UI_BUTTON_FEEDBACK_SMALLER = 26,
        UI_BUTTON_CANCEL = 27,
    }

    // Listener
    protected static AudioListener m_Listener;

    // 3D settings
    public float m_MinFallOffRange = 30;

    // create audio objects
    protected static AudioObject[] m_AudioObject;
    /// <summary>
    /// Read only in Awake to size the sound pool, so changing it later has no effect on the pool.
    /// </summary>
    public int m_SoundTotalCount = 20;

    // camera
    protected static Transform m_Cam;

    /// <summary>
    /// The flags are static, so every instance shares them. The volume setters switch them on or
    /// off when a level becomes zero or non-zero.
    /// </summary>
    static protected bool m_EnableMusic = true;	
	static protected bool m_EnableSound = true;
	static protected bool m_EnableRoleAudio = true;

	// sound 
	public AudioClip[] m_MusicList;
	public AudioClip[] m_SoundList;

	/// <summary>
	/// Each Init value is the ceiling for its channel. The matching Now value is Init scaled by a 0
	/// to 100 setting.
	/// </summary>
	public float m_InitMusicVolume = 0.8f;
	public float m_NowMusicVolume = 0;
	
	public float m_InitSoundVolume = 0.6f;
	public float m_NowSoundVolume = 0;

	public float m_InitRoleAudioVolume = 0.6f;
	public float m_NowRoleAudioVolume = 0;

	// music players
	protected AudioSource m_MusicSource1;
	protected AudioSource m_MusicSource2;
	/// <summary>
	/// This is the audible track. The other music source is the one that fades in during a
	/// crossfade.
	/// </summary>
	protected AudioSource m_CurrentMusicSource;
	/// <summary>
	/// Stays -1 until the first track is chosen. EnableMusic replays this index.
	/// </summary>
	protected int m_CurrentMusicIndex = -1;

	// local vars
	protected GameObject m_ThisObj;

	/// <summary>
	/// Start time of the one-second music fade or volume ramp, read as Time.time minus this value.
	/// </summary>
	protected float m_Timer;
	protected bool m_IsFade;

	/// <summary>
	/// PlayerPrefs keys under which the 0 to 100 volume settings are saved.
	/// </summary>
	public static string CS_Music = "CS_VolumeMusic";
	public static string CS_Sound = "CS_VolumeSound";
	public static string CS_RoleAudio = "CS_VolumeRoleAudio";


	public static bool IsMusic
    {
        get { return m_EnableMusic; }
    }
    public static bool IsSound
    {
        get { return m_EnableSound; }
    }
	public static bool IsRoleAudio
	{
	    get { return m_EnableRoleAudio; }
	}
	 

	public Transform m_UICamera ;

	void Awake()
	{
		m_AudioManager = this;

		m_ThisObj = gameObject;
        // Pool sources sit under this object, so m_Cam is only used to follow the UI camera's
        // position.
        m_Cam = m_UICamera;
	
		// create 
		m_MusicSource1 = m_ThisObj.AddComponent<AudioSource>();
		m_MusicSource1.loop = true;
		m_MusicSource1.playOnAwake = false;
        // Music ignores AudioListener.volume, so SetSoundVolume, which changes the listener,
        // affects sound effects only and not music.
        m_MusicSource1.ignoreListenerVolume = true;

		m_MusicSource2 = m_ThisObj.AddComponent<AudioSource>();
		m_MusicSource2.loop = true;
		m_MusicSource2.playOnAwake = false;
        m_MusicSource2.ignoreListenerVolume = true;

		m_CurrentMusicSource = m_MusicSource1;

		//init sounds
		m_AudioObject = new AudioObject[m_SoundTotalCount];
		// Each slot is a child GameObject named AudioSource0, AudioSource1, and so on, reused for
		// every effect.
		for (int i = 0; i < m_SoundTotalCount; i++)		
			m_AudioObject[i] = NewAudioObject(i.ToString());   
		
        gameObject.AddComponent<CSRoleAudio>();
    }

	public AudioObject NewAudioObject(string i)
	{
		GameObject obj = new GameObject();
		obj.name = "AudioSource" + i;
		AudioSource s = obj.AddComponent<AudioSource>();
		s.playOnAwake = false;
		s.loop = false;
		// A larger minDistance keeps positioned sounds at full volume farther from the listener
		// before they roll off.
		s.minDistance = m_MinFallOffRange;        
		Transform t = obj.transform;
		t.parent = m_ThisObj.transform;
		AudioObject lAudio = new AudioObject(s, t);
		return lAudio;
	}

	
	void Start()
	{       
        // GetMusic and GetSound return int, so the percentage overloads run here. They rescale,
        // toggle the enable flags and save the values back.
        SetMusicVolume(GetMusic());
        SetSoundVolume(GetSound());
    }

	/// <summary>
	/// Counts time since the last fade finished. Music is restarted only after half a second
	/// without a fade.
	/// </summary>
	float m_AccTime;
	
	void Update()
	{
		if(m_IsFade)
		{
			m_AccTime = 0;
			// Fade progress over one second. For example, 0.25 s after the fade starts, the
			// current source plays at 0.75 × volume and the other at 0.25 × volume.
			float lWhether = (Time.time - m_Timer) / 1.0f;
            if (m_CurrentMusicSource == m_MusicSource1)
            {
                m_CurrentMusicSource.volume = m_NowMusicVolume - lWhether * m_NowMusicVolume;
                m_MusicSource2.volume = lWhether * m_NowMusicVolume;
            }
            else
            {
                m_CurrentMusicSource.volume = m_NowMusicVolume - lWhether * m_NowMusicVolume;
                m_MusicSource1.volume = lWhether * m_NowMusicVolume;
            }
			// At full progress the old source is stopped and the sources swap roles. The new
			// current source is pinned to the exact music volume to clear any overshoot from the
			// last frame.
			if(lWhether >= 1)
			{
				m_IsFade = false;
                m_CurrentMusicSource.volume = 0;
                m_CurrentMusicSource.Stop();
                if (m_CurrentMusicSource == m_MusicSource1)
                    m_CurrentMusicSource = m_MusicSource2;
                else
                    m_CurrentMusicSource = m_MusicSource1;

                m_CurrentMusicSource.volume = m_NowMusicVolume;
			}
		}
		else if( m_EnableMusic )
		{
			m_AccTime += Time.deltaTime;
			// Acts as a watchdog: if music is enabled but the current source stopped, it is
			// replayed at the current music volume.
			if( m_AccTime > .5f && m_CurrentMusicSource.isPlaying == false )
			{
				m_CurrentMusicSource.Play();
				m_CurrentMusicSource.volume = m_NowMusicVolume;
			}
		}
	}

	
	/// <summary>
	/// With fade, the new clip goes on the idle source at volume 0 and Update crossfades it in.
	/// Without fade, the current source's clip is replaced and the track starts at once.
	/// </summary>
	protected void PlayMusic2(int index, bool fade )
	{	
		if(fade)
		{
			if(m_CurrentMusicSource == m_MusicSource1)
			{
				m_MusicSource2.clip = m_MusicList[index];
				m_MusicSource2.volume = 0;
				// The idle source is started only if the new clip differs from what is already
				// playing and music is enabled.
				if(m_EnableMusic && m_CurrentMusicSource.clip != m_MusicList[index])
					m_MusicSource2.Play();
			}
			else
			{
			    
				m_MusicSource1.clip = m_MusicList[index];
				m_MusicSource1.volume = 0;
				if(m_EnableMusic && m_CurrentMusicSource.clip != m_MusicList[index])
					m_MusicSource1.Play();
			}

			m_IsFade = true;
			m_Timer = Time.time;
		}
		else
		{
			m_CurrentMusicSource.clip = m_MusicList[index];
			
			if( m_EnableMusic )
				m_CurrentMusicSource.Play();
		}
		// Saved so that EnableMusic can restart the same track after music is switched back on.
		m_CurrentMusicIndex = index;
	}


	/// <summary>
	/// Lowers the volume over one second, measured from m_Timer. It calls itself again every 0.05 s
	/// until the volume reaches zero, then pauses the source. It stops early if music is
	/// re-enabled.
	/// </summary>
	protected void ProtectedPauseMusic()
	{
		if( m_EnableMusic == false )
		{
			float lWhether = (Time.time - m_Timer) / 1.0f;
			m_CurrentMusicSource.volume = m_NowMusicVolume - lWhether * m_NowMusicVolume;
			if(m_CurrentMusicSource.volume > 0)
			{
				Invoke("ProtectedPauseMusic", .05f);
			}
			else
			{
				m_CurrentMusicSource.Pause();
			}
		}
	}

	
	/// <summary>
	/// Recomputes volume from m_Timer and calls itself again every 0.05 s while the volume is below
	/// m_NowMusicVolume. It then pins the volume and calls Play.
	/// </summary>
	protected void ProtectedPlayMusic()
	{
		if( m_EnableMusic )
		{
			float lWhether = (Time.time - m_Timer) / 1.0f;
			m_CurrentMusicSource.volume = m_NowMusicVolume + lWhether * m_NowMusicVolume;
			if(m_CurrentMusicSource.volume < m_NowMusicVolume)
			{
				Invoke("ProtectedPlayMusic", .05f);
			}
			else
			{
				m_CurrentMusicSource.volume = m_NowMusicVolume;
				m_CurrentMusicSource.Play();
			}
		}
	}

	protected void SetTimer()
	{
		m_Timer = Time.time;
	}
	
	public void PlayMusic()
	{        
        // The ramp measures elapsed time from m_Timer, so the timer must be reset before the first
        // step.
        SetTimer();
        ProtectedPlayMusic();
    }
	public void PauseMusic()
	{
        SetTimer();
        ProtectedPauseMusic();
    }


	/// <summary>
	/// Starts at int.MaxValue so the first ChangeMusic call always goes through. EnableMusic resets
	/// it to force a replay.
	/// </summary>
	int m_NowPlayIndex = int.MaxValue;
	
	/// <summary>
	/// Ignores indexes outside m_MusicList and repeat requests for the track already chosen.
	/// </summary>
	public void ChangeMusic( int index,bool fade = true)
	{
		if( m_MusicList != null )
		{
			if(index >= 0 && index < m_MusicList.Length)
			{
				if(m_NowPlayIndex != index)
				{
					m_NowPlayIndex = index;
					PlayMusic2(index, fade);
				}
			}
		}
	}

	/// <summary>
	/// Returns the first slot not marked in use. If every slot is busy it returns 0, so slot 0's
	/// sound is cut off and reused.
	/// </summary>
	int GetUnusedAudioObject ()
	{
		for(int i = 0; i < m_AudioObject.Length; i++)
			if(m_AudioObject[i].m_IsUse == false)
				return i;

		return 0;
	}

	public void PlaySound(AudioClip clip,Vector3 pos)
    {
        if (m_EnableSound == false || clip == null)
            return;
		int index = GetUnusedAudioObject ();
		m_AudioObject[index].m_IsUse = true;
		// Moving the slot's transform places the 3D sound at pos before it plays.
		m_AudioObject[index].m_ThisT.position = pos;
		m_AudioObject[index].m_Source.clip = clip;
		m_AudioObject[index].m_Source.Play();
		
		float lTime = m_AudioObject[index].m_Source.clip.length;
		
		// The slot is marked free after the clip's length, whether or not playback was cut short.
		StartCoroutine( ClearAudioObject(index, lTime));
	}


	public void PlaySound(AudioClip clip)
	{
        if (m_EnableSound == false || clip == null)
            return;
		int index = GetUnusedAudioObject ();
		m_AudioObject[index].m_IsUse = true;
		m_AudioObject[index].m_Source.clip = clip;
		m_AudioObject[index].m_Source.Play();
		
		float lTime = m_AudioObject[index].m_Source.clip.length;
		
		StartCoroutine( ClearAudioObject(index, lTime));
	}

	

	/// <summary>
	/// Returns the pool slot that plays the sound, or int.MaxValue when nothing was started: the
	/// list is missing, the index is out of range, or the entry is null.
	/// </summary>
	protected int PlaySoundByIndex(bool PlayEnable, int index, bool LoopEnable = false)
	{
		if(m_SoundList == null)
			return int.MaxValue;
		
		if(index < 0 || index >= m_SoundList.Length)
			return int.MaxValue;
        if (m_SoundList[index] == null)
            return int.MaxValue;

		if( PlayEnable )
		{
			int lIndex = GetUnusedAudioObject ();
            m_AudioObject [lIndex].m_IsUse = true;
            m_AudioObject[lIndex].m_Source.clip = m_SoundList[index];
            m_AudioObject[lIndex].m_Source.Play();
            
            // Loop is set just after Play, which still applies because the source reads it while
            // playing.
            m_AudioObject[lIndex].m_Source.loop = LoopEnable;
            
            float lTime = m_AudioObject[lIndex].m_Source.clip.length;
            
            // Looping slots get no release coroutine, so they stay in use until explicitly
            // stopped.
            if (!LoopEnable)
            	StartCoroutine( ClearAudioObject(lIndex, lTime));
            return lIndex;
		}
		else if( PlayEnable == false )
		{
			m_AudioObject[index].m_IsUse = false;
			m_AudioObject[index].m_Source.loop = false;
			m_AudioObject[index].m_Source.Stop();
            return int.MaxValue;
		}
        return int.MaxValue;
	}
	
	
	protected void PlaySoundByIndex(bool PlayEnable, int index, Vector3 pos, bool LoopEnable = false)
	{
		if(m_SoundList == null)
			return;
		
		if(index < 0 || index >= m_SoundList.Length)
			return;
		
		if( PlayEnable )
		{
			int lIndex = GetUnusedAudioObject ();
			m_AudioObject[lIndex].m_IsUse = true;
			m_AudioObject[lIndex].m_ThisT.position = pos;
			m_AudioObject[lIndex].m_Source.clip = m_SoundList[index];
			m_AudioObject[lIndex].m_Source.Play();
			
			m_AudioObject[lIndex].m_Source.loop = LoopEnable;
			
			float lTime = m_AudioObject[lIndex].m_Source.clip.length;
			
			if (!LoopEnable)
				StartCoroutine( ClearAudioObject(lIndex, lTime));
		}
		else if( PlayEnable == false )
		{
			m_AudioObject[index].m_IsUse = false;
			m_AudioObject[index].m_Source.loop = false;
			m_AudioObject[index].m_Source.Stop();
		}
	}
	
	/// <summary>
	/// Returns int.MaxValue when sound is disabled, the same value used for any failure.
	/// </summary>
	public int PlaySound(bool PlayEnable, int index, bool LoopEnable=false)
	{
		if(m_EnableSound == false)
			return int.MaxValue;
		
		return PlaySoundByIndex(PlayEnable, index, LoopEnable);
	}

	public void PlaySound(bool PlayEnable, int index, Vector3 pos, bool LoopEnable=false)
	{
		if(m_EnableSound == false)
			return;
		
		PlaySoundByIndex(PlayEnable, index, pos, LoopEnable);
	}

	IEnumerator SoundRoutine2D(int ID, float duration)
	{
		while(duration>0)
		{
			m_AudioObject[ID].m_ThisT.position = m_Cam.position;
			yield return null;
		}
			
		StartCoroutine( ClearAudioObject(ID, 0f));
	}

	/// <summary>
	/// Waits the given seconds, then only clears the in-use flag; the source itself is not stopped.
	/// </summary>
	IEnumerator ClearAudioObject(int ID, float duration)
	{
		yield return new WaitForSeconds(duration);
		
		m_AudioObject[ID].m_IsUse = false;
	}

    //-----------------audio object-------------------

    
    public void SetSFXVolume(float val)
    {
		// Changes the global listener volume, which music ignores.
		AudioListener.volume = val;	
		
    }
    
    /// <summary>
    /// Sets both music sources to a raw 0 to 1 volume, with no scaling, flag change or saving.
    /// </summary>
    public void SetMusicVolume(float val)
    {
		if(m_MusicSource1)
			m_MusicSource1.volume = val;
		if(m_MusicSource2)
			m_MusicSource2.volume = val;		
    }
	
    public void SaveMusic(int Value)
    {
        SaveIntValue(CS_Music, Value);
    }
    /// <summary>
    /// On first run it saves the default 50 before reading, so a missing key never reaches the
    /// fallback in GetIntValue.
    /// </summary>
    public int GetMusic()
    {
        if (!PlayerPrefs.HasKey(CS_Music))
        {
            SaveMusic(50);
        }
        return GetIntValue(CS_Music);
    }

    public void SaveSound(int Value)
    {
        SaveIntValue(CS_Sound, Value);
    }
    public int GetSound()
    {
        if (!PlayerPrefs.HasKey(CS_Sound))
        {
            SaveSound(50);   
        }
        return GetIntValue(CS_Sound);
    }

	public void SaveRoleAudio(int Value)
	{
	    SaveIntValue(CS_RoleAudio, Value);
	}

	public int GetRoleAudio()
	{
	    if (! PlayerPrefs.HasKey(CS_RoleAudio))
	    {
	        SaveRoleAudio(50);
	    }
	    return GetIntValue(CS_RoleAudio);
	}

    public void SaveIntValue(string Type, int Value)
    {
        PlayerPrefs.SetInt(Type, Value);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Returns 1 for a missing key, not the default of 50 that the Get methods write.
    /// </summary>
    public int GetIntValue(string Type)
    {
        if (!PlayerPrefs.HasKey(Type))
        {
            return 1;
        }
        else
        {
            return PlayerPrefs.GetInt(Type);

        }
    }

    public void SetSoundVolume(int Value)
    {
    
        // For example, a setting of 50 gives 0.6 × 50 × 0.01 = 0.3 for the listener volume.
        m_NowSoundVolume = m_InitSoundVolume * Value * 0.01f;
        AudioListener.volume = m_NowSoundVolume;
       
        if (m_NowSoundVolume == 0)
        {
            EnableSound(false);
        }
	 else
        {
            EnableSound(true);
        }

        SaveSound(Value);
    }
    /// <summary>
    /// Does nothing if the state is unchanged. Enabling replays slots still marked in use.
    /// </summary>
    public void EnableSound(bool enable)
    {
        if (m_EnableSound == enable)
            return;

        m_EnableSound = enable;
        if( enable )
        {
            for (int i = 0; i < m_AudioObject.Length; i++)
            {
                if( m_AudioObject[i].m_IsUse )
                    m_AudioObject[i].m_Source.Play();
            }

        }
        else
        {
            for (int i = 0; i < m_AudioObject.Length; i++)
            {
                if (m_AudioObject[i].m_IsUse)
                {
                    m_AudioObject[i].m_Source.Stop();
                    // Disabling frees one-shot slots but keeps looping slots marked, so enabling
                    // again resumes the loops.
                    if (m_AudioObject[i].m_Source.loop == false)
                        m_AudioObject[i].m_IsUse = false;
                }
            }
        }
    }

	public void SetRoleAudioVolume(int Value)
	{
	    // Same scaling as sound effects, applied through the CSRoleAudio component added in Awake.
	    // A result of zero clears the role-audio flag.
	    m_NowRoleAudioVolume = m_InitRoleAudioVolume * Value * 0.01f;
	    CSRoleAudio.s_instance.SetVolume(m_NowRoleAudioVolume);

	    if (m_NowRoleAudioVolume == 0)
	    {
	        m_EnableRoleAudio = false;
	    }
	    else
	    {
	        m_EnableRoleAudio = true;
	    }

	    SaveRoleAudio(Value);
	}
	
	/// <summary>
	/// Percentage overload: it scales by m_InitMusicVolume, sets both sources, toggles music at
	/// zero and saves the setting.
	/// </summary>
	public void SetMusicVolume(int Value)
    {
        m_NowMusicVolume = m_InitMusicVolume * Value * 0.01f;
        
        m_MusicSource1.volume = m_NowMusicVolume;
		m_MusicSource2.volume = m_NowMusicVolume;
        
        if (m_NowMusicVolume == 0)
        {
            EnableMusic(false);
        }
        else
        {
            EnableMusic(true);
        }

        SaveMusic(Value);
	}
	

    /// <summary>
    /// Enabling or disabling the AudioSource components stops or allows playback. On re-enable, the
    /// last track is restarted without a fade.
    /// </summary>
    public void EnableMusic(bool enable)
    {
        if (m_EnableMusic != enable)
        {
            m_EnableMusic = enable;

            if( m_MusicSource1 )
                 m_MusicSource1.enabled = enable;
            if( m_MusicSource2 )
                m_MusicSource2.enabled = enable;

            if (enable == true)
            {
                m_NowPlayIndex = int.MaxValue;
                ChangeMusic(m_CurrentMusicIndex, false);
            }
        }
    }

    #region Role Audio Object
    /// <summary>
    /// Role sound sets, keyed by role ID, loaded once per key and played by clip name.
    /// </summary>
    Dictionary<string, RoleAudioObject> m_RoleSound = new Dictionary<string, RoleAudioObject>();
    RoleAudioObject GetRoleAudioObject(string RoleID)
    {
		if(m_RoleSound.ContainsKey(RoleID) == false)
        {
            return null;
        }
		else
		{
        	return m_RoleSound[RoleID];
		}
    }

    /// <summary>
    /// A key that is already loaded is skipped, so repeated calls do not reload its clips.
    /// </summary>
    public void LoadSound(string Path, string SoundKey, ArrayList SoundName)
    {
        if (m_RoleSound.ContainsKey(SoundKey) == false)
        {
            RoleAudioObject obj = new RoleAudioObject();
            m_RoleSound.Add(SoundKey, obj);
            obj.Load(Path, SoundKey, SoundName);
        }
    }
    public void LoadRoleSound(string RoleID)
    {
        // Copies m_RoleSoundName into an ArrayList so every role loads the same set of clip names
        // from the Role path.
        ArrayList list = new ArrayList();
        foreach (string sname in m_RoleSoundName)
        {
            list.Add(sname);
        }
        LoadSound("Role", RoleID, list);
    }
    public void RemoveRoleSound(string RoleID)
    {
        RoleAudioObject obj = GetRoleAudioObject(RoleID);
        if (obj != null)
        {
            obj.Remove();
            m_RoleSound.Remove(RoleID);
        }
    }
    
    public void PlayRoleSound(string RoleID, string SoundName)
    {
        if (m_EnableSound == false)
            return;
        RoleAudioObject obj = GetRoleAudioObject(RoleID);
        
        if (obj != null)
        {
            print(RoleID + "sname" + SoundName);
            AudioClip clip = (AudioClip)obj.GetSound(SoundName);
            
            // Sets enemyID only when no value is stored yet, so the first role played keeps it.
            if(!PlayerPrefs.HasKey("enemyID")){
                PlayerPrefs.SetString("enemyID","Sound/Role/"+RoleID + "/");
            }
            
            if (clip != null)
            {   
                print("XXXXXnnnnnnXXXXXXXXXXXXXXXXX");
                PlaySound(clip);
            }
			else
			{
				// If the role has no clip by that name, it falls back to a same-named clip in
				// m_SoundList.
				FindSoundList(SoundName);
			}
        }
    }

	/// <summary>
	/// Plays the first m_SoundList clip whose name matches as a one-shot, and logs a warning if
	/// none matches.
	/// </summary>
	void FindSoundList(string SoundName)
	{
		for(int i = 0; i < m_SoundList.Length; i++)
		{
			if(m_SoundList[i].name == SoundName)
			{
				PlaySound(true, i);
				return;
			}
		}
		        Debug.LogWarning("can not found <<<" + SoundName + ">>>");
	}

    public string[] m_RoleSoundName;
    #endregion
}
