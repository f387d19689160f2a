/*
 * Shows equipment details for one inventory item while its icon is pressed. Setting InventoryId
 * builds a fresh CSPVP_PlayerEquip from the inventory database, and OnPress shows or hides the
 * shared equipment info window with it.
 */
using UnityEngine;

public class CSUICharacterEquipScript : MonoBehaviour
{
    protected string m_InventoryId = string.Empty;
    public string InventoryId
    {
        get { return m_InventoryId; }
        set
        {
            m_InventoryId = value;

            // A new equip object is made on every assignment, so an unknown id still yields one
            // that carries only the id, and OnPress will display it.
            m_EquipInfo = new CSPVP_PlayerEquip();
            m_EquipInfo.m_ID = m_InventoryId;

            CSDatabase.InventoryInfo info = CSDatabase.instance.GetInventoryInfoById(m_InventoryId);
            if (info == null)
            {
                m_FragmentIndicator.SetActive(false);
                return;
            }

            //装备情报
            m_EquipInfo.m_Lv = info.m_lv;
            // A level of 0 or less uses the initial level and hides the fragment indicator;
            // otherwise the indicator shows how many fragments the item converts to.
            if (m_EquipInfo.m_Lv <= 0)
            {
                m_FragmentIndicator.SetActive(false);
                m_EquipInfo.m_Lv = info.m_initLv;
            }
            else
            {
                m_FragmentIndicator.SetActive(true);
                m_FragmentAmount.text = info.m_ToFragmentAmount.ToString();
            }
            m_EquipInfo.m_Prop = info.m_prop;
            m_EquipInfo.m_PropertyValue = CSDataCenter.GetEquipmentPropertyValue(info.m_id, 0);
            m_EquipInfo.m_Quality = info.Quality;
            m_EquipInfo.m_Slot = info.Slot;
        }
    }

    public GameObject m_FragmentIndicator;
    public UILabel m_FragmentAmount;
    private CSPVP_PlayerEquip m_EquipInfo;

    void OnDestroy()
    {
        if (!CSGameApplication.isQuitting)
        {
            CSMessageEquipInfo.s_instance.OnMessageHide();
        }
    }

    void OnPress(bool isPress)
    {
        if (m_EquipInfo != null && !string.IsNullOrEmpty(m_EquipInfo.m_ID))
        {
            if (isPress)
            {
                // The window is placed 100 units left of this icon.
                CSMessageEquipInfo.s_instance.OnMessageDisplay(m_EquipInfo, transform.localPosition + Vector3.left * 100f, false);
            }
            else
            {
                CSMessageEquipInfo.s_instance.OnMessageHide();
            }
        }
    }
}
