/*
 * Drives a pick-one lottery panel whose behaviour depends on m_Type (Choice or Cosplay).
 * UpdateOnce shows the banner and the accumulated-draw pips. It also swaps the buy button for the
 * free button once the count reaches CSDataCenter.s_LotteryFreeChooseTimes. OpenItemInfo and
 * OpenItemFree spawn reward icons from CSDataCenter data, each wired to
 * CSInterfaceLotteryMessageChoice.s_instance.OverItem; that popup calls Select here, which sends
 * the chosen icon's index to the server. SelectOK is subscribed only while the panel is enabled;
 * it resets the count and shows the reward.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CSInterfaceLotteryChoice : CSInterfaceLotteryBase {

    [SerializeField]
    private CSInterfaceLottery.LotteryType m_Type;

    [SerializeField]
    private UISprite[] m_BuyTimes;
    [SerializeField]
    private UILabel m_ChooseNote;
    [SerializeField]
    private UILabel m_AccNote;

    [SerializeField]
    private GameObject m_CostObject;
    [SerializeField]
    private GameObject m_BuyButton;
    [SerializeField]
    private GameObject m_FreeButton;
    [SerializeField]
    private GameObject m_ItemPrefab;

    [SerializeField]
    private UIScrollView m_ItemScrollView_Free;
    [SerializeField]
    private UIScrollView m_ItemScrollView_1;
    [SerializeField]
    private UIScrollView m_ItemScrollView_2;
    [SerializeField]
    private GameObject m_ItemDetial_1;
    [SerializeField]
    private GameObject m_ItemDetial_2;
    [SerializeField]
    private UILabel m_Descript;
    [SerializeField]
    private UI2DSprite m_Banner;

    /// <summary>
    /// Spawned icon GameObjects; their count also sets each new icon's position.
    /// </summary>
    ArrayList m_ItemArray = new ArrayList();
    /// <summary>
    /// CSItemObject components in spawn order, matching each icon's m_Index.
    /// </summary>
    ArrayList m_ScriptItemArray = new ArrayList();

    /// <summary>
    /// Reward ids for the top list; if m_Type is neither Choice nor Cosplay, it keeps its previous
    /// contents.
    /// </summary>
    private List<string> _DataList = new List<string>();

    void OnEnable()
    {
        // Paired with the removal in OnDisable, so only an enabled panel handles the server's
        // answer.
        DesignateChoiceGachaRewardS2C.onRespond += SelectOK;
    }

    void OnDisable()
    {
        DesignateChoiceGachaRewardS2C.onRespond -= SelectOK;
        Clear();
    }

    void OnDestroy()
    {
        if (!CSGameApplication.isQuitting)
        {
            // Closes the shared item message when the panel is destroyed, except while the
            // application is quitting.
            CSMessageItem.s_instance.OverItem(null);
        }
    }

    private void Clear()
    {
        if (m_ItemArray != null)
        {
            // Each element is cast to GameObject; the update methods add only GameObjects to
            // m_ItemArray.
            foreach (GameObject _GameObject in m_ItemArray)
            {
                GameObject.Destroy(_GameObject);
            }
            m_ItemArray.Clear();
        }      
        m_ScriptItemArray.Clear();
    }

    void UpdateItem()
    {
        Clear();
        string _ItemDetial_Title = Localization.Get("GachaDetialTitle2");
        // Sets the label on the "Title1" child of the first detail view.
        m_ItemDetial_1.transform.Find("Title1").GetComponent<UILabel>().text = _ItemDetial_Title;

        if (m_Type == CSInterfaceLottery.LotteryType.Choice)
        {
            _DataList = CSDataCenter.s_instance.m_LotteryItemArrayChoice.RewardOne;

            m_Descript.text = CSDataCenter.s_instance.m_LotteryItemArrayChoice.GachaTxt;
        }
        else if (m_Type == CSInterfaceLottery.LotteryType.Cosplay)
        {
            _DataList = CSDataCenter.s_instance.m_LotteryItemArrayCosplay.RewardOne;

            m_Descript.text = CSDataCenter.s_instance.m_LotteryItemArrayCosplay.GachaTxt;
        }

        int _Index = 0;

        foreach(var _RewardInfo in _DataList)
        {
            GameObject ItemObject = (GameObject)Instantiate(m_ItemPrefab, Vector3.zero, Quaternion.identity);            
            ItemObject.transform.parent = m_ItemScrollView_1.transform;
            ItemObject.transform.localScale = Vector3.one * 0.8f;
            // The count runs on across both loops, so icons in the second view start after the
            // first list; with 3 RewardOne entries, the first lobby icon sits at x = 270.
            float i = m_ItemArray.Count;
            ItemObject.transform.localPosition = new Vector3(i * 90, 0, 0);

            m_ItemArray.Add(ItemObject);

            CSItemObject ItemIbject = ItemObject.gameObject.GetComponentInChildren<CSItemObject>();
            ItemIbject.m_ShowInit = true;
            ItemIbject.SetData(_RewardInfo, 1, CSInterfaceLotteryMessageChoice.s_instance.OverItem);
            m_ScriptItemArray.Add(ItemIbject);
            // Indexes run 0, 1, 2... across both lists in spawn order, and Select sends this value
            // to the server.
            ItemIbject.m_Index = _Index;
            _Index++;
        }
        foreach (CSRespondData.LobbyData _RewardInfo in CSDataCenter.s_instance.m_LotteryItemArray)
        {
            GameObject ItemObject = (GameObject)Instantiate(m_ItemPrefab, Vector3.zero, Quaternion.identity);
            ItemObject.transform.parent = m_ItemScrollView_2.transform;
            ItemObject.transform.localScale = Vector3.one * 0.8f;
            float i = m_ItemArray.Count;
            ItemObject.transform.localPosition = new Vector3(i * 90, 0, 0);

            m_ItemArray.Add(ItemObject);

            CSItemObject ItemIbject = ItemObject.gameObject.GetComponentInChildren<CSItemObject>();
            ItemIbject.m_ShowInit = true;
            ItemIbject.SetData(_RewardInfo.id, _RewardInfo.amount, CSInterfaceLotteryMessageChoice.s_instance.OverItem);
            m_ScriptItemArray.Add(ItemIbject);
            ItemIbject.m_Index = _Index;
            _Index++;
        }

        foreach (CSItemObject _ItemObject in m_ScriptItemArray)
        {
            // Hides each icon's effect frame once all icons are set up.
            _ItemObject.m_EffectFrame.gameObject.SetActive(false);
        }

        // The get button on the popup stays off in this view and is turned on in the free view.
        CSInterfaceLotteryMessageChoice.s_instance.OpenGetFree(false);
        m_ItemScrollView_1.ResetPosition();
        m_ItemScrollView_2.ResetPosition();
        _Index++;
    }

    void UpdateFreeItem()
    {
        Clear();

        if (m_Type == CSInterfaceLottery.LotteryType.Choice)
        {
            m_Descript.text = CSDataCenter.s_instance.m_LotteryItemArrayChoice.GachaTxt;
        }
        else if (m_Type == CSInterfaceLottery.LotteryType.Cosplay)
        {
            m_Descript.text = CSDataCenter.s_instance.m_LotteryItemArrayCosplay.GachaTxt;
        }

        int _Index = 0;

        foreach (CSRespondData.LobbyData _RewardInfo in CSDataCenter.s_instance.m_LotteryItemArray)
        {
            GameObject ItemObject = (GameObject)Instantiate(m_ItemPrefab, Vector3.zero, Quaternion.identity);
            ItemObject.transform.parent = m_ItemScrollView_Free.transform;
            ItemObject.transform.localScale = Vector3.one * 0.8f;

            // Lays icons out in rows of five, 90 units apart; the seventh icon (count 6) goes to x
            // = 90, y = -90.
            float _X = m_ItemArray.Count % 5;
            float _Y = Mathf.Floor(m_ItemArray.Count / 5);

            ItemObject.transform.localPosition = new Vector3(_X * 90, _Y * -90, 0);

            m_ItemArray.Add(ItemObject);

            CSItemObject ItemIbject = ItemObject.gameObject.GetComponentInChildren<CSItemObject>();
            ItemIbject.m_ShowInit = true;
            ItemIbject.SetData(_RewardInfo.id, _RewardInfo.amount, CSInterfaceLotteryMessageChoice.s_instance.OverItem);
            m_ScriptItemArray.Add(ItemIbject);
            ItemIbject.m_Index = _Index;
            _Index++;
        }

        foreach (CSItemObject _ItemObject in m_ScriptItemArray)
        {
            _ItemObject.m_EffectFrame.gameObject.SetActive(false);
        }

        CSInterfaceLotteryMessageChoice.s_instance.OpenGetFree(true);
        m_ItemScrollView_Free.ResetPosition();
        _Index++;
    }

    void UpdateTimes()
    {
        int _Times = 0;

        if (m_Type == CSInterfaceLottery.LotteryType.Choice)
        {
            _Times = CSDataCenter.s_instance.m_LotteryAccTimes_Choice;
        }
        else if (m_Type == CSInterfaceLottery.LotteryType.Cosplay)
        {
            _Times = CSDataCenter.s_instance.m_LotteryAccTimes_Cosplay;
        }

        // Lights one sprite per accumulated draw; for example, 3 draws with 5 sprites turns on the
        // first three, and counts above the array length light them all.
        for (int i = 0; i < m_BuyTimes.Length; i++)
        {
            if (i < _Times)
            {
                m_BuyTimes[i].gameObject.SetActive(true);
            }
            else
            {
                m_BuyTimes[i].gameObject.SetActive(false);
            }
        }

        string _Note = Localization.Get("Lottery_AccCount");
        // The count is tagged red inside a note that is tagged blue.
        _Note = _Note.Replace("##", "[FF0000]" + _Times.ToString() + "[-]");
        m_AccNote.text = "[005AC8]" + _Note + "[-]";
    }

    public override void UpdateOnce()
    {
        if (gameObject.activeSelf)
        {
            // Slot 2 of the cached gacha images is the banner, and it is downloaded only when not
            // yet cached.
            if (CSDataCenter.s_instance.m_GachaEventImage[2] != null)
            {
                m_Banner.sprite2D = CSDataCenter.s_instance.m_GachaEventImage[2];
            }
            else
            {
                StartCoroutine(DownloadImage(2));
            }
            
            UpdateTimes();

            // The free pick opens only when this panel's own type has reached the threshold.
            if ((CSDataCenter.s_instance.m_LotteryAccTimes_Choice >= CSDataCenter.s_LotteryFreeChooseTimes && m_Type == CSInterfaceLottery.LotteryType.Choice)
                || (CSDataCenter.s_instance.m_LotteryAccTimes_Cosplay >= CSDataCenter.s_LotteryFreeChooseTimes && m_Type == CSInterfaceLottery.LotteryType.Cosplay))
            {
                m_ChooseNote.gameObject.SetActive(true);
                m_FreeButton.SetActive(true);
                m_BuyButton.SetActive(false);
            }
            else
            {
                m_ChooseNote.gameObject.SetActive(false);
                m_FreeButton.SetActive(false);
                m_BuyButton.SetActive(true);
            }
        }
    }

    public override void UpdateBanner()
    {
        if (gameObject.activeSelf)
        {
            // Downloads whenever the panel is active, unlike UpdateOnce, which uses the cache when
            // present.
            StartCoroutine(DownloadImage(2));
        }
    }

    public IEnumerator DownloadImage(int _type)
    {
        // Waits for GetImages with _type + 1, then reads slot _type of the image array.
        yield return StartCoroutine(CSDataCenter.s_instance.GetImages(_type + 1));

        m_Banner.sprite2D = CSDataCenter.s_instance.m_GachaEventImage[_type];
    }

    public override void OpenItemFree()
    {
        m_ItemDetial_2.SetActive(true);
        CSUIsManager.s_SetChildList(m_ItemDetial_2, true);
        // The free-pick grid is built only from CSDataCenter.m_LotteryItemArray.
        UpdateFreeItem();
    }

    public override void OpenItemInfo()
    {
        m_ItemDetial_1.SetActive(true);
        CSUIsManager.s_SetChildList(m_ItemDetial_1, true);
        // Fills the first detail view with the type's RewardOne list followed by the lobby items.
        UpdateItem();
    }

    public override void CloseItemInfo()
    {
        m_ItemDetial_1.SetActive(false);
        m_ItemDetial_2.SetActive(false);
        CSUIsManager.s_SetChildList(m_ItemDetial_1, false);
        CSUIsManager.s_SetChildList(m_ItemDetial_2, false);
    }

    /// <summary>
    /// Reached from the popup's GetFree with the item it stored.
    /// </summary>
    public void Select(CSItemObject ItemIbject)
    {
        // The wait indicator stays up until SelectOK hides it.
        CSMessageWaitServer.s_instance.SetVisible(true);

        CSButtonAudioScript.ButtonSound(CSButtonAudioScript.Button_Type.CONFIRM);
        CSMessageItem.s_instance.OverItem(null);

        //===回傳資料===
        Hashtable _Test = null;
        // Without a connection, a local response with res "0" and the item's id and amount is
        // built and passed to Send; when connected, null is passed.
        if (!CSNetworkManager.s_NowNetwork.m_Connection)
        {
            Hashtable _Hashtable = new Hashtable();
            _Hashtable.Add("id", ItemIbject.m_Info.m_id);
            _Hashtable.Add("amount", ItemIbject.m_Info.Amount);

            _Test = new Hashtable();
            _Test.Add("res", "0");
            _Test.Add("reward", _Hashtable);
            
        }
        
        // The server receives the icon's position in the spawned lists, not its item id.
        DesignateChoiceGachaRewardC2S.Send(ItemIbject.m_Index, _Test);
    }

    private void SelectOK(int Error, CSRespondData.Reward ItemData)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);

        // Error 0 is success: the accumulated count of this type is reset, the reward panel opens,
        // and UpdateOnce switches back to the buy button.
        if (Error == 0)
        {
            if (m_Type == CSInterfaceLottery.LotteryType.Choice)
            {
                CSDataCenter.s_instance.m_LotteryAccTimes_Choice = 0;
            }
            else if (m_Type == CSInterfaceLottery.LotteryType.Cosplay)
            {
                CSDataCenter.s_instance.m_LotteryAccTimes_Cosplay = 0;
            }

            ArrayList _ItemDataList = new ArrayList();
            _ItemDataList.Add(CSDatabase.NewRewardInfo(ItemData.id, ItemData.amount, ItemData.original_id, ItemData.original_amount));
            CSMessageItemClick.s_instance.ShowItemPanel(_ItemDataList);
            UpdateOnce();
        }
        else
        {
            // Error codes map to localization keys; for example, 2 looks up
            // "DesignateChoiceGachaReward_2", which is shown for 3 seconds.
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("DesignateChoiceGachaReward_" + Error.ToString()), 3.0f);
        }
    }
}
