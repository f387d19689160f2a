/*
 * Loads a scene asynchronously and runs a callback once it has finished, using a helper
 * GameObject. The helper survives the scene switch so that it can run the callback, and then it
 * destroys itself. Scenes come either from an asset bundle loader or from Unity's built-in level
 * loading.
 */
using System;
using System.Collections;
using UnityEngine;

public class CSLoadingScene : MonoBehaviour
{
	private Action m_LoadingCallBack;

	private string m_Name;

	private bool m_IsLoadAssetBoundle;

	private GameObject m_AttachObject;

	/// <summary>
	/// AddComponent runs Awake at once, so the helper is marked to persist before loading starts.
	/// </summary>
	public static void Load(string Name, bool IsLoadAssetBoundle = false, Action LoadingCallBack = null)
	{
		GameObject gameObject = new GameObject(Name);
		CSLoadingScene cSLoadingScene = gameObject.AddComponent<CSLoadingScene>();
		if ((bool)cSLoadingScene)
		{
			cSLoadingScene.m_Name = Name;
			cSLoadingScene.m_IsLoadAssetBoundle = IsLoadAssetBoundle;
			cSLoadingScene.m_LoadingCallBack = LoadingCallBack;
			cSLoadingScene.LoadingScene();
		}
	}

	private void Awake()
	{
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
	}

	public void LoadingScene()
	{
		if (m_IsLoadAssetBoundle)
		{
			// The bundle loader reports progress back through WaitToLoadScene.
			AssetLoader.instance.AsyncLoadScene(m_Name, WaitToLoadScene);
		}
		else
		{
			StartCoroutine("LoadScene");
		}
	}

	private void WaitToLoadScene(int result, float progress)
	{
		// Calls that report an unfinished load, or a result other than 1, are ignored. Only a
		// completed load fires the callback and removes the helper.
		if (result == 1 && progress >= 1f)
		{
			if (m_LoadingCallBack != null)
			{
				m_LoadingCallBack();
			}
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	private IEnumerator LoadScene()
	{
		yield return Application.LoadLevelAsync(m_Name);
		if (m_LoadingCallBack != null)
		{
			m_LoadingCallBack();
		}
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
