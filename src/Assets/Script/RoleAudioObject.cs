using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// The sounds of one role's voice (or of the skills) for CSAudioManager: loaded by name from Sound/<Path>/<Key>, then played by name.
public class RoleAudioObject
{
    Dictionary<string, AudioClip> m_Sound = new Dictionary<string, AudioClip>();

    public void Load(string Path, string Key, ArrayList SoundName)
    {
        string folder = string.IsNullOrEmpty(Path) ? "Sound/" + Key : "Sound/" + Path + "/" + Key;
        foreach (object name in SoundName)
        {
            CSLoadingAudioObject.LoadPrefabAndInstanceByAsync(name.ToString(), folder, true, LoadFinish);
        }
    }

    void LoadFinish(AudioClip Clip, string Name)
    {
        if (Clip != null)
        {
            m_Sound[Name] = Clip;
        }
    }

    public AudioClip GetSound(string Name)
    {
        AudioClip clip;
        m_Sound.TryGetValue(Name, out clip);
        return clip;
    }

    public void Remove()
    {
        m_Sound.Clear();
    }
}
