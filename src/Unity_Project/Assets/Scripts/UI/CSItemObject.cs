/*
 * Displays one reward or inventory slot. SetData checks the id against the coin ids first, then
 * searches the item, logistics, inventory and fragment tables in that order. It copies the first
 * match into a fresh BaseInfo and drives the frame, icon, rarity, stars, quality effect and amount
 * text from it. A fragment borrows display data from the entry it corresponds to and shows
 * collected-over-required counts. Click and press events go to the callbacks stored by SetData,
 * and helper methods redraw stars, frames and amount text or clone a slot from a prefab.
 */
using UnityEngine;

public class CSItemObject : MonoBehaviour
{
    public UISprite m_Frame;
    public UISprite m_Pic;
    public UISprite m_Fragment;
    public UISprite m_FragmentIndicator;
    public UILabel m_Amount;
    public bool m_IsRemoveBox;
    public UISprite m_AddIcon;
    public UISprite m_Rare;
    public UILabel m_PlugBuff;

    public CSDatabase.BaseInfo m_Info;

    System.Action<CSItemObject> m_ClcikCallback;
    System.Action<CSItemObject> m_OverCallback;
    public BoxCollider m_Box;
    UIDragScrollView m_UIDragScrollView;
    public GameObject[] m_Star;
    public int m_Index;
    public GameObject m_ShowEffect;
    public UISprite m_EffectQuality;
    public UISprite m_EffectFrame;
    public UILabel m_JigsawNumber;
    public bool m_ShowInit = true;
    public GameObject m_ShowRareEffect;

    /// <summary>
    /// Both are taken once from children. SetDragEnable uses them without null checks, so it
    /// expects both to be found.
    /// </summary>
    void Awake()
    {
        m_Box = gameObject.GetComponentInChildren<BoxCollider>();
        m_UIDragScrollView = gameObject.GetComponentInChildren<UIDragScrollView>();
        if (m_FragmentIndicator != null) { m_FragmentIndicator.gameObject.SetActive(false); }
    }

    /// <summary>
    /// Coin ids have no database record, so the slot shows only the icon and the amount. The frame,
    /// effects, rarity and stars are hidden and the collider is disabled. It returns null, and
    /// m_Info stays null from SetData.
    /// </summary>
    CSDatabase.BaseInfo SetCoinData(string SpriteName, int Amount)
    {
        if (m_Frame != null)
        {
            m_Frame.gameObject.SetActive(false);
        }

        if (m_ShowEffect != null)
        {
            m_ShowEffect.SetActive(false);
        }

        if (m_ShowRareEffect != null)
        {
            m_ShowRareEffect.SetActive(false);
        }


        CSCommonFunctionScript.SetSpriteIconAuto(m_Pic, SpriteName);
        if (m_Box != null)
        {
            m_Box.enabled = false;
        }

        if (m_Amount != null)
        {
            m_Amount.text = Amount.ToString();
        }

        if (m_Rare != null)
        {
            m_Rare.gameObject.SetActive(false);
        }

        foreach (var item in m_Star)
        {
            item.SetActive(false);
        }

        return null;
    }

