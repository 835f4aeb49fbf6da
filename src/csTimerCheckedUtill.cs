/*
 * Keeps a second-by-second server clock in one persistent singleton. GetInstance creates it and
 * requests the server time over HTTP; until that arrives (mUpdate false), Update retries every
 * mGetServerTime seconds. Once running, each real second advances mServerTime and the local
 * hh:mm:ss clock, drives periodic date refreshes and full saves, feeds achievement and package
 * play time, and expires time-limited states such as premium, gem-use, wanted dungeon and beginner
 * period. DateRefresh resets daily values when the server date changes. OnApplicationPause and
 * GetTime add the time spent in the background.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class csTimerCheckedUtill : MonoBehaviour {
    
    public static csTimerCheckedUtill _instance;
    /// <summary>
    /// Server time in seconds, advanced by one per tick. A value of 0 means not yet received, which
    /// GetTimeFormServer requires before it accepts a reply.
    /// </summary>
    public int mServerTime;
    /// <summary>
    /// False until the server time arrives; switches Update from retry polling to per-second
    /// ticking.
    /// </summary>
    public bool mUpdate;
    /// <summary>
    /// Tick length in real seconds.
    /// </summary>
    public float mTime = 1.0f;
    
    /// <summary>
    /// realtimeSinceStartup of the last tick or poll, shared by both Update branches and GetTime.
    /// </summary>
    public float mUpdateTime;
    /// <summary>
    /// Set by CurrentTimeSetting, so the hh:mm:ss clock advances only after the first successful
    /// DateRefresh.
    /// </summary>
    bool mCurrentTimeState;
    public int mHour;
    public int mMinute;
    public int mSecond;
    
    /// <summary>
    /// Retry interval in seconds for the server-time request while mUpdate is false.
    /// </summary>
    public float mGetServerTime = 30f;
    /// <summary>
    /// Set when the app goes to the background; cleared by GetTime once the elapsed time is added.
    /// </summary>
    public bool mPause;

    /// <summary>
    /// Server time of the last wanted special dungeon roll; 0 disables the 30-minute reroll check
    /// in Update.
    /// </summary>
    public int mWantedServerTime;
    /// <summary>
    /// Countdown in ticks to the next DateRefresh, reset to 600, which is ten minutes.
    /// </summary>
    public int mDateRefresh = 600;

    /// <summary>
    /// Premium card end time, loaded lazily from PremiumCard_ServerTime; 0 means not loaded.
    /// </summary>
    public int mPremiumEndTime;

    /// <summary>
    /// Countdown to a full server save: 1800 ticks normally, retried after 30 ticks when there is
    /// no village controller.
    /// </summary>
    public int mAllDataSaveTime = 1800;

    /// <summary>
    /// Start of the current gem-use event period; 0 disables the 150-hour reset.
    /// </summary>
    int mGemUseServerTime;

    /// <summary>
    /// Play-time thresholds in seconds, from 5 minutes to 24 hours, indexed by LuciferPackGetIndex.
    /// </summary>
    List<int> mGetLuciferTimeList = new List<int>()
    {
        5 * 60,
        30 * 60,
        2 * 60 * 60,
        4 * 60 * 60,
        8 * 60 * 60,
        24 * 60 * 60
    };

    /// <summary>
    /// Beginner period start, loaded from Beginner_Server_Time; 0 means not loaded yet.
    /// </summary>
    int mBeginerrTime;

    /// <summary>
    /// Optional popup, refreshed when the gem-use period resets.
    /// </summary>
    public csPopupGemUseController mGemUseController;

    void Awake()
    {
        // Keeps the clock alive across scene loads.
        GameObject.DontDestroyOnLoad(transform.gameObject);

    }

    /// <summary>
    /// Creates the singleton on first use and starts the server-time request through CustomInit;
    /// later calls return the same instance. Awake does not set _instance, so a component placed in
    /// a scene is not registered by it.
    /// </summary>
    public static csTimerCheckedUtill GetInstance()
    {
        if (_instance == null)
        {
            GameObject lManager = new GameObject("TimerCheckedUtill");
            lManager.AddComponent<csTimerCheckedUtill>();
            _instance = lManager.GetComponent<csTimerCheckedUtill>();

            _instance.CustomInit();
        }

        return _instance;
    }
    public void CustomInit()
    {
        GetServerTime(); 
    }



    /// <summary>
    /// While mUpdate is false, this only polls the server every mGetServerTime seconds. Afterwards
    /// it runs one tick of work each time at least mTime real seconds have passed since the last
    /// tick. The beginner-period check runs on every frame, outside the tick.
    /// </summary>
    void Update()
    {
        if (mUpdate)
        {
            // If resuming did not already clear mPause, the background time is added here before
            // ticking.
            if (mPause)
                GetTime();

            float lDiffTime = Time.realtimeSinceStartup - mUpdateTime;

            // Only one tick is counted per frame, and mUpdateTime resets to now, so a 2.5 s frame
            // advances mServerTime by 1.
            if (lDiffTime >= mTime)
            {
                mUpdateTime = Time.realtimeSinceStartup;
                mGetServerTime += 1;
                mServerTime++;

                mDateRefresh -= 1;

                // Every 600 ticks, about ten minutes, the server date and wall clock are fetched
                // again.
                if(mDateRefresh <= 0)
                {
                    mDateRefresh = 600;
                    DateRefresh();
                }


                mAllDataSaveTime -= 1;

                // A full save happens only while the village controller exists; elsewhere it is
                // retried 30 ticks later.
                if(mAllDataSaveTime <= 0)
                {
                    if (csVillageGameController.GetVillageContrller())
                    {
                        mAllDataSaveTime = 1800;
                        csDataReadWriteManager.GetInstance().SaveDataAll_Server(false);
                    }
                    else
                        mAllDataSaveTime = 30;
                }

                CurrentTimeRefresh();

                // Feeds the play-time achievement and the Lucifer package timer one second per
                // tick.
                csAchieveManager.AddAchieveValue("achievement_2_01", 1);
                AddLuciferTime(1);


                // Rerolls the wanted special dungeon 1800 s after the last roll; a roll at 10000
                // rerolls when mServerTime reaches 11800.
                if (mWantedServerTime > 0 && mServerTime >= mWantedServerTime + (30*60))
                {
                    mWantedServerTime = mServerTime;
                    WantedSpecialDungeonSetting();
                }


                // The premium end time is read once, then compared on each tick. Expiry is applied
                // only while the village controller exists, so its left icons can be refreshed at
                // the same moment.
                string lPremiumState = csPlayerSecure.GetInstance().GetString("PremiumCard_Buy_State");
                if(lPremiumState == "Y")
                {
                    if(mPremiumEndTime == 0)
                    {
                        string lEndTime = csPlayerSecure.GetInstance().GetString("PremiumCard_ServerTime");
                        if (lEndTime != string.Empty)
                            mPremiumEndTime = int.Parse(lEndTime);
                    }
                    else
                    {
                        if(mPremiumEndTime <= mServerTime && csVillageGameController.GetVillageContrller())
                        {
                            csPlayerSecure.GetInstance().SetString("PremiumCard_Buy_State", "N");
                            csVillageGameController.GetVillageContrller().LeftIconPackSetting();
                        }
                    }
                }
                
                if(mGemUseServerTime > 0)
                {
                    // 150 hours is 540000 seconds. Once that has passed since the period start,
                    // the period restarts at the current time, and the event count and the five
                    // reward states are cleared.
                    if(mGemUseServerTime + (60 * 60 * 150) <= mServerTime)
                    {
                        csPlayerSecure.GetInstance().SetString("GemUseServerTime", mServerTime.ToString());
                        mGemUseServerTime = mServerTime;

                        csPlayerSecure.GetInstance().SetString("GemUseEventCount", "0");

                        csPlayerSecure.GetInstance().SetString("Gem_Use_Get_State_0", "N");
                        csPlayerSecure.GetInstance().SetString("Gem_Use_Get_State_1", "N");
                        csPlayerSecure.GetInstance().SetString("Gem_Use_Get_State_2", "N");
                        csPlayerSecure.GetInstance().SetString("Gem_Use_Get_State_3", "N");
                        csPlayerSecure.GetInstance().SetString("Gem_Use_Get_State_4", "N");

                        if (mGemUseController != null)
                            mGemUseController.RefresehList();
                    }
                }
            }

            // The beginner period ends 86400 s (24 hours) after Beginner_Server_Time; the stored
            // state End stops further checks.
            string lBeginerrState = csPlayerSecure.GetInstance().GetString("Beginerr_State");
            if (lBeginerrState != "End")
            {
                if(mBeginerrTime == 0)
                {
                    string lBeginerrtime = csPlayerSecure.GetInstance().GetString("Beginner_Server_Time");
                    if(lBeginerrtime != string.Empty)
                    {
                        mBeginerrTime = int.Parse(lBeginerrtime);
                    }
                }
                else
                {
                    if(mBeginerrTime + (60 * 60 * 24) <= mServerTime)
                    {
                        csPlayerSecure.GetInstance().SetString("Beginerr_State", "End");
                    }
                }
            }
        }
        else
        {
            // Before the server time is known, the request is retried every mGetServerTime
            // seconds.
            float lGetServerTime = Time.realtimeSinceStartup - mUpdateTime;

            if (lGetServerTime >= mGetServerTime)
            {
                mUpdateTime = Time.realtimeSinceStartup;

                GetServerTime();
            }
        }
    }

    /// <summary>
    /// Advances the local hh:mm:ss by one second with carries, so 23:59:59 becomes 00:00:00. Does
    /// nothing until CurrentTimeSetting has run.
    /// </summary>
    void CurrentTimeRefresh()
    {
        if(mCurrentTimeState)
        {
            bool lChecked = false;
            bool lCheckedHour = false;
            mSecond++;
            if (mSecond >= 60)
            {
                lChecked = true;
                mSecond = 0;
            }

            if (lChecked)
            {
                mMinute++;
                if (mMinute >= 60)
                {
                    mMinute = 0;
                    lCheckedHour = true;
                }
            }

            if (lCheckedHour)
            {
                mHour++;
                if (mHour == 24)
                {
                    mHour = 0;
                }
            }
        }
    }

    /// <summary>
    /// Seconds left until midnight by the local clock. At 23:59:00 it gives 60 + 0 + 0 = 60; at
    /// 00:00:00 it gives 60 + 59*60 + 23*3600 = 86400.
    /// </summary>
    public int MidnightRemainingTime()
    {
        int lSecond = 60 - mSecond;
        int lMinute = (59 - mMinute);
        int lHour = (23 - mHour);
        int lTotalTime = lSecond + (lMinute * 60) + (lHour * 3600);

        return lTotalTime;
    }

    /// <summary>
    /// Asks the server for the date and time and, on success, sets the local clock. If the date
    /// differs from the stored ServerDate, it records Yesterday and resets the daily counters and
    /// states. RefreshDate is W while the reply is processed, Y once the clock is set, and N on
    /// failure.
    /// </summary>
    public void DateRefresh()
    {
        

        csSolrofenHttpManager.GetInstance().GetServerDate((jsonResult, isSuccess) =>
        {
            if (isSuccess)
            {
                csPlayerSecure.GetInstance().SetString("RefreshDate", "W");

                string lDate = jsonResult.GetField("DATE").str;
                string lTime = jsonResult.GetField("TIME").str;
                // TIME is split as hh:mm:ss; fewer than three parts would throw when indexed.
                string[] lTimeSplit = lTime.Split(':');

                string lHour = lTimeSplit[0];
                string lMin = lTimeSplit[1];
                string lSec = lTimeSplit[2];
                CurrentTimeSetting(lHour, lMin, lSec);
                csPlayerSecure.GetInstance().SetString("RefreshDate", "Y");

                string lServerDateKey = csPlayerSecure.GetInstance().GetString("ServerDate");
                csPlayerSecure.GetInstance().SetString("Login_ServerDate", lDate);

                // Only the first successful refresh after a date change resets daily data; later
                // refreshes on the same date skip this block.
                if (!lDate.Equals(lServerDateKey))
                {
                    csPlayerSecure.GetInstance().SetString("ServerDate", lDate);
                    csPlayerSecure.GetInstance().SetString("Yesterday", lServerDateKey);


                    csPlayerSecure.GetInstance().SetString("BossNewIconState", "Y");
                    csPlayerSecure.GetInstance().SetString("WorldMap_Event_Get_Index", "0");
                    csPlayerSecure.GetInstance().SetString("GetPremiumCard", "N");
                    csPlayerSecure.GetInstance().SetString("GetLifeTime", "N");
                    csPlayerSecure.GetInstance().SetString("ShopAdRefresState", "Y");
                    csPlayerSecure.GetInstance().SetString("BoxDungeon_Enter_Count", "2");
                    csPlayerSecure.GetInstance().SetString("Box_Dun_Recharge_Count", "0");

                    // Attendance advances only if the previous day's reward was claimed. A count
                    // of 7 wraps to 1, and a missing count is treated as 1 and becomes 2.
                    string lAttendState = csPlayerSecure.GetInstance().GetString("Attend_Get_State");
                    if (lAttendState == "Y")
                    {
                        string lCount = csPlayerSecure.GetInstance().GetString("Attend_Count");
                        if (lCount == string.Empty)
                            lCount = "1";

                        int lIntCount = System.Int32.Parse(lCount);
                        lIntCount += 1;

                        if (lIntCount > 7)
                            lIntCount = 1;

                        csPlayerSecure.GetInstance().SetString("Attend_Count", lIntCount.ToString());
                    }

                    csPlayerSecure.GetInstance().SetString("Attend_Get_State", "N");
                    csPlayerSecure.GetInstance().SetString("Attend_Get_Village_State", "N");
                    csPlayerSecure.GetInstance().SetString("GetAttendReward", "N");

                    csPlayerSecure.GetInstance().SetString("Free_Normal_Pick_Count", "0");

                    csPlayerSecure.GetInstance().SetString("WorldMap_Event_Box_ServerTime", mServerTime.ToString());

                    csPlayerSecure.GetInstance().SetString("Current_Boss_Stage", "boss_dun_01");
                    csPlayerSecure.GetInstance().SetString("BossDungeon_Reward_State", "Y");

                    // Main and assistant heroes both get BossBattleState Y, written back through
                    // SetHeroInfo.
                    List<string> lMainKeyList = csHeroInfoManager.GetEnableHeroKeyList(true);
                    for (int i = 0; i < lMainKeyList.Count; i++)
                    {
                        Dictionary<string, string> lKeyDic = csHeroInfoManager.GetHeroInfo(lMainKeyList[i]);
                        if (lKeyDic != null)
                        {
                            lKeyDic["BossBattleState"] = "Y";
                            csHeroInfoManager.SetHeroInfo(lMainKeyList[i], lKeyDic);
                        }

                    }

                    List<string> lAssKeyList = csHeroInfoManager.GetEnableHeroKeyList(false);
                    for (int i = 0; i < lAssKeyList.Count; i++)
                    {
                        Dictionary<string, string> lKeyDic = csHeroInfoManager.GetHeroInfo(lAssKeyList[i]);
                        if (lKeyDic != null)
                        {
                            lKeyDic["BossBattleState"] = "Y";
                            csHeroInfoManager.SetHeroInfo(lAssKeyList[i], lKeyDic);
                        }
                    }

                    if (csVillageGameController.GetVillageContrller())
                        csVillageGameController.GetVillageContrller().BossDungeonReward();

                    // Resets the clear states of monster_01 through monster_12.
                    for (int i = 1; i <= 12; i++)
                    {
                        csPlayerSecure.GetInstance().SetString("monster_" + i.ToString().PadLeft(2, '0') + "_Clear_State", "N");
                    }

                    if (csVillageGameController.GetVillageContrller())
                        csVillageGameController.GetVillageContrller().LeftIconPackSetting();

                    // Copies the current PvP wanted value into the AGO_PVPWANTED slot before the
                    // PvP daily counters are cleared.
                    BigInteger lBigInt = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_PVPWANTED, false);
                    
                    csCashItemInfoManager.GetInstance().SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_AGO_PVPWANTED, lBigInt);

                    csPlayerSecure.GetInstance().SetString("PvpShop_Item_Buy_Count_0", "0");
                    csPlayerSecure.GetInstance().SetString("PvpShop_Item_Buy_Count_1", "0");
                    csPlayerSecure.GetInstance().SetString("PvpShop_Item_Buy_Count_2", "0");
                    csPlayerSecure.GetInstance().SetString("PvpShop_Item_Buy_Count_3", "0");
                    csPlayerSecure.GetInstance().SetString("PvpShop_Item_Buy_Count_4", "0");
                    csPlayerSecure.GetInstance().SetString("PvpShop_Item_Buy_Count_5", "0");
                    csPlayerSecure.GetInstance().SetString("PvpShop_Item_Buy_Count_6", "0");
                    csPlayerSecure.GetInstance().SetString("PvpDayGetPoint", "0");

                    string lDayQuestKey = "dayquest_";
                    // Clears the state and count of dayquest_01 through dayquest_08.
                    for (int i = 1; i <= 8; i++)
                    {
                        csPlayerSecure.GetInstance().SetString(lDayQuestKey + i.ToString().PadLeft(2, '0') + "_State", "N");
                        csCashItemInfoManager.GetInstance().SetItemCount(lDayQuestKey + i.ToString().PadLeft(2, '0'), new BigInteger(0));
                    }
                }


                // Runs on every successful refresh. On the same date, a village claim keeps the
                // attendance flags at Y; after a date change this state was just set to N, so
                // nothing happens.
                string lGetAttendVillage = csPlayerSecure.GetInstance().GetString("Attend_Get_Village_State");
                if(lGetAttendVillage == "Y")
                {
                    csPlayerSecure.GetInstance().SetString("Attend_Get_State", "Y");
                    csPlayerSecure.GetInstance().SetString("GetAttendReward", "Y");
                }
                
            }
            else
            {
                csPlayerSecure.GetInstance().SetString("RefreshDate", "N");
            }
            
        });
    }

    /// <summary>
    /// True for carrier data or local network reachability, and false when the network is not
    /// reachable.
    /// </summary>
    public bool CheckNetwork()
    {
        NetworkReachability lReval = Application.internetReachability;

        if ((lReval == NetworkReachability.ReachableViaCarrierDataNetwork) || (lReval == NetworkReachability.ReachableViaLocalAreaNetwork))
            return true;

        return false;
    }

    public void GetServerTime()
    {
        StartCoroutine(GetTimeFormServer());
    }

    /// <summary>
    /// Requests the time over HTTP and parses the body as an integer. A reply is accepted only
    /// while mServerTime is 0, so the first success wins and later polls do nothing. A non-numeric
    /// body makes Int32.Parse throw and ends the coroutine.
    /// </summary>
    public IEnumerator GetTimeFormServer()
    {
        string lTimeUrl = csStaticGameSetting.Valvivel_TimeServer + "/project/api/checkusertime.php";
        WWW www = new WWW(lTimeUrl);
        yield return www;

        
        if (www.text != string.Empty && mServerTime == 0)
        {
            string lResult = www.text;

            Debug.Log("ServerTimeGet ======= " + lResult);

            mServerTime = System.Int32.Parse(lResult);

            csPlayerSecure.GetInstance().SetString("ServerTime", "Time_" + lResult);

            mUpdate = true;
        }
        
    }

    /// <summary>
    /// Loads the last wanted-dungeon roll time, which enables the reroll check in Update, and
    /// stamps the world-map event box time if it was never set.
    /// </summary>
    public void ServerTimeCheckEvent()
    {
        string lWantedSpecialTime = csPlayerSecure.GetInstance().GetString("Wanted_Special_Dugeon_Time");
        if (lWantedSpecialTime != string.Empty)
            mWantedServerTime = System.Int32.Parse(lWantedSpecialTime);


        string lEventTime = csPlayerSecure.GetInstance().GetString("WorldMap_Event_Box_ServerTime");
        if (lEventTime == string.Empty)
            csPlayerSecure.GetInstance().SetString("WorldMap_Event_Box_ServerTime", mServerTime.ToString());
    }

    /// <summary>
    /// Marks the pause, and on return adds the time spent in the background before the next tick
    /// restarts the second counter.
    /// </summary>
    void OnApplicationPause(bool _pause)
    {
        // A pause is recorded only once the clock is running.
        if (_pause && mUpdate)
        {
            mPause = true;
        }
        else if (!_pause)
        {
            GetTime();
        }
    }
    
    /// <summary>
    /// On resume after a pause, adds the whole seconds elapsed since the last tick to mServerTime
    /// and saves it. It feeds the same amount to the achievement and the Lucifer timer, so 125.7 s
    /// away adds 125. Returns the current server time in every case.
    /// </summary>
    public int GetTime()
    {
        if (mPause && mUpdate)
        {
            mPause = false;
            float lChangeTime = Time.realtimeSinceStartup - mUpdateTime;

            if (lChangeTime >= mTime)
            {
                mServerTime += (int)lChangeTime;
                csPlayerSecure.GetInstance().SetString("ServerTime", "Time_" + mServerTime.ToString());
                mUpdateTime = Time.realtimeSinceStartup;

                csAchieveManager.AddAchieveValue("achievement_2_01", (int)lChangeTime);
                AddLuciferTime((int)lChangeTime);
            }
        }

        return mServerTime;
    }

    /// <summary>
    /// Loads the stored gem-use period start, or starts a new period at the current server time if
    /// none is stored. With no stored value and no server time yet, nothing changes.
    /// </summary>
    public void GemUseTimeSetting()
    {
        string lGemUseServerTime = csPlayerSecure.GetInstance().GetString("GemUseServerTime");
        if(lGemUseServerTime != string.Empty)
        {
            mGemUseServerTime = int.Parse(lGemUseServerTime);
        }
        else if(mServerTime > 0)
        {
            csPlayerSecure.GetInstance().SetString("GemUseServerTime", mServerTime.ToString());
            mGemUseServerTime = mServerTime;
        }
    }

    /// <summary>
    /// Seconds left of the 540000 s period, floored at 0; with 539000 s elapsed, 1000 remain.
    /// </summary>
    public int GetGemUseRemainingTime()
    {
        int lGetGemuseTime = (60 * 60 * 150) - (mServerTime - mGemUseServerTime);
        if (lGetGemuseTime <= 0)
            lGetGemuseTime = 0;

        return lGetGemuseTime;
    }

    /// <summary>
    /// For a bought package, counts play time toward the threshold at LuciferPackGetIndex. Once the
    /// next count would pass that threshold, the stored count stops growing and the village left
    /// icons are refreshed on each call. Lucifer_Play_Time must hold a number, or int.Parse throws.
    /// </summary>
    void AddLuciferTime(int _add)
    {
        string lBuyState = csPlayerSecure.GetInstance().GetString("LuciferPackage_Buy_State");
        if (lBuyState == "Y")
        {
            string lIndex = csPlayerSecure.GetInstance().GetString("LuciferPackGetIndex");
            if (lIndex == string.Empty)
                lIndex = "0";

            int lCheckingIndex = int.Parse(lIndex);
            // An index past the six thresholds stops the counting.
            if (lCheckingIndex < mGetLuciferTimeList.Count)
            {
                int lPlayTime = int.Parse(csPlayerSecure.GetInstance().GetString("Lucifer_Play_Time"));
                lPlayTime++;

                if(lPlayTime <= mGetLuciferTimeList[lCheckingIndex])
                {
                    csPlayerSecure.GetInstance().SetString("Lucifer_Play_Time", lPlayTime.ToString());
                }
                else
                {
                    if (csVillageGameController.GetVillageContrller())
                        csVillageGameController.GetVillageContrller().LeftIconPackSetting();
                }
            }
                

        }
    }

    /// <summary>
    /// Stamps the roll time, then picks a random index from the underscore-separated
    /// Wanted_Clear_Index. Unity's int Random.Range excludes its maximum, so the last split element
    /// is never picked; "3_5_" splits into 3, 5 and an empty part, and the pick is 3 or 5.
    /// </summary>
    public void WantedSpecialDungeonSetting()
    {
        csPlayerSecure.GetInstance().SetString("Wanted_Special_Dugeon_Time", mServerTime.ToString());

        string[] lClearIndex = csPlayerSecure.GetInstance().GetString("Wanted_Clear_Index").Split('_');
        if (lClearIndex.Length > 1)
        {
            int lRandomIndex = Random.Range(0, lClearIndex.Length - 1);
            csPlayerSecure.GetInstance().SetString("Wanted_Special_Index", lClearIndex[lRandomIndex]);

            // Without the icon controller, WantedNewIconState is saved as Y instead.
            if(csNewIconController.GetNewIconController() != null)
            {
                string lState = csPlayerSecure.GetInstance().GetString("wanted_" + lClearIndex[lRandomIndex].PadLeft(2, '0') + "_Clear_State");
                if(lState == "Y")
                {
                    csNewIconController.GetNewIconController().WantedNewIconState(true);
                }
                else
                {
                    csNewIconController.GetNewIconController().WantedNewIconState(false);
                }
            }
            else
            {
                csPlayerSecure.GetInstance().SetString("WantedNewIconState", "Y");
            }
        }
    }
    /// <summary>
    /// Sets the local clock from the parsed parts and enables its per-second advance.
    /// </summary>
    public void CurrentTimeSetting(string _hour, string _min, string _sec)
    {
        mHour = int.Parse(_hour);
        mMinute = int.Parse(_min);
        mSecond = int.Parse(_sec);

        mCurrentTimeState = true;
    }
}
