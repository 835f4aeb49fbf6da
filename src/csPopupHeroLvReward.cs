/*
 * Shows a popup that compares the player's summed main-hero level against five fixed level
 * thresholds and grants a one-time reward for each threshold reached. RefreshList reads the total
 * level and the claim flag for each threshold from csPlayerSecure. It then sets markers, gauge
 * fills, claim buttons and the cursor, and records which indexes can be claimed in mGetState and
 * mGetIndex. ButtonActionGetItem depends on those two fields, so RefreshList must run (through
 * ShowLvPopup) before any claim; a successful claim saves its flag and refreshes again. A stored
 * triple flag of "Y" hides the triple button and multiplies every reward quantity by three.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class csPopupHeroLvReward : csPopupBase {

	public Text							mTotalLvText;				//총 영웅 레벨
	
	public List<Text>					mGaugeGetCount					= new List<Text>();				//보상획득 가능 text
	public List<GameObject> 			mGaugePoint						= new List<GameObject>();		//포인트 마커
	public List<Image> 					mGauge							= new List<Image>();			//게이지 바

	public List<GameObject>				mRewardObj						= new List<GameObject>();		//보상 아이템
	public List<Text> 					mRewardGetCount					= new List<Text>();				//보상 아이템에 붙는 획득 대기 text
	public List<GameObject>				mGetButton						= new List<GameObject>();		//보상 획득
	public List<GameObject>				mPosList						= new List<GameObject>();		//시작 좌표
	public GameObject					mCursorObj;					//현재 위치를 나타내는 화살표

	public List<GameObject>				mCheckEff						= new List<GameObject>();		//획득완료 도장

	public GameObject					mTripleButton;				//트리플 버튼
	public GameObject					mTripleInfoObj;				//트리플 바
	public Text 						mTriplePriceText;			//가격

	private int 						mTotalLv						= 0;
	/// <summary>
	/// Threshold level for each reward index. RefreshList walks mGaugePoint's count and indexes
	/// this list and the other per-point lists with the same i, so those lists must not hold more
	/// than five entries. mGauge is read at i-1 and needs at least four.
	/// </summary>
	private List<int> 					mPointLv 						= new List<int>(){10, 30, 90, 150, 200};	//표시할 레벨 포인트
	/// <summary>
	/// 5 is one past the last index and means no reached reward is waiting; claims are accepted
	/// only at this index, so rewards must be taken in ascending order.
	/// </summary>
	private int        					mGetIndex                       = 5;			//보상을 받지 않은 가장 작은 인덱스

	/// <summary>
	/// True only for a threshold that is reached and not yet claimed; RefreshList rebuilds it and
	/// ButtonActionGetItem checks it first.
	/// </summary>
	private List<bool>					mGetState						= new List<bool>(){false, false, false, false, false};

	
	//팝업 초기화
	public void ShowLvPopup(csPopupController _popup)
	{
		SetPopup( _popup );

		RefreshList();
	}

	//화면 갱신
	public void RefreshList()
	{
		// Reset before the loop so only the current saved flags decide the smallest unclaimed
		// index.
		mGetIndex = 5;

		string _tripleCheck = csPlayerSecure.GetInstance().GetString("LeveUp_Triple_State");
		if(_tripleCheck == "Y")
		{
			mTripleButton.SetActive(false);
		}
		else
		{
			mTripleButton.SetActive(true);
		}

		//Total 영웅 레벨
		mTotalLv = csHeroInfoManager.GetTotalMainHeroLev();
		mTotalLvText.text = mTotalLv.ToString();
		
		
		int eBeforePointLv = 0;
		// -1 means no cursor slot chosen yet; it ends on the last reached threshold, or on index 0
		// when none is reached.
		int _cursorIndex = -1;
		
		//레벨 포인트, 게이지바 갱신
		
		for(int i=0; i < mGaugePoint.Count; ++i)
		{
			int _currentLv = mPointLv[i];

			if(mTotalLv >= _currentLv)
			{
				mGaugePoint[i].SetActive(true);				//포인트 오브젝트 활성화
				
				_cursorIndex = i;
				
				
				//게이지 바 채워진 정도 설정
				if(i > 0)
				{
					// Reaching point i fills the whole segment leading to it; the first point has
					// no segment before it.
					mGauge[i-1].fillAmount = 1.0f;
				}


				//보상을 받았는 지 체크
				string getState = csPlayerSecure.GetInstance().GetString("TotalLv_Get_State_" + i.ToString());

				//보상을 받았으면
				if(getState == "Y")
				{
					mGetState[i] = false;

					mRewardObj[i].SetActive(true);			//보상 아이템 활성화
					mGetButton[i].SetActive(false);			//보상 획득 버튼 비활성화
				}
				//받지 않았으면
				else
				{
					//받지 않은 가장 작은 인덱스
					if(mGetIndex > i)
					{
						mGetIndex = i;
					}

					mGetState[i] = true;

					mRewardObj[i].SetActive(false);			//보상 아이템 비활성화
					mGetButton[i].SetActive(true);			//보상 획득 버튼 활성화
				}
			}
			else
			{
				mGaugePoint[i].SetActive(false);		//포인트 오브젝트 비활성화
				
				
				//화살표 표시 지정 안됐으면 , 다음 인덱스 지정.
				if(_cursorIndex == -1)
				{
					_cursorIndex = i;
				}

				mGetState[i] = false;
                //첫 번째 포인트가 아니면
                if (i > 0)
				{
					// Partial fill of the segment leading to this unreached point. With total
					// level 50 at index 2 (90, previous 30): posMax 60, posCurrent 20, fill about
					// 0.33. At index 3 (150, previous 90) the previous point is not reached, so
					// that segment is set to 0.
					int posMax = _currentLv - eBeforePointLv;
					
					//게이지가 이 이전 단계 레벨 보다 많으면
					if( eBeforePointLv <= mTotalLv )
					{
						//추가해야할 게이지
						int posCurrent = mTotalLv - eBeforePointLv;						
						float posPer = (float)posCurrent / (float)posMax;
                        mGauge[i-1].fillAmount = posPer;
                    }
					else
					{
						//게이지를 0으로 한다
						mGauge[i-1].fillAmount = 0.0f;
					}
				}
				
				//보상 보상획득 표시들 초기화 해주고
				mRewardObj[i].SetActive(false);
				
				mGetButton[i].SetActive(false);
			}
			
			// Becomes the lower bound of the next segment on the following pass.
			eBeforePointLv = _currentLv;
		}
		
		//화살표 위치 변경
		mCursorObj.transform.position = mPosList[_cursorIndex].transform.position;
	}

	//보상 획득 버튼
	public void ButtonActionGetItem(int _index)
	{
		// Taps on unreached or already claimed points do nothing here, but the data flush at the
		// end still runs.
		if(mGetState[_index])
		{
			csBGMManager.PlayEffect("Sound_Button00");

			// A reached but out-of-order claim gets the Text1105 message instead.
			if(mGetIndex == _index)
			{
				List<string> _tempItemType = new List<string>();
				List<string> _tempItemCount = new List<string>();

				// Stays true unless a stat branch refuses the grant; only then is the claim left
				// unsaved so it can be tried again.
				bool _mainGetCheck = true;

				string _doubleCheck = csPlayerSecure.GetInstance().GetString("LeveUp_Triple_State");
				if(_index == 0)
				{
					//10 레벨
					int _gemCount = 100;
					if(_doubleCheck == "Y")
					{
						_gemCount = 100 * 3;
					}
					csCashItemInfoManager.GetInstance().AddItemCountCash( csCashItemInfoManager.CashStateType.CashStateType_GEM , _gemCount );

					
					_tempItemType.Add("Gem");
					_tempItemCount.Add(_gemCount.ToString());
					
					mPopupController.ShowItemReceviePopup(_tempItemType, _tempItemCount, "Text1299", "Text1300");
				}
				else if(_index == 1)
				{
					//30 레벨
                    if (false == csEquipItemManager.IsEnableCashReceiverItem(csCashItemInfoManager.CashStateType.CashStateType_STAT))
                    {
                        // Reached only when IsEnableCashReceiverItem returns false for the stat
                        // type; otherwise nothing is added and Text1023 is shown below.
                        int _gemCount = 200;
                        if(_doubleCheck == "Y")
						{
							_gemCount = 200 * 3;
						}
                        csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, _gemCount);

						_tempItemType.Add("Gem");
						_tempItemCount.Add(_gemCount.ToString());

						// The same variable is reused for the stat count: 2, or 6 with the triple
						// flag.
						_gemCount = 2;
						if(_doubleCheck == "Y")
						{
							_gemCount = 2 * 3;
						}
                        csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_STAT, _gemCount);


						_tempItemType.Add("Stat");
						_tempItemCount.Add(_gemCount.ToString());

						mPopupController.ShowItemReceviePopup(_tempItemType, _tempItemCount, "Text1299", "Text1300");
                    }
                    else
					{
						_mainGetCheck = false;
					}
				}
				else if(_index == 2)
				{
					//90 레벨
                    if (false == csEquipItemManager.IsEnableCashReceiverItem(csCashItemInfoManager.CashStateType.CashStateType_STAT))
                    {
                        int _gemCount = 300;
                        if(_doubleCheck == "Y")
						{
							_gemCount = 300 * 3;
						}
                        csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, _gemCount);

						_tempItemType.Add("Gem");
						_tempItemCount.Add(_gemCount.ToString());

                        // Stat count for this point: 4, or 12 with the triple flag.
                        _gemCount = 4;
						if(_doubleCheck == "Y")
						{
							_gemCount = 4 * 3;
						}

                        csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_STAT, _gemCount);
						_tempItemType.Add("Stat");
						_tempItemCount.Add(_gemCount.ToString());

                        mPopupController.ShowItemReceviePopup(_tempItemType, _tempItemCount, "Text1299", "Text1300");
                    }
                    else
                    {
                        _mainGetCheck = false;
                    }
				}
				else if(_index == 3)
				{
					//150 레벨
					int _gemCount = 4;
					if(_doubleCheck == "Y")
					{
						_gemCount = 4 * 3;
					}


					//에픽 영웅 4(12)회 획득
					for (int i = 0; i < _gemCount; ++i)
                    {
                        string[] rankRate =
                        {
                            "0",
                            "0",
                            "100", //EPIC 랭크 100% 확률
                            "0",
                            "0",
                        };
                        string result = csHeroInfoManager.RandomHeroAdd("All", "EPIC", "EPIC", rankRate);

                        //중복 처리
                        if (!result.Contains("NULL"))
                        {
                            mPopupController.ShowHeroGetPopup(result, 1);
                        }
                        else
                        {
                            _tempItemType.Add("Key");
                            _tempItemCount.Add("3");

                            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY, 3);
                        }
                    }


					// Reused for the gems granted after the draws: 400, or 1200 with the triple
					// flag; gems and any keys share one summary popup.
					_gemCount = 400;
					if(_doubleCheck == "Y")
					{
						_gemCount = 400 * 3;
					}
					csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, _gemCount);

					_tempItemType.Add("Gem");
					_tempItemCount.Add(_gemCount.ToString());

					mPopupController.ShowItemReceviePopup(_tempItemType, _tempItemCount, "Text1299", "Text1300");
				}
				else if(_index == 4)
				{
					int _gemCount = 2;
					if(_doubleCheck == "Y")
					{
						_gemCount = 2 * 3;
					}


					//레전드 영웅 2(6)회 획득
					for (int i = 0; i < _gemCount; ++i)
                    {
                        string[] rankRate =
                        {
                            "0",
                            "0",
                            "0",
                            "100", //LEGEND 랭크 100% 확률
                            "0",
                        };

                        string result = csHeroInfoManager.RandomHeroAdd("All", "LEGEND", "LEGEND", rankRate);

                        //중복 처리
                        if (!result.Contains("NULL"))
                        {
                            mPopupController.ShowHeroGetPopup(result, 1);
                        }
                        else
                        {
                            // Here a NULL result gives 5 box keys per draw.
                            _tempItemType.Add("Key");
                            _tempItemCount.Add("5");

                            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY, 5);
                        }
                    }


					// 500 gems, or 1500 with the triple flag.
					_gemCount = 500;
					if(_doubleCheck == "Y")
					{
						_gemCount = 500 * 3;
					}
					csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, _gemCount);

					_tempItemType.Add("Gem");
					_tempItemCount.Add(_gemCount.ToString());

					mPopupController.ShowItemReceviePopup(_tempItemType, _tempItemCount, "Text1299", "Text1300");
				}


				if(_mainGetCheck)
				{
					if(mCheckEff[_index] != null)
					{
						mCheckEff[_index].SetActive(true);
					}
				
					// The flag is saved before the refresh so RefreshList sees the claim and moves
					// mGetIndex to the next unclaimed point.
					csPlayerSecure.GetInstance().SetString("TotalLv_Get_State_" + _index.ToString(), "Y");
					RefreshList();
				}
				else
				{
					mPopupController.ShowSystemPopup("Text1023");
				}
			}
			else
			{
				mPopupController.ShowSystemPopup( LO.UILabelString ("Text1105") );
			}
		}

		// Runs on every tap, including ignored or refused ones.
		csDataReadWriteManager.GetInstance().FlushData();
	}

	/// <summary>
	/// Opens or closes the triple offer panel; once the triple flag is "Y", the panel is forced
	/// closed whatever _state is, and no sound plays.
	/// </summary>
	public void ButtonActionTripleInfo(bool _state)
	{
		string _tripleCheck = csPlayerSecure.GetInstance().GetString("LeveUp_Triple_State");
		if(_tripleCheck != "Y")
		{
			csBGMManager.PlayEffect("Sound_Button00");

			mTripleInfoObj.SetActive(_state);

			// The price text is fetched again from the in-app manager each time this runs.
			mTriplePriceText.text = csSolrofenInAppManager.GetInstance().GetPriceInfo("salarykeeper_inapp_event_levelup");
		}
		else
		{
			mTripleInfoObj.SetActive(false);
		}
	}

	/// <summary>
	/// Starts the purchase and closes the panel at once. Nothing in this class sets the triple
	/// flag, so the button stays visible until that flag reads "Y" on a later RefreshList.
	/// </summary>
	public void ButtonActionTirpleBuy()
	{
		csBGMManager.PlayEffect("Sound_Button00");

		csSolrofenInAppManager.GetInstance().PurchaseItem("salarykeeper_inapp_event_levelup");

		mTripleInfoObj.SetActive(false);
	}
}
