/*
 * Caches, per account-skill table key, whether the skill is unlocked, by comparing its "lv" column
 * with the summed main-hero level. Refresh rebuilds the cache from the whole table.
 * IsEnableAccountSkill fills the cache once when it is empty and answers false for unknown keys.
 */
using System.Collections.Generic;

public class csAccountSkillManager
{
    static Dictionary<string, bool> mIsEnableUseContainer = new Dictionary<string, bool>();

    public static void Refresh()
    {
        int lTotalAccLevel = csHeroInfoManager.GetTotalMainHeroLev();


        Dictionary<string, Dictionary<string, string>> lAccountSkillAllTable = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_AccountSkill);
        foreach (string lDataKey in lAccountSkillAllTable.Keys)
        {
            Dictionary<string, string> lStringValue = lAccountSkillAllTable[lDataKey];

            if (int.Parse(lStringValue["lv"]) <= lTotalAccLevel)
                mIsEnableUseContainer[lDataKey] = true;
            else
                mIsEnableUseContainer[lDataKey] = false;
        }
    }

    public static bool IsEnableAccountSkill(string _skillKey)
    {
        // Only an empty cache triggers a refresh, so later level gains show up only after an
        // explicit Refresh call.
        if (mIsEnableUseContainer.Count == 0)
            Refresh();

        return ((mIsEnableUseContainer.ContainsKey(_skillKey)) ? mIsEnableUseContainer[_skillKey] : false);
    }
}