    /// <summary>
    /// Resets the overlays, stores the callbacks and clears m_Info before any lookup. For a coin
    /// id, both m_Info and the return value are therefore null.
    /// </summary>
    public CSDatabase.BaseInfo SetData(string ID, int Amount = 0, System.Action<CSItemObject> _ClcikCallback = null, System.Action<CSItemObject> _OverCallback = null, bool IsShowAmount = false, bool IsFragmentBlack = false, bool IsShowFragmentOwner = true)
    {
        if (m_AddIcon != null)
        {
            m_AddIcon.gameObject.SetActive(false);
        }

        if (m_Fragment != null)
        {
            m_Fragment.gameObject.SetActive(false);
        }

        if (m_JigsawNumber != null)
        {
            m_JigsawNumber.gameObject.SetActive(false);
        }

        if (m_FragmentIndicator != null)
        {
            m_FragmentIndicator.gameObject.SetActive(false);
        }

        if (m_Amount != null)
        {
            m_Amount.gameObject.SetActive(IsShowAmount);
        }

        if (m_PlugBuff != null)
        {
            m_PlugBuff.gameObject.SetActive(false);
        }

        m_Info = null;
        m_ClcikCallback = _ClcikCallback;
        m_OverCallback = _OverCallback;

        // Coin ids return early. "ap" uses a heart sprite instead of a sprite with its own name.
        switch (ID)
        {
            case "vcoin":
                return SetCoinData("vcoin", Amount);
            case "gcoin":
                return SetCoinData("gcoin", Amount);
            case "pcoin":
                return SetCoinData("pcoin", Amount);
            case "ecoin":
                return SetCoinData("ecoin", Amount);
            case "ap":
                return SetCoinData("UI_Icon_Heart", Amount);
            default:
                break;
        }

        if (m_Rare != null)
        {
            m_Rare.gameObject.SetActive(false);
        }

        // With no callbacks, the collider and drag scrolling are disabled only when m_IsRemoveBox
        // is set; otherwise the collider keeps the state it had from earlier use. Any callback
        // enables the collider.
        if (m_ClcikCallback == null && m_OverCallback == null)
        {
            if (m_IsRemoveBox)
            {
                if (m_Box != null)
                {
                    m_Box.enabled = false;
                }

                if (m_UIDragScrollView != null)
                {
                    m_UIDragScrollView.enabled = false;
                }
            }
        }
        else
        {
            if (m_Box != null)
            {
                m_Box.enabled = true;
            }
        }

        if (m_Amount != null)
        {
            m_Amount.text = Amount.ToString();
        }

        if (m_Frame != null)
        {
            m_Frame.gameObject.SetActive(true);
        }

        if (m_Pic != null)
        {
            m_Pic.spriteName = string.Empty;
        }

        // A fresh record on every call keeps fields from a previous id out of this one. It is
        // returned even when no table matches.
        m_Info = new CSDatabase.BaseInfo();

        //碎片條件
        int InitQuality = 1;

        CSDatabase.BaseInfo Data = null;
        // Owned count: the item's Amount for items, 1 or 0 for logistics and inventory entries,
        // and the fragment's Amount for fragments.
        int Own = 0;
        //道具
        CSDatabase.ItemInfo iteminfo = CSDatabase.instance.GetItemInfoById(ID);
        if (iteminfo != null)
        {
            Data = iteminfo;
            Own = iteminfo.Amount;
        }


        //後勤
        if (Data == null)
        {
            CSDatabase.LogisticsInfo logisticsInfo = CSDatabase.instance.GetLogisticsInfoById(ID);
            if (logisticsInfo != null)
            {
                Data = logisticsInfo;
            }

            // This ownership lookup runs even when the id is not in the logistics table. If the
            // inventory block below runs, it overwrites Own.
            logisticsInfo = CSDatabase.instance.GetLogisticsOwn(ID);
            Own = (logisticsInfo == null) ? 0 : 1;
        }

        //裝備

        CSDatabase.InventoryInfo inventoryInfo = null;

        if (Data == null)
        {
            inventoryInfo = CSDatabase.instance.GetInventoryInfoById(ID);
            if (inventoryInfo != null)
            {
                Data = inventoryInfo;
                if (m_Rare != null)
                {
                    m_Rare.gameObject.SetActive(true);
                    m_Rare.spriteName = CSDatabase.instance.GetRareName(inventoryInfo.m_Rare);
                }

                // Shows "+N" for N buff slots, and hides the label when N is 0.
                SetPlugBuff(inventoryInfo.m_BuffSlot.Count);
            }

            inventoryInfo = CSDatabase.instance.GetInventoryOwn(ID);
            Own = (inventoryInfo == null) ? 0 : 1;
        }

        //碎片

        CSDatabase.FragmentInfo fragmentInfo = null;

        if (Data == null)
        {
            fragmentInfo = CSDatabase.instance.GetFragmentInfoById(ID);
            if (fragmentInfo != null)
            {
                Own = fragmentInfo.Amount;

                CSDatabase.BaseInfo equitimentData = null;
                //取顏色
                if (fragmentInfo.m_correspondingEquipment != null || fragmentInfo.m_correspondingEquipment != string.Empty)
                {
                    // The corresponding id is tried as an inventory entry, then as a logistics
                    // entry, then as an item. Only an item target supplies its own quality: an
                    // item of quality 4 gives the fragment a frame of quality 4.
                    equitimentData = CSDatabase.instance.GetInventoryInfoById(fragmentInfo.m_correspondingEquipment);
                    if (equitimentData != null)
                    {
                        InitQuality = 1;

                        CSDatabase.InventoryInfo tmp_equipInfo = CSDatabase.instance.GetInventoryInfoById(fragmentInfo.m_correspondingEquipment);
                        if (tmp_equipInfo != null && m_Rare != null)
                        {
                            m_Rare.gameObject.SetActive(true);
                            m_Rare.spriteName = CSDatabase.instance.GetRareName(tmp_equipInfo.m_Rare);
                        }
                    }
                    else
                    {
                        equitimentData = CSDatabase.instance.GetLogisticsInfoById(fragmentInfo.m_correspondingEquipment);
                        if (equitimentData != null)
                        {
                            InitQuality = 1;
                        }
                        else
                        {
                            //道具
                            equitimentData = CSDatabase.instance.GetItemInfoById(fragmentInfo.m_correspondingEquipment);
                            if (equitimentData != null)
                            {
                                InitQuality = equitimentData.Quality;
                            }
                        }
                    }
                }

                // The matched target becomes Data, so the icon, description and levels come from
                // it. If nothing matched, Data stays null and the fragment is logged as not found.
                if (equitimentData != null)
                {
                    Data = equitimentData;
                    if (m_Fragment != null)
                    {
                        m_Fragment.gameObject.SetActive(true);
                    }
                }

                //碎片集滿
                if (m_Amount != null)
                {
                    // Compares collected fragments with the first requirement entry. For example,
                    // 3 of 10 gives red "3/10", and 10 of 10 gives green.
                    SetAmonutText(fragmentInfo.Amount, fragmentInfo.m_condition[0], IsShowAmount);
                    // An incomplete fragment set is drawn black only when IsFragmentBlack is true.
                    if (fragmentInfo.Amount >= fragmentInfo.m_condition[0])
                    {
                        m_Pic.color = Color.white;
                    }
                    else
                    {
                        if (IsFragmentBlack)
                        {
                            m_Pic.color = Color.black;
                        }
                        else
                        {
                            m_Pic.color = Color.white;
                        }
                    }

                    // Replaces the collected/required text with the Amount that was passed in.
                    if (!IsShowFragmentOwner)
                    {
                        m_Amount.text = Amount.ToString();
                    }
                }
            }
        }

        if (Data == null)
        {
            Debug.Log("Error warn : reward not found :" + ID);
            return m_Info;
        }
        else
        {
            // Copies the fields from the matched source. Amount becomes the ownership value, and a
            // fragment keeps its own name and the quality chosen above instead of the target's.
            m_Info.m_id = ID;
            m_Info.m_name = Data.m_name;
            m_Info.m_icon = Data.m_icon;
            m_Info.m_description = Data.m_description;
            m_Info.m_lv = Data.m_lv;
            m_Info.m_initLv = Data.m_initLv;
            m_Info.m_initQuality = Data.m_initQuality;
            m_Info.Quality = Data.Quality;
            m_Info.m_dataType = Data.m_dataType;

            m_Info.Amount = Own;
            if (fragmentInfo != null)
            {
                m_Info.Quality = InitQuality;
                m_Info.m_name = fragmentInfo.m_name;
            }

            // The frame is set twice. ShowQualityFrame looks up an inventory entry by this id, and
            // the following call then uses the owned-inventory record found above, which is null
            // for a fragment or for an unowned entry.
            SetQualityEffect(m_Info.Quality);
            ShowQualityFrame();
            if (m_Frame != null)
            {
                m_Frame.spriteName = CSDatabase.instance.GetFrameName(m_Info.Quality, inventoryInfo);
            }

            if (m_Info.m_icon == string.Empty)
            {
                Debug.Log("Error warn : " + ID + " icon is null");
            }

            // The object is activated only on success; a failed lookup leaves its active state
            // unchanged.
            gameObject.SetActive(true);
            CSCommonFunctionScript.SetSpriteIconAuto(m_Pic, m_Info.m_icon);
            // Fragments never show stars, even when their target has a level.
            if (fragmentInfo == null)
            {
                ShowStar();
            }
            else
            {
                ClearStar();
            }

            // For logistics and inventory ids, ShowInit resets the level and quality to their
            // initial values. The slot then shows the base stars and frame and no quality effect.
            if(m_ShowInit)
            {
                ShowInit();
            }
            return m_Info;
        }
    }

