/*
 * Drives the map entry popup. ShowMapInfoPopup opens it for one map in normal mode, loads the
 * highest saved stage and the hard-mode unlock stage, then calls RefreshPopup, which redraws
 * everything from the player's saved data and the map, hero and equip tables. The hero, team and
 * mode buttons change shared fields and then call RefreshPopup. The stage arrow buttons only
 * update the stage label and arrows. When the dungeon is entered, the map index, current stage and
 * mode (mMode) are passed to the stage controller. mOnState marks a popup that has been shown and
 * not closed, so enabling the object again redraws it.
 */
using UnityEngine;
using UnityEngine.UI;


using System.Collections.Generic;



public class csPopupMapInfo : MonoBehaviour

{

	public csPopupMapController mController;

	public Animator			mAnim;

	public Text				mMapName;

	public GameObject		mDefaultEff;


	public Image			mMapImage;



	public Image			mMainHeroImage;
	public Image			mMainHeroType;
	public Text				mMainHeroName;
	public Image			mMainHeroExpGauge;
	public Text				mMainHeroExpText;
	public Text				mMainHeroLevel;

	public GameObject		mRightArrowOn;
	public GameObject		mLeftArrowOn;

	public GameObject		mStageRightArrow;
	public GameObject		mStageLeftArrow;



	public List<Image>		mPartyHeroImage = new List<Image>();
	public List<Image>		mPartyHeroExpGauge = new List<Image>();
	public List<Text>		mPartyHeroLevel = new List<Text>();
	public List<Image>		mPartyHeroGrade = new List<Image>();
	public List<GameObject>	mPartyOnObj = new List<GameObject>();



	public Image			mBoxTopImage;
	public Image			mBoxBottomImage;


	public GameObject		mCharObj;
	public Image			mCharImage;
	public List<csPopupMapStageLine>	mLineList = new List<csPopupMapStageLine>();

	/// <summary>
	/// Counts finished legs of the character walk. CharMoveEnd is the only method that increments
	/// it.
	/// </summary>
	int					mCharMoveIndex = 0;
	/// <summary>
	/// Gates ButtonActionEnterDungeon. RefreshPopup sets it true, and so does CharMoveEnd once the
	/// walk is past mSelectStageIndex.
	/// </summary>
	bool				mMoveEffect = false;

	public List<GameObject>mTeamButtonOn = new List<GameObject>();



	public List<Image>		mItemImage = new List<Image>();
	public List<Text>		mItemGrade = new List<Text>();


	public Text				mStartText;
	public Image			mStartButton;

	string			mMapKey = string.Empty;
	/// <summary>
	/// One-based map number. mMapNameList and mLineList are read at this value minus one, so the
	/// name list needs it in 1..6.
	/// </summary>
	int				mSeleMapIndex;

	int				mSelectTeam;

	int				mSelectStageIndex;

	List<string>	mMainHeroKey = new List<string>();
	/// <summary>
	/// Position of the selected main hero in mMainHeroKey. It starts at -1 and RefreshPopup sets it
	/// when the selected key is found in the list.
	/// </summary>
	int				mMainSelectIndex = -1;

	List<string>	mPartyKey = new List<string>();

	/// <summary>
	/// Label keys of the map names, one per map, read with mSeleMapIndex - 1.
	/// </summary>
	List<string>	mMapNameList = new List<string>()
	{
		{"Text323"},
		{"Text324"},
		{"Text325"},
		{"Text326"},
		{"Text327"},
		{"Text328"},
	};

	bool		mOnState = false;
    /// <summary>
    /// mCurrentMaxStage is the highest stage saved for this map, or 1 when nothing is saved.
    /// mCurrentStage is the stage the arrows step through, kept in 1..mCurrentMaxStage.
    /// </summary>
    int mCurrentMaxStage;
    int mCurrentStage;
    // normal, hard
    bool mMode = false;
    public Text mCurrentStageText;
    public Text mModeText;
    /// <summary>
    /// Redraws only while mOnState is set, so the SetActive(true) inside a fresh ShowMapInfoPopup
    /// does not run RefreshPopup before the map index is stored.
    /// </summary>
    void OnEnable()
    {
        if (mOnState)
        {
            RefreshPopup();
        }
    }

