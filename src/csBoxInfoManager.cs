/*
 * Builds box reward dictionaries holding ITEM_TYPE and a GRADE rolled by GetItemForRand. Each box
 * has its own weighted grade list.
 */
using UnityEngine;
using System.Collections.Generic;
public class csBoxInfoManager {

    public static Dictionary<string, string> OpenItemBox_Inventory_Normal()
    {
        Dictionary<string, string> lReward = new Dictionary<string, string>();
        lReward["ITEM_TYPE"] = "Accesary";


        int lRandom = Random.Range(0, 100);
        lReward["GRADE"] = GetItemForRand(new string[] { "NORMAL", "RARE" }, new float[] { 92f, 8f });

        return lReward;
    }

    public static Dictionary<string, string> OpenItemBox_Inventory_Premium()
    {
        Dictionary<string, string> lReward = new Dictionary<string, string>();
        lReward["ITEM_TYPE"] = "Accesary";

        // Weights are relative, not percentages: they sum to 105 here, so LEGEND comes up about 1
        // roll in 105.
        lReward["GRADE"] = GetItemForRand(new string[] { "NORMAL", "RARE", "EPIC", "LEGEND" }, new float[] { 85f, 15f, 4f, 1f });

        return lReward;
    }

    public static Dictionary<string, string> OpenNormalBattleBox()
    {
        Dictionary<string, string> lReward = new Dictionary<string, string>();
        lReward["ITEM_TYPE"] = "Accesary";

        int lItemRand = Random.Range(0, 15);

        // Weights 10, 4 and 1 total 15, so NORMAL comes up about two rolls in three.
        lReward["GRADE"] = GetItemForRand(new string[] { "NORMAL", "RARE", "EPIC" }, new float[] { 10f, 4f, 1f });

        return lReward;
    }

    public static Dictionary<string, string> OpenBossTopBox()
    {
        return null;
    }

    public static Dictionary<string,string> OpenShopBox(string _fixedGrade = "")
    {
        string lGrade = string.Empty;

        if(_fixedGrade == string.Empty)
        {
            lGrade = GetItemForRand(new string[] { "NORMAL", "RARE", "EPIC", "LEGEND" }, new float[] { 75f, 20f, 4f, 1f });
        }
        else
        {
            lGrade = string.Empty;
        }

        return null;
    }

    /// <summary>
    /// Picks an entry with probability proportional to its weight. It draws a value between 0 and
    /// the total, then returns the first item whose running sum exceeds the draw. With weights 92
    /// and 8, a draw of 95.3 passes 92 and returns RARE. _itemString must have at least as many
    /// entries as _percentContainer.
    /// </summary>
    static string GetItemForRand(string[] _itemString, float[] _percentContainer)
    {
        float lTotalRate = 0;

        for (int i = 0; i < _percentContainer.Length; i++)
        {
            lTotalRate += _percentContainer[i];
        }


        float lCheckRate = Random.Range(0, lTotalRate);


        lTotalRate = 0;

        for (int i = 0; i < _percentContainer.Length; i++)
        {
            lTotalRate += _percentContainer[i];

            if (lTotalRate > lCheckRate)
            {
                return _itemString[i];
            }
        }

        // Reached when the draw equals the total, since Unity's float Random.Range can return its
        // maximum; the last item is returned.
        return _itemString[_itemString.Length - 1];
    }
}