    public void ClearStar()
    {
        foreach (GameObject Go in m_Star)
        {
            Go.SetActive(false);
        }
    }

    public void SetFrame(int quality, CSDatabase.InventoryInfo inventoryInfo = null)
    {
        if (m_Frame != null)
        {
            m_Frame.spriteName = CSDatabase.instance.GetFrameName(quality, inventoryInfo);
        }
    }

    public void SetPlugBuff(int equipBuffSlotCount)
    {
        if (m_PlugBuff != null)
        {
            m_PlugBuff.gameObject.SetActive(equipBuffSlotCount > 0);
            m_PlugBuff.text = "+" + equipBuffSlotCount;
        }
    }

    public void SetAmountColot(Color color)
    {
        if (m_Amount != null)
        {
            m_Amount.color = color;
        }
    }

    public void SetPicColot(Color color)
    {
        if (m_Pic != null)
        {
            m_Pic.color = color;
        }
    }

    /// <summary>
    /// Lights one star, at index lv-1, for levels 1 to 5, and any other level clears them all.
    /// Example: lv 3 lights only m_Star[2].
    /// </summary>
    public void ShowStar()
    {
        if (m_Star.Length == 0)
        {
            return;
        }

        if (m_Info == null)
        {
            ClearStar();
            return;
        }

        if (m_Info.m_lv >= 1 && m_Info.m_lv <= 5)
        {
            for (int i = 0; i < m_Star.Length; i++)
            {
                if (i == m_Info.m_lv - 1)
                {
                    m_Star[m_Info.m_lv - 1].SetActive(true);
                }
                else
                {
                    m_Star[i].SetActive(false);
                }
            }
        }
        else
        {
            ClearStar();
        }
    }

