using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Valvivel.JSON;



public class csLoginGameController : csGameController
{
	public static csLoginGameController _instance;

	public Text mLoadingText;
	public GameObject mStartBtnObject;
	public GameObject mLoginObject;
	public GameObject mLoginObject_GameCenter;
	public GameObject mLoginObject_Facebook;
	public GameObject mLoginObject_Google;

    public GameObject mLoadingIndicate;
    public Text mGameVersion;

    public List<GameObject> mLoginIconContainer = new List<GameObject>();

    public bool mIsIntro = false;
    public GameObject mLoadingObj;
    public delegate void EventListener();

	public static csLoginGameController GetLoginController() { 
		if(_instance == null){
            GameObject findObj = GameObject.Find("GameController");
            _instance = findObj.GetComponent<csLoginGameController>();
		}
		
		return _instance; 
	}
	
	void OnDestory(){
		_instance = null;
	}

	void Start () {
        //초기화
        csSolrofenInAppManager.GetInstance();
        
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
        Screen.orientation = ScreenOrientation.AutoRotation;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.targetFrameRate = 60;
		
        
		csTimerCheckedUtill.GetInstance();

        csBGMManager.PlayBGM("BGM_00_Intro");

        mGameVersion.text = Application.version;


        csSolrofenAccountManager.GetInstance();

        //스프라이트 데이터를 무조건 로드해둔다.
        csSpriteRESManager.GetInstance().LoadDefaultResource(delegate(int _count, int _totalCount)
        {
            mLoadingText.text = LO.UILabelString("Text1727") + " <color=#E69303FF>( " + _count + "/" + _totalCount + ")</color>";
            if (_count == _totalCount)
            {
                mStartBtnObject.SetActive(true);
                mLoadingText.gameObject.SetActive(false);
            }
        });

		mLoginObject_GameCenter.SetActive(false);


        Dictionary<string, string> loginInfo = csSolrofenAccountManager.GetInstance().GetLoginInfo();

        if (loginInfo != null)
        {
            string type = loginInfo["TYPE"];
            mLoginIconContainer[0].SetActive(type == "A");
            mLoginIconContainer[1].SetActive(type == "G");
            mLoginIconContainer[2].SetActive(type == "F");
            mLoginIconContainer[3].SetActive(type == "guest");
        }
        else
        {
            mLoginIconContainer[0].SetActive(false);
            mLoginIconContainer[1].SetActive(false);
            mLoginIconContainer[2].SetActive(false);
            mLoginIconContainer[3].SetActive(false);
        }

        string bgmState = csPlayerSecure.GetInstance().GetString("BGM_STATE");
        if (bgmState == "Y" || bgmState == string.Empty)
        {
            AudioController.SetCategoryVolume("BGM", 1.0f);
        }
        else
        {
            AudioController.SetCategoryVolume("BGM", 0);
        }

        string getironState = csPlayerSecure.GetInstance().GetString("EFF_STATE");
        if (getironState == "Y" || getironState == string.Empty)
        {
            AudioController.SetCategoryVolume("EFFECT", 1.0f);
        }
        else
        {
            AudioController.SetCategoryVolume("EFFECT", 0.0f);
        }


    }

    public void ButtonActionStart()
    {

        csSolrofenAccountManager.GetInstance();
        Dictionary<string, string> loginInfo = csSolrofenAccountManager.GetInstance().GetLoginInfo();

        if (loginInfo != null)
        {
            LoginDoneListener(loginInfo["TYPE"], loginInfo["UID"], loginInfo["EMAIL"]);
        }
        else
        {
            mLoginObject.SetActive(true);
        }
    }

    void OnEnable()
    {
        if (mIsIntro == false)
        {
            csSolrofenAccountManager.OnRequestUserInfo += this.LoginDoneListener;
            csSolrofenAccountManager.OnRequestUserLoginFail += this.LoginFailListener;
        }
    }

    void OnDisable()
    {
        if (mIsIntro == false)
        {
            csSolrofenAccountManager.OnRequestUserInfo -= this.LoginDoneListener;
            csSolrofenAccountManager.OnRequestUserLoginFail -= this.LoginFailListener;
        }
    }

