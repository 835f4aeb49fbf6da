using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/*
 * 보스 던전 UI Controller
 */ 
public class csPopupBossController : csPopupBase
{
	//보스 정보 OBJ
	public GameObject mBossInfoObj;
	//Accumulate Obj
	public GameObject mAccInfoObj;

	//파티 전투원 Image
	public List<Image> mPartyHeroImage = new List<Image>();
	//파티 전투원 exp gauge
	public List<Image> mPartyHeroExpGauge = new List<Image>();
	//파티 전투원 level
	public List<Text> mPartyHeroLevel = new List<Text>();
	//파티 등급
	public List<Image> mPartyGrade = new List<Image>();
	//파티 전투원이 선택되어 있지 않습니다 메세지
	public List<GameObject> mPartyOnObj = new List<GameObject>();
	
	//메인 전투원 이미지
	public Image mMainHeroImage;
	//메인 전투원 속성
	public Image mMainHeroType;
	//메인 전투원 이름
	public Text mMainHeroName;
	//메인 전투원 exp gauge
	public Image mMainHeroExpGauge;
	//메인 전투원 exp 텍스트
	public Text mMainHeroExpText;
	//메인 전투원 levle
	public Text mMainHeroLevel;
	//오른쪽 화살표 버튼 on
	public GameObject mRightArrowOn;
	//왼쪽 화살표 버튼 on
	public GameObject mLeftArrowOn;
	//메인 전투원 회복 중인 것을 나타냅니다.
	public GameObject mMainDeathObj;
	
	//최고 도달층
	public Text mMaxLevelText;
	//최초 클리어 보상 명예 재화
	public List<Text> mRewardText = new List<Text>();
	//마지막 층 보상 obj
	public GameObject mLastRewardObj;
	
	//보스 캐릭터
	public GameObject mCharObj;
	//보스 캐릭터 이미지
	public Image mCharImage;
	//보스 캐릭터 몬스터 스테이지
	public List<Text> mStageText = new List<Text>();
	//스테이지 정보 on 몬스터 리스트 (4층 마다 보스 몬스터)
	public List<GameObject> mMonOnList = new List<GameObject>();
	//스테이지 정보 off 몬스터 리스트 (4층 마다 보스 몬스터)
	public List<GameObject> mMonOffList = new List<GameObject>();
	
	//배경 BG
	public GameObject mBaseObj;
	
	//배경 BG list
	public List<Image> mBgList = new List<Image>();
	//배경 GrondImage List
	public List<Image> mGrList = new List<Image>();
	//Ground Image List
	private List<string> mGrImageName = new List<string>
	{
		"Ui_Boss_Glassland_Ground",
		"Ui_Boss_Desert_Ground",
		"Ui_Boss_Cave_Ground",
		"Ui_Boss_Ice_Ground",
		"Ui_Boss_Town_Ground",
		"Ui_Boss_Magma_Ground",
		"Ui_Boss_Magma_Ground",
		"Ui_Boss_Magma_Ground"
	};
	
	//출전하는 캐릭터가 없습니다
	public GameObject mNoneObj;
	
	//파티 전투원 key list
	private List<string> mPartyBattleKey = new List<string>
	{
		string.Empty,
		string.Empty,
		string.Empty
	};
	
	//메인 presset 전투원 key
	private List<string> mMainHeroKey = new List<string>();
	//메인 select 인덱스
	private int mMainSelectIndex;

	//현재 도달 층
	private int mCurrentStage = 01;

	//boss
	public GameObject mTutoEventObject1 ;
	public GameObject mTutoEventObject2 ;
	public GameObject mTutoEventObject3 ;
	
