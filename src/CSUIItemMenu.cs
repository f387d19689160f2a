/*
 * Drives the category menu beside the item list: each category button marks itself chosen and asks
 * CSUIItemList to show the matching MenuType. The accessory and blueprint groups also send two
 * page tabs, whose callbacks are this menu's own click handlers, so choosing a tab re-runs the
 * full handler. BringPanel slides the menu up into place and opens the Item category; DropPanel
 * slides it down again.
 */
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// ItemList介面內的選單
/// </summary>
public class CSUIItemMenu : MonoBehaviour
{
    /// <summary>
    /// Categories CSUIItemList can show; None has no case there and builds nothing.
    /// </summary>
    public enum MenuType
    {
        None, Item, EquipmentDebris, AccessoryDebris, SupplyDebris, Accessory, BlueprintDebris, Blueprint
    }

    [SerializeField]
    private Transform m_contents;
    
    [SerializeField]
    private UIButton m_itemButton;

    [SerializeField]
    private UIButton m_equipDebrisButton;

    [SerializeField]
    private UIButton m_supplyDebrisButton;

    [SerializeField]
    private UIButton m_accessoryButton;

    [SerializeField]
    private UIButton m_blueprintButton;

    /// <summary>
    /// Category button now disabled to show it is chosen.
    /// </summary>
    private UIButton m_currentButton;

    /// <summary>
    /// Resting position from Awake, so BringPanel always ends at the same spot however far
    /// DropPanel moved the contents.
    /// </summary>
    Vector3 m_contentsHomePos;

    /// <summary>
    /// Gets or sets the singleton instance.
    /// </summary>
    /// <value>The instance.</value>
    public static CSUIItemMenu instance { get; private set; }

    void Awake()
    {
        instance = this;
        m_contentsHomePos = m_contents.localPosition;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Only toggles isEnabled, without setting the visual state that CSUIItemList's version sets.
    /// </summary>
    void ChangeButtonStatus(UIButton button)
    {
        if(m_currentButton != null)
        {
            m_currentButton.isEnabled = true;
        }

        if(button != null)
        {
            button.isEnabled = false;
        }
        
        m_currentButton = button;
    }
    
    /// <summary>
    /// Starts 160 units below home and tweens up over 0.5 seconds; the Item list opens at once
    /// without waiting for the tween.
    /// </summary>
    public void BringPanel()
    {
        Vector3 newPos = m_contentsHomePos;
        m_contents.localPosition = new Vector3(newPos.x, newPos.y - 160f, newPos.z);
        var parms = new TweenParms().Prop("localPosition", newPos).Ease(EaseType.Linear).OnComplete(()=>
        {
            CSTutorialManager.Instance.DoTutorial();
        });
        HOTween.To(m_contents, 0.5f, parms.AutoKill(true));

        ChangeButtonStatus(m_itemButton);
        CSUIItemList.instance.BringPanel(MenuType.Item);
    }

    /// <summary>
    /// Slides 160 units down from the current position; the object stays active.
    /// </summary>
    public void DropPanel()
    {
        Vector3 newPos = m_contents.localPosition;
        var parms = new TweenParms().Prop("localPosition",
            new Vector3(newPos.x, newPos.y - 160f, newPos.z)).Ease(EaseType.Linear);
        HOTween.To(m_contents, 0.5f, parms.AutoKill(true));
    }

    public void OnItemClick()
    {
        ChangeButtonStatus(m_itemButton);
        CSUIItemList.instance.BringPanel(MenuType.Item);
    }

    public void OnEquipDebrisClick()
    {
        ChangeButtonStatus(m_equipDebrisButton);
        CSUIItemList.instance.BringPanel(MenuType.EquipmentDebris);
    }

    /// <summary>
    /// No ChangeButtonStatus call here, as Page_Accessory marks the accessory button.
    /// </summary>
    public void OnAccessoryDebrisClick()
    {
        CSUIItemList.instance.BringPanel(MenuType.AccessoryDebris, Page_Accessory(1));
    }

    public void OnAccessoryClick()
    {
        CSUIItemList.instance.BringPanel(MenuType.Accessory, Page_Accessory(0));
    }

    public void OnSupplyDebrisClick()
    {
        ChangeButtonStatus(m_supplyDebrisButton);
        CSUIItemList.instance.BringPanel(MenuType.SupplyDebris);
    }

    /// <summary>
    /// Also reports the click to the tutorial manager before opening blueprints.
    /// </summary>
    public void OnBlueprintClick()
    {
        CSTutorialManager.Instance.Click();
        CSUIItemList.instance.BringPanel(MenuType.Blueprint, Page_Blueprint(0));
    }

    public void OnBlueprintDebrisClick()
    {
        CSUIItemList.instance.BringPanel(MenuType.BlueprintDebris, Page_Blueprint(1));
    }

    /// <summary>
    /// Marks the blueprint button and returns the two blueprint tabs; use 0 marks the first tab
    /// current, 1 the second, any other value neither.
    /// </summary>
    ItemButtonPage[] Page_Blueprint(int use)
    {
        ChangeButtonStatus(m_blueprintButton);
        return new ItemButtonPage[] {
            new ItemButtonPage() {
                m_name = Localization.Get("Blueprint"),
                m_event = OnBlueprintClick,
                m_use = use == 0
            },
            new ItemButtonPage() {
                m_name = Localization.Get("BlueprintDebris"),
                m_event = OnBlueprintDebrisClick,
                m_use = 1 == use
            }
        };
    }

    /// <summary>
    /// Same shape as Page_Blueprint for the accessory and accessory-fragment tabs.
    /// </summary>
    ItemButtonPage[] Page_Accessory(int use)
    {
        ChangeButtonStatus(m_accessoryButton);
        return new ItemButtonPage[] {
            new ItemButtonPage() {
                m_name = Localization.Get("Accessory"),
                m_event = OnAccessoryClick,
                m_use = use == 0
            },
            new ItemButtonPage() {
                m_name = Localization.Get("AccessoryDebris"),
                m_event = OnAccessoryDebrisClick,
                m_use = 1 == use
            }
        };
    }
}