    public void LoginDoneListener(string _type, string _uid, string _email)
    {
        csSolrofenHttpManager.GetInstance().CheckPlayerLogin(delegate (JSONObject _resultObject, csSolrofenHttpManager.ResponseStatus _status) {

            if (_status == csSolrofenHttpManager.ResponseStatus.ResponseStatus_Success)
            {
                Debug.Log("LoginDoneListener SUCCESS");

                JSONObject resultObject = _resultObject.GetField("result");
                string accessToken = resultObject.GetField("ACCESSTOKEN").str;
                string uid = resultObject.GetField("USER_ID").str;
                string nickName = resultObject.GetField("NICK").str;
                string dataVersion = resultObject.GetField("DATA_VERSION").str;

                nickName = csStringUtill.DecodeEncodedNonAsciiCharacters(nickName);

                Debug.Log("LoginGameController Nick Name === "+ nickName);

                JSONObject jsonUserInfo = _resultObject.GetField("authTypes");
                string lastType = _type;
                string lastUid = _uid;
                for (int i = 0; i < jsonUserInfo.Count; i++)
                {
                    string objectType = jsonUserInfo[i].GetField("AUTH_TYPE").str;
                    if (objectType != "guest")
                    {
                        lastType = objectType;
                        lastUid = jsonUserInfo[i].GetField("AUTH_TYPE_UID").str;
                    }
                }
                csSolrofenAccountManager.GetInstance().SetUserLoginInfo(lastType, lastUid, string.Empty);
                csSolrofenHttpManager.GetInstance().SetPlayerAccessToken(accessToken);
                csSolrofenHttpManager.GetInstance().SetUID(uid);

                //데이터 버젼 부터 체크 하도록 한다.
                csDataReadWriteManager.GetInstance().TryToStartSaveManager(int.Parse(dataVersion));

                if (nickName == string.Empty)
                {
                    csPlayerSecure.GetInstance().SetString("CURRENT_USER_NICKNAME_INGAME", string.Empty);
                }
                else
                {
                    csStringUtill.SetPlayerNickName(nickName);
                }


                mLoadingObj.SetActive(true);

            }
            else
            {
                Debug.Log("AccToken Error " + _status);

                JSONObject tempDeliveryState = _resultObject.GetField("status");

                if (tempDeliveryState != null)
                {
                    string errorCode = tempDeliveryState.str;
                    if (errorCode == "-66")
                    {
                        //서버 다운시 처리
                        mPopupController.ShowNoticePopup("Text683", "Text1440", this, "Quit", string.Empty, false);
                    }
                }


            }

        }, _type, _uid);
    }

    public void LoginFailListener(string _type)
    {
		Debug.Log(_type + "___로그인에 실패했습니다.");
        mIsActiveAction = false;
    }

    bool mIsActiveAction = false;

	public void ButtonActionGooglePlus(){
        if (mIsActiveAction == true)
        {
            return;
        }

        csBGMManager.PlayEffect("Sound_Button00");

        mIsActiveAction = true;
        Debug.Log("ButtonActionGooglePlus");
		csSolrofenAccountManager.GetInstance().LoginAccount(csSolrofenAccountManager.LoginType.LoginType_GooglePlus);
        this.Invoke("TestActionRelease", 2.0f);
	}
	public void ButtonActionFacebook(){
        if (mIsActiveAction == true)
        {
            return;
        }

        csBGMManager.PlayEffect("Sound_Button00");

        mIsActiveAction = true;
        Debug.Log("ButtonActionFacebook");
		csSolrofenAccountManager.GetInstance().LoginAccount(csSolrofenAccountManager.LoginType.LoginType_Facebook);
        this.Invoke("TestActionRelease", 2.0f);
    }

	public void ButtonActionGameCenter(){
        if (mIsActiveAction == true)
        {
            return;
        }

        csBGMManager.PlayEffect("Sound_Button00");
        mIsActiveAction = true;
        Debug.Log("ButtonActionGameCenter");
		csSolrofenAccountManager.GetInstance().LoginAccount(csSolrofenAccountManager.LoginType.LoginType_AppleGameCenter);
        this.Invoke("TestActionRelease", 2.0f);
    }

    public void ButtonActoinLoginGuest() {

        if (mIsActiveAction == true)
        {
            return;
        }

        csBGMManager.PlayEffect("Sound_Button00");

        mIsActiveAction = true;

        Debug.Log("ButtonActoinLoginGuest");
        string deviceUid = csStringUtill.GetDeviceUID();

        csSolrofenAccountManager.GetInstance().LoginAccount(csSolrofenAccountManager.LoginType.LoginType_Guest);
        this.Invoke("TestActionRelease", 2.0f);
        

    }