    /// <summary>
    /// Takes the level directly and clears every star first. As in the overload above, levels
    /// outside 1 to 5 light nothing.
    /// </summary>
    public void ShowStar(int lv)
    {
        if (m_Star.Length == 0)
        {
            return;
        }

        ClearStar();
        if (lv >= 1 && lv <= 5)
        {
            m_Star[lv - 1].SetActive(true);
        }
    }

    void OnClick()
    {
        if (m_ClcikCallback != null)
        {
            m_ClcikCallback(this);
        }
    }

    /// <summary>
    /// Passes this slot while the press is held and null when it is released, so a listener can
    /// tell the start of a press from its end.
    /// </summary>
    void OnPress(bool IsOver)
    {
        if (m_OverCallback != null)
        {
            if (IsOver)
            {
                m_OverCallback(this);
            }
            else
            {
                m_OverCallback(null);
            }
        }
    }

    /// <summary>
    /// A quality below 3 hides the glow. A quality of 3 or more shows it, tinted with the quality
    /// colour from CSDataCenter after casting the int straight to QualityCode. If any effect widget
    /// is missing, nothing happens.
    /// </summary>
    public void SetQualityEffect(int quality = 0)
    {
        if (m_ShowEffect == null)
        {
            return;
        }

        if (m_EffectQuality == null || m_EffectFrame == null)
        {
            return;
        }

        if (quality < 3)
        {
            m_ShowEffect.SetActive(false);
        }
        else
        {
            m_ShowEffect.SetActive(true);
            var color = CSDataCenter.s_instance.GetQualityColor((CSDatabase.QualityCode)quality);
            m_EffectQuality.color = color;
            m_EffectFrame.color = color;
        }
    }

