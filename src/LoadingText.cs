/*
 * Loads a text asset and splits it into rows of fields, separated by comma or tab, then hands the
 * rows to a callback as an ArrayList of string arrays. A temporary GameObject named after the file
 * carries the request and destroys itself when done. The text comes from an asset bundle when both
 * the caller and the scene manager allow it, with Resources as the fallback.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public class CSLoadingText : MonoBehaviour
{
	private Action<ArrayList> m_LoadingCallBack;

	private string m_Name;

	private string m_Folder;

	private FileSeparateType m_Type;

	private bool m_IsLoadAssetBoundle;

	public static void LoadTextFile(string Name, string Folder, FileSeparateType Type, bool IsLoadAssetBoundle, Action<ArrayList> LoadingCallBack)
	{
		GameObject gameObject = new GameObject(Name);
		CSLoadingText cSLoadingText = gameObject.AddComponent<CSLoadingText>();
		if ((bool)cSLoadingText)
		{
			cSLoadingText.m_Name = Name;
			cSLoadingText.m_Folder = Folder;
			cSLoadingText.m_Type = Type;
			cSLoadingText.m_IsLoadAssetBoundle = IsLoadAssetBoundle;
			cSLoadingText.m_LoadingCallBack = LoadingCallBack;
			cSLoadingText.LoadTextFileByAsync();
		}
	}

	public void LoadTextFileByAsync()
	{
		// This checks the GameObject's name, which LoadTextFile set to Name. The callback is
		// required here; it is invoked with null.
		if (string.IsNullOrEmpty(base.name))
        {
            Debug.Log("Don't have any file name");
            m_LoadingCallBack(null);
			return;
		}
		if (m_IsLoadAssetBoundle && CSSceneManager.s_instance.m_UseAssetBoundle)
		{
			AssetLoader.instance.NewAsyncLoadAsset(m_Folder + "/" + m_Name, LoadTextFileFinish);
		}
		else
		{
			LoadTextFileFinish(null);
		}
	}

	private void LoadTextFileFinish(UnityEngine.Object _Prefab)
	{
		if (_Prefab == null)
		{
			_ = string.Empty;
			_Prefab = (Resources.Load((!string.IsNullOrEmpty(m_Folder)) ? (m_Folder + "/" + m_Name) : m_Name, typeof(TextAsset)) as TextAsset);
		}
		// A missing asset reports null to the callback and removes the helper.
		if (_Prefab == null)
        {
            Debug.Log("Can not load text data : " + m_Folder);
            m_LoadingCallBack(null);
			UnityEngine.Object.Destroy(base.gameObject);
			return;
		}
		TextAsset obj = _Prefab as TextAsset;
		ArrayList arrayList = new ArrayList();
		StringReader stringReader = new StringReader(obj.text);
		// Comma is the default for any separator type other than TAB.
		char c = ',';
		switch (m_Type)
		{
		case FileSeparateType.COMMA:
			c = ',';
			break;
		case FileSeparateType.TAB:
			c = '\t';
			break;
		}
		while (true)
		{
			string text = stringReader.ReadLine();
			// Reading stops at the first empty line, so rows after a blank line are not returned.
			// For example, "a,b\n\nc,d" yields only ["a","b"].
			if (string.IsNullOrEmpty(text))
			{
				break;
			}
			// Fields are not trimmed or unquoted: "x, y" splits into "x" and " y".
			string[] value = text.Split(c);
			arrayList.Add(value);
		}
		m_LoadingCallBack(arrayList);
		arrayList = null;
		stringReader = null;
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
