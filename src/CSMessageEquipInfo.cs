/*
 * Shows an equipment tooltip. It clones the item icon, sets level and quality, takes the name from
 * the inventory table, lights one star per level, fills attribute values and then positions the
 * panel. The panel goes either relative to the mouse or at a given local position.
 */
using UnityEngine;

public class CSMessageEquipInfo : MonoBehaviour {
  public static CSMessageEquipInfo s_instance;
  public GameObject m_ItemPrefab;
  public GameObject m_ItemAttach;
  public UIPanel m_Panel;
  public UILabel m_PlayerName;
  CSItemObject m_ItemObject;
  public CSUIAttributeValueItem[] m_AttributeValueItem;
  public UISprite[] m_Star;

  void Awake()
  {
    s_instance = this;
  }

  void Start()
  {
    OnMessageHide();
  }
    
  public void OnMessageDisplay(CSPVP_PlayerEquip PlayerData, Vector3 Pos, bool IsMousePos) {
    m_Panel.gameObject.SetActive(true);

    // CloneAndSetObject receives the current object and returns the one to use, so the field is
    // reassigned on each call.
    m_ItemObject = CSItemObject.CloneAndSetObject(m_ItemObject, m_ItemPrefab, m_ItemAttach, false);
    m_ItemObject.SetEquitData(PlayerData.m_ID, PlayerData.m_Lv, PlayerData.m_Quality, false);
    CSDatabase.InventoryInfo InventoryInfo = CSDatabase.instance.GetInventoryInfoById(PlayerData.m_ID);
    if (InventoryInfo != null)
      m_PlayerName.text = InventoryInfo.m_name;
    else
      m_PlayerName.text = string.Empty;

    // Hides every star first, then lights one per level; level 3 lights the first three.
    foreach (UISprite obj in m_Star)
      obj.gameObject.SetActive(false);

    for (int i = 0; i < PlayerData.m_Lv; ++i)
      m_Star[i].gameObject.SetActive(true);

    if (IsMousePos)
    {
    
      // With IsMousePos, Pos is an offset in UI units. Dividing by pixelSizeAdjustment turns it
      // into screen pixels, it is added to the mouse position, and the UI camera converts it to
      // world space.
      Pos /= CSSceneManager.s_instance.m_UIRoot.pixelSizeAdjustment;
      Pos += Input.mousePosition;
      Pos = UICamera.mainCamera.ScreenToWorldPoint(Pos);
      m_Panel.transform.position = Pos;
    }
    else
    {
      // Otherwise Pos is used directly as the panel's local position.
      m_Panel.transform.localPosition = Pos;
    }

    if (PlayerData.m_PropertyValue != null)
    {
      CSUIAttributeValueItem.SetOneEquipIconData(m_AttributeValueItem, PlayerData.m_PropertyValue, Color.white);
    }
  }

  public void OnMessageHide() {
    m_Panel.gameObject.SetActive(false);
  }
}