    /// <summary>
    /// Last entry of the normal map's enter_stage list, shown in the hard-mode locked message. For
    /// example, "1-5-10" gives "10".
    /// </summary>
    string mHardOpenStage = string.Empty;
    /// <summary>
    /// Always opens in normal mode on the highest saved stage. mOnState is set only after the first
    /// RefreshPopup has run.
    /// </summary>
    public void ShowMapInfoPopup( int _map )
	{
        mAnim.SetTrigger("EasyOn");
        mMode = false;
        gameObject.SetActive(true);
		mSeleMapIndex = _map;

        // Normal-mode key: map 3 gives "map_003_1".
        string _mapKey = "map_" + string.Format("{0:000}", mSeleMapIndex) + "_1";

        string[] _enterList = csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Map, _mapKey, "enter_stage").Split('-');
        mHardOpenStage = _enterList[_enterList.Length - 1];

        // Saved progress is stored as a string. An empty value is treated as stage 1.
        string _str = csPlayerSecure.GetInstance().GetString("MAX_STAGE_LEVEL_" + mSeleMapIndex.ToString());
        if (_str == string.Empty)
        {
            _str = "1";
        }
        mCurrentMaxStage = int.Parse(_str);
        mCurrentStage = mCurrentMaxStage;

        mSelectStageIndex = 0;

        RefreshPopup();

