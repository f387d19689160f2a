/*
 * Shows one reward entry: either a currency icon or an item object, followed by an "x N" amount
 * label. The item object is instantiated under m_ItemObjectAttach on the first SetData and reused
 * on later calls. Types 1, 2 and 3 show a currency sprite and hide the item. Any other type hides
 * the sprite and passes ID and Amount to CSItemObject. HideLine hides the divider.
 */
using UnityEngine;
/***************************************
 * 名称：每次獎勵物件
 * 功能：管理每次獎勵物件
 * 摘要：管理每次獎勵物件
***************************************/
public class CSInterfacePVP_RewardItem : MonoBehaviour
{
    // Variable
    // UI
    [SerializeField]
    private UILabel m_ItemAmount = null;    // 物品數量
    [SerializeField]
    private UISprite m_Coin = null;               // 金幣
    [SerializeField]
    private UISprite m_Line = null;               // 線
    [SerializeField]
    private GameObject m_ItemPrefab = null;       // 物品預製物
    [SerializeField]
    private GameObject m_ItemObjectAttach = null; // 物品容器
    /// <summary>
    /// Created on first use and kept, so repeated SetData calls do not instantiate more objects.
    /// </summary>
    private CSItemObject m_ItemObject = null;     // 物品物件



    // Function
    //--Interface
    // 設定資訊
    public void SetData(int Type, string ID, int Amount)
    {
        // Active
        gameObject.SetActive(true);

        // 生成物品
        if (m_ItemObject == null)
        {
            // 產生物品
            GameObject ItemObj = (GameObject)Instantiate(m_ItemPrefab, Vector3.zero, Quaternion.identity);
            // The item object is created even for currency types, because every branch of the
            // switch toggles it.
            ItemObj.transform.parent = m_ItemObjectAttach.transform;
            ItemObj.transform.localScale = Vector3.one;
            ItemObj.transform.localPosition = Vector3.zero;
            // Found on the instance or its children; if the prefab lacks CSItemObject this stays
            // null, and the switch below throws.
            m_ItemObject = ItemObj.gameObject.GetComponentInChildren<CSItemObject>();
        }

        // Type
        // 顯示物品
        switch (Type)
        {
            // 金幣
            case 1:
                m_Coin.gameObject.SetActive(true);
                m_Coin.spriteName = "UI_Icon_Coin";
                m_ItemObject.gameObject.SetActive(false);
                break;
            // 銀幣
            case 2:
                m_Coin.gameObject.SetActive(true);
                m_Coin.spriteName = "UI_Icon_Cash";
                m_ItemObject.gameObject.SetActive(false);
                break;

            // 排位堂
            case 3:
                m_Coin.gameObject.SetActive(true);
                m_Coin.spriteName = "UI_Icon_PVPC";
                m_ItemObject.gameObject.SetActive(false);
                break;
            // 道具
            default:
                // Any Type other than 1, 2 or 3, including 0 or a negative value, is treated as an
                // item.
                m_Coin.gameObject.SetActive(false);
                m_ItemObject.gameObject.SetActive(true);
                m_ItemObject.m_ShowInit = true;
                m_ItemObject.SetData(ID, Amount, null, null, false, false, true);
                break;
        }

        // 數量
        m_ItemAmount.text = "x " + Amount.ToString();
    }

    // 隱藏分線
    public void HideLine()
    {
        // Only hides the divider; no code in this class shows it again.
        m_Line.gameObject.SetActive(false);
    }
}
