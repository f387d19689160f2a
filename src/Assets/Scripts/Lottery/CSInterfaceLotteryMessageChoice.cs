/*
 * Shows a popup describing one lottery reward. It clones an item icon and fills in the name, owned
 * amount and description. When the id, or a fragment's matching equipment, has inventory info, it
 * shows starting equipment properties and a try-on preview instead of the text. OverItem is the
 * callback that item icons receive: it stores the item and opens the popup with no practical
 * timeout, or hides the popup when given null. GetFree hands the stored item to
 * s_LotteryChoice.Select.
 */
using UnityEngine;

public class CSInterfaceLotteryMessageChoice : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awakened instance.
    /// </summary>
    public static CSInterfaceLotteryMessageChoice s_instance;
    public CSInterfaceLotteryChoice s_LotteryChoice;
    //複合提示框的背景
    public UISprite m_BG;
    //複合提示框的標題
    public UILabel m_ItemName;
    //複合提示框的描述
    public UILabel m_Owner;
    //提示框的描述
    public UILabel m_Descripte;

    private CSItemObject m_ItemObject;
    public GameObject m_ItemPrefab;
    public GameObject m_ItemAttach;
    public GameObject m_GetThisButton;
    public GameObject m_ItemWear;

    public GameObject m_Properties;
    public CSUIAttributeValueItem[] m_AttributeValueItem;

    /// <summary>
    /// Item last passed to OverItem; Show and GetFree both read it.
    /// </summary>
    private CSItemObject RecItemIbject;
    /// <summary>
    /// Name label colour captured in Awake, so SetItemName can start from the original colour each
    /// time.
    /// </summary>
    private Color m_InitColor;

    public CSTryWearing m_TryWearing;
    void Awake()
    {
        s_instance = this;
        m_InitColor = m_ItemName.color;
    }
    
    void Start ()
    {
        OnMessageHide();
    }

    public void OnMessageDisplay(string str, string itemID, float ShowTime = 1, bool IsMousePos = true)
    {
        gameObject.SetActive(true);
        //訊息DISPLAY
        m_Descripte.text = str;
        m_ItemObject = CSItemObject.CloneAndSetObject(m_ItemObject, m_ItemPrefab, m_ItemAttach);
        CSDatabase.BaseInfo _Base = m_ItemObject.SetData(itemID, 0, null, OverItem);
        
        CSCommonFunctionScript.SetItemName(m_ItemName, _Base.m_name, m_InitColor);
        m_ItemObject.ShowAddIcon(itemID);
        m_ItemObject.ClearStar();

        string _OwnDescription = Localization.Get("Store_OwnDescription");
        // The "##" placeholder becomes the owned amount in green; for example, Amount 5 gives
        // "[00FF00] 5 [-]".
        _OwnDescription = _OwnDescription.Replace("##", "[00FF00] " + _Base.Amount +" [-]");
        m_Owner.text = CSMessage.s_Color + _OwnDescription;


        CSDatabase.InventoryInfo _InventoryInfo = CSDatabase.instance.GetInventoryInfoById(itemID);
        // If the id has no inventory info of its own and is a fragment, the fragment's
        // corresponding equipment is used instead.
        if (_InventoryInfo == null)
        {
            m_ItemWear.SetActive(false);
            //碎片類型
            CSDatabase.FragmentInfo _Fragment = CSDatabase.instance.GetFragmentInfoById(itemID);
            if (_Fragment != null)
            {
                _InventoryInfo = CSDatabase.instance.GetInventoryInfoById(_Fragment.m_correspondingEquipment);
            }
        }

        if (_InventoryInfo != null)
        {
            m_Properties.SetActive(true);

            m_Descripte.text = string.Empty;
            m_ItemWear.SetActive(true);
            Show(_InventoryInfo);
        }
        else
        {
            m_Properties.SetActive(false);
        }

        //指定時間後Hide
        CancelInvoke();
        Invoke("OnMessageHide", ShowTime);       
    }

    private void Show(CSDatabase.InventoryInfo InventoryInfo)
    {
        CSPropertyValue _PropertyValue = CSDatabase.instance.GetEquip_Init_PropertyValue(InventoryInfo);
        CSUIAttributeValueItem.SetOneEquipIconData(m_AttributeValueItem, _PropertyValue, Color.white);
        // The preview uses the item stored by OverItem, not the id passed to OnMessageDisplay.
        m_TryWearing.TestShow(RecItemIbject.m_Info, true);
    }


    //Hide
    public void OnMessageHide()
    {
        m_TryWearing.ResetShow();
        m_ItemWear.SetActive(false);

        CancelInvoke();
        gameObject.SetActive(false);
    }

    public void OverItem(CSItemObject ItemIbject)
    {
        if (ItemIbject != null && ItemIbject.m_Info != null)
        {
            RecItemIbject = ItemIbject;
            OnMessageDisplay(ItemIbject.m_Info.m_description, ItemIbject.m_Info.m_id, float.MaxValue);
        }
        else
        {
            RecItemIbject = null;
            OnMessageHide();
        }
    }

    public void GetFree()
    {
        s_LotteryChoice.Select(RecItemIbject);        
    }

    public void OpenGetFree(bool _set)
    {
        m_GetThisButton.SetActive(_set);
    }
}
