/*
 * Loads an AudioClip by name through a self-destroying helper GameObject, then passes the clip and
 * its name to the callback. The clip comes from an asset bundle when both the caller and the scene
 * manager allow it; otherwise it comes from Resources.
 */
using System;
using UnityEngine;

public class CSLoadingAudioObject : MonoBehaviour
{
	private Action<AudioClip, string> m_LoadingCallBack;

	private string m_Name;

	private string m_Folder;

	/// <summary>
	/// Returns the helper object, which destroys itself after the callback runs. On the Resources
	/// path that happens before this method returns, and Unity then removes the object at the end
	/// of the frame.
	/// </summary>
	public static GameObject LoadPrefabAndInstanceByAsync(string Name, string Folder = "", bool IsLoadAssetBoundle = false, Action<AudioClip, string> LoadingCallBack = null)
	{
		GameObject gameObject = new GameObject(Name);
		CSLoadingAudioObject cSLoadingAudioObject = gameObject.AddComponent<CSLoadingAudioObject>();
		if ((bool)cSLoadingAudioObject)
		{
			cSLoadingAudioObject.m_Name = Name;
			cSLoadingAudioObject.m_Folder = Folder;
			cSLoadingAudioObject.m_LoadingCallBack = LoadingCallBack;
			if (IsLoadAssetBoundle && CSSceneManager.s_instance.m_UseAssetBoundle)
			{
				AssetLoader.instance.NewAsyncLoadAsset(cSLoadingAudioObject.m_Folder + "/" + cSLoadingAudioObject.m_Name, cSLoadingAudioObject.LoadPrefabAndInstanceFinish);
			}
			else
			{
				cSLoadingAudioObject.LoadPrefabAndInstanceFinish(null);
			}
		}
		return gameObject;
	}

	private void LoadPrefabAndInstanceFinish(UnityEngine.Object _Prefab)
	{
		// When the bundle path yields nothing, or was never used, falls back to Resources under
		// "Folder/Name", or "Name" alone if Folder is empty.
		if (_Prefab == null)
		{
			_ = string.Empty;
			_Prefab = Resources.Load((!string.IsNullOrEmpty(m_Folder)) ? (m_Folder + "/" + m_Name) : m_Name) as AudioClip;
		}
		AudioClip obj = null;
		if (_Prefab != null)
		{
			// The loaded clip asset itself is passed on, not a copy. The callback receives null if
			// nothing was found.
			obj = (_Prefab as AudioClip);
		}
		if (m_LoadingCallBack != null)
		{
			m_LoadingCallBack(obj, m_Name);
		}
		if (base.gameObject != null)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}
