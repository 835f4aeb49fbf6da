/*
 * Drives the salary box popup, a row of rewards unlocked by total income thresholds. RefreshPopup
 * reads the income and the saved claim index, places the progress gauge and cursor, scrolls to the
 * next unclaimed reward and enables the claim button when its threshold is met.
 * ButtonActionGetReward grants that reward by type, advances the saved index only when the grant
 * went through, and calls RefreshPopup again. RefreshCash and ButtonActionShop show the currency
 * totals and open the shop.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;


public class csPopupSalaryBoxController : csPopupBase
{
    //재화
    public Text mGoldText;
    /// <summary>
    /// Gem, honor and ruby totals, filled by RefreshCash. The ruby text shows the free gem count
    /// against its limit.
    /// </summary>
    public Text mGemText;
    public Text mHonorText;
    public Text mRubyText;

    //스크롤 포인트
    public GameObject mScrollObj;

    //수입 포인트
    public Text mIncomeText;
    /// <summary>
    /// Shows the raw values of lab items "lab_item_08" and "lab_item_09", the second one with a
    /// percent sign.
    /// </summary>
    public Text mIncomeHp;
    public Text mIncomeDef;

    //리워드 보여줄 아이템
    public Image mRewardImage;
    /// <summary>
    /// The reward at the saved claim index, with its grade icon, count and claim button.
    /// </summary>
    public Image mRewardGrade;
    public Text mRewardCount;
    public Image mGetButton;
    public Text mGetButtonText;

    /// <summary>
    /// Moved along the gauge to mark the current income.
    /// </summary>
    public GameObject mGetCursor;

    //수입 보여줄 리스트
    public List<Text> mGetIncomeText = new List<Text>();
    /// <summary>
    /// One entry per reward row. The loop in RefreshPopup indexes the gauge, point, success and
    /// second text and image lists with the same index, so they must have at least as many entries
    /// as this list.
    /// </summary>
    public List<Image> mGetIncomeImage = new List<Image>();
    /// <summary>
    /// Marks shown for rewards whose index is below the saved claim index.
    /// </summary>
    public List<GameObject> mGetSuccesObj = new List<GameObject>();

    /// <summary>
    /// A second copy of the threshold text and icon, filled with the same values.
    /// </summary>
    public List<Text> mGetIncomeText_2 = new List<Text>();
    public List<Image> mGetIncomeImage_2 = new List<Image>();

    //스크롤 게이지
    public List<Image> mGetGauge = new List<Image>();
    /// <summary>
    /// The gauge segments and the points between them. Segment i is full when income has passed its
    /// range.
    /// </summary>
    public List<GameObject> mGaugePointObj = new List<GameObject>();

    //커서 포지션
    public List<Transform> mCursorPos = new List<Transform>();

    /// <summary>
    /// The INCOME currency total, read on every refresh.
    /// </summary>
    int mIncome = 0;

    /// <summary>
    /// The next reward to claim, persisted as "Salary_Get_Index". A missing value means 0.
    /// </summary>
    int mGetRewardIndex = 0;
    /// <summary>
    /// One past the highest reward index the gauge has reached. A claim needs the claim index to be
    /// below it.
    /// </summary>
    int mGetMaxIndex = 0;
    /// <summary>
    /// True when the income meets the threshold of the reward at the claim index.
    /// </summary>
    bool mGetRewardState = false;

    /// <summary>
    /// Binds the popup controller first, because both refreshes and later claims use it.
    /// </summary>
    public void ShowPopupSalaryBox(csPopupController _popup)
    {
        base.SetPopup(_popup);

        RefreshPopup();
        RefreshCash();
    }

    /// <summary>
    /// Derives the gauge from income: gaugeCount full segments plus a partial fill recentGauge on
    /// the next segment. Then it sets up every reward slot.
    /// </summary>
    public void RefreshPopup()
    {
        mIncome = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_INCOME);
        mIncomeText.text = mIncome.ToString() + "G";

        mIncomeHp.text = csLabManager.GetLabItemValue("lab_item_08");
        mIncomeDef.text = csLabManager.GetLabItemValue("lab_item_09") + "%";
        
        //전체 스크롤 수
        //게이지가 보여줄 스크롤 수

        string getRewardIndex = csPlayerSecure.GetInstance().GetString("Salary_Get_Index");

        if(getRewardIndex == string.Empty)
        {
            getRewardIndex = "0";
        }

        mGetRewardIndex = int.Parse(getRewardIndex);
        int gaugeCount = 0;
        float recentGauge = 0; 

        // The first segment covers 50 to 100. An income of 70 gives a fill of (70-50)/50 = 0.4,
        // with no full segments and a max index of 1.
        if(mIncome < 100)
        {
            mGetMaxIndex = 1;
            int a = mIncome - 50;
            recentGauge = a / 50.0f;
        }
        else if(mIncome >= 100 && mIncome < 300)
        {
            // The second segment covers 100 to 300. An income of 250 gives one full segment, a
            // fill of 150/200 = 0.75 and a max index of 2.
            gaugeCount = 1;
            mGetMaxIndex = 2;
            int a = mIncome - 100;
            recentGauge = a / 200.0f;
        }
        else if(mIncome >= 4200)
        {
            // At 4200 and above, all 15 segments are full and 16 rewards can be reached.
            gaugeCount = 15;

            recentGauge = 1.0f;
            mGetMaxIndex = 16;
        }
        else
        {
            // Past 300 every segment spans 300. An income of 1000 gives 1000/300 = 3 and a fill of
            // 100/300 ≈ 0.33. gaugeCount is then raised to 4 to count the 100 to 300 segment,
            // which gives a max index of 5.
            gaugeCount = mIncome / 300;

            int a = mIncome - (gaugeCount * 300);
            recentGauge = a / 300.0f;
            gaugeCount++;
            mGetMaxIndex = gaugeCount + 1;
        }

        //게이지를 보여줄 스크롤 수, 현재 스크롤 수, 전체 스크롤 수, 

        for (int i = 0; i < mGetIncomeImage.Count; i++)
        {
            // Reward rows are keyed by a two-digit, one-based number, so slot 0 reads
            // "achivement_01".
            Dictionary<string, string> tableDic = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Achievement, "achivement_" + (i + 1).ToString().PadLeft(2, '0'));

            // Only the slot at the claim index drives the scroll position, the preview and the
            // claim button.
            if(mGetRewardIndex == i)
            {
                // Scrolls 225 units left per slot. A claim index of 4 gives scrollPos 5 and x =
                // -1125. Past slot 13 the position is clamped to -3500.
                int scrollPos = mGetRewardIndex + 1;
                
                if(scrollPos > 13)
                {
                    scrollPos = 14;
                    mScrollObj.transform.localPosition = new Vector3(-3500, 0 ,0);
                }
                else
                {
                    mScrollObj.transform.localPosition = new Vector3(scrollPos * -225, 0 ,0);
                }

                mRewardImage.sprite = csSpriteRESManager.GetInstance().GetSprite(tableDic["icon"]);

                if (tableDic["grade"] == "NULL")
                {
                    mRewardGrade.gameObject.SetActive(false);
                }
                else
                {
                    mRewardGrade.sprite = csSpriteRESManager.GetInstance().GetSprite(csStringUtill.GradeConverterIcon(tableDic["grade"]));
                }

                mRewardCount.text = "x" + tableDic["reward_cnt"];

                // The claim is possible once income reaches the row's threshold. The button's
                // sprite and text, the state flag and the new-reward icon follow it.
                if (mIncome >= int.Parse(tableDic["income"]))
                {
                    mGetButton.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Button_10");
                    mGetButtonText.text = "Text1003".UILabelString();
                    mGetRewardState = true;
                    csNewIconController.GetNewIconController().IncomNewIconState(true);
                }
                else
                {
                    mGetButton.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Button_14");
                    mGetButtonText.text = "<color=#DED7C6FF>" + "Text1003".UILabelString() + "</color>";
                    mGetRewardState = false;
                    csNewIconController.GetNewIconController().IncomNewIconState(false);
                }
            }
            else if(mGetRewardIndex == mGetIncomeImage.Count - 1)
            {
                // When the claim index is the last slot, every other slot's iteration also pins
                // the scroll and greys the button. The last slot's own iteration still runs the
                // branch above.
                mScrollObj.transform.localPosition = new Vector3(-2475, 0 ,0);
                csNewIconController.GetNewIconController().IncomNewIconState(false);
                mGetButton.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Button_14");
            }


            //0번째 포인트 0, 1
            if(gaugeCount > i)
            {
                // Segments below gaugeCount are full with their point shown. With gaugeCount 4,
                // segments 0 to 3 are full.
                mGetGauge[i].fillAmount = 1;
                mGaugePointObj[i].SetActive(true);

                if(mGaugePointObj.Count < i + 1)
                {
                    mGaugePointObj[i + 1].SetActive(true);
                }
            }
            else
            {
                // Unreached segments are emptied, and points from gaugeCount + 1 onward are
                // hidden. The point at gaugeCount keeps its current state.
                if(mGetGauge.Count > i)
                {
                    mGetGauge[i].fillAmount = 0;
                }

                if(gaugeCount + 1 <= i)
                {
                    mGaugePointObj[i].SetActive(false);
                }
            }

            //성공 여부
            if(mGetRewardIndex > i)
            {
                // A success mark appears on every reward already claimed.
                mGetSuccesObj[i].SetActive(true);
            }
            else
            {
                mGetSuccesObj[i].SetActive(false);
            }


            // The "[VALUE]" placeholder of text key "Text1002" is replaced with the row's income
            // threshold.
            mGetIncomeText[i].text = "Text1002".UILabelString().Replace("[VALUE]", tableDic["income"]);
            mGetIncomeText_2[i].text = "Text1002".UILabelString().Replace("[VALUE]", tableDic["income"]);
            mGetIncomeImage[i].sprite = csSpriteRESManager.GetInstance().GetSprite(tableDic["icon"]);
            mGetIncomeImage_2[i].sprite = csSpriteRESManager.GetInstance().GetSprite(tableDic["icon"]);
        }

        // The partial segment is filled after the loop, so it overrides the 0 the loop wrote into
        // it.
        if(mIncome < 4200)
        {
            mGetGauge[gaugeCount].fillAmount = recentGauge;

            // The cursor sits at the segment's start marker plus 225 times the fill, so a fill of
            // 0.4 moves it 90 units right.
            float a = 225.0f * recentGauge;
            Vector3 b = mCursorPos[gaugeCount].localPosition;
            b.x += a;

            mGetCursor.transform.localPosition = b;
        }
        else
        {
            // At maximum income the last segment, index 14, is full and the cursor rests on the
            // final marker.
            mGetGauge[14].fillAmount = 1;
            mGetCursor.transform.localPosition = mCursorPos[15].localPosition;
        }
    }

    /// <summary>
    /// Grants the reward at the claim index if it is in reach and its threshold is met. Otherwise
    /// it shows a system message.
    /// </summary>
    public void ButtonActionGetReward()
    {
        csBGMManager.PlayEffect("Sound_Button00");

        if (mGetMaxIndex > mGetRewardIndex && mGetRewardState == true)
        {
            Dictionary<string, string> tableDic = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Achievement, "achivement_" + (mGetRewardIndex + 1).ToString().PadLeft(2, '0'));
            // Cleared when the reward cannot be received. The claim index then stays where it is
            // and a notice is shown instead.
            bool isMagicChest = true;
            string rewardType = tableDic["reward_key"];
            int rewardCount = int.Parse(tableDic["reward_cnt"]);

            // reward_key selects the path: gold, gem, hero, or any other value, which is looked up
            // as a row in the reward table.
            if(rewardType == "gold")
            {
                csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, rewardCount);
            }
            else if(rewardType == "gem")
            {
                // Gems are added only when the receiver check returns false. A true result cancels
                // the claim.
                if (csEquipItemManager.IsEnableCashReceiverItem(csCashItemInfoManager.CashStateType.CashStateType_GEM_S) == false) 
                {
                    csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM_S,rewardCount);
                }
                else
                {
                    isMagicChest = false;
                }

            }
            else if(rewardType == "hero")
            {
                // A result containing "NULL" is converted into box keys by the grade in its second
                // '_' part, for example RARE gives 2 keys. Any other result is shown as a new
                // hero.
                string returnKey = csRewardBoxManager.BoxItemSetting(rewardType);

                if(returnKey.Contains("NULL") == true)
                {
                    List<string> typeList = new List<string>();
                    typeList.Add("Key");
                    List<string> countList = new List<string>();

                    string gradeString = returnKey.Split('_')[1];
                    string gachaGradeConverter = "1";
                    if (gradeString == "NORMAL")
                    {
                        gachaGradeConverter = "1";
                    }
                    else if (gradeString == "RARE")
                    {
                        gachaGradeConverter = "2";
                    }
                    else if (gradeString == "EPIC")
                    {
                        gachaGradeConverter = "3";
                    }
                    else if (gradeString == "LEGEND")
                    {
                        gachaGradeConverter = "5";
                    }
                    else if (gradeString == "EX")
                    {
                        gachaGradeConverter = "5";
                    }

                    csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY, int.Parse(gachaGradeConverter));

                    countList.Add(gachaGradeConverter);

                    mPopupController.ShowItemReceviePopup(typeList, countList, "Text1299", "Text1300");
                }
                else
                {
                    mPopupController.ShowHeroGetPopup(returnKey, 1);
                }
            }
            else
            {
                string returnKey = string.Empty;

                // The row's reward_type decides whether the item check applies, because hero
                // rewards skip it.
                Dictionary<string, string> rewardTableInfo = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Reward, rewardType);
                string type = rewardTableInfo["reward_type"];

                // A non-hero reward is cancelled outright when the equipment check for rewardCount
                // items returns true.
                if (type != "Hero" && csEquipItemManager.IsEnableReceiveItem(rewardCount) == true)
                {
                    isMagicChest = false;                
                }
                
                if(isMagicChest == true)
                {
                    List<string> typeList = new List<string>();
                    List<string> countList = new List<string>();
                    // Draws rewardCount times. Each hero draw shows its own popup, each "NULL"
                    // draw grants box keys by grade index, and everything else is collected for
                    // one popup at the end.
                    for(int i = 0 ; i < rewardCount ; i++)
                    {
                        returnKey = csRewardBoxManager.BoxItemSetting(rewardType);

                        if(returnKey.Contains("Hero_") == true)
                        {
                            mPopupController.ShowHeroGetPopup(returnKey, 1);
                        }
                        else if(returnKey.Contains("NULL"))
                        {
                            // The same popup can open once per "NULL" draw, each time with the
                            // lists gathered so far.
                            string gradeString = returnKey.Split('_')[1];

                            int gradeInt = csStringUtill.GradeToIndex(gradeString);

                            typeList.Add("Key");
                            countList.Add(gradeInt.ToString());

                            mPopupController.ShowItemReceviePopup(typeList, countList, "Text1299", "Text1300");

                            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY, gradeInt);
                        }
                        else
                        {
                            typeList.Add(returnKey);
                            countList.Add("1");
                        }
                    }
                
                
                    // The final popup is skipped when the list is empty or its first entry is a
                    // hero.
                    if(typeList.Count > 0 && typeList[0].Contains("Hero_") == false)
                        mPopupController.ShowItemReceviePopup(typeList, countList, "Text1299", "Text1300");
                }
            }

            // The claim index advances only after a successful grant, so a cancelled claim can be
            // retried.
            if(isMagicChest == true)
            {
                csPlayerSecure.GetInstance().SetString("Salary_Get_Index", (mGetRewardIndex + 1).ToString());
            }
            else
            {
                mPopupController.ShowSystemPopup("Text1023");
            }

            // Refreshes so the button, the success marks and the scroll follow the new claim
            // index.
            RefreshPopup();
        }
        else
        {
            csPopupController.GetPopupController().ShowSystemPopup("Text1365");
        }
    }
    
    /// <summary>
    /// The free gem limit is the value of lab item "lab_item_10", shown after a slash next to the
    /// free gem count.
    /// </summary>
    public void RefreshCash()
    {
        mGoldText.text = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD).ToString();
        BigInteger rubyValue = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM);
        BigInteger rubyFreeValue = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEMFREE);
        int limitValue = int.Parse(csLabManager.GetLabItemValue("lab_item_10"));
        mGemText.text = rubyValue.ToString(); ;
        mRubyText.text = (rubyFreeValue).ToString() + "<color=#FFFFFFFF>/" + limitValue.ToString() + "</color>";
        mHonorText.text = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR).ToString();
    }

    /// <summary>
    /// Gold and gem open shop tab 2, and honor and ruby open tab 0. Any other type does nothing.
    /// </summary>
    public void ButtonActionShop(string _type)
    {
        if(_type == "Gold" || _type == "Gem")
        {
            mPopupController.ShowShopPopup(2);
        }
        else if(_type == "Honor" || _type == "Ruby")
        {
            mPopupController.ShowShopPopup(0);
        }
    }

}
