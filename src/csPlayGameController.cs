/*
 * Runs the play scene's top level. On start it sets the global time scale from the saved
 * auto-battle flag, refreshes account skills, starts the csStageController on the same GameObject
 * and applies the saved sound volumes. While enabled it listens to that controller's
 * OnStageResult; when a stage fails or clears it plays a sound, saves the played characters and
 * opens the result popup that fits the selected map's TYPE, then changes scene from the popup's
 * NEXT_STATE. Buttons toggle auto battle, leave the stage through a confirm notice whose tag
 * returns to Listener, and show buff info. Every setting is a Y/N string read or written through
 * csPlayerSecure.
 */
using UnityEngine;
using System.Collections.Generic;

public class csPlayGameController : csGameController {

	//------------------------------------------------------------------------
	// Public Member Variable
	//------------------------------------------------------------------------	
	static public csPlayGameController _instance; 
	public GameObject	mGameFieldObject;	

	public csCameraTracking	mCameraController;

	public GameObject		mInGameoUiObj;

	public Camera	mMainCam;

	public csUIInGameCharInfo mInGameCharInfo;
	public csUIGameInfoControl mInGameInfo;

	public csUIGameInfoControl_PVP mInGameInfoPVP;

	public csMimicHpInfo mMimicHpInfo;

	//------------------------------------------------------------------------
	// Private Member Variable
	//------------------------------------------------------------------------	
	bool isFinish;	

	/// <summary>
	/// The four buff icons are shown or hidden only by RefreshBuffState: the first two for a
	/// premium card or lifetime purchase, the third for character auto mode, the fourth for HARD
	/// maps that are neither BOSS nor WANTED.
	/// </summary>
	public GameObject mBuffObject1;
	public GameObject mBuffObject2;
	public GameObject mBuffObject3;
	public GameObject mBuffObject4;
	

	/// <summary>
	/// Invoked by ChangeTryMode each time the auto-battle flag is toggled, so listeners can react
	/// to the new mode.
	/// </summary>
	public delegate void ChangeAutoRetryMode();
	public ChangeAutoRetryMode OnChangeAutoRetryMode;

    /////////////////////////////////////////////////
    //
    /////////////////////////////////////////////////    
    static public csPlayGameController GetGameController()
    {
        // Lazily resolves the instance by finding the object named "GameController"; if that
        // object is absent or lacks this component, the method returns null and the lookup runs
        // again on the next call.
        if (_instance == null)
        {
            GameObject go = GameObject.Find("GameController");
            if (go != null)
            {
                _instance = go.GetComponent<csPlayGameController>();
            }
        }
        return _instance;
    }

    /////////////////////////////////////////////////
    //
    /////////////////////////////////////////////////    
    void OnDestory()
    {
        _instance = null;
    }

    /////////////////////////////////////////////////
    //
    /////////////////////////////////////////////////    
    void Start()
    {
		// Time.timeScale is global in Unity and outlives scene loads, so both branches set it
		// explicitly rather than relying on its current value.
		string autoState = csPlayerSecure.GetInstance().GetString("Normal_Auto_Battle");
		if(autoState == "Y")
		{
			float spd = csLabManager.GetAutoSpd();
			// Speeds above 1 are halved on their excess: a lab speed of 3 gives (3 - 1) / 2 = 1,
			// plus 1 gives 2; a speed of 1 or below is used as is.
			if(spd > 1f)
			{
				float powerValue = (spd - 1f) / 2;
				spd = powerValue + 1;
			}
			Time.timeScale = spd;
		}
		else
		{
			Time.timeScale = 1f;
		}

        // 계정 스킬 준비
		csAccountSkillManager.Refresh();

		// The stage is started only after the time scale is set and account skills are refreshed,
		// so it begins under the chosen speed.
		csStageController stageController = gameObject.GetComponent<csStageController>();
		stageController.InitAndStart();

		string bgm_state = csPlayerSecure.GetInstance().GetString("BGM_STATE");
		// An unset key reads as an empty string and counts as on, so sound defaults to full volume
		// until the player turns it off.
		if(bgm_state == "Y" || bgm_state == string.Empty)
		{
			AudioController.SetCategoryVolume("BGM", 1f);
		}
		else
		{
			AudioController.SetCategoryVolume("BGM", 0f);
		}

		string eff_state = csPlayerSecure.GetInstance().GetString("EFF_STATE");
		if(eff_state == "Y" || eff_state == string.Empty)
		{
			AudioController.SetCategoryVolume("EFFECT", 1f);
		}
		else
		{
			AudioController.SetCategoryVolume("EFFECT", 0f);
		}
    }

