using UnityEngine;

public class csBeginerrManager : MonoBehaviour {

    public static bool GetNewIcon()
    {
        bool changed = false;
        foreach (string key in csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Beginerr).Keys)
        {
            if (CheckBeginerrState(key) == "Y")
                changed = true;
        }

        return changed;
    }

    public static void AddBeginerrCount(string _key, int _count)
    {
        SetBeginerrCount(_key, GetBeginerrCount(_key) + _count);
    }

    /// <summary>
    /// Keeps the count where GetBeginerrCount reads it. The callers count only what completes a
    /// mission, so a mission not yet done becomes claimable ("Y") with its first count.
    /// </summary>
    public static void SetBeginerrCount(string _key, int _count)
    {
        csCashItemInfoManager.GetInstance().SetItemCount(_key, _count);
        if (_count > 0 && CheckBeginerrState(_key) == "N")
            csPlayerSecure.GetInstance().SetString(_key + "_State", "Y");
    }

    public static int GetBeginerrCount(string _key)
    {
        int add = csCashItemInfoManager.GetInstance().GetItemCountInt(_key);
        return add;
    }

    /// <summary>
    /// An unset state reads as "N".
    /// </summary>
    public static string CheckBeginerrState(string _key)
    {
        string value = csPlayerSecure.GetInstance().GetString(_key + "_State");
        if (value == string.Empty)
            value = "N";

        return value;
    }
}
