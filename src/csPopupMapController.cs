/*
 * Runs the world map popup: it opens the next map when stage progress allows, shows which maps are
 * open, computes the honor a reset would pay and runs a timed event box. Progress is kept in
 * csPlayerSecure keys: "MAX_MAP_LEVEL" (highest open map), "MAX_STAGE_LEVEL_n" per map, and
 * "WorldMap_Event_Get_Index" and "WorldMap_Event_Box_ServerTime" for the box. ShowMapPopup may
 * raise the map level and then calls RefreshWorldMap. That method redraws the maps, restarts the
 * box timer and writes the reset honor into mHonorGetText, which the reset handlers parse back.
 * While a map-open animation plays, mAnimState blocks most buttons until Listener receives
 * "ClearEnd".
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class csPopupMapController : csPopupBase
{
    public csPopupMapInfo mMapInfoPopup = null;
    public csPopupMapBoxInfo mMapInfoObj = null;
    public GameObject mMapResetHonorInfo = null;
    
    public List<GameObject> mOnObjList = null;
    public List<GameObject> mFlagObjList = null;

    public Animator mMapAnim = null;
    public GameObject mResetObj = null;
    public GameObject mEventBoxButton = null;
    public Text mEventBoxTime = null;
    /// <summary>
    /// Countdown shown on the event box, lowered by one on each one-second Invoke callback.
    /// </summary>
    private int mEventRemaining = 0;
    /// <summary>
    /// Event boxes claimed in the current cycle; at 4 or more the box is hidden and the timer
    /// counts down to midnight instead.
    /// </summary>
    private int mEventGetIndex = 0;
    /// <summary>
    /// Wait before each box, indexed by claims so far: the first box needs 600 after the stored
    /// time, and after one claim the next needs 1800.
    /// </summary>
    private List<int> mEventGetTime = new List<int> {600, 1800, 3600, 7200};
    public GameObject mEventBoxInfObj = null;
    public Text mGoldText = null;
    public Text mHonorText = null;
    public Text mGemText = null;
    public Text mRubyText = null;

    public GameObject mResetResultPopup = null;
    public Text mResetResultText = null;
    public Text mResetResultText_1 = null;

    public Text mHonorGetText = null;
    public Text mFullStageText = null;
    
    /// <summary>
    /// True from the start of a map-open animation until the "ClearEnd" listener; most button
    /// handlers do nothing while it is set.
    /// </summary>
    private bool mAnimState = false;
    /// <summary>
    /// Set when map 2 opens while "Review_State" is not "END"; the "ClearEnd" listener then shows
    /// the review popup.
    /// </summary>
    private bool mReviewState = false;


    public GameObject mTutoEventObject1 = null;
    public GameObject mTutoEventObject2 = null;
    public GameObject mTutoEventObject3 = null;
    public GameObject mTutoEventObject4 = null;
    public GameObject mTutoEventObject5 = null;
    public GameObject mTutoEventObject6 = null;


	public csPopupMapController()
    {
        mOnObjList = new List<GameObject>();
        mFlagObjList = new List<GameObject>();

        mEventGetTime = new List<int> {600, 1800, 3600, 7200};
    }

    public void ShowMapPopup(csPopupController _popup)
    {
        SetPopup(_popup);

        string _stateMaxMap = csPlayerSecure.GetInstance().GetString("MAX_MAP_LEVEL");
        if(_stateMaxMap == string.Empty) _stateMaxMap = "1";
        int _stateMaxInt = int.Parse(_stateMaxMap);

        // Only map levels below 7 can advance, and at most one map opens per call.
        if(_stateMaxInt<7)
        {
            string _stageMap = csPlayerSecure.GetInstance().GetString("MAX_STAGE_LEVEL_"+_stateMaxMap);
            if(_stageMap == string.Empty) _stageMap = "1";
            int _stageMapMax = int.Parse(_stageMap);

            // Builds a key such as "map_003_1" for map 3. The last '-' separated part of its
            // "enter_stage" value is the stage the current top map must reach; "3-20" would give
            // 20.
            string _splitKey = "map_"+string.Format("{0:000}", _stateMaxInt) + "_1";

            string _stageMax = csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Map, _splitKey, "enter_stage");
            string[] _splitStr = _stageMax.Split('-');
            _stageMax = _splitStr[_splitStr.Length-1];

            int _ableMapMax = int.Parse(_stageMax);
            
            // Once the stage reached on the highest open map is at least that number, the next map
            // becomes open and is saved.
            if(_ableMapMax<=_stageMapMax)
            {
                _stateMaxInt++;
                csPlayerSecure.GetInstance().SetString("MAX_MAP_LEVEL", _stateMaxInt.ToString());
            }
        }

        RefreshWorldMap();
    }

    public void RefreshEventBoxTimeSetting()
    {
        int _serverTime = int.Parse(csPlayerSecure.GetInstance().GetString("WorldMap_Event_Box_ServerTime"));
        int _currentTime = csTimerCheckedUtill.GetInstance().GetTime();

        mEventGetIndex = int.Parse(csPlayerSecure.GetInstance().GetString("WorldMap_Event_Get_Index"));

        // All four boxes are claimed, so the countdown switches to the time until midnight.
        if(mEventGetIndex >= 4)
        {
            mEventBoxButton.SetActive(false);
            mEventBoxTime.text = "00:00";

            EventCurrentTimeSetting();
        }
        else
        {
            // Remaining = wait for this claim index minus time since the stored box time. With
            // index 1 (1800) and 500 elapsed, 1300 is left.
            int _ableTime = mEventGetTime[mEventGetIndex];
            mEventRemaining = _ableTime - (_currentTime-_serverTime);

            if(mEventRemaining<=0)
            {
                mEventRemaining = 0;
                mEventBoxButton.SetActive(true);
                mEventBoxTime.text = "00:00";
            }
            else
            {
                mEventBoxButton.SetActive(false);
                mEventBoxTime.text = csStringUtill.GetChangeToTimeString(mEventRemaining);

                // The IsInvoking check keeps a single pending tick, so repeated refreshes do not
                // speed up the countdown.
                if(IsInvoking("EventBoxTimeRefresh") == false) Invoke("EventBoxTimeRefresh", 1.0f);
            }
        }
    }

    private void EventCurrentTimeSetting()
    {
        mEventRemaining = csTimerCheckedUtill.GetInstance().MidnightRemainingTime();
        mEventBoxTime.text = csStringUtill.GetChangeToTimeString(mEventRemaining);

        // Ticks once per second until midnight, when the daily box cycle restarts.
        if(IsInvoking("EventMidnightRefresh") == false) Invoke("EventMidnightRefresh", 1.0f);
    }

    private void EventMidnightRefresh()
    {
        mEventRemaining--;
        mEventBoxTime.text = csStringUtill.GetChangeToTimeString(mEventRemaining);

        // At midnight the claim count returns to 0 and the stored box time restarts from now, so
        // the first box again waits 600. RefreshEventBoxTimeSetting then starts that countdown.
        if(mEventRemaining<=0)
        {
            csPlayerSecure.GetInstance().SetString("WorldMap_Event_Get_Index", "0");

            int _timeValue = csTimerCheckedUtill.GetInstance().GetTime();
            csPlayerSecure.GetInstance().SetString("WorldMap_Event_Box_ServerTime", _timeValue.ToString());

            csTimerCheckedUtill.GetInstance().DateRefresh();

            RefreshEventBoxTimeSetting();
        }
        else if(IsInvoking("EventMidnightRefresh") == false) Invoke("EventMidnightRefresh", 1.0f);
    }

    private void EventBoxTimeRefresh()
    {
        mEventRemaining--;
        
        // At zero the claim button appears and no further tick is scheduled.
        if(mEventRemaining<=0)
        {
            mEventRemaining = 0;
            mEventBoxButton.SetActive(true);
            mEventBoxTime.text = "00:00";
        }
        else
        {
            mEventBoxButton.SetActive(false);
            mEventBoxTime.text = csStringUtill.GetChangeToTimeString(mEventRemaining);

            if(IsInvoking("EventBoxTimeRefresh") == false) Invoke("EventBoxTimeRefresh", 1.0f);
        }
    }

    public void ButtonActionEventGetItem()
    {
        if(mAnimState == false)
        {
            csBGMManager.PlayEffect("Sound_Button00");
            
            List<string> _listKey = new List<string>();
            List<string> _listValue = new List<string>();

            // Random.Range with ints excludes 100, giving 0–99. That is 50% for 10 free gems, 18%
            // for 60–140 honor, 30% for 500–2000 gold and 2% for one Stat_S.
            int _randValue = Random.Range(0, 100);

            if(_randValue<50)
            {
                _listKey.Add("GemFree");
                _listValue.Add("10");

                int _gemFree = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_GEMFREE);
                int _gemFreeMax = int.Parse(csLabManager.GetLabItemValue("lab_item_10"));

                // Free gems are capped by "lab_item_10". With 195 held and a cap of 200 the 10
                // gems go to local mail instead of straight to the balance.
                if(_gemFree+10<=_gemFreeMax)
                {
                    csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEMFREE, (BigInteger)10);
                }
                else
                {
                    Dictionary<string, string> _mailItem = new Dictionary<string, string>();
                    _mailItem.Add("Key", "GemFree");
                    _mailItem.Add("Type", "GemFree");
                    _mailItem.Add("Count", "10");

                    csMailController.GetMailController().SendLocalMail(null, _mailItem, "Text1134", "Text1098", "MapEventBox");
                }
            }
            else if(_randValue>=50 && _randValue<68)
            {
                int _randValue_2 = Random.Range(60, 141);
                
                _listKey.Add("Honor");
                _listValue.Add(_randValue_2.ToString());

                csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR, (BigInteger)_randValue_2);
            }
            else if(_randValue>=68 && _randValue<98)
            {
                int _randValue_2 = Random.Range(500, 2001);

                _listKey.Add("Gold");
                _listValue.Add(_randValue_2.ToString());

                csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, (BigInteger)_randValue_2);
            }
            else if(_randValue>=98 && _randValue<100)
            {
                // If IsEnableCashReceiverItem reports true for STAT_S, the item is mailed instead
                // of added.
                if(csEquipItemManager.IsEnableCashReceiverItem(csCashItemInfoManager.CashStateType.CashStateType_STAT_S) == false)
                {
                    _listKey.Add("Stat_S");
                    _listValue.Add("1");

                    csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_STAT_S, (BigInteger)1);
                }
                else
                {
                    Dictionary<string, string> _mailItem = new Dictionary<string, string>();
                    _mailItem.Add("Key", "Stat_S");
                    _mailItem.Add("Type", "Stat_S");
                    _mailItem.Add("Count", "1");

                    csMailController.GetMailController().SendLocalMail(null, _mailItem, "Text1134", "Text1098", "MapEventBox");
                }
            }
            
            // The receive popup lists the reward even when it went to mail.
            mPopupController.ShowItemReceviePopup(_listKey, _listValue, "Text1299", "Text1300");

            mEventGetIndex++;

            csPlayerSecure.GetInstance().SetString("WorldMap_Event_Get_Index", mEventGetIndex.ToString());
            // Saving the claim time here restarts the wait for the next box from now.
            csPlayerSecure.GetInstance().SetString("WorldMap_Event_Box_ServerTime", csTimerCheckedUtill.GetInstance().GetTime().ToString());

            if(mEventGetIndex >= 4)
            {
                mEventBoxButton.SetActive(false);
                mEventBoxTime.text = "00:00";
            }
            else
            {
                // The next wait comes from the list: after the second claim the index is 2, giving
                // 3600.
                mEventRemaining = mEventGetTime[mEventGetIndex];

                mEventBoxButton.SetActive(false);
                mEventBoxTime.text = csStringUtill.GetChangeToTimeString(mEventRemaining);

            if(IsInvoking("EventBoxTimeRefresh") == false) Invoke("EventBoxTimeRefresh", 1.0f);   
            }
            
            RefreshCash();
        }
    }

    public void RefreshWorldMap()
    {
        RefreshEventBoxTimeSetting();

        string _stateMaxMap = csPlayerSecure.GetInstance().GetString("MAX_MAP_LEVEL");
        if(_stateMaxMap == string.Empty) _stateMaxMap = "1";
        int _stateMaxInt = int.Parse(_stateMaxMap);

        // The open animation for the newest map plays only once, tracked by
        // "MapOpenEffectState_n". Triggers are numbered from the map level minus one, so map 3
        // uses "Open_2" or "Default_2".
        if(_stateMaxInt>1)
        {
            string _mapEffectState = csPlayerSecure.GetInstance().GetString("MapOpenEffectState_"+_stateMaxInt);

            if(_mapEffectState != "Y")
            {
                if(_stateMaxInt == 2)
                {
                    string _review = csPlayerSecure.GetInstance().GetString("Review_State");

                    if(_review != "END")
                    {
                        mReviewState = true;
                    }
                }

                // Blocks the buttons until the animation reports "ClearEnd" through Listener.
                mAnimState = true;
                mMapAnim.SetTrigger("Open_"+(_stateMaxInt-1));

                csPlayerSecure.GetInstance().SetString("MapOpenEffectState_"+_stateMaxInt, "Y");
            }
            else
            {
                mMapAnim.SetTrigger("Default_"+(_stateMaxInt-1));
            }
        }

        int _fullStage = 0;

        // The first _stateMaxInt map objects are switched on and their stage levels summed; flags
        // are hidden in both branches.
        for(int i=0; i<mOnObjList.Count; i++)
        {
            if(i<_stateMaxInt)
            {
                mOnObjList[i].SetActive(true);
    
                string _stageInfo = csPlayerSecure.GetInstance().GetString("MAX_STAGE_LEVEL_"+(i+1));
                if(_stageInfo == string.Empty) _stageInfo = "1";
                int _stageInfoInt = int.Parse(_stageInfo);

                mFlagObjList[i].SetActive(false);

                _fullStage += _stageInfoInt;
            }
            else
            {
                mOnObjList[i].SetActive(false);
                mFlagObjList[i].SetActive(false);
            }
        }

        // Each map starts at stage 1, so one is subtracted per open map (at most 6), leaving only
        // stages gained. Levels 15 and 6 on two maps give 21 - 2 = 19.
        if(_stateMaxInt>6) _stateMaxInt = 6;
        _fullStage -= _stateMaxInt;

        int _honorResult = _fullStage;
        // For each full 10 stages gained, a bonus of 50 + (int)(i*10*0.05) is added, with i
        // counting down from the number of tens. Tracing 25: the bonus count is 2; i=2 adds 51 and
        // i=1 adds 50, for 25 + 101 = 126 honor.
        int _bounusStage = _fullStage / 10;
        
        for(int i=_bounusStage; i>0; i--)
        {
            _honorResult += 50 + (int)(i*10*0.05f);
        }


        mFullStageText.text = LO.UILabelString("Text844").Replace("[VALUE]", _fullStage.ToString());
        // The reset handlers read the honor back from this text, so it must be refreshed before
        // any reset.
        mHonorGetText.text = _honorResult.ToString();

        RefreshCash();
    }

    public void ButtonActionSelectMap(int _index)
    {
        if(mAnimState == false)
        {
            csBGMManager.PlayEffect("Sound_Button00");

            // An open map shows its info popup with the 1-based map number. A locked map at index
            // 1–5 shows its own lock message; any other locked index shows nothing.
            if(mOnObjList[_index].activeSelf == true)
            {
                mMapInfoPopup.ShowMapInfoPopup(_index+1);
            }
            else
            {
                if(_index == 1)
                {
                    mPopupController.ShowSystemPopup(LO.UILabelString("Text1382"));   
                }
                else if(_index == 2)
                {
                    mPopupController.ShowSystemPopup(LO.UILabelString("Text1383"));   
                }
                else if(_index == 3)
                {
                    mPopupController.ShowSystemPopup(LO.UILabelString("Text1384"));   
                }
                else if(_index == 4)
                {
                    mPopupController.ShowSystemPopup(LO.UILabelString("Text1385"));   
                }
                else if(_index == 5)
                {
                    mPopupController.ShowSystemPopup(LO.UILabelString("Text1386"));   
                }
            }
        }
    }

    public void ButtonActionResetPopup(bool _state)
    {
        if(mAnimState == false)
        {
            csBGMManager.PlayEffect("Sound_Button00");

            mResetObj.SetActive(_state);
            RefreshCash();
        }
    }

    public void ButtonActionMapReset()
    {
        if(mAnimState == false)
        {
            csBGMManager.PlayEffect("Sound_Button00");

            // Takes the honor that RefreshWorldMap last wrote into mHonorGetText.
            int _honorResult = int.Parse(mHonorGetText.text);

            if(_honorResult>0)
            {
                csBGMManager.PlayEffect("Sound_Reset00");

                // Resets stage level and stage position on maps 1–6; "MAX_MAP_LEVEL" is not
                // touched, so opened maps stay open.
                for(int i=1; i<=6; i++)
                {
                    csPlayerSecure.GetInstance().SetString("MAX_STAGE_LEVEL_"+i, "1");
                    csPlayerSecure.GetInstance().SetString("Stage_Pos_Index_"+i, "0");
                }

                // Honor is granted before RefreshWorldMap recomputes it. With every level back at
                // 1 it drops to 0, so another reset is refused with "Text960".
                csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR, (BigInteger)int.Parse(mHonorGetText.text));
                RefreshWorldMap();

                ButtonActionResetPopup(false);

                mResetResultPopup.SetActive(true);
                mResetResultText.text = LO.UILabelString("Text1092").Replace("[VALUE]", _honorResult.ToString());
                mResetResultText_1.text = _honorResult.ToString();
            }
            else
            {
                mPopupController.ShowSystemPopup("Text960");
            }
        }
    }

    public void ButtonActionGemReset()
    {
        if(mAnimState == false)
        {
            csBGMManager.PlayEffect("Sound_Button00");

            int _honorResult = int.Parse(mHonorGetText.text);

            if(_honorResult>0)
            {
                BigInteger _gemValue = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, true);

                // Needs at least 60 gems. The confirmation popup is given this object and the tag
                // "ResetGem", which arrives in Listener when confirmed.
                if(_gemValue>=60)
                {
                    mPopupController.ShowNoticeCashPopup("Text962", "Text961", "GemRuby", "60", this, "ResetGem", "Ui_Bg");
                    ButtonActionResetPopup(false);
                }
                else
                {
                    mPopupController.ShowSystemPopup("Text999");
                }
            }
            else
            {
                mPopupController.ShowSystemPopup("Text960");
            }
        }
    }

    // Listener _tag ..
    public override void Listener(string _tag, Dictionary<string, string> _info = null)
    {
        if(_tag == "ResetGem")
        {
            csBGMManager.PlayEffect("Sound_Reset00");

            // Takes the 60 gems shown in the confirmation before paying out.
            csCashItemInfoManager.GetInstance().SubItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, (BigInteger)60, true);

            // Unlike the honor reset, only stage levels are reset here; "Stage_Pos_Index_n" keeps
            // its value.
            for(int i=1; i<=6; i++)
            {
                csPlayerSecure.GetInstance().SetString("MAX_STAGE_LEVEL_"+i, "1");
            }

            // Read before RefreshWorldMap runs below, since that recomputes the text to 0; the
            // payout is doubled, so 126 becomes 252.
            int _honorResult = int.Parse(mHonorGetText.text);
            _honorResult *= 2;

            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR, (BigInteger)_honorResult);

            mResetResultPopup.SetActive(true);
            mResetResultText.text = LO.UILabelString("Text1092").Replace("[VALUE]", _honorResult.ToString());
            mResetResultText_1.text = _honorResult.ToString();
            
            ButtonActionResetPopup(false);
            RefreshWorldMap();
        }
        else if(_tag == "ResetGemCancel")
        {
            ButtonActionResetPopup(true);
        }
        else if(_tag == "ClearEnd")
        {
            if(mReviewState == true)
            {
                mPopupController.ShowReviewPopup();
            }

            // The open animation has finished, so the buttons work again.
            mAnimState = false;

            List<string> _keyStr = new List<string>();
            List<string> _valueStr = new List<string>();

            _keyStr.Add("Key");
            
            string _clearStateMap = csPlayerSecure.GetInstance().GetString("MAX_MAP_LEVEL");
            if(_clearStateMap == string.Empty) _clearStateMap = "1";
            int _clearClearMapInt = int.Parse(_clearStateMap);

            // "MAX_MAP_LEVEL" already points at the newly opened map, so one less gives the map
            // just cleared. Level 3 leads to "map_002_1".
            _clearClearMapInt--;

            string _splitKey = "map_"+(_clearClearMapInt.ToString()).PadLeft(3, '0')+"_1";
            string _mapKeyType = csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Map, _splitKey, "map_grade");

            // Box keys awarded are map_grade × 2 truncated: a grade of "1.5" gives 3 keys.
            int _splitResult = (int)(float.Parse(_mapKeyType)*2);
            
            _valueStr.Add(_splitResult.ToString());

            mPopupController.ShowItemReceviePopup(_keyStr, _valueStr, "Text1290", "Text1298");

            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY, (BigInteger)_splitResult);
        }
    }

    public void ButtonActionResetResultClose()
    {
        if(mAnimState == false)
        {
            csBGMManager.PlayEffect("Sound_Button00");

            mResetResultPopup.SetActive(false);
        }
    }

    public void ButtonActionInfoObj(bool _state)
    {
        if(mAnimState == false)
        {
            csBGMManager.PlayEffect("Sound_Button00");

            mMapInfoObj.gameObject.SetActive(_state);

            if(_state == true)
            {
                // Always shows the chances for map "1", stage "1".
                mMapInfoObj.ShowBoxInfo("1", "1");
            }
            else
            {
                // Hiding the box info panel turns mMapInfoPopup's default effect back on.
                mMapInfoPopup.mDefaultEff.SetActive(true);
            }
        }
    }

    public override void ButtonActionClose(bool _popup = false)
    {
        if(mAnimState == false)
        {
            // Closing is ignored during the open animation; afterward the village bottom UI is
            // refreshed.
            base.ButtonActionClose(_popup);

            csVillageGameController.GetVillageContrller().mUIBottomController.RefreshState();
        }
    }

    public void RefreshCash()
    {
        mGoldText.text = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, false).ToString();

        BigInteger _gemCash = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, false);
        BigInteger _gemFreeCash = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEMFREE, false);

        int _gemFreeMax = int.Parse(csLabManager.GetLabItemValue("lab_item_10"));
      
        mGemText.text = _gemCash.ToString();
        // Shows free gems against the "lab_item_10" cap, such as "120/200", with the "/cap" part
        // in white.
        mRubyText.text = _gemFreeCash.ToString() + "<color=#FFFFFFFF>/"+_gemFreeMax+"</color>";

        mHonorText.text = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR, false).ToString();
    }

    public void ButtonActionShop(string _type)
    {
        // Gold and gem go to shop page 2, honor and ruby to page 0. Unlike most handlers there is
        // no sound and no mAnimState check.
        if(_type == "Gold" || _type == "Gem")
        {
            mPopupController.ShowShopPopup(2);
        }
        else if(_type == "Honor" || _type == "Ruby")
        {
            mPopupController.ShowShopPopup(0);
        }
    }

    public void ButtonActionEventBoxInfo(bool _state)
    {
        if(mAnimState == false)
        {
            csBGMManager.PlayEffect("Sound_Button00");

            mEventBoxInfObj.SetActive(_state);
        }
    }

    public void ButtonActionResetInfo(bool _state)
    {
        // Toggles the reset honor info panel even while the open animation plays.
        mMapResetHonorInfo.SetActive(_state);
    }
}