    /////////////////////////////////////////////////
    //
    /////////////////////////////////////////////////    
    void OnEnable()
    {
        // Subscribed here and removed in OnDisable so that enabling the object again never adds
        // StageResult twice.
        gameObject.GetComponent<csStageController>().OnStageResult += StageResult;
    }

    /////////////////////////////////////////////////
    //
    /////////////////////////////////////////////////
    void OnDisable()
    {
        gameObject.GetComponent<csStageController>().OnStageResult -= StageResult;
    }

    /////////////////////////////////////////////////
    //
    /////////////////////////////////////////////////    
    void Update()
    {
    }

    /////////////////////////////////////////////////
    //
    /////////////////////////////////////////////////    
    public void ButtonActionChanageGameSpeed()
    {        
    }

    public void ButtonactionMenu()
    {
    }

    /// <summary>
    /// Handles only three outcomes (hero death, box broken and full clear); any other state only
    /// reaches the log line. Each handled outcome saves played characters (false on failure, true
    /// on clear) before showing its popup.
    /// </summary>
    public void StageResult(csStageController.StageState _status)
    {
        Debug.Log("스테이지가 끝났다 : " + _status);

        if (_status == csStageController.StageState.StageState_Fail_HeroDie)
        {
			csBGMManager.PlayEffect("Sound_Fail00");
            isFinish = true;

            csPlayerController.GetInstance().SavePlayedCharacters(false);
            Dictionary<string, string> resultInfo = new Dictionary<string, string>();
            string g_info = csStageController.GetSelectMap()["TYPE"];

            // BOSS, WANTED and BOXDUNGEON maps pass the raw STAGE value as MAP_KEY, while other
            // map types build a composed key.
            if(g_info == "BOSS")
            {
                GameObject mainCharacter = csPlayerController.GetInstance().GetMainCharacter(csHPBase.CharacterType.CharacterType_Player);
                List<GameObject> partyMembers = csPlayerController.GetInstance().GetPartyMembers();
                List<GameObject> dieCharacters = csPlayerController.GetInstance().mDieCharacterList;
                partyMembers.AddRange(dieCharacters);
                csNewCharacterController mainCharControl = mainCharacter.GetComponent<csNewCharacterController>();

                resultInfo["MAP_KEY"] = csStageController.GetSelectMap()["STAGE"];
                csPopupBossRewardController rewardPopup = mPopupController.mShowBossRewardPopup();
                // The callback runs with the popup's result, and only a NEXT_STATE of "Village"
                // leaves the scene here.
                rewardPopup.ShowBossReward(mPopupController, resultInfo, delegate( Dictionary<string, string> _result ) 
                    {
						if (_result["NEXT_STATE"] == "Village")
						{
							MoveScene("SceneVillage");
						}
                    });
            }
            else if(g_info == "WANTED")
            {
                csPopupDie popup = mPopupController.ShowBattleDie();
                resultInfo["MAP_KEY"] = csStageController.GetSelectMap()["STAGE"];
                popup.ShowPopupDie(mPopupController, resultInfo, delegate( Dictionary<string, string> _result ) 
                    {
						// "Replay" reloads ScenePlayGame; the selected map is not cleared, so the
						// same stage plays again.
						if (_result["NEXT_STATE"] == "Replay")
						{
							string map_key = csStageController.GetSelectMap()["STAGE"];
							Dictionary<string, string> mapDic = csTableManager.GetInstance().GetTableDataDic( csTableManager.TABLEKEY.TABLEKEY_Map )[map_key];
							MoveScene("ScenePlayGame");
						}
						else if (_result["NEXT_STATE"] == "Village")
						{
							MoveScene("SceneVillage");
						}
						else if (_result["NEXT_STATE"] == "Fail")
						{
							MoveScene("SceneVillage");
						}
                        else if (_result["NEXT_STATE"] == "WantedReplay")
                        {
                        }
						
                    });
            }
			else if(g_info == "BOXDUNGEON")
			{
				csPopupDie popup = mPopupController.ShowBattleDie();
				resultInfo["MAP_KEY"] = csStageController.GetSelectMap()["STAGE"];
				popup.ShowPopupDie(mPopupController, resultInfo, delegate( Dictionary<string, string> _result ) 
				{
					if (_result["NEXT_STATE"] == "Village")
					{
						MoveScene("SceneVillage");
					}
				}); 

			}
			else
			{
				csPopupDie popup = mPopupController.ShowBattleDie();
				Dictionary<string,string> dic = csStageController.GetSelectMap();
	
				// TYPE is zero-padded to three characters and STAGE is appended, e.g. TYPE "7" and
				// STAGE "12" give "map_00712"; a TYPE of three or more characters stays unchanged.
				resultInfo["MAP_KEY"] = "map_" + dic["TYPE"].PadLeft(3,'0') + dic["STAGE"];
				popup.ShowPopupDie(mPopupController, resultInfo, delegate( Dictionary<string, string> _result ) 
					{
						// On ordinary maps both "Replay" and "Fail" reload the play scene, while
						// "Village" goes back to the village.
						if (_result["NEXT_STATE"] == "Replay")
						{
							MoveScene("ScenePlayGame");
						}
						else if (_result["NEXT_STATE"] == "Village")
						{
							MoveScene("SceneVillage");
						}
						else if (_result["NEXT_STATE"] == "Fail")
						{
							MoveScene("ScenePlayGame");
						}
						
					});
			}
        }
        else if (_status == csStageController.StageState.StageState_Fail_BoxBroken)
        {
			// A broken box ends the stage the same way as an ordinary-map death and uses the same
			// composed MAP_KEY and scene choices, whatever the map type.
			csBGMManager.PlayEffect("Sound_Fail00");
            
            csPlayerController.GetInstance().SavePlayedCharacters(false);
            Dictionary<string, string> resultInfo = new Dictionary<string, string>();
			
			csPopupDie popup = mPopupController.ShowBattleDie();
			Dictionary<string,string> dic = csStageController.GetSelectMap();
			
			resultInfo["MAP_KEY"] = "map_" + dic["TYPE"].PadLeft(3,'0') + dic["STAGE"];
			popup.ShowPopupDie(mPopupController, resultInfo, delegate( Dictionary<string, string> _result ) 
			                   {
				if (_result["NEXT_STATE"] == "Replay")
				{
					MoveScene("ScenePlayGame");
				}
				else if (_result["NEXT_STATE"] == "Village")
				{
					MoveScene("SceneVillage");
				}
				else if (_result["NEXT_STATE"] == "Fail")
				{
					MoveScene("ScenePlayGame");
				}
				
			});
        }
        else if (_status == csStageController.StageState.StageState_FinishClear)
        {
			csBGMManager.PlayEffect("Sound_Success01");

            csPlayerController.GetInstance().SavePlayedCharacters(true);
            Dictionary<string, string> resultInfo = new Dictionary<string, string>();
            // The stage routine is stopped before any reward popup opens.
            csStageController.GetInstance().StopStageRoutine();
            string g_info = csStageController.GetSelectMap()["TYPE"];

			if(g_info == "WANTED")
			{
				// WANTED clears play this second success sound on top of Sound_Success01.
				csBGMManager.PlayEffect("Sound_Success02");
				// 현상수배 검증시도 결과 보상팝업
				resultInfo["MAP_KEY"] = csStageController.GetSelectMap()["STAGE"];
				csPopupWantedRewardController rewardPopup = mPopupController.ShowWantedRewardPopup();
				rewardPopup.ShowWantedReward(mPopupController,resultInfo, delegate( Dictionary<string, string> _result ) 
				{
					if (_result["NEXT_STATE"] == "Village")
					{
						MoveScene("SceneVillage");
					}
					
				});

			}
			else if(g_info == "BOXDUNGEON")
			{
				resultInfo["MAP_KEY"] = csStageController.GetSelectMap()["STAGE"];

				// Reward time is the part of a 120 unit budget not used by mGameTime, e.g. a game
				// time of 45 gives 75; values above 120 are capped at 120.
				int rewardTime = 120 - csStageController.GetInstance().mGameTime;
				if(rewardTime > 120)
				{
					rewardTime = 120;
				}
				
				resultInfo["PLAYTIME"] = rewardTime.ToString();

				csPopupBoxReward popup = mPopupController.mShowBoxRewardPopup();
				popup.ShowBoxReward(mPopupController, resultInfo, delegate( Dictionary<string, string> _result ) 
				                    {
					if (_result["NEXT_STATE"] == "Village")
					{
						MoveScene("SceneVillage");
					}					
				});

			}
            else if(g_info == "BOSS")
            {
                resultInfo["MAP_KEY"] = csStageController.GetSelectMap()["STAGE"];
                csPopupBossRewardController rewardPopup = mPopupController.mShowBossRewardPopup();
                rewardPopup.ShowBossReward(mPopupController, resultInfo, delegate( Dictionary<string, string> _result ) 
                {
					if (_result["NEXT_STATE"] == "Village")
					{
						MoveScene("SceneVillage");
					}
                });
            }
        }
    }


