/*
 * Shows a detail panel for a supply fragment: the item it corresponds to, its level requirement,
 * description, properties, and where the fragment can be obtained. A single panel is tracked
 * through the static instance. Show loads the panel's UI the first time and reuses the live panel
 * afterwards; either way BringPanel fills the content through RefreshInfo, then fades the panel in
 * while sliding it from the right. DropPanel plays the reverse animation and destroys the object,
 * and OnDestroy releases the instance so the next Show loads a fresh copy.
 */
using UnityEngine;

public class CSUIStoreHouseSupplyDetailPanel : MonoBehaviour
{
    /// <summary>
    /// Introduction height already allowed for by the property block's prefab position; any printed
    /// height beyond this pushes the block down.
    /// </summary>
    float m_propertyInfoBaseDelta = 22f;

    [SerializeField]
    private UIPanel m_panel;

    [SerializeField]
    private Transform m_contents;

    [SerializeField]
    private UILabel m_equipedLimits;

    [SerializeField]
    private UILabel m_introduction;

    [SerializeField]
    private UILabel m_propertiesDescription;

    [SerializeField]
    private Transform m_propertyInfos;

    [SerializeField]
    private GameObject m_itemListEntry;

    [SerializeField]
    private Transform m_itemParent;

    [SerializeField]
    private CSFragmentFromWhereManager m_FragmentFromWhereManager;

    [SerializeField]
    private UIScrollView m_scrollview;

    private CSDatabase.LogisticsInfo m_logisticsInfo;

    /// <summary>
    /// Created once from m_itemListEntry and reused on later refreshes; destroyed in OnDestroy.
    /// </summary>
    private CSUIItemListEntry m_ItemEntry;


    /// <summary>
    /// Prefab position of the property block, recorded in Awake and used as the base for each
    /// offset.
    /// </summary>
    private Vector3 m_propertyInfoStartPosition;

    public static CSUIStoreHouseSupplyDetailPanel instance { get; private set; }

    public static bool isShow
    {
        // Stays true during DropPanel's fade-out, until the object is destroyed.
        get { return instance != null; }
    }

