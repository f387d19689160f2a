/*
 * Parses the reply to refreshing the store into a RefreshStore with the new commodity rows, coin,
 * next_coin and refresh_times, and raises onRespond with the result code and that object. Only a
 * missing result key gives -1 and null; any other code gets the object. Each row is a list read by
 * position, and empty rows are skipped without losing their place in the numbering.
 */
using System;
using System.Collections;
using UnityEngine;
using static CSRespondData;

public class RefreshStoreS2C : CSCommunication.Receiver
{
    static public event Action<int, RefreshStore> onRespond;

    public override void Parse(Hashtable param)
    {
        string key = CSSharedData.RES;
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");

            if (onRespond != null)
                onRespond(-1, null);
            return;
        }
        int netResult = int.Parse(param[key].ToString());

        // The object is passed for any result code present, so a failure still hands listeners an
        // object with default fields.
        RefreshStore data = new RefreshStore();

        // same rows as GetStoreS2C: [buyFlag, itemID, amount, cost, coinType], the index is the row
        key = CSSharedData.NEW_COMMODITY_LIST;
        if (param.ContainsKey(key))
        {
            // index counts every row, empty ones included, so each item keeps its row's position
            // in the server list: for rows [a, [], b], item b gets index 2.
            int index = 0;
            foreach (ArrayList table in param[key] as ArrayList)
            {
                // The increment comes before the empty-row skip; moving it after the continue
                // would shift every later index down by one.
                index++;
                if (table.Count == 0)
                {
                    continue;
                }
                StoreItem item = new StoreItem();
                // Subtracting 1 undoes the early increment and yields a zero-based position.
                item.index = index - 1;
                // A non-empty row needs at least five entries; a shorter one throws
                // ArgumentOutOfRangeException and stops parsing with no event.
                item.buyFlag = int.Parse(table[0].ToString());
                item.itemID = table[1].ToString();
                item.itemAmount = int.Parse(table[2].ToString());
                item.itemCost = int.Parse(table[3].ToString());
                item.coinType = int.Parse(table[4].ToString());

                data.new_commodity_list.Add(item);
            }
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        key = CSSharedData.COIN;
        if (param.ContainsKey(key))
        {
            data.coin = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        key = CSSharedData.NEXT_COIN;
        if (param.ContainsKey(key))
        {
            data.next_coin = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        key = CSSharedData.REFRESH_TIMES;
        if (param.ContainsKey(key))
        {
            data.refresh_times = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        if (onRespond != null)
            onRespond(netResult, data);
    }
}
