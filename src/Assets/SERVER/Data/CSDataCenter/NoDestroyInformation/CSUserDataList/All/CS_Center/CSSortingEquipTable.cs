/*
 * Builds the display order for an inventory table. Entries not flagged m_dontOpen are copied into
 * Origin. A fixed sequence of steps then moves matching entries from Origin to the end of Change,
 * so earlier steps rank higher and an entry taken by one step is not seen by later ones. The order
 * is: the equipped item for the shown category, one tutorial target, owned then unowned star-up
 * candidates, quality-up, blueprint-combine, then the remaining owned and unowned entries. Most
 * steps order their picks by rarity, then by max star level, and entries no step takes are left
 * out of the result.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSSortingEquipTable : MonoBehaviour
{
    /// <summary>
    /// Result list, appended to in ranking order by OriginToChange and replaced on each GetSorting
    /// call.
    /// </summary>
    private List<CSDatabase.InventoryInfo> Change;
    /// <summary>
    /// Entries still waiting to be ranked. Every step reads it and removes what it ranks, so each
    /// step only sees what the earlier steps left.
    /// </summary>
    private List<CSDatabase.InventoryInfo> Origin;

    /// <summary>
    /// Both fields are replaced with new lists at the start, so a list returned by an earlier call
    /// is not changed by later calls.
    /// </summary>
    public List<CSDatabase.InventoryInfo> GetSorting
    (
        CSDatabase.InventoryTable inventoryTable

    )
    {
        Change = new List<CSDatabase.InventoryInfo>();
        Origin = new List<CSDatabase.InventoryInfo>();

        // Origin keeps the table's enumeration order. The tutorial scan and the order of ties
        // inside a rarity/star group depend on it.
        foreach(KeyValuePair<string, CSDatabase.InventoryInfo> m_Data in inventoryTable)
        {
            if(!m_Data.Value.m_dontOpen)
            {
                Origin.Add(m_Data.Value);
            }
        }

        // The order of these calls sets the ranking, since each call appends to Change after
        // everything the earlier calls added.
        SortingEquipTable_EquipIn();
        SortingEquipTable_Tutorial();

        SortingEquipTable_StarUp_Own();
        SortingEquipTable_StarUp_Disown();

        SortingEquipTable_QualityUp();
        SortingEquipTable_BlurprintEquip();

        SortingEquipTable_Other_Own();
        SortingEquipTable_Other_Disown();

        return Change;
    }

    /// <summary>
    /// Puts first the item equipped in the category currently shown by the inventory UI. EquipIn is
    /// indexed by that category's integer id, and an empty or null slot means nothing is equipped
    /// there.
    /// </summary>
    private void SortingEquipTable_EquipIn()
    {
        //目前顯示類型Id
        int index = CSUIInventory.instance.CategoryTypeToInt(CSUIInventory.instance.CurrentCategoryType);

        //該類型有無配戴面射
        if(!string.IsNullOrEmpty(CSDataCenter.m_PKRoleInfo.EquipIn[index]))
        {
            CSDatabase.InventoryInfo m_Data = CSDatabase.instance.GetInventoryInfoById
            (
                CSDataCenter.m_PKRoleInfo.EquipIn[index]
            );

            // The info is fetched from the database by id rather than taken from Origin, and
            // OriginToChange appends it even if Origin holds no matching entry.
            OriginToChange(m_Data);
        }
    }

    /// <summary>
    /// Does nothing outside the tutorial. In the blueprint, star-up, gloves and shoes tutorials it
    /// moves at most one entry, the last one in Origin that fits the current lesson, so it ranks
    /// right after the equipped item.
    /// </summary>
    private void SortingEquipTable_Tutorial()
    {
        //教學模式
        if( CSTutorialManager.Instance.IsInTutorial() == false )
        {
            return;
        }

        //藍圖配戴排序
        if( CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.KnowBlueprint )
        {
            // Scanning from the end means the last matching entry wins. The return after one move
            // also keeps the index valid once Origin shrinks.
            for( int i = Origin.Count - 1; i >= 0; i-- )
            {
                if(Check_BlurprintEquip(Origin[i]))
                {
                    OriginToChange(Origin[i]);
                    return;
                }
            }
        }
        else if( CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.EquipStarUp )
        {
            for( int i = Origin.Count - 1; i >= 0; i-- )
            {
                if(Origin[i].m_currentOwn && CSDatabase.instance.CheckStarUp(Origin[i]))
                {
                    OriginToChange(Origin[i]);
                    return;
                }
            }
        }
        else if( CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.EquipGloves )
        {
            for( int i = Origin.Count - 1; i >= 0; i-- )
            {
                if(Origin[i].m_currentOwn)
                {
                    OriginToChange(Origin[i]);
                    return;
                }
            }
        }
        else if( CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.EquipShoes )
        {
            for( int i = Origin.Count - 1; i >= 0; i-- )
            {
                if(Origin[i].m_currentOwn)
                {
                    OriginToChange(Origin[i]);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Owned entries that CheckStarUp accepts, ordered by rarity and then max star. Matches are
    /// gathered in a buffer first so Origin is not changed while the loop indexes it.
    /// </summary>
    private void SortingEquipTable_StarUp_Own()
    {
        List<CSDatabase.InventoryInfo> SortingBuffer = new List<CSDatabase.InventoryInfo>();

        for(int i = 0; i < Origin.Count; i++)
        {
            if(Origin[i].m_currentOwn && CSDatabase.instance.CheckStarUp(Origin[i]))
            {
                SortingBuffer.Add(Origin[i]);
            }
        }

        List<CSDatabase.InventoryInfo> SortingSuccess = SortingRareAndStar(SortingBuffer);

        for(int i = 0; i < SortingSuccess.Count; i++)
        {
            OriginToChange(SortingSuccess[i]);
        }
    }

    /// <summary>
    /// Same as the owned star-up pass, but for entries not currently owned.
    /// </summary>
    private void SortingEquipTable_StarUp_Disown()
    {
        List<CSDatabase.InventoryInfo> SortingBuffer = new List<CSDatabase.InventoryInfo>();

        for(int i = 0; i < Origin.Count; i++)
        {
            if(!Origin[i].m_currentOwn && CSDatabase.instance.CheckStarUp(Origin[i]))
            {
                SortingBuffer.Add(Origin[i]);
            }
        }

        List<CSDatabase.InventoryInfo> SortingSuccess = SortingRareAndStar(SortingBuffer);

        for(int i = 0; i < SortingSuccess.Count; i++)
        {
            OriginToChange(SortingSuccess[i]);
        }
    }

    /// <summary>
    /// Entries not currently owned that CheckQualityUp accepts, ordered the same way.
    /// </summary>
    private void SortingEquipTable_QualityUp()
    {
        List<CSDatabase.InventoryInfo> SortingBuffer = new List<CSDatabase.InventoryInfo>();

        for(int i = 0; i < Origin.Count; i++)
        {
            if(!Origin[i].m_currentOwn && CSDatabase.instance.CheckQualityUp(Origin[i]))
            {
                SortingBuffer.Add(Origin[i]);
            }
        }

        List<CSDatabase.InventoryInfo> SortingSuccess = SortingRareAndStar(SortingBuffer);

        for(int i = 0; i < SortingSuccess.Count; i++)
        {
            OriginToChange(SortingSuccess[i]);
        }
    }

    /// <summary>
    /// Entries that CheckCombineBlueprintEquip accepts, whether owned or not.
    /// </summary>
    private void SortingEquipTable_BlurprintEquip()
    {
        List<CSDatabase.InventoryInfo> SortingBuffer = new List<CSDatabase.InventoryInfo>();

        for(int i = 0; i < Origin.Count; i++)
        {
            if(CSDatabase.instance.CheckCombineBlueprintEquip(Origin[i]))
            {
                SortingBuffer.Add(Origin[i]);
            }
        }

        List<CSDatabase.InventoryInfo> SortingSuccess = SortingRareAndStar(SortingBuffer);

        for(int i = 0; i < SortingSuccess.Count; i++)
        {
            OriginToChange(SortingSuccess[i]);
        }
    }

    /// <summary>
    /// Every owned entry still left in Origin, ordered by rarity and max star.
    /// </summary>
    private void SortingEquipTable_Other_Own()
    {
        List<CSDatabase.InventoryInfo> SortingBuffer = new List<CSDatabase.InventoryInfo>();

        for(int i = 0; i < Origin.Count; i++)
        {
            if(Origin[i].m_currentOwn)
            {
                SortingBuffer.Add(Origin[i]);
            }
        }

        List<CSDatabase.InventoryInfo> SortingSuccess = SortingRareAndStar(SortingBuffer);

        for(int i = 0; i < SortingSuccess.Count; i++)
        {
            OriginToChange(SortingSuccess[i]);
        }
    }

    /// <summary>
    /// Last step. It takes unowned entries that either have no blueprint item or whose blueprint is
    /// owned, so an unowned entry whose blueprint is also unowned never reaches Change.
    /// </summary>
    private void SortingEquipTable_Other_Disown()
    {
        List<CSDatabase.InventoryInfo> SortingBuffer = new List<CSDatabase.InventoryInfo>();

        for(int i = 0; i < Origin.Count; i++)
        {
            if(!Origin[i].m_currentOwn)
            {
                //不是藍圖或是已有該藍圖，加入列表
                if( CSDatabase.instance.GetItemOfBlueprintByEquipId(Origin[i].m_id) == null ||    //非藍圖
                    CSDatabase.instance.CheckOwnBlueprintById(Origin[i].m_id, true) == true        //已有該藍圖
                )
                { 
                    SortingBuffer.Add(Origin[i]);
                }            
            }
        }

        // After rarity/star ordering, entries with a fragment Amount above zero go ahead of those
        // at zero, and each half keeps its rarity/star order. An Amount below zero matches neither
        // loop and is dropped. SortingStar only returns entries whose same fragment lookup was not
        // null.
        List<CSDatabase.InventoryInfo> SortingSuccess = SortingRareAndStar(SortingBuffer);

        // 有碎片者放上層，無碎片者放下層
        // 先把有碎片的傳上去
        List<CSDatabase.InventoryInfo> temp = new List<CSDatabase.InventoryInfo>();
        foreach( CSDatabase.InventoryInfo mterial in SortingSuccess )
        {
            CSDatabase.FragmentInfo fragmentInfo = CSDatabase.instance.GetFragmentInfoById( mterial.m_CombineFrom );
            if( fragmentInfo.Amount > 0 )
            {
                temp.Add( mterial );
            }    
        }
        foreach( CSDatabase.InventoryInfo mterial in SortingSuccess )
        {
            CSDatabase.FragmentInfo fragmentInfo = CSDatabase.instance.GetFragmentInfoById( mterial.m_CombineFrom );
            if( fragmentInfo.Amount == 0 )
            {
                temp.Add( mterial );
            }    
        }
        

        for(int i = 0; i < temp.Count; i++)
        {
            OriginToChange(temp[i]);
        }
    }

    /// <summary>
    /// True when the equipment has a blueprint item and CheckOwnBlueprintById reports that
    /// blueprint owned. Only the blueprint tutorial step uses it.
    /// </summary>
    private bool Check_BlurprintEquip(CSDatabase.InventoryInfo info)
    {
        if (CSDatabase.instance.GetItemOfBlueprintByEquipId(info.m_id) != null &&   // 前端
            CSDatabase.instance.CheckOwnBlueprintById(info.m_id,true) == true )     // 後台資料
        {
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Groups entries by their m_Rare string, then emits the groups in RareType order for values 0
    /// through 6, matching each group by the enum member's name. An m_Rare that is not one of those
    /// names is left out. Inside a rarity, SortingStar sets the order.
    /// </summary>
    private List<CSDatabase.InventoryInfo> SortingRareAndStar(List<CSDatabase.InventoryInfo> Data)
    {
        //依稀有度分類
        Dictionary<string, List<CSDatabase.InventoryInfo>> Rarity = new Dictionary<string, List<CSDatabase.InventoryInfo>>();
        //暫存
        List<CSDatabase.InventoryInfo> SortingSuccess = new List<CSDatabase.InventoryInfo>();

        for(int i = 0; i < Data.Count; i++)
        {
            if(Rarity.ContainsKey(Data[i].m_Rare))
            {
                Rarity[Data[i].m_Rare].Add(Data[i]);
            }
            else
            {
                List<CSDatabase.InventoryInfo> SortingData = new List<CSDatabase.InventoryInfo>();
                SortingData.Add(Data[i]);

                Rarity.Add(Data[i].m_Rare, SortingData);
            }    
        }

        //稀有度排序
        for(int i = 0; i <= 6; i++)
        {
            // ToString on the cast value gives the enum member name, and that name is the key
            // m_Rare is compared with.
            CSDatabase.RareType RareTypeString = (CSDatabase.RareType)i;

            string m_strRare = RareTypeString.ToString();

            if(Rarity.ContainsKey(m_strRare))
            {
                List<CSDatabase.InventoryInfo> RaritySorting = SortingStar(Rarity[m_strRare]);

                for(int j = 0; j < RaritySorting.Count; j++)
                {
                    SortingSuccess.Add(RaritySorting[j]);
                }
            }
        }

        return SortingSuccess;
    }

    /// <summary>
    /// Groups entries by the m_starMaxLv of the fragment they combine from and emits the groups
    /// from 5 down to 1, keeping input order inside a group. Entries with no fragment info, or with
    /// a max level outside 1..5, are not returned. Example: max levels [3, 5, 3] give the 5 first,
    /// then both 3s in their original order.
    /// </summary>
    private List<CSDatabase.InventoryInfo> SortingStar(List<CSDatabase.InventoryInfo> Data)
    {
        //依等級分類
        Dictionary<int, List<CSDatabase.InventoryInfo>> StarMaxLevel = new Dictionary<int, List<CSDatabase.InventoryInfo>>();
        //暫存
        List<CSDatabase.InventoryInfo> SortingSuccess = new List<CSDatabase.InventoryInfo>();

        for(int i = 0; i < Data.Count; i++)
        {
            CSDatabase.FragmentInfo m_FragmentInfo = CSDatabase.instance.GetFragmentInfoById(Data[i].m_CombineFrom);

            if(m_FragmentInfo != null)
            {
                if(StarMaxLevel.ContainsKey(m_FragmentInfo.m_starMaxLv))
                {
                    StarMaxLevel[m_FragmentInfo.m_starMaxLv].Add(Data[i]);
                }
                else
                {
                    List<CSDatabase.InventoryInfo> SortingData = new List<CSDatabase.InventoryInfo>();
                    SortingData.Add(Data[i]);

                    StarMaxLevel.Add(m_FragmentInfo.m_starMaxLv, SortingData);
                }    
            }
        }

        //升階等級排序
        for(int i = 5; i > 0; i--)
        {
            if(StarMaxLevel.ContainsKey(i))
            {
                for(int j = 0; j < StarMaxLevel[i].Count; j++)
                {
                    SortingSuccess.Add(StarMaxLevel[i][j]);
                }
            }
        }

        return SortingSuccess;
    }

    /// <summary>
    /// Moves an entry to the end of the result. List.Remove returns false rather than throwing when
    /// the entry is absent, and the entry is appended anyway.
    /// </summary>
    private void OriginToChange(CSDatabase.InventoryInfo _inventoryInfo)
    {
        Origin.Remove(_inventoryInfo);
        Change.Add(_inventoryInfo);
    }
}
