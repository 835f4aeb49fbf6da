/*
 * Runs the village scene. On Start it resets per-run stage counters and audio volumes, then
 * refreshes the currency texts, building locks and notice icons. It also mails any pending
 * boss-dungeon, attendance and one-time compensation rewards, and picks a startup popup from a
 * priority chain. Almost all persistent state is read from and written to string flags in
 * csPlayerSecure, where "Y" usually means done or claimed, and these flags keep each reward from
 * being granted more than once. Player taps arrive through VillageButtonClick and the ButtonAction
 * handlers, which open popups, move the camera between the village and dungeon targets while
 * swapping colliders, collect mine gold, or change scene. mTotalLv, set during the refreshes,
 * gates several buildings, and a beginner countdown re-arms itself once a second through Invoke.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Valvivel.JSON;
using System.Text;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine.UI;

public class csVillageGameController : csGameController
{
    public Animator mDungeonMoveAnim;
    public ProCamera2D mProCam2D;
    public GameObject mVillageTarget;
    public GameObject mDungeonTarget;

    public Camera mInGameCam;
    public Camera mUiCam;

    public Text mGoldText;
    public Text mGemText;
    public Text mRubyText;
    public Text mHonorText;
    public Text mIncomeText;

    /// <summary>
    /// Play-time thresholds for the Lucifer pack claims, indexed by the stored LuciferPackGetIndex;
    /// LeftIconPackSetting only reads entries 0 to 4. For example, at index 2 the button shows once
    /// Lucifer_Play_Time reaches 7200.
    /// </summary>
    private List<int> mGetTimeList = new List<int>() { 300, 1800, 7200, 14400, 28800 };

    public GameObject mLuciferButton;
    public GameObject mTinaButton;

    public GameObject mEventShopIcon;

    public GameObject mPremiumCardIcon;
    public Text mPremiumCardDayText;

    public GameObject mLifeTimeIcon;

    /// <summary>
    /// Colliders that VillageButtonClick and VillageScreenMove switch as one group: the left set is
    /// enabled while the camera is on the village, and the right set while it is on the dungeon
    /// side.
    /// </summary>
    public List<BoxCollider> mLeftBox = new List<BoxCollider>();
    public List<BoxCollider> mRightBOx = new List<BoxCollider>();

    /// <summary>
    /// Lock overlays matched by position to the level thresholds in RefreshLock, so this list must
    /// not hold more entries than that threshold list.
    /// </summary>
    public List<GameObject> mButtonLockList = new List<GameObject>();
    public GameObject mKingOn;

    /// <summary>
    /// Sum of main hero levels, cached by RefreshLock and RefreshVillageCashNoticeIcon.
    /// VillageButtonClick compares against this cached value, so the gates are only as current as
    /// the last refresh.
    /// </summary>
    private int mTotalLv;

    /// <summary>
    /// Seconds left on the beginner offer. StartBeginerrTime sets it, and BeginerTimer counts it
    /// down locally once per second.
    /// </summary>
    private int mRemainingTime;
    public Text mBeginerrTimeText;
    public GameObject mBeginerrButton;

    /// <summary>
    /// Cached scene instance returned by GetVillageContrller.
    /// </summary>
    public static csVillageGameController _instance = null;

    public csUIVillageBottom mUIBottomController;
    public string TestString;

    public csVillageGameController()
	{
		TestString = string.Empty;
	}
	/// <summary>
	/// Lazily finds the object named "GameController" and caches its csVillageGameController
	/// component. It returns null while no such object exists, and tries the lookup again on every
	/// call until one is found.
	/// </summary>
	public static csVillageGameController GetVillageContrller()
    {
        if (_instance == null)
        {
            GameObject obj = GameObject.Find("GameController");
            if (obj != null)
            {
                _instance = obj.GetComponent<csVillageGameController>();
            }
        }

        return _instance;
    }

    private void OnDestory()
    {
        _instance = null;
    }

    void Awake()
    {
    }

    /// <summary>
    /// Coroutine that yields on Resources.LoadAsync, so it resumes only after the load request for
    /// _file finishes; the loaded asset is not stored.
    /// </summary>
    IEnumerator PreloadRes(string _file)
    {
        yield return Resources.LoadAsync(_file);
    }

    /// <summary>
    /// Recomputes three notice icons: the collection icon, the shop icon and the income icon. The
    /// collection icon is on if the destiny check reports something new; only when it does not is
    /// the collection state consulted.
    /// </summary>
    public void RefreshVillageNoticeIcon()
    {
        bool tmpState = csDestinyManager.CheckDestinyNewIcon();

        if (tmpState == true)
        {
            csNewIconController.GetNewIconController().DicNewIconState(true);
        }
        else
        {
            tmpState = csCollectionManager.CheckCollectionState();                          // 도감 아이콘
            if (tmpState == true)
            {
                csNewIconController.GetNewIconController().DicNewIconState(true);
            }
            else
            {
                csNewIconController.GetNewIconController().DicNewIconState(false);
            }
        }

        // 상점 1시간
        int serverTime = csTimerCheckedUtill.GetInstance().GetTime();
        // An empty stored shop time means no reference point exists, so the shop icon is left as
        // it is. This method can switch the shop icon on but never off.
        string shopEquipTime = csPlayerSecure.GetInstance().GetString("Shop_Equip_ServerTime");
        if (shopEquipTime != string.Empty)
        {
            int shopTime = int.Parse(shopEquipTime);
            int time = serverTime - shopTime;
            if (time >= 60 * 60)
            {
                csNewIconController.GetNewIconController().ShopNewIconState(true);
            }
        }

        // 수입아이콘
        int totalIncome = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_INCOME);
        // Walks the achievement table in its enumeration order. iconState counts the rows already
        // visited, so it equals the zero-based position of the current row.
        Dictionary<string, Dictionary<string, string>> Achievement = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Achievement);
        int iconState = 0;
        foreach (string key in Achievement.Keys)
        {
            int income = int.Parse(Achievement[key]["income"]);
            // A row whose income threshold is met shows the icon only when the stored claim index
            // equals that row's position. For example, with Salary_Get_Index "2", the icon lights
            // when the third row's income has been reached.
            if (totalIncome >= income)
            {
                string nextIndex = csPlayerSecure.GetInstance().GetString("Salary_Get_Index");
                if(nextIndex == string.Empty)
                {
                    nextIndex = "0";
                }

                int now = int.Parse(nextIndex);
                if (now == iconState)
                {
                    csNewIconController.GetNewIconController().IncomNewIconState(true);
                    break;
                }
            }

            // Only after 16 rows pass without a match is the icon switched off. With fewer than 16
            // rows and no match, the icon keeps its previous state.
            iconState = iconState + 1;
            if(iconState == 16)
            {
                csNewIconController.GetNewIconController().IncomNewIconState(false);
            }
        }
    }

    /// <summary>
    /// Updates the hero-pick, event and beginner icons from currency counts and claim flags. The
    /// event icon is on if any of these holds, checked in order: an unclaimed gem-use bonus, the
    /// achievement flag, an unclaimed total-level reward, or the quest manager's check.
    /// </summary>
    public void RefreshVillageCashNoticeIcon()
    {
        BigInteger itemCash = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, true);
        // The hero-pick icon lights once the gem count reaches 20.
        if (itemCash >= 20)
        {
            csNewIconController.GetNewIconController().HeroPickNewIconState(true);
        }
        else
        {
            csNewIconController.GetNewIconController().HeroPickNewIconState(false);
        }

        bool gemIconState = false;
        Dictionary<string, Dictionary<string, string>> tableData = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_GemUseBouns);
        string countString = csPlayerSecure.GetInstance().GetString("GemUseEventCount");
        if (countString == string.Empty)
        {
            countString = "0";
        }

        int count = int.Parse(countString);
        // key is the zero-based position of the current bonus row, and it builds the per-row claim
        // flag "Gem_Use_Get_State_<position>". The first row whose success_value the stored use
        // count has reached, and whose flag is not "Y", ends the search.
        int key = 0;
        foreach (string a in tableData.Keys)
        {
            int valueCount = int.Parse(tableData[a]["success_value"]);
            if (count >= valueCount)
            {
                string getState = csPlayerSecure.GetInstance().GetString("Gem_Use_Get_State_" + key.ToString());
                if (getState != "Y")
                {
                    csNewIconController.GetNewIconController().EventNewIconState(true);
                    gemIconState = true;
                    break;
                }
            }
            key = key + 1;
        }

        string achieveState = csPlayerSecure.GetInstance().GetString("AchieveNewIconState");
        if(achieveState == "Y")
        {
            gemIconState = true;
        }

        if (!gemIconState)
        {
            // Total-level milestones. Position i pairs with the claim flag "TotalLv_Get_State_i",
            // and any milestone that is reached but unclaimed turns the event icon on.
            List<int> totalLv = new List<int>() {10, 30, 90, 150, 200};
            mTotalLv = csHeroInfoManager.GetTotalMainHeroLev();

            for(int i = 0; i < totalLv.Count; i++)
            {
                if(mTotalLv >= totalLv[i])
                {
                    string lvState = csPlayerSecure.GetInstance().GetString("TotalLv_Get_State_" + i.ToString());
                    if(lvState != "Y")
                    {
                        gemIconState = true;
                    }
                }
            }
        }

        if (!gemIconState)
        {
            gemIconState = csQuestManager.GetNewIcon();
        }

        // Sets the final event icon state even if the bonus loop above already switched it on, so
        // a false result here clears any earlier state.
        csNewIconController.GetNewIconController().EventNewIconState(gemIconState);

        bool beginerrState = csBeginerrManager.GetNewIcon();
        csNewIconController.GetNewIconController().BeginerrNewIconState(beginerrState);
    }

    /// <summary>
    /// Writes every currency label and then re-evaluates the currency-based icons, so callers only
    /// need this one call after a balance changes.
    /// </summary>
    public void RefreshCash()
    {
        mGoldText.text = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, false).ToString();

        BigInteger tmpMalus = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, false);
        BigInteger tmpRuby = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEMFREE, false);
        int maxCash = int.Parse(csLabManager.GetLabItemValue("lab_item_10"));

        mGemText.text = tmpMalus.ToString();
        // The free-gem label shows count over cap, with the cap taken from lab item 10 and the
        // "/cap" part in white rich-text colour. For example, 35 free gems with a cap of 100 shows
        // 35 followed by a white "/100".
        mRubyText.text = tmpRuby.ToString() + "<color=#FFFFFFFF>/" + maxCash.ToString() + "</color>";
        mHonorText.text = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR, false).ToString();
        mIncomeText.text = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_INCOME, false).ToString() + "G";
        RefreshVillageCashNoticeIcon();
    }

    /// <summary>
    /// Hides or shows each building lock by comparing the total main hero level with the threshold
    /// at the same position.
    /// </summary>
    private void RefreshLock()
    {
        //tina 10, 덴버 5, 르메르 3, 루씨 8
        List<int> lvLockInfo = new List<int>()
        { 10, 5, 3, 8 };

        mTotalLv = csHeroInfoManager.GetTotalMainHeroLev();
        for(int i = 0; i < mButtonLockList.Count; i++)
        {
            // For example, a total level of 6 unlocks positions 1 (needs 5) and 2 (needs 3) and
            // keeps positions 0 (needs 10) and 3 (needs 8) locked.
            if(mTotalLv >= lvLockInfo[i])
            {
                mButtonLockList[i].SetActive(false);
                // Unlocking position 1 also shows mKingOn. Nothing in this method hides it again.
                if(i == 1)
                {
                    mKingOn.SetActive(true);
                }
            }
            else
            {
                mButtonLockList[i].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Sets up the scene once. The stage counters are cleared first so that the next battle starts
    /// from zero. The refresh calls then run in a fixed order: RefreshLock sets mTotalLv before any
    /// click can be handled, and the reward mails are sent before the startup popup is chosen.
    /// </summary>
    void Start()
    {
        csTimerCheckedUtill.GetInstance().DateRefresh();

        csStageController.mGetGold = 0;
        csStageController.mGetItemCount[(int)ITEM_GRADE.ITEM_GRADE_COMMON] = 0;
        csStageController.mGetItemCount[(int)ITEM_GRADE.ITEM_GRADE_RARE] = 0;
        csStageController.mGetItemCount[(int)ITEM_GRADE.ITEM_GRADE_EPIC] = 0;
        csStageController.mGetItemCount[(int)ITEM_GRADE.ITEM_GRADE_LEGEND] = 0;
        csStageController.mGetItemCount[(int)ITEM_GRADE.ITEM_GRADE_MYTH] = 0;
        csStageController.mGetItemCount[(int)ITEM_GRADE.ITEM_GRADE_WONDER] = 0;
        csStageController.mGetItemCount[(int)ITEM_GRADE.ITEM_GRADE_COSMOS] = 0;
        csStageController.mGetItemKey.Clear();
        csStageController.mGetNewItemKey.Clear();
        csStageController.mAutoGetGold = true;
        csStageController.mAutoGetGoldCount = 0;
        csPlayerSecure.GetInstance().SetString("Box_Default_Give_NORMAL", "Y");

        string value = csPlayerSecure.GetInstance().GetString("BGM_STATE");
        // An empty setting counts as on, so fresh installs start with music and effects at full
        // volume.
        if (value == "Y" || value == string.Empty)
        {
            AudioController.SetCategoryVolume("BGM", 1.0f);
        }
        else
        {
            AudioController.SetCategoryVolume("BGM", 0.0f);
        }

        value = csPlayerSecure.GetInstance().GetString("EFF_STATE");
        if (value == "Y" || value == string.Empty)
        {
            AudioController.SetCategoryVolume("EFFECT", 1.0f);
        }
        else
        {
            AudioController.SetCategoryVolume("EFFECT", 0.0f);
        }

        csBGMManager.PlayBGM("BGM_00_Main");
        Time.timeScale = 1.0f;

        csPlayerController.mPlayedMemberInfo.Clear();
        csTimerCheckedUtill.GetInstance().ServerTimeCheckEvent();

        // Auto-battle and auto-mode flags are forced off on every return to the village.
        csPlayerSecure.GetInstance().SetString("Normal_Auto_Battle", "N");
        csPlayerSecure.GetInstance().SetString("Character_Auto_Mode", "N");

        if (mUIBottomController != null)
        {
            mUIBottomController.RefreshState();
        }

        RefreshCash();
        RefreshLock();
        BossDungeonReward();
        RefreshVillageNoticeIcon();
        FirstPopupSetting();
        LeftIconPackSetting();
        StartBeginerrTime();

        mEventShopIcon.SetActive(false);

        // 안내 메세지
        string decoState = csPlayerSecure.GetInstance().GetString("Update_05_08_Get_State");
        // One-time notice: it is shown only when the update flag is "Y" and the done flag is still
        // empty, and the done flag is written right after so the notice does not repeat.
        if(decoState == "Y")
        {
            string message = csPlayerSecure.GetInstance().GetString("Update_05_08_Get_State_MessageDONE");
            if(message == string.Empty)
            {
                mPopupController.ShowSystemPopup("Text1362");
                csPlayerSecure.GetInstance().SetString("Update_05_08_Get_State_MessageDONE", "Y");
            }
        }

        // 0510 패치 보상.
        string compensateState = csPlayerSecure.GetInstance().GetString("Update_05_10");
        // One-time compensation guarded by the "Update_05_10" flag. That flag is set to "Y"
        // whether or not anything was granted, so the block runs at most once per save.
        if(compensateState != "Y")
        {
            bool compensateComplete = false;

            // 1. 프리미엄카드
            string premiumState = csPlayerSecure.GetInstance().GetString("PremiumCard_Buy_State");
            if(premiumState == "Y")
            {
                csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, 300);
                csPlayerSecure.GetInstance().SetString("Update_05_10_Get", "Y");
                compensateComplete = true;
            }

            // 2. 여러 보상
            string salaryIndex = csPlayerSecure.GetInstance().GetString("Salary_Get_Index");
            if (salaryIndex == string.Empty)
            {
                salaryIndex = "0";
            }

            int index = int.Parse(salaryIndex);
            // The two thresholds overlap: a salary index of 8 or more sends both mails below, 7
            // sends only the accessory mail, and anything lower sends neither. For example, index
            // 8 produces two mails.
            if (index >= 8)
            {
                Dictionary<string, string> tmpDic6 = new Dictionary<string, string>();
                tmpDic6.Add("Key", "Weapon");
                tmpDic6.Add("Type", "Item");
                tmpDic6.Add("Per", "0-0-100-0");
                tmpDic6.Add("Grade", "EPIC");
                tmpDic6.Add("Count", "1");
                csMailController.GetMailController().SendLocalMail(null, tmpDic6, "Text1368", "Text1366", "Update_05_10");
                compensateComplete = true;
            }

            // 8 축복의후드
            if (index >= 7)
            { 
                Dictionary<string, string> tmpDic6 = new Dictionary<string, string>();
                tmpDic6.Add("Key", "Non_acc");
                tmpDic6.Add("Type", "Item");
                tmpDic6.Add("Per", "0-0-100-0");
                tmpDic6.Add("Grade", "EPIC");
                tmpDic6.Add("Count", "1");
                csMailController.GetMailController().SendLocalMail(null, tmpDic6, "Text1367", "Text1366", "Update_05_10");
                compensateComplete = true;
            }

            csPlayerSecure.GetInstance().SetString("Update_05_10", "Y");
            // The completion popup appears only if at least one grant or mail above happened.
            if (compensateComplete)
            {
                mPopupController.ShowSystemPopup("Text1364");
            }
        }
    }

    /// <summary>
    /// Sends two kinds of pending rewards as local mail: the boss-dungeon clear reward and the
    /// daily attendance reward. Each is guarded by a state flag that is reset or set after sending,
    /// which keeps a reward from being mailed twice.
    /// </summary>
    public void BossDungeonReward()
    {
        string BossDunState = csPlayerSecure.GetInstance().GetString("BossDungeon_Reward_State");
        if (BossDunState == "Y")
        {
            string cleanLevel = csPlayerSecure.GetInstance().GetString("Boss_Dungeon_Max_Level");
            if (cleanLevel == string.Empty)
            {
                // "00" is the marker for no cleared level. Both an empty value and "00" lead to
                // clearing the reward flag without sending a mail.
                cleanLevel = "00";
            }

            if (cleanLevel != "00")
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                // The reward row is looked up as "boss_dun_<level>", so the stored level must
                // match the table's key format, for example "05".
                dic = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_BossDungeon, "boss_dun_" + cleanLevel);
                Dictionary<string, Dictionary<string, string>> tmpDic = new Dictionary<string, Dictionary<string, string>>();
                Dictionary<string, string> tmpDic2 = new Dictionary<string, string>();
                string tmpHonor = dic["honor"];
                string tmpGem = dic["gem"];
                string tmpKey = dic["item_key"];

                // A gem pocket is added only when the column is not the text "NULL". Values other
                // than the two known keys get an entry with no "Key" field.
                if (dic["gem_poket"] != "NULL")
                {
                    string gemKey = dic["gem_poket"];
                    string gemValue = dic["gem_poket_cnt"];

                    if (gemKey == "gem_poket_01")
                    {
                        tmpDic2.Add("Key", "Gem_S");
                    }
                    else if (gemKey == "gem_poket_02")
                    {
                        tmpDic2.Add("Key", "Gem_M");
                    }

                    tmpDic2.Add("Type", "Gem");
                    tmpDic2.Add("Count", gemValue);
                    tmpDic.Add("GemPocek", tmpDic2);
                }

                tmpDic2 = new Dictionary<string, string>();
                tmpDic2.Add("Type", "Honor");
                tmpDic2.Add("Key", "Honor");
                tmpDic2.Add("Count", tmpHonor);
                tmpDic.Add("Honor", tmpDic2);

                // The table's "gem" column is paid out as the GemFree currency.
                tmpDic2 = new Dictionary<string, string>();
                tmpDic2.Add("Type", "GemFree");
                tmpDic2.Add("Key", "GemFree");
                tmpDic2.Add("Count", tmpGem);
                tmpDic.Add("Gem", tmpDic2);

                tmpDic2 = new Dictionary<string, string>();
                tmpDic2.Add("Type", "Key");
                tmpDic2.Add("Key", "Key");
                tmpDic2.Add("Count", tmpKey);
                tmpDic.Add("Key", tmpDic2);

                csMailController.GetMailController().SendLocalMail((_resultObject, _status) => { }, tmpDic, "Text1330", "Text1331", "BossDungeon_" + cleanLevel);
                // Resetting both the level and the flag after the mail keeps the same clear from
                // being rewarded again on the next visit.
                csPlayerSecure.GetInstance().SetString("Boss_Dungeon_Max_Level", "00");
                csPlayerSecure.GetInstance().SetString("BossDungeon_Reward_State", "N");
            }
            else
            {
                csPlayerSecure.GetInstance().SetString("BossDungeon_Reward_State", "N");
            }
        }

        // Attendance reward for the current day. It is mailed once per set of the village flag,
        // which this block turns to "Y" on both branches.
        string state = csPlayerSecure.GetInstance().GetString("Attend_Get_Village_State");
        if (state != "Y")
        {
            // 출석 보상 넣기. // 총 7일.
            string attendCount = csPlayerSecure.GetInstance().GetString("Attend_Count");
            if (attendCount == string.Empty)
            {
                attendCount = "1";
            }

            int attendIndex = int.Parse(attendCount);
            // The cycle is seven days, so any count above 7 wraps back to day 1, and an empty
            // count starts at day 1.
            if (attendIndex > 7)
            {
                attendIndex = 1;
            }

            string attendTriple = csPlayerSecure.GetInstance().GetString("Attend_Triple_State");

            Dictionary<string, string> tmpRewardDic = new Dictionary<string, string>();
            Dictionary<string, Dictionary<string, string>> tmpRewardListDic = new Dictionary<string, Dictionary<string, string>>();

            if (attendIndex == 1)
            {
                // Day 1 is three times the income, as the attendance popup shows it (three times
                // that again with the triple flag).
                int tmpCount = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_INCOME) * 3;
                if(attendTriple == "Y")
                {
                    // For example, an income of 500 gives 1500 gold, or 4500 with the triple flag.
                    tmpCount = tmpCount * 3;
                }

                tmpRewardDic.Add("Key", "Gold");
                tmpRewardDic.Add("Type", "Gold");
                tmpRewardDic.Add("Count", tmpCount.ToString());
            }
            else if (attendIndex == 2)
            {
                int tmpCount = 15;
                if (attendTriple == "Y")
                {
                    tmpCount = 45;
                }

                tmpRewardDic.Add("Key", "GemFree");
                tmpRewardDic.Add("Type", "GemFree");
                tmpRewardDic.Add("Count", tmpCount.ToString());
            }
            else if (attendIndex == 3)
            {
                int tmpCount = 1;
                if (attendTriple == "Y")
                {
                    tmpCount = 3;
                }

                tmpRewardDic.Add("Key", "Gem_S");
                tmpRewardDic.Add("Type", "Gem");
                tmpRewardDic.Add("Count", tmpCount.ToString());
            }
            else if (attendIndex == 4)
            {
                int tmpCount = 1;
                if (attendTriple == "Y")
                {
                    tmpCount = 3;
                }

                // Each hero is a separate entry with Count "1" under the keys "Mail_0", "Mail_1"
                // and so on. The triple flag therefore yields three hero entries, not one entry
                // with count 3.
                for (int i = 0; i < tmpCount; i++)
                {
                    tmpRewardDic = new Dictionary<string, string>();
                    tmpRewardDic.Add("Key", "Party");
                    tmpRewardDic.Add("Type", "Hero");
                    tmpRewardDic.Add("Grade", "EPIC-EPIC");
                    tmpRewardDic.Add("Per", "0-0-100-0-0");
                    tmpRewardDic.Add("Count", "1");
                    tmpRewardListDic.Add("Mail_" + i.ToString(), tmpRewardDic);
                }
            }
            else if (attendIndex == 5)
            {
                int tmpCount = 1;
                if (attendTriple == "Y")
                {
                    tmpCount = 3;
                }

                tmpRewardDic.Add("Key", "Stat");
                tmpRewardDic.Add("Type", "Stat");
                tmpRewardDic.Add("Count", tmpCount.ToString());
            }
            else if(attendIndex == 6)
            {
                int tmpCount = 1;
                if (attendTriple == "Y")
                {
                    tmpCount = 3;
                }

                for (int i = 0; i < tmpCount; i++)
                {
                    tmpRewardDic = new Dictionary<string, string>();
                    tmpRewardDic.Add("Key", "Party");
                    tmpRewardDic.Add("Type", "Hero");
                    tmpRewardDic.Add("Grade", "LEGEND-LEGEND");
                    tmpRewardDic.Add("Per", "0-0-0-100-0");
                    tmpRewardDic.Add("Count", "1");
                    tmpRewardListDic.Add("Mail_" + i.ToString(), tmpRewardDic);
                }
            }
            else if(attendIndex == 7)
            {
                int tmpCount = 20;
                if (attendTriple == "Y")
                {
                    tmpCount = 60;
                }

                tmpRewardDic.Add("Key", "SuperStone");
                tmpRewardDic.Add("Type", "SuperStone");
                tmpRewardDic.Add("Count", tmpCount.ToString());
            }

            // Multi-entry rewards (days 4 and 6) are sent as a keyed list, while all other days
            // send a single entry dictionary. The mail id carries the day, as in "Attend_3".
            if (tmpRewardListDic.Count > 0)
            {
                csMailController.GetMailController().SendLocalMail((_resultObject, _status) => { }, tmpRewardListDic, "Text524", "Text525", "Attend_" + attendIndex.ToString());
                csPlayerSecure.GetInstance().SetString("Attend_Get_Village_State", "Y");
            }
            else
            {
                csMailController.GetMailController().SendLocalMail((_resultObject, _status) => { }, tmpRewardDic, "Text524", "Text525", "Attend_" + attendIndex.ToString());
                csPlayerSecure.GetInstance().SetString("Attend_Get_Village_State", "Y");
            }
        }
    }

    /// <summary>
    /// Syncs the left-side purchase icons with their buy flags. The Tina and Lucifer buttons are
    /// only switched while the package is bought and not fully claimed; otherwise this method
    /// leaves them as they were.
    /// </summary>
    public void LeftIconPackSetting()
    {
        csNewIconController.GetNewIconController().LabNewIconState(csLabManager.GetLabUpgradeState());
        
        string tmpStr = csPlayerSecure.GetInstance().GetString("PremiumCard_Buy_State");
        // D-xx 은 표시하기
        if (tmpStr == "Y")
        {
            mPremiumCardIcon.SetActive(true);
            // 남은 시간 표시.
            string endDate = csPlayerSecure.GetInstance().GetString("PremiumCard_End_Date");
            // Both dates must be parseable strings. TimeSpan.Days drops the partial day, so an end
            // date 10.5 days after ServerDate shows "D-10".
            DateTime tmpDate = DateTime.Parse(csPlayerSecure.GetInstance().GetString("ServerDate"));
            DateTime endTimeDate = DateTime.Parse(endDate);
            TimeSpan tmpTime = endTimeDate - tmpDate;
            int tmpDay = tmpTime.Days;
            mPremiumCardDayText.text = "D-" + tmpDay.ToString();
        }
        else
        {
            mPremiumCardIcon.SetActive(false);
        }

        tmpStr = csPlayerSecure.GetInstance().GetString("LifeTime_Buy_State");
        // 표시하기
        if (tmpStr == "Y")
        {
            mLifeTimeIcon.SetActive(true);
        }
        else
        {
            mLifeTimeIcon.SetActive(false);
        }

        tmpStr = csPlayerSecure.GetInstance().GetString("TinaPackage_Buy_State");
        // 표시하기
        if (tmpStr == "Y")
        {
            // 마지막 요일확인.
            string tmpIndex = csPlayerSecure.GetInstance().GetString("TinaPackGetIndex");
            if(tmpIndex == string.Empty)
            {
                tmpIndex = "0";
            }

            // Index "7" means every Tina daily reward has been claimed. Below that, the button
            // shows whenever the last claim date string differs from the current server date
            // string.
            if (!tmpIndex.Equals("7"))
            {
                string serverDay = csPlayerSecure.GetInstance().GetString("ServerDate");
                string todayPackGet = csPlayerSecure.GetInstance().GetString("Get_Tina_Pack_Date");
                if (todayPackGet != serverDay)
                {
                    // 보상 아이콘
                    mTinaButton.SetActive(true);
                }
                else
                {
                    mTinaButton.SetActive(false);
                }
            }
        }

        tmpStr = csPlayerSecure.GetInstance().GetString("LuciferPackage_Buy_State");
        if(tmpStr == "Y")
        {
            string tmpIndex = csPlayerSecure.GetInstance().GetString("LuciferPackGetIndex");
            if(tmpIndex == string.Empty)
            {
                tmpIndex = "0";
            }

            int index = int.Parse(tmpIndex);
            // 마지막 인덱스가 5
            if(index < 5 )
            {
                int playTime = int.Parse(csPlayerSecure.GetInstance().GetString("Lucifer_Play_Time"));
                if(playTime >= mGetTimeList[index])
                {
                    // 보상 아이콘
                    mLuciferButton.SetActive(true);
                }
                else
                {
                    mLuciferButton.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Runs only when no tutorial is active, and picks at most one popup in priority order. The
    /// order is unclaimed attendance first, then an unclaimed premium-card daily gem, then an
    /// unclaimed lifetime daily gem, and otherwise CurrentDungeonPopup.
    /// </summary>
    void FirstPopupSetting()
    {
        csTutorialManager.EnableTutoralState tmpState = csTutorialManager.CheckTutorialState();
        if (tmpState == csTutorialManager.EnableTutoralState.EnableTutoralState_Nothing)
        {
            string attendState = csPlayerSecure.GetInstance().GetString("GetAttendReward");
            if (attendState != "Y")
            {
                mPopupController.ShowAttendPopup();
            }
            else
            {
                string premiumState = csPlayerSecure.GetInstance().GetString("PremiumCard_Buy_State");
                if (premiumState == "Y")
                {
                    string getPremiumState = csPlayerSecure.GetInstance().GetString("GetPremiumCard");
                    if (getPremiumState != "Y")
                    {
                        csPopupController.GetPopupController().ShowDailyGemPopup("PremiumCard");
                    }
                    else
                    {
                        string lifeState = csPlayerSecure.GetInstance().GetString("LifeTime_Buy_State");
                        if(lifeState == "Y")
                        {
                            string getlifeState = csPlayerSecure.GetInstance().GetString("GetLifeTime");
                            if (getlifeState != "Y")
                            {
                                csPopupController.GetPopupController().ShowDailyGemPopup("LifeTime");
                            }
                            else
                            {
                                CurrentDungeonPopup();
                            }
                        }
                        else
                        {
                            CurrentDungeonPopup();
                        }
                    }
                }
                else
                {
                    string lifeState = csPlayerSecure.GetInstance().GetString("LifeTime_Buy_State");
                    if (lifeState == "Y")
                    {
                        string getlifeState = csPlayerSecure.GetInstance().GetString("GetLifeTime");
                        if (getlifeState != "Y")
                        {
                            csPopupController.GetPopupController().ShowDailyGemPopup("LifeTime");
                        }
                        else
                        {
                            CurrentDungeonPopup();
                        }
                    }
                    else
                    {
                        CurrentDungeonPopup();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reopens the popup for the dungeon type stored in "CurrentDungeonState". With no known type,
    /// it asks for a nickname only if none is set.
    /// </summary>
    public void CurrentDungeonPopup()
    {
        string dungeonName = csPlayerSecure.GetInstance().GetString("CurrentDungeonState");
        if(dungeonName == "Normal")
        {
            mPopupController.ShowMapPopup();
        }
        else if(dungeonName == "Wanted")
        {
            mPopupController.ShowWantedPopup();
        }
        else if(dungeonName == "Boss")
        {
            mPopupController.ShowBossPopup();
        }
        else if(dungeonName == "BoxDungeon")
        {
            mPopupController.ShowBoxDungeonPopup();
        }
        else if(dungeonName == "PVP")
        {
            mPopupController.ShowPvp();
        }
        else
        {
            string nickName = csStringUtill.GetPlayerNickName();
            if (nickName == string.Empty)
            {
                mPopupController.ShowNickName();
            }
        }

        // Clearing the state makes the reopen one-shot: the next village start without a new
        // dungeon visit falls through to the nickname check.
        csPlayerSecure.GetInstance().SetString("CurrentDungeonState", string.Empty);
    }

    public void ButtonActionMenu()
    {
        csBGMManager.PlayEffect("Sound_Button00");
        Debug.Log("메뉴");
        mPopupController.ShowSettingPopup();
    }

    public void ButtonActionEvent()
    {
        Debug.Log("이벤트");
    }

    public void ButtonActionMiner()
    {
        Debug.Log("광산");
    }
    public void ButtonActionShop()
    {
        csBGMManager.PlayEffect("Sound_Button00");
        Debug.Log("상점");
        mPopupController.ShowShopPopup(csShopListManager.POPUPSTATE.GOODS);
    }
    public void ButtonActionLaboratory()
    {
        Debug.Log("연구소");
    }
    public void ButtonActionBattle()
    {
        csBGMManager.PlayEffect("Sound_Button00");
        Debug.Log("전투");
        mPopupController.ShowMapPopup();
    }

    /// <summary>
    /// Central handler for village object taps, identified by tag. Taps are ignored while a
    /// tutorial, the mine tutorial or the mute flag is active, and also while any popup is open.
    /// </summary>
    public void VillageButtonClick(string _tag)
    {
        if (csTutorialManager.CheckTutorialState() != csTutorialManager.EnableTutoralState.EnableTutoralState_Nothing)
        {
            return;
        }

        string isMiner = csPlayerSecure.GetInstance().GetString("IsPlayingTuto_Mine");
        if (isMiner == "Y")
        {
            return;
        }

        string mute = csPlayerSecure.GetInstance().GetString("MuteVillageBtn_Moment");
        if(mute == "Y")
        {
            return;
        }

        if (mPopupController.mCurrentPopup == null)
        {
            Debug.Log("Village Button Click ==== " + _tag);

            if (_tag == "Dungeon")
            {
                // Moving to the dungeon side switches colliders immediately, whereas the return
                // trip in "VillageHome" delays the switch by 0.5 seconds through
                // VillageScreenMove.
                mProCam2D.RemoveAllCameraTargets(0.0f);
                mProCam2D.AddCameraTarget(mDungeonTarget.transform, 1f, 1f, 0f);
                
                for (int i = 0; i < mLeftBox.Count; i++)
                {
                    mLeftBox[i].enabled = false;
                }

                for (int i = 0; i < mRightBOx.Count; i++)
                {
                    mRightBOx[i].enabled = true;
                }
            }
            else if (_tag == "NorDungeon")
            {
                mPopupController.ShowMapPopup();
            }
            else if (_tag == "WantedDungeon")
            {
                // Level gates compare against the cached mTotalLv. The refusal message fills the
                // [VALUE] placeholder of Text966 with the required level, here 3.
                if (mTotalLv >= 3)
                {
                    mPopupController.ShowWantedPopup();
                }
                else
                {
                    mPopupController.ShowSystemPopup(LO.UILabelString("Text966").Replace("[VALUE]","3"));
                }
            }
            else if(_tag == "DeugeonSelect")
            {
                mPopupController.ShowDungeonSelectPopup();
            }
            else if (_tag == "BossDungeon")
            {
                if (mTotalLv >= 8)
                {
                    mPopupController.ShowBossPopup();
                }
                else
                {
                    mPopupController.ShowSystemPopup(LO.UILabelString("Text966").Replace("[VALUE]", "8"));
                }
            }
            else if (_tag == "VillageHome")
            {
                mProCam2D.RemoveAllCameraTargets(0.0f);
                mProCam2D.AddCameraTarget(mVillageTarget.transform, 1f, 1f, 0f);
                Invoke("VillageScreenMove", 0.5f);
            }
            else if(_tag == "Cave")
            {
                // Mine gold is collected from the village only when the stored amount has reached
                // the lab_item_11 cap. Below the cap, the tap opens the mine scene instead.
                if (mTotalLv >= 10)
                {
                    BigInteger tmpGold = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_MINE, false);
                    string tmpMaxString = csLabManager.GetLabItemValue("lab_item_11");
                    int tmpMax = int.Parse(tmpMaxString);
                    if (tmpGold >= tmpMax)
                    {
                        
                        csBGMManager.PlayEffect("Sound_UseCoin00");
                        // Collection is clamped to the cap and the mine balance is set to 0. For
                        // example, a cap of 1000 with 1500 stored adds 1000 gold and leaves 0 in
                        // the mine.
                        if(tmpGold > tmpMax)
                        {
                            tmpGold = tmpMax;
                        }

                        csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, tmpGold);
                        csCashItemInfoManager.GetInstance().SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_MINE, 0);
                        csVillageMinerController.GetGameController().RefreshMinerTime();
                        csVillageMinerController.GetGameController().mGetGoldButton.GetComponent<Animator>().SetTrigger("GetGold");
                        csNewIconController.GetNewIconController().MineNewIconState(false);
                        // The collect animation's button is hidden one second later. While that
                        // Invoke is pending, taps that would otherwise open the mine scene are
                        // ignored.
                        Invoke("GetGoldEffOff", 1.0f);
                    }
                    else
                    {
                        if(!IsInvoking("GetGoldEffOff"))
                        {
                            MoveScene("SceneMine");
                        }
                    }
                }
                else
                {
                    mPopupController.ShowSystemPopup(LO.UILabelString("Text966").Replace("[VALUE]", "10"));
                }
            }
            else if (_tag == "Lab")
            {
                if (mTotalLv >= 5)
                {
                    mPopupController.ShowLabPopup();
                }
                else
                {
                    mPopupController.ShowSystemPopup(LO.UILabelString("Text966").Replace("[VALUE]", "5"));
                }
            }
            else if (_tag == "Shop")
            {
                mPopupController.ShowShopPopup(csShopListManager.POPUPSTATE.GOODS);
            }
            else if(_tag == "Tina")
            {
                mPopupController.ShowTinaPackPopup();
            }
            else if(_tag == "Lucifer")
            {
                mPopupController.ShowLuciferPackPopup();
            }
            else if(_tag == "Beginerr")
            {
                mPopupController.ShowBeginerr();
            }
        }
    }

    private void GetGoldEffOff()
    {
        csVillageMinerController.GetGameController().mGetGoldButton.SetActive(false);
    }

    /// <summary>
    /// Runs 0.5 seconds after the village camera target is set, and restores the village-side
    /// colliders.
    /// </summary>
    void VillageScreenMove()
    {
        // 카메라 이동이 완전히 끝난 뒤에 충돌 박스를 전환함
        for (int i = 0; i < mLeftBox.Count; i++)
        {
            mLeftBox[i].enabled = true;
        }

        for (int i = 0; i < mRightBOx.Count; i++)
        {
            mRightBOx[i].enabled = false;
        }
    }

    /// <summary>
    /// Adds fixed amounts of the named currency: for example, "Gold" adds 1000000 and "Gem" adds
    /// 10000 paid gems plus 60 free ones. Unknown types do nothing.
    /// </summary>
    public void ButtonActionCash(string _type)
    {
        if(_type == "Gold")
        {
            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, 1000000);
        }
        else if(_type == "Gem")
        {
            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, 10000);
            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEMFREE, 60);
        }
        else if (_type == "Honor")
        {
            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR, 10000);
        }
        else if (_type == "Key")
        {
            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY, 1000);
        }
        else if (_type == "Exp")
        {
            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_EXP_L, 10);
        }
        else if (_type == "SuperStone")
        {
            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_SUPERSTONE, 1000);
        }
        else if (_type == "Spell_20")
        {
            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_SPELL_20, 100);
        }
    }

    /// <summary>
    /// While a tutorial is active, a change in the main character's level reloads the village
    /// scene.
    /// </summary>
    public void NotifyChangeLEV_MainChar()
    {
        if (csTutorialManager.CheckTutorialState() != csTutorialManager.EnableTutoralState.EnableTutoralState_Nothing)
        {
            MoveScene("SceneVillage");
        }
    }

    public void ButtonActionPackIconInfo(string _type)
    {
        csBGMManager.PlayEffect("Sound_Button00");
        if (_type == "Premium")
        {
            mPopupController.ShowSystemPopup("Text1345");
        }
        else if(_type == "LifeTime")
        {
            mPopupController.ShowSystemPopup("Text1344");
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.M))
        {
        }
    }

    public void ButtonActionTeamSetting()
    {
        csBGMManager.PlayEffect("Sound_Button00");
        mPopupController.ShowHeroListPopup(false, string.Empty);
    }

    /// <summary>
    /// Gold and Gem open the diamond shop tab, Honor and Ruby open the goods tab, and any other
    /// value plays the click sound only.
    /// </summary>
    public void ButtonActionShop(string _type)
    {
        csBGMManager.PlayEffect("Sound_Button00");
        if(_type == "Gold" || _type == "Gem")
        {
            mPopupController.ShowShopPopup(csShopListManager.POPUPSTATE.DIAMOND);
        }
        else if(_type == "Honor" || _type == "Ruby")
        {
            mPopupController.ShowShopPopup(csShopListManager.POPUPSTATE.GOODS);
        }
    }

    /// <summary>
    /// Shows a notice with this controller as the listener and "SaveError" as the tag. Confirming
    /// it routes to Listener, which quits the application.
    /// </summary>
    public void DataSaveError()
    {
        mPopupController.ShowNoticePopup("Text1771", "Text1772", this, "SaveError", string.Empty, true);
    }

    public override void Listener(string _tag, Dictionary<string, string> _info = null)
    {
        if (_tag == "SaveError")
        {
            Application.Quit();
        }
    }

    /// <summary>
    /// Mails a single 100-gold item, with "Test" as the title, body and mail id.
    /// </summary>
    public void ButtonActionTestLocalMail()
    {
        Dictionary<string, string> tmpItemInfo2 = new Dictionary<string, string>();
        tmpItemInfo2.Add("Key", "Gold");
        tmpItemInfo2.Add("Type", "Gold");
        tmpItemInfo2.Add("Count", "100");
        csMailController.GetMailController().SendLocalMail((_resultObject, _status) => { }, tmpItemInfo2, "Test", "Test", "Test");
    }

    /// <summary>
    /// Starts the beginner-offer countdown unless the state is "End". "Beginner_Server_Time" must
    /// hold a number, and the remaining time is 86400 minus the time elapsed since then, floored at
    /// 0.
    /// </summary>
    public void StartBeginerrTime()
    {
        string state = csPlayerSecure.GetInstance().GetString("Beginerr_State");
        if(state != "End")
        {
            int notifeTime = int.Parse(csPlayerSecure.GetInstance().GetString("Beginner_Server_Time"));
            int sTime = csTimerCheckedUtill.GetInstance().GetTime();

            // For example, a start time 3600 before the current server time leaves 82800 seconds.
            mRemainingTime = 86400 - (sTime - notifeTime); // 24시간
            if (mRemainingTime < 0)
            {
                mRemainingTime = 0;
            }

            if (mRemainingTime == 0)
            {
                mBeginerrButton.SetActive(false);
            }
            else
            {
                // 시간으로 시각화.
                mBeginerrTimeText.text = csStringUtill.GetChangeToTimeStringWithHour(mRemainingTime);
                Invoke("BeginerTimer", 1.0f);
            }
        }
        else
        {
            mBeginerrButton.SetActive(false);
        }
    }

    /// <summary>
    /// Counts down one second per call and re-arms itself with Invoke until the count reaches 0,
    /// then hides the button. The count is only re-synced with server time when StartBeginerrTime
    /// runs again.
    /// </summary>
    private void BeginerTimer()
    {
        mRemainingTime--;
        if(mRemainingTime == 0)
        {
            mBeginerrButton.SetActive(false);
        }
        else
        {
            // 시간으로 시각화.
            mBeginerrTimeText.text = csStringUtill.GetChangeToTimeStringWithHour(mRemainingTime);
            Invoke("BeginerTimer", 1.0f);
        }
    }
}