	/*
	 * 보스 던전 popup show
	 */ 
	public void ShowBossPopup( csPopupController _popup )
	{
		//던전 진행 전 보스 key 저장
		for( int i = 0 ; i < 3; i++ )
		{
			// Clears all three slots of party preset 10 before the popup reads the party, so each
			// visit starts with an empty boss party.
			csHeroInfoManager.RemovePartyHeroSlot(10, i);
		}
		
		csNewIconController.GetNewIconController().BossNewIconState(false);
		
		SetPopup( _popup );
		
		RefreshPopup();
		
		//출전 가능한 캐릭터가 1명도 없을 시
		for( int i = 0 ; i < mMainHeroKey.Count; i++ )
		{
			Dictionary<string, string> mXmlInfo = csHeroInfoManager.GetHeroInfo( mMainHeroKey[i]  );
			
			// A hero without a "HeroInfo" entry also ends the check early, counting as usable.
			if( mXmlInfo.ContainsKey("HeroInfo") )
			{
				//state가 Select 또는 Ready 일 경우 패스
				if( mXmlInfo["BossBattleState"] == "S" || mXmlInfo["BossBattleState"] == "Y" )
				{
					break;
				}
			}
			else
				break;
			//출전 가능한 캐릭터가 없을 경우
			if( i == mMainHeroKey.Count - 1)
			{
				mPopupController.ShowSystemPopup("Text974");
			}
			
		}
	}
	
	/*
	 * 팝업 활성화 시 초기화
	 */ 
	private void OnEnable()
	{
		RefreshPopup();
	}
	
	/*
	 * 팝업 Refresh
	 */ 
	private void RefreshPopup()
	{
		//플레이 중 보스 stage (현재 층)
		string mTempStage = csPlayerSecure.GetInstance().GetString("Current_Boss_Stage");
		if( mTempStage == string.Empty )
			mTempStage = "boss_dun_01";
		
		// The floor number is the third '_' segment, e.g. "boss_dun_07" gives 7; other key formats
		// throw here.
		mCurrentStage  = int.Parse( mTempStage.Split('_')[2] );
		
		RefreshStageSetting();
		
		//주요 캐릭터 key 받아와서 세팅
		for( int i = 0 ; i < mPartyBattleKey.Count; i++ )
		{
			mPartyBattleKey[i] =  csHeroInfoManager.GetKeyFromBossPartyHeroSlot(i) ;
		}
		
		//메인 캐릭터 list 받아오기
		mMainHeroKey = csHeroInfoManager.GetEnableHeroKeyList(true, string.Empty);
		
		//현재 선택 되어 있는 메인 캐릭터 받아와서 처리
		string mTempKey = csHeroInfoManager.GetSelectedMainHeroKey() ;
		
		// If the selected key is not in the list, mMainSelectIndex keeps its previous value.
		for( int i = 0 ; i < mMainHeroKey.Count; i++ )
		{
			//데이터 테이블 key에서 uid 비교 
			if( mTempKey == mMainHeroKey[i] )
			{
				//인덱스 값 세팅 해 준다
				mMainSelectIndex = i;
			}
		}
		
		//다른 출전 캐릭터가 있을 시 오른쪽, 왼쪽 화살표 활성화 세팅
		if( mMainSelectIndex < mMainHeroKey.Count - 1 )
			mRightArrowOn.SetActive(true);
		else
			mRightArrowOn.SetActive(false);
		
		if( mMainSelectIndex > 0 )
			mLeftArrowOn.SetActive(true);
		else
			mLeftArrowOn.SetActive(false);
		
		
		//캐릭터 이미지 image
		mCharImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_" + mTempKey );
		
		//해당 영웅의 XML key 값 받아오기
		Dictionary<string, string> mXmlInfo = csHeroInfoManager.GetHeroInfo_Table( mTempKey );
		
		//메인 캐릭터 이미지 세팅
		mMainHeroImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Map_" + mTempKey );
		//메인 캐릭터 회복 상태일 시 덮어 씌우기 똑같은 image
		mMainDeathObj.GetComponent<Image>().sprite = mMainHeroImage.sprite;
		
		//메인 캐릭터가 회복 상태일 시 회복 중 메세지 보여주기
		if( csHeroInfoManager.GetHeroInfoValue(mTempKey, "BossBattleState") == "N" )
			mMainDeathObj.SetActive(true);
		else
			mMainDeathObj.SetActive(false);
		
		//메인 전투원 이름
		mMainHeroName.text = LO.UILabelString( mXmlInfo["name"] );
		//메인 전투원 속성 이미지
		mMainHeroType.sprite = csSpriteRESManager.GetInstance().GetSprite( "Ui_Icon_Symbol_" + mXmlInfo["equip_type"]  );
		
		
		//메인 Level
		int mTempLev = int.Parse( csHeroInfoManager.GetHeroInfoValue(mTempKey, "LEV"));
		//exp 겐지 관련
		float value =  csHeroInfoManager.CurrentExpValue(mTempKey);
		//겐지 값 조정
		mMainHeroExpGauge.fillAmount = value;
		
		//경험치 텍스트 조정 
		mMainHeroExpText.text = ( value * 100f ).ToString("N0") + "%";
		//levle 텍스트 조정
		mMainHeroLevel.text = "LV. " + csHeroInfoManager.GetHeroInfoValue(mTempKey, "LEV")  + "/" +
									( int.Parse( csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Hero, mMainHeroKey[mMainSelectIndex], "max_lv") )  + 5 * int.Parse(csHeroInfoManager.GetHeroInfoValue(mMainHeroKey[mMainSelectIndex], "ReinforceLEV") )).ToString();
		