		mOnState = true;

	}

    /// <summary>
    /// Rebuilds all popup content from the current fields and saved data. The mode-specific mMapKey
    /// built here is also used for the item list further down.
    /// </summary>
    void RefreshPopup()
    {
        // The stage arrows hide at the ends of the 1..mCurrentMaxStage range.
        if (mCurrentStage == mCurrentMaxStage)
        {
            mStageRightArrow.SetActive(false);
        }
        else
        {
            mStageRightArrow.SetActive(true);
        }
        if (mCurrentStage == 1)
        {
            mStageLeftArrow.SetActive(false);
        }
        else
        {
            mStageLeftArrow.SetActive(true);
        }
        mCurrentStageText.text = LO.UILabelString("Text1380").Replace("[VALUE]", mCurrentStage.ToString());
        // Normal mode uses a three-digit key and the B box art. Hard mode prefixes "1" and pads to
        // two digits, so map 3 becomes "map_103_1", and it uses the A box art.
        if (mMode == false)
        {
            mMapKey = "map_" + mSeleMapIndex.ToString().PadLeft(3, '0') + "_1";
            mModeText.text = LO.UILabelString("Text736");
            mBoxTopImage.sprite = csSpriteRESManager.GetInstance().GetSprite("box_B_2");
            mBoxBottomImage.sprite = csSpriteRESManager.GetInstance().GetSprite("box_B_1");
        }
        else
        {
            // 101
            mMapKey = "map_1" + mSeleMapIndex.ToString().PadLeft(2, '0') + "_1";
            mModeText.text = LO.UILabelString("Text737");
            mBoxTopImage.sprite = csSpriteRESManager.GetInstance().GetSprite("box_A_2");
            mBoxBottomImage.sprite = csSpriteRESManager.GetInstance().GetSprite("box_A_1");
        }

        // Keys of the heroes that can be main hero. The position of the currently selected key
        // becomes mMainSelectIndex.
        mMainHeroKey = csHeroInfoManager.GetEnableHeroKeyList(true);

		string _heroKey = csHeroInfoManager.GetSelectedMainHeroKey();

		for(int i = 0; i < mMainHeroKey.Count; ++i)
		{
			if(_heroKey == mMainHeroKey[i])
			{
				mMainSelectIndex = i;
			}
		}

        // Each main hero arrow shows only when there is a hero on that side, even though the arrow
        // buttons themselves wrap around.
        if( mMainSelectIndex < mMainHeroKey.Count-1)
		{
			mRightArrowOn.SetActive(true);
		}
        else
        {
            mRightArrowOn.SetActive(false);
        }
        if (0 < mMainSelectIndex)
		{
			mLeftArrowOn.SetActive(true);
		}
        else
        {
            mLeftArrowOn.SetActive(false);
        }
		// Map 1 reads mMapNameList[0] and the sprite "Ui_Map1".
		mMapName.text = LO.UILabelString( mMapNameList[ mSeleMapIndex - 1 ] );
		mMapImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Map" + mSeleMapIndex.ToString() );

        // Makes the enter button usable straight after a redraw.
        mMoveEffect = true;

		Dictionary< string , string >	_dicHero = csHeroInfoManager.GetHeroInfo_Table( _heroKey );
		mMainHeroImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Map_" + _heroKey );
		mMainHeroName.text = LO.UILabelString(_dicHero["name"]);
		mMainHeroType.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Symbol_" + _dicHero["equip_type"]);

		int _level = int.Parse(csHeroInfoManager.GetHeroInfoValue( _heroKey , "LEV" ));

		float _expValue = csHeroInfoManager.CurrentExpValue( _heroKey );

		mMainHeroExpGauge.fillAmount = _expValue;
		// An exp fraction of 0.456 is shown as "46%".
		mMainHeroExpText.text = (_expValue * 100.0f).ToString("N0") + "%";


		// The level cap grows by 5 per reinforce level: max_lv 30 with ReinforceLEV 2 shows "LV.
		// x/40".
		int	_maxLev = int.Parse( csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Hero, _heroKey, "max_lv" ) );
		_maxLev += 5 * (int.Parse(csHeroInfoManager.GetHeroInfoValue(_heroKey, "ReinforceLEV")));

		mMainHeroLevel.text = "LV. " + csHeroInfoManager.GetHeroInfoValue( _heroKey , "LEV" ) + "/" + _maxLev.ToString();

		// Rebuilt on each redraw with one entry per slot, using an empty string for an empty slot.
		// ButtonActionPartyInfo reads it.
		mPartyKey.Clear();

        mSelectTeam = csHeroInfoManager.GetCurrentSelectTeam();
        // One loop handles both the team buttons and the party slots. mTeamButtonOn, mPartyOnObj
        // and the other party lists therefore need at least as many entries as mPartyHeroImage.
        for (int i = 0; i < mPartyHeroImage.Count; ++i)
		{
            if (mSelectTeam == i)
            {
                mTeamButtonOn[i].SetActive(true);
            }
            else
            {
                mTeamButtonOn[i].SetActive(false);
            }
            string _heroKeyTemp = csHeroInfoManager.GetKeyFromPartyHeroSlot(mSelectTeam, i);

			mPartyKey.Add( _heroKeyTemp );

			if(_heroKeyTemp != string.Empty)
			{
                mPartyOnObj[i].SetActive(true);
				_dicHero = csHeroInfoManager.GetHeroInfo_Table( _heroKeyTemp );

                mPartyHeroImage[i].sprite = csSpriteRESManager.GetInstance().GetSprite(_dicHero["icon"]);

				_level = int.Parse(csHeroInfoManager.GetHeroInfoValue( _heroKeyTemp , "LEV" ));

				_expValue = csHeroInfoManager.CurrentExpValue( _heroKeyTemp );

                mPartyHeroExpGauge[i].fillAmount = _expValue;
                mPartyHeroLevel[i].text = "LV." + csHeroInfoManager.GetHeroInfoValue(_heroKeyTemp, "LEV") + " (" + csHeroInfoManager.GetHeroInfoValue(_heroKeyTemp, "ReinforceLEV") +")";

                mPartyHeroGrade[i].sprite = csSpriteRESManager.GetInstance().GetSprite(csStringUtill.GradeConverterIcon(_dicHero["grade"]));
			}
			else
			{
                mPartyOnObj[i].SetActive(false);
			}
		}

        // Re-reads the saved max stage so the stage range follows the player's progress.
        // mCurrentStage is left unchanged here.
        string _maxLvStr = csPlayerSecure.GetInstance().GetString("MAX_STAGE_LEVEL_" + mSeleMapIndex.ToString());
        if (_maxLvStr == string.Empty)
        {
            _maxLvStr = "1";
        }
        mCurrentMaxStage = int.Parse(_maxLvStr);
        string[] _itemKeyList = null;
		// Items come from the mode-specific map key as a dash-separated list. Slots past the list
		// length are hidden: three keys and five slots hide slots 3 and 4.
		_itemKeyList = csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Map, mMapKey, "equip_item_key").Split('-');

		for(int i = 0 ; i < mItemImage.Count ; ++i)
		{
			if(_itemKeyList.Length > i)
			{
				mItemImage[i].gameObject.SetActive(true);
				mItemImage[i].sprite = csSpriteRESManager.GetInstance().GetSprite( csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Equip, "Item_Type_" + _itemKeyList[i], "icon") );
                mItemGrade[i].text = csStringUtill.GradeConverterOne(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Equip, "Item_Type_" + _itemKeyList[i], "grade"));

            }
            else
			{	
				mItemImage[i].gameObject.SetActive(false);
			}
		}


	}

	/// <summary>
	/// A filled slot opens that hero's info. An empty slot opens the hero list with the key stored
	/// for that slot at the last redraw.
	/// </summary>
	public void ButtonActionPartyInfo(int _index)
	{
        csBGMManager.PlayEffect("Sound_Button00");

        if (mPartyOnObj[_index].activeSelf == true)
		{
			mController.mPopupController.ShowHeroInfoPopup( csHeroInfoManager.GetKeyFromPartyHeroSlot( mSelectTeam , _index), false);
		}
		else
		{
			mController.mPopupController.ShowHeroListPopup(false, mPartyKey[_index]);
		}
	}

	public void ButtonActionMainInfo()
	{
        csBGMManager.PlayEffect("Sound_Button00");

        mController.mPopupController.ShowHeroInfoPopup( csHeroInfoManager.GetSelectedMainHeroKey() , true);
	}

	/// <summary>
	/// Stores the team both here and in the hero manager, where RefreshPopup reads it back.
	/// </summary>
	public void ButtonActionTeamButton(int _index)
	{
        csBGMManager.PlayEffect("Sound_Button00");

        mSelectTeam = _index;
        csHeroInfoManager.SetCurrentSeletTeam(_index.ToString());

        RefreshPopup();

    }

	/// <summary>
	/// Steps to the previous eligible hero and wraps from the first to the last: index 0 of 3
	/// becomes 2. The choice is saved as main hero by slot index, and the redraw then derives
	/// mMainSelectIndex again from the saved selection.
	/// </summary>
	public void ButtonActionLeftMainHero()
	{

        csBGMManager.PlayEffect("Sound_Button00");


        if (mMainSelectIndex == 0)
		{
			mMainSelectIndex = mMainHeroKey.Count - 1;
		}
		else
		{
			--mMainSelectIndex;
		}

        int _index = csHeroInfoManager.GetHeroSlotIndex( mMainHeroKey[ mMainSelectIndex ] );

        csHeroInfoManager.SetSelectMainHeroSlot( _index );


        RefreshPopup();
	}

	/// <summary>
	/// Mirror of the left button; it wraps from the last hero back to index 0.
	/// </summary>
	public void ButtonActionRightMainHero()
	{
        csBGMManager.PlayEffect("Sound_Button00");

        if (mMainHeroKey.Count - 1 > mMainSelectIndex )
		{
			++mMainSelectIndex;
		}
		else
		{
			mMainSelectIndex = 0;
		}

        int _index = csHeroInfoManager.GetHeroSlotIndex(mMainHeroKey[mMainSelectIndex]);

        csHeroInfoManager.SetSelectMainHeroSlot(_index);

        RefreshPopup();
	}

	/// <summary>
	/// Does nothing until mMoveEffect is true. It then passes the map number, the chosen stage and
	/// "NORMAL" or "HARD" to the stage controller and loads the game scene.
	/// </summary>
	public void ButtonActionEnterDungeon()
	{
		if(mMoveEffect == true)
		{

            csBGMManager.PlayEffect("Sound_Button00");

            string _mode = "NORMAL";
            if (mMode == false)
            {
                _mode = "NORMAL";
            }
            else
            {
                _mode = "HARD";
            }

            csStageController.SetSelectMap(mSeleMapIndex.ToString(), mCurrentStage.ToString(), _mode);

            csVillageGameController.GetVillageContrller().MoveScene("ScenePlayGame");
		}
	}

    /// <summary>
    /// Updates only the stage label and arrows, without calling RefreshPopup. The stage never goes
    /// above mCurrentMaxStage.
    /// </summary>
    public void ButtonActionNextStage()
    {
        if( mCurrentStage < mCurrentMaxStage )
        {
            mCurrentStage++;
        }
        if( mCurrentStage == mCurrentMaxStage)
        {
            mStageRightArrow.SetActive(false);
        }
        mStageLeftArrow.SetActive(true);
        mCurrentStageText.text = LO.UILabelString("Text1380").Replace("[VALUE]", mCurrentStage.ToString());
    }

    /// <summary>
    /// Same as ButtonActionNextStage in the other direction, stopping at stage 1.
    /// </summary>
    public void ButtonActionPrevStage()
    {
        if (1 < mCurrentStage)
        {
            mCurrentStage--;
        }
        if (mCurrentStage == 1)
        {
            mStageLeftArrow.SetActive(false);
        }
        mStageRightArrow.SetActive(true);
        mCurrentStageText.text = LO.UILabelString("Text1380").Replace("[VALUE]", mCurrentStage.ToString());
    }

    /// <summary>
    /// Clearing mOnState first stops OnEnable from redrawing the next time the object is enabled.
    /// The world map is refreshed afterwards.
    /// </summary>
    public void ButtonActionClose()
	{
		mOnState = false;
		gameObject.SetActive(false);

        csBGMManager.PlayEffect("Sound_Button00");

        mController.RefreshWorldMap();
	}

    /// <summary>
    /// Toggles between normal and hard mode. Switching to hard needs MAX_MAP_LEVEL above 1 and the
    /// next map's open-effect flag saved as "Y". Otherwise a message naming this map and
    /// mHardOpenStage is shown and the method returns while still in normal mode. Switching back to
    /// normal is always allowed.
    /// </summary>
    public void ButtonActionStageMode()
    {
        csBGMManager.PlayEffect("Sound_Button00");
        if (mMode == false)
        {
            string _str = csPlayerSecure.GetInstance().GetString("MAX_MAP_LEVEL");
            if (_str == string.Empty)
            {
                _str = "1";
            }
            int maxMapLevel = int.Parse(_str);
            if(1 < maxMapLevel)
            {
                // Reads the flag of map mSeleMapIndex + 1: map 2 reads "MapOpenEffectState_3".
                string mapEventState = csPlayerSecure.GetInstance().GetString("MapOpenEffectState_" + (mSeleMapIndex + 1).ToString());
                if(mapEventState == "Y")
                {
                    mAnim.SetTrigger("HardOn");
                }
                else
                {
                    string _openMaxMapDescription = LO.UILabelString("Text959");
                    _openMaxMapDescription = _openMaxMapDescription.Replace("[VALUE1]", LO.UILabelString(mMapNameList[mSeleMapIndex - 1]));
                    _openMaxMapDescription = _openMaxMapDescription.Replace("[VALUE2]", mHardOpenStage);
                    mController.mPopupController.ShowSystemPopup(_openMaxMapDescription);
                    return;
                }
            }
            else
            {
                string _openMaxMapDescription = LO.UILabelString("Text959");
                _openMaxMapDescription = _openMaxMapDescription.Replace("[VALUE1]", LO.UILabelString(mMapNameList[mSeleMapIndex - 1]));
                _openMaxMapDescription = _openMaxMapDescription.Replace("[VALUE2]", mHardOpenStage);
                mController.mPopupController.ShowSystemPopup(_openMaxMapDescription);
                return;
            }
        }else
        {
            mAnim.SetTrigger("EasyOn");
        }

        // Only a successful switch reaches this line. The redraw loads the key, labels and box art
        // for the new mode.
        mMode = !mMode;
        RefreshPopup();
    }

    public void ButtonActionStageLevel(int _index)
	{
		
	}

	/// <summary>
	/// Each call counts one finished leg of the walk. While the count is at most mSelectStageIndex,
	/// the count is saved under the map number, plus 100 in hard mode (map 3 in hard mode saves
	/// "Stage_Pos_Index_103"). The character is then sent to that stage point on this map's line.
	/// Once the count is past mSelectStageIndex, mMoveEffect is set so the dungeon can be entered.
	/// </summary>
	public void CharMoveEnd()
	{
		++mCharMoveIndex;

		if(mSelectStageIndex >= mCharMoveIndex)
		{			
			int _key = mSeleMapIndex;

			if(mMode == true)
			{
                _key = _key + 100;
            }
            csPlayerSecure.GetInstance().SetString("Stage_Pos_Index_" + _key.ToString(), mCharMoveIndex.ToString());

			mCharObj.GetComponent< csPopupMapCharMove >().MoveSetting( mLineList[ mSeleMapIndex - 1].mStagePos[ mCharMoveIndex ].GetComponent<RectTransform>().anchoredPosition );
		}
		else
		{
			mMoveEffect = true;
		}
	}

	/// <summary>
	/// Hides the default effect and opens the box info for this map and the current stage.
	/// </summary>
	public void ButtonActionBoxInfo()
	{
		mDefaultEff.SetActive(false);
        mController.mMapInfoObj.ShowBoxInfo(mSeleMapIndex.ToString(), mCurrentStage.ToString());
    }
}
