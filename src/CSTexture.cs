/*
 * Puts a texture named by folder and name onto a UITexture. SetTexture stores the name, folder,
 * depth and callback in fields that the later load steps read. It loads through AssetLoader when
 * both bundle flags are on, falling back to Resources if the bundle gives null. LoadTextureOK
 * applies the texture, optional depth and native size, then runs the stored callback. Awake finds
 * the UITexture and loads m_InitTextureName when it is set.
 */
using UnityEngine;

public class CSTexture : MonoBehaviour {
	
	public UITexture m_Texture;
	public bool		 m_IsLoadAssetBoundle = true;
	public string    m_InitTextureName;
	public string	 m_Path = "";
	public int		 m_Depth = -1;
	public bool		 m_IsReSize = true;

	private string m_Name;
	private string m_Folder;
	private string m_NowTextureURL = "";
	private System.Action m_LoadingCB;
	
	// Use this for initialization
	void Awake () {
		m_Texture = GetComponent<UITexture>();
		if(m_InitTextureName != string.Empty)
		{
			SetTexture(m_InitTextureName);
		}
	}
	
	// Update is called once per frame
	void Update () {}
	
	// [false:讀取/true:直接設定]
	public bool SetTexture(string Name, string Folder = "Texture", int Depth = -1, System.Action LoadingCB = null)
	{
		// Returns true when nothing is loaded (no UITexture, empty object name, same URL) and
		// false once a load has started.
		if(m_Texture == null)
		{
			return true;
		}
		else if(string.IsNullOrEmpty(this.name))
		{
			Clear();
			Debug.Log("Don't have any file name");
			return true;
		}

		m_Name = Name;
		// A non-empty m_Path overrides the Folder argument.
		if(m_Path != "")
		{
			m_Folder = m_Path;
		}
		else
		{
			m_Folder = Folder;
		}

		if(Depth != -1)
		{
			m_Depth	= Depth;
		}
		// The callback lives in a field, so a newer call replaces the callback of a load still
		// pending.
		m_LoadingCB = LoadingCB;

		string TextureURL = m_Folder + "/" + m_Name;
		// m_NowTextureURL is set before any load finishes, so repeating a URL during a pending
		// bundle load returns true and runs the callback at once.
		if(m_NowTextureURL == TextureURL)
		{
			if(m_LoadingCB != null)
			{
				m_LoadingCB();
			}
			return true;
		}
		
		m_NowTextureURL = TextureURL;
		if(m_IsLoadAssetBoundle && CSSceneManager.s_instance.m_UseAssetBoundle)
		{
			AssetLoader.instance.NewAsyncLoadAsset(m_NowTextureURL ,  LoadFromAssetBoundleOK);
		}
		else
		{
			LoadFromResources();
		}
		
		return false;
		
	}

	private void LoadFromAssetBoundleOK(Object Data)
	{
		if(Data == null)
		{
			LoadFromResources();
			return;
		}
		LoadTextureOK(Data);
	}

	private void LoadFromResources()
	{
		string url = "";
		
		// With an empty folder the bare name is used as the Resources path.
		if(!string.IsNullOrEmpty(m_Folder))
		{
			url = m_Folder + "/" + m_Name;
		}
		else
		{
			url = m_Name;
		}
		Texture texture = Resources.Load(url,typeof(Texture2D)) as Texture2D;

		if(texture == null)
		{
			Debug.Log("Can not load texture data : " + url, texture);
		}
		
		// A null texture still goes through LoadTextureOK, leaving the widget blank and running
		// the callback.
		LoadTextureOK(texture);
	}

	public void Clear()
	{
		if(m_Texture != null)
		{
			m_Texture.mainTexture = null;
		}
	}

	public void LoadTextureOK(Object Data)
	{
		Clear();
		if(Data != null)
		{
			Texture2D Texture = Data as Texture2D;
			// Depth is applied only when above zero; -1 or 0 keeps the widget's own depth.
			if(m_Depth > 0)
			{
				m_Texture.depth	= m_Depth;
			}
			
			m_Texture.mainTexture = Texture;
			if(m_IsReSize == true)
			{
				m_Texture.width = Texture.width;
				m_Texture.height = Texture.height;
			}
		}
		
		if(m_LoadingCB != null)
		{
			m_LoadingCB();
		}
	}
}
