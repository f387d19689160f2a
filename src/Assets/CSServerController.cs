/*
 * Builds the server selection list once from the database's network list and shows the currently
 * chosen network in a separate element. Init creates the entries, skipping any with order 0, and
 * each created entry receives ClickClose, so choosing one hides this panel.
 */
using UnityEngine;
using System.Collections;

public class CSServerController : MonoBehaviour
{
    public GameObject m_ItemPerfab;
    public GameObject m_Attach;
    public CSServerElement m_NowServer;


    public void Init()
    {
        //初始化
        CreateElement();

        var serverName = Localization.Get("Region");
        serverName = serverName.Replace("##", CSNetworkManager.serverId);
        // The current-server element gets no close callback and int.MaxValue as the highest order,
        // so its ribbon stays hidden unless a network has exactly that order.
        m_NowServer.Init(CSNetworkManager.s_NowNetwork, null, int.MaxValue);
    }
    public int m_MapSpacing;

    private void CreateElement()
    {
        // Entries are created only on the first Init; later calls reuse them.
        if (m_ServerElement.Count > 0)
        {
            return;
        }

        int maxOrder = CSDatabase.instance.GetMaxOrder();

        int index = 0;
        foreach (var _Data in CSDatabase.instance.GetNetworkList(true))
        {
            if (_Data.m_Order == 0)
            {
                continue;
            }
            else
            {
                // Two-column grid: index 0 sits at (0, 0), 1 at (280, 0), 2 at (0, -80), 3 at
                // (280, -80), and so on.
                int OffsetH = index % 2; //取餘數
                int OffsetV = index / 2;


                GameObject Element = Instantiate(m_ItemPerfab, Vector3.zero, Quaternion.identity) as GameObject;
                Element.transform.parent = m_Attach.transform;
                Element.transform.localPosition = Vector3.zero + new Vector3(280 * OffsetH, -80 * OffsetV, 0f);
                Element.transform.localScale = Vector3.one * 0.85f;
                Element.GetComponent<CSServerElement>().Init(_Data, new System.Action(ClickClose), maxOrder);
                m_ServerElement.Add(Element);
                index++;
            }
            
        }
    }
    public void ClickClose()
    {
        gameObject.SetActive(false);
    }
    private ArrayList m_ServerElement = new ArrayList();

}
