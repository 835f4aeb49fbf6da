using UnityEngine;

public class csBeginerrManager : MonoBehaviour {

    public static bool GetNewIcon()
    {
        bool changed = false;

        return changed;
    }

    public static void AddBeginerrCount(string _key, int _count)
    {
        
    }

    public static void SetBeginerrCount(string _key, int _count)
    {
        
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
