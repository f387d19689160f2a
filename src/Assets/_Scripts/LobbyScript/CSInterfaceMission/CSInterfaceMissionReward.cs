/*
 * Shows one reward entry. Init hides the experience label unless OST_Check is set, and hides any
 * item object left from before. SetData activates the entry and runs Init first. It then shows
 * either the experience label for an "exp" reward or a cloned item for anything else, and writes
 * the amount as "x" plus the count.
 */
using UnityEngine;

public class CSInterfaceMissionReward : MonoBehaviour
{
    public bool OST_Check = false;
    [SerializeField]
    private GameObject m_ItemPrefab;
    [SerializeField]
    private GameObject m_ItemAttach;
    private CSItemObject m_ItemObject;
    [SerializeField]
    private UILabel m_ExpText;
    [SerializeField]
    private UILabel m_ItemAmount;

    private void Awake()
    {
        Init();
    }

    private void Init()
    {
        if (!OST_Check)
        {
            m_ExpText.gameObject.SetActive(false);
        }
        if (m_ItemObject != null)
        {
            m_ItemObject.gameObject.SetActive(false);
        }
    }

    public void SendDATA()
    {
    }

    public void SetData(CSDatabase.RewardInfo Data)
    {
        gameObject.SetActive(true);
        // Resetting first means an item object from an earlier reward is hidden before the new
        // reward is displayed.
        Init();
        if (Data.m_ID == "exp")
        {
            m_ExpText.gameObject.SetActive(true);
        }
        else
        {
            //clone出道具，並加到自己身上
            m_ItemObject = CSItemObject.CloneAndSetObject(m_ItemObject, m_ItemPrefab, m_ItemAttach,true);

            m_ItemObject.gameObject.SetActive(true);

            m_ItemObject.SetData(Data.m_ID, Data.m_Amount, null, CSMessageItem.s_instance.OverItem,false,false,true);
        }
        m_ItemAmount.text = "x" + Data.m_Amount;
    }
}
