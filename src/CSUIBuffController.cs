/*
 * Keeps active buffs packed at the front of a fixed row of slots. m_Items are the visible slots,
 * and m_DataIndex maps each handle returned by Use to the slot currently showing it, with -1
 * meaning free. Handles stay stable while Reset shifts icons left. init must run first because it
 * allocates the map.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
[Serializable]
public class CSUIBuffController
{


    public CSUIBuff[] m_Items;
    public int[] m_DataIndex;

    public void init()
    {
        this.m_DataIndex = new int[this.m_Items.Length];
        for (int i = 0; i < this.m_Items.Length; ++i)
        {
            this.m_DataIndex[i] = -1;
            this.m_Items[i].init(i);
        }
    }

    /// <summary>
    /// Takes the first free slot and the first free handle. When no slot is free it returns -1 and
    /// shows nothing.
    /// </summary>
    public int Use(string IconName, float UseTime = 1f)
    {
        int i = CheckItem();
        if (i >= 0)
        {
            m_Items[i].Use(IconName, UseTime);
            int m = CheckData();
            if (m >= 0) m_DataIndex[m] = i;
            return m;
        }
        else
        {
            return i;
        }
    }

    private int CheckItem()
    {
        for (int i = 0; i < m_Items.Length; i++)
        {
            if (!m_Items[i].m_IsUse) return i;
        }
        return -1;
    }

    private int CheckData()
    {
        for (int i = 0; i < m_DataIndex.Length; i++)
        {
            if (m_DataIndex[i] < 0) return i;
        }
        return -1;
    }

    /// <summary>
    /// Does nothing when the handle is already free.
    /// </summary>
    public void End(int DataIndex)
    {

        int ItemsIndex = m_DataIndex[DataIndex];
        if (m_DataIndex[DataIndex] != -1)
        {
            m_DataIndex[DataIndex] = -1;
            Reset(ItemsIndex);
            
        }
    }

    /// <summary>
    /// After ending a slot, each later in-use slot is copied one place left and its handle
    /// repointed. Example: slots 0, 1 and 2 in use, ending 0 moves 1 to 0, then 2 to 1, leaving 2
    /// empty.
    /// </summary>
    private void Reset(int index)
    {
        m_Items[index].End();

        for (int i = index; i < m_Items.Length; i++)
        {
            if (i + 1 < m_Items.Length && m_Items[i + 1].m_IsUse)
            {
                
                m_Items[i].Use(m_Items[i + 1].m_UseIcon, m_Items[i + 1].m_UseTimer);
                int j = ItemsIndexFindDataIndex(i + 1);
                m_DataIndex[j] = i;
                m_Items[i + 1].End();
            }
        }
    }

    /// <summary>
    /// Goes through the handle map, so it reaches the right slot even after Reset has shifted
    /// icons.
    /// </summary>
    public void SetUseTime(int DataIndex, float UseTime)
    {
        int ItemsIndex = m_DataIndex[DataIndex];
        m_Items[ItemsIndex].SetUseTime(UseTime);
    }

    int ItemsIndexFindDataIndex(int ItemsIndex)
    {
        for (int i = 0; i < m_DataIndex.Length; i++)
        {
            if (m_DataIndex[i] == ItemsIndex) return i;
        }

        return -1;
    }
}
