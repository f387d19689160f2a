/*
 * Loads a prefab by name and instantiates it, optionally under a parent, then passes the instance
 * to the callback. A temporary GameObject carries the load state and destroys itself afterwards.
 * Loading goes through an asset bundle when both the caller and the scene manager enable it;
 * otherwise, or when the bundle returns nothing, it falls back to Resources.
 */
using System;
using UnityEngine;

public class CSLoadingGameObject : MonoBehaviour
{
	private Action<GameObject> m_LoadingCallBack;

	private string m_Name;

	private string m_Folder;

	private GameObject m_AttachObject;

	public static void LoadPrefabAndInstanceByAsync(string Name, string Folder = "", bool IsLoadAssetBoundle = false, Action<GameObject> LoadingCallBack = null, GameObject AttachObject = null)
	{
		// Only an exact empty string short-circuits here. A null Name goes on to the normal path.
		if (Name == string.Empty)
		{
			LoadingCallBack(null);
			return;
		}
		GameObject gameObject = new GameObject(Name);
		CSLoadingGameObject cSLoadingGameObject = gameObject.AddComponent<CSLoadingGameObject>();
		if ((bool)cSLoadingGameObject)
		{
			cSLoadingGameObject.m_Name = Name;
			cSLoadingGameObject.m_Folder = Folder;
			cSLoadingGameObject.m_LoadingCallBack = LoadingCallBack;
			cSLoadingGameObject.m_AttachObject = AttachObject;
			if (IsLoadAssetBoundle && CSSceneManager.s_instance.m_UseAssetBoundle)
			{
				AssetLoader.instance.NewAsyncLoadAsset(cSLoadingGameObject.m_Folder + "/" + cSLoadingGameObject.m_Name, cSLoadingGameObject.LoadPrefabAndInstanceFinish);
			}
			else
			{
				cSLoadingGameObject.LoadPrefabAndInstanceFinish(null);
			}
		}
	}

	private void LoadPrefabAndInstanceFinish(UnityEngine.Object _Prefab)
	{
		if (_Prefab == null)
		{
			string empty = string.Empty;
			// Example: Folder "UI" and Name "Panel" load "UI/Panel", while an empty Folder loads
			// "Panel".
			empty = ((string.IsNullOrEmpty(m_Folder) ? m_Name : (m_Folder + "/" + m_Name)));
            _Prefab = Resources.Load(empty, typeof(GameObject)) as GameObject;
            if (_Prefab == null)
            {
                Debug.LogError("[BAPort] prefab no encontrado en Resources: " + empty);
            }
        }

        GameObject gameObject = null;
		if (_Prefab != null)
		{
			// The clone is renamed to Name so it does not carry Unity's "(Clone)" suffix.
			gameObject = UnityEngine.Object.Instantiate(_Prefab, Vector3.zero, Quaternion.identity) as GameObject;
			gameObject.name = m_Name;
			// With a parent given, the local position and scale are reset so the instance sits at
			// the parent's origin at unit scale.
			if (m_AttachObject != null)
			{
				gameObject.transform.parent = m_AttachObject.transform;
				gameObject.transform.localPosition = Vector3.zero;
				gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			}
		}
		else
		{
			Debug.LogWarning("can not found <<<" + m_Name + ">>>");
		}
		// The callback receives null when the prefab could not be found. The helper object is
		// still destroyed afterwards.
		if (m_LoadingCallBack != null)
		{
			m_LoadingCallBack(gameObject);
		}
		if (base.gameObject != null)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}