    /// <summary>
    /// During the default tutorial state the button does nothing at all, not even play its click
    /// sound.
    /// </summary>
    public void ButtonActionAutoBattle()
    {
		if(csTutorialManager.CheckTutorialState() == csTutorialManager.EnableTutoralState.EnableTutoralState_Default)
		{
			return;
		}

		csBGMManager.PlayEffect("Sound_Button00");

        string lifeTimeMember = csPlayerSecure.GetInstance().GetString("LifeTime_Buy_State");

		// Lifetime buyers toggle auto battle directly and get a notice when it turns on; other
		// players are shown the auto-battle popup when turning it on and only switch it off
		// directly.
		if(lifeTimeMember == "Y")
		{
			string data = csPlayerSecure.GetInstance().GetString("Normal_Auto_Battle");
			// A missing key reads as empty and counts as off, so the first press turns auto battle
			// on.
			if(data == "N" || data == string.Empty)
			{
                mPopupController.ShowSystemPopup("Text967");
                csPlayerSecure.GetInstance().SetString("Normal_Auto_Battle", "Y");
                ChangeTryMode();
			}
			else
			{
				csPlayerSecure.GetInstance().SetString("Normal_Auto_Battle", "N");
				ChangeTryMode();
			}
		 }
		else
		{
			string data = csPlayerSecure.GetInstance().GetString("Normal_Auto_Battle");
			if(data == "N" || data == string.Empty)
			{
				mPopupController.ShowAutoBattlePopup();
			}
			else
			{
				csPlayerSecure.GetInstance().SetString("Normal_Auto_Battle", "N");
				ChangeTryMode();
			}
		}
    }

