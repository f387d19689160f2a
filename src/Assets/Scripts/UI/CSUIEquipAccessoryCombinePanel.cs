/*
 * A fragment-detail popup. Show loads the prefab on first use and BringPanel fills it with the
 * fragment's corresponding item, the owned and needed counts, and up to eight positive attributes,
 * then fades and slides it in. The make button opens CSUIEquipAccessoryCombinePanel2 for the
 * stored fragment, while the "from where" subpanel toggles in place. While enabled, the panel
 * listens to MakeS2C.onRespond; a successful reply slides it out and destroys it. OnDestroy clears
 * the static instance, so the next Show loads a fresh copy.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class CSUIEquipAccessoryCombinePanel : MonoBehaviour
{
    [SerializeField] private UIPanel m_panel;
    [SerializeField] private Transform m_contents;

    /// <summary>
    /// 零件图标对象
    /// </summary>
    [SerializeField] private CSItemObject m_ItemObject;
    /// <summary>
    /// 零件名字
    /// </summary>
    [SerializeField] private UILabel m_ItemName;
    /// <summary>
    /// 现有数量量
    /// </summary>
    [SerializeField] private UILabel m_ItemOwnCount;
    /// <summary>
    /// 所需数量
    /// </summary>
    [SerializeField] private UILabel m_ItemCombineCost;
    /// <summary>
    /// 零件描述
    /// </summary>
    [SerializeField] private UILabel m_ItemDescription;
    /// <summary>
    /// 零件属性
    /// </summary>
    [SerializeField] private CSUIAttributeValueItem[] m_AttributeItems;

    [SerializeField] private UIButton m_MakeButton;
    [SerializeField] private UISprite m_MakeButtonBG;
    [SerializeField] private UILabel m_MakeButtonText;

    /// <summary>
    /// Starts hidden in Awake and is only ever shown or hidden by OnWhereClick.
    /// </summary>
    [SerializeField] private UIPanel m_FromWherePanel;
    [SerializeField] private CSFragmentFromWhereManager m_FragmentFromWhereManager;
    /// <summary>
    /// 零件信息
    /// </summary>
    private CSDatabase.FragmentInfo m_FragmentInfo;

    /// <summary>
    /// Set in Awake and again in Show's load callback; OnDestroy clears it only if it still points
    /// to this object, so a newer copy is not cleared.
    /// </summary>
    public static CSUIEquipAccessoryCombinePanel instance
    {
        get;
        private set;
    }

    /// <summary>
    /// Stays true during DropPanel's half-second exit slide, until Destroy runs and OnDestroy
    /// clears instance.
    /// </summary>
    public static bool isShow
    {
        get { return instance != null; }
    }

    /// <summary>
    /// Deactivating here keeps the loaded prefab invisible until BringPanel activates it, so
    /// OnEnable subscribes to make responses only once the panel is really shown.
    /// </summary>
    private void Awake()
    {
        instance = this;
        m_FromWherePanel.gameObject.SetActive(false);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// The handler is attached only while the object is enabled; OnDisable detaches it, so a hidden
    /// or destroyed panel gets no responses.
    /// </summary>
    private void OnEnable()
    {
        MakeS2C.onRespond += MakeResponse;
    }

    private void OnDisable()
    {
        MakeS2C.onRespond -= MakeResponse;
    }

    private void OnDestroy()
    {
        m_FragmentInfo = null;
        if (instance == this)
            instance = null;
    }

    /// <summary>
    /// 刷新信息
    /// </summary>
    /// <param name="fragmentInfo"></param>
    private void RefreshInfo(CSDatabase.FragmentInfo fragmentInfo)
    {
        // Kept for OnMakeClick and for MakeResponse, which closes the panel only while this is
        // non-null.
        m_FragmentInfo = fragmentInfo;
        /// 设置零件图标
        m_ItemObject.SetData(fragmentInfo.m_id, 0);
        // Off by default; only the enough-fragments branch below turns it back on.
        m_MakeButton.isEnabled = false;

        /// 设置对应的装备信息
        CSDatabase.ItemInfo itemInfo = CSDatabase.instance.GetItemInfoById(fragmentInfo.m_correspondingEquipment);
        // With no matching item the else branch blanks every label, hides all attribute slots and
        // hides the make button.
        if (itemInfo != null)
        {
            /// 名字
            m_ItemName.text = itemInfo.m_name;
            /// 现有数量
            int nNeedCount = fragmentInfo.m_condition[0];
            // m_condition[0] is the fragment count needed; owning 7 of 10 shows "7/10".
            m_ItemOwnCount.text = fragmentInfo.Amount + "/" + nNeedCount;
            m_ItemObject.m_FragmentIndicator.gameObject.SetActive(true);
            /// 如果拥有的碎片足够可以进行合成
            if (fragmentInfo.Amount >= nNeedCount)
            {
                m_ItemObject.m_Pic.color = Color.white;
                m_ItemObject.m_FragmentIndicator.spriteName = "Jigsaw_icon";
                m_MakeButton.isEnabled = true;
                m_MakeButtonBG.spriteName = "SC_button_B";
            }
            else
            {
                m_ItemObject.m_Pic.color = Color.black;
                m_ItemObject.m_FragmentIndicator.spriteName = "Jigsaw_icon";
                m_MakeButtonBG.spriteName = "SC_button_C";
            }
            /// 所需数量
            m_ItemCombineCost.text = nNeedCount.ToString();
            /// 描述
            m_ItemDescription.text = itemInfo.m_description;
            m_MakeButton.gameObject.SetActive(true);
            /// 属性
            CSPropertyValue Value = CSDataCenter.GetComponentPropertyValue(itemInfo.m_id);
            if(Value != null)
            {
                // nIndex is the next free slot. Only positive values take a slot, in the fixed
                // order Jab, Hook, Upper, Spirit, Vigor, Defense_Jab, Defense_Hook, Defense_Upper;
                // with only Hook 5 and Defense_Upper 3, slot 0 shows Hook and slot 1 shows
                // Defense_Upper.
                int nIndex = 0;
                if(Value.Jab > 0.0f)
                {
                    m_AttributeItems[nIndex].ShowIcon(CSDatabase.PropertyCode.Jab, Value.Jab, 0);
                    ++nIndex;
                }
                if(Value.Hook > 0.0f)
                {
                    m_AttributeItems[nIndex].ShowIcon(CSDatabase.PropertyCode.Hook, Value.Hook, 0);
                    ++nIndex;
                }
                if(Value.Upper > 0.0f)
                {
                    m_AttributeItems[nIndex].ShowIcon(CSDatabase.PropertyCode.Upper, Value.Upper, 0);
                    ++nIndex;
                }
                if(Value.Spirit > 0.0f)
                {
                    m_AttributeItems[nIndex].ShowIcon(CSDatabase.PropertyCode.Spirit, Value.Spirit, 0);
                    ++nIndex;
                }
                if(Value.Vigor > 0.0f)
                {
                    m_AttributeItems[nIndex].ShowIcon(CSDatabase.PropertyCode.Vigor, Value.Vigor, 0);
                    ++nIndex;
                }
                if(Value.Defense_Jab > 0.0f)
                {
                    m_AttributeItems[nIndex].ShowIcon(CSDatabase.PropertyCode.Defense_Jab, Value.Defense_Jab, 0);
                    ++nIndex;
                }
                // Only the last two attributes check that a slot is still free before using it.
                if(nIndex < m_AttributeItems.Length)
                {
                    if(Value.Defense_Hook > 0.0f)
                    {
                        m_AttributeItems[nIndex].ShowIcon(CSDatabase.PropertyCode.Defense_Hook, Value.Defense_Hook, 0);
                        ++nIndex;
                    }
                }
                if(nIndex < m_AttributeItems.Length)
                {
                    if(Value.Defense_Upper > 0.0f)
                    {
                        m_AttributeItems[nIndex].ShowIcon(CSDatabase.PropertyCode.Defense_Upper, Value.Defense_Upper, 0);
                        ++nIndex;
                    }
                }
                // Slots left over after filling are hidden, so stale entries from an earlier
                // fragment do not remain.
                for(int i = nIndex; i < m_AttributeItems.Length; ++i)
                {
                    m_AttributeItems[i].gameObject.SetActive(false);
                }
            }
            else
            {
                for (int i = 0; i < m_AttributeItems.Length; ++i)
                {
                    m_AttributeItems[i].gameObject.SetActive(false);
                }
            }
        }
        else
        {
            /// 名字
            m_ItemName.text = string.Empty;
            /// 现有数量
            m_ItemOwnCount.text = string.Empty;
            /// 所需数量
            m_ItemCombineCost.text = string.Empty;
            /// 描述
            m_ItemDescription.text = string.Empty;
            /// 属性
            for (int i = 0; i < m_AttributeItems.Length; ++i)
            {
                m_AttributeItems[i].gameObject.SetActive(false);
            }
            m_MakeButton.gameObject.SetActive(false);
        }
        // Runs whether or not the item was found, so the source list always follows the current
        // fragment.
        m_FragmentFromWhereManager.SetStart(new Vector3(0, 128));
        m_FragmentFromWhereManager.SetData(fragmentInfo.m_id);
    }

    private void BringPanel(CSDatabase.FragmentInfo fragmentInfo)
    {
        
        this.gameObject.SetActive(true);
        RefreshInfo(fragmentInfo);
        
        // Alpha is reset first so that every opening fades in from fully transparent.
        m_panel.alpha = 0f;
        // Killing the running tweens also cancels a DropPanel slide still in progress, and with it
        // the Destroy that slide would run when it completes.
        HOTween.Kill(m_panel);
        HOTween.To(m_panel, 0.5f, new TweenParms().Prop("alpha", 1.0f).Ease(EaseType.Linear).AutoKill(true));

        // Contents slide from x 270 to -306; DropPanel slides them back to 270.
        m_contents.localPosition = new Vector3(270.0f, 0.0f, 0.0f);
        HOTween.Kill(m_contents);
        HOTween.To(m_contents, 0.5f, new TweenParms().Prop("localPosition", new Vector3(-306.0f, 0.0f, 0.0f)).Ease(EaseType.EaseInOutBack).AutoKill(true));
    }

    /// <summary>
    /// 收起面板
    /// </summary>
    public void DropPanel()
    {
        HOTween.Kill(m_panel);
        HOTween.To(m_panel, 0.5f, new TweenParms().Prop("alpha", 0).Ease(EaseType.Linear).AutoKill(true));

        HOTween.Kill(m_contents);
        // The object is destroyed only after the exit slide completes; OnDestroy then clears
        // instance.
        HOTween.To(m_contents, 0.5f, new TweenParms().Prop("localPosition", new Vector3(270.0f, 0.0f, 0.0f)).Ease(EaseType.EaseInOutBack).OnComplete(delegate()
        {
           Destroy(this.gameObject); 
        }).AutoKill(true));
    }

    public static void Show(CSDatabase.FragmentInfo fragmentInfo)
    {
        if (instance == null)
        {
            // Loading finishes in the callback, so BringPanel runs only once the prefab exists;
            // the returned object's scale is reset to one before use.
            CSUIsManager.s_LoadChildUI("InterfaceEquipAccessoryCombinePanel", delegate(GameObject go)
            {
                go.transform.localScale = Vector3.one;
                instance = go.GetComponent<CSUIEquipAccessoryCombinePanel>();
                instance.BringPanel(fragmentInfo);
            });
        }
        else
        {
            // An already loaded panel is refilled and its entry animation replayed.
            instance.BringPanel(fragmentInfo);
        }
    }
    
    /// <summary>
    /// 显示来自面板
    /// </summary>
    public void OnWhereClick()
    {
        // Uses activeSelf as the open state: open slides out to x 270 and deactivates on
        // completion; closed activates and slides in from 270 to -404.
        if (m_FromWherePanel.gameObject.activeSelf)
        {
            HOTween.Kill(m_FromWherePanel);
            HOTween.To(m_FromWherePanel, 0.5f, new TweenParms().Prop("alpha", 0).Ease(EaseType.Linear).AutoKill(true));

            HOTween.Kill(m_FromWherePanel.transform);
            HOTween.To(m_FromWherePanel.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(270.0f, 0.0f, 0.0f)).Ease(EaseType.EaseInOutBack).OnComplete(delegate()
            {
                m_FromWherePanel.gameObject.SetActive(false);
            }).AutoKill(true));
        }
        else
        {
            m_FromWherePanel.gameObject.SetActive(true);
            m_FromWherePanel.alpha = 0f;
            HOTween.Kill(m_FromWherePanel);
            HOTween.To(m_FromWherePanel, 0.5f, new TweenParms().Prop("alpha", 1.0f).Ease(EaseType.Linear).AutoKill(true));

            // The source list scroll is reset before the slide so each opening starts at the top.
            m_FragmentFromWhereManager.m_ScrollView.ResetPosition();
            m_FromWherePanel.transform.localPosition = new Vector3(270.0f, 0.0f, 0.0f);
            HOTween.Kill(m_FromWherePanel.transform);
            HOTween.To(m_FromWherePanel.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(-404.0f, 0.0f, 0.0f)).Ease(EaseType.EaseInOutBack).AutoKill(true));
        }
    }

    /// <summary>
    /// 点击开始制作
    /// </summary>
    public void OnMakeClick()
    {
        /// 打开选择界面
        CSUIEquipAccessoryCombinePanel2.Show(m_FragmentInfo);
    }
    
    /// <summary>
    /// 开始合成零件
    /// </summary>
    private void YesCombineItem()
    {
        // Shows the wait indicator, which MakeResponse hides. When not connected, a table with res
        // 0 and the fragment id is passed with the request; when connected, null is passed.
        CSMessageWaitServer.s_instance.SetVisible(true);
        Hashtable data = null;
        /// 如果不是联网状态
        if (!CSNetworkManager.s_NowNetwork.m_Connection)
        {
            /// 合成成功
            data = new Hashtable();
            data.Add("res", 0);
            data.Add("id", m_FragmentInfo.m_id);
        }
        /// 合成一个
        MakeC2S.Send(m_FragmentInfo.m_id, 1, data);
    }

    /// <summary>
    /// 合成回应
    /// </summary>
    /// <param name="error"></param>
    /// <param name="parameter"></param>
    private void MakeResponse(int error, Hashtable parameter)
    {
        // Hidden before the error check so the indicator clears on both paths.
        CSMessageWaitServer.s_instance.SetVisible(false);
        if (error != 0)
        {
            // Errors look up the localized text "Make_" plus the code, show it for 3 seconds and
            // leave the panel open.
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Make_" + error.ToString()), 3f);
            return;
        }
        // On success the panel closes. Both popups subscribe to the same event, so a reply can
        // reach this panel and CSUIEquipAccessoryCombinePanel2 together.
        if (m_FragmentInfo != null)
        {
            DropPanel();
        }
    }
}