    /// <summary>
    /// Draws an equipment slot from an explicit level and quality instead of the record's own
    /// values. An unknown id gets the quality-0 frame and no icon. Unlike SetData, it leaves m_Info
    /// and the callbacks unchanged.
    /// </summary>
    public void SetEquitData(string ID, int Lv, int Quality, bool IsShowStar)
    {
        if (m_AddIcon != null)
        {
            m_AddIcon.gameObject.SetActive(false);
        }

        if (m_Fragment != null)
        {
            m_Fragment.gameObject.SetActive(false);
        }

        if (m_Amount != null)
        {
            m_Amount.text = string.Empty;
        }

        if (m_PlugBuff != null)
        {
            m_PlugBuff.gameObject.SetActive(false);
        }

        ClearStar();

        CSDatabase.InventoryInfo inventoryInfo = CSDatabase.instance.GetInventoryInfoById(ID);
        if (inventoryInfo != null)
        {
            CSCommonFunctionScript.SetSpriteIconAuto(m_Pic, inventoryInfo.m_icon);
            if (IsShowStar && m_Star.Length > 0)
            {
                for (int i = 0; i < m_Star.Length; i++)
                {
                    if (i == Lv - 1)
                    {
                        m_Star[Lv - 1].SetActive(true);
                    }
                    else
                    {
                        m_Star[i].SetActive(false);
                    }
                }
            }

            m_Frame.spriteName = CSDatabase.instance.GetFrameName(Quality, inventoryInfo);

            if (m_Rare != null)
            {
                m_Rare.gameObject.SetActive(true);
                m_Rare.spriteName = CSDatabase.instance.GetRareName(inventoryInfo.m_Rare);
            }

            SetPlugBuff(inventoryInfo.m_BuffSlot.Count);
        }
        else
        {
            m_Frame.spriteName = CSDatabase.instance.GetFrameName(0, null);
            m_Pic.spriteName = string.Empty;

            if (m_Rare != null)
            {
                m_Rare.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Hides the amount only for inventory ids. It relies on m_Info having been set by SetData.
    /// </summary>
    public void NotShowEquipAmount()
    {
        if (m_Amount == null) { return; }

        if (m_Info != null)
        {
            CSDatabase.InventoryInfo inventoryInfo = CSDatabase.instance.GetInventoryInfoById(m_Info.m_id);
            if (inventoryInfo != null)
            {
                m_Amount.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// ShowAddIcon and HideFragmentIcon
    /// </summary>
    public void ShowAddIcon(string ID)
    {
        if (m_AddIcon == null) { return; }

        // When the fragment can be combined, the plus icon replaces the fragment badge.
        bool show = CSDatabase.instance.IsFragementCombinable(ID);
        m_AddIcon.gameObject.SetActive(show);
        if (show && m_Fragment != null)
        {
            m_Fragment.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The number shows only when it is greater than 1, and the stars are always cleared.
    /// </summary>
    void ShowJigsawNumber(int Number)
    {
        if (m_JigsawNumber != null)
        {
            m_JigsawNumber.gameObject.SetActive(Number > 1);
            m_JigsawNumber.text = Number.ToString();
        }

        ClearStar();
    }

    /// <summary>
    /// A reward with an original id is drawn as that original with its original amount, and the
    /// reward amount appears as a jigsaw number. The last SetData arguments replace the
    /// owned/required fragment text with the amount that was passed in. The add icon still uses the
    /// reward id.
    /// </summary>
    public void ShowNewJigsawNumber(CSDatabase.RewardInfo Data, bool IsShowAmount, System.Action<CSItemObject> OverCallback)
    {
        m_ShowInit = true;
        if (Data.m_OriginalId != string.Empty)
        {
            SetData(Data.m_OriginalId, Data.m_OriginalAmount, null, OverCallback, IsShowAmount, false, false);
            ShowJigsawNumber(Data.m_Amount);
        }
        else
        {
            SetData(Data.m_ID, Data.m_Amount, null, OverCallback, IsShowAmount, false, false);
        }

        ShowAddIcon(Data.m_ID);
        NotShowEquipAmount();
    }

    /// <summary>
    /// Needs m_Info to be set. The frame is chosen by quality and, for an inventory id, by that
    /// id's inventory record.
    /// </summary>
    public void ShowQualityFrame()
    {
        if (m_Frame != null)
        {
            CSDatabase.InventoryInfo inventoryInfo = CSDatabase.instance.GetInventoryInfoById(m_Info.m_id);
            m_Frame.spriteName = CSDatabase.instance.GetFrameName(m_Info.Quality, inventoryInfo);
        }
    }

    /// <summary>
    /// Only logistics and inventory records are reset. Items and fragments keep their current level
    /// and quality.
    /// </summary>
    public void ShowInit()
    {
        if (CSDatabase.instance.GetLogisticsInfoById(m_Info.m_id) != null)
        {
            m_Info.m_lv = m_Info.m_initLv;
            m_Info.Quality = m_Info.m_initQuality;
            ShowStar();
            ShowQualityFrame();
            SetQualityEffect(0);
        }
        else if (CSDatabase.instance.GetInventoryInfoById(m_Info.m_id) != null)
        {
            m_Info.m_lv = m_Info.m_initLv;
            m_Info.Quality = m_Info.m_initQuality;
            ShowStar();
            ShowQualityFrame();
            SetQualityEffect(0);
        }
    }

    public void SetDragEnable(bool IsEnable)
    {
        m_Box.enabled = IsEnable;
        m_UIDragScrollView.enabled = IsEnable;
    }

    /// <summary>
    /// Returns the given slot unchanged when it is not null. Otherwise it instantiates the prefab
    /// under ItemAttach at the local origin with unit scale, sets dragging as requested, and
    /// returns the first CSItemObject among its children.
    /// </summary>
    public static CSItemObject CloneAndSetObject(CSItemObject ItemObject, GameObject ItemPrefab, GameObject ItemAttach, bool SetDragEnable = false)
    {
        if (ItemObject == null)
        {
            GameObject _go;
            _go = (GameObject)MonoBehaviour.Instantiate(ItemPrefab, Vector3.zero, Quaternion.identity);
            ItemObject = _go.gameObject.GetComponentInChildren<CSItemObject>();
            ItemObject.SetDragEnable(SetDragEnable);

            _go.transform.parent = ItemAttach.transform;
            _go.transform.localScale = Vector3.one;
            _go.transform.localPosition = Vector3.zero;
        }

        return ItemObject;
    }

    /// <summary>
    /// Builds NGUI-coloured "have/need" text: green when the need is met and nonzero, red when
    /// short, and "-" for a need of 0. For example, (3, 10) gives "[FF3838]3/10[-]" and (5, 0)
    /// gives "[FFFFFF]5/-[-]". The indicator sprite switches between two backgrounds.
    /// </summary>
    public void SetAmonutText(int Amount1, int Amount2, bool IsShowAmount)
    {
        string ShowMessage=string.Empty;

        if (Amount1 >= Amount2)
        {
            if (m_FragmentIndicator != null)
            {
                m_FragmentIndicator.gameObject.SetActive(true);
            }

            //背景
            CSCommonFunctionScript.SetSprite(m_FragmentIndicator, "plus_icon03");

            ShowMessage = Amount2 != 0 ? "[00FF00]" : "[FFFFFF]";
        }
        else
        {
            if (m_FragmentIndicator != null)
            {
                m_FragmentIndicator.gameObject.SetActive(true);
            }

            CSCommonFunctionScript.SetSprite(m_FragmentIndicator, "Jigsaw_icon");

            ShowMessage = "[FF3838]";
        }

        ShowMessage = ShowMessage + Amount1 + "/";

        if (Amount2 == 0)
        {
            if (m_FragmentIndicator != null)
            {
                m_FragmentIndicator.gameObject.SetActive(true);
            }

            //背景
            CSCommonFunctionScript.SetSprite(m_FragmentIndicator, "Jigsaw_icon");

            ShowMessage = ShowMessage + "-";
        }
        else
        {
            ShowMessage = ShowMessage + Amount2;
        }


        ShowMessage += "[-]";

        if (m_Amount != null)
        {
            m_Amount.gameObject.SetActive(IsShowAmount);
            m_Amount.text = ShowMessage;
        }
    }

    /// <summary>
    /// Picks the requirement for the next star by using the target's current level as an index into
    /// m_condition, so level 2 uses m_condition[2]. A level at the maximum star count, or past the
    /// end of the array, shows the "-" form. If the target is in neither the inventory nor the
    /// logistics table, the text is left untouched.
    /// </summary>
    public void SetItemAmountText(CSDatabase.FragmentInfo fragmentInfo)
    {
        if (fragmentInfo == null)
            return;

        var equipmetInfo = CSDatabase.instance.GetInventoryInfoById(fragmentInfo.m_correspondingEquipment);

        if (equipmetInfo != null)
        {
            if (equipmetInfo.m_lv >= CSGlobalScript.s_MaxStarCount)
            {
                SetAmonutText(fragmentInfo.Amount, 0, true);
            }
            else
            {
                if (equipmetInfo.m_lv < fragmentInfo.m_condition.Length)
                {
                    SetAmonutText(fragmentInfo.Amount, fragmentInfo.m_condition[equipmetInfo.m_lv], true);
                }
                else
                {
                    SetAmonutText(fragmentInfo.Amount, 0, true);
                }
            }
        }
        else
        {
            var logisticsInfo = CSDatabase.instance.GetLogisticsInfoById(fragmentInfo.m_correspondingEquipment);
            if (logisticsInfo != null)
            {
                if (logisticsInfo.m_lv >= CSGlobalScript.s_MaxStarCount)
                {
                    SetAmonutText(fragmentInfo.Amount, 0, true);
                }
                else
                {
                    if (logisticsInfo.m_lv < fragmentInfo.m_condition.Length)
                    {
                        SetAmonutText(fragmentInfo.Amount, fragmentInfo.m_condition[logisticsInfo.m_lv], true);
                    }
                    else
                    {
                        SetAmonutText(fragmentInfo.Amount, 0, true);
                    }
                }
            }
        }
    }
}