    public void ButtonActionTEST_MAIN()
    {
        MoveScene("SceneTestMain");
    }

    public void ButtonAction_Main()
    {
		// The click sound plays before the tutorial check, so it is heard even when the tutorial
		// blocks the action.
		csBGMManager.PlayEffect("Sound_Button00");

		if(csTutorialManager.CheckTutorialState() == csTutorialManager.EnableTutoralState.EnableTutoralState_Default)
		{
			return;
		}

        // BOSS, WANTED, BOXDUNGEON and PVP maps ask for confirmation with a notice carrying the
        // "GoHome" tag; any other map type opens the dungeon reward popup.
        string g_info = csStageController.GetSelectMap()["TYPE"];
        
        if(g_info == "WANTED" || g_info == "BOSS")
        {
            mPopupController.ShowNoticePopup("Text1140", "Text1139", this, "GoHome", string.Empty, false);
        }
		else if(g_info == "BOXDUNGEON")
		{
			mPopupController.ShowNoticePopup("Text1464", "Text1463", this, "GoHome", string.Empty, false);
		}
        else if(g_info =="PVP")
        {
            mPopupController.ShowNoticePopup("Text1723", "Text1722", this, "GoHome", string.Empty, false);
        }
        else
        {
            mPopupController.ShowDungeonReward();
        }
    }

