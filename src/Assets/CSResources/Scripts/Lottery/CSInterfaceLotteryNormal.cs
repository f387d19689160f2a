/*
 * Drives one lottery tab whose serialized m_Type is Normal or Virtual, and does nothing for other
 * types. UpdateOnce shows the banner sprite cached in CSDataCenter or downloads it, and
 * UpdateBanner always downloads. OpenItemInfo opens the detail panel and spawns one prefab per
 * reward ID into the scroll views. It tracks the spawned objects and their CSItemObject components
 * in two parallel lists, which Clear empties on disable and before each rebuild.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CSInterfaceLotteryNormal : CSInterfaceLotteryBase
{
    [SerializeField]
    private CSInterfaceLottery.LotteryType m_Type;

    /// <summary>
    /// Holds the spawned GameObjects; m_ScriptItemArray holds their CSItemObject components in the
    /// same order.
    /// </summary>
    private ArrayList m_ItemArray = new ArrayList();
    private ArrayList m_ScriptItemArray = new ArrayList();
    [SerializeField]
    private GameObject m_ItemPrefab;
    [SerializeField]
    private UIScrollView m_ItemScrollView_1;
    [SerializeField]
    private UIScrollView m_ItemScrollView_2;

    [SerializeField]
    private GameObject m_ItemDetial;

    [SerializeField]
    private UILabel m_Descript;

    [SerializeField]
    private UI2DSprite m_Banner;

    //--------------------------------
    //ExtractDetial
    //--------------------------------
    private void OnDisable()
    {
        // Disabling the tab destroys the spawned items, so the next OpenItemInfo rebuilds them
        // from current data.
        Clear();
    }
    private void OnDestroy()
    {
        if (!CSGameApplication.isQuitting)
            CSMessageItem.s_instance.OverItem(null);
    }
    /// <summary>
    /// The foreach casts each element to GameObject, so m_ItemArray must hold only GameObjects.
    /// </summary>
    private void Clear()
    {
        if (m_ItemArray != null)
        {
            foreach (GameObject v in m_ItemArray)
            {
                Destroy(v);
            }
            m_ItemArray.Clear();
        }
        m_ScriptItemArray.Clear();
    }
    private void UpdateItemNormal()
    {
        Clear();
        int _core = 0;
        foreach (string value in CSDataCenter.s_instance.m_LotteryItemArrayNormal.RewardOne)
        {
            GameObject _item = Instantiate(m_ItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            _item.transform.parent = m_ItemScrollView_1.transform;
            _item.transform.localScale = Vector3.one * 0.8f;
            // Five columns 90 units apart, rows going down 90 units; _posY holds the column and
            // _posX the row. Example: the 7th item (Count 6) gives 6 % 5 = 1 and 6 / 5 = 1, so it
            // lands at (90, -90).
            float _posY = m_ItemArray.Count % 5;
            float _posX = Mathf.Floor(m_ItemArray.Count / 5);
            _item.transform.localPosition = new Vector3(_posY * 90, _posX * -90, 0);
            m_ItemArray.Add(_item as GameObject);
            CSItemObject _object = _item.gameObject.GetComponentInChildren<CSItemObject>();
            _object.m_ShowInit = true;
            _object.SetData(value, 1, CSInterfaceLotteryMessageChoice.s_instance.OverItem);
            m_ScriptItemArray.Add(_object as CSItemObject);
            // _core numbers the items 0, 1, 2… in spawn order.
            _object.m_Index = _core;
            _core++;
        }

        m_Descript.text = CSDataCenter.s_instance.m_LotteryItemArrayNormal.GachaTxt;

        foreach (CSItemObject v in m_ScriptItemArray)
        {
            // Effect frames start hidden on every listed item.
            v.m_EffectFrame.gameObject.SetActive(false);
        }

        CSInterfaceLotteryMessageChoice.s_instance.OpenGetFree(false);

        m_ItemScrollView_1.ResetPosition();
    }
    private void UpdateItemVirtual()
    {
        Clear();
        // Find throws a NullReferenceException here if the detail panel has no child named Title1
        // with a UILabel.
        string _string = Localization.Get("GachaRareItemTen");
        m_ItemDetial.transform.Find("Title1").GetComponent<UILabel>().text = _string;
        int _core = 0;
        foreach (string value in CSDataCenter.s_instance.m_LotteryItemArrayVirtual.RewardOne)
        {
            GameObject _item = Instantiate(m_ItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            _item.transform.parent = m_ItemScrollView_1.transform;
            _item.transform.localScale = Vector3.one * 0.8f;
            // RewardOne items go in a single row in the first scroll view, 90 units apart.
            float _posX = m_ItemArray.Count;
            _item.transform.localPosition = new Vector3(_posX * 90, 0, 0);
            m_ItemArray.Add(_item as GameObject);
            CSItemObject _object = _item.gameObject.GetComponentInChildren<CSItemObject>();
            _object.m_ShowInit = true;
            _object.SetData(value, 1, CSInterfaceLotteryMessageChoice.s_instance.OverItem);
            m_ScriptItemArray.Add(_object as CSItemObject);
            _object.m_Index = _core;
            _core++;
        }
        foreach (string value in CSDataCenter.s_instance.m_LotteryItemArrayVirtual.RewardTen)
        {
            GameObject _item = Instantiate(m_ItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            _item.transform.parent = m_ItemScrollView_2.transform;
            _item.transform.localScale = Vector3.one * 0.8f;
            // RewardTen items continue the shared Count, so subtracting 6 starts this row at x = 0
            // only when RewardOne had six entries; with four it would start at -180. _core
            // likewise continues, keeping indices unique across both lists.
            float _posX = m_ItemArray.Count - 6;
            _item.transform.localPosition = new Vector3(_posX * 90, 0, 0);
            m_ItemArray.Add(_item as GameObject);
            CSItemObject _object = _item.gameObject.GetComponentInChildren<CSItemObject>();
            _object.m_ShowInit = true;
            _object.SetData(value, 1, CSInterfaceLotteryMessageChoice.s_instance.OverItem);
            m_ScriptItemArray.Add(_object as CSItemObject);
            _object.m_Index = _core;
            _core++;
        }
        m_Descript.text = CSDataCenter.s_instance.m_LotteryItemArrayVirtual.GachaTxt;
        foreach (CSItemObject v in m_ScriptItemArray)
        {
            v.m_EffectFrame.gameObject.SetActive(false);
        }
        CSInterfaceLotteryMessageChoice.s_instance.OpenGetFree(false);
        m_ItemScrollView_1.ResetPosition();
        m_ItemScrollView_2.ResetPosition();
    }
    //--------------------------------
    //ExtractDetial
    //--------------------------------


    public override void UpdateOnce()
    {
        // Inactive tabs skip the banner work.
        if (gameObject.activeSelf == false)
            return;

        if (m_Type == CSInterfaceLottery.LotteryType.Normal)
        {
            // Index 0 of the cached images is the Normal banner and 1 the Virtual one; a cached
            // sprite is used directly and returns without downloading.
            if (CSDataCenter.s_instance.m_GachaEventImage[0] != null)
            {
                m_Banner.sprite2D = CSDataCenter.s_instance.m_GachaEventImage[0];
                return;
            }
            StartCoroutine(DownloadImage(0));
        }
        else if (m_Type == CSInterfaceLottery.LotteryType.Virtual)
        {
            if (CSDataCenter.s_instance.m_GachaEventImage[1] != null)
            {
                m_Banner.sprite2D = CSDataCenter.s_instance.m_GachaEventImage[1];
                return;
            }
            StartCoroutine(DownloadImage(1));
        }
    }

    /// <summary>
    /// Unlike UpdateOnce, this ignores the cache and always fetches the banner again.
    /// </summary>
    public override void UpdateBanner()
    {
        if (gameObject.activeSelf == false)
            return;

        if (m_Type == CSInterfaceLottery.LotteryType.Normal)
        {
            StartCoroutine(DownloadImage(0));
        }
        else if (m_Type == CSInterfaceLottery.LotteryType.Virtual)
        {
            StartCoroutine(DownloadImage(1));
        }  
    }

    public IEnumerator DownloadImage(int _type)
    {
        // GetImages is passed the 1-based type while the image array is 0-based; the sprite is
        // read only after that coroutine finishes.
        yield return StartCoroutine(CSDataCenter.s_instance.GetImages(_type + 1));
        m_Banner.sprite2D = CSDataCenter.s_instance.m_GachaEventImage[_type];
    }

    public override void OpenItemInfo()
	{
		m_ItemDetial.SetActive( true );
		CSUIsManager.s_SetChildList(m_ItemDetial, true);

        if (m_Type == CSInterfaceLottery.LotteryType.Normal)
        {
            UpdateItemNormal();
        }
        else if (m_Type == CSInterfaceLottery.LotteryType.Virtual)
        {
            UpdateItemVirtual();
        }
	}
    public override void CloseItemInfo()
	{   
        m_ItemDetial.SetActive(false);
		CSUIsManager.s_SetChildList(m_ItemDetial, false);
	}
}
