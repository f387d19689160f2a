/*
 * Shows one product card in the purchase window. SetData stores the owning window and the entry,
 * fills the title, store price, icon, ribbon and frame, and ends with UpdateText. UpdateText can
 * be called again later, after a purchase, to refresh the month, first-purchase bonus, sale tag
 * and description labels. A click plays the confirm sound and hands the entry back to the window,
 * which starts the purchase.
 */
using UnityEngine;

public class CSInterfaceIAPItem : MonoBehaviour
{
    // 合併UI用
    public bool Fixed1st;
    public GameObject UI3750;
    public GameObject UI350;
    // -------------------------------------------
    [SerializeField]
    private UILabel m_Titel;

    [SerializeField]
    private UILabel m_Value;

    [SerializeField]
    private UILabel m_Day;

    [SerializeField]
    private UILabel m_Description;

    [SerializeField]
    private UISprite m_Icon;

    [SerializeField]
    private UISprite m_Ribbon;

    [SerializeField]
    private UISprite m_OnSale;

    [SerializeField]
    private UILabel m_OnSaleValue;

    [SerializeField]
    private UISprite m_Frame;

    [SerializeField]
    private UISprite m_Double;

    [SerializeField]
    private UILabel m_DoubleValue;



    private CSInterfaceIAP m_InterfaceIAP;

    private CSIAP m_Data;

    /// <summary>
    /// The description label's colour as it was in Awake. UpdateText sets the label itself to white
    /// and applies this colour through BBCode.
    /// </summary>
    private Color m_InitColor;

    private void Awake()
    {
        m_InitColor = m_Description.color;
        m_Day.color = Color.white;
        m_Day.text = string.Empty;
    }

    //合併UI用
    void OnEnable()
    {
    }

    public void SetData(CSInterfaceIAP InterfaceIAP, CSIAP Data, CSIAPManager.ProductInfo _ProductInfo)
    {
        m_InterfaceIAP = InterfaceIAP;
        m_Data = Data;

        m_Titel.text = m_Data.m_ItemName;

        // IAP價格
        m_Value.text = _ProductInfo.price;

        // 設置圖示
        m_Icon.spriteName = m_Data.m_Icon;

        // 飾條
        m_Ribbon.gameObject.SetActive(m_Data.m_IsRibbon);

        // 打折標籤
        m_OnSale.gameObject.SetActive(m_Data.m_IsOnSale);

        // 設置類型數值
        string typeText = m_Data.m_Icon.Substring(m_Data.m_Icon.Length - 1, 1);
        int typeNumber = 0;
        int.TryParse(typeText, out typeNumber);

        // 設置外框背景圖
        if (typeNumber == 0)
        {
            CSDatabase.InventoryInfo lz = null;
            m_Frame.spriteName = CSDatabase.instance.GetFrameName(0,lz);
        }
        else if (typeNumber < 6)
        {
            CSDatabase.InventoryInfo lz = null;
            m_Frame.spriteName = CSDatabase.instance.GetFrameName(typeNumber - 1,lz);
        }
        else
        {
            CSDatabase.InventoryInfo lz = null;
            m_Frame.spriteName = CSDatabase.instance.GetFrameName(6, lz);
        }


        // Monthly entries always use the red frame, whatever their icon name gives.
        if (m_Data.m_IsMonth > 0)
        {
            m_Frame.spriteName = "item_frame_red";
        }


        UpdateText();
    }

    /// <summary>
    /// Runs every frame. When the title equals either of the two listed strings, it rewrites the
    /// title and shows the double tag as 20%. The new title no longer matches, so this happens once
    /// per title that is set.
    /// </summary>
    private void Update()
    {
        if (m_Titel.text == "3750 เพชร" || m_Titel.text == "3750 Daimond")
        {
            m_Titel.text = "3750 เพชร [FF0000FF] +750[-]";
            m_DoubleValue.text = "20%";
            m_Double.gameObject.SetActive(true);
        }
    }

    public void UpdateText()
    {
        m_Description.color = Color.white;
        // Hides the sale tag that SetData may have shown. From here on it is shown only for a
        // non-monthly entry that reaches the m_Bonus branch with a positive bonus.
        m_OnSale.gameObject.SetActive(false);

        // 處理月IAP
        if (m_Data.m_IsMonth > 0)
        {
            // 隱藏雙倍
            m_Double.gameObject.SetActive(false);

            // 處理剩餘月份
            if (CSDataCenter.s_instance.Month > 0)
            {
                string Text = Localization.Get("IAP_MonthLast");
                m_Day.text = Text.Replace("##", CSMessage.s_Color + CSDataCenter.s_instance.Month + "[-]");
            }
            else
            {
                m_Day.text = string.Empty;
            }
        }
        else
        {
            // 無購買過
            Debug.Log("xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxFirst1");
            // When CheckIsFirstIap returns false, the double tag shows m_Bonus_First as a
            // percentage, but only if it is above 0. Otherwise the double tag is hidden and a
            // positive m_Bonus shows as "+N%" on the sale tag.
            if (!CSDataCenter.s_instance.CheckIsFirstIap(m_Data.m_ID))
            {
                Debug.Log("xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxFirst2ID" + m_Data.m_ID);
                Debug.Log("xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxFirst3Bonus" + m_Data.m_Bonus_First);
                // 顯示雙倍
                m_Double.gameObject.SetActive(m_Data.m_Bonus_First > 0);
                m_DoubleValue.text = m_Data.m_Bonus_First.ToString() + "%";
            }
            else
            {
                // 隱藏雙倍
                m_Double.gameObject.SetActive(false);
                Debug.Log("xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxFirst4ID" + m_Data.m_ID);
                Debug.Log("xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxFirst5Bonus" + m_Data.m_Bonus);

                if (m_Data.m_Bonus > 0)
                {
                    m_OnSaleValue.text = "+" + m_Data.m_Bonus.ToString() + "%";
                    m_OnSale.gameObject.SetActive(true);
                }
            }
        }


        // Wraps the description in the BBCode colour of m_InitColor and closes it with "[-]".
        m_Description.text = CSColor.GetBBCode(m_InitColor) + m_Data.GetDescription(true) + "[-]";
    }

    private void ClickItem()
    {
        CSButtonAudioScript.ButtonSound(CSButtonAudioScript.Button_Type.CONFIRM);
        // Forwards the stored entry to the window, which passes it to
        // CSDataCenter.PurchaseProduct.
        m_InterfaceIAP.ClickItem(m_Data);
    }
}