    /// <summary>
    /// Handles the tags that ButtonAction_Main and DataSaveError pass to ShowNoticePopup along with
    /// this controller; any other tag is ignored.
    /// </summary>
    public override void Listener(string _tag, Dictionary<string, string> _info = null)
    {
        if(_tag == "GoHome")
        {
            string g_info = csStageController.GetSelectMap()["TYPE"];
            
            // A PVP exit does not change scene: it turns off PVP auto mode, marks the game
            // finished and shows the PVP reward with "L".
            if(g_info == "PVP")
            {
                csPVPPlayerInfoManager.GetInstance().mAutoMode = false;
                csStageController.GetInstance().SetFinishGame(true);
                csPopupController.GetPopupController().ShowPvpReward("L");
            }
            else
            {
                MoveScene("SceneVillage");
            }
        }
        else if(_tag == "SaveError")
        {
            Application.Quit();
        }

    }

    public void ChangeTryMode()
    {
        // Guarded because invoking a delegate with no subscribers throws a NullReferenceException.
        if(OnChangeAutoRetryMode != null)
        {
            OnChangeAutoRetryMode();
        }

        // The icons are refreshed after every toggle so that they match the saved flags.
        RefreshBuffState();
    }
    
    public void RefreshBuffState()
    {
        string cardBuyStr = csPlayerSecure.GetInstance().GetString("PremiumCard_Buy_State");
        string lifeTimeStr = csPlayerSecure.GetInstance().GetString("LifeTime_Buy_State");


        if(cardBuyStr == "Y" || lifeTimeStr =="Y")
        {
            mBuffObject1.SetActive(true);
            mBuffObject2.SetActive(true);
        }
        else
        {
            mBuffObject1.SetActive(false);
            mBuffObject2.SetActive(false);
        }
        
        string autoStr = csPlayerSecure.GetInstance().GetString("Character_Auto_Mode");

        if(autoStr == "Y")
        {
            mBuffObject3.SetActive(true);
        }
        else
        {
            mBuffObject3.SetActive(false);
        }
        

        Dictionary<string, string> mapInfo = csStageController.GetSelectMap();
        // BOSS and WANTED maps always hide the fourth icon without reading MODE; other maps show
        // it only when MODE is exactly "HARD".
        if(mapInfo["TYPE"] == "BOSS" || mapInfo["TYPE"] == "WANTED")
        {
            mBuffObject4.SetActive(false);
        }
        else
        {
            if(mapInfo["MODE"] == "HARD")
            {
                mBuffObject4.SetActive(true);
            }
            else
            {
                mBuffObject4.SetActive(false);
            }
        }
    }

    public void ButtonActionBuffInfo(string _type)
    {
        // Gold and Exp show the same percentage: 20 for a premium card and 50 more for lifetime,
        // so 0, 20, 50 or 70 fills the [VALUE] placeholder.
        if(_type == "Gold")
        {
            int buffValue = 0;
            string str = LO.UILabelString("Text1342");
            string cardBuyStr = csPlayerSecure.GetInstance().GetString("PremiumCard_Buy_State");
            if(cardBuyStr == "Y")
            {
                // Assigned rather than added, which gives the same result because buffValue starts
                // at 0.
                buffValue = 20;
            }
            
            string lifeTimeStr = csPlayerSecure.GetInstance().GetString("LifeTime_Buy_State");
            
            if(lifeTimeStr == "Y")
            {
                buffValue += 50;
            }
            
            str = str.Replace("[VALUE]", buffValue.ToString());
            
            mPopupController.ShowSystemPopup(str);

        }
        else if(_type == "Exp")
        {
            int buffValue = 0;
            string str = LO.UILabelString("Text1341");
            string cardBuyStr = csPlayerSecure.GetInstance().GetString("PremiumCard_Buy_State");
            if(cardBuyStr == "Y")
            {
                buffValue = 20;
            }
            
            string lifeTimeStr = csPlayerSecure.GetInstance().GetString("LifeTime_Buy_State");
            
            if(lifeTimeStr == "Y")
            {
                buffValue += 50;
            }
            
            str = str.Replace("[VALUE]", buffValue.ToString());
            
            mPopupController.ShowSystemPopup(str);

        }
        else if(_type == "Auto")
        {
            mPopupController.ShowSystemPopup("Text1346");
        }
        else if(_type == "Hard")
        {
            mPopupController.ShowSystemPopup("Text11355");
        }
    }

    public void DataSaveError()
    {
        // The final true argument and the "SaveError" tag route the confirm back to Listener,
        // which then quits the application.
        csPopupController.GetPopupController().ShowNoticePopup("Text1771", "Text1772", this, "SaveError", string.Empty, true);
    }

}
