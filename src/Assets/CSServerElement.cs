/*
 * Defines a plain server record and a UI entry that shows one network's number and name. Init
 * fills the entry, hiding the number sprites when no network is given. A click passes the network
 * to BAOffline.RememberChoice, the network manager and the login screen, then calls the optional
 * close callback.
 */
using UnityEngine;

public class CSServerList
{
    public string m_ID;
    public string m_IP;
    public string m_Name;
    public int m_Port;
    public int m_Psize;
    public int m_Status;
    public string m_Token;
    public string m_Result;

}
public class CSServerElement : MonoBehaviour {

    [SerializeField]
    private UISprite m_ID;
    [SerializeField]
    private UISprite[] m_ID1;
    [SerializeField]
    private UILabel m_name;
    [SerializeField]
    private UIButton m_Button;
    [SerializeField]
    private UIButton m_ButtonId;
    [SerializeField]
    private UILabel m_State;
    [SerializeField]
    private GameObject m_Ribbon;

    private CSNetwork m_Data;
    private System.Action m_CloseCallback;
    
    public void Init(CSNetwork _Data, System.Action _CloseCallback, int MaxOrder)
    {
        m_Data = _Data;
        m_CloseCallback = _CloseCallback;
        if (m_Ribbon != null)
        {
            // The ribbon is shown only for the network whose order equals MaxOrder.
            if (_Data != null && _Data.m_Order == MaxOrder)
            {
                m_Ribbon.SetActive(true);
            }
            else
            {
                m_Ribbon.SetActive(false);
            }
        }

        if (m_Data == null)
        {
            m_ID.gameObject.SetActive(false);
            // m_ID1 must hold at least two sprites here.
            m_ID1[0].gameObject.SetActive(false);
            m_ID1[1].gameObject.SetActive(false);
            m_name.text = string.Empty; 
            return;
        }

        // IDs up to 9 use the single sprite, and the digit sprites are set to 0 with a different
        // prefix. Larger IDs hide the single sprite and spell the number with the digit sprites.
        if (m_Data.m_ID <= 9)
        {
            m_ID.gameObject.SetActive(true);
            m_ID.spriteName = CSGlobalScript.s_GetFText_Red(m_Data.m_ID);
            m_ID.MakePixelPerfect();

            CSCommonFunctionScript.SetNumber(m_ID1, 0, "UI00_NumT2_", false);
            m_name.text = m_Data.m_Name;
            return;
        }

        m_ID.gameObject.SetActive(false);
        CSCommonFunctionScript.SetNumber(m_ID1, m_Data.m_ID, "UI_FText_Hit", true);
        m_name.text = m_Data.m_Name;
    }

	public void OnServerPortClick()
    {
        BAOffline.RememberChoice(m_Data);
        CSNetworkManager.s_instance.SetNetwork(m_Data);
        CSInterfaceLogin.s_instance.SetNowNetworkData(m_Data);
        if (m_CloseCallback != null)
        {
            m_CloseCallback();
        }
        
	}
}
