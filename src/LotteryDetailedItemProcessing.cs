/*
 * Loads one lottery entry from delimited text. The row whose first two fields match the given type
 * and event supplies an image id, display text, and the one-draw and ten-draw reward lists. The
 * image id is remembered in PlayerPrefs per network id and type. When the id changes, the cached
 * png for that player and type is deleted.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LotteryDetialItemArray
{
    public string ImageID;
    public string GachaTxt;
    public List<string> RewardOne;
    public List<string> RewardTen;
    public LotteryDetialItemArray()
    {
        RewardOne = new List<string>();
        RewardTen = new List<string>();
    }

    public void PraseLotteryEventData(string text,string _type,string _event)
    {
        Debug.LogWarning("轉蛋資料 type:" + _type + " event:" + _event);
        // The lists are cleared up front, so a call with no matching row leaves them empty while
        // ImageID and GachaTxt keep their previous values.
        if (RewardOne.Count > 0)
            RewardOne.Clear();
        if (RewardTen.Count > 0)
            RewardTen.Clear();
        CSDatabase.instance.ParseTextData(text, (fields) =>
        {
            if (fields[0].ToString() == _type && fields[1] == _event)
            {
                ImageID = fields[2].ToString().Replace("\\n", "\n");
                string playerIndex = string.Empty;
                string key = string.Empty;
                int currentPlayerID = CSDataManager.s_instance.GetCurrentNetworkId();
                playerIndex = currentPlayerID.ToString();
                key = playerIndex + "_GachaImageID" + _type;
                string tempImageId = PlayerPrefs.GetString(key);
                if (string.IsNullOrEmpty(tempImageId) == false)
                {
                    // For example, a stored id A and a new id B for player 7 and type 1 delete
                    // 7_1.png from the temporary cache.
                    if (tempImageId != ImageID)
                    {
                        string fullpath = System.IO.Path.Combine(Application.temporaryCachePath, playerIndex + "_" + _type + ".png");
                        System.IO.File.Delete(fullpath);
                    }
                }

                PlayerPrefs.SetString(key, ImageID);
                PlayerPrefs.Save();

                GachaTxt = fields[3].ToString().Replace("\\n", "\n");

                if (fields.Length > 4)
                {
                    // Rewards are split on commas without dropping empty entries, so "a,,b" adds
                    // three items, one of them empty.
                    string[] arr1 = fields[4].Split(new string[] { ",", }, StringSplitOptions.None);
                    foreach (string s in arr1)
                        RewardOne.Add(s);
                }
                else
                    Debug.LogWarning(fields[0] + " " + fields[1] + " 沒有一抽資料");

                if (fields.Length > 5)
                {
                    string[] arr2 = fields[5].Split(new string[] { ",", }, StringSplitOptions.None);
                    foreach (string s in arr2)
                        RewardTen.Add(s);
                }
                else
                    Debug.LogWarning(fields[0] + " " + fields[1] + " 沒有十連抽資料");
            }
        });
    }
}
