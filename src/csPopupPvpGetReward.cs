/*
 * Grants the PvP daily or season reward to the local inventory, reports the claim to the server,
 * and shows the item-received popup. GetRewardPvp stores the reward number in mNo and dispatches
 * by type. DayReward reads the player's grade from a wanted count held as a cash item;
 * SeasonReward reads it from the controller's season point. Each maps grades 1 to 8 to fixed
 * amounts and builds two parallel lists: k holds item names and c holds counts as strings, which
 * the popup pairs by index. Items are added locally before the server request is sent, and the
 * popup opens without waiting for the reply.
 */
using UnityEngine;
using System.Collections.Generic;
using Valvivel.JSON;

public class csPopupPvpGetReward : MonoBehaviour
{
    /// <summary>
    /// Supplies mSeasonInfo, whose "POINT" entry decides the season grade.
    /// </summary>
    public csPopupPvpController mController;
    /// <summary>
    /// Reward number saved by GetRewardPvp and sent with the claim request.
    /// </summary>
    private string mNo = string.Empty;

    /// <summary>
    /// _type "day" runs DayReward and "season" runs SeasonReward; any other value only stores _no
    /// and grants nothing.
    /// </summary>
    public void GetRewardPvp(string _type, string _no)
    {
        // Set before dispatch because both reward methods read mNo when they send the claim.
        mNo = _no;
        if(_type == "day")
        {
            DayReward();
        }
        else if(_type == "season")
        {
            SeasonReward();
        }
    }

    private void DayReward()
    {
        // The grade comes from a wanted count kept as a cash item and converted by WantedToGrade;
        // only grades 1 to 8 have branches below.
        int mWanted = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_AGO_PVPWANTED);
        int userGrade = csPVPPlayerInfoManager.GetInstance().WantedToGrade(mWanted);
        // Defaults: a grade that matches no branch still adds 20 free gems and 1 point, while c
        // gets no counts.
        int gem = 0;
        int gemFree = 20;
        int item = 1;

        List<string> k = new List<string>();
        List<string> c = new List<string>();

        // k[0] starts as "Gem" and grades 1 to 3 rename it to "GemFree"; k[1] always names the
        // point count.
        k.Add("Gem");
        k.Add("PvpPoint");
        // Grades 1 to 3 pay free gems, and grades 4 to 8 pay regular gems with the free-gem
        // default zeroed. For example, grade 5 gives gem 50, gemFree 0 and item 30, and the popup
        // lists Gem 50 and PvpPoint 30.
        if (userGrade == 1)
        {
            k[0] = "GemFree";
            gemFree = 20;
            item = 1;
            c.Add("20");
            c.Add("1");
        }
        else if (userGrade == 2)
        {
            k[0] = "GemFree";
            gemFree = 50;
            item = 3;
            c.Add("50");
            c.Add("3");
        }
        else if (userGrade == 3)
        {
            k[0] = "GemFree";
            gemFree = 100;
            item = 5;
            c.Add("100");
            c.Add("5");
        }
        else if (userGrade == 4)
        {
            gemFree = 0;
            gem = 20;
            item = 15;
            c.Add("20");
            c.Add("15");
        }
        else if (userGrade == 5)
        {
            gemFree = 0;
            gem = 50;
            item = 30;
            c.Add("50");
            c.Add("30");
        }
        else if (userGrade == 6)
        {
            gemFree = 0;
            gem = 150;
            item = 50;
            c.Add("150");
            c.Add("50");
        }
        else if (userGrade == 7)
        {
            gemFree = 0;
            gem = 200;
            item = 80;
            c.Add("200");
            c.Add("80");
        }
        else if (userGrade == 8)
        {
            gemFree = 0;
            gem = 300;
            item = 100;
            c.Add("300");
            c.Add("100");
        }

