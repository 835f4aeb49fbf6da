/*
 * Runs the PvP result popup. ShowPvpReward sends the battle result to the server; in the reply
 * callback it plays the win, loss or draw animation and applies gold, daily points and the new
 * wanted value. Right after sending, it fills the team-0 hero slots from the battle state.
 * mResultState and mWanted are set in that callback and read later by StartAnimEnd and
 * AutoNextBattle. In auto mode, AutoOn starts a five-second countdown through Invoke that ends in
 * AutoNextBattle, which checks PvP time, loads an enemy, pays the entry gold and starts the next
 * fight. The end buttons and several failure paths move to the village scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Valvivel.JSON;

public class csPopupPvpRewardController : csPopupBase
{
    public Text mGoldText;
    public Animator mAnim;
    public Text mGetGoldText;
    public Text mGetPointText;
    public Text mCurrentWantedText;
    public Text mAutoTimeText;
    public Image mTitleImage;
    public Image mBg;

    /// <summary>
    /// Wanted value returned by the last result; AutoNextBattle also uses it as the gold fee for
    /// the next fight.
    /// </summary>
    int mWanted = 0;

    public List<Image> mHeroImage = new List<Image>();
    public List<Image> mHeroGrade = new List<Image>();
    public List<Text> mHeroLev = new List<Text>();
    public List<GameObject> mDeadText = new List<GameObject>();
    
    /// <summary>
    /// Seconds left in the auto countdown, reduced by one per tick in AutoTimeSetting.
    /// </summary>
    private int mAuotTime = 5;

    /// <summary>
    /// Result code "W", "L", "DRAW" or "D" from the server, kept for StartAnimEnd.
    /// </summary>
    private string mResultState = string.Empty;
    public void ShowPvpReward( csPopupController _popup , string _battle )
    {
        // Clears the stored enemy id; AutoNextBattle writes a new one before starting another
        // fight.
        csPlayerSecure.GetInstance().SetString("Pvp_Enemy_UserId", string.Empty);
        int GetPoint = 0;
        base.SetPopup(_popup);


        int userGrade = csPVPPlayerInfoManager.GetInstance().WantedToGrade(csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_PVPWANTED));
        // The background sprite name ends in the grade number; for example, grade 3 loads
        // "Ui_Blur_Map3".
        mBg.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Blur_Map" + userGrade.ToString());
        csSolrofenHttpManager.GetInstance().PvpBattelResult(( JSONObject _result , csSolrofenHttpManager.ResponseStatus _state )=>
        {
            // Both "DRAW" and "D" count as a draw for the animation, but the reward branch below
            // handles them differently.
            string pvpResult = _result.GetField("pvpResult").str;
            if (pvpResult == "W")
            {
                string beginerr_state = csPlayerSecure.GetInstance().GetString("Beginerr_State");
                if (beginerr_state != "End")
                {
                    csBeginerrManager.AddBeginerrCount("nebquest_10", 1);
                }

                // Auto mode picks the "Auto_" variant of each result trigger.
                if (csPVPPlayerInfoManager.GetInstance().mAutoMode == true)
                {
                    mAnim.SetTrigger("Auto_W");
                }
                else
                {
                    mAnim.SetTrigger("Win");
                }

                mTitleImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Text_Victory");
            }
            else if (pvpResult == "L")
            {
                if (csPVPPlayerInfoManager.GetInstance().mAutoMode == true)
                {
                    mAnim.SetTrigger("Auto_L");
                }
                else
                {
                    mAnim.SetTrigger("Lose");
                }

                mTitleImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Text_Lose");
            }
            else if (pvpResult == "DRAW" || pvpResult == "D")
            {
                if (csPVPPlayerInfoManager.GetInstance().mAutoMode == true)
                {
                    mAnim.SetTrigger("Auto_D");
                }
                else
                {
                    mAnim.SetTrigger("Draw");
                }

                mTitleImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Text_Draw");
            }
            // Stored after the animation choice; the reward branch and StartAnimEnd compare
            // against this value.
            mResultState = pvpResult;



            Dictionary<string, string> result = _result.GetField("result").ToDictionary();
 
            // Rewards are applied only when the reply carries "resPoint"; "resultPoint" is read
            // from the same dictionary.
            if (result.ContainsKey("resPoint"))
            {
                // The kept win count becomes the point gain for a win and is saved as PvpWinCount.
                int wined_count = int.Parse(_result.GetField("userPvpInfo").GetField("CNT_PVP_WIN_KEEP").str);
                // Parsed as float and then truncated, so "1520.0" gives 1520; zero falls back to
                // the wanted value already stored locally.
                mWanted = (int)float.Parse(result["resultPoint"]);
                if(mWanted == 0)
                {
                    mWanted = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_PVPWANTED);
                }
                
                Debug.Log("Get ResultPoint = " + mWanted.ToString());
                string changePoint = result["resPoint"];
                
                // Drops the fraction from the displayed change; for example, "-35.5" shows as
                // "-35".
                if (changePoint.Contains("."))
                {
                    changePoint = changePoint.Split('.')[0];
                }

                if (mResultState == "W")
                {

                    // A win pays the enemy's wanted value as gold.
                    csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, (long)csPVPPlayerInfoManager.GetInstance().mEnemyWanted);
                    mGetGoldText.text = csPVPPlayerInfoManager.GetInstance().mEnemyWanted.ToString();
                    GetPoint = wined_count;


                }
                else if (mResultState == "L")
                {
                    mGetGoldText.text = "0";
                    GetPoint = 1;
                }
                else if (mResultState == "DRAW")
                {
                    // "DRAW" and "D" both pay the player's own new wanted value as gold; they
                    // differ in the gold text and in points, with "D" giving none.
                    csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, mWanted);
                    mGetGoldText.text = csPVPPlayerInfoManager.GetInstance().mEnemyWanted.ToString();
                    GetPoint = 1;
                    changePoint = "-";
                }
                else if (mResultState == "D")
                {
                    csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, mWanted);
                    mGetGoldText.text = "0";
                    GetPoint = 0;
                    changePoint = "-";
                }


                // The daily point total is kept in PvpDayGetPoint and treated as 0 when not yet
                // stored.
                string getTodayPoint = csPlayerSecure.GetInstance().GetString("PvpDayGetPoint");
                if (getTodayPoint == string.Empty)
                {
                    getTodayPoint = "0";
                }
                int total = int.Parse(getTodayPoint);
                int addPoint = GetPoint;
                // Caps the day's total at 100. Example: total 95 and GetPoint 8 give 103, so
                // addPoint becomes 8 - 3 = 5 and the total ends at 100.
                if ( total + addPoint > 100)
                {
                    addPoint = GetPoint - ((total + addPoint) - 100);
                }
                total += addPoint;

                csPlayerSecure.GetInstance().SetString("PvpDayGetPoint", total.ToString());
                // Only the capped addPoint is granted, while the text below shows the full
                // GetPoint, for example "+8( 100 / 100 )".
                csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_PVPPOINT, addPoint);
                if (getTodayPoint == string.Empty)
                {
                    getTodayPoint = "0";
                }
                string todayTotalPoint = "( <color=#FF472FFF>" + total.ToString() + "</color> / 100 )";

                mGetPointText.text = "+" + GetPoint.ToString() + todayTotalPoint;
                // Overwrites the local wanted value with the server's result.
                csCashItemInfoManager.GetInstance().SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_PVPWANTED, mWanted);
                csPlayerSecure.GetInstance().SetString("PvpWinCount", wined_count.ToString());
                mCurrentWantedText.text = mWanted.ToString() + " <color=#FF472FFF>(" + changePoint + ")</color>";
            }
            else
            {
                mGetGoldText.text = "Test_100";

                mGetPointText.text = "Test_+5";

                mCurrentWantedText.text = "Test_2153 <color=#FF472FFF>(-100)</color>";
            }

            // Read after the gold adds above, so the label includes this battle's gold.
            mGoldText.text = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, false).ToString();
        
        } ,csPVPPlayerInfoManager.GetInstance().mRoomId , _battle );



        // Runs right after the request is sent, not in its callback.
        List<csPVPPlayerInfoManager.PVPHeroSTATE> _state = csPVPPlayerInfoManager.GetInstance().GetHeroPVPState();
        int nextCount = new int();
        nextCount = 0;
        // Only team-0 heroes are shown, packed into slots 0, 1, 2 and so on in list order; the
        // slot lists need at least as many entries as there are team-0 heroes.
        for (int i = 0; i < _state.Count; i++)
        {
            if (_state[i].mTeam == 0)
            {
                mHeroLev[nextCount].text = "Lv. " + csHeroInfoManager.GetHeroInfo(_state[i].mHeroKey)["LEV"] + " <color=#FFFFFFFF>+"+csHeroInfoManager.GetHeroInfo(_state[i].mHeroKey)["ReinforceLEV"] + "</color>";
                mHeroGrade[nextCount].sprite = csSpriteRESManager.GetInstance().GetSprite(  csStringUtill.GradeConverterIcon(  csHeroInfoManager.GetHeroInfo_Table(_state[i].mHeroKey)["grade"] ) );
                mHeroImage[nextCount].sprite = csSpriteRESManager.GetInstance().GetSprite( csHeroInfoManager.GetHeroInfo_Table( _state[i].mHeroKey )["icon"] );
                // Fallen heroes are drawn at half alpha with the dead label shown.
                if (_state[i].mIsDie == true)
                {
                    mHeroImage[nextCount].color = new Color(1f, 1f, 1f, 0.5f);
                    mDeadText[nextCount].SetActive(true);
                }
                else
                {
                    mHeroImage[nextCount].color = new Color(1f, 1f, 1f, 1f);
                    mDeadText[nextCount].SetActive(false);
                }
               
                nextCount = nextCount + 1;

            }
        }


        
    }

    public void ManualEnd()
    {
        GoToVillage();
    }

    /// <summary>
    /// Shows the starting count and schedules the first tick one second later.
    /// </summary>
    public void AutoOn()
    {
        mAutoTimeText.text = mAuotTime.ToString();
        Invoke("AutoTimeSetting", 1f);
    }

    /// <summary>
    /// Any result other than "W" or "L", including "DRAW", "D" or an empty state, uses "Auto_D".
    /// </summary>
    public void StartAnimEnd()
    {
        if (csPVPPlayerInfoManager.GetInstance().mAutoMode == true)
        {
            if (mResultState == "W")
            {
                mAnim.SetTrigger("Auto_W");
            }
            else if (mResultState == "L")
            {
                mAnim.SetTrigger("Auto_L");
            }
            else
            {
                mAnim.SetTrigger("Auto_D");
            }
            
        }
        else
        {
            mAnim.SetTrigger("Manual");
        }
    }

    /// <summary>
    /// Counts down by one per second; reaching zero starts the next battle instead of rescheduling.
    /// Starting from 5, this takes five ticks.
    /// </summary>
    private void AutoTimeSetting()
    {
        mAuotTime -= 1;
        mAutoTimeText.text = mAuotTime.ToString();
        if (mAuotTime == 0)
        {
            AutoNextBattle();
        }
        else
        {
            Invoke("AutoTimeSetting", 1f);
        }
    }

    private void GoToVillage()
    {
        csPlayGameController.GetGameController().MoveScene("SceneVillage");
       
    }


    public void ButtonActionAutoEnd()
    {
        // Cancelling the pending tick keeps the countdown from calling AutoNextBattle after the
        // player has chosen to leave.
        if (IsInvoking("AutoTimeSetting"))
        {
            CancelInvoke("AutoTimeSetting");
        }
        // Auto mode is cleared so later result popups use the manual triggers.
        csPVPPlayerInfoManager.GetInstance().mAutoMode = false;
        GoToVillage();
        
    }

    private void AutoNextBattle()
    {
        // A failed status ends here with no scene change; any isPvpTime other than "Y" sends the
        // player to the village.
        csSolrofenHttpManager.GetInstance().PvpBattleState( ( JSONObject _json ,  csSolrofenHttpManager.ResponseStatus _respones ) =>
        {
            if( _respones == csSolrofenHttpManager.ResponseStatus.ResponseStatus_Success )
            {
                string isPVP = _json.GetField("isPvpTime").str;
                if (isPVP == "Y")
                {
                    List<Dictionary<string, string>> EnemyInfo = new List<Dictionary<string, string>>();
                    // Requests an opponent with an empty argument; only a successful reply is
                    // handled.
                    csSolrofenHttpManager.GetInstance().PvpEnemyInfo((JSONObject _result, csSolrofenHttpManager.ResponseStatus _state) =>
                    {
                        if (_state == csSolrofenHttpManager.ResponseStatus.ResponseStatus_Success)
                        {
                            JSONObject info = _result.GetField("result");
                            List<string> heroKeyList = new List<string>();

                            // When a "userRanking" field exists, the nick and point come from it,
                            // and a "null" value ends auto play at the village. Without the field,
                            // they are read from "heroInfo" itself.
                            if (info.HasField("userRanking") == true)
                            {
                                if( info.GetField("userRanking").str != "null" )
                                {
                                    Dictionary<string, string> ranking = info.GetField("userRanking").ToDictionary();
                                    string setNick = "NickError";
                                    if (ranking.ContainsKey("NICK"))
                                    {
                                        // The nickname is decoded by csStringUtill; "NickError" is
                                        // kept when the entry lacks "NICK".
                                        setNick = csStringUtill.DecodeEncodedNonAsciiCharacters(ranking["NICK"]);
                                    }
                                    csPVPPlayerInfoManager.GetInstance().mEnemyNickName = setNick;
                                    csPVPPlayerInfoManager.GetInstance().mEnemyWanted = int.Parse(ranking["POINT"]);
                                    JSONObject hero = info.GetField("heroInfo").GetField("HERO_INFO");

                                    // The saved id is read back when starting the fight below.
                                    csPlayerSecure.GetInstance().SetString("Pvp_Enemy_UserId", info.GetField("heroInfo").GetField("USER_ID").str);
                                    for (int i = 0; i < hero.Count; i++)
                                    {
                                        string heroKey = hero[i].ToDictionary()["KEY"];
                                        heroKeyList.Add(heroKey);
                                        // Each enemy hero dictionary is collected for
                                        // SetHeroInfoContainer.
                                        EnemyInfo.Add(hero[i].ToDictionary());
                                    }
                                }
                                else
                                {
                                    GoToVillage();
                                    return;
                                }
                            }
                            else
                            {
                                Dictionary<string, string> ranking = info.GetField("heroInfo").ToDictionary();
                                string setNick = "NickError";
                                if (ranking.ContainsKey("NICK"))
                                {
                                    setNick = csStringUtill.DecodeEncodedNonAsciiCharacters(ranking["NICK"]);
                                }
                                csPVPPlayerInfoManager.GetInstance().mEnemyNickName = setNick;
                                csPVPPlayerInfoManager.GetInstance().mEnemyWanted = int.Parse(ranking["POINT"]);
                                JSONObject hero = info.GetField("heroInfo").GetField("HERO_INFO");

                                csPlayerSecure.GetInstance().SetString("Pvp_Enemy_UserId", info.GetField("heroInfo").GetField("USER_ID").str);
                                for (int i = 0; i < hero.Count; i++)
                                {
                                    string heroKey = hero[i].ToDictionary()["KEY"];
                                    heroKeyList.Add(heroKey);
                                    EnemyInfo.Add(hero[i].ToDictionary());
                                }
                            }

                            csPVPPlayerInfoManager.GetInstance().SetHeroInfoContainer(EnemyInfo, "ENERMY");

                            int gold = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_GOLD);
                            // The next fight costs mWanted gold. With 3000 gold and mWanted 1520,
                            // 1520 is taken and the fight starts; with less gold than mWanted, the
                            // player goes to the village.
                            if (gold >= mWanted)
                            {
                                csCashItemInfoManager.GetInstance().SubItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, mWanted, true);
                                csPVPPlayerInfoManager.GetInstance().InitHeroProcess(csPlayerSecure.GetInstance().GetString("Pvp_Enemy_UserId"));
                            }
                            else
                            {
                                GoToVillage();
                            }


                        }
                    }, string.Empty);
                }
                else
                {
                    GoToVillage();
                }
                
            }
        } );
    }

}
