/*
 * Loads a Texture2D by name and passes a copy of it to the callback. When a material is given, the
 * copy is also set as the material's main texture. A temporary GameObject holds the request and
 * destroys itself once the callback has run. The asset bundle path is used only when both the
 * caller and the scene manager enable it; otherwise, or when it yields nothing, Resources is used.
 */
using System;
using UnityEngine;

public class CSLoadingTexture : MonoBehaviour
{
	private Action<Texture2D> m_LoadingCallBack;

	private string m_Name;

	private string m_Folder;

	private Material m_Material;

	public static void LoadAndInstanceByAsync(string Name, string Folder = "", bool IsLoadAssetBoundle = false, Action<Texture2D> LoadingCallBack = null, Material SetMaterial = null)
	{
		GameObject gameObject = new GameObject(Name);
		CSLoadingTexture cSLoadingTexture = gameObject.AddComponent<CSLoadingTexture>();
		if ((bool)cSLoadingTexture)
		{
			cSLoadingTexture.m_Name = Name;
			cSLoadingTexture.m_Folder = Folder;
			cSLoadingTexture.m_LoadingCallBack = LoadingCallBack;
			cSLoadingTexture.m_Material = SetMaterial;
			if (IsLoadAssetBoundle && CSSceneManager.s_instance.m_UseAssetBoundle)
			{
				AssetLoader.instance.NewAsyncLoadAsset(cSLoadingTexture.m_Folder + "/" + cSLoadingTexture.m_Name, cSLoadingTexture.LoadPrefabAndInstanceFinish);
			}
			else
			{
				cSLoadingTexture.LoadPrefabAndInstanceFinish(null);
			}
		}
	}

	private void LoadPrefabAndInstanceFinish(UnityEngine.Object _Prefab)
	{
		if (_Prefab == null)
		{
			_ = string.Empty;
			_Prefab = (Resources.Load((!string.IsNullOrEmpty(m_Folder)) ? (m_Folder + "/" + m_Name) : m_Name, typeof(Texture2D)) as Texture2D);
		}
		Texture2D texture2D = null;
		if (_Prefab != null)
		{
			// Instantiate makes a new texture object, so changes to it do not touch the loaded
			// asset.
			texture2D = (UnityEngine.Object.Instantiate(_Prefab, Vector3.zero, Quaternion.identity) as Texture2D);
			if (m_Material != null)
			{
				// "_MainTex" is the material's main texture slot. The shader is then looked up by
				// its own name and assigned back to the material.
				m_Material.SetTexture("_MainTex", texture2D);
				Shader shader = Shader.Find(m_Material.shader.name);
				m_Material.shader = shader;
			}
		}
		// The callback receives null if no texture was found, and no material is changed in that
		// case.
		if (m_LoadingCallBack != null)
		{
			m_LoadingCallBack(texture2D);
		}
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
