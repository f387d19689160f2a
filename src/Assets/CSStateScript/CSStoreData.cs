/*
 * Plain record of one store entry: item, amount, cost type, price, sale flags.
 */
using UnityEngine;

public class CSStoreData {
    public int m_ID = 0;
    public string m_ItemID;
    public int m_ItemAmount = 0;
    public int m_CostType = 0;
    public int m_Cost = 0;
    public bool m_IsOnSale = false;
    public bool m_IsSoldOut = false;
}
