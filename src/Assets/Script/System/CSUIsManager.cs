/*
 * Singleton that swaps full-screen UI panels and scenes, keeps a back stack of panel names and
 * tracks child pop-up panels. Awake sets s_instance, so every static member needs this component
 * to have woken first. A main-panel change runs CreateUI: DeleteUI waits 0.2 s, destroys
 * m_MainPanel and frees memory, then LoadUI instantiates the prefab under m_UIAttach while the
 * mask covers the screen. s_LoadMainUI pushes the panel being left onto m_FrontList, and
 * s_LoadFrontUI pops it to go back.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Holoville.HOTween.Core;

public class CSUIsManager : MonoBehaviour
{
	static CSUIsManager s_instance;

	[SerializeField] GameObject m_UIAttach;
	[SerializeField] string m_CurrentScene;
	[SerializeField] GameObject m_MainPanel;

	/// <summary>
	/// Child panels opened over the main panel. Prompts are hidden when a child is added, and shown
	/// again once a removal leaves this list empty.
	/// </summary>
	[SerializeField] List<GameObject> m_ChildList = new List<GameObject>();
	/// <summary>
	/// Back stack of panel names. The last entry is the panel that s_LoadFrontUI reopens.
	/// </summary>
	[SerializeField] List<string> m_FrontList = new List<string>();
	[SerializeField] float m_PanelEffectTime = 0.5f;

	/// <summary>
	/// Holds one pending DeleteUI callback. A second DeleteUI before DoDeleteUI runs replaces it.
	/// </summary>
	System.Action m_delCallback;	

	public static GameObject s_UIAttach{get{ return s_instance.m_UIAttach;}}	
	public static string s_CurrentScene { get { return s_instance.m_CurrentScene;}}
	public static GameObject s_MainPanel { get { return s_instance.m_MainPanel;}}
	
	public static List<GameObject> s_ChildList 
	{ 
		get
		{
			// 移除空的物件
			for(int i = s_instance.m_ChildList.Count - 1; i >= 0 ; i--)
			{
				if(s_instance.m_ChildList[i] == null)
				{
					s_instance.m_ChildList.RemoveAt(i);
				}
			}
			return s_instance.m_ChildList;
		}
	}
	public static List<string> s_FrontList { get {return s_instance.m_FrontList;}}


	void Awake()
	{
		s_instance = this;
		s_CreatUIAttach();
		m_CurrentScene = Application.loadedLevelName;
	}

	public static void s_CreatUIAttach()
	{
		// Destroying the old attach point also destroys every UI loaded beneath it.
		if(s_instance.m_UIAttach != null)
		{
			UnityEngine.Object.Destroy(s_instance.m_UIAttach);
			s_instance.m_UIAttach = null;
		}

		s_instance.m_UIAttach = new GameObject();
		s_instance.m_UIAttach.name = "UIAttach";
		s_instance.m_UIAttach.transform.parent = s_instance.transform;
		s_instance.m_UIAttach.transform.localPosition = Vector3.zero;
		s_instance.m_UIAttach.transform.localScale = Vector3.one;
	}

	public static void s_ShowLoading(bool Visible)
	{
		if(CSInterfaceLoading.s_instance == null)
		{
			return;
		}

		// SetVisible is only called when the visibility actually changes.
		if(Visible != CSInterfaceLoading.s_instance.GetVisible())
		{
			CSInterfaceLoading.s_instance.SetVisible(Visible);
		}		
	}

	static void s_SetMaskVisible(bool visible)
	{
		if(CSInterfaceMask.s_instance == null)
		{
			return;
		}
		
		if(visible != CSInterfaceMask.s_instance.GetVisible())
		{
			CSInterfaceMask.s_instance.SetVisible(visible);
		}
	}


	public static void s_PanelEffect(UIPanel panel, bool fadeIn = true, TweenDelegate.TweenCallback callback = null, bool playSound = true)
	{
		if(panel == null)
		{	return ;}

		if(fadeIn == true)
		{
			if(playSound)
				CSAudioManager.m_AudioManager.PlaySound(true, 28, false);
			
			// Fade-in restarts from nearly transparent (0.05) and blends to 1 over
			// m_PanelEffectTime.
			panel.alpha = 0.05f;
			CSCommonFunctionScript.AlphaBlending(panel, s_instance.m_PanelEffectTime, 1.0f, callback);
		}
		else
		{
			// During fade-out, a click blocker stays up until the blend ends, and it is lowered
			// after the caller's callback runs.
			CSNotClickPanel.s_instance.SetVisible(true);
			CSCommonFunctionScript.AlphaBlending(panel, s_instance.m_PanelEffectTime, 0.0f, ()=>
            {
                if (callback != null)
                    callback();
                CSNotClickPanel.s_instance.SetVisible(false);
            });
		}
	}

	public static void s_LoadScene(string name, System.Action callback = null)
	{
		s_instance.CreateScene(name, ()=>
		{
			// m_CurrentScene is only updated once loading completes, so it still names the old
			// scene during the load.
			s_instance.m_CurrentScene = name;
			
			if(callback != null)
				callback();
		});
	}


	public static void s_LoadScene_FrontUI(string sceneName, System.Action callback = null)
	{ 
		s_instance.CreateScene(sceneName, ()=>
		{
			s_instance.m_CurrentScene = sceneName;
			
			s_LoadFrontUI(callback);
		});
	}

	public static void s_LoadScene_NextUI(string sceneName, string naxtName, string currentName, System.Action callback = null)
	{ 
		s_instance.CreateScene(sceneName, ()=>
		{
			s_instance.m_CurrentScene = sceneName;
			
			s_LoadMainUI(naxtName, currentName, callback);
		});
	}


	public static void s_LoadMainUI(string nextName, string currentName = "", System.Action callback = null)
	{
		// The mask stays up from here until the new panel has loaded.
		s_SetMaskVisible(true);		


		s_instance.CreateUI(nextName ,(GameObject go)=>
		{
			s_SetMaskVisible(false);

			if(!string.IsNullOrEmpty(currentName))
			{
				// Leaving the lobby clears the stack first. For example, going from InterfaceLobby
				// to B with [X, Y] leaves just [InterfaceLobby].
				if(currentName == "InterfaceLobby")
				{
					s_instance.m_FrontList.Clear();
				}
			
				// The target is removed and the current panel added once, so no name repeats. For
				// example, [A, B] going from C to A gives [B, C].
				if(s_instance.m_FrontList.Contains(nextName))
				{
					s_instance.m_FrontList.Remove(nextName);
				}
			
				if(!s_instance.m_FrontList.Contains(currentName))
				{
					s_instance.m_FrontList.Add(currentName);
				}
			}

			// On a null result, m_MainPanel stays null, since DoDeleteUI already cleared it.
			if(go != null)
			{
				 s_instance.m_MainPanel = go;
			}

			
			if(callback != null)
				callback();
		});
	}

	public static void s_LoadFrontUI(System.Action callback = null)
	{
		if(s_instance.m_FrontList.Count >0)
		{
			int backIndex = s_instance.m_FrontList.Count -1;
			string panelName = s_instance.m_FrontList[backIndex];
			s_instance.m_FrontList.RemoveAt(backIndex);


			// The equipment panel reopens through its own OpenPanel rather than through CreateUI.
			if( panelName == "InterfaceEquipment")
			{
				CSUIEquipmentPanel.OpenPanel(CSUICategory.CategoryType.None, callback);
			}
			else
			{
				s_SetMaskVisible(true);

				s_instance.CreateUI(panelName , (GameObject go)=>
                {
                    s_SetMaskVisible(false);

                    if (go != null)
                    {
                        s_instance.m_MainPanel = go;
                    }

                    if (callback != null)
                        callback();
				});
			}
		}
		else
		{
			// An empty stack falls back to the lobby with no current name, so nothing is pushed.
			s_LoadMainUI("InterfaceLobby", "", callback);
		}
	}

	public static void s_LoadChildUI( string name, System.Action<GameObject> callback = null)
	{
		s_SetMaskVisible(true);
		// Child panels load without DeleteUI, so the main panel stays in place underneath.
		s_instance.LoadUI(name, (GameObject go)=>
		{
			s_SetMaskVisible(false);
			
			if(go != null)
			{
				s_instance.m_ChildList.Add(go);
				CSPromptManager.s_DirectHide();
			}
			
			if(callback != null)
				callback(go);
		});		
	}

	public static void s_Load_BasicInfo(System.Action<GameObject> callback = null)
	{
		s_instance.LoadUI("InterfaceBasicInfo", callback);
	}
	
	// 購買鑽石
	public static void s_Load_Ask_IAP(System.Action callback = null) 
	{
		// With IAP enabled, the callback is kept for a successful purchase and a choice dialog
		// offers to open the shop. Otherwise the same text is shown as a plain message for 3
		// seconds.
		if(CSIAPManager.instance.m_IsUseIAP == true) {
			CSInterfaceIAP.s_PurchaseSucceededCB = callback;
			CSMessageChoose.s_instance.OnMessageDisplay(Localization.Get("GoIAP"),s_Load_IAP);
		}
		else {
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("GoIAP"), 3.0f);
		}
	}
	
	public static void s_Load_IAP() 
	{
		
		if(CSIAPManager.instance.m_IsUseIAP == true) {
			s_LoadChildUI("InterfaceIAP");
		}
	}

	public static GameObject s_FindChildUI(string name)
	{
		// Reading s_ChildList prunes destroyed entries before matching by GameObject name. It
		// returns the first match, or null.
		for(int i = 0 ; i < s_ChildList.Count ; i++)
		{
			if(s_ChildList[i].name == name)
			{
				return s_ChildList[i];
			}
		}
		return null;
	}

	public static void s_SetChildList(GameObject child, bool add)
	{
		if(s_instance.m_ChildList == null)
		{	return;}

		if(add)
		{
			s_instance.m_ChildList.Add(child);
			CSPromptManager.s_DirectHide();
		}
		else
		{
			// Removing a child that is not listed still re-shows prompts if the list is empty.
			if(s_instance.m_ChildList.Contains(child))
			{
				s_instance.m_ChildList.Remove(child);
			}

			if(s_instance.m_ChildList.Count == 0)
			{
				CSPromptManager.s_DirectShow();
			}
		}
	}

	void CreateScene(string name, System.Action callback = null)
	{
		CSLoadingScene.Load(name, false, callback);
	}

	void CreateUI(string name, System.Action<GameObject> callback = null)
	{
		DeleteUI(()=>
		{			
			LoadUI(name, callback);
		});
	}

	void LoadUI( string name, System.Action<GameObject> callback = null)
	{
		CSLoadingGameObject.LoadPrefabAndInstanceByAsync( name, "Prefab/UIs", false, (GameObject go)=>
		{
			if(callback != null)
				callback(go);
		}, m_UIAttach);
	}

	void DeleteUI(System.Action callback = null)
	{
		m_delCallback = callback;
		// The deletion is deferred 0.2 s through Invoke, which finds DoDeleteUI by name on this
		// component.
		Invoke("DoDeleteUI", 0.2f);
	}

	void DoDeleteUI()
	{	
		if(m_MainPanel != null)
		{
			GameObject go = m_MainPanel;
			m_MainPanel = null;
			
			// Deactivating first hides the panel at once, because Destroy only takes effect at the
			// end of the frame. Unloading unused assets and collecting afterwards frees what the
			// panel held.
			go.SetActive(false);
			UnityEngine.Object.Destroy(go.gameObject);
			
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
		}

		// The callback is cleared after it runs, so a later DoDeleteUI does not repeat it.
		if(m_delCallback != null)
		{
			m_delCallback();
			m_delCallback = null;
		}
	}


	public static void BalckAndCanNotClick(string Text)
	{
		// Stops communication, blocks all clicks, and shows Text over a background with a duration
		// of −1.
		CSCommunication.Shutdown();
		CSNotClickPanel.s_instance.SetVisible(true);
		CSMessageDisplay.s_instance.ShowBG();
		CSMessageDisplay.s_instance.OnMessageDisplay(Text, -1.0f);
	}

}
