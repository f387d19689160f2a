/*
 * Shows a panel for making one equipment item from its blueprint, and keeps a single instance in
 * s_instance. Show checks that a blueprint exists, then loads or reuses the panel. BringPanel
 * fills the material slots through Init and slides the window in. DropPanel slides it out and
 * destroys it. Click_Maker checks the slots and the general coins and asks for confirmation;
 * OnSend_UseItem then notes which roles wear a consumed material in m_ChangeEquipList and sends
 * the use-item request. OnResponse_UseItem, hooked up only while the panel is enabled, applies
 * coins, reward, material deductions and re-equips, and then refreshes either at once or after a
 * fly-in effect chain.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class CSMakerFragment : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and again in Show's load callback; isShow only tests this against null, and
    /// Unity's overloaded null check also counts a destroyed panel as null.
    /// </summary>
    public static CSMakerFragment s_instance;

    public static bool isShow { get { return s_instance != null; } }

    [SerializeField]
    GameObject m_mask;
    [SerializeField]
    GameObject m_window;
    [SerializeField]
    UIAnchor m_windowAnchor;
    [SerializeField]
    GameObject m_btn_Close;
    [SerializeField]
    UIButton m_btn_maker;
    [SerializeField]
    UISprite m_btn_makerSprite;
    [SerializeField]
    GameObject m_canMaker;

    /// <summary>
    /// Slot order matters: a slot's index picks which blueprint material it shows and staggers its
    /// tween delay in ItemMoveToMakeButton.
    /// </summary>
    [SerializeField]
    CSBlueprintMaterial[] m_material;

    CSDatabase.InventoryInfo m_equipInfo;
    public CSDatabase.InventoryInfo EquipInfo
    {
        get
        {
            return m_equipInfo;
        }
    }
    CSDatabase.ItemInfo m_blurprintInfo;
    /// <summary>
    /// Running count per material id, rebuilt on every Init, so a material listed twice in the
    /// blueprint gets occurrence numbers 1 and 2.
    /// </summary>
    Dictionary<string, int> m_CurrentNeedMaterial;
    /// <summary>
    /// Filled by OnSend_UseItem and read and cleared by the success response; keyed by equip order
    /// cast to int, with the ids of the roles wearing a consumed material in that slot.
    /// </summary>
    public Dictionary<int, List<string>> m_ChangeEquipList = new Dictionary<int, List<string>>();

    /// <summary>
    /// Each slot's position is saved before it tweens away, and MakeEffect_End puts it back there.
    /// </summary>
    Vector3[] m_materialPosition; //作完後飛回設計圖
    GameObject m_makeFragmentClone;
    /// <summary>
    /// Only BringPanel assigns this, in the docked layout; while it is null the glow step is
    /// skipped.
    /// </summary>
    UITexture m_fragmentGlow;

    /// <summary>
    /// True for an empty slot array; slots past the blueprint's material count are not
    /// re-initialised by Init, so they keep whatever state they already had.
    /// </summary>
    private bool CheckCanMaker
    {
        get
        {
            for (int index = 0; index < m_material.Length; index++)
            {
                if (m_material[index].CanMaker == false)
                {
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>
    /// The response handler is attached only while enabled, so an inactive panel (Init deactivates
    /// it when no blueprint exists) ignores UseItem replies.
    /// </summary>
    void OnEnable()
    {
        UseItemS2C.onRespond += OnResponse_UseItem;
    }
    void OnDisable()
    {
        UseItemS2C.onRespond -= OnResponse_UseItem;
    }

    void Awake()
    {
        s_instance = this;
    }

    /// <summary>
    /// Whether a callback is passed picks the layout: null means standalone, centered, with mask
    /// and close button; non-null means docked beside the equipment info panel. With no blueprint,
    /// the callback gets false and nothing opens.
    /// </summary>
    public static void Show(CSDatabase.InventoryInfo equipInfo, Action<bool> callback_InterfaceEquipInfo = null)
    {
        CSDatabase.ItemInfo blurprintInfo = CSDatabase.instance.GetItemOfBlueprintByEquipId(equipInfo.m_id);
        if (blurprintInfo == null)
        {
            if (callback_InterfaceEquipInfo != null)
            {
                callback_InterfaceEquipInfo(false);
            }
            return;
        }

        if (s_instance == null)
        {
            // Loading is asynchronous, so the panel only exists once this lambda runs; the
            // callback reports whether the load produced an object.
            CSUIsManager.s_LoadChildUI("InterfaceMakerFragment", (go) =>
            {
                if (go != null)
                {
                    go.transform.localScale = Vector3.one;
                    s_instance = go.GetComponent<CSMakerFragment>();
                    s_instance.BringPanel(equipInfo, callback_InterfaceEquipInfo == null);

                    if (callback_InterfaceEquipInfo != null)
                    {
                        callback_InterfaceEquipInfo(true);
                    }   
                }
                else
                {
                    if (callback_InterfaceEquipInfo != null)
                    {
                        callback_InterfaceEquipInfo(false);
                    }  
                }
            });
            return;
        }

        // A standalone call on an existing panel re-inits it while blueprints remain (Amount > 0)
        // and slides it out otherwise; this is how Refresh closes the panel after the last
        // blueprint.
        if (callback_InterfaceEquipInfo == null)
        {
            if (blurprintInfo.Amount > 0)
            {
                s_instance.BringPanel(equipInfo, callback_InterfaceEquipInfo == null);
            }
            else
            {
                s_instance.DropPanel();
            }
        }

        // The docked path always re-inits, whatever the blueprint amount.
        if (callback_InterfaceEquipInfo != null)
        {
            s_instance.BringPanel(equipInfo, callback_InterfaceEquipInfo == null);
            callback_InterfaceEquipInfo(true);
        }
    }

    public static void Hide()
    {
        if (s_instance != null)
        {
            s_instance.DropPanel();
        }
    }

    /// <summary>
    /// Looks the blueprint up again instead of trusting Show's lookup, because Refresh also reaches
    /// this through Show. Each slot index below the blueprint's material count gets the occurrence
    /// number so far for its material id. Example: materials [A, A, B] give slot 0 Init(1, A), slot
    /// 1 Init(2, A) and slot 2 Init(1, B).
    /// </summary>
    void Init(CSDatabase.InventoryInfo equipInfo)
    {
        m_CurrentNeedMaterial = new Dictionary<string, int>();
        m_equipInfo = equipInfo;
        m_blurprintInfo = CSDatabase.instance.GetItemOfBlueprintByEquipId(equipInfo.m_id);

        if (m_blurprintInfo == null)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);

            for (int index = 0; index < m_material.Length; index++)
            {
                if (m_blurprintInfo.m_BlueprintEquip.m_material.Count > index)
                {
                    string materialID = m_blurprintInfo.m_BlueprintEquip.m_material[index];
                    CheckCurrentNeedIndex(materialID);

                    m_material[index].Init(m_CurrentNeedMaterial[materialID], materialID);
                }
            }
        }

        // Reflects the slots' state right after their Init.
        m_canMaker.SetActive(CheckCanMaker);
    }

    void CheckCurrentNeedIndex(string materialId)
    {
        if (m_CurrentNeedMaterial.ContainsKey(materialId))
        {
            m_CurrentNeedMaterial[materialId]++;
        }
        else
        {
            m_CurrentNeedMaterial.Add(materialId, 1);
        }
    }

    /// <summary>
    /// The general coin check rejects only a strict shortfall: with 500 coins and a cost of 500 the
    /// confirmation still opens.
    /// </summary>
    public void Click_Maker()
    {
        if (CheckCanMaker == false)
        {
            // A tutorial stuck on this button is ended when making is not possible, and no message
            // is shown.
            if (CSTutorialManager.Instance.IsInTutorial())
            {
                CSTutorialManager.Instance.TutorialEnd(true);
            }
            return;
        }

        if (CSDataCenter.m_PKHallRoad.Coin_General < m_blurprintInfo.m_BlueprintEquip.m_gcoin)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Not Enough Money"), 3.0f);
            return;
        }

        CSTutorialManager.Instance.Click();
        CSTutorialManager.Instance.DoTutorial();

        string message = Localization.Get("MakeEquipment");
        // "##" in the localized text becomes the colored cost, and "[-]" closes the color tag.
        message = message.Replace("##", CSMessage.s_Color + m_blurprintInfo.m_BlueprintEquip.m_gcoin + "[-]");
        message += Localization.Get("MakeBlueprint");
        // OnSend_UseItem runs only if the player confirms.
        CSMessageChoose.s_instance.OnMessageDisplay(message, OnSend_UseItem, null);
    }

    public void Click_Close()
    {
        CSTutorialManager.Instance.Click();
        CSTutorialManager.Instance.DoTutorial();

        DropPanel();
    }

    /// <summary>
    /// The wait indicator stays up until OnResponse_UseItem hides it on failure or Refresh hides it
    /// after a make.
    /// </summary>
    void OnSend_UseItem()
    {
        CSMessageWaitServer.s_instance.SetVisible(true);

        CSTutorialManager.Instance.Click();
        CSTutorialManager.Instance.DoTutorial();

        // Rebuilt per request: only materials that have inventory (equipment) info are checked,
        // and every role whose EquipIn at that material's equip order holds the material is
        // recorded, so the response can re-equip it after the material is consumed.
        m_ChangeEquipList.Clear();
        foreach (string needMaterialId in m_blurprintInfo.m_BlueprintEquip.m_material)
        {
            if (CSDatabase.instance.GetInventoryInfoById(needMaterialId) == null)
            {
                continue;
            }

            Dictionary<string, PacketRoleInfo> allRole = CSDataCenter.s_instance.GetAllRoleData();
            CSDatabase.EquipOrder order = CSDatabase.instance.GetEquipOrderById(needMaterialId);

            foreach (var role in allRole.Values)
            {
                if (role.EquipIn[(int)order] == needMaterialId)
                {
                    if (m_ChangeEquipList.ContainsKey((int)order))
                    {
                        m_ChangeEquipList[(int)order].Add(role.RoleID);
                    }
                    else
                    {
                        List<string> list = new List<string>();
                        list.Add(role.RoleID);
                        m_ChangeEquipList.Add((int)order, list);
                    }
                }
            }
        }

        // Stays null while connected. Offline it is filled with the reply the response handler
        // expects: res 0, the blueprint id, amount 1, the reward equipment and the coin list with
        // general coins already reduced, e.g. 1200 coins and a cost of 300 give 900.
        Hashtable hashtable = null;
        if (CSNetworkManager.s_NowNetwork.m_Connection == false)
        {
            hashtable = new Hashtable();
            hashtable.Add("res", 0);
            hashtable.Add("id", m_blurprintInfo.m_id);
            hashtable.Add("amount", 1);
            hashtable.Add("reward", m_equipInfo.m_id);

            ArrayList coin = new ArrayList();
            coin.Add(CSDataCenter.m_PKHallRoad.Coin_General - m_blurprintInfo.m_BlueprintEquip.m_gcoin);
            coin.Add(CSDataCenter.m_PKHallRoad.Coin_Virtual);
            coin.Add(CSDataCenter.m_PKHallRoad.Coin_PVP);
            hashtable.Add("coin", coin);

            // When the equipment is already owned, change_reward swaps that one original for
            // m_CombineFrom items, which the response then treats as the non-empty original_id
            // branch.
            if (m_equipInfo.m_currentOwn)
            {
                Hashtable change = new Hashtable();
                change.Add("id", m_equipInfo.m_CombineFrom);
                change.Add("amount", 6);
                change.Add("original_id", m_equipInfo.m_id);
                change.Add("original_amount", 1);

                hashtable.Add("change_reward", change);
            }
        }

        UseItemC2S.Send(m_blurprintInfo.m_id, 1, null, hashtable);
    }

    /// <summary>
    /// Receives every UseItem reply while enabled, including those for other items; only a success
    /// whose id matches this blueprint changes state.
    /// </summary>
    void OnResponse_UseItem(int error, Hashtable parameter)
    {
        // a make played out hides the wait at its Refresh
        if (error != 0 || !parameter.Contains("id") || parameter["id"].ToString() != m_blurprintInfo.m_id)
            CSMessageWaitServer.s_instance.SetVisible(false);
        // C# matches cases by value, so case 0 after default is still reached on success.
        switch (error)
        {
            case 1002: // 背包道具不足
            case 1003: //道具不存在
            case 1015: //系統未解鎖
            case 1022: // 金錢不足
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("UseItem_" + error), 3.0f);
                break;

            default:
                CSMessageDisplay.s_instance.OnMessageDisplay("錯誤代碼[" + error + "]", 3.0f);
                break;

            case 0: // 成功
                // Needs both keys, the same blueprint id and a positive amount; otherwise a
                // success only hides the wait indicator above.
                if (parameter.Contains("id") && parameter.Contains("amount"))
                {
                    string id = parameter["id"].ToString();
                    int amount = int.Parse(parameter["amount"].ToString());
                    if (m_blurprintInfo.m_id == id && amount > 0)
                    {
                        if (parameter.ContainsKey("coin"))
                        {
                            // The coin entries are positional, as the case comments name them;
                            // entries past the third are ignored.
                            int index = 0;
                            foreach (var data in (ArrayList)parameter["coin"])
                            {
                                switch (index)
                                {
                                    case 0: // 普通金幣
                                        CSDataCenter.m_PKHallRoad.Coin_General = int.Parse(data.ToString());
                                        break;

                                    case 1: // 虛擬幣
                                        CSDataCenter.m_PKHallRoad.Coin_Virtual = int.Parse(data.ToString());
                                        break;

                                    case 2: // PVP幣
                                        CSDataCenter.m_PKHallRoad.Coin_PVP = int.Parse(data.ToString());
                                        break;
                                }

                                index++;
                            }

                            // The jump-out number is the blueprint's cost, not the difference
                            // between the old and new balances.
                            CSUIJumpOutNumberPanel.ShowGeneralCoin(-m_blurprintInfo.m_BlueprintEquip.m_gcoin);
                        }

                        // By default the reward is one of the "reward" id. change_reward replaces
                        // it only when its original_id and original_amount match that reward, e.g.
                        // reward E with {id C, amount 6, original_id E, original_amount 1} becomes
                        // six C with original E.
                        CSRespondData.Reward rewardInfo = new CSRespondData.Reward();
                        if (parameter.ContainsKey("reward"))
                        {
                            rewardInfo.id = parameter["reward"].ToString();
                            rewardInfo.amount = 1;
                            rewardInfo.original_id = string.Empty;
                            rewardInfo.original_amount = 0;
                        }

                        if (parameter.ContainsKey("change_reward"))
                        {
                            Hashtable data = (Hashtable)parameter["change_reward"];
                            if (data != null)
                            {
                                if (data["original_id"].ToString() == rewardInfo.id && int.Parse(data["original_amount"].ToString()) == rewardInfo.amount)
                                {
                                    rewardInfo.id = data["id"].ToString();
                                    rewardInfo.amount = int.Parse(data["amount"].ToString());
                                    rewardInfo.original_id = data["original_id"].ToString();
                                    rewardInfo.original_amount = int.Parse(data["original_amount"].ToString());
                                }
                            }
                        }

                        CSDatabase.instance.SetItemData(rewardInfo.id, rewardInfo.amount);

                        // 扣除素材
                        foreach (string needMaterialId in m_blurprintInfo.m_BlueprintEquip.m_material)
                        {
                            CSDatabase.ItemInfo itemInfo = CSDatabase.instance.GetItemInfoById(needMaterialId);
                            if (itemInfo != null)
                            {
                                itemInfo.Amount--;
                            }

                            if (CSDatabase.instance.GetInventoryInfoById(needMaterialId) != null)
                            {
                                // 先更換佩帶裝備
                                {
                                    CSRespondData.Equip equip = new CSRespondData.Equip();
                                    equip.id = needMaterialId;
                                    equip.quality = 1;
                                    CSDatabase.instance.SetInventoryOwn(equip, false);
                                }
                            }
                        }

                        // For each recorded slot, the equipment to put back is the original when a
                        // swap happened, or else the reward. If that item belongs to another equip
                        // order, the item the inventory currently owns for the recorded order is
                        // used instead.
                        foreach (KeyValuePair<int, List<string>> pair in m_ChangeEquipList)
                        {
                            int order = pair.Key;
                            string finalEquipId = rewardInfo.id;
                            if (string.IsNullOrEmpty(rewardInfo.original_id) == false)
                            {
                                finalEquipId = rewardInfo.original_id;
                            }

                            if ((int)CSDatabase.instance.GetEquipOrderById(finalEquipId) != order)
                            {
                                finalEquipId = CSDatabase.instance.GetInventoryOwn((CSDatabase.EquipOrder)order).m_id;
                            }

                            if (CSUIInventory.instance != null)
                            {
                                CSUIInventory.instance.ChangeSelectedItem(finalEquipId);
                            }

                            foreach (var roleId in pair.Value)
                            {
                                // Only the local player's body model is rebuilt; other roles just
                                // get their EquipIn entry updated before the setup request.
                                if (roleId == CSDataCenter.m_PKRoleInfo.RoleID)
                                {
                                    CSDataCenter.m_PKRoleInfo.EquipIn[order] = finalEquipId;
                                    CSCharManager.instance.CreatePlayerBody(CSDataCenter.m_PKRoleInfo);
                                }
                                else
                                {
                                    CSDataCenter.s_instance.GetRoleById(roleId).EquipIn[order] = finalEquipId;
                                }

                                Hashtable hashtable = null;
                                if (CSNetworkManager.s_NowNetwork.m_Connection == false)
                                {
                                    hashtable = new Hashtable();
                                    hashtable.Add("res", 0);
                                }

                                SetupEquipC2S.Send(finalEquipId, order, roleId, hashtable);
                            }
                        }

                        // Emptied so the next make starts from a fresh record.
                        m_ChangeEquipList.Clear();

                        // The reward popup appears only in the standalone layout; when docked, the
                        // equipment info panel's star-up effect shows the result instead.
                        if (CSUIEquipInfoPanel.instance == null)
                        {
                            ArrayList rewardList = new ArrayList();
                            rewardList.Add(CSDatabase.NewRewardInfo(rewardInfo));
                            CSMessageItemClick.s_instance.ShowItemPanel(rewardList, null, 150, false);
                        }

                        if (string.IsNullOrEmpty(rewardInfo.original_id)) //合成
                        {
                            if (CSUIEquipInfoPanel.instance != null)
                            {
                                CSUIEquipInfoPanel.instance.StarUpEffect(null, null, 1);
                            }
                            Refresh();
                        }
                        else //替代
                        {
                            // Must be allocated before the loop, because each ItemMoveToMakeButton
                            // writes its slot's start position into it.
                            m_materialPosition = new Vector3[m_material.Length];
                            for (int index = 0; index < m_material.Length; index++)
                            {
                                // Each slot starts its own tweens, but only the last slot's
                                // completion goes on with the effect chain, so Refresh runs once.
                                Refresh_And_MakeEffect(index);
                            }
                        }

                        if (CSUIItemList.instance != null)
                        {
                            CSUIItemList.instance.RefreshInfo(string.Empty);
                        }
                    }
                }

                break;
        }
    }

    void Refresh_And_MakeEffect(int index)
    {
        ItemMoveToMakeButton(index, () =>
        {
            Refresh();
        });
    }

    /// <summary>
    /// Two tweens run in parallel, moving the slot onto the maker button and shrinking it to zero
    /// over 0.3 s, with a delay of 0.1 + 0.05 × index. With three slots, slot 2 starts at 0.2 s and
    /// ends last at 0.5 s, and so its completion starts the effect.
    /// </summary>
    void ItemMoveToMakeButton(int index, Action callback)
    {
        m_materialPosition[index] = m_material[index].transform.position;

        HOTween.To(m_material[index].transform, 0.3f, new TweenParms()
                                                      .Prop("position", m_btn_maker.transform.position)
                                                      .Delay(0.1f + index * 0.05f)
                                                      .Ease(EaseType.EaseInBack)
                                                      .AutoKill(true));
        HOTween.To(m_material[index].transform, 0.3f, new TweenParms()
                                                      .Prop("localScale", Vector3.zero)
                                                      .Delay(0.1f + index * 0.05f)
                                                      .Ease(EaseType.EaseInBack)
                                                      .AutoKill(true)
                                                      .OnComplete(() =>
                                                      {
                                                          if (index == m_material.Length - 1)
                                                          {
                                                              MakeEffect_CreatFXFragment(0.5f, callback);
                                                          }
                                                      }));
    }

    /// <summary>
    /// The effect prefab loads asynchronously and is parented to the maker button, centered and
    /// rotated. Its RenderQueueModifier follows the button sprite, it is destroyed after
    /// destoryTime (0.5 s from the caller), and the glow starts without waiting for it.
    /// </summary>
    void MakeEffect_CreatFXFragment(float destoryTime, Action callback)
    {
        CSLoadingGameObject.LoadPrefabAndInstanceByAsync("FX_MakeFragment", "Prefab/Effect", true, (go) =>
        {
            
            go.transform.parent = m_btn_maker.transform;
            go.transform.Rotate(-90, 90, 0);
            go.transform.localPosition = Vector3.zero;

            RenderQueueModifier renderQueueModifier = go.GetComponent<RenderQueueModifier>();
            if (renderQueueModifier != null)
            {
                renderQueueModifier.m_target = m_btn_makerSprite;
            }

            if (go != null)
            {
                UnityEngine.Object.Destroy(go, destoryTime);
            }

            MakeEffect_FragmentGlow(0.0f, callback);
        });
    }

    /// <summary>
    /// Without a glow texture (standalone layout) the chain goes straight to MakeEffect_End.
    /// Otherwise the glow is shown at full alpha, fades, and spins from identity, and the
    /// rotation's completion callback ends the chain.
    /// </summary>
    void MakeEffect_FragmentGlow(float delayTime, Action callback)
    {
        if (m_fragmentGlow == null)
        {
            MakeEffect_End(callback);
            return;
        }

        m_fragmentGlow.gameObject.SetActive(true);
        m_fragmentGlow.alpha = 1;
        m_fragmentGlow.AlphaBlending(0.25f, 0, null, 0.25f + delayTime, EaseType.EaseOutSine, UpdateType.TimeScaleIndependentUpdate);
        m_fragmentGlow.transform.localRotation = Quaternion.identity;

        m_fragmentGlow.transform.LocalRotateTo(new Vector3(0, 0, 1000), 0.5f, EaseType.Linear, () =>
        {
            MakeEffect_End(callback);
        },
        delayTime);
    }

    /// <summary>
    /// Every slot gets back its saved position and a scale of one before the callback, so Refresh's
    /// Init sees the slots as they were. Every position was saved synchronously at the start of the
    /// loop, before any tween finished.
    /// </summary>
    void MakeEffect_End(Action callback)
    {
        for (int index = 0; index < m_material.Length; index++)
        {
            m_material[index].transform.position = m_materialPosition[index];
            m_material[index].transform.localScale = Vector3.one;
        }

        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// In the standalone layout this calls Show with no callback, which re-inits the panel while
    /// blueprints remain and slides it out otherwise.
    /// </summary>
    void Refresh()
    {
        CSMessageWaitServer.s_instance.SetVisible(false);
        if (CSUIEquipInfoPanel.instance != null)
        {
            CSUIEquipInfoPanel.instance.RefreshInfo(CSUIEquipInfoPanel.instance.inventoryInfo, false);
            CSUIEquipInfoPanel.instance.ResetMakerFragment();
        }

        if (CSUIRoleAttribute.instance != null)
        {
            CSUIRoleAttribute.instance.RefreshInfo();
        }

        if (CSUIInventory.instance != null)
        {
            CSUIInventory.instance.RefreshEquipInfo();
        }

        if (CSUIEquipInfoPanel.instance == null)
        {
            Show(m_equipInfo, null);
        }
    }

    /// <summary>
    /// Init runs first so the slots are filled before the slide. The docked branch anchors right at
    /// x -740 and takes the glow from CSUIEquipInfoPanel.instance, so that panel must exist when
    /// noInterfaceEquipInfo is false.
    /// </summary>
    public void BringPanel(CSDatabase.InventoryInfo equipInfo, bool noInterfaceEquipInfo)
    {
        Init(equipInfo);

        m_mask.SetActive(noInterfaceEquipInfo);
        m_btn_Close.SetActive(noInterfaceEquipInfo);

        Vector3 posEnd = Vector3.zero;
        if (noInterfaceEquipInfo == false)
        {
            m_windowAnchor.side = UIAnchor.Side.Right;
            posEnd = new Vector3(-740, 0, 0);
            m_fragmentGlow = CSUIEquipInfoPanel.instance.m_FragmentGlow;
        }
        else
        {
            m_windowAnchor.side = UIAnchor.Side.Center;
            posEnd = new Vector3(0, 0, 0);
        }

        // Every open starts at x 1000 and slides to posEnd in 0.5 s; the tutorial step runs when
        // it arrives.
        m_window.transform.localPosition = new Vector3(1000, 0, 0);
        // Killing first stops a DropPanel slide that is still running, so its Destroy callback
        // never fires on a panel that is opening again.
        HOTween.Kill(m_window.transform);
        HOTween.To(m_window.transform, 0.5f, new TweenParms()
                                     .Prop("localPosition", posEnd, false)
                                     .Ease(EaseType.EaseInOutBack)
                                     .OnComplete(() =>
                                     {
                                         CSTutorialManager.Instance.DoTutorial();
                                     })
                                     .AutoKill(true));
    }

    /// <summary>
    /// Destroying the object on completion also runs OnDisable, which unsubscribes from UseItem
    /// replies, and s_instance then compares equal to null.
    /// </summary>
    public void DropPanel()
    {
        HOTween.Kill(m_window.transform);
        HOTween.To(m_window.transform, 0.5f, new TweenParms()
                                     .Prop("localPosition", new Vector3(1000, 0, 0), false)
                                     .Ease(EaseType.EaseInOutBack)
                                     .OnComplete(() =>
                                     {
                                         Destroy(gameObject);
                                     })
                                     .AutoKill(true));
    }
}