    public void TestActionRelease() {
        mIsActiveAction = false;

        Debug.Log("TestActionRelases");
    }


    

    public override void Listener(string _tag, Dictionary<string, string> _info = null) {

        if(_tag == "Update"){
            csAndroidPlugInManager.GetInstance().MoveOtherProcess("https://play.google.com/store/apps/details?id=com.solrofen.salarykeeper&hl=ko");
        }else if(_tag == "Version"){
            Application.Quit();
        }else if (_tag == "Quit" || _tag == "QuitCancel")
        {
            Application.Quit();
        }
    }

    public void VersionCheck()
    {
        csSolrofenHttpManager.GetInstance().ServerVersionCheck(delegate (JSONObject _jsonResult, bool _isSuccess) {

            if (_isSuccess == true)
            {
                Debug.Log("게임 버전이 맞습니다.");
                this.ServerStateCheck(delegate () {
                    if (csTutorialManager.CheckTutorialState() == csTutorialManager.EnableTutoralState.EnableTutoralState_Default)
                    {
                        this.MoveScene("ScenePrologue");
                    }
                    else
                    {
                        this.MoveScene("SceneMain");
                    }
                });
            }
            else
            {
                mLoadingObj.SetActive(false);
                Debug.Log("게임 버전이 낮습니다.");
                csPopupController.GetPopupController().ShowNoticePopup("Text1327", "Text1326", this, "Update", string.Empty, false);
            }


        });
    }

    private void ServerStateCheck(EventListener _listener)
    {
        csSolrofenHttpManager.GetInstance().ServerStateCheck(delegate (JSONObject _jsonResult, bool _isSuccess) {

            if (_isSuccess == true)
            {
                //정상적으로 확인이 된경우
                OneDayDataSetting(_listener);
                Debug.Log("서버 상태가 좋습니다.");
            }
            else
            {
                Debug.Log("서버 상태가 안좋습니다.");
                csPopupController.GetPopupController().ShowNoticePopup("Text1325", "Text1324", this, "Version", string.Empty, false);
            }
            


        });
    }

