/*
 * Tracks how far each collection table row has been levelled. Each row's level is kept as an item
 * count under the row key, and its cap is the number of dash-separated entries in "temp_lv".
 * SetCollectionLev raises a row by one level. SetCollectionValue then stores that level's reward
 * under "collection_" plus the row's reward type, where csDestinyManager.GetDestinyValue reads it.
 */
using UnityEngine;
using System.Collections.Generic;

public class csCollectionManager : MonoBehaviour
{
    /// <summary>
    /// 수집의 진척도를 텍스트로 반환
    /// </summary>
    public static string CollectionProgress()
    {
        int totalCount = 0;
        int curCount = 0;

        Dictionary<string, Dictionary<string, string>> tableDic = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Collection);
        foreach(string key in tableDic.Keys)
        {
            // A row's maximum level is the number of dash-separated parts, so "a-b-c" adds 3 to
            // the total.
            totalCount += tableDic[key]["temp_lv"].Split('-').Length;
            curCount += GetCollectionLev(key);
        }

        // Returning early skips the division, which also covers an empty table where totalCount
        // would be zero.
        if (curCount == 0)
            return "0";

        // The cast truncates the percentage, so 7 of 12 levels gives 58.33 and returns "58".
        string value = ((int)(((float)curCount / (float)totalCount) * 100f)).ToString();
        return value;
    }

    /// <summary>
    /// 업그레이드 가능한 수집이 있는지 판단
    /// </summary>
    public static bool CheckCollectionState()
    {
        Dictionary<string, Dictionary<string, string>> tableDic = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Collection);
        foreach (string key in tableDic.Keys)
        {
            // Reads item_key1 to item_key4 of every row, and the first "_SetState" equal to "NEW"
            // returns true at once.
            for(int i=1; i<=4; i++)
            {
                string itemKey = tableDic[key]["item_key" + i.ToString()];
                string value = csPlayerSecure.GetInstance().GetString(key + "_" + itemKey + "_SetState");

                if (value == "NEW")
                    return true;
            }
            
        }

        return false;
    }

    /// <summary>
    /// Item COUNT key에 대한 각 outlevel의 총계
    /// </summary>
    public static int GetCollectionLev(string _key)
    {
        return csCashItemInfoManager.GetInstance().GetItemCountInt(_key);
    }

    public static bool SetCollectionLev(string _key, string _itemKey)
    {
        string value = csPlayerSecure.GetInstance().GetString(_key + "_" + _itemKey + "_SetState");
        // A state of "Y" blocks the level-up, while any other stored value, including an empty
        // one, allows it.
        if (value != "Y")
        {
            string musicKey = _key;
            int curLev = csCashItemInfoManager.GetInstance().GetItemCountInt(musicKey);
            string[] maxLevs = csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Collection, musicKey, "temp_lv").Split('-');
            int maxLev = maxLevs.Length;
            // At the cap nothing changes and false is returned.
            if (curLev < maxLev)
            {
                csCashItemInfoManager.GetInstance().AddItemCount(musicKey, 1);
                curLev += 1;
                // The reward column follows the new level, so moving to level 2 reads
                // "reward_skill_value2".
                SetCollectionValue(musicKey, curLev.ToString());

                return true;
            }
        }
        return false;
    }

    public static void SetCollectionValue(string _key, string _lev)
    {
        string type = csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Collection, _key, "reward_skill_type");
        string value = csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Collection, _key, "reward_skill_value" + _lev);
        // The value is overwritten rather than added, so rows sharing a reward type replace each
        // other's stored value.
        csPlayerSecure.GetInstance().SetString("collection_" + type, value);
    }
}
