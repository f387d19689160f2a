/*
 * Shows one required material slot for a blueprint. Init looks up the material id's data type and
 * sends equipment to SetDataForEquip, items or blueprints to SetDataForItem, and anything else
 * straight to the empty state. Each path picks one of four display states (empty, owned, enough
 * fragments to combine, too few fragments) and hands it to MaterialState, which sets the icon,
 * frame, rarity, label text and colours. CanMaker reads the chosen state, and Click_Combine uses
 * the fragment record found along the way, so Init must run before either is used.
 */
using UnityEngine;

//-----------------------------------------------
public class CSBlueprintMaterial : MonoBehaviour
{
    enum State
    {
        None,               //沒東西
        AlreadyOwn,         //已擁有
        CanCombine,         //可以合成
        NotCombine,         //不能合成(有碎片但不足)
    }

    [SerializeField]
    private UISprite m_Border;        //物品框

    [SerializeField]
    private UISprite m_Icon;          //物品Icon

    [SerializeField]
    private UISprite m_Selected;      //選取指示
    [SerializeField]
    private UISprite m_CanMaker;      //可否裝備/合成

    [SerializeField]
    private UILabel m_Depiction;      //物品描述 

    [SerializeField]
    private UILabel m_EmptySlotText;      //空格文字 

    [SerializeField]
    private UISprite m_Rare;      //稀有度

    [SerializeField]
    private UILabel m_PlugBuff;    //插孔數

    /// <summary>
    /// Last state passed to MaterialState; CanMaker reads it.
    /// </summary>
    private State m_State;

    //物件需要數量 後續取得
    private int m_needIndex;

    //物品類型
    private CSDatabase.DataType m_dataType;

    //碎片物件
    private CSDatabase.FragmentInfo m_fragmentinfo;

    //-----------------------------------------------
    public bool CanMaker
    {
        get
        {
            // True only for AlreadyOwn; CanCombine and NotCombine both report false even when
            // fragments are present.
            return m_State == State.AlreadyOwn;
        }
    }

    //-----------------------------------------------
    public void Init(int needIndex, string materialId)
    {
        m_needIndex = needIndex;
        // Cleared first so a reused slot cannot open the combine panel for a previous material
        // when the new one finds no fragment record.
        m_fragmentinfo = null;

        // The data type also decides in MaterialState whether the rarity sprite is shown, so it
        // must be set before any path reaches MaterialState.
        m_dataType = CSDatabase.instance.GetDataTypeById(materialId);


        // Hidden by default; only the owned-equipment path can turn it back on.
        if (m_PlugBuff != null)
            m_PlugBuff.gameObject.SetActive(false);

        if (m_dataType == CSDatabase.DataType.Equipment)
            SetDataForEquip(materialId);
        else if (m_dataType == CSDatabase.DataType.Item ||  m_dataType == CSDatabase.DataType.Blueprint)
            SetDataForItem(materialId);
        else
            MaterialState(State.None, 0);
    }

    /// <summary>
    /// 初始化裝備部分
    /// </summary>
    private void SetDataForEquip(string materialId)
    {
        // A null result means the id has no equipment record, which falls to the empty state at
        // the bottom.
        CSDatabase.InventoryInfo equip = CSDatabase.instance.GetInventoryInfoById(materialId);

        //擁有該裝備
        if (equip != null)
        {

            // For equipment, ownership is a flag rather than a count; m_needIndex is not consulted
            // on this path.
            if (equip.m_currentOwn)
            {
                if (m_PlugBuff != null)
                {
                    // The buff-slot count is shown as a "+N" badge, e.g. two slots read "+2"; with
                    // zero slots the text is still set but the label stays hidden.
                    m_PlugBuff.gameObject.SetActive( equip.m_BuffSlot.Count >0 );
                    m_PlugBuff.text = "+" + equip.m_BuffSlot.Count.ToString();
                }

                //已擁有
                MaterialState(State.AlreadyOwn, equip.Quality, equip.m_icon, string.Empty, equip.m_Rare);
            }
            else
            {
                //尚未擁有則  檢查是否已有足夠碎片
                m_fragmentinfo = CSDatabase.instance.GetFragmentInfoById(equip.m_CombineFrom);
                if (m_fragmentinfo != null)
                {
                    // Only the first entry of m_condition is used as the fragment target. Example:
                    // 3 fragments against a target of 5 fails and shows "3/5"; 5 or more goes to
                    // CanCombine.
                    if (m_fragmentinfo.Amount >= m_fragmentinfo.m_condition[0])
                    {
                        //可合成
                        MaterialState(State.CanCombine, equip.Quality, equip.m_icon, string.Empty, equip.m_Rare);
                    }
                    else
                    {
                        //不可合成
                        string depiction = m_fragmentinfo.Amount.ToString() + "/" + m_fragmentinfo.m_condition[0].ToString();
                        MaterialState(State.NotCombine, equip.Quality, equip.m_icon, depiction, equip.m_Rare);
                    }
                }
                else
                {
                    //無此物件或碎片
                    m_dataType = CSDatabase.DataType.None;
                    // m_dataType was reset to None just above so MaterialState hides the rarity
                    // sprite for this empty slot.
                    MaterialState(State.None, 0);
                }
            }
        }
        else
        {
            //無此物件或碎片
            m_dataType = CSDatabase.DataType.None;
            MaterialState(State.None, 0);
        }
    }