    private void OneDayDataSetting(EventListener _listener)
    {
        csSolrofenHttpManager.GetInstance().GetServerDate(delegate (JSONObject _jsonResult, bool _isSuccess) {

            if (_isSuccess == true)
            {
                //정상적으로 확인이 된경우
                csPlayerSecure.GetInstance().SetString("RefreshDate", "W");
                string date = _jsonResult.GetField("DATE").str;
                string currentTime = _jsonResult.GetField("TIME").str;

                string[] tempTimeResult = currentTime.Split(new char[] { ':' });

                string hour = tempTimeResult[0];
                string min = tempTimeResult[1];
                string sec = tempTimeResult[2];

                csTimerCheckedUtill.GetInstance().CurrentTimeSetting(hour, min, sec);

                csPlayerSecure.GetInstance().SetString("RefreshDate", "Y");

                string yesterDay = csPlayerSecure.GetInstance().GetString("ServerDate");		//이전거
                csPlayerSecure.GetInstance().SetString("Login_ServerDate", date);


                if (date.Equals(yesterDay) == false)
                {

                    csPlayerSecure.GetInstance().SetString("ServerDate", date);
                    csPlayerSecure.GetInstance().SetString("Yesterday", yesterDay);
                    csPlayerSecure.GetInstance().SetString("BossNewIconState", "Y");
                    csPlayerSecure.GetInstance().SetString("WorldMap_Event_Get_Index", "0");

                    csPlayerSecure.GetInstance().SetString("GetPremiumCard", "N");
                    csPlayerSecure.GetInstance().SetString("GetLifeTime", "N");

                    csPlayerSecure.GetInstance().SetString("ShopAdRefresState", "Y");

                    csPlayerSecure.GetInstance().SetString("BoxDungeon_Enter_Count", "2");
                    csPlayerSecure.GetInstance().SetString("Box_Dun_Recharge_Count", "0");



                    string getState = csPlayerSecure.GetInstance().GetString("Attend_Get_State");
                    if (getState == "Y")
                    {
                        string attendCount = csPlayerSecure.GetInstance().GetString("Attend_Count");

                        if (attendCount == string.Empty)
                        {
                            attendCount = "1";
                        }

                        int result = int.Parse(attendCount);

                        result++;

                        if (result > 7)
                        {
                            result = 1;
                        }

                        csPlayerSecure.GetInstance().SetString("Attend_Count", result.ToString());
                    }

                    csPlayerSecure.GetInstance().SetString("Attend_Get_State", "N");
                    csPlayerSecure.GetInstance().SetString("Attend_Get_Village_State", "N");
                    csPlayerSecure.GetInstance().SetString("GetAttendReward", "N");


                    csPlayerSecure.GetInstance().SetString("Free_Normal_Pick_Count", "0");												//무료(기존일반) 티켓			
                    csPlayerSecure.GetInstance().SetString("WorldMap_Event_Box_ServerTime", csTimerCheckedUtill.GetInstance().GetTime().ToString());		//보급상자 



                    csPlayerSecure.GetInstance().SetString("Current_Boss_Stage", "boss_dun_01");

                    csPlayerSecure.GetInstance().SetString("BossDungeon_Reward_State", "Y");


                    List<string> resultTempList = csHeroInfoManager.GetEnableHeroKeyList(true, string.Empty);
                    for (int i = 0; i < resultTempList.Count; i++)
                    {
                        Dictionary<string, string> info = csHeroInfoManager.GetHeroInfo(resultTempList[i]);

                        if (info != null)
                        {
                            info["BossBattleState"] = "Y";
                            csHeroInfoManager.SetHeroInfo(resultTempList[i], info);
                        }
                    }


                    resultTempList = csHeroInfoManager.GetEnableHeroKeyList(false, string.Empty);
                    for (int i = 0; i < resultTempList.Count; i++)
                    {
                        Dictionary<string, string> info = csHeroInfoManager.GetHeroInfo(resultTempList[i]);
                        if (info == null)
                        {
                            Debug.Log("Test Code");
                        }
                        else
                        {
                            info["BossBattleState"] = "Y";
                            csHeroInfoManager.SetHeroInfo(resultTempList[i], info);
                        }
                        
                    }


                    for (int i = 1; i <= 12; i++)
                    {
                        csPlayerSecure.GetInstance().SetString("monster_" + i.ToString().PadLeft(2, '0') + "_Clear_State", "N");
                    }



                    csPlayerSecure.GetInstance().SetString("PvpShop_Item_Buy_Count_0", "0");
                    csPlayerSecure.GetInstance().SetString("PvpShop_Item_Buy_Count_1", "0");
                    csPlayerSecure.GetInstance().SetString("PvpShop_Item_Buy_Count_2", "0");
                    csPlayerSecure.GetInstance().SetString("PvpShop_Item_Buy_Count_3", "0");
                    csPlayerSecure.GetInstance().SetString("PvpShop_Item_Buy_Count_4", "0");
                    csPlayerSecure.GetInstance().SetString("PvpShop_Item_Buy_Count_5", "0");
                    csPlayerSecure.GetInstance().SetString("PvpShop_Item_Buy_Count_6", "0");
                    csPlayerSecure.GetInstance().SetString("PvpDayGetPoint", "0");

                    BigInteger pvpCount = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_PVPWANTED, false);
                    csCashItemInfoManager.GetInstance().SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_AGO_PVPWANTED, pvpCount);

                }

                string attendVillage = csPlayerSecure.GetInstance().GetString("Attend_Get_Village_State");
                if (attendVillage == "Y")
                {
                    csPlayerSecure.GetInstance().SetString("Attend_Get_State", "Y");
                    csPlayerSecure.GetInstance().SetString("GetAttendReward", "Y");
                }

                string tempPremiumGetState = csPlayerSecure.GetInstance().GetString("Free_PremiumPick_ServerTIme");
                if (tempPremiumGetState == string.Empty)
                {
                    int serverTime = csTimerCheckedUtill.GetInstance().GetTime();
                    csPlayerSecure.GetInstance().SetString("Free_PremiumPick_ServerTIme", (serverTime + 12 * 60 * 60).ToString());
                }

                _listener();
            }
            else
            {
                //더해지면 안되는것을 실패시 처리한다.
                csPlayerSecure.GetInstance().SetString("RefreshDate", "N");
            }
        });
    }






    #if UNITY_ANDROID
    void Update()
    {
    }
    #endif
}
