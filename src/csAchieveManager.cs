/*
 * Tracks achievement progress as an item count stored under the key plus "_Value", capped by the
 * table's success_value. AddAchieveValue adds to the count and clamps the sum to that cap. When
 * progress is already at the cap, it asks the new-icon controller, if one exists, to flag
 * achievements.
 */
using UnityEngine;

public class csAchieveManager : MonoBehaviour {

    public static void AddAchieveValue(string _key, int _count)
    {
        int lMaxValue = System.Int32.Parse(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Achievement_2, _key, "success_value"));
        // csTimerCheckedUtill adds 1 per elapsed second to this key, so a table value of 10
        // becomes a cap of 600.
        if (_key == "achievement_2_01")
            lMaxValue = lMaxValue * 60;

        int lCount = csCashItemInfoManager.GetInstance().GetItemCountInt(_key + "_Value");
        // The icon is flagged only on a call made after the cap was reached, not on the call that
        // reaches it.
        if (lCount < lMaxValue)
        {
            lCount += _count;
            if (lCount > lMaxValue)
                lCount = lMaxValue;

            csCashItemInfoManager.GetInstance().SetItemCount(_key + "_Value", lCount);
        }
        else
        {
            if(csNewIconController.GetNewIconController())
            {
                csNewIconController.GetNewIconController().AchieveNewIconState(true);
            }
        }
    }

    public static int GetAchieveMaxValue(string _key)
    {
        int lMaxValue = System.Int32.Parse(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Achievement_2, _key, "success_value"));

        return lMaxValue;
    }

    public static int GetAchieveValue(string _key)
    {
        return csCashItemInfoManager.GetInstance().GetItemCountInt(_key + "_Value");
    }

    public static void ResetAchieveValue(string _key)
    {
        csCashItemInfoManager.GetInstance().SetItemCount(_key + "_Value", 0);
    }
}