    void Awake()
    {
        // The panel registers itself and starts hidden; BringPanel activates it.
        instance = this;
        m_propertyInfoStartPosition = m_propertyInfos.localPosition;
        gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        if (m_ItemEntry != null)
        {
            Destroy(m_ItemEntry.gameObject);
            m_ItemEntry = null;
        }

        m_logisticsInfo = null;
        // The static reference is cleared only if it still points to this panel.
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// 更新
    /// </summary>
    /// <param name="fragmentinfo"></param>
    private void RefreshInfo(CSDatabase.FragmentInfo fragmentinfo)
    {
        // If the fragment has no matching logistics entry, the method returns without touching the
        // display, so the previous content stays shown.
        CSDatabase.LogisticsInfo info = CSDatabase.instance.GetLogisticsInfoById(fragmentinfo.m_correspondingEquipment);

        if (info == null)
        {
            return;
        }
        if (m_ItemEntry == null)
        {
            GameObject newItem = Instantiate(m_itemListEntry) as GameObject;
            if (newItem != null)
            {
                m_ItemEntry = newItem.GetComponent<CSUIItemListEntry>();
                if (m_ItemEntry == null)
                {
                    Destroy(newItem);
                    return;
                }

                newItem.transform.parent = m_itemParent.transform;
                newItem.transform.localPosition = new Vector3(0, 0);
                newItem.transform.localScale = new Vector3(1f, 1f, 1f);

                // The collider is removed so the preview entry does not take input.
                Destroy(newItem.GetComponent<BoxCollider>());
            }
            else
            {
                return;
            }
        }

        m_ItemEntry.Init(info, false);


        m_logisticsInfo = info;

        // Yellow when the role's level meets the requirement, pink otherwise. The format string
        // places the color code first, then the requirement label, then the level number.
        string color = CSDataCenter.m_PKRoleInfo.LV >= info.m_equippedLevel ? CSColor.GetBBCode(255, 220, 0) : CSColor.GetBBCode(255, 60, 153);
        string str_need = Localization.Get("Boxer LV Req:");
        m_equipedLimits.text = string.Format("{1}{2}{0}", info.m_equippedLevel, color, str_need);
        m_introduction.text = m_logisticsInfo.m_description;

        // Shifts the property block by how far the introduction's printed height exceeds the base.
        // A height of 66 gives v = 44, placing the block 44 units below its start; text shorter
        // than 22 moves it up.
        var v = m_introduction.printedSize.y - m_propertyInfoBaseDelta;
        m_propertyInfos.localPosition = new Vector3(m_propertyInfoStartPosition.x, m_propertyInfoStartPosition.y - v);
        m_propertiesDescription.text = CSDatabase.instance.GetLogisticDescription(info);
        m_FragmentFromWhereManager.SetData(fragmentinfo.m_id);
    }

    private void BringPanel(CSDatabase.FragmentInfo inventoryInfo)
    {
        gameObject.SetActive(true);
        RefreshInfo(inventoryInfo);
        m_panel.alpha = 0.0f;
        // Any running tween on the same target is killed first, so reopening during an animation
        // does not leave two tweens driving one property.
        Holoville.HOTween.HOTween.Kill(m_panel);
        Holoville.HOTween.HOTween.To(m_panel, 0.5f,
            new Holoville.HOTween.TweenParms().Prop("alpha", 1.0f)
            .Ease(Holoville.HOTween.EaseType.Linear).AutoKill(true));

        // Contents start 1000 units to the right and ease back to the origin over the same 0.5
        // seconds as the fade.
        m_contents.localPosition = new Vector3(1000.0f, 0.0f, 0.0f);
        Holoville.HOTween.HOTween.Kill(m_contents);
        Holoville.HOTween.HOTween.To(m_contents, 0.5f,
            new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(0.0f, 0.0f, 0.0f))
            .Ease(Holoville.HOTween.EaseType.EaseOutCubic).AutoKill(true) 
            .OnComplete(delegate()
                {
                    m_FragmentFromWhereManager.m_ScrollView.MoveRelative(Vector3.up);
                    m_scrollview.MoveRelative(Vector3.up);
                }));

    }

    public void DropPanel()
    {
        Holoville.HOTween.HOTween.Kill(m_panel);
        Holoville.HOTween.HOTween.To(m_panel, 0.5f,
            new Holoville.HOTween.TweenParms().Prop("alpha", 0)
            .Ease(Holoville.HOTween.EaseType.Linear).AutoKill(true));

        Holoville.HOTween.HOTween.Kill(m_contents);
        Holoville.HOTween.HOTween.To(m_contents, 0.5f,
            new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(1000.0f, 0.0f, 0.0f))
            .Ease(Holoville.HOTween.EaseType.EaseOutCubic).OnComplete(delegate()
            {
                // Destroying the object triggers OnDestroy, which clears instance so the next Show
                // loads the UI again.
                Destroy(this.gameObject);
            }).AutoKill(true));
    }

    //外部调用，关闭面板
    public static void Hide()
    {
        if (instance != null)
        {
            instance.DropPanel();
        }
    }

    public static void Show(CSDatabase.FragmentInfo info)
    {
        if (instance == null)
        {
            // Instance is set from the loaded object in the callback, and BringPanel is called
            // from there.
            CSUIsManager.s_LoadChildUI("InterfaceStoreHouseSupplyDetail", delegate(GameObject go)
            {
                go.transform.localScale = Vector3.one;
                instance = go.GetComponent<CSUIStoreHouseSupplyDetailPanel>();
                instance.BringPanel(info);
            });
        }
        else
        {
            instance.BringPanel(info);
        }
    }
}