        // All three adds run whatever the grade; for grades 1 to 8, one of gem and gemFree is
        // zero.
        csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, gem);
        csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEMFREE, gemFree);
        csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_PVPPOINT, item);

        // The claim is reported as "day" together with mNo; the callback takes no action on any
        // status, so the local grant above stands regardless of the reply.
        csSolrofenHttpManager.GetInstance().PvpSetRewardState( (JSONObject _result , csSolrofenHttpManager.ResponseStatus _state)=>
        {
            if (_state == csSolrofenHttpManager.ResponseStatus.ResponseStatus_Success)
            {

            }
        } , "day", mNo );

        // Opened right after the request is sent, not from its callback.
        csPopupController.GetPopupController().ShowItemReceviePopup(k, c, "Text1299", "Text1716");
      
    }

    private void SeasonReward()
    {
        // int.Parse throws if the season "POINT" value is not a whole number, and it does so
        // before anything is granted.
        int pvpGrade = csPVPPlayerInfoManager.GetInstance().WantedToGrade(int.Parse(mController.mSeasonInfo["POINT"]));
        

        // Hero keys won by the rolls come first in k, followed by PvpPoint, Honor and Key, with
        // matching counts in c.
        List<string> k = new List<string>();
        List<string> c = new List<string>();
        // Each grade sets a base key count, a number of hero rolls with a rarity, points and
        // honor. Grade 1 gives 5 keys, 2 RARE rolls, 10 points and 100 honor; grade 8 gives 100
        // keys, 3 EX rolls, 500 points and 3000 honor. Grades outside 1 to 8 grant nothing, yet
        // the claim and popup still follow.
        if(pvpGrade == 1)
        {
            int boxHero = 5;
            for(int i = 0; i < 2; i++)
            {
                string[] _ratio = { "0", "100", "0", "0", "0" };
                string heroKey = csHeroInfoManager.RandomHeroAdd("Party", "RARE", "RARE" , _ratio);
                // A key containing "NULL" means no hero was granted, and that roll is paid as
                // extra keys instead, 2 per failed roll at grade 1. If both rolls fail, grade 1
                // shows 5 + 2 + 2 = 9 keys and no hero entries.
                if (heroKey.Contains("NULL") == false)
                {
                    k.Add(heroKey);
                    c.Add("1");
                }
                else
                {
                    boxHero += 2;
                }
            }
            k.Add("PvpPoint");
            k.Add("Honor");
            k.Add("Key");
            c.Add("10");
            c.Add("100");
            // The count is read after the loop, so it includes every failed roll's bonus keys.
            c.Add(boxHero.ToString());
            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_PVPPOINT, 10);
            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR, 100);
            // The key amount granted matches the one shown in the popup.
            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY, boxHero);


        }
        else if (pvpGrade == 2)
        {
            int boxHero = 10;
            for (int i = 0; i < 1; i++)
            {
                string[] _ratio = { "0"  , "0"  , "100", "0", "0" };
                string heroKey = csHeroInfoManager.RandomHeroAdd("Party", "EPIC", "EPIC", _ratio);
                if (heroKey.Contains("NULL") == false)
                {
                    k.Add(heroKey);
                    c.Add("1");
                }
                else
                {
                    // EPIC grades add 3 keys per failed roll; grade 3 with one of three rolls
                    // failing ends at 20 + 3 = 23 keys.
                    boxHero += 3;
                }
            }
            k.Add("PvpPoint");
            k.Add("Honor");
            k.Add("Key");
            c.Add("30");
            c.Add("200");
            c.Add(boxHero.ToString());
            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_PVPPOINT, 30);
            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR, 200);
            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY, boxHero);
        }
        else if (pvpGrade == 3)
        {
            int boxHero = 20;
            for (int i = 0; i < 3; i++)
            {
                string[] _ratio = { "0", "0", "100", "0", "0" };
                string heroKey = csHeroInfoManager.RandomHeroAdd("Party", "EPIC", "EPIC", _ratio);
                if (heroKey.Contains("NULL") == false)
                {
                    k.Add(heroKey);
                    c.Add("1");
                }
                else
                {
                    boxHero += 3;
                }
            }
            k.Add("PvpPoint");
            k.Add("Honor");
            k.Add("Key");
            c.Add("50");
            c.Add("300");
            c.Add(boxHero.ToString());
            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_PVPPOINT, 50);
            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR, 300);
            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY, boxHero);
        }
        else if (pvpGrade == 4)
        {
            int boxHero = 30;
            for(int i = 0; i < 5; i++)
            {
                string[] _ratio = { "0", "0", "100", "0", "0" };
                string heroKey = csHeroInfoManager.RandomHeroAdd("Party", "EPIC", "EPIC", _ratio);
                if (heroKey.Contains("NULL") == false)
                {
                    k.Add(heroKey);
                    c.Add("1");
                }
                else
                {
                    boxHero += 3;
                }
            }
            k.Add("PvpPoint");
            k.Add("Honor");
            k.Add("Key");
            c.Add("70");
            c.Add("500");
            c.Add(boxHero.ToString());
            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_PVPPOINT, 70);
            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR, 500);
            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY, boxHero);
        }
        else if (pvpGrade == 5)
        {
            int boxHero = 40;
            for (int i = 0; i < 1; i++)
            {
                string[] _ratio = { "0", "0", "0", "100", "0" };
                string heroKey = csHeroInfoManager.RandomHeroAdd("Party", "LEGEND", "LEGEND", _ratio);
                if (heroKey.Contains("NULL") == false)
                {
                    k.Add(heroKey);
                    c.Add("1");
                }
                else
                {
                    // LEGEND and EX grades add 5 keys per failed roll.
                    boxHero += 5;
                }
            }
            k.Add("PvpPoint");
            k.Add("Honor");
            k.Add("Key");
            c.Add("100");
            c.Add("700");
            c.Add(boxHero.ToString());
            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_PVPPOINT, 100);
            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR, 700);
            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY, boxHero);
        }
        else if(pvpGrade == 6)
        {
            int boxHero = 50;
            for (int i = 0; i < 2; i++)
            {
                string[] _ratio = { "0", "0", "0", "100", "0" };
                string heroKey = csHeroInfoManager.RandomHeroAdd("Party", "LEGEND", "LEGEND", _ratio);
                if (heroKey.Contains("NULL") == false)
                {
                    k.Add(heroKey);
                    c.Add("1");
                }
                else
                {
                    boxHero += 5;
                }
            }
            k.Add("PvpPoint");
            k.Add("Honor");
            k.Add("Key");
            c.Add("200");
            c.Add("1000");
            c.Add(boxHero.ToString());
            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_PVPPOINT, 200);
            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR, 1000);
            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY, boxHero);
        }
        else if(pvpGrade == 7)
        {
            int boxHero = 70;
            for (int i = 0; i < 1; i++)
            {
                string[] _ratio = { "0", "0", "0", "0", "100" };
                // Grades 7 and 8 pass "Main" instead of "Party" as the first argument.
                string heroKey = csHeroInfoManager.RandomHeroAdd("Main", "EX", "EX", _ratio);
                if (heroKey.Contains("NULL") == false)
                {
                    k.Add(heroKey);
                    c.Add("1");
                }
                else
                {
                    boxHero += 5;
                }
            }
            k.Add("PvpPoint");
            k.Add("Honor");
            k.Add("Key");
            c.Add("300");
            c.Add("2000");
            c.Add(boxHero.ToString());
            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_PVPPOINT, 300);
            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR, 2000);
            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY, boxHero);
        }
        else if(pvpGrade == 8)
        {
            int boxHero = 100;
            for (int i = 0; i < 3; i++)
            {
                string[] _ratio = { "0", "0", "0", "0", "100" };
                string heroKey = csHeroInfoManager.RandomHeroAdd("Main", "EX", "EX", _ratio);
                if (heroKey.Contains("NULL") == false)
                {
                    k.Add(heroKey);
                    c.Add("1");
                }
                else
                {
                    boxHero += 5;
                }
            }
            k.Add("PvpPoint");
            k.Add("Honor");
            k.Add("Key");
            c.Add("500");
            c.Add("3000");
            c.Add(boxHero.ToString());
            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_PVPPOINT, 500);
            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR, 3000);
            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY, boxHero);
        }

        // The season claim is sent with the type "week", not "season"; like the daily claim, its
        // callback does nothing with the reply.
        csSolrofenHttpManager.GetInstance().PvpSetRewardState( (JSONObject _result, csSolrofenHttpManager.ResponseStatus _state)=>
        {
            if (_state == csSolrofenHttpManager.ResponseStatus.ResponseStatus_Success)
            {

            }
        }, "week" , mNo );

        // Same popup and text keys as the daily reward, with heroes listed first.
        csPopupController.GetPopupController().ShowItemReceviePopup(k, c, "Text1299", "Text1716");
    }
}
