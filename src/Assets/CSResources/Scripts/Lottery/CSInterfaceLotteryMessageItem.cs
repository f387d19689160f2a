/*
 * Shows the result of a lottery draw. ShowItemPanel clones an exploding plane, textures it for the
 * lottery type and looks up the cost of drawing again. It then registers each reward with
 * CSDatabase and shows the result: one reward goes on a rare or normal single panel by its rarity,
 * while several are ordered S, then A, then the rest, revealed one rare at a time by the AniTest
 * coroutine, and finally shown as a grid. When the last effect ends, PlayEnd enables the action
 * buttons and picks the currency icon, and FixedUpdate keeps the "again" buttons in their free or
 * paid form. ClickAgain reuses the type, times, cost and item that ShowItemPanel stored, so a draw
 * must have been shown before it is called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CSInterfaceLotteryMessageItem : MonoBehaviour
{
    public UIPanel m_Panel;
    
    [SerializeField]
    private CSInterfaceLottery m_InterfaceLottery;

    [SerializeField]
    private UISprite m_GachaIcon;
    [SerializeField]
    private CSPlayEffect m_Effect;

    [SerializeField]
    private GameObject m_ItemPanel;
    /// <summary>
    /// Not serialized: SetSingleItem creates it from m_ItemPrefab on first use and passes it back
    /// to CloneAndSetObject on later draws.
    /// </summary>
    private CSItemObject m_Item;
    [SerializeField]
    private GameObject m_ItemAttach;
    [SerializeField]
    private GameObject[] m_ItemButton;
    [SerializeField]
    private float m_ItemLastEffectTime;
    [SerializeField]
    private GameObject [] m_ItemButtonAgainContent;
    [SerializeField]
    private UISprite m_ItemButtonAgainIcon;
    [SerializeField]
    private UILabel m_ItemButtonAgainCoin;

    [SerializeField]
    private GameObject m_MultiItemPanel;
    [SerializeField]
    private GameObject[] m_MultiItemAttach;
    [SerializeField]
    private GameObject[] m_MultiItemButton;
    [SerializeField]
    private float m_MultiItemLastEffectTime;
    [SerializeField]
    private GameObject[] m_MultiItemButtonAgainContent;
    [SerializeField]
    private UISprite m_MultiItemButtonAgainIcon;
    [SerializeField]
    private UILabel m_MultiItemButtonAgainCoin;

    [SerializeField]
    private GameObject m_RareItemPanel;
    private CSItemObject m_RareItem;
    [SerializeField]
    private GameObject m_RareItemAttach;
    [SerializeField]
    private GameObject[] m_RareItemButton;
    [SerializeField]
    private float m_RareItemLastEffectTime;
    [SerializeField]
    private GameObject[] m_RareItemButtonAgainContent;
    [SerializeField]
    private UISprite m_RareItemButtonAgainIcon;
    [SerializeField]
    private UILabel m_RareItemButtonAgainCoin;

    [SerializeField]
    private GameObject m_RareMultiItemPanel;
    private CSItemObject m_RareMultiItem;
    [SerializeField]
    private GameObject m_RareMultiItemAttach;
    [SerializeField]
    private float m_RareMultiItemLastEffectTime;

    /// <summary>
    /// Indexed by reward position in the multi-reward path, alongside m_MultiItemAttach, so these
    /// ten slots bound how many rewards one draw can lay out.
    /// </summary>
    private CSItemObject[] m_MultiItem = new CSItemObject[10];

    [SerializeField]
    private GameObject m_ItemPrefab;

    /// <summary>
    /// Indexed by lottery type as ShowItemPanel uses it: 0 Normal, 1 Virtual, 2 Choice, 3 Cosplay.
    /// </summary>
    [SerializeField]
    private Texture [] m_GachaTexture;

    [SerializeField]
    private GameObject m_ExplodPlane;
    [SerializeField]
    private CSExploderObjects m_ExplodObject;

    /// <summary>
    /// Duration handed to the final m_Effect.Play that calls PlayEnd; set to m_ItemLastEffectTime
    /// for one reward or m_MultiItemLastEffectTime for several.
    /// </summary>
    private float m_LastEffectTime;

    private CSInterfaceLottery.LotteryType m_Type;
    private CSInterfaceLottery.LotteryTimes m_Times;
    /// <summary>
    /// Only assigned when ShowItemPanel has a case for the type and times pair (Choice and Cosplay
    /// have no Ten case), otherwise it keeps the value from the previous draw.
    /// </summary>
    private CSDatabase.CSCostData m_CostData;
    private CSInterfaceLotteryItem m_InterfaceLotteryItem;
    /// <summary>
    /// The result screen starts hidden until ShowItemPanel is called with a draw.
    /// </summary>
    private void Start()
    {
        gameObject.SetActive(false);
    }
    private void OnDestroy()
    {
        // Skipped while the application is quitting, when the shared CSMessageItem instance may
        // already be destroyed.
        if (!CSGameApplication.isQuitting)
            CSMessageItem.s_instance.OnMessageHide();
    }
    /// <summary>
    /// Does nothing until ShowItemPanel has stored a lottery item. Element 0 of each "again"
    /// content array is the free variant and element 1 the paid variant that carries the cost
    /// label.
    /// </summary>
    void FixedUpdate()
    {
        if (m_InterfaceLotteryItem != null)
        {
            if (m_InterfaceLotteryItem.m_State == LotteryState.Free)
            {
                m_ItemButtonAgainContent[0].SetActive(true);
                m_ItemButtonAgainContent[1].SetActive(false);

                m_MultiItemButtonAgainContent[0].SetActive(true);
                m_MultiItemButtonAgainContent[1].SetActive(false);

                m_RareItemButtonAgainContent[0].SetActive(true);
                m_RareItemButtonAgainContent[1].SetActive(false);
            }
            else
            {
                m_ItemButtonAgainContent[0].SetActive(false);
                m_ItemButtonAgainContent[1].SetActive(true);

                m_MultiItemButtonAgainContent[0].SetActive(false);
                m_MultiItemButtonAgainContent[1].SetActive(true);

                m_RareItemButtonAgainContent[0].SetActive(false);
                m_RareItemButtonAgainContent[1].SetActive(true);

                // Labels are only rewritten when a cost is known; when it is null PlayEnd has
                // blanked them and they stay blank.
                if (m_CostData != null)
                {
                    m_ItemButtonAgainCoin.text = m_CostData.m_Cost.ToString();
                    m_RareItemButtonAgainCoin.text = m_CostData.m_Cost.ToString();
                    m_MultiItemButtonAgainCoin.text = m_CostData.m_Cost.ToString();
                }
            }
        }
    }
    /// <summary>
    /// Data holds CSDatabase.RewardInfo entries; an empty list returns before anything is shown or
    /// any field changes.
    /// </summary>
    public void ShowItemPanel(CSInterfaceLottery.LotteryType Type, CSInterfaceLottery.LotteryTimes Times, System.Collections.ArrayList Data,CSInterfaceLotteryItem InterfaceLotteryItem)
	{
        if (Data.Count == 0)
        {
            return;
        }
        
        CSUIsManager.s_SetChildList(this.gameObject, true);

        // A fresh clone of the template plane is exploded on each draw, leaving the template
        // itself untouched for later draws.
        GameObject Obj = Instantiate(m_ExplodPlane) as GameObject;
        // Assigning transform.parent keeps the world position, so the template's local position,
        // scale and rotation are copied afterwards to line the clone up exactly.
        Obj.transform.parent = m_ExplodPlane.transform.parent;
        Obj.transform.localPosition = m_ExplodPlane.transform.localPosition;
        Obj.transform.localScale = m_ExplodPlane.transform.localScale;
        Obj.transform.localRotation = m_ExplodPlane.transform.localRotation;
        
        // The exploder must be pointed at the clone before Boooooom is called below.
        m_ExplodObject.m_GO = Obj;

        switch (Type)
        {
            case CSInterfaceLottery.LotteryType.Normal:
                Obj.GetComponent<Renderer>().material.mainTexture = m_GachaTexture[0];

                // Within a cost type, index 0 is the single draw and 1 the ten-draw; Cosplay
                // shares the Lottery_Choice table at index 1.
                switch (Times)
                {
                    case CSInterfaceLottery.LotteryTimes.One:
                        m_CostData = CSDatabase.instance.GetCostDataByIndex(CSDatabase.CostType.Lottery_Normal, 0, true);
                        break;
                    case CSInterfaceLottery.LotteryTimes.Ten:
                        m_CostData = CSDatabase.instance.GetCostDataByIndex(CSDatabase.CostType.Lottery_Normal, 1, true);
                        break;
                }
                break;
            case CSInterfaceLottery.LotteryType.Choice:
                Obj.GetComponent<Renderer>().material.mainTexture = m_GachaTexture[2];

                switch (Times)
                {
                    case CSInterfaceLottery.LotteryTimes.One:
                        m_CostData = CSDatabase.instance.GetCostDataByIndex(CSDatabase.CostType.Lottery_Choice, 0, true);
                        break;
                }
                break;
            case CSInterfaceLottery.LotteryType.Cosplay:
                Obj.GetComponent<Renderer>().material.mainTexture = m_GachaTexture[3];

                switch (Times)
                {
                    case CSInterfaceLottery.LotteryTimes.One:
                        m_CostData = CSDatabase.instance.GetCostDataByIndex(CSDatabase.CostType.Lottery_Choice, 1, true);
                        break;
                }
                break;
            case CSInterfaceLottery.LotteryType.Virtual:
                Obj.GetComponent<Renderer>().material.mainTexture = m_GachaTexture[1];

                switch (Times)
                {
                    case CSInterfaceLottery.LotteryTimes.One:
                        m_CostData = CSDatabase.instance.GetCostDataByIndex(CSDatabase.CostType.Lottery_Virtual, 0, true);
                        break;
                    case CSInterfaceLottery.LotteryTimes.Ten:
                        m_CostData = CSDatabase.instance.GetCostDataByIndex(CSDatabase.CostType.Lottery_Virtual, 1, true);
                        break;
                }
                break;
        }

        Obj.SetActive(true);
        m_ExplodObject.Boooooom();

        // Kept for PlayEnd, which picks buttons and icons by type, and for ClickAgain, which
        // repeats the draw.
        m_Type = Type;
        m_Times = Times;
        m_InterfaceLotteryItem = InterfaceLotteryItem;

        this.m_Panel.gameObject.SetActive(true);

        m_LastEffectTime = 0f;

        // One reward: the multi panels are hidden and the reward goes on either the rare or the
        // plain single panel.
        if ( Data.Count == 1 )
        {
            m_MultiItemPanel.SetActive(false);
            m_RareMultiItemPanel.SetActive(false);
            CSDatabase.RewardInfo Reward = Data[0] as CSDatabase.RewardInfo;
            // The reward is registered with the database before its inventory info is looked up.
            CSDatabase.instance.SetItemData(Reward.m_ID, Reward.m_Amount);
            CSDatabase.InventoryInfo Info = CSDatabase.instance.GetInventoryInfoById(Reward.m_ID);
            if (Info != null)
			{
                // S and A rarities use the rare panel with its rare effect; other rarities and IDs
                // with no inventory info fall through to the plain panel.
                if (Info.m_Rare == "S" || Info.m_Rare == "A")
                {
                    m_ItemPanel.SetActive(false);
                    m_RareItem = SetSingleItem(Reward, m_RareItem, m_RareItemAttach);
                    m_RareItem.transform.localScale = new Vector3(1.2f, 1.2f, 1);
                    m_RareItem.m_ShowRareEffect.SetActive(true);
                }
                else
                {
                    m_RareItemPanel.SetActive(false);
                    m_Item = SetSingleItem(Reward, m_Item, m_ItemAttach);
                    m_Item.transform.localScale = new Vector3(1.2f, 1.2f, 1);
                }
            }
            else
            {
                m_RareItemPanel.SetActive(false);
                m_Item = SetSingleItem(Reward, m_Item, m_ItemAttach);
                m_Item.transform.localScale = new Vector3(1.2f, 1.2f, 1);
            }
            // m_Effect calls PlayEnd when this duration ends, which enables the buttons.
            m_LastEffectTime = m_ItemLastEffectTime;
            m_Effect.Play(PlayEnd, false, m_LastEffectTime, false);
        }
        else
        {
            // All panels start hidden here; AniTest turns the rare panels on during the reveals
            // and m_MultiItemPanel on at the end.
            m_ItemPanel.SetActive(false);
            m_RareItemPanel.SetActive(false);
            m_MultiItemPanel.SetActive(false);
            // Every reward is registered before any rarity lookup below.
            for (int i = 0; i < Data.Count; i++)
            {
                CSDatabase.RewardInfo Reward = Data[i] as CSDatabase.RewardInfo;
                CSDatabase.instance.SetItemData(Reward.m_ID, Reward.m_Amount);
            }
            // Three passes build the display order S, then A, then everything else, including IDs
            // without info. _SNum counts both S and A. Example rarities [R,S,A,R,S] give the order
            // [S(1),S(4),A(2),R(0),R(3)] with _SNum = 3.
            ArrayList _tempArray = new ArrayList();
            int _SNum = 0;
            for (int i = 0; i < Data.Count; i++)
            {
                CSDatabase.RewardInfo _reward = Data[i] as CSDatabase.RewardInfo;
                CSDatabase.InventoryInfo _info = CSDatabase.instance.GetInventoryInfoById(_reward.m_ID);
                if (_info != null && _info.m_Rare == "S")
                {
                    _tempArray.Add(_reward);
                    _SNum++;
                }
            }
            for (int i = 0; i < Data.Count; i++)
            {
                CSDatabase.RewardInfo _reward = Data[i] as CSDatabase.RewardInfo;
                CSDatabase.InventoryInfo _info = CSDatabase.instance.GetInventoryInfoById(_reward.m_ID);
                if (_info != null && _info.m_Rare == "A")
                {
                    _tempArray.Add(_reward);
                    _SNum++;
                }
            }
            for (int i = 0; i < Data.Count; i++)
            {
                CSDatabase.RewardInfo _reward = Data[i] as CSDatabase.RewardInfo;
                CSDatabase.InventoryInfo _info = CSDatabase.instance.GetInventoryInfoById(_reward.m_ID);
                if (_info != null)
                {
                    if (_info.m_Rare != "S" && _info.m_Rare != "A")
                    {
                        _tempArray.Add(_reward);
                    }
                }
                else
                {
                    _tempArray.Add(_reward);
                }
            }
            //最後 S*? A*? R*?
            for (int i = 0; i < Data.Count; i++)
            {
                // Slot i is filled from the sorted list, not from Data, so the grid shows rares
                // first, and only the first _SNum slots keep the rare effect on.
                m_MultiItem[i] = CSItemObject.CloneAndSetObject(m_MultiItem[i], m_ItemPrefab, m_MultiItemAttach[i], false);
                CSDatabase.RewardInfo _reward = _tempArray[i] as CSDatabase.RewardInfo;
                CSItemObject _item = m_MultiItem[i];
                _item.ShowNewJigsawNumber(_reward, true, CSMessageItem.s_instance.OverItem);
                if (i < _SNum)
                {
                    _item.m_ShowRareEffect.SetActive(true);
                }
                else
                {
                    _item.m_ShowRareEffect.SetActive(false);
                }
            }

            m_LastEffectTime = m_MultiItemLastEffectTime;
            // With _SNum 0 the coroutine's loop is skipped and the grid and buttons appear at
            // once.
            StartCoroutine(AniTest(_tempArray, _SNum));
        }

        CSUIsManager.s_PanelEffect(this.m_Panel, true,null,false);
	}
    /// <summary>
    /// CloneAndSetObject receives the current object, which may be null, and returns the one to
    /// use, so callers must store the return value back into their field.
    /// </summary>
    private CSItemObject SetSingleItem(CSDatabase.RewardInfo _info, CSItemObject _CSItem ,GameObject _AttachItem)
    {
        _CSItem = CSItemObject.CloneAndSetObject(_CSItem, m_ItemPrefab, _AttachItem, false);
        _CSItem.ShowNewJigsawNumber(_info, true, CSMessageItem.s_instance.OverItem);
        return _CSItem;
    }
    /// <summary>
    /// Reveals the first _LoopTimes rewards of the sorted list. The first uses the single rare
    /// panel with m_Effect, and later ones use the rare multi panel with its CSPlayEffectGacha.
    /// Each reveal waits its effect time plus 0.5 s, slides the panel 800 units left over 0.5 s,
    /// and then waits another 0.5 s for the slide. Example: two rares with item time 2 and multi
    /// time 1.5 take 2.5+0.5+2.0+0.5 = 5.5 s before the grid shows.
    /// </summary>
    private IEnumerator AniTest(ArrayList _ItemList,int _LoopTimes)
    {
        m_RareMultiItemPanel.SetActive(true);
        CSPlayEffectGacha _effect = m_RareMultiItemPanel.GetComponent<CSPlayEffectGacha>();
        for (int i = 0; i < _LoopTimes; i++)
        {
            CSDatabase.RewardInfo _reward = _ItemList[i] as CSDatabase.RewardInfo;
            if (i == 0)
            {
                m_RareItemPanel.SetActive(true);
                m_RareMultiItemPanel.SetActive(false);
                m_RareItem = SetSingleItem(_reward, m_RareItem, m_RareItemAttach);
                m_RareItem.transform.localScale = new Vector3(1.2f, 1.2f, 1);
                m_RareItem.m_ShowRareEffect.SetActive(true);
                m_RareItemPanel.transform.localPosition = new Vector3(0, 0, 0);
                m_Effect.Play(null, false, m_ItemLastEffectTime, false);
                yield return new WaitForSeconds(m_ItemLastEffectTime + 0.5f);
                TweenPosition.Begin(m_RareItemPanel, 0.5f, new Vector3(-800, 0, 0));
            }
            else
            { 
                m_RareItemPanel.SetActive(false);
                m_RareMultiItemPanel.SetActive(true);
                m_RareMultiItem = SetSingleItem(_reward, m_RareMultiItem, m_RareMultiItemAttach);
                m_RareMultiItem.transform.localScale = new Vector3(1.2f, 1.2f, 1);
                m_RareMultiItem.m_ShowRareEffect.SetActive(true);
                m_RareMultiItemPanel.transform.localPosition = new Vector3(0, 0, 0);
                _effect.Play(null, false, m_RareMultiItemLastEffectTime, false);
                yield return new WaitForSeconds(m_RareMultiItemLastEffectTime + 0.5f);
                TweenPosition.Begin(m_RareMultiItemPanel, 0.5f, new Vector3(-800, 0, 0));
            }
            yield return new WaitForSeconds(0.5f);
        }
        // The slides leave both panels at x = -800, so they are re-centred here for the next draw.
        m_RareItemPanel.transform.localPosition = new Vector3(0, 0, 0);
        m_RareMultiItemPanel.transform.localPosition = new Vector3(0, 0, 0);
        m_RareItemPanel.SetActive(false);
        m_RareMultiItemPanel.SetActive(false);
        m_MultiItemPanel.SetActive(true);
        // Plays with m_MultiItemLastEffectTime, which ShowItemPanel stored in m_LastEffectTime,
        // and calls PlayEnd when done.
        m_Effect.Play(PlayEnd, false, m_LastEffectTime, false);
    }
    /// <summary>
    /// Runs when the last result effect ends. Once the accumulated Choice or Cosplay draw count
    /// reaches 6, the single and rare panels show only button 2 instead of buttons 0 and 1; the
    /// multi panel always shows all of its buttons.
    /// </summary>
    private void PlayEnd()
    {
        if ((m_Type == CSInterfaceLottery.LotteryType.Choice && CSDataCenter.s_instance.m_LotteryAccTimes_Choice >= 6) ||
           (m_Type == CSInterfaceLottery.LotteryType.Cosplay && CSDataCenter.s_instance.m_LotteryAccTimes_Cosplay >= 6))
        {
            m_ItemButton[0].SetActive(false);
            m_ItemButton[1].SetActive(false);
            m_ItemButton[2].SetActive(true);

            m_RareItemButton[0].SetActive(false);
            m_RareItemButton[1].SetActive(false);
            m_RareItemButton[2].SetActive(true);
        }
        else
        {
            m_ItemButton[0].SetActive(true);
            m_ItemButton[1].SetActive(true);
            m_ItemButton[2].SetActive(false);

            m_RareItemButton[0].SetActive(true);
            m_RareItemButton[1].SetActive(true);
            m_RareItemButton[2].SetActive(false);
        }
        foreach(GameObject obj in m_MultiItemButton)
        {
            obj.SetActive(true);
        }
        // Normal draws show the coin icon and the other three types the cash icon.
        switch (m_Type)
        { 
            case CSInterfaceLottery.LotteryType.Normal:
                m_ItemButtonAgainIcon.spriteName = "UI_Icon_Coin";
                m_RareItemButtonAgainIcon.spriteName = "UI_Icon_Coin";
                m_MultiItemButtonAgainIcon.spriteName = "UI_Icon_Coin";
                break;
            case CSInterfaceLottery.LotteryType.Choice:
            case CSInterfaceLottery.LotteryType.Cosplay:
            case CSInterfaceLottery.LotteryType.Virtual:
                m_ItemButtonAgainIcon.spriteName = "UI_Icon_Cash";
                m_RareItemButtonAgainIcon.spriteName = "UI_Icon_Cash";
                m_MultiItemButtonAgainIcon.spriteName = "UI_Icon_Cash";
                break;
        }

        // With no cost the labels are blanked, and FixedUpdate leaves them blank because it only
        // writes them when a cost exists.
        if (m_CostData == null)
        {
            m_ItemButtonAgainCoin.text = string.Empty;
            m_RareItemButtonAgainCoin.text = string.Empty;
            m_MultiItemButtonAgainCoin.text = string.Empty;
        }

        CSTutorialManager.Instance.DoTutorial();
    }
    /// <summary>
    /// Turns all four sub-panels back on before hiding the whole panel, so each draw starts with
    /// them active and ShowItemPanel only has to switch off the ones it doesn't use.
    /// </summary>
    public void ClickCloseItemPanel()
    {
        m_ItemPanel.SetActive(true);
        m_RareItemPanel.SetActive(true);
        m_MultiItemPanel.SetActive(true);
        m_RareMultiItemPanel.SetActive(true);

        this.m_Panel.gameObject.SetActive(false);
        CloseButton();

        CSTutorialManager.Instance.Click(float.MaxValue);
        CSTutorialManager.Instance.DoTutorial();
    }
    /// <summary>
    /// Hides every action button so none stays visible until PlayEnd enables them after the next
    /// draw.
    /// </summary>
    public void CloseButton()
    {
        CSUIsManager.s_SetChildList(this.gameObject, false);
        foreach(GameObject obj in m_ItemButton)
        {
            obj.SetActive(false);
        }
        foreach (GameObject obj in m_RareItemButton)
        {
            obj.SetActive(false);
        }
        foreach (GameObject obj in m_MultiItemButton)
        {
            obj.SetActive(false);
        }
    }

    /// <summary>
    /// Closes first, then repeats the draw with the stored type, times, cost and item from the last
    /// ShowItemPanel.
    /// </summary>
    public void ClickAgain()
    {
        ClickCloseItemPanel();
        m_InterfaceLottery.Lottery(m_Type, m_Times, m_CostData, m_InterfaceLotteryItem);
    }
}
