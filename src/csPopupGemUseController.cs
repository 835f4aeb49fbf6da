/// <summary>
/// Shows the gem-use milestone track: milestone thresholds from the gem-use bonus table, a gauge
/// filled from the saved use count, a cursor on the last reached milestone, and a claim button on
/// the lowest reached milestone not yet claimed. RefresehList rebuilds all of this and records in
/// mGetIndex and mGetState which milestone may be claimed. ButtonActionGetItem grants that
/// milestone's reward, tripled when the saved triple flag is set, then marks it claimed and
/// rebuilds. A one-second countdown shows the time to the reset, and the triple option is bought
/// through the in-app purchase manager.
/// </summary>
public class csPopupGemUseController : csPopupBase
{
    public UnityEngine.UI.Text mTotalGemCount;
    public System.Collections.Generic.List<UnityEngine.UI.Text> mGaugeGetCount = new System.Collections.Generic.List<UnityEngine.UI.Text>();
    public System.Collections.Generic.List<UnityEngine.GameObject> mGaugePoint = new System.Collections.Generic.List<UnityEngine.GameObject>();
    public System.Collections.Generic.List<UnityEngine.UI.Image> mGauge = new System.Collections.Generic.List<UnityEngine.UI.Image>();
    public System.Collections.Generic.List<UnityEngine.GameObject> mRewardObj = new System.Collections.Generic.List<UnityEngine.GameObject>();
    public System.Collections.Generic.List<UnityEngine.UI.Text> mRewardGetCount = new System.Collections.Generic.List<UnityEngine.UI.Text>();
    public System.Collections.Generic.List<UnityEngine.GameObject> mGetButton = new System.Collections.Generic.List<UnityEngine.GameObject>();
    public System.Collections.Generic.List<UnityEngine.GameObject> mPosList = new System.Collections.Generic.List<UnityEngine.GameObject>();
    public UnityEngine.GameObject mCursorObj;
    public UnityEngine.GameObject mTripleButton;
    public UnityEngine.GameObject mTripleInfoObj;
    public UnityEngine.UI.Text mTriplePriceText;
    public UnityEngine.UI.Text mResetTime;
    private int mResetRemaining;
    private int mCurrentUseCount;
    /// <summary>
    /// Gem-use bonus table rows keyed like gem_use_bonus_01; each row's success_value is the use
    /// count its milestone needs.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, string>> mXmlList = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, string>>();
    /// <summary>
    /// Index of the claimable milestone; 5 means none. Because 5 is above every milestone index,
    /// the first reached unclaimed milestone always wins the comparison in RefresehList.
    /// </summary>
    private int mGetIndex = 5;
    /// <summary>
    /// Per-milestone claimable flags; a refresh sets at most one entry true, the one at mGetIndex.
    /// </summary>
    private System.Collections.Generic.List<bool> mGetState = new System.Collections.Generic.List<bool> { false, false, false, false, false };
    public csPopupGemUseController()
    {
    }
    public void ShowGemUsePopup(csPopupController _popup)
    {
        base.SetPopup(_popup);
        // Registers this popup on the timer utility's mGemUseController field before filling the
        // list.
        csTimerCheckedUtill.GetInstance().mGemUseController = this;
        RefresehList();
    }
    public void RefresehList()
    {
        // Reset before the scan, so a claim made since the last refresh moves the claimable
        // milestone forward.
        mGetIndex = 5;
        string tripleState = csPlayerSecure.GetInstance().GetString("GemUse_Triple_State");
        // The triple purchase button is hidden once the triple flag is saved.
        mTripleButton.SetActive(tripleState != "Y");
        string useCountValue = csPlayerSecure.GetInstance().GetString("GemUseEventCount");
        if (useCountValue == string.Empty)
        {
            useCountValue = "0";
        }
        mCurrentUseCount = int.Parse(useCountValue);
        mTotalGemCount.text = mCurrentUseCount.ToString();
        mXmlList = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_GemUseBouns);
        int previousValue = 0;
        int cursorIndex = -1;
        for (int index = 0; index < mGaugePoint.Count; index++)
        {
            // Milestone i reads row gem_use_bonus_0(i+1); for example, index 2 reads
            // gem_use_bonus_03.
            string bonusKey = "gem_use_bonus_" + (index + 1).ToString().PadLeft(2, '0');
            int successValue = int.Parse(mXmlList[bonusKey]["success_value"]);
            // For a reached milestone, its point shows, the cursor moves to it, and the gauge
            // segment leading to it, mGauge[index - 1], is full. The first milestone has no
            // segment before it.
            if (mCurrentUseCount >= successValue)
            {
                mGaugePoint[index].SetActive(true);
                cursorIndex = index;
                if (index > 0)
                {
                    mGauge[index - 1].fillAmount = 1f;
                }
                string getState = csPlayerSecure.GetInstance().GetString("Gem_Use_Get_State_" + index.ToString());
                if (getState == "Y")
                {
                    mGetState[index] = false;
                    mRewardObj[index].SetActive(true);
                    mGetButton[index].SetActive(false);
                }
                else if (mGetIndex > index)
                {
                    mGetIndex = index;
                    mGetState[index] = true;
                    mRewardObj[index].SetActive(false);
                    mGetButton[index].SetActive(true);
                }
            }
            else
            {
                // With no milestone reached, the cursor sits on the first one.
                if (cursorIndex == -1)
                {
                    cursorIndex = index;
                }
                mGetState[index] = false;
                // Fills the partly reached segment in proportion. For example, a previous
                // threshold of 100, this one at 300 and a count of 150 give 50 / 200 = 0.25.
                // Segments further on fail the previousValue check and keep their existing fill.
                if (index > 0 && previousValue <= mCurrentUseCount)
                {
                    int range = successValue - previousValue;
                    int progress = mCurrentUseCount - previousValue;
                    mGauge[index - 1].fillAmount = (float)progress / (float)range;
                }
                mRewardObj[index].SetActive(false);
                mGetButton[index].SetActive(false);
            }
            previousValue = successValue;
        }
        // mPosList needs an entry per milestone; the cursor is moved to the entry at cursorIndex.
        mCursorObj.transform.position = mPosList[cursorIndex].transform.position;
        mResetRemaining = csTimerCheckedUtill.GetInstance().GetGemUseRemainingTime();
        mResetTime.text = "RESET :" + csStringUtill.GetChangeToTimeStringWithHour(mResetRemaining);
        // The IsInvoking guard keeps repeated refreshes from stacking countdown chains.
        if (!IsInvoking("ResetTimeRefresh"))
        {
            Invoke("ResetTimeRefresh", 1f);
        }
    }
    /// <summary>
    /// Counts the shown reset time down by one second per call and schedules itself again.
    /// </summary>
    private void ResetTimeRefresh()
    {
        mResetRemaining--;
        mResetTime.text = "RESET :" + csStringUtill.GetChangeToTimeStringWithHour(mResetRemaining);
        if (!IsInvoking("ResetTimeRefresh"))
        {
            Invoke("ResetTimeRefresh", 1f);
        }
    }
    /// <summary>
    /// Claims milestone _index. It acts only when that milestone is flagged claimable and is also
    /// the current mGetIndex. Saved data is flushed on every press.
    /// </summary>
    public void ButtonActionGetItem(int _index)
    {
        csBGMManager.PlayEffect("Sound_Button00");
        if (mGetState[_index])
        {
            if (mGetIndex == _index)
            {
                string tripleState = csPlayerSecure.GetInstance().GetString("GemUse_Triple_State");
                // The triple flag multiplies each reward by three; for example, 1200 honor becomes
                // 3600.
                bool triple = tripleState == "Y";
                System.Collections.Generic.List<string> itemKeys = new System.Collections.Generic.List<string>();
                System.Collections.Generic.List<string> itemCounts = new System.Collections.Generic.List<string>();
                // Set to false when a receive check blocks the reward. The milestone then stays
                // unclaimed and a message is shown instead.
                bool received = true;
                if (_index == 0)
                {
                    // When this check returns true, the reward is withheld.
                    if (!csEquipItemManager.IsEnableCashReceiverItem(csCashItemInfoManager.CashStateType.CashStateType_EXP_S))
                    {
                        int count = triple ? 3 : 1;
                        csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_EXP_S, (BigInteger)count);
                        itemKeys.Add("Exp_S");
                        itemCounts.Add(count.ToString());
                        mPopupController.ShowItemReceviePopup(itemKeys, itemCounts, "Text1299", "Text1300");
                    }
                    else
                    {
                        received = false;
                    }
                }
                else if (_index == 1)
                {
                    int count = triple ? 3600 : 1200;
                    csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR, (BigInteger)count);
                    itemKeys.Add("Honor");
                    itemCounts.Add(count.ToString());
                    mPopupController.ShowItemReceviePopup(itemKeys, itemCounts, "Text1299", "Text1300");
                }
                else if (_index == 2)
                {
                    if (!csEquipItemManager.IsEnableCashReceiverItem(csCashItemInfoManager.CashStateType.CashStateType_GEM_S))
                    {
                        int count = triple ? 9 : 3;
                        csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM_S, (BigInteger)count);
                        itemKeys.Add("Gem_S");
                        itemCounts.Add(count.ToString());
                        mPopupController.ShowItemReceviePopup(itemKeys, itemCounts, "Text1299", "Text1300");
                    }
                    else
                    {
                        received = false;
                    }
                }
                else if (_index == 3)
                {
                    // Milestone 3 needs both the general receive check and the Gem_S check to
                    // pass. The Gem_S amount is granted before the hero rolls.
                    if (!csEquipItemManager.IsEnableReceiveItem(1))
                    {
                        int gemCount = triple ? 12 : 4;
                        if (!csEquipItemManager.IsEnableCashReceiverItem(csCashItemInfoManager.CashStateType.CashStateType_GEM_S))
                        {
                            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM_S, (BigInteger)gemCount);
                        }
                        else
                        {
                            received = false;
                        }
                        if (received)
                        {
                            itemKeys.Add("Gem_S");
                            itemCounts.Add(gemCount.ToString());
                            int heroCount = triple ? 3 : 1;
                            // One epic hero roll per multiplier step. A roll returning a key
                            // containing NULL grants 3 box keys instead, listed in the same
                            // receive popup as the Gem_S.
                            for (int i = 0; i < heroCount; i++)
                            {
                                string[] gradeRates = new string[] { "0", "0", "100", "0", "0" };
                                string heroKey = csHeroInfoManager.RandomHeroAdd("All", "EPIC", "EPIC", gradeRates);
                                if (!heroKey.Contains("NULL"))
                                {
                                    mPopupController.ShowHeroGetPopup(heroKey, 1);
                                }
                                else
                                {
                                    itemKeys.Add("Key");
                                    itemCounts.Add("3");
                                    csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY, (BigInteger)3);
                                }
                            }
                            if (itemKeys.Count > 0)
                            {
                                mPopupController.ShowItemReceviePopup(itemKeys, itemCounts, "Text1299", "Text1300");
                            }
                        }
                    }
                    else
                    {
                        received = false;
                    }
                }
                else if (_index == 4)
                {
                    // One or three legend hero rolls. Each failed roll gives 5 box keys, and the
                    // receive popup opens only if at least one roll failed.
                    int heroCount = triple ? 3 : 1;
                    for (int i = 0; i < heroCount; i++)
                    {
                        string[] gradeRates = new string[] { "0", "0", "0", "100", "0" };
                        string heroKey = csHeroInfoManager.RandomHeroAdd("All", "LEGEND", "LEGEND", gradeRates);
                        if (!heroKey.Contains("NULL"))
                        {
                            mPopupController.ShowHeroGetPopup(heroKey, 1);
                        }
                        else
                        {
                            itemKeys.Add("Key");
                            itemCounts.Add("5");
                            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY, (BigInteger)5);
                        }
                    }
                    if (itemKeys.Count > 0)
                    {
                        mPopupController.ShowItemReceviePopup(itemKeys, itemCounts, "Text1299", "Text1300");
                    }
                }
                // The milestone is marked claimed only on success; the refresh that follows moves
                // the claim button to the next reached unclaimed milestone.
                if (received)
                {
                    csPlayerSecure.GetInstance().SetString("Gem_Use_Get_State_" + _index.ToString(), "Y");
                }
                else
                {
                    mPopupController.ShowSystemPopup("Text1023");
                }
                RefresehList();
            }
            else
            {
                // A milestone that is flagged claimable but is not the current mGetIndex gets a
                // message instead of a reward.
                mPopupController.ShowSystemPopup(LO.UILabelString("Text1105"));
            }
        }
        csDataReadWriteManager.GetInstance().FlushData(null);
    }
    /// <summary>
    /// Shows or hides the triple offer panel and fills in its price from the purchase manager. Once
    /// the triple flag is saved, the panel is always hidden.
    /// </summary>
    public void ButtonActionTripleInfo(bool _state)
    {
        string tripleState = csPlayerSecure.GetInstance().GetString("GemUse_Triple_State");
        if (tripleState != "Y")
        {
            csBGMManager.PlayEffect("Sound_Button00");
            mTripleInfoObj.SetActive(_state);
            mTriplePriceText.text = csSolrofenInAppManager.GetInstance().GetPriceInfo("salarykeeper_inapp_event_payback");
        }
        else
        {
            mTripleInfoObj.SetActive(false);
        }
    }
    /// <summary>
    /// Starts the store purchase for the triple offer and closes the panel; the triple flag is not
    /// set here.
    /// </summary>
    public void ButtonActionTirpleBuy()
    {
        csBGMManager.PlayEffect("Sound_Button00");
        csSolrofenInAppManager.GetInstance().PurchaseItem("salarykeeper_inapp_event_payback");
        mTripleInfoObj.SetActive(false);
    }
}