		//파티 캐릭터 power
		for( int i = 0 ; i < mPartyOnObj.Count; i++ )
		{
			// Reads the slot again instead of using mPartyBattleKey, giving the same keys just
			// loaded.
			string mTempPartyKey = csHeroInfoManager.GetKeyFromBossPartyHeroSlot(i);
			
			if( mTempPartyKey != string.Empty )
			{
				//파티 캐릭터 있을 시 on 상태 표시
				mPartyOnObj[i].SetActive(true);
				
				//해당 영웅의 XML key 값 받아오기
				mXmlInfo = csHeroInfoManager.GetHeroInfo_Table( mTempPartyKey );
				
				//영웅 Char 이미지 세팅
				mPartyHeroImage[i].sprite = csSpriteRESManager.GetInstance().GetSprite( mXmlInfo["icon"] );
				
				//영웅 Level
				mTempLev = int.Parse( csHeroInfoManager.GetHeroInfoValue(mTempPartyKey, "LEV"));
				//exp 겐지 관련
				value =  csHeroInfoManager.CurrentExpValue(mTempPartyKey);
				//겐지 값 조정
				mPartyHeroExpGauge[i].fillAmount = value;
				
				mPartyGrade[i].sprite = csSpriteRESManager.GetInstance().GetSprite( csStringUtill.GradeConverterIcon(mXmlInfo["grade"]) );
				
				//level 텍스트 변경
				mPartyHeroLevel[i].text = "LV." + csHeroInfoManager.GetHeroInfoValue(mTempPartyKey, "LEV") 
											  + " (" + csHeroInfoManager.GetHeroInfoValue(mTempPartyKey, "ReinforceLEV")+ ")";
			}
			else
			{
				//파티 캐릭터 없을 시 off 상태 표시
				mPartyOnObj[i].SetActive(false);
			}
		}
		
		//최고 도달 층수
		string mTempMaxLevel = csPlayerSecure.GetInstance().GetString("Boss_Dungeon_Max_Level");
		if( mTempMaxLevel == string.Empty )
			mTempMaxLevel = "00";
		
		//도달 층수 00 이 아닐 때 활성화 세팅
		string mTempMaxLevel2 = string.Empty;
		// With no floor reached yet, rewards for floor 01 are shown and the no-party message is
		// turned on; it is never turned off here.
		if( mTempMaxLevel == "00" )
		{
			mTempMaxLevel2 = "01";
			mNoneObj.SetActive( true );
		}
		else
		{
			mTempMaxLevel2 = mTempMaxLevel;
		}
		
