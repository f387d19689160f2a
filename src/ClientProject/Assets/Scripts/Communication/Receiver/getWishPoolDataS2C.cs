/*
 * Assembles wish pool data that the server sends across several packets and delivers it as one
 * list. The static m_WishPoolResult persists between Parse calls, so each packet updates or
 * appends WishPoolData entries matched by their "type" string. A step 0 packet carries "data"
 * items with text, start and end times and interval lists, while a step 1 packet carries one
 * type's "consume" costs. The list goes to onRespond only when a step 0 packet has size 0, after
 * which a new list replaces it. A missing "res", "step" or "size" key reports -1 and a nonzero
 * "res" is passed through, both with null data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


public class getWishPoolDataS2C : CSCommunication.Receiver
{
    public static event Action<int, List<CSRespondData.WishPoolData>> onRespond;
    /// <summary>
    /// Shared by every instance, including those built to replay pseudo packets, so entries survive
    /// from one packet to the next until delivery.
    /// </summary>
    public static List<CSRespondData.WishPoolData> m_WishPoolResult = new List<CSRespondData.WishPoolData>();
    public override void Parse(Hashtable param)
    {
        Hashtable parseParam = param as Hashtable;

        //* parse key check
        string key = "res";
        if (!parseParam.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            if (onRespond != null)
                onRespond(-1, null);
            return;
        }
        
        //* parse rs
        int result = int.Parse(parseParam[key].ToString());
        // A nonzero result returns before any step handling, so the accumulated list is kept and
        // not delivered.
        if (result != 0) //* 錯誤
        {
            if (onRespond != null)
                onRespond(result, null);
            return;
        }

        key = "step";
        if (!parseParam.ContainsKey(key))
        { //* 錯誤
            if (onRespond != null)
                onRespond(-1, null);
            return;
        }
        int step = int.Parse(parseParam[key].ToString());
        key = "size";
        if (!parseParam.ContainsKey(key))
        { //* 錯誤
            if (onRespond != null)
                onRespond(-1, null);
            return;
        }
        int size = int.Parse(parseParam[key].ToString());
        // Steps other than 0 and 1 change nothing and then fail the delivery check below.
        if (step == 0)
        {
            key = "data";
            if (parseParam.ContainsKey(key))
            {
                foreach (Hashtable item in (parseParam[key] as ArrayList))
                {
                    CSRespondData.WishPoolData respose = null;

                    key = "type";
                    if (item.ContainsKey(key))
                    {
                        // The whole list is scanned and the last entry with an equal type wins, so
                        // a type seen in an earlier packet is updated in place rather than added
                        // again.
                        foreach (CSRespondData.WishPoolData m in m_WishPoolResult)
                        {
                            if (m.type == item[key].ToString())
                            {
                                respose = m;
                            }
                        }

                        if (respose == null)
                        {
                            respose = new CSRespondData.WishPoolData();
                            respose.type = item[key].ToString();
                            m_WishPoolResult.Add(respose);
                        }

                    }

                    // Each field is copied only when its key is present, so a later packet leaves
                    // the earlier values of absent fields as they were.
                    key = "id";
                    if (item.ContainsKey(key))
                    {
                        respose.id = item[key].ToString();
                    }
                    key = "icon";
                    if (item.ContainsKey(key))
                    {
                        respose.icon = item[key].ToString();
                    }

                    key = "title";
                    if (item.ContainsKey(key))
                    {
                        respose.title = item[key].ToString();
                    }

                    key = "content";
                    if (item.ContainsKey(key))
                    {
                        respose.content = item[key].ToString();
                    }

                    key = "note";
                    if (item.ContainsKey(key))
                    {
                        respose.note = item[key].ToString();
                    }

                    key = "stime";
                    if (item.ContainsKey(key))
                    {
                        // The value is parsed as a long and converted through
                        // CSCommonFunctionScript.GetTimeOfMilliseconds; int would be too small for
                        // such counts.
                        long time = long.Parse(item[key].ToString());
                        respose.stime= CSCommonFunctionScript.GetTimeOfMilliseconds(time);
                    }

                    key = "etime";
                    if (item.ContainsKey(key))
                    {
                        long time = long.Parse(item[key].ToString());
                        respose.etime = CSCommonFunctionScript.GetTimeOfMilliseconds(time);
                    }

                    key = "interval";
                    if (item.ContainsKey(key))
                    {
                        // The interval table maps numeric string keys to string arrays. For
                        // example, key "2" with ["a","b"] is added as 2 with a two-item list.
                        foreach (DictionaryEntry inter in (Hashtable)item[key])
                        {
                            var temp = inter;
                            int keys = int.Parse(temp.Key.ToString());

                            List<string> lit = new List<string>();
                            foreach (string li in ((ArrayList)inter.Value))
                            {
                                lit.Add(li);
                            }

                            respose.interval.Add(keys, lit);
                        }

                    }
                }
            }
        }
        else if (step == 1)
        {
            // In step 1 the type sits at the top level of the packet rather than inside a data
            // array, and its entry is found or created the same way.
            CSRespondData.WishPoolData respose = null;
            key = "type";
            if (parseParam.ContainsKey(key))
            {
                foreach (CSRespondData.WishPoolData m in m_WishPoolResult)
                {
                    if (m.type == parseParam[key].ToString())
                    {
                        respose = m;
                    }
                }
                if (respose == null)
                {
                    respose = new CSRespondData.WishPoolData();
                    respose.type = parseParam[key].ToString();
                    m_WishPoolResult.Add(respose);
                }
            }

            key = "consume";
            if (parseParam.ContainsKey(key))
            {
                // Each consume element is a table of key to integer amount, and all pairs of all
                // elements are added to the entry's consume collection.
                foreach (var item in (parseParam[key] as ArrayList))
                {
                    foreach (DictionaryEntry data in (Hashtable)item)
                    {
                        string temp = data.Key.ToString();
                        int temp2 = int.Parse(data.Value.ToString());

                        respose.consume.Add(temp, temp2);
                    }
                }

            }
        }

        //* response
        if (step == 0 && size == 0)
        {
            // With no subscriber the list is neither delivered nor replaced, so its entries carry
            // into the next round.
            if (onRespond != null)
            {
                onRespond(result, m_WishPoolResult);

                // A new list is assigned instead of clearing the old one, so the list already
                // handed to subscribers is not altered by later packets.
                m_WishPoolResult = new List<CSRespondData.WishPoolData>();
            }

        }



    }
}
