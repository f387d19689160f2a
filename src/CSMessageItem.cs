/*
 * An item tooltip. OnMessageDisplay positions the panel near the mouse or at a fixed offset,
 * clones and fills the icon, and shows the name and owned amount. It then shows either the
 * description or, for equipment and fragments of equipment, the attribute values, and schedules
 * hiding after ShowTime seconds. OverItem is the hover callback handed to item objects, here and
 * through s_instance elsewhere. It reopens the tooltip for the hovered item with a float.MaxValue
 * show time, or hides it when nothing is hovered.
 */
using UnityEngine;

public class CSMessageItem : MonoBehaviour {
  public static CSMessageItem s_instance;
  public UISprite m_BG;
  public UIPanel m_Panel;
  public UILabel m_ItemName;
  public UILabel m_Owner;
  public UILabel m_Descripte;
  CSItemObject m_ItemObject;
  public GameObject m_ItemPrefab;
  public GameObject m_ItemAttach;
  public GameObject m_Properties;
  public CSUIAttributeValueItem[] m_AttributeValueItem;
  Color m_InitColor;


  void Awake()
  {
    s_instance = this;
    m_InitColor = m_ItemName.color;
  }

  void Start()
  {
    OnMessageHide();
  }

  public void OnMessageDisplay(string str, string itemID, float ShowTime = 1f, bool IsMousePos = true) {
    m_Panel.gameObject.SetActive(true);
    m_Descripte.text = str;

    if (IsMousePos)
    {
      Vector3 pos = Input.mousePosition;
      // Thresholds and offsets are UI units divided by pixelSizeAdjustment to get screen pixels.
      // With an adjustment of 1, a mouse at y 500 is above 300, so the panel moves 200 down; at y
      // 100 it moves 200 up. On x, beyond 800 it moves 100 left, below 300 it moves 100 right, and
      // in between it stays.
      float Limit = 300 / CSSceneManager.s_instance.m_UIRoot.pixelSizeAdjustment;
      if (pos.y > Limit)
        pos -= new Vector3(0, 200 / CSSceneManager.s_instance.m_UIRoot.pixelSizeAdjustment, 0);
      else
        pos += new Vector3(0, 200 / CSSceneManager.s_instance.m_UIRoot.pixelSizeAdjustment, 0);

      Limit = 800 / CSSceneManager.s_instance.m_UIRoot.pixelSizeAdjustment;
      float Limit2 = 300 / CSSceneManager.s_instance.m_UIRoot.pixelSizeAdjustment;
      if (pos.x > Limit)
        pos -= new Vector3(100 / CSSceneManager.s_instance.m_UIRoot.pixelSizeAdjustment, 0, 0);
      else if (pos.x < Limit2)
        pos += new Vector3(100 / CSSceneManager.s_instance.m_UIRoot.pixelSizeAdjustment, 0, 0);

      pos = UICamera.mainCamera.ScreenToWorldPoint(pos);
      m_Panel.transform.position = pos;
    }
    else
    {
      m_Panel.transform.localPosition = new Vector3(100 / CSSceneManager.s_instance.m_UIRoot.pixelSizeAdjustment, 0, 0); ;
    }

    m_ItemObject = CSItemObject.CloneAndSetObject(m_ItemObject, m_ItemPrefab, m_ItemAttach, false);
    // The returned info supplies the name and owned amount below; OverItem is passed as the icon's
    // hover callback.
    CSDatabase.BaseInfo Info = m_ItemObject.SetData(itemID, 0, null, OverItem, false, false , false);

    CSCommonFunctionScript.SetItemName(m_ItemName, Info.m_name, m_InitColor);

    m_ItemObject.ShowAddIcon(itemID);

    string Message = Localization.Get("Store_OwnDescription");
    Message = Message.Replace("##", "[00FF00] " + Info.Amount.ToString() + " [-]");
    m_Owner.text = CSMessage.s_Color + Message;


    // A fragment has no inventory entry, so this falls back to its corresponding equipment to show
    // that equipment's values.
    CSDatabase.InventoryInfo ii = CSDatabase.instance.GetInventoryInfoById(itemID);
    if (ii == null)
    {
      CSDatabase.FragmentInfo fi = CSDatabase.instance.GetFragmentInfoById(itemID);
      if (fi != null)
        ii = CSDatabase.instance.GetInventoryInfoById(fi.m_correspondingEquipment);
    }

    if (ii != null)
    {
      m_Properties.SetActive(true);
      // The attribute values replace the description text.
      m_Descripte.text = string.Empty;
      Show(ii);
    }
    else
    {
      m_Properties.SetActive(false);
    }
    

    // Cancels the earlier hide timer so only this ShowTime counts.
    CancelInvoke();
    Invoke("OnMessageHide", ShowTime);
  }

  void Show(CSDatabase.InventoryInfo InventoryInfo)
  {
    // Shows the equipment's initial property values in the attribute slots.
    CSPropertyValue PropertyValue = CSDatabase.instance.GetEquip_Init_PropertyValue(InventoryInfo);
    CSUIAttributeValueItem.SetOneEquipIconData(m_AttributeValueItem, PropertyValue, Color.white);
  }

  public void OnMessageHide() {
    m_Panel.gameObject.SetActive(false);
    CancelInvoke();
  }

  public void OverItem(CSItemObject ItemIbject)
  {
    if (ItemIbject != null && ItemIbject.m_Info != null)
    {
      OnMessageDisplay(ItemIbject.m_Info.m_description, ItemIbject.m_Info.m_id, float.MaxValue);
    }
    else
    {
      OnMessageHide();
    }
  }
}
