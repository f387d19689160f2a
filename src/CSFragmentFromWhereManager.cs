/*
 * Builds the scrolling list of rows that tell where a given id can be obtained. SetData creates
 * the item pool on first use, drops the previous rows and resets the scroll view. It then adds
 * chapter rows first and lottery and store rows after them. Every row is taken from the pool,
 * parented under the data parent and placed by how many rows already exist, so the order of adds
 * sets the on-screen order. m_RecordChapterId holds the chapter keys listed during one SetData
 * call, so a normal-type chapter is not listed twice.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CSFragmentFromWhereManager : MonoBehaviour
{
    [SerializeField]
    private Transform m_fromWhereDataParent;
    [SerializeField]
    private GameObject m_FromWhereItem;

    public UIScrollView m_ScrollView;

    // 相對起始項目關卡訊息座標
    private Vector3 m_FromWhereStart = new Vector3(0, 148);

    // 間隔基礎
    private Vector3 m_FromWhereDelta = Vector3.down * 106.0f;

    // 機礎項目物件紀錄
    private ArrayList m_ListFromWhereItems = new ArrayList();
    /// <summary>
    /// Created lazily by SetData; Clear calls into it and is reached only after that creation.
    /// </summary>
    private CSItemPool m_ItemPool;

    /// <summary>
    /// Keys of listed chapters, built as type * 100000 + chapter * 1000; emptied on each SetData.
    /// </summary>
    private List<int> m_RecordChapterId = new List<int>();

    /// <summary>
    /// 清除此物件與佔用
    /// </summary>
    private void Clear()
    {
        m_ListFromWhereItems.Clear();
        m_ItemPool.Clear();

        m_RecordChapterId.Clear();
    }

    /// <summary>
    /// 設定相對起點座標
    /// </summary>
    /// <param name="vec"></param>
    public void SetStart(Vector3 vec)
    {
        m_FromWhereStart = vec;
    }

    /// <summary>
    /// 設定間距
    /// </summary>
    /// <param name="vec"></param>
    public void SetDelta(Vector3 vec)
    {
        m_FromWhereDelta = vec;
    }

    /// <summary>
    /// 設定關卡資訊 
    /// </summary>
    /// <param name="fragmentid">項目id</param>
    public void SetData(string fragmentid)
    {
        // The pool is added once and reused by later calls; it has to exist before Clear, which
        // empties it.
        if (m_ItemPool == null)
        {
            m_ItemPool = gameObject.AddComponent<CSItemPool>();
            // 設定新增物件
            m_ItemPool.SetItemPrefab(m_FromWhereItem, true);
        }

        // Old rows are dropped first so that positions restart from the start point, since each
        // row's place comes from the current row count.
        Clear();
        m_ScrollView.ResetPosition();

        // 新增章節副本相關資訊
        AddChapterData(fragmentid);

        // 新增抽選與商店相關資訊
        AddLotteryAndStoreData(fragmentid);
    }

    /// <summary>
    /// 新增章節副本相關資訊
    /// </summary>
    /// <param name="fragmentid"></param>
    private void AddChapterData(string fragmentid)
    {
        // Without a chapter table no chapter rows are added, but lottery and store rows still
        // follow.
        CSDatabase.ChapterTable _ChapterInfoTable = CSDatabase.instance.GetChapterTable();

        if (_ChapterInfoTable == null)
        {
            return;
        }

        // 判斷item是否在各章節副本取得(角色副本，與已過關章節、夢境略過)
        foreach (KeyValuePair<int, CSDatabase.ChapterInfo> _ChapterData in _ChapterInfoTable)
        {
            // Chapters with no rewards can never supply the id.
            if (_ChapterData.Value.m_Reward == null || _ChapterData.Value.m_Reward.Count <= 0)
            {
                continue;
            }

            if (_ChapterData.Value.m_Type == CSDatabase.CSChapterType.Noraml)
            {
                // The key groups table entries by type and chapter number. For example, a type
                // whose value is 1 with chapter 3 gives 103000, and every entry with the same type
                // and chapter shares it.
                int _CSKey = ((int)_ChapterData.Value.m_Type) * 100000 + _ChapterData.Value.m_Chapter * 1000;

                // Skips an entry whose key has no chapter data, whose key was already listed, or
                // whose m_PosType is 0.
                if (CSDatabase.instance.GetChapterData(_CSKey) == null || m_RecordChapterId.Contains(_CSKey) || _ChapterData.Value.m_PosType == 0)
                {
                    continue;
                }

                bool isOutChapter = false;

                // The entry counts as passed when some progress value falls in the same block of
                // ten ids and is higher than the entry's id.
                for (int i = 0; i < CSDataCenter.m_PKHallRoad.ChapterLevel_Status.Count; i++)
                {

                    // Rounds down to a multiple of ten. For example, progress 1034 gives 1030;
                    // entry id 1032 also gives 1030, and since 1032 < 1034 the entry is skipped.
                    int _newChaper = Mathf.FloorToInt(CSDataCenter.m_PKHallRoad.ChapterLevel_Status[i] / 10) * 10;
                    int _OldChapter = Mathf.FloorToInt(_ChapterData.Value.m_ID / 10) * 10;

                    if (_newChaper == _OldChapter && _ChapterData.Value.m_ID < CSDataCenter.m_PKHallRoad.ChapterLevel_Status[i])
                    {
                        isOutChapter = true;
                    }
                }
                if (isOutChapter)
                {
                    continue;
                }
            }

            // Dream chapters are never listed. Types other than normal skip the progress and
            // duplicate checks above and go straight to the reward search.
            if (_ChapterData.Value.m_Type != CSDatabase.CSChapterType.Dream)
            {
                bool isHas = false;
                // Scans every reward list of the chapter and stops at the first reward whose id
                // equals the requested one.
                foreach (KeyValuePair<int, List<CSDatabase.RewardInfo>> _RewardData in _ChapterData.Value.m_Reward)
                {
                    for (int i = 0; i < _RewardData.Value.Count; i++)
                    {
                        if (_RewardData.Value[i].m_ID.Equals(fragmentid))
                        {
                            isHas = true;
                            break;
                        }
                    }
                    if (isHas)
                    {
                        break;
                    }
                }
                if (isHas)
                {
                    GameObject _Clone = m_ItemPool.GetFreeItem();

                    _Clone.transform.parent = m_fromWhereDataParent;

                    // 項目大小歸一
                    _Clone.transform.localScale = Vector3.one;

                    // 項目位置設定
                    _Clone.transform.localPosition = m_FromWhereStart + m_FromWhereDelta * m_ListFromWhereItems.Count;

                    CSUIStoreHouseFromWhereItem _uiFromWhereItem = _Clone.GetComponent<CSUIStoreHouseFromWhereItem>();

                    _uiFromWhereItem.SetData(_ChapterData.Value);

                    m_ListFromWhereItems.Add(_uiFromWhereItem);

                    // Every listed chapter records its key, but only normal chapters check for it
                    // before being added.
                    int _NowChapterKey = ((int)_ChapterData.Value.m_Type) * 100000 + _ChapterData.Value.m_Chapter * 1000;
                    m_RecordChapterId.Add(_NowChapterKey);
                }
            }
        }
    }

    /// <summary>
    /// 新增抽選與商店相關資訊
    /// </summary>
    /// <param name="id"></param>
    private void AddLotteryAndStoreData(string id)
    {
        // Ids to match against the choice and cosplay reward lists: the requested id plus at most
        // one related id found below.
        ArrayList _ArrCheckId = new ArrayList();
        _ArrCheckId.Add(id);

        // 取得道具資訊
        CSDatabase.ItemInfo _ItemInfo = null;
        CSDatabase.InventoryInfo _InventoryInfo = null;
        CSDatabase.FragmentInfo _FragmentInfo = null;
        CSDatabase.LogisticsInfo _LogisticsInfo = null;


        //判斷id是碎片,道具或是頭盔(頭盔自行判斷是否還能取得碎片)
        _ItemInfo = CSDatabase.instance.GetItemInfoById(id);
        // An id found as a plain item adds nothing more. A fragment adds the id of the equipment
        // it corresponds to, looked up as inventory and then as logistics. An inventory or
        // logistics id adds the fragment it combines from.
        if (_ItemInfo == null)
        {
            _FragmentInfo = CSDatabase.instance.GetFragmentInfoById(id);
            if (_FragmentInfo != null)
            {
                _InventoryInfo = CSDatabase.instance.GetInventoryInfoById(_FragmentInfo.m_correspondingEquipment);
                if (_InventoryInfo != null)
                {
                    _ArrCheckId.Add(_InventoryInfo.m_id);//道具
                }
                else
                {
                    _LogisticsInfo = CSDatabase.instance.GetLogisticsInfoById(_FragmentInfo.m_correspondingEquipment);
                    if (_LogisticsInfo != null)
                    {
                        _ArrCheckId.Add(_LogisticsInfo.m_id);//後勤員
                    }
                }
            }
            else
            {

                _InventoryInfo = CSDatabase.instance.GetInventoryInfoById(id);
                if (_InventoryInfo != null)
                {
                    //有道具訊息，可合成碎片，且碎片可能又能在各章節獲得
                    _FragmentInfo = CSDatabase.instance.GetFragmentInfoById(_InventoryInfo.m_CombineFrom);//碎片
                    if (_FragmentInfo != null)
                    {
                        _ArrCheckId.Add(_FragmentInfo.m_id);//碎片
                    }
                }
                else
                {
                    _LogisticsInfo = CSDatabase.instance.GetLogisticsInfoById(id);
                    if (_LogisticsInfo != null)
                    {
                        //有Logistics訊息，可合成碎片，且碎片可能又能在各章節獲得
                        _FragmentInfo = CSDatabase.instance.GetFragmentInfoById(_LogisticsInfo.m_CombineFrom);//碎片
                        if (_FragmentInfo != null)
                        {
                            _ArrCheckId.Add(_FragmentInfo.m_id);//碎片
                        }
                    }
                }
            }
        }

        // At most one row comes from the draw and store checks below, taken in the order written;
        // the choice and cosplay loops neither read nor set this flag.
        bool _IsAddone = false;

        // These checks only look at the from-where fields of the infos found above, not at the ids
        // in _ArrCheckId.
        if (!_IsAddone && CheckWhere("gdraw", _ItemInfo, _InventoryInfo, _FragmentInfo, _LogisticsInfo))
        {
            AddItem(CSInterfaceLottery.LotteryType.Normal, 1);
            _IsAddone = true;
        }

        if (!_IsAddone && CheckWhere("g10draw", _ItemInfo, _InventoryInfo, _FragmentInfo, _LogisticsInfo))
        {
            AddItem(CSInterfaceLottery.LotteryType.Normal, 10);
            _IsAddone = true;
        }

        if (!_IsAddone && CheckWhere("vdraw", _ItemInfo, _InventoryInfo, _FragmentInfo, _LogisticsInfo))
        {
            AddItem(CSInterfaceLottery.LotteryType.Virtual, 1);
            _IsAddone = true;
        }

        if (!_IsAddone && CheckWhere("v10draw", _ItemInfo, _InventoryInfo, _FragmentInfo, _LogisticsInfo))
        {
            AddItem(CSInterfaceLottery.LotteryType.Virtual, 10);
            _IsAddone = true;
        }

        // 選角來源
        foreach (string RewardOneValue in CSDataCenter.s_instance.m_LotteryItemArrayChoice.RewardOne)
        {
            foreach (string _CheckId in _ArrCheckId)
            {
                if (RewardOneValue == _CheckId)
                {
                    AddItem(CSInterfaceLottery.LotteryType.Choice,0);
                }
            }
        }

        // 再戰來源
        foreach (string RewardOneValue in CSDataCenter.s_instance.m_LotteryItemArrayCosplay.RewardOne)
        {
            // Same matching as the choice source, against the cosplay lottery's rewards.
            foreach (string _CheckId in _ArrCheckId)
            {
                if (RewardOneValue == _CheckId)
                {
                    AddItem(CSInterfaceLottery.LotteryType.Cosplay,0);
                }
            }
        }

        // A store row is added only when no draw source matched above.
        if (!_IsAddone && CheckWhere("shop", _ItemInfo, _InventoryInfo, _FragmentInfo, _LogisticsInfo))
        {
            AddItem(StoreType.Normal);
            _IsAddone = true;
        }

        if (!_IsAddone && CheckWhere("pvp", _ItemInfo, _InventoryInfo, _FragmentInfo, _LogisticsInfo))
        {
            AddItem(StoreType.PVP);
            _IsAddone = true;
        }

        if (!_IsAddone && CheckWhere("eshop", _ItemInfo, _InventoryInfo, _FragmentInfo, _LogisticsInfo))
        {
            AddItem(StoreType.Elite);
            _IsAddone = true;
        }
    }

    /// <summary>
    /// 判斷要取得方式是否存在
    /// </summary>
    /// <param name="Value"></param>
    /// <param name="iteminfo"></param>
    /// <param name="inventoryInfo"></param>
    /// <param name="fragmentinfo"></param>
    /// <returns></returns>
    private bool CheckWhere(string Value, CSDatabase.ItemInfo iteminfo, CSDatabase.InventoryInfo inventoryInfo, CSDatabase.FragmentInfo fragmentinfo, CSDatabase.LogisticsInfo logisticsInfo)
    {
        // Returns true at the first info that is not null and has m_fromWhere equal to Value,
        // since string == compares content. When every info is null or none matches, it returns
        // false.
        if (iteminfo != null && iteminfo.m_fromWhere == Value)
        {
            return true;
        }
        if (inventoryInfo != null && inventoryInfo.m_fromWhere == Value)
        {
            return true;
        }
        if (fragmentinfo != null && fragmentinfo.m_fromWhere == Value)
        {
            return true;
        }
        if (logisticsInfo != null && logisticsInfo.m_fromWhere == Value)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 新增項目(抽選)
    /// </summary>
    private void AddItem(CSInterfaceLottery.LotteryType Type, int Times)
    {
        // Lottery rows follow the same pool, parent, scale and stacking steps as chapter rows.
        // Times is 1 or 10 from the draw checks and 0 from the choice and cosplay sources.
        GameObject _Clone = m_ItemPool.GetFreeItem();

        _Clone.transform.parent = m_fromWhereDataParent;

        // 項目大小歸一
        _Clone.transform.localScale = Vector3.one;

        // 項目位置設定
        _Clone.transform.localPosition = m_FromWhereStart + m_FromWhereDelta * m_ListFromWhereItems.Count;

        CSUIStoreHouseFromWhereItem _uiFromWhereItem = _Clone.GetComponent<CSUIStoreHouseFromWhereItem>();

        _uiFromWhereItem.SetData(Type, Times);

        m_ListFromWhereItems.Add(_uiFromWhereItem);
    }

    /// <summary>
    /// 新增項目(商店)
    /// </summary>
    private void AddItem(StoreType Type)
    {
        GameObject _Clone = m_ItemPool.GetFreeItem();

        _Clone.transform.parent = m_fromWhereDataParent;

        // 項目大小歸一
        _Clone.transform.localScale = Vector3.one;

        // 項目位置設定
        _Clone.transform.localPosition = m_FromWhereStart + m_FromWhereDelta * m_ListFromWhereItems.Count;

        CSUIStoreHouseFromWhereItem _uiFromWhereItem = _Clone.GetComponent<CSUIStoreHouseFromWhereItem>();

        // Store rows carry only the store type; their position uses the same row count as the
        // other rows.
        _uiFromWhereItem.SetData(Type);

        m_ListFromWhereItems.Add(_uiFromWhereItem);
    }
}
