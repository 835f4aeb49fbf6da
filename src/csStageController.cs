/*
 * Runs one stage from setup to result. InitAndStart reads the selected map (TYPE, STAGE and MODE
 * strings kept in csPlayerSecure) and takes a tutorial, wanted, boss, box-dungeon, PVP or normal
 * branch; each branch loads a table row into mMapInfo, sets the map prefab and spawns the first
 * actors. Timed steps are chained through TimerCoroutiner callbacks, and once heroes exist
 * StartGame arms RepeatingUpdate with InvokeRepeating as the stage clock. Each tick counts
 * mGameTime down, spawns normal-mode monsters from mMapInfo, and on timeout either summons bosses
 * or calls ListenerStageEND. ListenerStageEND, guarded by mIsFinish, advances normal stages in
 * place, chains boss floors, or hands results to the game controller or the PVP reward popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class csStageController : MonoBehaviour
{
    /// <summary>
    /// Parameterless callback that TimerCoroutiner invokes after its delay; every delayed step in
    /// this class is written as an anonymous delegate of this type.
    /// </summary>
    public delegate void EventListener();
    public delegate void StageResult(StageState _status);

    /// <summary>
    /// Mode kept in mCurrentGameMode. RepeatingUpdate spawns periodic monsters only when this is
    /// GameMode_Default, while most other branching in the class keys on the selected map's TYPE
    /// string instead.
    /// </summary>
    public enum GameMode
    {
        GameMode_TutorialMode = 0,
        GameMode_Default = 1,
        GameMode_Wanted = 2,
        GameMode_Boss = 3,
        GameMode_PVP = 4,
        GameMode_BoxDungeon = 5,
    }

    /// <summary>
    /// Outcome passed to ListenerStageEND. The two PVP values end in the PVP reward popup;
    /// FinishClear, HeroDie and BoxBroken go through the stage-result handling or the in-place
    /// normal-mode restart.
    /// </summary>
    public enum StageState
    {
        StageState_Fail_BoxBroken = 0,
        StageState_Fail_HeroDie = 1,
        StageState_FinishClear = 2,
        StageState_PVP_FINISH = 3,
        StageState_PVP_TIMEOUT = 4,
    }

    /// <summary>
    /// Cached instance, filled lazily by GetInstance and cleared by Destroy.
    /// </summary>
    public static csStageController _instace = null;
    /// <summary>
    /// True from a boss floor clear until the next floor's monsters are ready. RepeatingUpdate
    /// returns at once while it is set, so the countdown does not run during the map transition.
    /// </summary>
    private bool mIsReadyTimeBossMode = false;

    /* 변수*/
    
    public Camera mInGameCamera;

    public GameObject mAutoRetryBtnObject = null;
    public GameObject mAutoBattleObject = null;

    public GameObject mInGameUIBaseObject = null;
    public GameObject mInGamePVPBaseObject = null;
    public GameObject mKingsMessageObject = null;
    public Text mKingsMessageText = null;

    public GameObject mClearWhiteObject = null;

    public Text mStageInfoText = null;
    public GameObject mStageInfoObject = null;
    public Text mStageInfoText2 = null;
    public GameObject mInventoryNewIcon = null;

    /// <summary>
    /// Spawned mana bird objects; CheckItManaBird adds to this list and stops spawning once it
    /// holds two entries.
    /// </summary>
    public List<GameObject> mManaBirdContainer = new List<GameObject>();

    public GameObject mBossNotiObject = null;
    public GameObject mTimeWarningNotiObject = null;
    public Text mTimeWarningNotiText = null;

    /// <summary>
    /// Raised just before the map controller moves to the next boss map, and lowered in that move's
    /// completion callback.
    /// </summary>
    public bool mIsMovingNextMap = false;


    /// <summary>
    /// Guard for ListenerStageEND. Once true, further end events are ignored until the normal-mode
    /// restart sets it back to false.
    /// </summary>
    private bool mIsFinish = false;
    /// <summary>
    /// Number of CheckItManaBird calls since the last spawn; a spawn is only possible once it
    /// exceeds 5.
    /// </summary>
    private int mManaBirdDelay = 0;


    public int mInventoryGetGold = 0;
    /// <summary>
    /// Gold gathered in the current session, kept in a static field so it outlives this component.
    /// GetResultReward caps it at the lab maximum and sets it back to zero when auto-collect moves
    /// the pool into gold.
    /// </summary>
    public static int mGetGold = 0;
    public static List<String> mGetItemKey = new List<String>();
    public static List<String> mGetNewItemKey = new List<String>();
    /// <summary>
    /// Reward tallies by slot: 0 to 3 hold equipment by grade (NORMAL, RARE, EPIC, LEGEND), 4 the
    /// stat item, 5 rubies and 6 super stones. The list must keep seven entries because
    /// GetResultReward indexes up to 6.
    /// </summary>
    public static List<int> mGetItemCount = new List<int>() { 0, 0, 0, 0, 0, 0, 0};

    /// <summary>
    /// Auto-collect switch and counter for GetResultReward. The counter is compared with
    /// mAutoGetGoldMaxCount, which InitAndStart parses from lab_item_16.
    /// </summary>
    public static bool mAutoGetGold = true;
    public static int mAutoGetGoldCount = 0;
    public int mAutoGetGoldMaxCount = 0;


    public GameObject mDDayObjectBase;
    public Text mGameTimeText;
    public Text mStageText;

    public GameMode mCurrentGameMode = GameMode.GameMode_Default;

    /// <summary>
    /// Countdown for RepeatingUpdate. StartGame sets it to 120 for wanted, boss and box dungeon, 60
    /// for PVP and 365 for normal stages.
    /// </summary>
    public int mGameTime = 365;
    public bool mIsPlaying = false;

    public GameObject mTimerObject;
    public Text mTimerText;

    public Text mPVPTimerText;


    public StageResult OnStageResult;

    public int mClearCount = 0;
    /// <summary>
    /// Table row for the current map. InitAndStart, StartGame (boss), the boss-floor chain and the
    /// normal restart assign it, and spawning, experience and defence lookups read keys from it, so
    /// it has to be loaded before the clock starts.
    /// </summary>
    Dictionary<string, string> mMapInfo = null;

    private bool mIsEditor = false;

    /// <summary>
    /// Bosses still to defeat. CheckSpreadDefaultMode_Boss sets it and CreateBossModeMonster raises
    /// it. The normal clear branch lowers it by one per FinishClear call and finishes only once it
    /// reaches zero or below.
    /// </summary>
    public int mWaitBossCounter = 0;

    public GameObject mBagButtonObject;
    RaycastHit hit;

    public csMapBGController mMapController = null;
    /// <summary>
    /// Lazily looks up the scene object named "GameController" and caches its csStageController. It
    /// returns null when that object is missing, and any exception during the lookup is swallowed,
    /// leaving the cache as it was.
    /// </summary>
    public static csStageController GetInstance()
    {
        if (_instace == null)
        {
            try
            {
                GameObject GameController = GameObject.Find("GameController");
                if (GameController != null)
                {
                    _instace = GameController.GetComponent<csStageController>();
                }
                else
                {
                    return null;
                }
            }
            catch
            {

            }
        }
        return _instace;
    }
    /// <summary>
    /// Clears the cached instance so that the next GetInstance call searches the scene again.
    /// </summary>
    void Destroy()
    {
        _instace = null;
    }


    /// <summary>
    /// Entry point for a stage. The tutorial branch builds a fixed map and starts heroes directly;
    /// the other branches choose a mode from GetSelectMap()["TYPE"], load mMapInfo and spawn
    /// monsters, and the monster or box setup then schedules hero creation. Background music starts
    /// last in every case.
    /// </summary>
    public void InitAndStart()
    {
        mIsEditor = false;
        // The lab value must parse as an integer, or this throws before any stage setup runs.
        mAutoGetGoldMaxCount = int.Parse(csLabManager.GetLabItemValue("lab_item_16"));
        csPlayGameController.GetGameController().RefreshBuffState();


        // The bag button starts hidden; only the normal-stage branch turns it back on.
        mBagButtonObject.SetActive(false);

        GameObject mMimiPanel = csPlayGameController.GetGameController().mMimicHpInfo.gameObject;
        mMimiPanel.SetActive(false);

        // Tutorial branch. It never assigns mMapInfo, which is why GetMapDeffence returns "0" in
        // the tutorial instead of reading the table.
        if (csTutorialManager.CheckTutorialState() == csTutorialManager.EnableTutoralState.EnableTutoralState_Default)
        {
            mMapController.ShowTutorialMAP();

            csPlayGameController GameController = csPlayGameController.GetGameController();
            Com.LuisPedroFonseca.ProCamera2D.ProCamera2DNumericBoundaries mGameCamaBoundsController = GameController.mCameraController.mProcamera2d.GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2DNumericBoundaries>();

            // The horizontal camera limits widen by a resolution-dependent offset. For example, an
            // offset of 1.5 gives boundaries of -12.5 and 12.5, while the side colliders stay at
            // ±11.5.
            float mCamaraOffset = csCanvasResolution.MainCamOffset(11.0f);
            mGameCamaBoundsController.LeftBoundary = -11.0f - mCamaraOffset;
            mGameCamaBoundsController.RightBoundary = 11.0f + mCamaraOffset;

            csMapBGController.GetInstance().mBoundsLeft.center = new Vector2(-11.5f, 5.0f);
            csMapBGController.GetInstance().mBoundsRight.center = new Vector2(11.5f, 5.0f);

            mDDayObjectBase.SetActive(false);
            mTimerObject.SetActive(false);

            this.gameObject.GetComponent<csTutorialPlayGame>().StartTutorialPlayGame();


            // The tutorial creates the box with argument true and spawns heroes at once, without
            // the two-second wait that CreateSalayBox uses.
            csSalaryBoxController.GetBoxController().CreateBox(true);
            csPlayerController PlayerController = this.gameObject.GetComponent<csPlayerController>();
            PlayerController.InitCreateHeros();

            RefreshStageInfo();
        } 
        else {
            // Non-tutorial setup. Each branch records CurrentDungeonState, hides the auto-retry
            // button and in-game UI where needed, and picks the map prefab.
            Dictionary<string, string> selectedMapDic = GetSelectMap();

            string type = GetSelectMap()["TYPE"];
            // Wanted dungeon. The table row is keyed by the STAGE string, and CreateWantedMonster
            // later schedules CreateHero once a monster is active.
            if (type == "WANTED")
            {
                csPlayerSecure.GetInstance().SetString("CurrentDungeonState", "Wanted");
                mAutoRetryBtnObject.SetActive(false);
                mInGameUIBaseObject.SetActive(false);

                mDDayObjectBase.SetActive(false);
                mTimerObject.SetActive(true);

                mCurrentGameMode = GameMode.GameMode_Wanted;

                mMapInfo = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_WantedDungeon)[selectedMapDic["STAGE"]];
                mMapController.SettingMapPrefab(mMapInfo["map_prefab"]);

                CreateWantedMonster(mMapInfo);
            }
            else if (type == "BOSS")
            {
                // Boss dungeon. The STAGE value is a key such as boss_dun_07; the same key selects
                // the BossDungeon table row.
                csPlayerSecure.GetInstance().SetString("CurrentDungeonState", "Boss");
                mAutoRetryBtnObject.SetActive(false);
                mInGameUIBaseObject.SetActive(false);
                
                csPlayerSecure.GetInstance().SetString("Current_Boss_Stage", GetSelectMap()["STAGE"]);

                //BossMode_Lv
                int mBossModeLevel = int.Parse(GetSelectMap()["STAGE"].Split('_')[2]);

                mDDayObjectBase.SetActive(false);
                mTimerObject.SetActive(true);

                mCurrentGameMode = GameMode.GameMode_Boss;

                mMapInfo = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_BossDungeon)[selectedMapDic["STAGE"]];
                mMapController.SettingMapPrefab(mMapInfo["map_prefab"]);



                CreateBossModeMonster(mMapInfo);
            }
            else if (type == "BOXDUNGEON") {
                csPlayerSecure.GetInstance().SetString("CurrentDungeonState", "BoxDungeon");
                mAutoRetryBtnObject.SetActive(false);
                mInGameUIBaseObject.SetActive(false);

                mDDayObjectBase.SetActive(false);
                mTimerObject.SetActive(true);

                mCurrentGameMode = GameMode.GameMode_Wanted;
                
                mMimiPanel.SetActive(true);
                mMapController.SettingMapPrefab("Map_Devildom");

                CreateBoxDungeonMonster(null);
            }
            else if (type == "PVP")
            {
                // PVP. The map prefab comes from the player's grade rather than a table row.
                csPopupController.GetPopupController().ShowPvpStart();
                csPlayerSecure.GetInstance().SetString("CurrentDungeonState", "PVP");
                mAutoRetryBtnObject.SetActive(false);
                mInGameUIBaseObject.SetActive(false);

                mCurrentGameMode = GameMode.GameMode_PVP;

                int mGrade = csPVPPlayerInfoManager.GetInstance().PvpGradeCheck();
                string[] mMapNameStrings = { "Map_Glassland", "Map_Desert", "Map_Cave", "Map_Ice", "Map_Temple", "Map_Magma", "Map_Devildom", "Map_Heaven" };
                // The grade is used as a 1-based index into the eight prefab names. Grade 1
                // selects Map_Glassland and grade 8 selects Map_Heaven; a grade outside 1 to 8
                // would throw here.
                mMapController.SettingMapPrefab(mMapNameStrings[mGrade - 1]);

                // Heroes for both teams and the PVP HUD appear after a 1.2-second delay. Team 0
                // shows the local nickname and team 1 shows the enemy nickname.
                StartCoroutine(TimerCoroutiner(1.2f, delegate ()
                {
                    csPlayerController PlayerController = this.gameObject.GetComponent<csPlayerController>();
                    PlayerController.InitPVP_CreateHeros();

                    csPlayGameController.GetGameController().mInGameInfoPVP.RefreshPVPStatus();
                    csPlayGameController.GetGameController().mInGameInfoPVP.gameObject.SetActive(true);

                    csPlayGameController.GetGameController().mInGameInfoPVP.mUserNickName_Team_0.text = csPlayerSecure.GetInstance().GetString("CURRENT_USER_NICKNAME_INGAME");
                    csPlayGameController.GetGameController().mInGameInfoPVP.mUserNickName_Team_1.text = csPVPPlayerInfoManager.GetInstance().mEnemyNickName;
                }));
            }
            else
            {
                // Normal stage. Only this branch shows the bag and auto-retry buttons and leaves
                // the timer object hidden in favour of the day counter.
                mBagButtonObject.SetActive(true);
                csPlayerSecure.GetInstance().SetString("CurrentDungeonState", "Normal");

                mAutoRetryBtnObject.SetActive(true);
                mInGameUIBaseObject.SetActive(false);
                mTimerObject.SetActive(false);

                mCurrentGameMode = GameMode.GameMode_Default;

                if (mCurrentGameMode == GameMode.GameMode_Default)
                {
                    // Builds the Map table key from STAGE, TYPE and MODE. Example: STAGE 30, TYPE
                    // 2, MODE NORMAL gives sub-stage 30 % 25 = 5, title id 002 and key map_002_5.
                    // Any other MODE adds 100 to TYPE, so the title id becomes 102. A multiple of
                    // 25 maps to sub-stage 25 rather than 0.
                    string mStageNumber = selectedMapDic["STAGE"];
                    int mSubNumber = int.Parse(mStageNumber) % 25;
                    mSubNumber = mSubNumber != 0 ? mSubNumber : 25;

                    string titleid = String.Empty;
                    if (selectedMapDic["MODE"] == "NORMAL")
                    {
                        titleid = selectedMapDic["TYPE"].PadLeft(3, '0');
                    }
                    else
                    {
                        titleid = (int.Parse(selectedMapDic["TYPE"]) + 100).ToString().PadLeft(3, '0');
                    }


                    string mapkey = "map_" + titleid.PadLeft(3, '0') + "_" + mSubNumber.ToString();
                    
                    //map_@[0]_@[1]
                    mMapInfo = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Map)[mapkey];
                    mMapController.SettingMapPrefab(mMapInfo["map_prefab"]);
                }

                //4. Show KingsMessage : 처음 시작이라면, 안내 메시지를 보여준다.
                ShowKingsMessage();
            }
            // Map scaling is applied with the raw TYPE string for every non-tutorial branch;
            // StartGame applies it again.
            mMapController.RefreshMapScaling(selectedMapDic["TYPE"]);
        }

        // Chooses background music from the selected TYPE.
        PlayBGMStart();
    }

    /// <summary>
    /// Skips the intro message when csPlayerController.mPlayedMemberInfo already has entries.
    /// Otherwise it shows the message for 1.2 seconds before the box is created.
    /// </summary>
    public void ShowKingsMessage()
    {
        if (csPlayerController.mPlayedMemberInfo.Count > 0)
        {

            mKingsMessageObject.SetActive(false);
            CreateSalayBox();

        }
        else
        {
            mKingsMessageObject.SetActive(true);

            //@Text1088 = 보물 상자를 이동시킬 영웅을 선택하세요.
            mKingsMessageText.text = LO.UILabelString("Text1088");

            StartCoroutine(TimerCoroutiner(1.2f, delegate ()
            {
                mKingsMessageObject.SetActive(false);
                CreateSalayBox();
            }));
        }
    }

    /// <summary>
    /// Creates the box and points the camera only at its pivot. When _isCreateHero is true,
    /// CreateHero follows two seconds later.
    /// </summary>
    public void CreateSalayBox(bool _isCreateHero = true)
    {
        // 보물상자를 생성한다.
        GameObject mSalryBox = csSalaryBoxController.GetBoxController().CreateBox();
        csPlayGameController.GetGameController().mCameraController.mProcamera2d.RemoveAllCameraTargets();
        csPlayGameController.GetGameController().mCameraController.mProcamera2d.AddCameraTarget(mSalryBox.GetComponent<csSalaryBoxBase>().mCamaraTargetPivot.transform);

        //2. 2초 기다렸다가, 영웅을 생성한다.
        if (_isCreateHero)
        {
            StartCoroutine(TimerCoroutiner(2.0f, delegate ()
            {
                CreateHero();
            }));
        }
    }

    /// <summary>
    /// Spawns the heroes and refreshes the stage label. One second later it starts the clock
    /// through StartGame and shows the info panel; two seconds after that it hides the panel and
    /// shows the in-game UI. Both delays run on this component's coroutines.
    /// </summary>
    public void CreateHero()
    {
        csPlayerController PlayerController = this.gameObject.GetComponent<csPlayerController>();
        PlayerController.InitCreateHeros();

        Dictionary<string, string> selectedMapDic = GetSelectMap();
        string type = selectedMapDic["TYPE"]; 
        string mStageNumber = selectedMapDic["STAGE"];

        RefreshStageInfo();
        StartCoroutine(TimerCoroutiner(1.0f, delegate ()
        {
            StartGame(); 

            mStageInfoObject.SetActive(true);
            StartCoroutine(TimerCoroutiner(2.0f, delegate ()
            {
                mStageInfoObject.SetActive(false);
                mInGameUIBaseObject.SetActive(true);

                // Wanted and boss monsters were spawned before the heroes existed, so each active
                // monster is told to search for a target only after the heroes are created.
                if (type == "WANTED" || type == "BOSS")
                {
                    List<GameObject> mList = csMonsterFactoryController.GetMonsterFactoryController().mActiveMonsterContainer;
                    for (int i = 0; i < mList.Count; i++)
                    {
                        mList[i].GetComponent<csMonsterBase>().FindEnermy();
                    }
                }
            }));
        }));
    }

    /// <summary>
    /// Writes the same title to both info labels. Wanted, boss and box-dungeon titles come from
    /// their table's name column, the tutorial uses a fixed text, and numbered stages combine a
    /// per-type label with the stage number.
    /// </summary>
    void RefreshStageInfo()
    {
        Dictionary<string, string> selectedMapDic = GetSelectMap();
        string type = selectedMapDic["TYPE"];
        string mStageNumber = selectedMapDic["STAGE"];

        if (type == "WANTED")
        {
            Dictionary<string, string> mMapDefInfo = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_WantedDungeon)[mStageNumber];
            mStageInfoText.text = LO.UILabelString(mMapDefInfo["name"]);
            mStageInfoText2.text = LO.UILabelString(mMapDefInfo["name"]);
        }
        else if (type == "BOSS")
        {
            Dictionary<string, string> mMapDefInfo = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_BossDungeon)[mStageNumber];
            mStageInfoText.text = LO.UILabelString(mMapDefInfo["name"]);
            mStageInfoText2.text = LO.UILabelString(mMapDefInfo["name"]);
        }
        else if (type == "BOXDUNGEON")
        {
            Dictionary<string, string> mMapDefInfo = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_BoxDungeon)[mStageNumber];
            mStageInfoText.text = LO.UILabelString(mMapDefInfo["name"]);
            mStageInfoText2.text = LO.UILabelString(mMapDefInfo["name"]);
            
        }
        else if (csTutorialManager.CheckTutorialState() == csTutorialManager.EnableTutoralState.EnableTutoralState_Default)
        {
            mStageInfoText.text = "Tutorial";
            mStageInfoText2.text = "Tutorial";
        } 
        else
        {
            string[] mNullKeys = { "Text323", "Text324", "Text325", "Text326", "Text327", "Text328" };
            // TYPE must be "1" to "6" here. For example, TYPE 3 selects Text325, and any other
            // value throws on parse or index.
            string mNullKey = mNullKeys[(int.Parse(type) - 1)];

            //@Text1380 = [VALUE] 스테이지
            string final = LO.UILabelString("Text1380");
            final = final.Replace("[VALUE]", mStageNumber);

            mStageInfoText.text = LO.UILabelString(mNullKey) + " " + final;
            mStageInfoText2.text = LO.UILabelString(mNullKey) + " " + final;
        }
    }

    /// <summary>
    /// Starts or restarts the stage clock for the current TYPE, sets mGameTime and the game mode,
    /// and switches between the timer display and the day counter.
    /// </summary>
    public void StartGame()
    {
        Dictionary<string, string> selectedMapDic = GetSelectMap();
        string type = selectedMapDic["TYPE"];
        if (type == "WANTED")
        {
            mGameTime = 120;
            // Cancelling before InvokeRepeating keeps a single RepeatingUpdate schedule. Without
            // it, each repeated StartGame call, such as the normal-mode restart, would add another
            // schedule and speed up the countdown.
            if (IsInvoking("RepeatingUpdate"))
            {
                CancelInvoke("RepeatingUpdate");
            }
            InvokeRepeating("RepeatingUpdate", 0.0f, 1.0f);


            mDDayObjectBase.SetActive(false);
            mTimerObject.SetActive(true);

            mCurrentGameMode = GameMode.GameMode_Wanted;
        } 
        else if (type == "BOSS")
        {
            mGameTime = 120;
            if (IsInvoking("RepeatingUpdate"))
            {
                CancelInvoke("RepeatingUpdate");
            }
            InvokeRepeating("RepeatingUpdate", 0.0f, 1.0f);


            // The boss branch also reloads mMapInfo from the current STAGE key, so a restart after
            // the floor chain picks up the new floor's row.
            string mStageTitle = selectedMapDic["STAGE"];
            csPlayerSecure.GetInstance().SetString("Current_Boss_Stage", mStageTitle);

            mDDayObjectBase.SetActive(false);
            mTimerObject.SetActive(true);

            mCurrentGameMode = GameMode.GameMode_Boss;

            mMapInfo = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_BossDungeon)[mStageTitle];
        }
        else if (type == "BOXDUNGEON")
        {
            mGameTime = 120;
            if (IsInvoking("RepeatingUpdate"))
            {
                CancelInvoke("RepeatingUpdate");
            }
            InvokeRepeating("RepeatingUpdate", 0.0f, 1.0f);


            mDDayObjectBase.SetActive(false);
            mTimerObject.SetActive(true);

          mCurrentGameMode = GameMode.GameMode_BoxDungeon;
        }
        else if (type == "PVP")
        {
            mGameTime = 60;
            mCurrentGameMode = GameMode.GameMode_PVP;
            if (IsInvoking("RepeatingUpdate"))
            {
                CancelInvoke("RepeatingUpdate");
            }
            InvokeRepeating("RepeatingUpdate", 0.0f, 1.0f);
        }
        else
        {
            mStageText.text = selectedMapDic["STAGE"] + " STAGE";

            mCurrentGameMode = GameMode.GameMode_Default;
            //Default Play Mode
            mGameTime = 365;
            if (IsInvoking("RepeatingUpdate"))
            {
                CancelInvoke("RepeatingUpdate");
            }
            // Normal stages tick every 0.1 seconds, so the 365-step countdown lasts about 36.5
            // seconds before the boss phase starts.
            InvokeRepeating("RepeatingUpdate", 0.0f, 0.1f);


            mDDayObjectBase.SetActive(true);
            mTimerObject.SetActive(false);
        }
        // Map scaling is reapplied for the current TYPE on every start, including restarts.
        mMapController.RefreshMapScaling(type);
    }

    /// <summary>
    /// Treats an external end request as a hero death.
    /// </summary>
    public void EndTheGame()
    {
        ListenerStageEND(StageState.StageState_Fail_HeroDie);
    }

    public bool IsFinishGame()
    {
        return mIsFinish;
    }

    public void SetFinishGame(bool _state)
    {
        mIsFinish = _state;
    }
    /// <summary>
    /// Central end-of-stage handler. It reads the selected map first, then returns early if
    /// mIsFinish is already set, so only the first end event of a round has any effect.
    /// </summary>
    public void ListenerStageEND(StageState _state)
    {
        Dictionary<string, string> selectedMapInfo = GetSelectMap();

        if (mIsFinish)
        {
            return;
        }

        if (_state == StageState.StageState_FinishClear)
        {
            string type = selectedMapInfo["TYPE"];
            if (type == "WANTED")
            {
                // The wanted result flow runs only while mWaitBossCounter is zero or below. The
                // joystick is reset in every case.
                if (mWaitBossCounter <= 0)
                {
                    csBGMManager.PlayBGM("Sound_Success01");
                    mIsFinish = true;
                    mClearWhiteObject.SetActive(true);
                    // The white flash lasts two thirds of a second before the game controller is
                    // handed the FinishClear result.
                    StartCoroutine(TimerCoroutiner(2.0f / 3.0f, delegate ()
                    {
                        mClearWhiteObject.SetActive(false);

                        csPlayGameController.GetGameController().StageResult(StageState.StageState_FinishClear);
                    }));
                }

                csPlayerController.GetInstance().mJoystickController.StopAllActionsAndReset();
            }
            else if (type == "BOSS")
            {
                // Boss floor cleared. The flag pauses the clock until the next floor is ready.
                mIsReadyTimeBossMode = true;

                AchievementCount_ClearBossMode();

                // 플레이어의 모든상태를 초기화한다.
                csPlayerController.GetInstance().mJoystickController.StopAllActionsAndReset();

                mInGameUIBaseObject.SetActive(false);

                String mapKeyString = mMapInfo["key"];
                // boss_dun_25 is handled as the last floor and goes to the result screen; any
                // other key chains into the next floor.
                if (mapKeyString == "boss_dun_25") {
                    csBGMManager.PlayBGM("Sound_Success01");
                    mIsFinish = true;
                    mClearWhiteObject.SetActive(true);
                    StartCoroutine(TimerCoroutiner(2.0f / 3.0f, delegate ()
                    {
                        mClearWhiteObject.SetActive(false);

                        csPlayGameController.GetGameController().StageResult(StageState.StageState_FinishClear);
                    }));
                } else {
                    //Change Mode : GameMode_Boss --> GameMode_BossChange
                    //1. Current HERO CONTINUE
                    List<GameObject> heroContainer = csPlayerController.GetInstance().GetAllCharacterNotCondition();
                    // Heroes marked dead finish their death, and living heroes get their charge
                    // timer set to -1 and their movement paused during the two-second transition.
                    for (int i = 0; i < heroContainer.Count; i++)
                    {
                        csNewCharacterController mCharacterController = heroContainer[i].GetComponent<csNewCharacterController>();
                        if (mCharacterController.IsDIE())
                        {
                            mCharacterController.RealDieProcess();
                        }
                        else
                        {
                            mCharacterController.mChargingTimer = -1.0f;
                            mCharacterController.gameObject.GetComponent<csPlayerMove>().SetPause(true);
                        }
                    }

                    DeleteAllThrowEffect();

                    //2. MOVE MAP
                    StartCoroutine(TimerCoroutiner(2.0f, delegate ()
                    {
                        // Living heroes are unpaused before the map move; dead ones were already
                        // processed in the first loop.
                        for (int i = 0; i < heroContainer.Count; i++)
                        {
                            csNewCharacterController mCharacterController = heroContainer[i].GetComponent<csNewCharacterController>();
                            if (!mCharacterController.IsDIE()){ 
                                mCharacterController.gameObject.GetComponent<csPlayerMove>().SetPause(false); 
                            }
                        }

                        csPlayerSecure.GetInstance().SetString("SelectedMapString", mapKeyString);
                        // The floor number is the third underscore-separated part of the key. For
                        // example, boss_dun_07 gives 7. It replaces Boss_Dungeon_Max_Level only
                        // when larger, and a missing stored value counts as "00".
                        int bossLevel = int.Parse(mapKeyString.Split('_')[2]);
				        string maxBossStageString = csPlayerSecure.GetInstance().GetString("Boss_Dungeon_Max_Level");
				        if (maxBossStageString == string.Empty) {
				        	maxBossStageString = "00";
				        }

				        int maxBossStage = int.Parse(maxBossStageString);
                        // Reaching floor 3 or higher credits the beginner mission once per clear
                        // while Beginerr_State is not "End".
                        if (bossLevel >= 3) {
                            string mBeginerrState = csPlayerSecure.GetInstance().GetString("Beginerr_State");
                            if (mBeginerrState != "End"){
                                //보스 3탐험 등반시 신입사원 미션 퀘스트 완료
                                csBeginerrManager.AddBeginerrCount("nebquest_07", 1);
                            }
                        }
				        if (bossLevel > maxBossStage) {
				        	csPlayerSecure.GetInstance().SetString("Boss_Dungeon_Max_Level", mapKeyString.Split('_')[2]);
				        }
                        



                        // The next floor key is the current number plus one, padded to two digits.
                        // For example, boss_dun_07 becomes boss_dun_08. It is stored both as the
                        // selected map and as Current_Boss_Stage.
                        string bossNextLevel = mapKeyString.Replace("boss_dun_", string.Empty);
                        int nextLevel = int.Parse(bossNextLevel) + 1;
                        //Next Boss Map
                        string selectMap = "boss_dun_" + (nextLevel).ToString().PadLeft(2, '0');
                        csStageController.SetSelectMap("BOSS", selectMap);

                        csPlayerSecure.GetInstance().SetString("Current_Boss_Stage", selectMap);

                        mDDayObjectBase.SetActive(false);

                        mCurrentGameMode = GameMode.GameMode_Boss;

                        mMapInfo = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_BossDungeon)[selectMap];

                        //MapMoveProcess
                        csPlayerController.GetInstance().CharacterMoveNextMap();
                        mIsMovingNextMap = true;
                        // The completion callback runs after the map move. Only then are the next
                        // floor's bosses spawned, with _isContinueRound true so existing heroes
                        // are kept instead of being recreated.
                        mMapController.MoveNextMap(mMapInfo["map_prefab"], delegate () {
                            mTimeWarningNotiObject.SetActive(false);

                            mIsMovingNextMap = false;
                            //MonsterController 생성 프로세스
                            CreateBossModeMonster(mMapInfo, true);


                            // After 1.2 seconds the clock is allowed to run again and heroes
                            // resume battle. The info labels are set from the new mMapInfo name
                            // and shown for two seconds.
                            StartCoroutine(TimerCoroutiner(1.2f, delegate () 
                            {
                                RefreshStageInfo();

                                mIsReadyTimeBossMode = false;



                                csPlayerController.GetInstance().CharacterResumeBattle();

                                mStageInfoText.text = LO.UILabelString(mMapInfo["name"]);
                                mStageInfoText2.text = LO.UILabelString(mMapInfo["name"]);

                                mInGameUIBaseObject.SetActive(true);
                                mStageInfoObject.SetActive(true);

                                StartCoroutine(TimerCoroutiner(2.0f, delegate ()
                                {
                                    mStageInfoObject.SetActive(false);
                                }));
                            }));


                        } );
                    }));
                }
            }
            else if (type == "BOXDUNGEON")
            {
                Debug.Log("미믹 던전을 클리어했다. ");
                // The STAGE key with the box_boss_ prefix removed must be an integer. For example,
                // box_boss_3 stores BoxDungeon_Clear_3 as "Y".
                int mBoxDungeonLevel = int.Parse(selectedMapInfo["STAGE"].Replace("box_boss_", string.Empty));
                csPlayerSecure.GetInstance().SetString("BoxDungeon_Clear_" + mBoxDungeonLevel.ToString(), "Y");

                StartCoroutine(TimerCoroutiner(2.0f / 3.0f, delegate ()
                {
                    csPlayGameController.GetGameController().StageResult(StageState.StageState_FinishClear);
                }));
            }
            else
            {
                // Normal stage. Each FinishClear call counts one boss down; the round completes
                // only when the count reaches zero or below.
                mWaitBossCounter--;
                if (mWaitBossCounter <= 0)
                {
                    csBGMManager.PlayEffect("Sound_Success01");
                    mIsFinish = true;
                    //SET CLEAR - map_101_1 형태로
                    ClearStage(GetSelectMap()["TYPE"], selectedMapInfo["STAGE"]);


                    //New Stage Black btn
                    string mNewStageNumber = (int.Parse(selectedMapInfo["STAGE"]) + 1).ToString();
                    // The selected stage moves on by one, so every later GetSelectMap call,
                    // including RefreshStageInfo and the key built below, sees the next stage.
                    csPlayerSecure.GetInstance().SetString("SettingSelectMapStage", mNewStageNumber);

                    //몬스터 전부 릴리즈
                    csMonsterFactoryController.GetMonsterFactoryController().ReleaseAllMonster();

                    //Player 경험치를 준다.
                    PayHeroExp(GetStageExp());
                    mStageInfoText2.text = "CLEAR!!";
                    mStageInfoObject.SetActive(true);
                    // Two seconds after CLEAR the box opens, the reward is rolled for its type and
                    // the camera follows the box. After two more seconds the camera returns to the
                    // main hero and the next stage begins in the same scene.
                    StartCoroutine(TimerCoroutiner(2.0f, delegate ()
                    {
                        GameObject mSalryBox = csSalaryBoxController.GetBoxController().GetSalryBox();
                        csSalaryBoxBase mBox = mSalryBox.GetComponent<csSalaryBoxBase>();
                        mBox.ShowOpenEffect();
                        GetResultReward(mBox.mCurrentBoxType);

                        csPlayGameController.GetGameController().mCameraController.mProcamera2d.RemoveAllCameraTargets();
                        csPlayGameController.GetGameController().mCameraController.mProcamera2d.AddCameraTarget(mSalryBox.GetComponent<csSalaryBoxBase>().mCamaraTargetPivot.transform);

                        mStageInfoObject.SetActive(false);
                        StartCoroutine(TimerCoroutiner(2.0f, delegate ()
                        {
                            csPlayGameController.GetGameController().mCameraController.mProcamera2d.RemoveAllCameraTargets();
                            csPlayGameController.GetGameController().mCameraController.mProcamera2d.AddCameraTarget(csPlayerController.GetInstance().mMainMemeberController.mCameraTargetPos.transform);

                            RefreshStageInfo();

                            // The next round can now receive end events again.
                            mIsFinish = false;

                            // Re-reads the selection, now pointing at the next stage, and reloads
                            // mMapInfo with the same key rule InitAndStart uses. For example,
                            // clearing stage 25 of type 1 loads map_001_1 for stage 26.
                            selectedMapInfo = GetSelectMap();
                            string mStageNumber = selectedMapInfo["STAGE"];
                            int mSubNumber = (int.Parse(mStageNumber)) % 25;
                            mSubNumber = mSubNumber != 0 ? mSubNumber : 25;

                            string titleid = String.Empty;
                            if (selectedMapInfo["MODE"] == "NORMAL")
                            {
                                titleid = selectedMapInfo["TYPE"].PadLeft(3, '0');
                            }
                            else
                            {
                                titleid = (int.Parse(selectedMapInfo["TYPE"]) + 100).ToString().PadLeft(3, '0');
                            }
                            string mapkey = "map_" + titleid.PadLeft(3, '0') + "_" + mSubNumber.ToString();

                            mMapInfo = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Map)[mapkey];


                            //Now Create New Red Box
                            GameObject mPBox = csSalaryBoxController.GetBoxController().CreateBox(false);
                            // The new box is created with argument false and its animator gets the
                            // restart trigger before StartGame resets the countdown to 365.
                            csSalaryBoxBase mPRedBox = mPBox.GetComponent<csSalaryBoxBase>();
                            mPRedBox.mBoxAnimator.SetTrigger("restart");

                            StartGame();
                        }));

                    }));
                }
            }
        }
        else if(_state == StageState.StageState_Fail_HeroDie)
        {
            // Hero death, or timeout in the timed modes. It plays the fail sounds and zooms the
            // camera out.
            csBGMManager.PlayBGM("Sound_Fail00");
            csBGMManager.PlayEffect("Sound_DeadHero00");
            mIsFinish = true;

            csPlayGameController.GetGameController().mCameraController.mProcamera2d.Zoom(-2.0f, 0.2f, Com.LuisPedroFonseca.ProCamera2D.EaseType.EaseOut);
            StartCoroutine(TimerCoroutiner(0.4f, delegate ()
            {
                // Wanted, boss and box-dungeon failures report the result after a further third of
                // a second and leave the selected stage unchanged.
                if (selectedMapInfo["TYPE"] == "BOSS" || selectedMapInfo["TYPE"] == "WANTED")
                {
                    StartCoroutine(TimerCoroutiner(0.33333335f, delegate () {
                        csPlayGameController.GetGameController().StageResult(_state);
                    }));
                }
                else if (selectedMapInfo["TYPE"] == "BOXDUNGEON")
                {
                    StartCoroutine(TimerCoroutiner(0.33333335f, delegate () {
                        csPlayGameController.GetGameController().StageResult(_state);
                    }));
                }
                else
                {
                    // Normal failures step the selected stage back by one, with 1 as the minimum.
                    // For example, stage 1 stays at 1 and stage 12 becomes 11.
                    int mLevelDown = int.Parse(selectedMapInfo["STAGE"]) - 1;
                    if (mLevelDown < 1)
                    {
                        mLevelDown = 1;
                    }


                    csStageController.SetSelectMap(selectedMapInfo["TYPE"], mLevelDown.ToString(), selectedMapInfo["MODE"]);
                    csPlayGameController.GetGameController().StageResult(_state);
                }

            }));
        }
        else if (_state == StageState.StageState_Fail_BoxBroken)
        {
            // Box destroyed. The camera moves to the box and zooms out; about 0.53 seconds later
            // the selected stage drops by one, with 1 as the minimum, and the result is reported.
            csBGMManager.PlayBGM("Sound_Fail00");
            mIsFinish = true;
            GameObject mSalryBox = csSalaryBoxController.GetBoxController().GetSalryBox();

            csPlayGameController.GetGameController().mCameraController.mProcamera2d.RemoveAllCameraTargets();
            csPlayGameController.GetGameController().mCameraController.mProcamera2d.AddCameraTarget(mSalryBox.GetComponent<csSalaryBoxBase>().mCamaraTargetPivot.transform);

            csPlayGameController.GetGameController().mCameraController.mProcamera2d.Zoom(-2.0f, 0.2f, Com.LuisPedroFonseca.ProCamera2D.EaseType.EaseOut);
            StartCoroutine(TimerCoroutiner(0.2f, delegate ()
            {

                StartCoroutine(TimerCoroutiner(0.33333335f, delegate () 
                {
                    Dictionary<string, string> mSelectedMap = GetSelectMap();

                    int mLevelDown = int.Parse(mSelectedMap["STAGE"]) - 1;
                    if (mLevelDown < 1)
                    {
                        mLevelDown = 1;
                    }


                    csStageController.SetSelectMap(mSelectedMap["TYPE"], mLevelDown.ToString(), mSelectedMap["MODE"]);
                    csPlayGameController.GetGameController().StageResult(_state);
                }));

            }));
        }
        else if (_state == StageState.StageState_PVP_FINISH)
        {
            // PVP ended by a hero death. The result is "W" when team 1's main hero is dead and "L"
            // otherwise.
            mIsFinish = true;
            // PVP 전투가 끝났다...
            // TEAM1 == ENEMY

            List<csPVPPlayerInfoManager.PVPHeroSTATE> mHeroStateList = csPVPPlayerInfoManager.GetInstance().GetHeroPVPState();
            bool mIsLosePVP = false;

            foreach (csPVPPlayerInfoManager.PVPHeroSTATE mHeroSTATE in mHeroStateList){
                if ((mHeroSTATE.mIsMain) && (mHeroSTATE.mIsDie)){
                    if (mHeroSTATE.mTeam == 1){
                        mIsLosePVP = true;
                        break;
                    }
                }
            }

            string MyTeamWinStr = String.Empty;
            if (mIsLosePVP) {
                MyTeamWinStr = "W";
            }
            else {
                MyTeamWinStr = "L";
            }

            csPopupController.GetPopupController().ShowPvpReward(MyTeamWinStr);
            Debug.Log("스테이지 FAIL 했다.");
        }

        else if (_state == StageState.StageState_PVP_TIMEOUT) {
            // PVP timeout. The living heroes of each team are counted: equal counts give "DRAW",
            // fewer on team 0 give "L", and otherwise "W".
            mIsFinish = true;

            List<csPVPPlayerInfoManager.PVPHeroSTATE> mHeroStateList = csPVPPlayerInfoManager.GetInstance().GetHeroPVPState();
            int mAliveCountTeam0 = 0;
            int mAliveCountTeam1 = 0;
            foreach (csPVPPlayerInfoManager.PVPHeroSTATE mHeroSTATE in mHeroStateList) {
                if (!mHeroSTATE.mIsDie) {
                    if (mHeroSTATE.mTeam == 0) {
                        mAliveCountTeam0++;
                    }
                    else {
                        mAliveCountTeam1++;
                    }
                }
            }

            String MyTeamWinStr = String.Empty;
            if (mAliveCountTeam0 == mAliveCountTeam1) {
                MyTeamWinStr = "DRAW";
            }
            else if(mAliveCountTeam0 < mAliveCountTeam1){
                MyTeamWinStr = "L";
            }
            else{
                MyTeamWinStr = "W";
            }

            csPopupController.GetPopupController().ShowPvpReward(MyTeamWinStr);
        }
    }

    void AchievementCount_ClearBossMode()
    {
        //업적 달성 여부 보정
        csAchieveManager.AddAchieveValue("achievement_2_08", 1);
    }

    
    /// <summary>
    /// Waits _delay seconds on this component and then invokes the callback. Like any Unity
    /// coroutine it stops if the object is disabled or destroyed, and the callback is then never
    /// run.
    /// </summary>
    IEnumerator TimerCoroutiner(float _delay, EventListener _listener)
    {
        yield return new WaitForSeconds(_delay);
        _listener();
    }

    /* 필드 메소드!*/
    public void CheckSpreadDefaultMode()
    {
        // Called on each normal-mode tick. Each mMapInfo spawn list is a '-'-separated set of
        // "key:interval" entries, and a monster is spawned when the elapsed play time is a
        // multiple of its interval.
        int mPlayTime = GetPlayTime();

        // The normal_monster entries must all be "key:interval"; only the fallen and middle-boss
        // lists allow the placeholder "NULL".
        string[] mNomalMonsterKeys = mMapInfo["normal_monster"].Split('-');
        string[] mMiddleBossKeys = mMapInfo["middle_boss"].Split('-');
        string[] mFallenKeys = mMapInfo["fallen_monster"].Split('-');
        Dictionary<string, string> selectedMapDic = GetSelectMap();

        int mMapStageNumber = int.Parse(selectedMapDic["STAGE"]);
        string mMonsterLevel = mMapInfo["monster_lv"];
        string mMiddleBossLevel = mMapInfo["middle_lv"];


        // Stages above 25 repeat the 25-stage maps with higher levels. For example, stage 37 uses
        // calc_level_value 1, and with map_003_25 at monster_lv 40 and the current row at 10 the
        // level is 40 × 1 + 10 = 50. At stage 50 the value is 50 / 25 − 1 = 1, because that stage
        // still reads row 25.
        if (mMapStageNumber > 25)
        {
            int calc_level_value = 1;
            if (mMapStageNumber % 25 == 0)
            {
                calc_level_value = (mMapStageNumber / 25) - 1;
            }
            else
            {
                calc_level_value = (mMapStageNumber / 25);
            }


            int mSubNumber = mMapStageNumber % 25;
            mSubNumber = mSubNumber != 0 ? mSubNumber : 25;

            string titleid = String.Empty;
            if (selectedMapDic["MODE"] == "NORMAL")
            {
                titleid = selectedMapDic["TYPE"].PadLeft(3, '0');
            }
            else
            {
                titleid = (int.Parse(selectedMapDic["TYPE"]) + 100).ToString().PadLeft(3, '0');
            }

            string mapkey = "map_" + titleid + "_25";


            Dictionary<string, string> mSubMapInfo = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Map)[mapkey];

            mMonsterLevel = ((int.Parse(mSubMapInfo["monster_lv"]) * calc_level_value) + int.Parse(mMonsterLevel)).ToString();
            mMiddleBossLevel = ((int.Parse(mSubMapInfo["middle_lv"]) * calc_level_value) + int.Parse(mMiddleBossLevel)).ToString();
        }



        ////정기적인 몬스터 등장
        for (int i = 0; i < mNomalMonsterKeys.Length; i++)
        {
            string mSubKey = mNomalMonsterKeys[i];
            // For example, the entry "m1:10" spawns at play times 0, 10, 20 and so on. An interval
            // of 0 would divide by zero.
            if (mPlayTime % int.Parse(mSubKey.Split(':')[1]) == 0)
            {
                csMonsterFactoryController.GetMonsterFactoryController().CreateMonster(mSubKey.Split(':')[0], mMonsterLevel, csMonsterFactoryController.CreatePosType.CreatePosType_SideRand, csMonsterBase.MonsterType.MonsterType_Normal);
            }
        }


        //낙하형 몬스터 등장
        for (int i = 0; i < mFallenKeys.Length; i++)
        {
            string mSubKey = mFallenKeys[i];
            if (mSubKey != "NULL" && mPlayTime % int.Parse(mSubKey.Split(':')[1]) == 0)
            {
                csMonsterFactoryController.GetMonsterFactoryController().CreateMonster(mSubKey.Split(':')[0], mMonsterLevel, csMonsterFactoryController.CreatePosType.CreatePosType_FallenRand, csMonsterBase.MonsterType.MonsterType_Normal);
            }
        }

        //중간보스 등장
        for (int i = 0; i < mMiddleBossKeys.Length; i++)
        {
            string mSubKey = mMiddleBossKeys[i];
            if (mSubKey != "NULL" && mPlayTime % int.Parse(mSubKey.Split(':')[1]) == 0)
            {
                csMonsterFactoryController.GetMonsterFactoryController().CreateMonster(mSubKey.Split(':')[0], mMiddleBossLevel, csMonsterFactoryController.CreatePosType.CreatePosType_SideRand, csMonsterBase.MonsterType.MonsterType_MiddleBoss);
            }
        }
    }

    /// <summary>
    /// Spawns the normal-stage bosses from mMapInfo["boss"] and sets mWaitBossCounter to their
    /// number, so the clear branch waits for each of them.
    /// </summary>
    public void CheckSpreadDefaultMode_Boss()
    {
        string[] mBossMonsterKeys = mMapInfo["boss"].Split('-');
        //Boss는 레벨을 관리하지 않는다 테이블값을 그대로 사용
        string mBossMonsterLevel = mMapInfo["boss_lv"];

        // The side starts random and is flipped before each boss, so consecutive bosses come from
        // alternating sides.
        bool isLeft = ((UnityEngine.Random.Range(0, 2) == 0) ? true : false);
        mWaitBossCounter = mBossMonsterKeys.Length;
        for (int i = 0; i < mBossMonsterKeys.Length; i++)
        {
            isLeft = !isLeft;
            ////새로운 보스 등장

            Dictionary<string, string> selectedMapDic = GetSelectMap();

            int mMapStageNumber = int.Parse(selectedMapDic["STAGE"]);
            string mBossKey = mBossMonsterKeys[i];
            if (mMapStageNumber > 25)
            {
                int calc_level_value = 1;
                if (mMapStageNumber % 25 == 0)
                {
                    calc_level_value = (mMapStageNumber / 25) - 1;
                }
                else
                {
                    calc_level_value = (mMapStageNumber / 25);
                }


                int mSubNumber = mMapStageNumber % 25;
                mSubNumber = mSubNumber != 0 ? mSubNumber : 25;

                string titleid = String.Empty;
                if (selectedMapDic["MODE"] == "NORMAL") {
                    titleid = selectedMapDic["TYPE"].PadLeft(3, '0');
                } else {
                    titleid = (int.Parse(selectedMapDic["TYPE"]) + 100).ToString().PadLeft(3, '0');
                }




                string mapkey = "map_" + titleid + "_25";
                Dictionary<string, string> mSubMapInfo = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Map)[mapkey];

                // Boss levels beyond stage 25 use the same scaling as normal monsters, but from
                // the boss_lv column.
                mBossMonsterLevel = ((int.Parse(mSubMapInfo["boss_lv"]) * calc_level_value) + int.Parse(mMapInfo["boss_lv"])).ToString();
            }

            // The bosses are staggered by one second each: the first at 0 s, the second at 1 s,
            // and so on.
            StartCoroutine(CO_CreateBossMonster(mBossKey, mBossMonsterLevel, i * 1.0f, isLeft));
        }

    }


    /// <summary>
    /// Waits the given delay and then spawns one boss at the left or right side position.
    /// </summary>
    private IEnumerator CO_CreateBossMonster(string _bossKey, string _bossLev, float _delay, bool _isLeft)
    {
        yield return new WaitForSeconds(_delay);
        if (_isLeft)
        {
            csMonsterFactoryController.GetMonsterFactoryController().CreateMonster(_bossKey, _bossLev, csMonsterFactoryController.CreatePosType.CreatePosType_SideLeft, csMonsterBase.MonsterType.MonsterType_Boss);
        }
        else
        {
            csMonsterFactoryController.GetMonsterFactoryController().CreateMonster(_bossKey, _bossLev, csMonsterFactoryController.CreatePosType.CreatePosType_SideRight, csMonsterBase.MonsterType.MonsterType_Boss);
        }
    }

    /// <summary>
    /// Spawns one wanted monster for each of four column pairs ("monster", "fallen_monster",
    /// "middle_monster", "boss" and each one's _lv), at creation positions 4 to 7.
    /// </summary>
    public void CreateWantedMonster(Dictionary<string, string> _info)
    {
        csBGMManager.PlayEffect("Sound_HeroLnd00");
        string[] mMonsterTypeKeys = new string[] { "monster", "fallen_monster", "middle_monster", "boss" };
        for (int i = 0; i < mMonsterTypeKeys.Length; i++)
        {
            string mMonsterKey = _info[mMonsterTypeKeys[i]];
            string mMonsterLv = _info[mMonsterTypeKeys[i]+"_lv"];
            csMonsterFactoryController.GetMonsterFactoryController().CreateWantedMonster(mMonsterKey, mMonsterLv, (csMonsterFactoryController.CreatePosType)(i + 4), csMonsterBase.MonsterType.MonsterType_WantedMonster);
        }

        // The camera is aimed at the first active monster and heroes follow 1.5 seconds later. If
        // no monster is active, CreateHero is never scheduled from here.
        if (csMonsterFactoryController.GetMonsterFactoryController().mActiveMonsterContainer.Count > 0)
        {
            GameObject mMonsterObj = csMonsterFactoryController.GetMonsterFactoryController().mActiveMonsterContainer[0];
            csPlayGameController.GetGameController().mCameraController.mProcamera2d.RemoveAllCameraTargets();
            csPlayGameController.GetGameController().mCameraController.mProcamera2d.AddCameraTarget(mMonsterObj.transform);
            
            StartCoroutine(TimerCoroutiner(1.5f, delegate () { CreateHero(); }));
        }
    }

    public void CreateBossModeMonster(Dictionary<string, string> _info, bool _isContinueRound = false)
    {
        csBGMManager.PlayEffect("Sound_Land00");
        string[] mBossKeys = _info["boss"].Split('-');
        // Boss keys and levels are parallel '-'-separated lists. The lv column needs at least as
        // many entries as boss, or indexing throws.
        string[] mBossLv = _info["lv"].Split('-');

        mWaitBossCounter += mBossKeys.Length;
        bool isLeft = ((UnityEngine.Random.Range(0, 2) == 0) ? true : false);
        mWaitBossCounter += mBossKeys.Length;
        for (int i = 0; i < mBossKeys.Length; i++)
        {
            isLeft = !isLeft;

            string mMonsterKey = mBossKeys[i];
            string mMonsterLv = mBossLv[i];
            csMonsterFactoryController.GetMonsterFactoryController().CreateWantedMonster(mMonsterKey, mMonsterLv, (csMonsterFactoryController.CreatePosType)(i + 4), csMonsterBase.MonsterType.MonsterType_BossModeMonster);
        }

        if (csMonsterFactoryController.GetMonsterFactoryController().mActiveMonsterContainer.Count > 0)
        {
            GameObject mMonsterObj = csMonsterFactoryController.GetMonsterFactoryController().mActiveMonsterContainer[0];
            csPlayGameController.GetGameController().mCameraController.mProcamera2d.RemoveAllCameraTargets();
            csPlayGameController.GetGameController().mCameraController.mProcamera2d.AddCameraTarget(mMonsterObj.GetComponent<csMonsterBase>().mCameraPivotObject.transform);

            StartCoroutine(TimerCoroutiner(1.5f, delegate ()
            {
                // A continued round already has heroes, so only the camera goes back to the main
                // hero; a first round creates the heroes.
                if (_isContinueRound)
                {
                    csPlayGameController.GetGameController().mCameraController.mProcamera2d.RemoveAllCameraTargets();
                    csPlayGameController.GetGameController().mCameraController.mProcamera2d.AddCameraTarget(csPlayerController.GetInstance().mMainMemeberController.mCameraTargetPos.transform);
                }
                else
                {
                    CreateHero();
                }
            }));
        }
    }
    /// <summary>
    /// Box dungeon opening. It shows the stage info after 0.5 seconds for two seconds, and
    /// separately creates heroes, shows the UI and calls StartGame after 1.5 seconds.
    /// </summary>
    public void CreateBoxDungeonMonster(Dictionary<string, string> _info)
    {
        GameObject monster = csMonsterFactoryController.GetMonsterFactoryController().CreateBoxMonster(csMonsterBase.MonsterType.MonsterType_BoxMonster);
        csPlayGameController.GetGameController().mCameraController.mProcamera2d.RemoveAllCameraTargets();
        csPlayGameController.GetGameController().mCameraController.mProcamera2d.AddCameraTarget(monster.GetComponent<csMonsterBase>().mCameraPivotObject.transform);

        //0.5초기다린 뒤 스테이지 정보창 활성화 약2초
        StartCoroutine(TimerCoroutiner(0.5f, delegate ()
        {
            RefreshStageInfo();

            mStageInfoObject.SetActive(true);
            StartCoroutine(TimerCoroutiner(2.0f, delegate () {
                mStageInfoObject.SetActive(false);
            }));
        }));
        
        //1.5초후 플레이어 생성
        StartCoroutine(TimerCoroutiner(1.5f, delegate ()
        {
            csPlayerController PlayerController = this.gameObject.GetComponent<csPlayerController>();
            PlayerController.InitCreateHeros();
            mInGameUIBaseObject.SetActive(true);

            StartGame();
        }));
    }

    /// <summary>
    /// Each call may spawn a mana bird once more than five calls have passed since the last spawn,
    /// with a one-in-three chance, and never while two birds are in the list.
    /// </summary>
    public void CheckItManaBird()
    {
        if (mManaBirdDelay > 5 && UnityEngine.Random.Range(0, 3) == 0)
        {
            if (mManaBirdContainer.Count >= 2)
            {
                return;
            }
            GameObject ManaBirdBase = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("ManaBirdBase", "/new_etc");
            mManaBirdContainer.Add(ManaBirdBase);
            ManaBirdBase.transform.parent = csPlayGameController.GetGameController().mGameFieldObject.transform;
            // The bird starts at a random x between -8 and 8 and a height of 3, under the game
            // field object.
            Vector3 mSetPos = new Vector3(UnityEngine.Random.Range(8.0f, -8.0f), 3.0f);
            csPigeonBase mPigeonBase = ManaBirdBase.GetComponent<csPigeonBase>();
            mPigeonBase.transform.position = mSetPos; //Other prefab position
            mPigeonBase.InitPegeonInfo();

            mManaBirdDelay = 0;
        }
        mManaBirdDelay++;
    }

    /// <summary>
    /// Clock tick driven by InvokeRepeating. It lowers mGameTime by one and updates the display for
    /// the current TYPE; on reaching zero it cancels itself and either ends the stage or starts the
    /// boss phase.
    /// </summary>
    public void RepeatingUpdate()
    {
        if (mIsReadyTimeBossMode) { return; }

        mGameTime--;
        Dictionary<string, string> selectedMapInfo = GetSelectMap();
        //타입에 따른 시간 변경
        if (selectedMapInfo["TYPE"] == "BOSS" || selectedMapInfo["TYPE"] == "WANTED" || selectedMapInfo["TYPE"] == "BOXDUNGEON")
        {
            if (mGameTime > 0)
            {
                mTimeWarningNotiObject.SetActive(false);
                // The warning counter is shown only for the last ten steps.
                if (mGameTime <= 10) {
                    mTimeWarningNotiText.text = "" + mGameTime;
                    mTimeWarningNotiObject.SetActive(true);
                }

                // Formats the seconds as mm:ss. For example, 75 becomes "01:15".
                mTimerText.text = (mGameTime / 60).ToString().PadLeft(2, '0') + ":" + (mGameTime % 60).ToString().PadLeft(2, '0');
            }
            else
            {
                mTimeWarningNotiObject.SetActive(false);
                mGameTime = 0;
                // 제한시간이 지나면 게임 오버
                mTimerText.text = "FAIL";
                CancelInvoke("RepeatingUpdate");
                // Running out of time in wanted, boss or box-dungeon mode is reported as a hero
                // death.
                ListenerStageEND(StageState.StageState_Fail_HeroDie);
            }
        }
        else if (selectedMapInfo["TYPE"] == "PVP")
        {
            if (mGameTime > 0)
            {
                mPVPTimerText.text = mGameTime.ToString();
            }
            else
            {
                mGameTime = 0;
                mTimerText.text = "FINISH";
                CancelInvoke("RepeatingUpdate");
                ListenerStageEND(StageState.StageState_PVP_TIMEOUT);
            }
        } 
        else
        {
            // Normal stage. The day counter shows the remaining steps, and monsters spawn on each
            // tick while the mode is default.
            if (mGameTime > 0)
            {
                mIsPlaying = false;
                mGameTimeText.text = mGameTime.ToString();

                //정기적인 몬스터 스폰
                if (mCurrentGameMode == GameMode.GameMode_Default)
                {
                    CheckSpreadDefaultMode();
                }
            }
            else
            {
                // At zero the clock stops and the bosses are spawned. The boss notice is shown for
                // one second.
                csBGMManager.PlayEffect("Sound_Warning00");
                mGameTime = 0;
                //@Text1544 = 보스 출몰!!
                mGameTimeText.text = "<color=#F2BB25FF>" + LO.UILabelString("Text1544") + "!!</color>";
                CancelInvoke("RepeatingUpdate");


                CheckSpreadDefaultMode_Boss();
                mBossNotiObject.SetActive(true);
                StartCoroutine(TimerCoroutiner(1.0f, delegate () {
                    mBossNotiObject.SetActive(false);
                }));
            }
        }
    }

    /// <summary>
    /// Elapsed steps of the 365-step normal countdown, clamped to 0 to 365. For example, mGameTime
    /// 300 gives a play time of 65.
    /// </summary>
    public int GetPlayTime()
    {
        int mPlayTime = 365 - mGameTime;
        if (mPlayTime > 365)
        {
            mPlayTime = 365;
        }
        if (mPlayTime < 0)
        {
            mPlayTime = 0;
        }
        return mPlayTime;
    }
    
    /// <summary>
    /// Stops the stage clock without ending the stage.
    /// </summary>
    public void StopStageRoutine()
    {
        CancelInvoke("RepeatingUpdate");
    }

    /// <summary>
    /// Returns the def column of the current map row, or "0" during the tutorial.
    /// </summary>
    public string GetMapDeffence()
    {
        if (csTutorialManager.CheckTutorialState() == csTutorialManager.EnableTutoralState.EnableTutoralState_Default)
        {
            return "0";
        }

        return mMapInfo["def"];
    }
    public void DeleteAllThrowEffect()
    {
        csSkillEffectCenter.GetInstance().DeleteAllThrowEffect();
    }

    /// <summary>
    /// Numbered types 1 to 6 and WANTED and BOSS get their own tracks; every other TYPE, including
    /// PVP and BOXDUNGEON, falls back to the forest track.
    /// </summary>
    public void PlayBGMStart()
    {
        string _mapType = GetSelectMap()["TYPE"];
        if (_mapType == "1")
        {
            csBGMManager.PlayBGM("BGM_01_Forest");
        }
        else if (_mapType == "2")
        {
            csBGMManager.PlayBGM("BGM_02_Desert");
        }
        else if (_mapType == "3")
        {
            csBGMManager.PlayBGM("BGM_03_Cave");
        }
        else if (_mapType == "4")
        {
            csBGMManager.PlayBGM("BGM_04_Snowland");
        }
        else if (_mapType == "5")
        {
            csBGMManager.PlayBGM("BGM_05_Ruins");
        }
        else if (_mapType == "6")
        {
            csBGMManager.PlayBGM("BGM_06_Volcano");
        }
        else if (_mapType == "WANTED")
        {
            csBGMManager.PlayBGM("BGM_00_Wanted");
        }
        else if (_mapType == "BOSS")
        {
            csBGMManager.PlayBGM("BGM_00_Blitzlieg");
        }
        else
        {
            csBGMManager.PlayBGM("BGM_01_Forest");
        }
    }

    /* 스테이지 데이터 메소드*/
    public static void ClearStage(string _mapType, string _clearStage)
    {
        // Progress rises only when the cleared stage equals the stored current stage. For example,
        // current 7 and cleared 7 store 8, while replaying stage 5 changes nothing.
        string _stageState = GetCurrentStage(_mapType);
        if (int.Parse(_stageState) == int.Parse(_clearStage))
        {
            int mPlusStage = int.Parse(_stageState) + 1;
            csPlayerSecure.GetInstance().SetString("DefaultStageType_" + _mapType, mPlusStage.ToString());
        }
    }

    public static string GetCurrentStage(string _mapType)
    {
        // A type with no stored progress starts at stage 1.
        string _stageState = csPlayerSecure.GetInstance().GetString("DefaultStageType_" + _mapType);
        if (_stageState == String.Empty)
        {
            return "1";
        }
        return _stageState;
    }

    /// <summary>
    /// Stores the selection that GetSelectMap reads back. The mode defaults to NORMAL.
    /// </summary>
    public static void SetSelectMap(String _mapType, String _stage, String _mode = "NORMAL")
    {
        csPlayerSecure.GetInstance().SetString("SettingSelectMapType", _mapType);
        csPlayerSecure.GetInstance().SetString("SettingSelectMapStage", _stage);
        csPlayerSecure.GetInstance().SetString("SettingSelectMapMode", _mode);
    }

    /// <summary>
    /// Builds a new dictionary with TYPE, STAGE and MODE from the stored strings on every call, so
    /// changes made by SetSelectMap show up at once.
    /// </summary>
    public static Dictionary<string, string> GetSelectMap()
    {
        string _mapType = csPlayerSecure.GetInstance().GetString("SettingSelectMapType");
        string _stage = csPlayerSecure.GetInstance().GetString("SettingSelectMapStage");
        string _mode = csPlayerSecure.GetInstance().GetString("SettingSelectMapMode");

        Dictionary<string, string> mReturnMap = new Dictionary<string, string>();
        mReturnMap["TYPE"] = _mapType;
        mReturnMap["STAGE"] = _stage;
        mReturnMap["MODE"] = _mode;

        return mReturnMap;
    }

    /// <summary>
    /// Looks up the Map table row for a selection with the same key rule as InitAndStart, without
    /// the level scaling beyond stage 25. Reward rolls use it for equipment lists.
    /// </summary>
    public static Dictionary<string, string> GetCurrentRefTableInfo(Dictionary<string, string> _stageInfo)
    {
        Dictionary<string, string> _selectedMapInfo = _stageInfo;
        string mStageNumber = _selectedMapInfo["STAGE"];
        int mSubNumber = int.Parse(mStageNumber) % 25;
        mSubNumber = mSubNumber != 0 ? mSubNumber : 25;

        string titleid = String.Empty;
        if (_selectedMapInfo["MODE"] == "NORMAL")
        {
            titleid = _selectedMapInfo["TYPE"].PadLeft(3, '0');
        }
        else
        {
            titleid = (int.Parse(_selectedMapInfo["TYPE"]) + 100).ToString().PadLeft(3, '0');
        }

        string mMapKey = "map_" + titleid + "_" + mSubNumber.ToString();

        Dictionary<string, string> mMapInfo = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Map)[mMapKey];

        return mMapInfo;
    }

    /// <summary>
    /// Sets stored progress for types 1 to 6 back to stage 1.
    /// </summary>
    public static void ResetStageAll()
    {
        csPlayerSecure.GetInstance().SetString("DefaultStageType_" + 1, "1");
        csPlayerSecure.GetInstance().SetString("DefaultStageType_" + 2, "1");
        csPlayerSecure.GetInstance().SetString("DefaultStageType_" + 3, "1");
        csPlayerSecure.GetInstance().SetString("DefaultStageType_" + 4, "1");
        csPlayerSecure.GetInstance().SetString("DefaultStageType_" + 5, "1");
        csPlayerSecure.GetInstance().SetString("DefaultStageType_" + 6, "1");
    }

    /// <summary>
    /// Clear experience for the current stage. It scales past stage 25 like monster levels, then
    /// adds percentage bonuses from the premium card, the lifetime purchase and the exp_bonus_up
    /// destiny value.
    /// </summary>
    public int GetStageExp()
    {
        Dictionary<string, string> selectedMapInfo = GetSelectMap();

        string mExpInfo = mMapInfo["clear_exp"];

        int mMapStageNumber = int.Parse(selectedMapInfo["STAGE"]);
        if (mMapStageNumber > 25)
        {
            int calc_level_value = 1;
            if (mMapStageNumber % 25 == 0)
            {
                calc_level_value = (mMapStageNumber / 25) - 1;
            }
            else
            {
                calc_level_value = (mMapStageNumber / 25);
            }


            int mSubNumber = mMapStageNumber % 25;
            mSubNumber = mSubNumber != 0 ? mSubNumber : 25;

            string titleid = String.Empty;
            if (selectedMapInfo["MODE"] == "NORMAL")
            {
                titleid = selectedMapInfo["TYPE"].PadLeft(3, '0');
            }
            else
            {
                titleid = (int.Parse(selectedMapInfo["TYPE"]) + 100).ToString().PadLeft(3, '0');
            }

            string mapkey = "map_" + titleid + "_25";

            Dictionary<string, string> mSubMapInfo = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Map)[mapkey];
            mExpInfo = ((int.Parse(mSubMapInfo["clear_exp"]) * calc_level_value) + int.Parse(mExpInfo)).ToString();
        }

        int mEarnedCashFinalResult = int.Parse(mExpInfo);
        double itemBonusValue = 0;

        String premiumcard_buy_state = csPlayerSecure.GetInstance().GetString("PremiumCard_Buy_State");
        if (premiumcard_buy_state == "Y") {

            itemBonusValue += 0.2f;
            
        }

        String lifetime_buy_state = csPlayerSecure.GetInstance().GetString("LifeTime_Buy_State");
        if (lifetime_buy_state == "Y")
        {
            itemBonusValue += 0.5f;
        }

        double mDestinyValue2 = csDestinyManager.GetDestinyValue_Double("exp_bonus_up") * 0.01f;
        if (mDestinyValue2 > 0) {
            itemBonusValue += mDestinyValue2;
        }

        // For example, a base of 100 with both purchases and a 10 destiny value gives bonuses 0.2
        // + 0.5 + 0.1 = 0.8, so 100 + 80 = 180.
        mEarnedCashFinalResult += (int)(((float)mEarnedCashFinalResult) * itemBonusValue);

        return mEarnedCashFinalResult;
    }

    /// <summary>
    /// 컨텐츠 완료시 바로 획득하는 경험치
    /// </summary>
    /// <param name="_exp"></param>
    public void PayHeroExp(int _exp)
    {
        // Experience is added to every hero returned with argument true. The level-up call is
        // skipped in wanted and boss modes, but the experience itself is still added there.
        List<GameObject> mMemberList = csPlayerController.GetInstance().GetAllPlayerCharacter(true);
        for (int i = 0; i < mMemberList.Count; i++)
        {
            csNewCharacterController mCharacterController = mMemberList[i].GetComponent<csNewCharacterController>();

            Dictionary<string, string> mResultHeroInfo = csHeroInfoManager.AddHero_ExpValue(mCharacterController.mHeroInfoContainer["KEY"], _exp);

            Dictionary<string, string> mSettedMapInfo = GetSelectMap();
            if (mSettedMapInfo["TYPE"] == "WANTED" || mSettedMapInfo["TYPE"] == "BOSS")
            {
                continue;
            }

            int mPrevLev = int.Parse(mResultHeroInfo["PREV_LEV"]);
            int mLev = int.Parse(mResultHeroInfo["LEV"]);
            // The level-up receives the number of levels gained, from the manager's PREV_LEV and
            // LEV values.
            mCharacterController.PlayerLEVEL_UP(mLev - mPrevLev, _exp);
        }
    }

    /// <summary>
    /// Rolls and grants the reward for an opened box. It covers the hard-mode super stone chance,
    /// the session gold with its cap and auto-collect, and the item selected by _boxType, then
    /// updates the maximum-stage records.
    /// </summary>
    public void GetResultReward(String _boxType)
    {
        String _tempSetMapInfo = csPlayerSecure.GetInstance().GetString("SettingSelectMapMode");
        // In hard mode there is a 5-in-1000 chance per box of two super stones, which also resets
        // DungeonPlayCount. Otherwise the count rises by one, and reaching 200 grants the stones
        // and resets it to 0.
        if (_tempSetMapInfo == "HARD"){
            int oneThousandRand = UnityEngine.Random.Range(0, 1000);
            if (oneThousandRand < 5){
                csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_SUPERSTONE, new BigInteger(2));
                mGetItemCount[6] += 2;
                //카운트 초기화
                csPlayerSecure.GetInstance().SetString("DungeonPlayCount", "0");

                // The super stone icon is shown 0.4 seconds later through SuperStoneGet.
                Invoke("SuperStoneGet", 0.4f);
            }
            else {
                String _dungeonPlayTime = csPlayerSecure.GetInstance().GetString("DungeonPlayCount");
                if (_dungeonPlayTime == String.Empty) {
                    _dungeonPlayTime = "0";
                }

                int _dungeonPlayTimeInt = int.Parse(_dungeonPlayTime);
                _dungeonPlayTimeInt++;

                if (_dungeonPlayTimeInt == 200) {
                    csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_SUPERSTONE, new BigInteger(2));
                    mGetItemCount[6] += 2;
                    //카운트 초기화
                    Invoke("SuperStoneGet", 0.4f);
                    _dungeonPlayTimeInt = 0;
                }

                csPlayerSecure.GetInstance().SetString("DungeonPlayCount", _dungeonPlayTimeInt.ToString());
            }
            
        }



        // Box gold starts from the current INCOME amount, plus 20% with the premium card and 50%
        // with the lifetime purchase. For example, 1000 income with both becomes 1700.
        int mInventoryCurrentGold = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_INCOME);
        int itemPremiumAdder = 0;
        String premiumcard_buy_state = csPlayerSecure.GetInstance().GetString("PremiumCard_Buy_State");
        if (premiumcard_buy_state == "Y")
        {
            itemPremiumAdder += (int)(mInventoryCurrentGold * 0.20f);
        }

        String lifetime_buy_state = csPlayerSecure.GetInstance().GetString("LifeTime_Buy_State");
        if (lifetime_buy_state == "Y")
        {
            itemPremiumAdder += (int)(mInventoryCurrentGold * 0.50f);
        }

        mInventoryCurrentGold += itemPremiumAdder;

        int mMaxGoldState = int.Parse(csLabManager.GetLabItemValue("lab_item_15"));

        double mDestinyValue_Gold = double.Parse(csDestinyManager.GetDestinyValue("gold_max_per")) * 0.01f;
        if (mDestinyValue_Gold > 0)
        {
            mMaxGoldState += (int)(mMaxGoldState * mDestinyValue_Gold);
        }

        // Session gold is capped at the lab maximum, raised by the gold_max_per destiny
        // percentage. For example, a cap of 1000 with 900 already gathered limits this box to 100.
        if (mGetGold + mInventoryCurrentGold > mMaxGoldState)
        {
            mInventoryCurrentGold = mMaxGoldState - mGetGold;
        }

        csCashItemInfoManager.GetInstance().AddItemCount("Dungeon_Get_Gold", new BigInteger(mInventoryCurrentGold));
        mGetGold += mInventoryCurrentGold;


        // Auto-collect runs when the session total equals the cap exactly, auto-collect is
        // switched on and this session has used fewer collections than mAutoGetGoldMaxCount. It
        // moves the whole Dungeon_Get_Gold pool into gold and zeroes both counters.
        if (mGetGold == mMaxGoldState && mAutoGetGoldCount < mAutoGetGoldMaxCount && mAutoGetGold)
        {
            //최대 골드도달했고 // 자동저장 금액 도달했고 //자동역스위치 true이면 
            BigInteger mGetGoldLast = csCashItemInfoManager.GetInstance().GetItemCount("Dungeon_Get_Gold");
            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, mGetGoldLast);
            csCashItemInfoManager.GetInstance().SetItemCount("Dungeon_Get_Gold",new BigInteger(0));

            mGetGold = 0;
            csPopupController.GetPopupController().ShowSystemPopup("Text1430");
            mAutoGetGoldCount++;
        }


        // NORMAL box. Rolls 0 to 24 give a ruby, while the free ruby count stays under
        // lab_item_10; 25 to 49 give equipment; 50 to 99 give nothing.
        if (_boxType == "NORMAL")
        {
            int _temp = UnityEngine.Random.Range(0, 100);
            if (_temp < 25)
            {
                //GEM!!
                //Ruby / check limit

                int _rubyCurrent = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_GEMFREE);
                int _rubyMax = int.Parse(csLabManager.GetLabItemValue("lab_item_10"));
                if (_rubyCurrent < _rubyMax)
                {
                    csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEMFREE, new BigInteger(1));
                }
                // The ruby tally and icon are updated whether or not the cap blocked the ruby
                // itself.
                mGetItemCount[5] += 1;
                ShowResultGetItemImage("Icon_Item_Ruby");
            }
            else if (_temp >= 25 && _temp < 50)
            {
                //장비!!!
                bool mIsEnableItem = csEquipItemManager.IsEnableReceiveItem(1);
                // Equipment is granted only when IsEnableReceiveItem(1) returns false. The item is
                // picked with the map row's keys and weights.
                if (mIsEnableItem == false)
                {
                    mInventoryNewIcon.SetActive(true);

                    Dictionary<string, string> mCurrentRef = GetCurrentRefTableInfo(GetSelectMap());
                    string[] equip_per_keys = mCurrentRef["equip_item_key"].Split('-');
                    string[] equip_per_per = mCurrentRef["equip_item_per"].Split('-');
                    float[] equip_float_per = new float[equip_per_per.Length];
                    for (int i = 0; i < equip_per_per.Length; i++)
                    {
                        equip_float_per[i] = float.Parse(equip_per_per[i]);
                    }

                    Dictionary<string, string> mSelectedEquipItem = csEquipItemManager.GetSeletEquipItem(equip_per_keys, equip_float_per, mIsEnableItem);

                    // The item grade selects its tally slot, NORMAL 0 to LEGEND 3; any other grade
                    // counts in slot 0.
                    int mUICount = 0;
                    string mGrade = csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Equip, mSelectedEquipItem["KEY"], "grade");
                    if (mGrade == "NORMAL"){
                        mUICount = 0;
                    }
                    else if (mGrade == "RARE"){
                        mUICount = 1;
                    }
                    else if (mGrade == "EPIC"){
                        mUICount = 2;
                    }
                    else if (mGrade == "LEGEND"){
                        mUICount = 3;
                    }
                    mGetItemKey.Add(mSelectedEquipItem["PID"]);
                    mGetNewItemKey.Add(mSelectedEquipItem["PID"]);
                    mGetItemCount[mUICount] += 1;
                    Debug.Log(_boxType+" : " + mGrade + " : " + mSelectedEquipItem["KEY"]);
                    ShowResultGetItemImage(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Equip, mSelectedEquipItem["KEY"], "icon"));
                }
            }
        }
        else if (_boxType == "STAT")
        {
            // STAT box. It grants one stat item, and adds "Stat_S" to both key lists only once per
            // session.
            bool mIsEnableItem = csEquipItemManager.IsEnableCashReceiverItem(csCashItemInfoManager.CashStateType.CashStateType_STAT_S);
            if (mIsEnableItem == false)
            {
                mInventoryNewIcon.SetActive(true);
                //Stone +1
                csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_STAT_S, new BigInteger(1));
                mGetItemCount[4] += 1;
                if (mGetItemKey.Contains("Stat_S") == false) { 
                    mGetItemKey.Add("Stat_S");
                }

                if (mGetNewItemKey.Contains("Stat_S") == false)
                {
                    mGetNewItemKey.Add("Stat_S");
                }

                
                ShowResultGetItemImage("Icon_Item_Statbook2");
            }
        }
        else if (_boxType == "RUBY")
        {
            // RUBY box rolls 1 to 5 rubies: under 40 gives 1, 40 to 69 gives 2, 70 to 89 gives 3,
            // 90 to 96 gives 4, and 97 to 99 gives 5. The amount is then cut to the room left
            // under the cap; for example, a cap of 50 with 48 held limits a roll of 3 to 2.
            int _rubyCurrent = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_GEMFREE);
            int _rubyMax = int.Parse(csLabManager.GetLabItemValue("lab_item_10"));
            int _rubyDiff = _rubyMax - _rubyCurrent;

            int mRandomRubyValue = 1;
            int _rand = UnityEngine.Random.Range(0, 100);
            Debug.Log("Ruby Per == " + _rand);
            if (_rand < 40){
                mRandomRubyValue = 1;
            }
            else if (_rand >= 40 && _rand < 70){
                mRandomRubyValue = 2;
            }
            else if (_rand >= 70 && _rand < 90){
                mRandomRubyValue = 3;
            }
            else if (_rand >= 90 && _rand < 97){
                mRandomRubyValue = 4;
            }
            else if (_rand >= 97 && _rand < 100){
                mRandomRubyValue = 5;
            }
            Debug.Log("Ruby COunt == " + mRandomRubyValue);

            if (_rubyDiff < mRandomRubyValue) {
                mRandomRubyValue = _rubyDiff;
            }

            if (mRandomRubyValue > 0) {
                csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEMFREE, new BigInteger(mRandomRubyValue));
            }
            mGetItemCount[5] += mRandomRubyValue;
            ShowResultGetItemImage("Icon_Item_Ruby");
        }
        else if (_boxType == "EQUIP")
        {
            //장비 아이템

            bool mIsEnableItem = csEquipItemManager.IsEnableReceiveItem(1);
            if (mIsEnableItem == false)
            {
                // EQUIP box. Rolls under 30 pick RARE and rolls from 30 up to standardValue pick
                // EPIC. With standardValue 100 LEGEND cannot be rolled; in hard mode standardValue
                // is 95, so rolls 95 to 99 (5%) pick LEGEND.
                int standardValue = 100;
                string _tempEquipMode = csPlayerSecure.GetInstance().GetString("SettingSelectMapMode");
                if (_tempEquipMode == "HARD"){
                    standardValue = 95;
                }

                int mRandValue = UnityEngine.Random.Range(0, 100);


                Dictionary<string, string> mCurrentRef = GetCurrentRefTableInfo(GetSelectMap());
                string[] equip_per_keys = mCurrentRef["equip_item_key"].Split('-');
                List<string> mSelectedKeyContainer = new List<string>();

                string mSelectedGrade = string.Empty;
                int mCallValue = 0;
                // Only this map's equipment keys whose table grade matches the rolled grade are
                // kept; each gets the Item_Type_ prefix.
                if (mRandValue < 30)
                {
                    //Rare 선택
                    for (int i = 0; i < equip_per_keys.Length; i++)
                    {
                        string _tempGrade = csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Equip, "Item_Type_" + equip_per_keys[i], "grade");
                        if (_tempGrade == "RARE")
                        {
                            mSelectedKeyContainer.Add("Item_Type_" + equip_per_keys[i]);
                        }
                    }
                    mSelectedGrade = "RARE";
                    mCallValue = 1;
                }
                else if(mRandValue >= 30 && mRandValue < standardValue)
                {
                    for (int i = 0; i < equip_per_keys.Length; i++)
                    {
                        string _tempGrade = csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Equip, "Item_Type_" + equip_per_keys[i], "grade");
                        if (_tempGrade == "EPIC")
                        {
                            mSelectedKeyContainer.Add("Item_Type_" + equip_per_keys[i]);
                        }
                    }
                    mSelectedGrade = "EPIC";
                    mCallValue = 2;
                    //임의의 Epic 선택
                }
                else if(mRandValue >= standardValue)
                {
                    for (int i = 0; i < equip_per_keys.Length; i++)
                    {
                        string _tempGrade = csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Equip, "Item_Type_" + equip_per_keys[i], "grade");
                        if (_tempGrade == "LEGEND")
                        {
                            mSelectedKeyContainer.Add("Item_Type_" + equip_per_keys[i]);
                        }
                    }
                    mSelectedGrade = "LEGEND";
                    mCallValue = 3;
                    //임의의 Legend 선택
                }

                // If the map has no key of the rolled grade, nothing is granted; otherwise one
                // matching key is chosen at random.
                if(mSelectedKeyContainer.Count > 0) { 
                    mInventoryNewIcon.SetActive(true);
                    int mRand = UnityEngine.Random.Range(0, mSelectedKeyContainer.Count);

                    Debug.Log("장비상자:" + _boxType + " : " + mSelectedGrade + " : " + mRand +" : "+ mSelectedKeyContainer.Count );


                    string _selectEquipKey = mSelectedKeyContainer[mRand];
                    Dictionary<string, string> mAddedEquipDic = csEquipItemManager.SelectItemAdd(_selectEquipKey, mSelectedGrade, 1);
                    mGetItemKey.Add(mAddedEquipDic["PID"]);
                    mGetNewItemKey.Add(mAddedEquipDic["PID"]);

                    mGetItemCount[mCallValue] += 1;

                    ShowResultGetItemImage(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Equip, mAddedEquipDic["KEY"], "icon"));
                }
            }
        }


        // Runs after every box reward, whatever the box type.
        SetMaxMapStageKey();
    }

    /// <summary>
    /// Called through Invoke after a super stone grant so its icon appears 0.4 seconds later.
    /// </summary>
    void SuperStoneGet() {
        ShowResultGetItemImage("Icon_Item_UpgradeStone");
    }
    
    /// <summary>
    /// Counts a box-open achievement and records the highest stage reached per type in
    /// MAX_STAGE_LEVEL_&lt;type&gt;. A missing stored value counts as 1, and an equal stage also
    /// counts as reaching the record. TYPE must parse as an integer.
    /// </summary>
    void SetMaxMapStageKey()
    {
        csAchieveManager.AddAchieveValue("achievement_2_09", 1);
        Dictionary<string, string> mSelectedMapInfo = GetSelectMap();

        int mMapType = int.Parse(mSelectedMapInfo["TYPE"]);
        int mMapStage = int.Parse(mSelectedMapInfo["STAGE"]);
        // Types of 100 or more are stored under the type minus 100.
        if (mMapType >= 100)
        {
            //100 처럼 하드인 경우는, 100을 뺀 타입으로 계산을 한번 또 해주어야 한다.
            mMapType = mMapType - 100;
            String mStageString = csPlayerSecure.GetInstance().GetString("MAX_STAGE_LEVEL_" + mMapType);
            if (mStageString == String.Empty)
            {
                mStageString = "1";
            }
            int mStageInt = int.Parse(mStageString);
            if (mStageInt <= mMapStage)
            {
                csPlayerSecure.GetInstance().SetString("MAX_STAGE_LEVEL_" + mMapType, mMapStage.ToString());
            }
        }
        else
        {
            String mStageString = csPlayerSecure.GetInstance().GetString("MAX_STAGE_LEVEL_" + mMapType);
            if (mStageString == String.Empty)
            {
                mStageString = "1";
            }
            int mStageInt = int.Parse(mStageString);
            if (mStageInt <= mMapStage)
            {
                csPlayerSecure.GetInstance().SetString("MAX_STAGE_LEVEL_" + mMapType, mMapStage.ToString());

                
                //신입사원 임무 완료
                String mBeginerrState = csPlayerSecure.GetInstance().GetString("Beginerr_State");
                // Beginner missions are credited only when the record is met or raised. Type 1 at
                // stage 10 or higher credits nebquest_05, otherwise at stage 5 or higher
                // nebquest_02; type 2 at stage 20 or higher credits nebquest_09.
                if (mBeginerrState != "End")
                {
                    if (mMapType == 1 && mMapStage >= 10) {
                        csBeginerrManager.AddBeginerrCount("nebquest_05", 1);
                    }
                    else if (mMapType == 1 && mMapStage >= 5)
                    {
                        csBeginerrManager.AddBeginerrCount("nebquest_02", 1);
                    }
                    else if (mMapType == 2 && mMapStage >= 20)
                    {
                        csBeginerrManager.AddBeginerrCount("nebquest_09", 1);
                    }
                }

            }

            // The daily quest is counted on every reward in the branch for types under 100.
            csQuestManager.AddQuestCount("dayquest_02", 1);
        }
    }
    void Update()
    {
    }
    
    /// <summary>
    /// Spawns a reward icon under the in-game UI. It hands the icon the box position raised by 1.6
    /// units, the bag button, the UI RectTransform and the main camera.
    /// </summary>
    public void ShowResultGetItemImage(string _imageName)
    {
        Debug.Log("ShowResultGetItemImage : " + _imageName);

        GameObject InGameRewardItem = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("InGameRewardItem", "/new_etc");
        InGameRewardItem.transform.parent = csPlayGameController.GetGameController().mInGameoUiObj.transform;

        csUIGetItemToBag mComponent = InGameRewardItem.GetComponent<csUIGetItemToBag>();

        mComponent.SetImage(_imageName);
        Camera mCam = csPlayGameController.GetGameController().mMainCam;


        Vector3 mTargetPos = csSalaryBoxController.GetBoxController().GetSalryBox().transform.position;
        mTargetPos.y += 1.6f;

        mComponent.SetTarget(mTargetPos, mBagButtonObject, csPlayGameController.GetGameController().mInGameoUiObj.GetComponent<RectTransform>(), mCam);
    }

    /// <summary>
    /// Sets the widget start position to false and 60 through the shared instance, then opens its
    /// home screen.
    /// </summary>
    public void ButtonAcitonNaver()
    {
        GLink.sharedInstance().setWidgetStartPosition(false, 60);
        GLink.sharedInstance().executeHome();
    }
}
