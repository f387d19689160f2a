/*
 * Fills one reward slot: it reuses or clones an item object under the attach point, shows an
 * experience icon instead of that object when the reward ID is "exp", and writes the amount as "x
 * " plus the count, e.g. "x 5".
 */
using UnityEngine;

public class CSInterfaceMissionMessageItem : MonoBehaviour
{
    [SerializeField]
    private GameObject m_ItemObjectAttach;
    [SerializeField]
    private UILabel m_Amount;
    [SerializeField]
    private GameObject m_ExpObject;

    /// <summary>
    /// Kept between calls and passed back into CloneAndSetObject each time.
    /// </summary>
    private CSItemObject m_ItemObject;
    public void SetData(GameObject ItemPrefab, CSDatabase.RewardInfo Data)
    {
        //clone出道具，並加到自己身上
        m_ItemObject = CSItemObject.CloneAndSetObject(m_ItemObject, ItemPrefab, m_ItemObjectAttach,false);
        if (Data.m_ID =="exp")
        {
            m_ExpObject.SetActive(true);
            m_ItemObject.gameObject.SetActive(false);
        }
        else
        {
            m_ExpObject.SetActive(false);
            m_ItemObject.gameObject.SetActive(true);
            
            
            m_ItemObject.ShowNewJigsawNumber(Data, false, CSMessageItem.s_instance.OverItem);
        }
        m_Amount.text = "x "+Data.m_Amount;
    }
}