		//보상 battle table dic
		Dictionary<string, string> mBattleTableDic = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_BossDungeon, "boss_dun_" + mTempMaxLevel2);
		
		//처치 보상 세팅
		mRewardText[0].text = "x" + mBattleTableDic["honor"];
		mRewardText[1].text = "x" + mBattleTableDic["gem"];
		mRewardText[2].text = mBattleTableDic["item_key"];
		
		//마지막 층 보상 세팅
		if( mBattleTableDic["gem_poket"] != "NULL" )
		{
			mLastRewardObj.SetActive( true );
			mRewardText[3].text = "x" + mBattleTableDic["gem_poket_cnt"];
		}
		else
		{
			mLastRewardObj.SetActive(false);
		}
		
		//최고 도달 세팅
		mMaxLevelText.text = mTempMaxLevel2;
	}
	
	
	/*
	 *  층 정보 팝업 Ui Refresh 세팅
	 */ 
	private void RefreshStageSetting()
	{
		//첫번째 BG 이미지 세팅(앞 배경)
		int mRevoInt = (mCurrentStage - 2) / 3 ;
		// Backdrop group per three floors offset by two, e.g. floor 1 gives (−1/3)+1 = 1, floor 5
		// gives 1+1 = 2, floor 24 gives 7+1 = 8; mGrImageName has eight entries, so groups above 8
		// would overrun.
		mRevoInt++;
		
		//배경 및 ground 세팅
		mBgList[0].sprite = csSpriteRESManager.GetInstance().GetSprite("Boss_"  + mRevoInt.ToString() + "_Bg" );
		mGrList[0].sprite = csSpriteRESManager.GetInstance().GetSprite(  mGrImageName[mRevoInt - 1] );
		
		// From floor 23 up there is no following backdrop, so the second background is left as it
		// was.
		if( 23 > mCurrentStage )
		{
			//뒤 배경 세팅
			mBgList[1].sprite = csSpriteRESManager.GetInstance().GetSprite("Boss_"  + (mRevoInt + 1).ToString() + "_Bg" );
			mGrList[1].sprite = csSpriteRESManager.GetInstance().GetSprite( mGrImageName[mRevoInt] );
		}
		
		//연출 위치 관련
		if( mCurrentStage == 1 || mCurrentStage == 24 )
		{
			mBaseObj.transform.localPosition = Vector3.zero;
			
			//층수에 따라
			mCharObj.transform.localPosition = ( mCurrentStage == 1 ) ? new Vector3(-410, 0,0) : new Vector3(380, 0,0);
			
			//보스 캐릭터 속성에 맞는 모습으로
			
			//중립의 땅 보스 캐릭터
			if( mCurrentStage == 1 ){
				// Floor 1 lists monsters for floors 1, 2, 3… up to the number of mMonOnList
				// entries.
				int mCount = mCurrentStage;
				
				for( int i = 0 ; i < mMonOnList.Count; i++)
				{
					mMonOnList[i].SetActive(true);
					
					if( mMonOffList.Count > i )
						mMonOffList[i].SetActive(false);
					
					// The boss cell is a '-'-separated list; the last element is the monster key
					// used for the icon.
					string[] mStrArr = csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_BossDungeon, 
											"boss_dun_" + mCount.ToString().PadLeft(2, '0'), "boss").Split('-');
					
					mMonOnList[i].GetComponent<Image>().sprite = csSpriteRESManager.GetInstance().GetSprite( 
									csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Monster, 
									mStrArr[mStrArr.Length - 1], "Icon") );
					
					mStageText[i].text = mCount.ToString();
					mCount++;
				}
			}
			else
			{
				// Floor 24 shows floors 22–24, all with the darkened image.
				int mTempInt = 22;
				for( int i = 0 ; i < 3; i++  )
				{
					if( i < 3 )
					{
						mMonOffList[i].SetActive(true);
						mMonOnList[i].SetActive(false);
					}
					else
					{
						mMonOffList[i].SetActive(false);
						mMonOnList[i].SetActive(true);
					}
					
					string[] mStrArr = csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_BossDungeon, 
					                                                                   "boss_dun_" + mTempInt.ToString().PadLeft(2, '0'), "boss").Split('-');
					
					mMonOnList[i].GetComponent<Image>().sprite = 
						csSpriteRESManager.GetInstance().GetSprite( 
						csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Monster, 
						                                               mStrArr[mStrArr.Length - 1], "Icon") );
					
					mStageText[i].text =  mTempInt.ToString();
					mTempInt++;
				}
			}
			
		}
		else
		{
			//현재 층의 따른 위치 관련
			int mRevo = mCurrentStage % 3;
			
			// Base offset cycles with floor % 3, e.g. 7 % 3 = 1 gives −880.
			if( mRevo == 0 )//24, 27, 30, 33, 36, 39..
				mBaseObj.transform.localPosition = new Vector3(-400, 0,0);
			else if( mRevo == 1)//2 ,5, 8, 11, 14, 17, 20
				mBaseObj.transform.localPosition = new Vector3(-880, 0,0);
			else
				mBaseObj.transform.localPosition = Vector3.zero;
			
			//캐릭터 위치 관련
			mCharObj.transform.localPosition = Vector3.zero;
			
			//중턴 몬스터
			int mCount = mCurrentStage - 2;
			int mRevoInt2 = mCount / 3 ; 
			// First floor of the current group of three, e.g. floor 7: (5/3)*3+1 = 4, so floors 4,
			// 5, 6 are listed and the first one is darkened.
			mCount = mRevoInt2 * 3 + 1;
			
			//몬스터 연출
			for( int i = 0 ; i < mMonOnList.Count; i++ )
			{
				if( mMonOffList.Count > i )
					mMonOffList[i].SetActive(false);
				
				//첫 이미지 어둡게
				if( i == 0 )
				{
					if( mMonOffList.Count > i )
						mMonOffList[i].SetActive(true);
					
					mMonOnList[i].SetActive(false);
				}
				else
				{
					if( mMonOffList.Count > i )
						mMonOffList[i].SetActive(false);
					
					mMonOnList[i].SetActive(true);
				}
				string[] mStrArr = csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_BossDungeon, 
										"boss_dun_" + mCount.ToString().PadLeft(2, '0'), "boss").Split('-');
				
				mMonOnList[i].GetComponent<Image>().sprite = csSpriteRESManager.GetInstance().GetSprite( 
								csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Monster, 
								mStrArr[mStrArr.Length - 1], "Icon") );
				
				//층 텍스트
				mStageText[i].text = mCount.ToString();
				mCount++;
			}
		}
	}
	
	/// <summary>
	/// 메인 전투원 왼쪽 버튼 액션
	/// </summary>
	public void ButtonActionLeftMainHero()
	{
		//소리 연출
		csBGMManager.PlayEffect("Sound_Button00");

		//선택 변경
		if( mMainSelectIndex == 0 )
			mMainSelectIndex = mMainHeroKey.Count -1 ;
		else
			mMainSelectIndex--;
		
		//메인 캐릭터 슬롯 인덱스 가져오기
		int mIndex = csHeroInfoManager.GetHeroSlotIndex( mMainHeroKey[mMainSelectIndex] );
		//해당 슬롯 선택 설정
		csHeroInfoManager.SetSelectMainHeroSlot( mIndex );
		
		RefreshPopup();
	}
	
	/// <summary>
	/// 메인 전투원 오른쪽 버튼 액션
	/// </summary>
	public void ButtonActionRightMainHero()
	{
		//소리 연출
		csBGMManager.PlayEffect("Sound_Button00");
		
		//선택 변경
		if( mMainHeroKey.Count - 1 > mMainSelectIndex )
			mMainSelectIndex++;
		else
			mMainSelectIndex = 0;
		
		//메인 캐릭터 슬롯 인덱스 가져오기
		int mIndex = csHeroInfoManager.GetHeroSlotIndex( mMainHeroKey[mMainSelectIndex] );
		//해당 슬롯 선택 설정
		csHeroInfoManager.SetSelectMainHeroSlot( mIndex );
		
		RefreshPopup();
	}
	
	/// <summary>
	/// 던전 입장 버튼 액션
	/// </summary>
	public void ButtonActionDungeonEnter()
	{
		//메인 캐릭터가 죽어있을 시 팝업
		if( !mMainDeathObj.activeSelf )
		{
			//소리 연출
			csBGMManager.PlayEffect("Sound_Button00");
			
			//heroInfo
			Dictionary<string, string> mTempHeroInfo = new Dictionary<string, string>();
			
			//파티 전투원이 선택 되지 않았을경우 팝업 긁어온다
			//변수
			int mTempCount = 0;
			for( int i = 0 ; i < mPartyBattleKey.Count; i++ )
			{
				if( mPartyBattleKey[i] != string.Empty )
					mTempCount++;
			}
			int mTempCount2 = BattlePossibleHeroCount();
			
			//파티 전투원이 선택 되지 않았을 경우
			if( mTempCount < mTempCount2 && mTempCount < 3 )
			{
				//보스 던전을 입장하기 위해서는 1명 이상의 파티 전투원이 있어야 합니다 \n 그래도 입장 하시겠습니까?
				mPopupController.ShowNoticePopup("Text683", "Text1395", this, "NoPartyBattle", string.Empty, false );
			}
			else
			{
				//전투원 state 가 ready 일 경우 -> noraml로
				for( int i = 0 ; i < mPartyBattleKey.Count; i++ )
				{
					if( mPartyBattleKey[i] != string.Empty )
					{
						// The count is no longer read after this loop.
						mTempCount++;
						
						//전투 상태로 변경 
						mTempHeroInfo = csHeroInfoManager.GetHeroInfo(mPartyBattleKey[i]);
						// Party heroes and the main hero are set to "N" before the scene change,
						// which marks them as recovering on return.
						mTempHeroInfo["BossBattleState"] = "N";
						csHeroInfoManager.SetHeroInfo(mPartyBattleKey[i], mTempHeroInfo );
					}
				}
				
				//메인 도 전투 상태로 해준다
				mTempHeroInfo = csHeroInfoManager.GetHeroInfo(mMainHeroKey[mMainSelectIndex]);
				mTempHeroInfo["BossBattleState"] = "N";
				csHeroInfoManager.SetHeroInfo(mMainHeroKey[mMainSelectIndex], mTempHeroInfo );
				
				
				//시작하는 맵 key
				csPlayerSecure.GetInstance().SetString("Start_Boss_Map", "boss_dun_" + mCurrentStage.ToString().PadLeft(2, '0'));
				
				//퀘스트 카운트
				csQuestManager.AddQuestCount("dayquest_04", 1);
				
				//맵 정보
				csStageController.SetSelectMap("BOSS", "boss_dun_" + mCurrentStage.ToString().PadLeft(2, '0'), "NORMAL");
				//업적체크 보스 도전 횟수 - 카운팅
				csAchieveManager.AddAchieveValue("achievement_2_08",1);
				//전투씬으로 이동
				csVillageGameController.GetVillageContrller().MoveScene("ScenePlayGame");
			}
		}
		else
		{
			//회복 중인 전투원이 있습니다.
			mPopupController.ShowSystemPopup("Text972");
		}
		
	}
	
	/*
	 *파티 전투원 버튼 액션
	 */ 
	public void ButtonActionPartyChar(int _index)
	{
		csBGMManager.PlayEffect("Sound_Button00");
		
		if( mPartyBattleKey[_index] == string.Empty )
		{
			csPopupController.GetPopupController().ShowBossCharInfoPopup();
		}
		else
		{
			csPopupController.GetPopupController().ShowHeroInfoPopup(mPartyBattleKey[_index], false, true );
		}
	}
	
	/*
	 * 주력 전투원 버튼 액션
	 */ 
	public void ButtonActionMainInfo()
	{
		csBGMManager.PlayEffect("Sound_Button00");
		
		//변수정보 등은 인포에서 설정..
		mPopupController.ShowHeroInfoPopup(mMainHeroKey[mMainSelectIndex] , true, true );
	}
	
	
	//Boss Info Panel
	/*
	 * 보스 정보 버튼 action
	 */ 
	public void ButtonActionShowInfo()
	{
		csBGMManager.PlayEffect("Sound_Button00");
		
		mBossInfoObj.SetActive( true );
	}
	
	/*
	 * 보스 정보 닫기 버튼 action
	 */ 
	public void ButtonActionCloseInfo()
	{
		csBGMManager.PlayEffect("Sound_Button00");
		
		mBossInfoObj.SetActive( false );
	}
	
	/*
	 * 초기화 버튼 액션
	 */ 
	public void ButtonActionReset()
	{
		csBGMManager.PlayEffect("Sound_Button00");
		
        mPopupController.ShowNoticePopup("Text1288", "Text1308", this, "Reset", string.Empty, false );
	}
	
	/*
	 * 팝업 리스너
	 */ 
	public override void Listener(string _tag, Dictionary<string, string> _info = null)
	{
		// Reset sets the floor back to 01 and marks every main and normal hero as "Y", including
		// ones still recovering.
		if( _tag == "Reset" )
		{
			//층 Key 초기화
			csPlayerSecure.GetInstance().SetString("Current_Boss_Stage", "boss_dun_01");
			
			//주력 캐릭터 state 가 NOmal 일 시 ready로 바꾸기 
			for( int i = 0 ; i < mMainHeroKey.Count; i++ )
			{
				Dictionary<string, string> _dic = csHeroInfoManager.GetHeroInfo(mMainHeroKey[i]);
				if( _dic != null )
				{
					_dic["BossBattleState"] = "Y";
					csHeroInfoManager.SetHeroInfo( mMainHeroKey[i], _dic );
				}
			}
			
			//일반 캐릭터 state 가 NOmal 일 시 ready로 바꾸기 
			List<string> _eList = csHeroInfoManager.GetEnableHeroKeyList(false, string.Empty );
			for( int i = 0 ; i < _eList.Count; i++ )
			{
				Dictionary<string, string> _dic = csHeroInfoManager.GetHeroInfo(_eList[i]);
				if( _dic != null )
				{
					_dic["BossBattleState"] = "Y";
					csHeroInfoManager.SetHeroInfo( _eList[i], _dic );
				}
			}
			
			RefreshPopup();
		}
		else if( _tag == "NoPartyBattle" )
		{
			// Same entry steps as the confirmed path in ButtonActionDungeonEnter.
			Dictionary<string, string> mTempHeroInfo = new Dictionary<string, string>();
			
			//전투원 state 가 ready 일 경우 -> noraml로
			for( int i = 0 ; i < mPartyBattleKey.Count; i++ )
			{
				if( mPartyBattleKey[i] != string.Empty )
				{
					//전투 상태로 변경 
					mTempHeroInfo = csHeroInfoManager.GetHeroInfo(mPartyBattleKey[i]);
					mTempHeroInfo["BossBattleState"] = "N";
					csHeroInfoManager.SetHeroInfo(mPartyBattleKey[i], mTempHeroInfo );
				}
			}
			
			//메인 도 전투 상태로 해준다
			mTempHeroInfo = csHeroInfoManager.GetHeroInfo(mMainHeroKey[mMainSelectIndex]);
			mTempHeroInfo["BossBattleState"] = "N";
			csHeroInfoManager.SetHeroInfo(mMainHeroKey[mMainSelectIndex], mTempHeroInfo );
			
			
			//시작하는 맵 key
			csPlayerSecure.GetInstance().SetString("Start_Boss_Map", "boss_dun_" + mCurrentStage.ToString().PadLeft(2, '0'));
			
			//퀘스트 카운트
			csQuestManager.AddQuestCount("dayquest_04", 1);
			
			//맵 정보
			csStageController.SetSelectMap("BOSS", "boss_dun_" + mCurrentStage.ToString().PadLeft(2, '0'), "NORMAL");
			//업적체크 보스 도전 횟수 - 카운팅
			csAchieveManager.AddAchieveValue("achievement_2_08",1);
			//전투씬으로 이동
			csVillageGameController.GetVillageContrller().MoveScene("ScenePlayGame");
		}
	}
	
	/*
	 * 버튼 액션 close
	 */ 
	public override void ButtonActionClose( bool _popup = false )
	{
		// Refreshes the bottom bar before closing so it reflects state changed in this popup.
		csVillageGameController.GetVillageContrller().mUIBottomController.RefreshState();
		
		base.ButtonActionClose(_popup);
	}
	
	/*
	 * Acc 버튼 액션
	 */ 
	public void ButtonActionAccInfo( bool _state )
	{
		csBGMManager.PlayEffect("Sound_Button00");
		
		mAccInfoObj.SetActive(_state);
	}
	
	
	/*
	 * 전투 가능 전투원 수 return 함수
	 */ 
	private int BattlePossibleHeroCount()
	{
		// Counts normal heroes that are rested ("Y") or have no boss state yet; heroes in "S" or
		// "N" are excluded.
		int mCount = 0;
		
		List<string> mList = csHeroInfoManager.GetEnableHeroKeyList(false, string.Empty );
		
		for( int i = 0 ; i < mList.Count; i++ )
		{
			Dictionary<string, string> _dic = csHeroInfoManager.GetHeroInfo(mList[i]);
			
			if( _dic.ContainsKey("BossBattleState") )
			{
				if( _dic["BossBattleState"] == "Y" )
				{
					mCount++;
				}
			}
			else
			{
				mCount++;
			}
		}
		return mCount;
	}
}
