/*
 * Builds and queries the game's static data tables for equipment, blueprints, fragments, timed
 * events, level experience, invites and items, using text tables that are parsed row by row
 * through LoadTextData and ParseTextData. Equipment rows fill per-type tables that
 * CreateInventoryDatabase must create first, and fragment rows read the equipment tables for their
 * icon and type, so equipment has to be loaded before fragments. The query methods mostly scan
 * these dictionaries linearly and return null or an empty string when nothing matches. The upgrade
 * checks combine equipment, fragment and item data to decide whether combining, starring up or
 * raising quality is allowed. Event times are sorted after loading so that the next upcoming time
 * can be picked by clock time.
 */
#region DatabaseType

using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class CSDatabase {
    #region database - 裝備

    /// <summary>
    /// Adds an empty table for each of the seven equipment types, skipping types that already have
    /// one, so calling it again is harmless. LoadEquipInfoData rejects rows whose type has no table
    /// here, so this must run before equipment is loaded.
    /// </summary>
    private void CreateInventoryDatabase() {
        if (!m_inventoryDatabase.ContainsKey(InventoryType.Hair)) {
            m_inventoryDatabase.Add(InventoryType.Hair, new InventoryTable());
        }

        if (!m_inventoryDatabase.ContainsKey(InventoryType.Bikini)) {
            m_inventoryDatabase.Add(InventoryType.Bikini, new InventoryTable());
        }

        if (!m_inventoryDatabase.ContainsKey(InventoryType.Gloves)) {
            m_inventoryDatabase.Add(InventoryType.Gloves, new InventoryTable());
        }
        if (!m_inventoryDatabase.ContainsKey(InventoryType.Shoes)) {
            m_inventoryDatabase.Add(InventoryType.Shoes, new InventoryTable());
        }
        if (!m_inventoryDatabase.ContainsKey(InventoryType.Waist)) {
            m_inventoryDatabase.Add(InventoryType.Waist, new InventoryTable());
        }
        if (!m_inventoryDatabase.ContainsKey(InventoryType.Accessory)) {
            m_inventoryDatabase.Add(InventoryType.Accessory, new InventoryTable());
        }
        if (!m_inventoryDatabase.ContainsKey(InventoryType.Headgear)) {
            m_inventoryDatabase.Add(InventoryType.Headgear, new InventoryTable());
        }
    }

    /// <summary>
    /// Searches every type table in turn and returns the first entry with this id. Null or empty
    /// ids, and ids found in no table, give null.
    /// </summary>
    public InventoryInfo GetInventoryInfoById(string id) {
        if (!string.IsNullOrEmpty(id)) {
            foreach (KeyValuePair<InventoryType, InventoryTable> t in m_inventoryDatabase) {
                if (t.Value.ContainsKey(id)) {
                    return t.Value[id];
                }
            }
        }

        return null;
    }
    public InventoryDatabase GetInventoryTable() {
        return m_inventoryDatabase;
    }
    /// <summary>
    /// Looks up owned equipment by id and returns null when it is not owned.
    /// </summary>
    public InventoryInfo GetInventoryOwn(string id) {
        if (!m_InventoryOwn.ContainsKey(id)) {
            return null;
        }
        return m_InventoryOwn[id];
    }
    /// <summary>
    /// Returns the first owned entry whose equip order, as reported by GetEquipOrderById, equals
    /// the given order, or null when none matches or nothing is owned.
    /// </summary>
    public InventoryInfo GetInventoryOwn(EquipOrder order) {
        InventoryInfo ii = null;
        foreach (InventoryInfo i in m_InventoryOwn.Values) {
            if (instance.GetEquipOrderById(i.m_id) == order) {
                ii = i;
                break;
            }
        }
        return ii;
    }
    /// <summary>
    /// Returns null instead of the empty collection when nothing is owned, so callers must check
    /// for null rather than for a count of zero.
    /// </summary>
    public InventoryOwn GetInventoryInfoOwn() {
        if (m_InventoryOwn.Count == 0) {
            return null;
        }
        return m_InventoryOwn;
    }

    /// <summary>
    /// Returns null for a type without a table, which includes InventoryType.None because
    /// CreateInventoryDatabase never adds it.
    /// </summary>
    public InventoryTable GetInventoryTableByType(InventoryType inventoryType) {
        InventoryTable res;
        if (m_inventoryDatabase.ContainsKey(inventoryType)) {
            res = m_inventoryDatabase[inventoryType];
        } else {
            res = null;
        }
        return res;
    }

    //用Model名稱去搜尋有該裝備的第一個InventoryInfoID
    public string GetInventoryIdNameByModel(string Model) {
        // Goes through the types in dictionary order and returns the id of the first entry whose
        // model matches exactly. Returns an empty string when no entry uses the model.
        foreach (KeyValuePair<InventoryType, InventoryTable> t in m_inventoryDatabase) {
            foreach (KeyValuePair<string, InventoryInfo> t2 in t.Value) {
                if (t2.Value.m_model == Model) {
                    return t2.Value.m_id;
                }
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Returns the model of the entry found by GetInventoryInfoById, or an empty string when the id
    /// is unknown or empty.
    /// </summary>
    public string GetInventoryModelNameByID(string ID) {
        InventoryInfo ii = GetInventoryInfoById(ID);

        if (ii != null) {
            return ii.m_model;
        }

        return string.Empty;
    }

    //用裝備的ID判斷裝備的類型
    public InventoryType GetInventoryTypeById(string id) {
        // The type comes from the first four characters of the id, so any id other than "0" must
        // be at least four characters long. For example, "0103xx" maps to Gloves. Prefixes not
        // listed here, along with empty and "0" ids, give None.
        if (!string.IsNullOrEmpty(id) && id != "0") {
            string head = id.Substring(0, 4);
            switch (head) {
                case "0101":
                    return InventoryType.Hair;
                case "0102":
                    return InventoryType.Bikini;
                case "0103":
                    return InventoryType.Gloves;
                case "0104":
                    return InventoryType.Waist;
                case "0105":
                    return InventoryType.Shoes;
                case "0106":
                    return InventoryType.Accessory;
                case "0107":
                    return InventoryType.Headgear;
            }
        }
        return InventoryType.None;
    }

    /// <summary>
    /// Headgear and None have no default icon and get an empty string.
    /// </summary>
    public string GetDefaultIconByIventoryType(InventoryType type) {
        switch (type) {
            case InventoryType.Hair:
                return "UI_CH00H0";
            case InventoryType.Bikini:
                return "UI_CH00B0";
            case InventoryType.Gloves:
                return "UI_CH00G0";
            case InventoryType.Shoes:
                return "UI_CH00S0";
            case InventoryType.Waist:
                return "UI_CH00A001";
            case InventoryType.Accessory:
                return "UI_CH00HA";
            default:
                return string.Empty;
        }
    }
    /// <summary>
    /// Only the four parts listed here have a default model. Every other part gives an empty
    /// string.
    /// </summary>
    public string GetDefaultModelByPart(PART part) {
        switch (part) {
            case PART.HAIR:
                return "CH00H006";
            case PART.BIKINI:
                return "CH00BI20";
            case PART.GLOVE:
                return "CH00G006";
            case PART.SHOES:
                return "CH00S006";
        }
        return string.Empty;
    }
    /// <summary>
    /// Matches GetDefaultModelByPart for the same four types. LoadEquipInfoData uses this when a
    /// row has no model, so Waist, Accessory and Headgear rows without a model keep an empty model.
    /// </summary>
    public string GetDefaultModelByIventoryType(InventoryType type) {
        switch (type) {
            case InventoryType.Hair:
                return "CH00H006";
            case InventoryType.Bikini:
                return "CH00BI20";
            case InventoryType.Gloves:
                return "CH00G006";
            case InventoryType.Shoes:
                return "CH00S006";
        }
        return string.Empty;
    }

    //單純裝備道具的加成, 裝備本身一開始的等級
    public CSPropertyValue GetEquip_Init_PropertyValue(InventoryInfo inventoryInfo) {
        // Mul is applied to the value returned by Copy() rather than to m_EquipBaseProperty
        // itself. The multiplier row is m_initLv - 1, so m_initLv 1 uses m_levelAddition[0].
        // Loading clamps m_initLv to at least 1, which keeps this index from going negative.
        CSPropertyValue copy = inventoryInfo.m_EquipBaseProperty.Copy();
        int lv = inventoryInfo.m_initLv - 1;
        // When the level has no multiplier row, the copied base value is returned unchanged. For
        // example, with five rows and m_initLv 6 the index is 5, and 5 is not below the count of
        // 5.
        if (inventoryInfo.m_levelAddition.Count > lv) {
            copy.Mul(inventoryInfo.m_levelAddition[lv]);
        }
        return copy;
    }
    /// <summary>
    /// Returns false when the equipment has no blueprint item or that item has no blueprint data.
    /// </summary>
    public bool CheckCombineBlueprintEquip(InventoryInfo inventoryInfo) {//可以合成就回傳真
        ItemInfo blueprint = GetItemOfBlueprintByEquipId(inventoryInfo.m_id);
        if (blueprint == null) {
            return false;
        }
        if (blueprint.m_BlueprintEquip == null) {
            return false;
        }
        // Needed counts are rebuilt on each call and build up as the material list is walked. For
        // a list [A, A], the first A needs 1 and the second needs 2, so an item amount of 1 fails
        // on the second pass. An early return leaves m_CurrentNeedMaterial holding only the
        // materials checked so far.
        m_CurrentNeedMaterial = new Dictionary<string, int>();
        foreach (string material in blueprint.m_BlueprintEquip.m_material) {
            InventoryInfo inventoryMaterial = GetInventoryInfoById(material);
            if (inventoryMaterial != null) {
                // A material that is equipment only has to be owned. Its count in
                // m_CurrentNeedMaterial is never compared against anything.
                if (!inventoryMaterial.m_currentOwn) {//滿星條件
                    return false;
                }
            }

            CheckCurrentNeedIndex(material);
            ItemInfo item = GetItemInfoById(material);
            if (item != null) {
                if (item.Amount < m_CurrentNeedMaterial[material]) {
                    return false;
                }
            }

            // A material id that is neither equipment nor an item makes the whole check fail.
            if (inventoryMaterial == null && item == null) {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Increments the needed count for a material, starting it at 1 the first time the material
    /// appears.
    /// </summary>
    void CheckCurrentNeedIndex(string materialId) {
        if (m_CurrentNeedMaterial.ContainsKey(materialId)) {
            m_CurrentNeedMaterial[materialId]++;
        } else {
            m_CurrentNeedMaterial.Add(materialId, 1);
        }
    }

    public bool CheckStarUp(InventoryInfo inventoryInfo) {
        // Equipment already at s_MaxStarCount or above always returns false.
        if (inventoryInfo.m_lv < CSGlobalScript.s_MaxStarCount) {//未滿星才要判斷
            FragmentInfo fi = GetFragmentInfoById(inventoryInfo.m_CombineFrom);

            if (fi == null) {
                return false;
            }
            //檢查是否達到條件
            int k = 1;
            // The fragment threshold depends on ownership. Unowned equipment uses m_condition[0],
            // and owned equipment uses the entry at its current star level. For example, m_lv 2
            // with conditions [10,20,30,40,50] needs 30 fragments.
            if (!inventoryInfo.m_currentOwn) {//未擁有該裝備
                k = fi.m_condition[0];
            } else {
                k = fi.m_condition[inventoryInfo.m_lv];
            }

            // m_starMaxLv caps how far stars can go. With conditions [10,20,0,0,0] it is 2, so
            // level 2 is refused even when enough fragments are held.
            if (inventoryInfo.m_lv >= fi.m_starMaxLv) {//不可超過碎片上限
                return false;
            } else if (fi.Amount >= k) {
                return true;
            }
        }
        return false;
    }
    public bool CheckQualityUp(InventoryInfo inventoryInfo) {
        // Quality must start below 6, and there must be at least six slots with none of them
        // empty. Then CheckQualityIsMax must also report false. For example, Quality 3 with six
        // filled slots and m_QualityMax 3 returns false.
        bool canQualityUp = inventoryInfo.Quality < 6; //默認可進階直至退出迴圈確認或滿階判斷條件
        if (inventoryInfo.Slot.Count >= 6) {
            for (int i = 0; i < inventoryInfo.Slot.Count; i++) { //於最高階檢查卡片是否已填滿
                if (string.IsNullOrEmpty(inventoryInfo.Slot[i])) {
                    canQualityUp = false;
                    break;
                }
            }
        } else {
            canQualityUp = false;
        }
        if (canQualityUp) {
            canQualityUp = !CheckQualityIsMax(inventoryInfo);
        }
        return canQualityUp;
    }

    /// <summary>
    /// Treats quality at or above m_QualityMax as the maximum. m_QualityMax is counted while
    /// loading equipment.
    /// </summary>
    public bool CheckQualityIsMax(InventoryInfo inventoryInfo) {
        if (inventoryInfo.Quality >= inventoryInfo.m_QualityMax) {
            return true;
        }
        return false;
    }
    #endregion

    #region database - 裝備藍圖
    /// <summary>
    /// Adds the type once for each equipment whose blueprint passes CheckOwnBlueprintById, so a
    /// type can appear several times and the result is not a set.
    /// </summary>
    public List<InventoryType> FindOwnBlueprint(bool orFragment) {
        List<InventoryType> result = new List<InventoryType>();
        foreach (KeyValuePair<InventoryType, InventoryTable> t in m_inventoryDatabase) {
            foreach (KeyValuePair<string, InventoryInfo> t2 in t.Value) {
                if (CheckOwnBlueprintById(t2.Value.m_id, orFragment)) {
                    result.Add(t.Key);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Succeeds only if the blueprint item exists and so does the fragment it combines from. Then
    /// either the item is held, or fragments are held and orFragment is true. When the fragment
    /// lookup fails, the result is false even if the item amount is above zero.
    /// </summary>
    public bool CheckOwnBlueprintById(string equipId, bool orFragment) {
        ItemInfo item = CSDatabase.instance.GetItemOfBlueprintByEquipId(equipId);
        if (item != null) {
            FragmentInfo fragment = CSDatabase.instance.GetFragmentInfoById(item.m_CombineFrom);
            if (fragment != null) {
                if (item.Amount > 0) {
                    return true;
                } else if (fragment.Amount > 0 && orFragment) {
                    return true;
                }
            }
        }
        return false;
    }

    #endregion

    #region load database
    public void LoadEquipInfoData() {
        // Each row becomes an InventoryInfo. Columns 0 to 14 are required, and columns 15 to 35
        // are read only when the row is long enough.
        string text = LoadTextData("equip_info", string.Empty, true);

        ParseTextData(text, (string[] fields) => {
            // Short rows are skipped and clear m_LoadEquipInfoSuccess. Later rows overwrite that
            // flag, so it only reflects the last row that set it.
            if (fields.Length < 15) {
                m_LoadEquipInfoSuccess = false;
                Debug.Log("There are not enough fields in equip_info");
                return;
            }

            InventoryInfo inventoryInfo = new InventoryInfo();
            string s = fields[0];
            // A leading '-' on the id is stripped and marks the entry as m_dontOpen. Column 16,
            // when present, overrides this flag later.
            if (s[0] == '-') {
                inventoryInfo.m_id = s.Substring(1);
                inventoryInfo.m_dontOpen = true;
            } else {
                inventoryInfo.m_id = s;
                inventoryInfo.m_dontOpen = false;
            }

            // Rows whose id starts with "04" are dropped entirely and do not touch
            // m_LoadEquipInfoSuccess.
            if (inventoryInfo.m_id.Substring(0, 2) != "04") {
                inventoryInfo.m_type = GetInventoryTypeById(inventoryInfo.m_id);
                inventoryInfo.m_name = CSLocalization.Get(fields[1]);
                inventoryInfo.m_levelAddition = new List<List<float>>();
                // Columns 2 to 6 each hold a JSON array of floats, giving five multiplier rows
                // indexed by level minus one (see GetEquip_Init_PropertyValue).
                for (int i = 2; i <= 6; i++) {
                    List<float> temp = new List<float>();
                    foreach (object t in (ArrayList)MiniJSON.jsonDecode(fields[i])) {
                        temp.Add(float.Parse(t.ToString()));
                    }
                    inventoryInfo.m_levelAddition.Add(temp);
                }

                inventoryInfo.m_sellPrice = int.Parse(fields[7]);
                inventoryInfo.m_buyPrice = new List<int>();
                // Column 8 is a JSON object, and only its values are kept as buy prices.
                foreach (DictionaryEntry t in (Hashtable)MiniJSON.
                jsonDecode(fields[8])) {
                    inventoryInfo.m_buyPrice.Add(int.Parse(t.Value.ToString()));
                }

                inventoryInfo.m_description = CSLocalization.Get(fields[9]);
                inventoryInfo.m_equippedLevel = int.Parse(fields[10]);
                inventoryInfo.m_suitId = fields[11];
                inventoryInfo.m_icon = fields[12];
                inventoryInfo.m_model = fields[13];
                if (string.IsNullOrEmpty(inventoryInfo.m_model)) {
                    inventoryInfo.m_model = GetDefaultModelByIventoryType(inventoryInfo.m_type);
                    Debug.LogWarning("裝備:" + inventoryInfo.m_id + "-" + inventoryInfo.m_name + " 沒有指定模型資料");
                }
                // Unlike the later optional columns, Quality is required. A non-numeric value
                // makes int.Parse throw and stops the load.
                inventoryInfo.Quality = int.Parse(fields[14]);

                //先加一欄空的
                if (inventoryInfo.Slot.Count <= 0) {
                    for (int i = 0; i < 6; i++) {
                        inventoryInfo.Slot.Add(string.Empty);
                    }
                }

                // The entry goes into the table before the optional columns are parsed. Later
                // assignments still reach the stored entry because the table holds this same
                // object. A duplicate id replaces the earlier row.
                if (m_inventoryDatabase.ContainsKey(inventoryInfo.m_type)) {
                    m_LoadEquipInfoSuccess = true;
                    if (!m_inventoryDatabase[inventoryInfo.m_type].ContainsKey(inventoryInfo.m_id)) {
                        m_inventoryDatabase[inventoryInfo.m_type].Add(inventoryInfo.m_id, inventoryInfo);
                    } else {
                        m_inventoryDatabase[inventoryInfo.m_type][inventoryInfo.m_id] = inventoryInfo;
                    }
                } else {
                    m_LoadEquipInfoSuccess = false;
                    Debug.Log("(id:" + inventoryInfo.m_id + " name:" + inventoryInfo.m_name + ")"
                         + inventoryInfo.m_type + "'s inventory table doesn't exist!");
                }
                // Column 15 is a JSON array of base attribute values, added in attribute order
                // starting at index 0.
                if (fields.Length > 15) {
                    ArrayList jArray = (ArrayList)MiniJSON.jsonDecode(fields[15]);
                    for (int i = 0; i < jArray.Count; i++) {
                        inventoryInfo.m_EquipBaseProperty.AddAttribute(i, float.Parse(jArray[i].ToString()));
                    }
                }
                if (fields.Length > 16) {
                    inventoryInfo.m_dontOpen = int.Parse(fields[16]) == 0 ? false : true;
                }
                // Columns 17 to 22 give, for slots 1 to 6, a JSON array of up to six ints. The
                // array is zero-padded and any extra values are ignored.
                if (fields.Length > 22) {
                    inventoryInfo.m_SlotQualityRequires = new Dictionary<int, int[]>();
                    for (int i = 0; i < 6; i++) {
                        int[] requires = new int[6];
                        for (int j = 0; j < requires.Length; j++) {
                            requires[j] = 0;
                        }
                        ArrayList jArray = (ArrayList)MiniJSON.jsonDecode(fields[17 + i]);
                        for (int j = 0; j < jArray.Count; j++) {
                            if (j < requires.Length) {
                                requires[j] = int.Parse(jArray[j].ToString());
                            }
                        }
                        inventoryInfo.m_SlotQualityRequires.Add(1 + i, requires); //配件孔號
                    }
                }
                // Columns 23 to 28 give the same per-slot layout as strings, padded with empty
                // strings.
                if (fields.Length > 28) {
                    inventoryInfo.m_SlotAccessoryRequires = new Dictionary<int, string[]>();
                    for (int i = 0; i < 6; i++) {
                        string[] requires = new string[6];
                        for (int j = 0; j < requires.Length; j++) {
                            requires[j] = string.Empty;
                        }
                        ArrayList jArray = (ArrayList)MiniJSON.jsonDecode(fields[23 + i]);
                        for (int j = 0; j < jArray.Count; j++) {
                            if (j < requires.Length) {
                                requires[j] = jArray[j].ToString();
                            }
                        }
                        inventoryInfo.m_SlotAccessoryRequires.Add(1 + i, requires); //配件孔號
                    }

                    // m_QualityMax grows by one for each slot, in enumeration order, whose first
                    // requirement is non-empty, and stops at the first empty one. For example,
                    // slots 1 to 3 filled and slot 4 empty add 3.
                    foreach (KeyValuePair<int, string[]> pair in inventoryInfo.m_SlotAccessoryRequires) {
                        if (pair.Value[0] != string.Empty) {
                            //儲存最高階層
                            inventoryInfo.m_QualityMax++;
                        } else {
                            break;
                        }
                    }
                }
                if (fields.Length > 29) {
                    inventoryInfo.m_ClothType = int.Parse(fields[29]);
                }
                if (fields.Length > 30) {
                    inventoryInfo.m_BrokenModel = fields[30];
                }
                // Turns a null broken model into an empty string, so m_BrokenModel is never null
                // after loading.
                if (string.IsNullOrEmpty(inventoryInfo.m_BrokenModel)) {
                    inventoryInfo.m_BrokenModel = string.Empty;
                }
                if (fields.Length > 31) {
                    inventoryInfo.m_fromWhere = fields[31];
                }
                if (fields.Length > 32) {
                    // Rarity is stored in upper case. An empty value becomes the name of
                    // RareType.Max.
                    inventoryInfo.m_Rare = fields[32].ToUpper();
                    if (string.IsNullOrEmpty(inventoryInfo.m_Rare)) {
                        inventoryInfo.m_Rare = RareType.Max.ToString();
                    }
                }
                if (fields.Length > 33) {
                    inventoryInfo.m_ToFragmentAmount = int.Parse(fields[33]);
                }
                if (fields.Length > 34) {
                    inventoryInfo.m_initLv = int.Parse(fields[34]);
                }
                if (fields.Length > 35) {
                    inventoryInfo.m_BuffLimit = int.Parse(fields[35]);
                }
                // Clamps the initial level to at least 1, covering both a missing column 34 and
                // values of zero or less.
                if (inventoryInfo.m_initLv < 1) {
                    inventoryInfo.m_initLv = 1;
                }

            }
        });

        // After parsing, any type other than None and Headgear that still has no entries flags a
        // data error. The error is reported once at most, because of the break.
        foreach (KeyValuePair<InventoryType, InventoryTable> t in m_inventoryDatabase) {
            if (t.Key != InventoryType.None && t.Key != InventoryType.Headgear && t.Value.Count == 0) {
                if (CSTalkingData.s_instance != null) {
                    CSTalkingData.s_instance.OnEvent("資料錯誤", "txt", "equip_info - equip");
                }
                Debug.LogWarning("資料錯誤txt equip_info-equip");
                s_IsDataError = true;
                break;
            }
        }
    }
    #endregion

    #region 活動
    /// <summary>
    /// Returns null only when the code has no list. An empty list returns null through the loop
    /// below.
    /// </summary>
    public EventTimeInfo GetNextEventTimeInfoByType(EventTimeCode type) {
        if (!m_eventTimeTable.ContainsKey(type)) {
            return null;
        }

        List<EventTimeInfo> infoList = m_eventTimeTable[type];

        EventTimeInfo result = null;

        // The current local time is turned into an HHMM integer, so 14:05 becomes 1405. The first
        // entry in list order whose time is later is returned. Once SortData has run, that is the
        // earliest upcoming time.
        DateTime dt = DateTime.Now;

        for (int i = 0; i < infoList.Count; i++) {
            EventTimeInfo temp = infoList[i];
            if (temp != null) {
                int time = 0;
                // A time that does not parse stays 0, so it never counts as upcoming.
                int.TryParse(temp.m_TimeString, out time);

                if (dt.Hour * 100 + dt.Minute < time) {
                    return temp;
                } else {
                    // When no time today is later, the first non-null entry is kept and returned,
                    // which is the earliest time after sorting.
                    if (result == null) {
                        result = temp;
                    }
                }
            }
        }
        return result;
    }

    void LoadEventTimeList() {
        // Each row holds one time in column 0 and a flag for each of three events in columns 1 to
        // 3. A flag of 1 adds that time to the event's list.
        string text = LoadTextData("system_time_info", "UrlFile", true);

        ParseTextData(text, (string[] fields) => {
            if (fields.Length < 4) {
                Debug.Log("There are not enough fields in system_time_info");
                return;
            }

            string time = fields[0];

            var eventTimeInfo = EventTimeCode.PVP_Market_Refresh;
            // All three lists are created for every row that has at least four columns, even when
            // the flag is not 1. An event with no times then gets an empty list rather than a
            // missing key.
            if (!m_eventTimeTable.ContainsKey(eventTimeInfo)) {
                m_eventTimeTable.Add(eventTimeInfo, new List<EventTimeInfo>());
            }
            if (int.Parse(fields[1]) == 1) {
                EventTimeInfo eTime = new EventTimeInfo();
                eTime.m_EventTimeCode = eventTimeInfo;
                eTime.m_TimeString = time;
                m_eventTimeTable[eventTimeInfo].Add(eTime);
            }

            eventTimeInfo = EventTimeCode.Normal_Market_Refresh;
            if (!m_eventTimeTable.ContainsKey(eventTimeInfo)) {
                m_eventTimeTable.Add(eventTimeInfo, new List<EventTimeInfo>());
            }
            if (int.Parse(fields[2]) == 1) {
                EventTimeInfo eTime = new EventTimeInfo();
                eTime.m_EventTimeCode = eventTimeInfo;
                eTime.m_TimeString = time;
                m_eventTimeTable[eventTimeInfo].Add(eTime);
            }

            eventTimeInfo = EventTimeCode.Get_AP;
            if (!m_eventTimeTable.ContainsKey(eventTimeInfo)) {
                m_eventTimeTable.Add(eventTimeInfo, new List<EventTimeInfo>());
            }
            if (int.Parse(fields[3]) == 1) {
                EventTimeInfo eTime = new EventTimeInfo();
                eTime.m_EventTimeCode = eventTimeInfo;
                eTime.m_TimeString = time;
                m_eventTimeTable[eventTimeInfo].Add(eTime);

            }
        });


        // Sorting must follow loading, because GetNextEventTimeInfoByType relies on ascending
        // order.
        SortData();
    }

    /// <summary>
    /// Sorts each of the three event lists in ascending time order and then numbers them 1, 2, 3
    /// and so on into m_TimingIndex.
    /// </summary>
    void SortData() {
        if (m_eventTimeTable.ContainsKey(EventTimeCode.Get_AP)) {
            List<EventTimeInfo> info = m_eventTimeTable[EventTimeCode.Get_AP];
            if (info != null) {
                for (int i = 0; i < info.Count; i++) {
                    for (int j = i + 1; j < info.Count; j++) {
                        EventTimeInfo time1 = info[i];
                        EventTimeInfo time2 = info[j];

                        // Whenever the earlier slot i holds a later time than slot j, the
                        // Remove/Insert pairs move time2 to slot i and time1 to slot j, which
                        // swaps them. For example, [1200, 0800] becomes [0800, 1200].
                        int num = CompareTime(time1, time2);
                        if (num == 1) {
                            info.Remove(time2);
                            info.Insert(i, time2);

                            info.Remove(time1);
                            info.Insert(j, time1);
                        }
                    }
                }

                for (int i = 0; i < info.Count; i++) {
                    info[i].m_TimingIndex = i + 1;
                }
            }
        }
        if (m_eventTimeTable.ContainsKey(EventTimeCode.Normal_Market_Refresh)) {
            List<EventTimeInfo> info = m_eventTimeTable[EventTimeCode.Normal_Market_Refresh];
            if (info != null) {
                for (int i = 0; i < info.Count; i++) {
                    for (int j = i + 1; j < info.Count; j++) {
                        EventTimeInfo time1 = info[i];
                        EventTimeInfo time2 = info[j];

                        int num = CompareTime(time1, time2);
                        if (num == 1) {
                            info.Remove(time2);
                            info.Insert(i, time2);

                            info.Remove(time1);
                            info.Insert(j, time1);
                        }
                    }
                }

                for (int i = 0; i < info.Count; i++) {
                    info[i].m_TimingIndex = i + 1;
                }
            }
        }
        if (m_eventTimeTable.ContainsKey(EventTimeCode.PVP_Market_Refresh)) {
            List<EventTimeInfo> info = m_eventTimeTable[EventTimeCode.PVP_Market_Refresh];
            if (info != null) {

                for (int i = 0; i < info.Count; i++) {
                    for (int j = i + 1; j < info.Count; j++) {
                        EventTimeInfo time1 = info[i];
                        EventTimeInfo time2 = info[j];

                        int num = CompareTime(time1, time2);
                        if (num == 1) {
                            info.Remove(time2);
                            info.Insert(i, time2);

                            info.Remove(time1);
                            info.Insert(j, time1);
                        }
                    }
                }

                for (int i = 0; i < info.Count; i++) {
                    info[i].m_TimingIndex = i + 1;
                }
            }
        }

    }

    /// <summary>
    /// Compares two entries numerically by their HHMM strings, giving -1, 0 or 1. int.Parse throws
    /// on a value that is not a number.
    /// </summary>
    int CompareTime(EventTimeInfo entry1, EventTimeInfo entry2) {
        int time1 = int.Parse(entry1.m_TimeString);
        int time2 = int.Parse(entry2.m_TimeString);
        if (time1 < time2) {
            return -1;
        }
        if (time1 > time2) {
            return 1;
        }
        return 0;
    }

    void LoadExpData() {
        // Each row gives a level and its hallroad, max AP, level-up AP and role values, taken from
        // columns 0 to 4.
        string text = LoadTextData("lv_info", string.Empty, true);
        ParseTextData(text, (string[] fields) => {
            int Lv = CSCommonFunctionScript.GetIntData(fields, 0, string.Empty);
            // Rows whose level column gives int.MinValue from GetIntData are skipped.
            if (Lv != int.MinValue) {
                CSExp entry = new CSExp() {
                    m_Lv = Lv,
                    m_Hallroad = CSCommonFunctionScript.GetIntData(fields, 1, string.Empty),
                    m_MaxAP = CSCommonFunctionScript.GetIntData(fields, 2, string.Empty),
                    m_LevelUpAP = CSCommonFunctionScript.GetIntData(fields, 3, string.Empty),
                    m_Role = CSCommonFunctionScript.GetIntData(fields, 4, string.Empty),
                };
                m_ExpData.Add(Lv, entry);
                // Tracks the highest level loaded. GetExpData falls back to that level.
                if (Lv > m_MaxLevel) {
                    m_MaxLevel = Lv;
                }
            }
        });
    }

    public CSExp GetMaxExpData() {
        return GetExpData(m_MaxLevel);
    }

    /// <summary>
    /// An unknown level is logged and answered with the entry for m_MaxLevel, so levels above the
    /// table get the top row's values.
    /// </summary>
    public CSExp GetExpData(int Lv) {
        if (!m_ExpData.ContainsKey(Lv)) {
            Debug.Log("can not found exp lv:" + Lv);
            return m_ExpData[m_MaxLevel];
        } else {
            return m_ExpData[Lv];
        }
    }

    public int GetHallroadExp(int Lv) {
        // The null check covers a null stored entry, since an unknown level already falls back
        // inside GetExpData. The same pattern holds for the three getters below.
        CSExp entry = GetExpData(Lv);
        if (entry == null) {
            Debug.Log("can not found hallroad exp:" + Lv);
            entry = GetMaxExpData();
        }
        return entry.m_Hallroad;
    }

    public int GetRoleExp(int Lv) {
        CSExp entry = GetExpData(Lv);
        if (entry == null) {
            Debug.Log("can not found role exp:" + Lv);
            entry = GetMaxExpData();
        }
        return entry.m_Role;
    }

    public int GetMaxAP(int Lv) {
        CSExp entry = GetExpData(Lv);
        if (entry == null) {
            Debug.Log("can not found max ap:" + Lv);
            entry = GetMaxExpData();
        }
        return entry.m_MaxAP;
    }

    public int GetLevelUpAP(int Lv) {
        CSExp entry = GetExpData(Lv);
        if (entry == null) {
            Debug.Log("can not found level up ap:" + Lv);
            entry = GetMaxExpData();
        }
        return entry.m_LevelUpAP;
    }
    #endregion

    #region 碎片
    public FragmentTable GetFragmentTable() {
        return m_fragmentTable;
    }

    /// <summary>
    /// Returns null for a null, empty or unknown fragment id.
    /// </summary>
    public FragmentInfo GetFragmentInfoById(string id) {
        if (!string.IsNullOrEmpty(id) && m_fragmentTable.ContainsKey(id)) {
            return m_fragmentTable[id];
        }
        return null;
    }

    /// <summary>
    /// The target of the fragment is resolved as equipment first, then logistics, then item. The
    /// first table that knows the id decides the result.
    /// </summary>
    public bool IsFragementCombinable(string fragmentid) {
        FragmentInfo info = GetFragmentInfoById(fragmentid);

        if (info != null) {
            InventoryInfo inventoryInfo = CSDatabase.instance.GetInventoryInfoById(info.m_correspondingEquipment);
            if (inventoryInfo != null) {//衣服
                // Owned targets need a star level from 1 to s_MaxStarCount - 1 and enough
                // fragments for that level's condition. For example, m_lv 1 compares Amount with
                // m_condition[1]. A star level of 0 while owned returns false.
                if (inventoryInfo.m_currentOwn) {//已收集 - 星
                    if (inventoryInfo.m_lv >= CSGlobalScript.s_MaxStarCount)
                        return false;
                    else if (inventoryInfo.m_lv > 0 && inventoryInfo.m_lv < CSGlobalScript.s_MaxStarCount && info.Amount >= info.m_condition[inventoryInfo.m_lv])
                        return true;
                    return false;
                } else {
                    // Unowned targets only need the first condition.
                    if (info.Amount >= info.m_condition[0])
                        return true;
                    return false;
                }
            } else {
                LogisticsInfo logisticsInfo = CSDatabase.instance.GetLogisticsInfoById(info.m_correspondingEquipment);
                if (logisticsInfo != null) {//物流
                    if (logisticsInfo.m_currentOwn) {//已收集 - 星
                        if (logisticsInfo.m_lv >= CSGlobalScript.s_MaxStarCount)
                            return false;
                        else if (logisticsInfo.m_lv > 0 && logisticsInfo.m_lv < CSGlobalScript.s_MaxStarCount && info.Amount >= info.m_condition[logisticsInfo.m_lv])
                            return true;
                        return false;
                    } else {
                        if (info.Amount >= info.m_condition[0])
                            return true;
                        return false;
                    }
                } else {
                    ItemInfo itemInfo = CSDatabase.instance.GetItemInfoById(info.m_correspondingEquipment);
                    if (itemInfo != null) {//配件
                        // Items are never starred, so only m_condition[0] matters.
                        if (info.Amount >= info.m_condition[0])//配件只吃1-星條件
                            return true;
                        return false;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Resets every fragment's held amount to zero while keeping the loaded definitions.
    /// </summary>
    public void ClearFragmentData() {
        foreach (KeyValuePair<string, FragmentInfo> t in m_fragmentTable) {
            t.Value.Amount = 0;
        }
    }

    void LoadFragmentInfoData() {
        // Each row becomes a FragmentInfo and needs at least 16 columns. Duplicate ids replace
        // earlier rows.
        string text = LoadTextData("fragment_info", string.Empty, true);

        ParseTextData(text, (string[] fields) => {
            if (fields.Length < 16) {
                Debug.Log("There are not enough fields in fragment_info");
                return;
            }

            FragmentInfo fragmentInfo = new FragmentInfo();

            fragmentInfo.m_id = fields[0];
            fragmentInfo.m_name = CSLocalization.Get(fields[1]);
            fragmentInfo.m_description = CSLocalization.Get(fields[2]);
            fragmentInfo.m_correspondingEquipment = fields[3];

            // The fragment type follows the data type of the target id. A target that matches none
            // of the four types keeps the default FragmentType.
            if (CSDatabase.instance.GetDataTypeById(fragmentInfo.m_correspondingEquipment) == DataType.Equipment) {
                fragmentInfo.m_fragmentType = FragmentType.Equipment;
            } else if (CSDatabase.instance.GetDataTypeById(fragmentInfo.m_correspondingEquipment) == DataType.Item) {
                fragmentInfo.m_fragmentType = FragmentType.Accessory;
            } else if (CSDatabase.instance.GetDataTypeById(fragmentInfo.m_correspondingEquipment) == DataType.Blueprint) {
                fragmentInfo.m_fragmentType = FragmentType.Blueprint;
            } else if (CSDatabase.instance.GetDataTypeById(fragmentInfo.m_correspondingEquipment) == DataType.Logistics) {
                fragmentInfo.m_fragmentType = FragmentType.Supply;
            }

            fragmentInfo.m_buyPrice = new List<int>();
            foreach (object s in ((Hashtable)MiniJSON.
            jsonDecode(fields[4])).Values) {
                fragmentInfo.m_buyPrice.Add(int.Parse(s.ToString()));
            }

            fragmentInfo.m_sellPrice = int.Parse(fields[5]);
            // Both arrays are sized by s_MaxStarCount, but columns 6 to 15 fill only indices 0 to
            // 4, as pairs of fragment condition and combine cost per star.
            fragmentInfo.m_condition = new int[CSGlobalScript.s_MaxStarCount];
            //每一等級的運輸券條件
            fragmentInfo.m_combineCostPrice = new int[CSGlobalScript.s_MaxStarCount];

            fragmentInfo.m_condition[0] = int.Parse(fields[6]);
            // The icon is copied from the target equipment, so equipment data must already be
            // loaded. Targets that are not equipment get no icon here.
            InventoryInfo inventoryInfo = GetInventoryInfoById(fragmentInfo.m_correspondingEquipment);
            if (inventoryInfo != null) {
                fragmentInfo.m_icon = inventoryInfo.m_icon;
            }
            fragmentInfo.m_combineCostPrice[0] = int.Parse(fields[7]);

            fragmentInfo.m_condition[1] = int.Parse(fields[8]);
            fragmentInfo.m_combineCostPrice[1] = int.Parse(fields[9]);

            fragmentInfo.m_condition[2] = int.Parse(fields[10]);
            fragmentInfo.m_combineCostPrice[2] = int.Parse(fields[11]);

            fragmentInfo.m_condition[3] = int.Parse(fields[12]);
            fragmentInfo.m_combineCostPrice[3] = int.Parse(fields[13]);

            fragmentInfo.m_condition[4] = int.Parse(fields[14]);
            fragmentInfo.m_combineCostPrice[4] = int.Parse(fields[15]);

            // 依照condition 找目前碎片最大可生成星數
            foreach (int q in fragmentInfo.m_condition) {
                if (q <= 0) {
                    break;
                }
                fragmentInfo.m_starMaxLv++;
            }

            if (fields.Length > 16) {
                fragmentInfo.m_fromWhere = fields[16];
            }
            if (!m_fragmentTable.ContainsKey(fragmentInfo.m_id)) {
                m_fragmentTable.Add(fragmentInfo.m_id, fragmentInfo);
            } else {
                m_fragmentTable[fragmentInfo.m_id] = fragmentInfo;
            }
        });

        // An empty fragment table after loading is reported as a data error, through the analytics
        // event when it exists and through the log.
        if (m_fragmentTable.Count == 0) {
            if (CSTalkingData.s_instance != null) {
                CSTalkingData.s_instance.OnEvent("資料錯誤", "txt", "fragment_info");
            }
            Debug.LogWarning("資料錯誤txt fragment_info");
            s_IsDataError = true;
        }
    }
    #endregion

    #region 邀請資料

    void LoadInviteData() {
        // Each row holds a count in column 0 and an optional JSON object in column 1 that maps
        // reward ids to amounts. Rows are appended in order with no duplicate check.
        string text = LoadTextData("entertain_info", string.Empty, true);

        ParseTextData(text, (string[] fields) => {
            CSInviteData entry = new CSInviteData() {
                m_AccCount = CSCommonFunctionScript.GetIntData(fields, 0, string.Empty),
            };
            if (fields[1] != null && fields[1] != string.Empty) {
                foreach (DictionaryEntry q in ((Hashtable)MiniJSON.jsonDecode(fields[1]))) {
                    entry.m_Reward.Add(NewRewardInfo(q.Key.ToString(), int.Parse(q.Value.ToString()), string.Empty, 0));
                }
            }
            m_InviteData.Add(entry);
        });
    }

    public List<CSInviteData> GetInviteData() {
        return m_InviteData;
    }
    #endregion

    #region 道具

    /// <summary>
    /// Returns the live item table itself, not a snapshot.
    /// </summary>
    public ItemTable GetItemTable() {
        return m_itemTable;
    }

    /// <summary>
    /// Returns null for a null, empty or unknown item id.
    /// </summary>
    public ItemInfo GetItemInfoById(string id) {
        if (!string.IsNullOrEmpty(id) && m_itemTable.ContainsKey(id)) {
            return m_itemTable[id];
        }
        return null;
    }

    /// <summary>
    /// Scans all items and returns the first one whose blueprint targets this equipment id, or null
    /// when no item does.
    /// </summary>
    public ItemInfo GetItemOfBlueprintByEquipId(string equipId) {
        if (!string.IsNullOrEmpty(equipId)) {
            foreach (KeyValuePair<string, ItemInfo> t in m_itemTable) {
                if (t.Value.m_BlueprintEquip != null) {
                    if (t.Value.m_BlueprintEquip.m_id == equipId) {
                        return t.Value;
                    }
                }
            }
        }
        return null;
    }
    #endregion
}
#endregion
