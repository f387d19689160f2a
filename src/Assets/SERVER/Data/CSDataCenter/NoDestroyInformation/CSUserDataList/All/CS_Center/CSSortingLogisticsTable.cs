/*
 * Orders a logistics table for display. Entries not flagged m_dontOpen go into Origin. The
 * equipped entry for the given type, owned star-up candidates, unowned star-up candidates,
 * remaining owned and remaining unowned entries are then moved to Change in that order. There is
 * no rarity or star grouping here, and the last two passes between them take every entry still
 * left in Origin.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSSortingLogisticsTable
{
    private List<CSDatabase.LogisticsInfo> Change;
    private List<CSDatabase.LogisticsInfo> Origin;
    /// <summary>
    /// Set by GetSorting and read by the equipped step to choose the slot.
    /// </summary>
    private CSDatabase.LogisticsType m_logisticsType;

    public List<CSDatabase.LogisticsInfo> GetSorting
    (
        CSDatabase.LogisticsTable logisticsTable,
        CSDatabase.LogisticsType Type
    )
    {
        m_logisticsType = Type;

        Change = new List<CSDatabase.LogisticsInfo>();
        Origin = new List<CSDatabase.LogisticsInfo>();

        foreach(KeyValuePair<string, CSDatabase.LogisticsInfo> m_Data in logisticsTable)
        {
            if(!m_Data.Value.m_dontOpen)
            {
                Origin.Add(m_Data.Value);
            }
        }

        SortingEquipTable_EquipIn();

        SortingEquipTable_StarUp_Own();
        SortingEquipTable_StarUp_Disown();

        SortingEquipTable_Other_Own();
        SortingEquipTable_Other_Disown();

        return Change;
    }

    /// <summary>
    /// The Logistics slot index is the type value minus one, so a type with value n reads slot n-1.
    /// An empty or null slot means nothing is equipped.
    /// </summary>
    private void SortingEquipTable_EquipIn()
    {
        //該類型有無配戴物流
        if(!string.IsNullOrEmpty(CSDataCenter.m_PKRoleInfo.Logistics[(int)m_logisticsType-1]))
        {
            CSDatabase.LogisticsInfo m_Data = CSDatabase.instance.GetLogisticsInfoById(CSDataCenter.m_PKRoleInfo.Logistics[(int)m_logisticsType-1]);

            OriginToChange(m_Data);
        }
    }

    private void SortingEquipTable_StarUp_Own()
    {
        // Iterates backwards because OriginToChange removes from Origin inside the loop, and
        // indices below i stay valid. Within each pass, entries therefore land in reverse Origin
        // order.
        for(int i = (Origin.Count - 1); i >= 0; i--)
        {
            if(Origin[i].m_currentOwn && CSDatabase.instance.CheckStarUp(Origin[i]))
            {
                OriginToChange(Origin[i]);
            }
        }
    }

    private void SortingEquipTable_StarUp_Disown()
    {
        for(int i = (Origin.Count - 1); i >= 0; i--)
        {
            if(!Origin[i].m_currentOwn && CSDatabase.instance.CheckStarUp(Origin[i]))
            {
                OriginToChange(Origin[i]);
            }
        }
    }

    private void SortingEquipTable_Other_Own()
    {
        for(int i = (Origin.Count - 1); i >= 0; i--)
        {
            if(Origin[i].m_currentOwn)
            {
                OriginToChange(Origin[i]);
            }
        }
    }

    private void SortingEquipTable_Other_Disown()
    {
        for(int i = (Origin.Count - 1); i >= 0; i--)
        {
            if(!Origin[i].m_currentOwn)
            {
                OriginToChange(Origin[i]);
            }
        }
    }

    private void OriginToChange(CSDatabase.LogisticsInfo _inventoryInfo)
    {
        Origin.Remove(_inventoryInfo);
        Change.Add(_inventoryInfo);
    }
}
