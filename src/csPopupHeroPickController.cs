/*
 * Runs the hero recruitment popup. It covers paid normal and premium picks, free picks earned by
 * filling a 30-pick gauge, and timed free picks whose next time is stored in csPlayerSecure. A
 * pick button checks gems and the mButtonState lock, then opens a confirm notice. Its tag returns
 * through Listener, which charges gems and calls HeroPickSetting to roll, grant and fill the
 * letter view. ButtonActionletterShow plays the letter, the "LetterOpen" tag shows the result and
 * animates mAgoGauge toward mUpGauge, and ButtonActionResultClose hides it. RefreshTime
 * reschedules itself each second to count down both timers.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class csPopupHeroPickController : csPopupBase {


	public GameObject mInfoPopup;
	public Text mGoldText;
	public Text mGemText;
	public Text mHonorText;
	public Text mRubyText;

	/// <summary>
	/// Normal pick widgets. The gauge and count text show NormalHeroPickCount out of 30, and
	/// mNorFreeButton replaces mNorButton once it reaches 30. The time-free button and time texts
	/// belong to the timed free pick.
	/// </summary>
	public Image mNorGauge;
	public Text mNorCountText;
	public GameObject mNorButton;
	public GameObject mNorFreeButton;
	public GameObject mNorTimeFreeButton;
	public Text mNorTimeText;
	public Text mNorTimeNameText;

	/// <summary>
	/// Premium counterparts of the normal widgets above, driven by PremiumHeroPickCount and the
	/// premium timer.
	/// </summary>
	public Image mPreGauge;
	public Text mPreCountText; 
	public GameObject mPreButton;
	public GameObject mPreFreeButton;
	public GameObject mPreTimeFreeButton;
	public Text mPreTimeText;
	public Text mPreTimeNameText;

	public GameObject mLetterObj;
	public Animator mLetterAnim;
	public GameObject mResultObj;

	public Text mHeroName;
	public Text mHeroCount;
	public Image mHeroGrade;
	public Image mHeroImage;

	/// <summary>
	/// Count gauge fraction before the pick (count over ReinforceLEV + 1). GaugeEffect raises it in
	/// steps of 0.05 toward mUpGauge, the fraction after the pick.
	/// </summary>
	float mAgoGauge = 0;
	float mUpGauge = 0;

	public Image mHeroCountGauge;

	/// <summary>
	/// Grade band of the last roll, from 0 for normal to 4 for EX. It indexes mEffectList in
	/// ButtonActionletterShow and ButtonActionResultClose, so that list needs at least five
	/// entries.
	/// </summary>
	int mEffectIndex = 0;
	/// <summary>
	/// Five odds labels in the order normal, rare, epic, legend, EX, filled by NormalPerSetting.
	/// </summary>
	public List<Text> mInfoPerList = new List<Text>();
	public List<Image> mLetterImage = new List<Image>();

	public List<GameObject> mEffectList = new List<GameObject>();
	//튜토리얼 변수
	public GameObject mTutoBtnObject1;

	// 버튼 잠금
	bool mButtonState = false;
	/// <summary>
	/// mButtonState above is the pick lock: false blocks the pick buttons until a cancel or
	/// LetterOpen tag sets it back. This flag marks a premium pick in progress: HeroPickSetting
	/// grants a second copy and shows mPlusObj while it is true, then clears it.
	/// </summary>
	bool mPremiumState = false;

	public GameObject mPlusObj;
    /// <summary>
    /// Summed main hero level, read when the popup opens. At 10 or more, HeroPickSetting gives a 7
    /// in 100 chance of a miner instead of a hero.
    /// </summary>
    int mTotalLv = 0;

	/// <summary>
	/// Set when an epic is rolled while HeroGetEpic_Review is not "Y", and consumed by
	/// ButtonActionResultClose.
	/// </summary>
	bool mReview = false;

    /// <summary>
    /// Seconds between timed free normal picks. RefreshTime subtracts one per second, so 1800 is 30
    /// minutes. Uses are limited to mNormalMaxCount.
    /// </summary>
    int mNormalMaxTime = 1800;
    int mNormalMaxCount = 4;
    int mNormalServerTime = 0;
    /// <summary>
    /// Seconds left until the next timed free normal pick. 0 means available now, and -1 means all
    /// uses are spent and the timer is hidden.
    /// </summary>
    int mNormalRemaining = 0;

    /// <summary>
    /// Seconds between timed free premium picks, so 43200 is 12 hours. The premium timer has no use
    /// limit.
    /// </summary>
    int mPremiumMaxTime = 43200;
    int mPremiumServerTime = 0;
    int mPremiumRemaining = 0; 

	/// <summary>
	/// Called when the popup opens. It unlocks the buttons, clears a leftover premium flag, then
	/// fills currencies, odds, gauges and timers. mTotalLv is read here because HeroPickSetting
	/// uses it for the miner chance.
	/// </summary>
	public void ShowHeroPick(csPopupController _popup) {
		mButtonState = true;
		mPremiumState = false;

		SetPopup (_popup);
        mTotalLv = csHeroInfoManager.GetTotalMainHeroLev();

		RefreshCash ();

		NormalPerSetting ();

		RefresGauge ();

        FreePickTimeSetting();
	}

    /// <summary>
    /// Rebuilds both timers from the stored end times. Each remaining value is the stored end time
    /// minus now, and zero or less means free now. For example, an end time of 5000 with a current
    /// time of 4100 leaves 900 seconds. An empty stored time counts as already free.
    /// </summary>
    private void FreePickTimeSetting()
    {
        // Number of timed free normal picks already used; an empty string means none.
        string CountString = csPlayerSecure.GetInstance().GetString("Free_Normal_Pick_Count");
        if(CountString == string.Empty)
        {
            CountString ="0";
        }

        int Freecount = int.Parse(CountString);

        // Label shows the timed free picks left out of 4; for example, one use gives (3/4).
        mNorTimeNameText.text = LO.UILabelString("Text1374") + " (" + (4 - Freecount).ToString() + "/4) :";
        mPreTimeNameText.text = LO.UILabelString("Text1374") + " :";
        string mNormalTimeString = csPlayerSecure.GetInstance().GetString("Free_NormalPick_ServerTIme");
        int mCurrTime = csTimerCheckedUtill.GetInstance().GetTime();

        // With fewer than four uses, the code shows a countdown or the free button. Otherwise it
        // hides the timer and marks it spent with -1 so RefreshTime skips it.
        if (Freecount < mNormalMaxCount)
        {
            if (mNormalTimeString == string.Empty)
            {
                mNormalRemaining = 0;
                mNorTimeFreeButton.SetActive(true);
            }
            else
            {
                int mNomalTime = int.Parse(mNormalTimeString);
                int mDiffrenceValue = mNomalTime - mCurrTime;

                if (mDiffrenceValue <= 0)
                {
                    mNormalRemaining = 0;
                    mNorTimeFreeButton.SetActive(true);
                }
                else
                {
                    mNormalRemaining = mDiffrenceValue;
                }
            }

            mNorTimeText.text = csStringUtill.GetChangeToTimeString(mNormalRemaining);
        }
        else
        { 
            mNorTimeFreeButton.SetActive(false);

            mNormalRemaining = -1;
            mNorTimeText.gameObject.SetActive(false);
            mNorTimeNameText.gameObject.SetActive(false);
        }
        
        // Premium

        string mPremimunTimeString = csPlayerSecure.GetInstance().GetString("Free_PremiumPick_ServerTIme");
        // Premium has no use count, so only the end time matters. An empty value parses as 0,
        // which gives a difference of zero or less for any non-negative current time.
        int mPremiumTime = mPremimunTimeString == string.Empty ? 0 : int.Parse(mPremimunTimeString);
        int mPremiumDiffrenceValue = mPremiumTime - mCurrTime;

        if(mPremiumDiffrenceValue <= 0)
        {
            mPremiumRemaining = 0;
            mPreTimeFreeButton.SetActive(true);
        }
        else
        {
            mPremiumRemaining = mPremiumDiffrenceValue;
        }

        mPreTimeText.text = csStringUtill.GetChangeToTimeStringWithHour(mPremiumRemaining);

        // The IsInvoking guard keeps a single pending RefreshTime, so reopening the popup does not
        // start a second countdown loop.
        if (!IsInvoking("RefreshTime"))
            Invoke("RefreshTime", 1f);
    }

    /// <summary>
    /// Ticks once a second. It decrements each positive remaining count, updates its text, and
    /// turns on the matching free button when the count reaches 0. The normal timer ticks only
    /// while its text is visible, which excludes the spent (-1) state. The method then schedules
    /// itself again one second later.
    /// </summary>
    private void RefreshTime()
    {
        if (mNorTimeText.gameObject.activeSelf)
        {
            if (mNormalRemaining > 0)
            {
                mNormalRemaining--;
                mNorTimeText.text = csStringUtill.GetChangeToTimeString(mNormalRemaining);

                if (mNormalRemaining <= 0)
                    mNorTimeFreeButton.SetActive(true);
                else
                    mNorTimeFreeButton.SetActive(false);
            }
            else
            {
                mNorTimeFreeButton.SetActive(true);
            }


        } 

        if (mPremiumRemaining > 0)
        {
            mPremiumRemaining--;
            mPreTimeText.text = csStringUtill.GetChangeToTimeStringWithHour(mPremiumRemaining);

            if (mPremiumRemaining <= 0)
                mPreTimeFreeButton.SetActive(true);
            else
                mPreTimeFreeButton.SetActive(false);
        }
        else
        {
            mPreTimeFreeButton.SetActive(true);
        }

        if (!IsInvoking("RefreshTime"))
            Invoke("RefreshTime", 1f);
    }

	/// <summary>
	/// Shows each pick counter against 30 and swaps the paid button for the gauge-free button once
	/// the counter reaches 30. For example, 12 normal picks give a fill of 0.4 and the text
	/// "12/30". The ToString then int.Parse pair converts the value from GetItemCount to an int.
	/// </summary>
	void RefresGauge(){
		// 일반
		int ItemCountSum = int.Parse( csCashItemInfoManager.GetInstance().GetItemCount("NormalHeroPickCount").ToString() );
		float ItemPercent = ItemCountSum / 30.0f;
		mNorGauge.fillAmount = ItemPercent;
		mNorCountText.text = ItemCountSum.ToString () + "/30";
		
		if (ItemCountSum >= 30) {
			mNorFreeButton.SetActive(true);
			mNorButton.SetActive(false);
		} else {
			mNorFreeButton.SetActive(false);
			mNorButton.SetActive(true);
		}

		// 프리미엄
		ItemCountSum = int.Parse( csCashItemInfoManager.GetInstance().GetItemCount("PremiumHeroPickCount").ToString() );
		ItemPercent = ItemCountSum / 30.0f;
		mPreGauge.fillAmount = ItemPercent;
		mPreCountText.text = ItemCountSum.ToString () + "/30";

        if (ItemCountSum >= 30)
        {
            mPreButton.SetActive(false);
            mPreFreeButton.SetActive(true);
        }
        else
        {
            mPreFreeButton.SetActive(false);
            mPreButton.SetActive(true);
        }
	}

	/// <summary>
	/// Computes the normal pick odds for the info panel from the recruit table and the income
	/// count. Each grade starts at early_per_inc and, once income reaches early_attain, gains
	/// cycle_per_inc for every full attain_cycle beyond it. Epic is evaluated only after rare is
	/// reached, and legend only after epic; an unreached grade shows 0. NorHeroPick repeats this
	/// calculation for the real roll, so the two must change together.
	/// </summary>
	void NormalPerSetting(){
		System.Collections.Generic.Dictionary<string , System.Collections.Generic.Dictionary<string,string>>	TableData = csTableManager.GetInstance().GetTableDataDic (csTableManager.TABLEKEY.TABLEKEY_Recruit);

        float mRare = float.Parse(TableData["recruit_rare"]["early_per_inc"]);
        float mEpic = float.Parse(TableData["recruit_epic"]["early_per_inc"]);
        float mLegend = float.Parse(TableData["recruit_legend"]["early_per_inc"]);
        float mExPer = float.Parse(TableData["recruit_ex"]["early_per_inc"]);
        int mIncomeCycle = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_INCOME);

        // Rare
        int mGo = int.Parse(TableData["recruit_rare"]["early_attain"]);
        // Worked example with rare early_per_inc 10, early_attain 5, attain_cycle 3, cycle_per_inc
        // 1 and income 11. mDip is 6 and mAddNum is 6/3 = 2 by integer division, so rare becomes
        // 12. An attain_cycle of 0 would throw DivideByZeroException.
        int mDip = mIncomeCycle - mGo;
        if (mDip >= 0)
        {
            int mAddNum = mDip / int.Parse(TableData["recruit_rare"]["attain_cycle"]);
            mRare += mAddNum * float.Parse(TableData["recruit_rare"]["cycle_per_inc"]);

            // Epic
            mGo = int.Parse(TableData["recruit_epic"]["early_attain"]);
            mDip = mIncomeCycle - mGo;
            if (mDip >= 0)
            {
                mAddNum = mDip / int.Parse(TableData["recruit_epic"]["attain_cycle"]);
                mEpic += mAddNum * float.Parse(TableData["recruit_epic"]["cycle_per_inc"]);

                // Legend
                mGo = int.Parse(TableData["recruit_legend"]["early_attain"]);
                mDip = mIncomeCycle - mGo;
                if (mDip >= 0)
                {
                    mAddNum = mDip / int.Parse(TableData["recruit_legend"]["attain_cycle"]);
                    mLegend += mAddNum * float.Parse(TableData["recruit_legend"]["cycle_per_inc"]);
                }
                else
                {
                    mLegend = 0;
                }
            }
            else
            {
                mEpic = 0;
                mLegend = 0;
            }
        }
        else
        {
            mRare = 0;
            mEpic = 0;
            mLegend = 0;
        }

        // The normal share is whatever the other four grades leave. EX keeps its early_per_inc
        // value because it has no attain step. "N1" formats one decimal place, such as 12.5%.
        float mResult = 100f - mRare - mEpic - mLegend - mExPer;
		mInfoPerList [0].text = mResult.ToString ("N1") + "%";
        mInfoPerList[1].text = mRare.ToString("N1") + "%"; 
        mInfoPerList[2].text = mEpic.ToString("N1") + "%"; 
        mInfoPerList[3].text = mLegend.ToString("N1") + "%"; 
        mInfoPerList[4].text = mExPer.ToString("N1") + "%"; 
	}

	/// <summary>
	/// In the default tutorial state, the confirm opens at once without the gem check or the lock.
	/// Otherwise, while unlocked, the pick needs at least 10 gems (counted with the true flag),
	/// locks the buttons and asks for confirmation with the "Normal" tag. With fewer gems it shows
	/// Text715 and stays unlocked.
	/// </summary>
	public	void ButtonActionHeroPickNormal(){
        if(csTutorialManager.CheckTutorialState() == csTutorialManager.EnableTutoralState.EnableTutoralState_Default)
        {
            // 사운드 재생
            csBGMManager.PlayEffect("Sound_Button00");

            mPopupController.ShowNoticePopup("Text996", "Text997", this, "Normal", string.Empty);
            return;
        }

		if (mButtonState ) {

            // 사운드 재생
            csBGMManager.PlayEffect("Sound_Button00");

            BigInteger mTotal = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, true);
					if( mTotal >= 10){
					mButtonState = false;
					mPopupController.ShowNoticePopup( "Text996" , "Text997" , this, "Normal" , string.Empty);
					}else{
							mPopupController.ShowSystemPopup("Text715");
					}
			}

	}

	/// <summary>
	/// Same flow for premium at 120 gems. It also raises mPremiumState before the confirm with the
	/// "Premium" tag.
	/// </summary>
	public	void ButtonActionHeroPickPremium(){
		
		if (mButtonState ) {
            // 사운드 재생
            csBGMManager.PlayEffect("Sound_Button00");

            BigInteger mTotal = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, true);
					if( mTotal >= 120){
					mButtonState = false;
					mPremiumState = true;
					mPopupController.ShowNoticePopup( "Text996" , "Text997" , this,"Premium" , string.Empty);
					}else{
						mPopupController.ShowSystemPopup("Text715");
					}
			}
	}

	/// <summary>
	/// Rolls and grants one pick from four grade percentages, with normal taking the rest, updates
	/// quest counters and prepares the letter and result views. The percentages become cumulative
	/// bounds: normal covers [0, mErrorRange), then rare, epic, legend, and EX up to 100. With the
	/// premium values 60, 30, 5, 5 the normal share is 0 and the bounds are 60, 90, 95, 100, so a
	/// roll of 92 is legend.
	/// </summary>
	void HeroPickSetting(float _rare , float _epic , float _legend , float _ex){

		csQuestManager.AddQuestCount ("dayquest_08", 1);

        string mState = csPlayerSecure.GetInstance().GetString("Beginerr_State");

        if (mState != "End")
        {
            csBeginerrManager.AddBeginerrCount("nebquest_04", 1);
        }


		// 오차 수정
		float mErrorRange = 100 - _rare - _epic - _legend - _ex;
		if( _rare > 0 ) _rare += mErrorRange;
		if( _epic > 0 ) _epic += _rare;
		if( _legend > 0 ) _legend += _epic;
		_ex = 100;

		bool mHeroEx = false;
		string mHeroKey = string.Empty;

		// The default tutorial state ignores the odds and always grants Hero_21, saved at once.
		if( csTutorialManager.CheckTutorialState() == csTutorialManager.EnableTutoralState.EnableTutoralState_Default){
			mHeroKey = "Hero_21";
			mHeroEx = false;
			mEffectIndex = 0;

			csHeroInfoManager.AddHeroCount(mHeroKey,mHeroEx);
			csDataReadWriteManager.GetInstance().FlushData(null);
		}else{

			float mRandom = UnityEngine.Random.Range (0f, 100f);
			mHeroEx = false;

			// PerMinerSelect is an integer from 0 to 99, so mPer 7 gives a 7 in 100 chance of the
			// rolled grade's miner instead of a hero. Below total level 10, mPer is 0 and miners
			// never appear. The EX band has no miner.
			int mPer = 0;
            if (mTotalLv >= 10)
                mPer = 7;

			int PerMinerSelect = UnityEngine.Random.Range(0, 100);
			if (mRandom < mErrorRange) {
				string[] mPerString = new string[]{"100","0","0","0","0"};

				if (PerMinerSelect < mPer) {
					mHeroKey = "miner_01";
					// When AddMinerCount returns false, the key becomes NULL_<grade>, which is
					// handled below as box keys.
					bool mCheck = csMinerInfoManager.AddMinerCount (mHeroKey);
					if (!mCheck) {
						mHeroKey = "NULL_NORMAL";
					}
				} else {
					mHeroKey = csHeroInfoManager.RandomHeroAdd ("All", "NORMAL", "NORMAL", mPerString);
				}
				
				mEffectIndex = 0;
			} else if (mRandom < _rare && mRandom >= mErrorRange) {
					string[] mPerString = new string[]{"0","100","0","0","0"};

				if (PerMinerSelect < mPer) {
					mHeroKey = "miner_02";
					bool mCheck = csMinerInfoManager.AddMinerCount (mHeroKey);
					if (!mCheck) {
						mHeroKey = "NULL_RARE";
					}
				} else {
					mHeroKey = csHeroInfoManager.RandomHeroAdd ("All", "RARE", "RARE", mPerString);
				}
				
				mEffectIndex = 1;
			} else if (mRandom < _epic && mRandom >= _rare) {
					string[] mPerString = new string[]{"0","0","100","0","0"};
				if (PerMinerSelect < mPer) {
						mHeroKey = "miner_03";
						bool mCheck = csMinerInfoManager.AddMinerCount (mHeroKey);
						if (!mCheck) {
							mHeroKey = "NULL_EPIC";
						}
				} else {
					mHeroKey = csHeroInfoManager.RandomHeroAdd ("All", "EPIC", "EPIC", mPerString);
				}
			
				mEffectIndex = 2;

				// An epic arms the review prompt unless HeroGetEpic_Review is already "Y";
				// ButtonActionResultClose sets that value.
				string mReviewStr = csPlayerSecure.GetInstance().GetString("HeroGetEpic_Review");
					if( mReviewStr != "Y" ) {
						mReview = true;
					}
			} else if (mRandom < _legend && mRandom >= _epic) {
					string[] mPerString = new string[]{"0","0","0","100","0"};
				if (PerMinerSelect < mPer) {
					mHeroKey = "miner_04";
					bool mCheck = csMinerInfoManager.AddMinerCount (mHeroKey);
					if (!mCheck) {
						mHeroKey = "NULL_LEGEND";
					}
				} else {
					mHeroKey = csHeroInfoManager.RandomHeroAdd ("All", "LEGEND", "LEGEND", mPerString);
				}


				mEffectIndex = 3;
			} else if (mRandom < _ex && mRandom >= _legend) {
					string[] mPerString = new string[]{"0","0","0","0","100"};
					mHeroEx = true;
					mHeroKey = csHeroInfoManager.RandomHeroAdd ("All", "EX", "EX", mPerString);

				mEffectIndex = 4;
			}
		}


		// A NULL_<grade> key becomes box keys. The part after the underscore, such as RARE from
		// NULL_RARE, goes to HeroToChangeKey for the key count. That count is added to BOXKEY and
		// shown in a receive popup, and no letter is shown.
		if (mHeroKey.Contains ("NULL")) {
			string mHeroGrade = mHeroKey.Split ('_')[1];
			string mHeroKeyString = csHeroInfoManager.HeroToChangeKey (mHeroGrade);
			mHeroKey = "Key";
			csCashItemInfoManager.GetInstance ().AddItemCountCash (csCashItemInfoManager.CashStateType.CashStateType_BOXKEY, Int32.Parse (mHeroKeyString));
			List<string> mHeroKeyList = new List<string>{ mHeroKey };
			List<string> mkeyCountList = new List<string>{ mHeroKeyString };
			mPopupController.ShowItemReceviePopup (mHeroKeyList, mkeyCountList, "Text1299", "Text1300");
		}else{
			
			Dictionary<string, string > mHeroData = new Dictionary<string, string>();
			int mReinforceLv = 0;
            // One less than the stored count, floored at 0, gives the gauge before the pick. The
            // count is read again after the premium extra copy to set mUpGauge.
            int mCount = csCashItemInfoManager.GetInstance().GetItemCountInt(mHeroKey + "_COUNT") - 1;
            if (mCount < 0)
                mCount = 0;

			if (mHeroKey.Contains ("miner")) {
				// A premium pick grants a second copy of the same hero or miner and saves it.
				if (mPremiumState) {
					csMinerInfoManager.AddMinerCount (mHeroKey);
					csDataReadWriteManager.GetInstance ().FlushData (null);
				}

				mHeroData = csMinerInfoManager.GetMinerInfo_Table (mHeroKey);
				mReinforceLv = Int32.Parse (csMinerInfoManager.GetMinerInfoValue (mHeroKey, "ReinforceLEV"));
			} else {
				if (mPremiumState) {
					csHeroInfoManager.AddHeroCount (mHeroKey, mHeroEx);
					csDataReadWriteManager.GetInstance().FlushData(null);
				}
				
				mHeroData = csHeroInfoManager.GetHeroInfo_Table (mHeroKey);
				mReinforceLv = Int32.Parse (csHeroInfoManager.GetHeroInfoValue (mHeroKey, "ReinforceLEV"));

			}

			// Gauge fractions treat ReinforceLEV + 1 copies as full. With ReinforceLEV 2 and a
			// stored count of 2 on a normal pick, mAgoGauge is 1/3 and mUpGauge is 2/3.
			mAgoGauge = (float)mCount / (float)(mReinforceLv+1);

			mHeroName.text = LO.UILabelString(mHeroData ["name"]);
            mCount = csCashItemInfoManager.GetInstance().GetItemCountInt(mHeroKey + "_COUNT");
			mHeroCount.text = mCount.ToString() + "/" + (mReinforceLv +1);
			mHeroGrade.sprite = csSpriteRESManager.GetInstance().GetSprite (csStringUtill.GradeConverterRibonIcon (mHeroData ["grade"]));
			mHeroImage.sprite = csSpriteRESManager.GetInstance().GetSprite (mHeroData ["icon"]);

			mUpGauge = (float)(mCount) / (float)(mReinforceLv+1);

			mHeroCountGauge.fillAmount = mAgoGauge;

			// Letter sprites are Ui_Letter1_n for normal and Ui_Letter2_n for premium, with n
			// counted from 1 by mLetterImage index.
			string mPivot = "1";
			if (mPremiumState)
				mPivot = "2";

			for (int i = 0; i < mLetterImage.Count; i++) {
				mLetterImage [i].sprite = csSpriteRESManager.GetInstance().GetSprite ("Ui_Letter" + mPivot + "_" + ( i + 1 ));
			}

			mLetterObj.SetActive (true);
			mPlusObj.SetActive (mPremiumState);

			if (mHeroKey.Contains ("miner")) {
				
				// A gauge that was already full before the pick turns on the mine or hero new-icon
				// marker.
				if (mAgoGauge >= 1.0f) {
					csNewIconController.GetNewIconController ().MineNewIconState (true);
				}
				
			} else {
	
				if (mAgoGauge >= 1.0f) {
					csNewIconController.GetNewIconController ().HeroNewIconState (true);
				}
			}
		}

		// The premium flag is cleared here on every path, the box-key path included, and all
		// changes are saved.
		mPremiumState = false;
		csDataReadWriteManager.GetInstance ().FlushData (null);
	}

	/// <summary>
	/// Animates the result count gauge by 0.05 every 0.05 seconds until it reaches mUpGauge; the
	/// last step can overshoot by less than 0.05. Going from 1/3 to 2/3 takes seven steps.
	/// </summary>
	void GaugeEffect(){

		mAgoGauge += 0.05f;
		mHeroCountGauge.fillAmount = mAgoGauge;

		if (mAgoGauge >= mUpGauge) {
		} else {
			Invoke("GaugeEffect" , 0.05f);
		}
	}

	public	void ButtonActionletterShow(){	
		// The check on the grade's effect object stops repeated taps from replaying the animation
		// and sound.
		if (!mEffectList [mEffectIndex].activeSelf) {
			csBGMManager.PlayEffect("Sound_Enhance00");
			mLetterAnim.SetTrigger ("Show");
			mEffectList [mEffectIndex].SetActive (true);
		}
	}
	/// <summary>
	/// Receives confirm and event tags. "LetterOpen" unlocks the buttons and shows the result,
	/// starting GaugeEffect after 0.2 seconds unless the gauge was already full; the cancel tags
	/// only unlock. Each pick tag needs a network check, or else Text1439 is shown and nothing is
	/// charged or rolled.
	/// </summary>
	public override void 	Listener (string _tag ,System.Collections.Generic.Dictionary<string,string > _info = null){
		if (_tag == "LetterOpen") {
			mButtonState = true;
			mLetterObj.SetActive (false);
			mResultObj.SetActive (true);

			if (mAgoGauge < 1.0f) {
				Invoke ("GaugeEffect", 0.2f);
			}
		} else if (_tag == "PremiumCancel" || _tag == "NormalCancel") {
			mButtonState = true;
		} else if (_tag == "Premium") {

			if (csStringUtill.CheckNetwork ()) {
                // 사운드 재생
                csBGMManager.PlayEffect("Sound_HeroPick00");

				mButtonState = true;
				mPremiumState = true;
				// The 120 gems are taken only after the network check. Premium odds are fixed at
				// 60/30/5/5 with no normal share, and every premium pick, paid or free, raises
				// PremiumHeroPickCount toward the gauge reward.
				csCashItemInfoManager.GetInstance().SubItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, (BigInteger)120, true);
				RefreshCash();
				HeroPickSetting (60.0f,30.0f,5.0f,5.0f);
				csCashItemInfoManager.GetInstance().AddItemCount("PremiumHeroPickCount");
				RefresGauge();
			} else {
				mPopupController.ShowSystemPopup("Text1439");
			}

		} else if (_tag == "PremiumFreePick") {
            if (csStringUtill.CheckNetwork())
            {
                // 사운드 재생
                csBGMManager.PlayEffect("Sound_HeroPick00");

                mButtonState = true;
                mPremiumState = true;
               
                HeroPickSetting(60.0f, 30.0f, 5.0f, 5.0f);
                csCashItemInfoManager.GetInstance().AddItemCount("PremiumHeroPickCount");
                
                RefresGauge();
            }
            else
            {
                mPopupController.ShowSystemPopup("Text1439");
            }
        } else if (_tag == "Normal") {

			if (csStringUtill.CheckNetwork ()) {
				// Normal picks are charged 10 gems here; NorHeroPick raises the normal counter and
				// rolls.
				csCashItemInfoManager.GetInstance().SubItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, (BigInteger)10, true);
				RefreshCash();
				NorHeroPick();
			} else {
				mPopupController.ShowSystemPopup("Text1439");
			}
		} else if (_tag == "NormalFreePick") {
			if (csStringUtill.CheckNetwork ()) {
				NorHeroPick();
			} else {
				mPopupController.ShowSystemPopup("Text1439");
			}
		}
	}

	/// <summary>
	/// Raises NormalHeroPickCount before rolling. In the tutorial state it rolls the fixed tutorial
	/// hero and returns before RefresGauge. Otherwise it recomputes the NormalPerSetting odds and
	/// passes 0 for each grade whose early_attain is not reached, which HeroPickSetting treats as
	/// an empty band.
	/// </summary>
	void NorHeroPick(){
        // 사운드 재생
        csBGMManager.PlayEffect("Sound_HeroPick00");
        
        csCashItemInfoManager.GetInstance().AddItemCount("NormalHeroPickCount");

		if (csTutorialManager.CheckTutorialState() == csTutorialManager.EnableTutoralState.EnableTutoralState_Default) {
				HeroPickSetting (0, 0, 0,0);
				return;
		}else{
            mButtonState = true;

			System.Collections.Generic.Dictionary<string , System.Collections.Generic.Dictionary<string,string>>	TableData = csTableManager.GetInstance().GetTableDataDic (csTableManager.TABLEKEY.TABLEKEY_Recruit);

            float mRare = float.Parse(TableData["recruit_rare"]["early_per_inc"]);
            float mEpic = float.Parse(TableData["recruit_epic"]["early_per_inc"]);
            float mLegend = float.Parse(TableData["recruit_legend"]["early_per_inc"]);
            float mExPer = float.Parse(TableData["recruit_ex"]["early_per_inc"]);
            int mIncomeCycle = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_INCOME);

            // Rare
            int mGo = int.Parse(TableData["recruit_rare"]["early_attain"]);
            int mDip = mIncomeCycle - mGo;
            if (mDip >= 0)
            {
                int mAddNum = mDip / int.Parse(TableData["recruit_rare"]["attain_cycle"]);
                mRare += mAddNum * float.Parse(TableData["recruit_rare"]["cycle_per_inc"]);

                // Epic
                mGo = int.Parse(TableData["recruit_epic"]["early_attain"]);
                mDip = mIncomeCycle - mGo;
                if (mDip >= 0)
                {
                    mAddNum = mDip / int.Parse(TableData["recruit_epic"]["attain_cycle"]);
                    mEpic += mAddNum * float.Parse(TableData["recruit_epic"]["cycle_per_inc"]);

                    // Legend
                    mGo = int.Parse(TableData["recruit_legend"]["early_attain"]);
                    mDip = mIncomeCycle - mGo;
                    if (mDip >= 0)
                    {
                        mAddNum = mDip / int.Parse(TableData["recruit_legend"]["attain_cycle"]);
                        mLegend += mAddNum * float.Parse(TableData["recruit_legend"]["cycle_per_inc"]);

                        HeroPickSetting(mRare, mEpic, mLegend, mExPer);
                    }
                    else
                    {
                        HeroPickSetting(mRare, mEpic, 0, mExPer);
                    }
                }
                else
                {
                    HeroPickSetting(mRare, 0, 0, mExPer);
                }
            }
            else
            {
                HeroPickSetting(0, 0, 0, mExPer);
            }
        }

		RefresGauge ();
	}

	/// <summary>
	/// Hides the grade effect and the result. If an epic armed the review prompt, it shows the
	/// review popup unless Review_State is "END", then marks HeroGetEpic_Review "Y" so later epics
	/// do not arm it again.
	/// </summary>
	public	void ButtonActionResultClose(){
		// 사운드 재생
		csBGMManager.PlayEffect ("Sound_Button00");
		
		mEffectList [mEffectIndex].SetActive (false);
		mResultObj.SetActive (false);

		if (mReview) {
			string str = csPlayerSecure.GetInstance().GetString("Review_State");
			if( str != "END" ) {
				mPopupController.ShowReviewPopup();
			}

			mReview = false;
			csPlayerSecure.GetInstance().SetString("HeroGetEpic_Review" , "Y");
		}

	}

	/// <summary>
	/// Shows gold, gems and honor, plus free gems as count/limit. The limit comes from lab item
	/// lab_item_10, and the "/limit" part is wrapped in a white rich-text color tag.
	/// </summary>
	public	void RefreshCash(){
		mGoldText.text =    csCashItemInfoManager.GetInstance().GetItemCountCash (csCashItemInfoManager.CashStateType.CashStateType_GOLD, false).ToString ();
		BigInteger mGemCount = csCashItemInfoManager.GetInstance().GetItemCountCash (csCashItemInfoManager.CashStateType.CashStateType_GEM, false);
        BigInteger mGemFreeCount = csCashItemInfoManager.GetInstance().GetItemCountCash (csCashItemInfoManager.CashStateType.CashStateType_GEMFREE, false);
		// 랩 아이템에서 젬 제한 값을 가져옴
		int mGemMax =  int.Parse( csLabManager.GetLabItemValue("lab_item_10") );

		mGemText.text =	mGemCount.ToString(); 
		mRubyText.text = mGemFreeCount.ToString() + "<color=#FFFFFFFF>/" + mGemMax.ToString() + "</color>"; 

		mHonorText.text =	csCashItemInfoManager.GetInstance().GetItemCountCash (csCashItemInfoManager.CashStateType.CashStateType_HONOR, false).ToString ();
	}

	/// <summary>
	/// Gold and Gem open shop page 2, and Honor and Ruby open page 0; any other value does nothing.
	/// </summary>
	public	void ButtonActionShop(string _type){
		if (_type == "Gold" || _type == "Gem") {
			mPopupController.ShowShopPopup (2);
		} else if (_type == "Honor" || _type == "Ruby") {
			mPopupController.ShowShopPopup (0);
		}
	}

	public	void ButtonActionInfo(bool _state){
        // 사운드 재생
        csBGMManager.PlayEffect("Sound_Button00");
		mInfoPopup.SetActive (_state);
	}

	/// <summary>
	/// Claims the gauge reward. EPIC spends 30 normal pick counts and draws an epic hero. LEGEND
	/// spends 30 premium counts and draws a legend hero granted twice, with mPremiumState set true
	/// to show the plus marker. The stored count is read before AddHeroCount, so the gauge starts
	/// from the old fraction. The buttons stay locked until the LetterOpen tag.
	/// </summary>
	public	void ButtonActionFreeHero(string _grade){
		if (csStringUtill.CheckNetwork ()) {
			if (mButtonState) {
                // 사운드 재생
                csBGMManager.PlayEffect("Sound_Button00");

                mButtonState = false;
                csBGMManager.PlayEffect("Sound_HeroPick00");
                string mHeroKey = string.Empty;
                string mkeyCountString = string.Empty;

				if (_grade == "EPIC") {
                    csCashItemInfoManager.GetInstance().SubItemCount("NormalHeroPickCount", (BigInteger)30, true);
                    string[] mPerString = new string[]{"0","0","100","0","0"};
					mHeroKey = csHeroInfoManager.RandomHeroAdd ("All", "EPIC", "EPIC", mPerString);
					if (mHeroKey.Contains ("NULL")) {
						string mHeroGrade = mHeroKey.Split ('_')[1];
						string mHeroKeyString = csHeroInfoManager.HeroToChangeKey (mHeroGrade);
						mHeroKey = "Key";
						mkeyCountString = mHeroKeyString;
						List<string> mHeroKeyList = new List<string>{ mHeroKey };
						List<string> mkeyCountList = new List<string>{ mkeyCountString };
						mPopupController.ShowItemReceviePopup (mHeroKeyList, mkeyCountList, "Text1299", "Text1300");
					} else {
						mPremiumState = false;
						Dictionary<string, string > mHeroData = new Dictionary<string, string>();
						int mReinforceLv = 0;
						int mCount = csCashItemInfoManager.GetInstance().GetItemCountInt(mHeroKey + "_COUNT") ;
						if (mHeroKey.Contains ("miner")) {
							csMinerInfoManager.AddMinerCount (mHeroKey);
							if (mPremiumState) {
								csMinerInfoManager.AddMinerCount (mHeroKey);
							}
							csDataReadWriteManager.GetInstance ().FlushData (null);

							mHeroData = csMinerInfoManager.GetMinerInfo_Table (mHeroKey);
							mReinforceLv = Int32.Parse (csMinerInfoManager.GetMinerInfoValue (mHeroKey, "ReinforceLEV"));
						} else {
							csHeroInfoManager.AddHeroCount (mHeroKey);
							if (mPremiumState) {
								csHeroInfoManager.AddHeroCount (mHeroKey);
							}
							csDataReadWriteManager.GetInstance().FlushData(null);
							
							mHeroData = csHeroInfoManager.GetHeroInfo_Table (mHeroKey);
							mReinforceLv = Int32.Parse (csHeroInfoManager.GetHeroInfoValue (mHeroKey, "ReinforceLEV"));

						}

						mAgoGauge = (float)mCount / (float)(mReinforceLv+1);

						mHeroName.text = LO.UILabelString(mHeroData ["name"]);
                        mCount = csCashItemInfoManager.GetInstance().GetItemCountInt(mHeroKey + "_COUNT");
						mHeroCount.text = mCount.ToString() + "/" + (mReinforceLv +1);
						mHeroGrade.sprite = csSpriteRESManager.GetInstance().GetSprite (csStringUtill.GradeConverterRibonIcon (mHeroData ["grade"]));
						mHeroImage.sprite = csSpriteRESManager.GetInstance().GetSprite (mHeroData ["icon"]);

						mUpGauge = (float)(mCount) / (float)(mReinforceLv+1);

						mHeroCountGauge.fillAmount = mAgoGauge;
						mLetterObj.SetActive (true);
						mPlusObj.SetActive (mPremiumState);
					}
				} else if (_grade == "LEGEND") {
                    csCashItemInfoManager.GetInstance().SubItemCount("PremiumHeroPickCount", (BigInteger)30, true);
                    string[] mPerString = new string[]{"0","0","0","100","0"};
					mHeroKey = csHeroInfoManager.RandomHeroAdd ("All", "LEGEND", "LEGEND", mPerString);
					if (mHeroKey.Contains ("NULL")) {
						string mHeroGrade = mHeroKey.Split ('_')[1];
						string mHeroKeyString = csHeroInfoManager.HeroToChangeKey (mHeroGrade);
						mHeroKey = "Key";
						mkeyCountString = mHeroKeyString;
						List<string> mHeroKeyList = new List<string>{ mHeroKey };
						List<string> mkeyCountList = new List<string>{ mkeyCountString };
						mPopupController.ShowItemReceviePopup (mHeroKeyList, mkeyCountList, "Text1299", "Text1300");
					} else {
						mPremiumState = true;
						Dictionary<string, string > mHeroData = new Dictionary<string, string>();
						int mReinforceLv = 0;
						int mCount = csCashItemInfoManager.GetInstance().GetItemCountInt(mHeroKey + "_COUNT") ;
						if (mHeroKey.Contains ("miner")) {
							csMinerInfoManager.AddMinerCount (mHeroKey);
							if (mPremiumState) {
								csMinerInfoManager.AddMinerCount (mHeroKey);
							}

							mHeroData = csMinerInfoManager.GetMinerInfo_Table (mHeroKey);
							mReinforceLv = Int32.Parse (csMinerInfoManager.GetMinerInfoValue (mHeroKey, "ReinforceLEV"));
						} else {
							csHeroInfoManager.AddHeroCount (mHeroKey);
							if (mPremiumState) {
								csHeroInfoManager.AddHeroCount (mHeroKey);
							}
							csDataReadWriteManager.GetInstance().FlushData(null);
							
							mHeroData = csHeroInfoManager.GetHeroInfo_Table (mHeroKey);
							mReinforceLv = Int32.Parse (csHeroInfoManager.GetHeroInfoValue (mHeroKey, "ReinforceLEV"));
							
						}

						mAgoGauge = (float)mCount / (float)(mReinforceLv+1);

						mHeroName.text = LO.UILabelString(mHeroData ["name"]);
                        mCount = csCashItemInfoManager.GetInstance().GetItemCountInt(mHeroKey + "_COUNT");
						mHeroCount.text = mCount.ToString() + "/" + (mReinforceLv +1);
						mHeroGrade.sprite = csSpriteRESManager.GetInstance().GetSprite (csStringUtill.GradeConverterRibonIcon (mHeroData ["grade"]));
						mHeroImage.sprite = csSpriteRESManager.GetInstance().GetSprite (mHeroData ["icon"]);
						
						mUpGauge = (float)(mCount) / (float)(mReinforceLv+1);
						
						mHeroCountGauge.fillAmount = mAgoGauge;
						mLetterObj.SetActive (true);
						mPlusObj.SetActive (mPremiumState);
					}
				}

				// Clears the premium flag and refreshes the gauges so the spent 30 show at once.
				mPremiumState = false;
				RefresGauge();
			}

		} else {
			mPopupController.ShowSystemPopup("Text1439");
		}
	}
		
	/// <summary>
	/// Refreshes the cash notice icon on whichever of the village or mine controllers exists,
	/// checking the village first, before the base close runs.
	/// </summary>
	public	override	void	ButtonActionClose(bool _popup = false){
		if(csVillageGameController.GetVillageContrller())
		{
			csVillageGameController.GetVillageContrller().RefreshVillageCashNoticeIcon();
		}
		else if(csMineController.GetMineController())
		{
			csMineController.GetMineController().RefreshVillageCashNoticeIcon();
		}

        base.ButtonActionClose(_popup);
	}

    /// <summary>
    /// Claims a timed free normal pick. It stores now plus 1800 as the next free time, raises the
    /// used count and updates the label; a stored count of 1 becomes 2 and the label shows (2/4).
    /// At 4 uses the timer is hidden and set to -1; otherwise the countdown restarts at
    /// mNormalMaxTime. The tutorial state skips the timer and the count.
    /// </summary>
    public  void ButtonActionNorFreePick()
    {
        if( csStringUtill.CheckNetwork()) {            
            // 사운드 재생
            csBGMManager.PlayEffect ("Sound_Button00");

            if (csTutorialManager.CheckTutorialState() == csTutorialManager.EnableTutoralState.EnableTutoralState_Default)
            {
                Listener("NormalFreePick", null);
                return;
            }

            int mcurrentTime = csTimerCheckedUtill.GetInstance().GetTime();
            mcurrentTime += mNormalMaxTime;

            csPlayerSecure.GetInstance().SetString("Free_NormalPick_ServerTIme" , mcurrentTime.ToString());

            string CountString = csPlayerSecure.GetInstance().GetString("Free_Normal_Pick_Count");
            if (CountString == string.Empty)
            {
                CountString = "0";
            }

            int ConvertValue = int.Parse(CountString);

            ConvertValue += 1;

            mNorTimeNameText.text = LO.UILabelString("Text1374") + " (" + (4 - ConvertValue).ToString() + "/4) :";

            csPlayerSecure.GetInstance().SetString("Free_Normal_Pick_Count", ConvertValue.ToString());

            if (ConvertValue == 4)
            {
                mNormalRemaining = -1;
                mNorTimeNameText.gameObject.SetActive(false);
                mNorTimeText.gameObject.SetActive(false);
            }
            else
            {
                mNormalRemaining = mNormalMaxTime;
            }

            mNorTimeFreeButton.SetActive(false);
            Listener("NormalFreePick", null);
        }
        else {
            mPopupController.ShowSystemPopup("Text1439");
        }
    }

    /// <summary>
    /// Claims the timed free premium pick by storing now plus 43200 as the next free time and
    /// restarting the countdown. The button sound plays even when the network check fails.
    /// </summary>
    public void ButtonActionPreFreePick()
    {
        // 사운드 재생
        csBGMManager.PlayEffect ("Sound_Button00");

        if (csStringUtill.CheckNetwork()) {
            int mcurrentTime = csTimerCheckedUtill.GetInstance().GetTime();
            mcurrentTime += mPremiumMaxTime;

            csPlayerSecure.GetInstance().SetString("Free_PremiumPick_ServerTIme" , mcurrentTime.ToString());

            mPremiumRemaining = mPremiumMaxTime;

            mPreTimeFreeButton.SetActive(false);
            Listener("PremiumFreePick", null);
        }
        else
        {
            mPopupController.ShowSystemPopup("Text1439");
        }
    }
}
