/*
 * Manages destiny levels for table rows keyed "destiny_01" to "destiny_24". Each row's level runs
 * from 0 to 4 and is stored as an item count under the row key. A level-up needs every hero listed
 * in the row to exist, and their summed LEV must reach the hero_lv threshold for the current
 * level. Each level change stores the row's reward value under "destiny_" plus its reward type.
 * GetDestinyValue adds that stored value to the matching "collection_" value written by
 * csCollectionManager. ResetLev sets every level and destiny reward back to zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class csDestinyManager : MonoBehaviour
{
    /// <summary>
    /// 인연의 진척도를 텍스트로 반환
    /// </summary>
    public static string DestinyProgress()
    {
        int totalCount = 0;
        int curCount = 0;

        Dictionary<string, Dictionary<string, string>> tableDic = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Destiny);
        foreach (string key in tableDic.Keys)
        {
            // Every row counts as four levels whatever its data holds, matching the cap of 4 used
            // by the level-up methods.
            totalCount += 4;
            curCount += GetDestinyLev(key);
        }

        // Returning early skips the division, which also covers an empty table where totalCount
        // would be zero.
        if(curCount == 0)
            return "0";

        // Truncates the percentage, so 10 levels over 6 rows (24 in total) gives 41.66 and returns
        // "41".
        string value = ((int)(((float)curCount / (float)totalCount) * 100f)).ToString();
        return value;
    }

    public static string GetDestinyValue(string _type)
    {
        // Only the listed reward types are read, and an unknown type leaves both strings empty so
        // the method returns "0".
        string destinyStr = string.Empty;
        string collectionStr = string.Empty;
        int destinyInt = 0;
        int collectionInt = 0;
        if (_type == "sword_att_per")
        {
            destinyStr = csPlayerSecure.GetInstance().GetString("destiny_sword_att_per");
            collectionStr = csPlayerSecure.GetInstance().GetString("collection_sword_att_per");
        }
        else if (_type == "bow_att_per")
        {
            destinyStr = csPlayerSecure.GetInstance().GetString("destiny_bow_att_per");
            collectionStr = csPlayerSecure.GetInstance().GetString("collection_bow_att_per");
        }
        else if (_type == "staff_att_per")
        {
            destinyStr = csPlayerSecure.GetInstance().GetString("destiny_staff_att_per");
            collectionStr = csPlayerSecure.GetInstance().GetString("collection_staff_att_per");
        }
        else if (_type == "sword_att_up")
        {
            destinyStr = csPlayerSecure.GetInstance().GetString("destiny_sword_att_up");
            collectionStr = csPlayerSecure.GetInstance().GetString("collection_sword_att_up");
        }
        else if (_type == "bow_att_up")
        {
            destinyStr = csPlayerSecure.GetInstance().GetString("destiny_bow_att_up");
            collectionStr = csPlayerSecure.GetInstance().GetString("collection_bow_att_up");
        }
        else if (_type == "staff_att_up")
        {
            destinyStr = csPlayerSecure.GetInstance().GetString("destiny_staff_att_up");
            collectionStr = csPlayerSecure.GetInstance().GetString("collection_staff_att_up");
        }
        else if (_type == "ex_att_per")
        {
            destinyStr = csPlayerSecure.GetInstance().GetString("destiny_ex_att_per");
            collectionStr = csPlayerSecure.GetInstance().GetString("collection_ex_att_per");
        }
        else if (_type == "ex_att_up")
        {
            destinyStr = csPlayerSecure.GetInstance().GetString("destiny_ex_att_up");
            collectionStr = csPlayerSecure.GetInstance().GetString("collection_ex_att_up");
        }
        else if (_type == "sword_str_up")
        {
            destinyStr = csPlayerSecure.GetInstance().GetString("destiny_sword_str_up");
            collectionStr = csPlayerSecure.GetInstance().GetString("collection_sword_str_up");
        }
        else if (_type == "bow_dex_up")
        {
            destinyStr = csPlayerSecure.GetInstance().GetString("destiny_bow_dex_up");
            collectionStr = csPlayerSecure.GetInstance().GetString("collection_bow_dex_up");
        }
        else if (_type == "staff_int_up")
        {
            destinyStr = csPlayerSecure.GetInstance().GetString("destiny_staff_int_up");
            collectionStr = csPlayerSecure.GetInstance().GetString("collection_staff_int_up");
        }
        else if (_type == "party_att_per")
        {
            destinyStr = csPlayerSecure.GetInstance().GetString("destiny_party_att_per");
            collectionStr = csPlayerSecure.GetInstance().GetString("collection_party_att_per");
        }
        else if (_type == "party_att_up")
        {
            destinyStr = csPlayerSecure.GetInstance().GetString("destiny_party_att_up");
            collectionStr = csPlayerSecure.GetInstance().GetString("collection_party_att_up");
        }
        else if (_type == "party_def_per")
        {
            destinyStr = csPlayerSecure.GetInstance().GetString("destiny_party_def_per");
            collectionStr = csPlayerSecure.GetInstance().GetString("collection_party_def_per");
        }
        else if (_type == "gold_max_per")
        {
            destinyStr = csPlayerSecure.GetInstance().GetString("destiny_gold_max_per");
            collectionStr = csPlayerSecure.GetInstance().GetString("collection_gold_max_per");
        }
        else if (_type == "exp_bonus_up")
        {
            destinyStr = csPlayerSecure.GetInstance().GetString("destiny_exp_bonus_up");
            collectionStr = csPlayerSecure.GetInstance().GetString("collection_exp_bonus_up");
        }
        else if (_type == "lucifer_att_per")
        {
            destinyStr = csPlayerSecure.GetInstance().GetString("destiny_lucifer_att_per");
            collectionStr = csPlayerSecure.GetInstance().GetString("collection_lucifer_att_per");
        }
        else if (_type == "ria_att_per")
        {
            destinyStr = csPlayerSecure.GetInstance().GetString("destiny_ria_att_per");
            collectionStr = csPlayerSecure.GetInstance().GetString("collection_ria_att_per");
        }

        // An unset stored value counts as zero, and any set value must be integer text for
        // int.Parse. For example, destiny "5" plus collection "3" returns "8".
        if (destinyStr == string.Empty)
            destinyStr = "0";
        if (collectionStr == string.Empty)
            collectionStr = "0";

        destinyInt = int.Parse(destinyStr);
        collectionInt = int.Parse(collectionStr);

        destinyStr = (destinyInt + collectionInt).ToString();

        return destinyStr;
    }

    public static double GetDestinyValue_Double(string _type)
    {
        string str = GetDestinyValue(_type);
        // The string comes from an integer sum, so the double always holds a whole number.
        return double.Parse(str);
    }

    /// <summary>
    /// 필드에 인연 아이콘 표시
    /// </summary>
    public static bool CheckDestinyNewIcon()
    {
        bool bNew = false;
        // Builds the zero-padded keys "destiny_01" to "destiny_24" and returns true at the first
        // row that can level up.
        for (int i = 1; i <= 24; i++)
        {
            bNew = CheckDestinyState("destiny_" + i.ToString().PadLeft(2, '0'));
            if (bNew)
                return bNew;
        }

        return false;
    }

    /// <summary>
    /// 업그레이드 가능한 인연이 있는지 판단
    /// </summary>
    public static bool CheckDestinyState(string _key)
    {
        string key = _key;

        Dictionary<string, string> heroDic = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Destiny, key);

        List<string> keyList = new List<string>();
        int heroLevel = 0;
        bool bEnable = true;
        // Hero slots are read in order, and the first "NULL" ends the list so later slots are
        // ignored. A listed hero with no info clears bEnable.
        for (int i = 1; i <= 4; i++)
        {
            if (heroDic["hero_key" + i.ToString()] != "NULL")
            {
                Dictionary<string, string> heroData = csHeroInfoManager.GetHeroInfo(heroDic["hero_key" + i.ToString()]);
                if (heroData != null)
                {
                    keyList.Add(heroDic["hero_key" + i.ToString()]);
                    // The threshold is compared with the sum of all listed heroes' levels, so
                    // heroes at 10, 15 and 20 give 45.
                    heroLevel += int.Parse(heroData["LEV"]);
                }
                else
                {
                    bEnable = false;
                }
            }
            else
                break;
        }

        if (bEnable)
        {
            int itemLevel = csCashItemInfoManager.GetInstance().GetItemCountInt(key);
            if (itemLevel < 4)
            {
                // Thresholds are indexed by the current level. At level 1 with "30-60-90-120" the
                // target is 60, so hero_lv needs at least itemLevel+1 entries.
                string[] levels = heroDic["hero_lv"].Split('-');

                if (heroLevel >= int.Parse(levels[itemLevel]))
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Item COUNT key에 대한 각 outlevel의 총계
    /// </summary>
    public static int GetDestinyLev(string _key)
    {
        return csCashItemInfoManager.GetInstance().GetItemCountInt(_key);
    }

    /// <summary>
    /// Uses the same eligibility rules as CheckDestinyState, then raises the row by exactly one
    /// level and stores its reward.
    /// </summary>
    public static bool SetDestinyLev(string _key)
    {
        string key = _key;

        Dictionary<string, string> heroDic = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Destiny, key);

        List<string> keyList = new List<string>();
        int heroLevel = 0;
        bool bEnable = true;
        for (int i = 1; i <= 4; i++)
        {
            if (heroDic["hero_key" + i.ToString()] != "NULL")
            {
                Dictionary<string, string> heroData = csHeroInfoManager.GetHeroInfo(heroDic["hero_key" + i.ToString()]);
                if (heroData != null)
                {
                    keyList.Add(heroDic["hero_key" + i.ToString()]);
                    heroLevel += int.Parse(heroData["LEV"]);
                }
                else
                {
                    bEnable = false;
                }
            }
            else
                break;
        }

        if (bEnable)
        {
            int itemLevel = csCashItemInfoManager.GetInstance().GetItemCountInt(key);
            if (itemLevel < 4)
            {
                string[] levels = heroDic["hero_lv"].Split('-');

                // At level 0 with "30-60-90-120", a hero sum of 45 passes and the row moves to
                // level 1.
                if (heroLevel >= int.Parse(levels[itemLevel]))
                {
                    csCashItemInfoManager.GetInstance().AddItemCount(key, 1);
                    itemLevel += 1;
                    // The reward column number equals the new level, so level 1 reads
                    // "reward_skill_value1".
                    SetDestinyValue(key, itemLevel.ToString());

                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Raises a row by as many levels as the hero sum allows in one call.
    /// </summary>
    public static bool SetMaxDestinyLev(string _key)
    {
        string key = _key;

        Dictionary<string, string> heroDic = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Destiny, key);

        List<string> keyList = new List<string>();
        int heroLevel = 0;
        bool bEnable = true;
        for (int i = 1; i <= 4; i++)
        {
            if (heroDic["hero_key" + i.ToString()] != "NULL")
            {
                Dictionary<string, string> heroData = csHeroInfoManager.GetHeroInfo(heroDic["hero_key" + i.ToString()]);
                if (heroData != null)
                {
                    keyList.Add(heroDic["hero_key" + i.ToString()]);
                    heroLevel += int.Parse(heroData["LEV"]);
                }
                else
                {
                    bEnable = false;
                    // Here a hero with no info stops the scan at once, and the row cannot level
                    // up.
                    break;
                }
            }
            else
                break;
        }

        if (bEnable)
        {
            int itemLevel = csCashItemInfoManager.GetInstance().GetItemCountInt(key);
            if (itemLevel < 4)
            {
                bool bsuccess = false;
                string[] levels = heroDic["hero_lv"].Split('-');

                // Walks the threshold slots from the current level up to index 3, adding one level
                // for each threshold the sum meets. At level 1 with a sum of 95 and
                // "30-60-90-120", the thresholds 60 and 90 pass and 120 fails, so the row ends at
                // level 3.
                for (int i = itemLevel; i < 4; i++)
                {
                    if (heroLevel >= int.Parse(levels[i]))
                    {
                        csCashItemInfoManager.GetInstance().AddItemCount(key, 1);
                        itemLevel += 1;

                        bsuccess = true;
                    }                    
                }

                if (bsuccess)
                {
                    // The reward is written once, for the final level only, and intermediate
                    // levels store nothing.
                    SetDestinyValue(key, itemLevel.ToString());
                    return true;
                }
                    
            }
        }

        return false;
    }

    public static void SetDestinyValue(string _key, string _lev)
    {
        // The reward type comes from the row itself, so the storage key is shared by every row
        // with the same type.
        string type = csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Destiny, _key, "reward_skill_type");
        string value = csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Destiny, _key, "reward_skill_value" + _lev);
        csPlayerSecure.GetInstance().SetString("destiny_" + type, value);
    }

    public static void ResetLev()
    {
        // Each of the 24 rows goes back to level 0 and its "destiny_" reward to "0". Stored
        // "collection_" values are left unchanged.
        for (int i = 1; i <= 24; i++)
        {
            csCashItemInfoManager.GetInstance().SetItemCount("destiny_" + i.ToString().PadLeft(2, '0'), 0);

            string type = csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Destiny, "destiny_" + i.ToString().PadLeft(2, '0'), "reward_skill_type");
            csPlayerSecure.GetInstance().SetString("destiny_" + type, "0");
        }
    }
}