    /// <summary>
    /// 初始化一般道具部分
    /// </summary>
    private void SetDataForItem(string materialId)
    {
        CSDatabase.ItemInfo item = CSDatabase.instance.GetItemInfoById(materialId);

        //擁有該物件
        if (item != null)
        {
            // Items count as owned only when the held amount reaches the quantity given to Init;
            // e.g. holding 2 of a needed 3 falls through to the fragment check.
            if (item.Amount >= m_needIndex)
            {
                //已擁有
                MaterialState(State.AlreadyOwn, item.Quality, item.m_icon);
            }
            else
            {
                //尚未擁有則  檢查是否已有足夠碎片
                m_fragmentinfo = CSDatabase.instance.GetFragmentInfoById(item.m_CombineFrom);
                if (m_fragmentinfo != null)
                {
                    if (m_fragmentinfo.Amount >= m_fragmentinfo.m_condition[0])
                    {
                        //可合成
                        MaterialState(State.CanCombine, item.Quality, item.m_icon);
                    }
                    else
                    {
                        //不可合成
                        string depiction = m_fragmentinfo.Amount.ToString() + "/" + m_fragmentinfo.m_condition[0].ToString();
                        // No rarity argument is passed for items; the rarity sprite is hidden
                        // anyway because the type is not Equipment.
                        MaterialState(State.NotCombine, item.Quality, item.m_icon, depiction);
                    }
                }
                else
                {
                    //無此物件或碎片
                    m_dataType = CSDatabase.DataType.None;
                    MaterialState(State.None, 0);
                }
            }
        }
        else
        {
            //無此物件或碎片
            m_dataType = CSDatabase.DataType.None;
            MaterialState(State.None, 0);
        }

    }


    /// <summary>
    /// 材料狀態
    /// </summary>
    private void MaterialState(State state, int quality, string spriteName = "", string notCombineDepiction = "",string rare ="")
    {
        // Stored first because CanMaker and the switch below both read m_State.
        m_State = state;

        // Every refresh clears the selection marker.
        m_Selected.gameObject.SetActive(false);

        // Visible only for equipment, which is why the empty-state paths reset m_dataType before
        // calling here.
        m_Rare.gameObject.SetActive(m_dataType == CSDatabase.DataType.Equipment);


        m_Rare.spriteName = CSDatabase.instance.GetRareName(rare);

        CSCommonFunctionScript.SetSpriteIconAuto(m_Icon, spriteName);
        m_Border.spriteName = CSDatabase.instance.GetFrameName(quality, null);

        // The empty-slot caption appears whenever no icon name is given, which is the case for
        // every State.None call in this class.
        m_EmptySlotText.gameObject.SetActive(string.IsNullOrEmpty(spriteName));

        // Only AlreadyOwn draws the icon in white; the other states draw it black. The CanMaker
        // marker shows only for CanCombine, and NotCombine shows the fragment count in yellow.
        switch (m_State)
        {
            //沒東西
            case State.None:
                m_Icon.color = Color.black;
                m_CanMaker.gameObject.SetActive(false);
                m_Depiction.color = Color.green;
                m_Depiction.text = string.Empty;
                break;

            //已擁有
            case State.AlreadyOwn:
                m_Icon.color = Color.white;
                m_CanMaker.gameObject.SetActive(false);
                m_Depiction.color = Color.green;
                m_Depiction.text = Localization.Get("AlreadyOwn");
                break;

            //可以合成
            case State.CanCombine:
                m_Icon.color = Color.black;
                m_CanMaker.gameObject.SetActive(true);
                m_Depiction.color = Color.green;
                m_Depiction.text = Localization.Get("CanCombine");
                break;

            //不能合成(有碎片但不足)
            case State.NotCombine:
                m_Icon.color = Color.black;
                m_CanMaker.gameObject.SetActive(false);
                m_Depiction.color = Color.yellow;
                m_Depiction.text = notCombineDepiction;
                break;

        }
    }
    //-----------------------------------------------
    /// <summary>
    /// 點擊合成按鈕
    /// </summary>
    public void Click_Combine()
    {
        // m_fragmentinfo is set only when the material is not owned and its fragment record was
        // found, so clicks on owned or empty slots do nothing.
        if (m_fragmentinfo != null)
        {
            CSUIEquipAccessoryCombinePanel2.Show(m_fragmentinfo);
        }
    }
}
