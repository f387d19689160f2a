/*
 * Registers itself as the shared instance and loads the core UI prefabs one after another. In
 * InitPanel, each asynchronous load's completion callback starts the next load. The order is
 * fixed: battle panel, mask, loading interface, message panel, then the favourite and gesture
 * managers. The stored callback fires once the last load completes.
 */
using System;
using UnityEngine;

public class CSMessage : MonoBehaviour
{
	public static CSMessage s_instance;
	public static string s_Color = "[FFC800]";
	private Action m_Callback;

	private void Awake()
	{
		CSMessage.s_instance = this;
	}

	public void InitPanel(Action Callback)
	{
		this.m_Callback = Callback;
		CSLoadingGameObject.LoadPrefabAndInstanceByAsync("BattlePanel", "NotAsserBoundlePanels", false, new Action<GameObject>(this.Load_UIsManager_Mask), base.gameObject);
	}

	private void Load_UIsManager_Mask(GameObject GO)
	{
		CSLoadingGameObject.LoadPrefabAndInstanceByAsync("UIsManager_Mask", "NotAsserBoundlePanels", false, new Action<GameObject>(this.Load_InterfaceLoading), base.gameObject);
	}

	private void Load_InterfaceLoading(GameObject GO)
	{
		CSLoadingGameObject.LoadPrefabAndInstanceByAsync("InterfaceLoading", "NotAsserBoundlePanels", false, new Action<GameObject>(this.Load_MessagePanel), base.gameObject);
	}

	private void Load_MessagePanel(GameObject GO)
	{
		CSLoadingGameObject.LoadPrefabAndInstanceByAsync("MessagePanel", "NotAsserBoundlePanels", false, new Action<GameObject>(this.Load_FavoriteManager), base.gameObject);
	}

	private void Load_FavoriteManager(GameObject GO)
	{
		// These last two prefabs are parented to this object's parent, not to this object.
		CSLoadingGameObject.LoadPrefabAndInstanceByAsync("FavoriteManager", "NotAsserBoundlePanels", false, new Action<GameObject>(this.Load_GestureManager), base.transform.parent.gameObject);
	}

	private void Load_GestureManager(GameObject GO)
	{
		CSLoadingGameObject.LoadPrefabAndInstanceByAsync("GestureManager", "NotAsserBoundlePanels", false, new Action<GameObject>(this.InitPanelFinish), base.transform.parent.gameObject);
	}

	private void InitPanelFinish(GameObject GO)
	{
		if (this.m_Callback != null)
		{
			// Cleared after the call so it runs only once per InitPanel.
			this.m_Callback();
			this.m_Callback = null;
		}
	}

	public void InitOtherPanel()
	{
		// Loaded on its own from a different folder, with no completion callback.
		CSLoadingGameObject.LoadPrefabAndInstanceByAsync("InterfaceMessage", "Prefab/UIs", true, null, base.gameObject);
	}
}
