/*
 * Shows a hero's skill tab. It gathers the hero's skill keys from the hero table, picks a slot
 * layout by skill count, and fills icons, levels, upgrade costs, lock covers and plus markers.
 * RefreshSkillInfo builds mSkillKey, then invokes the matching RefreshN method by name, which
 * fills mCoverState and mSelectUpState slot by slot; the button handlers index all three lists by
 * the same slot number. Upgrades and resets go through confirmation popups whose tags come back to
 * Listener, which writes the change through csHeroInfoManager and refreshes the tab. A skill's
 * cost at level L is pnt_value + L * pnt_inc_value, and levels stop at 10.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class csPopupHeroInfoSkill : csEventListener {

	public csPopupHeroInfoController	mHeroInfoController;
	
	public GameObject					mSkillInfoObj;
	public GameObject					mSkillInfoCover;
	public Text							mSkillName;
	public Image						mSkillImage;
	public Text							mSkillLevel;
	public Text							mSkillType;
	public Text							mSkillUseMana;
	public Text							mSkillInfoText;

	public GameObject					mSkillEmptyText;
	public Text							mSkillPointText;

	public Image						mSkill_1_Image;
	public GameObject					mSkill_1_PlusOn;
	public Text							mSkill_1_NeedPoint;
	public Text							mSkill_1_Lev;

	/// <summary>
	/// Layout roots. RefreshSkillInfo shows only the entry whose index equals the passive-skill
	/// count, and entry 0 for the main hero's 8-slot layout.
	/// </summary>
	public List<GameObject>				mSkillTypeList	= new List<GameObject>();

	//8개
	public List<Image>					mAllSkillImage  		= new List<Image>();
	public List<GameObject>				mAllSkillCover			= new List<GameObject>();
	public List<GameObject>				mAllPlusOn				= new List<GameObject>();
	public List<Text>					mAllSkillNeedPoint		= new List<Text>();
	public List<Text>					mAllSkillLev			= new List<Text>();

	//5개
	public List<Image>					mSkill_5_Image  		= new List<Image>();
	public List<GameObject>				mSkill_5_Cover			= new List<GameObject>();
	public List<GameObject>				mSkill_5_PlusOn			= new List<GameObject>();
	public List<Text>					mSkill_5_NeedPoint		= new List<Text>();
	public List<Text>					mSkill_5_Lev			= new List<Text>();

	//4개
	public List<Image>					mSkill_4_Image  		= new List<Image>();
	public List<GameObject>				mSkill_4_Cover			= new List<GameObject>();
	public List<GameObject>				mSkill_4_PlusOn			= new List<GameObject>();
	public List<Text>					mSkill_4_NeedPoint		= new List<Text>();
	public List<Text>					mSkill_4_Lev			= new List<Text>();


	//3개
	public List<Image>					mSkill_3_Image  		= new List<Image>();
	public List<GameObject>				mSkill_3_Cover			= new List<GameObject>();
	public List<GameObject>				mSkill_3_PlusOn			= new List<GameObject>();
	public List<Text>					mSkill_3_NeedPoint		= new List<Text>();
	public List<Text>					mSkill_3_Lev			= new List<Text>();

	//2개
	public List<Image>					mSkill_2_Image  		= new List<Image>();
	public List<GameObject>				mSkill_2_Cover			= new List<GameObject>();
	public List<GameObject>				mSkill_2_PlusOn			= new List<GameObject>();
	public List<Text>					mSkill_2_NeedPoint		= new List<Text>();
	public List<Text>					mSkill_2_Lev			= new List<Text>();

	/// <summary>
	/// Per-slot lock flags in mSkillKey order, rebuilt by each RefreshN. ButtonActionSkillUp
	/// refuses locked slots, and ButtonActionSKillInfo shows the cover for them.
	/// </summary>
	List<bool>							mCoverState				= new List<bool>();

	/// <summary>
	/// Per-slot flag of whether the plus marker ended up on, added in the same order as
	/// mCoverState.
	/// </summary>
	List<bool>							mSelectUpState			= new List<bool>();


	/// <summary>
	/// Hero table row for mHeroKey. Columns such as "pskill1" hold a skill ID, or "NULL" when the
	/// hero has no skill there.
	/// </summary>
	Dictionary<string,string>			mXmlInfo				= new Dictionary<string, string>();

	/// <summary>
	/// Saved hero values: "SkillPoint" plus a level per skill under keys ending in "_Info". A
	/// missing level key is read as level 0 everywhere in this class.
	/// </summary>
	Dictionary<string,string>			mHeroInfo				= new Dictionary<string, string>();

	/// <summary>
	/// Level keys in display order, active skills first (main hero only) and then passives. The
	/// slot index used by every method is an index into this list.
	/// </summary>
	List<string>						mSkillKey				= new List<string>();

	string								mHeroKey				= string.Empty;

	/// <summary>
	/// Number of slots to fill: 8 for the main hero, otherwise the passive count. It also names the
	/// RefreshN method to invoke.
	/// </summary>
	int									mSkillCount				= 8;
	int									mSkillPoint				= 0;
	bool								mIsMain					= false;

	/// <summary>
	/// Slot chosen in ButtonActionSkillUp, read back when the "SkillUp" confirmation reaches
	/// Listener.
	/// </summary>
	int									mSelectIndex			= 0;

	public void RefreshSkillInfo()
	{
		// Both state lists are refilled only when the invoked RefreshN runs, so they stay empty
		// between this call and that one.
		mSelectUpState.Clear();
		mCoverState.Clear();

		mHeroKey				= mHeroInfoController.mHeroKey;
		mXmlInfo				= csHeroInfoManager.GetHeroInfo_Table(mHeroKey);
		mHeroInfo				= csHeroInfoManager.GetHeroInfo(mHeroKey);
		// Cached so the RefreshN methods and Listener compare costs against the same value that is
		// shown.
		mSkillPoint				= int.Parse(mHeroInfo["SkillPoint"]);
		mSkillPointText.text	= mSkillPoint.ToString();

		int _pskillCount		= 0;

		mSkillKey.Clear();

		// Active skills are listed only for the main hero, and a "NULL" column means that skill is
		// absent.
		if(mHeroInfoController.mIsMain && mXmlInfo["askill1"] != "NULL")
		{
			mSkillKey.Add("askill1_Info");
		}
		if(mHeroInfoController.mIsMain && mXmlInfo["askill2"] != "NULL")
		{
			mSkillKey.Add("askill2_Info");
		}
		if(mHeroInfoController.mIsMain && mXmlInfo["askill3"] != "NULL")
		{
			mSkillKey.Add("askill3_Info");
		}

		if(mXmlInfo["pskill1"] != "NULL")
		{
			_pskillCount++;
			mSkillKey.Add("pskill1_Info");
		}
		if(mXmlInfo["pskill2"] != "NULL")
		{
			_pskillCount++;
			mSkillKey.Add("pskill2_Info");
		}
		if(mXmlInfo["pskill3"] != "NULL")
		{
			_pskillCount++;
			mSkillKey.Add("pskill3_Info");
		}
		if(mXmlInfo["pskill4"] != "NULL")
		{
			_pskillCount++;
			mSkillKey.Add("pskill4_Info");
		}
		if(mXmlInfo["pskill5"] != "NULL")
		{
			_pskillCount++;
			mSkillKey.Add("pskill5_Info");
		}

		// Only passive skills are counted here: the layouts below the main hero's hold passive
		// skills alone, so a non-main hero's active skills are not added above.
		mSkillCount				= _pskillCount;

		if(mHeroInfoController.mIsMain)
		{
			// The main hero always gets the 8-slot layout, entry 0 of mSkillTypeList, whatever its
			// passive count.
			_pskillCount = 0;
			mSkillCount	= 8;
		}

		if(mSkillCount > 0 )
		{
			mSkillEmptyText.SetActive(false);
			for(int i=0; i<mSkillTypeList.Count; i++)
			{
				if(_pskillCount == i){
					mSkillTypeList[i].SetActive(true);
				}else{
					mSkillTypeList[i].SetActive(false);
				}
			}
			// Invoke finds the method by name, so the count must be 1 to 5 or 8 to reach Refresh1
			// to Refresh5 or Refresh8. With a 0 delay, Unity runs it on a later frame rather than
			// inside this call.
			Invoke("Refresh"+mSkillCount.ToString(),0.0f);
		}
		else
		{
			// A non-main hero with no passive skills gets the empty message and no layout.
			mSkillEmptyText.SetActive(true);
			for(int i=0; i<mSkillTypeList.Count; i++)
			{
				mSkillTypeList[i].SetActive(false);
			}
		}
	}

	/// <summary>
	/// Fills the 8-slot layout. Slots 0, 3 and 5 start chains (0-2, 3-4, 5-7) and are never locked;
	/// every other slot unlocks once the slot before it reaches level 1.
	/// </summary>
	void Refresh8()
	{
		bool _new			= false;

		for(int i=0; i< mSkillCount; i++)
		{
			// Dropping "_Info" turns the level key back into the table column, e.g. "pskill2_Info"
			// reads mXmlInfo["pskill2"] for the skill ID.
			string _skillID				= mXmlInfo[mSkillKey[i].Replace("_Info",string.Empty)];
			
			mAllSkillImage[i].sprite	= csSpriteRESManager.GetInstance().GetSprite(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Skill,_skillID,"icon"));
			
			int _poit				= 0;
			if(mHeroInfo.ContainsKey(mSkillKey[i]))
			{
				_poit				= int.Parse(mHeroInfo[mSkillKey[i]]);
			}

			if(i == 0 || i == 3 || i == 5){
				mAllSkillCover[i].SetActive(false);
			}else{
				int _temPoint	= 0;
				if(mHeroInfo.ContainsKey(mSkillKey[i-1])){
					_temPoint		= int.Parse(mHeroInfo[mSkillKey[i-1]]);
				}
				if(_temPoint >= 1){
					mAllSkillCover[i].SetActive(false);
				}else{
					mAllSkillCover[i].SetActive(true);
					// A locked slot has its marker forced off here, because the affordability
					// check below skips covered slots.
					mAllPlusOn[i].SetActive(false);
				}
			}
			
			int _startPoint			= int.Parse(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Skill,_skillID,"pnt_value"));
			int _incPoint			= int.Parse(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Skill,_skillID,"pnt_inc_value"));
			
			// This gives the cost of the next level: with pnt_value 2, pnt_inc_value 1 and level
			// 3, the slot shows SP 5.
			_startPoint				= _startPoint + (_poit * _incPoint);
			
			mAllSkillNeedPoint[i].text	= "SP <color=#FFAF06FF>" +_startPoint.ToString() + "</color>";
			mAllSkillLev[i].text		= "<size=18>LV</size>." + _poit.ToString();

			// Only unlocked slots can show the plus marker, and only when the cost fits the
			// current skill points. _new records whether any slot did.
			if(mAllSkillCover[i].activeSelf == false)
			{
				if(_startPoint <= mSkillPoint)
				{
					mAllPlusOn[i].SetActive(true);
					_new		= true;
				}
				else
				{
					mAllPlusOn[i].SetActive(false);
				}
			}
			
			mSelectUpState.Add(mAllPlusOn[i].activeSelf);
			mCoverState.Add(mAllSkillCover[i].activeSelf);
		}
		// Tab badge 2 on the controller lights when at least one slot can be upgraded now.
		mHeroInfoController.mTapNewIcon[2].SetActive(_new);
	}

	/// <summary>
	/// Same steps as Refresh8 for five slots, with chains 0-2 and 3-4.
	/// </summary>
	void Refresh5()
	{
		bool _new			= false;

		for(int i=0; i< mSkillCount; i++)
		{
			string _skillID				= mXmlInfo[mSkillKey[i].Replace("_Info",string.Empty)];
			
			mSkill_5_Image[i].sprite	= csSpriteRESManager.GetInstance().GetSprite(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Skill,_skillID,"icon"));
			
			int _poit				= 0;
			if(mHeroInfo.ContainsKey(mSkillKey[i]))
			{
				_poit				= int.Parse(mHeroInfo[mSkillKey[i]]);
			}

			if(i == 0 || i == 3){
				mSkill_5_Cover[i].SetActive(false);
			}else{
				int _temPoint	= 0;
				if(mHeroInfo.ContainsKey(mSkillKey[i-1])){
					_temPoint		= int.Parse(mHeroInfo[mSkillKey[i-1]]);
				}
				if(_temPoint >= 1){
					mSkill_5_Cover[i].SetActive(false);
				}else{
					mSkill_5_Cover[i].SetActive(true);
					mSkill_5_PlusOn[i].SetActive(false);
				}
			}
			
			int _startPoint			= int.Parse(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Skill,_skillID,"pnt_value"));
			int _incPoint			= int.Parse(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Skill,_skillID,"pnt_inc_value"));
			
			_startPoint				= _startPoint + (_poit * _incPoint);
			
			mSkill_5_NeedPoint[i].text	= "SP <color=#FFAF06FF>" +_startPoint.ToString() + "</color>";
			mSkill_5_Lev[i].text		= "<size=18>LV</size>." + _poit.ToString();

			if(mSkill_5_Cover[i].activeSelf == false)
			{
				if(_startPoint <= mSkillPoint)
				{
					_new		= true;
					mSkill_5_PlusOn[i].SetActive(true);
				}
				else
				{
					mSkill_5_PlusOn[i].SetActive(false);
				}
			}
			
			mSelectUpState.Add(mSkill_5_PlusOn[i].activeSelf);
			mCoverState.Add(mSkill_5_Cover[i].activeSelf);
		}
		mHeroInfoController.mTapNewIcon[2].SetActive(_new);
	}


	/// <summary>
	/// Same steps as Refresh8 for four slots, with chains 0-1 and 2-3.
	/// </summary>
	void Refresh4()
	{
		bool _new			= false;

		for(int i=0; i< mSkillCount; i++)
		{
			string _skillID				= mXmlInfo[mSkillKey[i].Replace("_Info",string.Empty)];
			
			mSkill_4_Image[i].sprite	= csSpriteRESManager.GetInstance().GetSprite(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Skill,_skillID,"icon"));
			
			int _poit				= 0;
			if(mHeroInfo.ContainsKey(mSkillKey[i]))
			{
				_poit				= int.Parse(mHeroInfo[mSkillKey[i]]);
			}

			if(i == 0 || i == 2){
				mSkill_4_Cover[i].SetActive(false);
			}else{
				int _temPoint	= 0;
				if(mHeroInfo.ContainsKey(mSkillKey[i-1])){
					_temPoint		= int.Parse(mHeroInfo[mSkillKey[i-1]]);
				}
				if(_temPoint >= 1){
					mSkill_4_Cover[i].SetActive(false);
				}else{
					mSkill_4_Cover[i].SetActive(true);
					mSkill_4_PlusOn[i].SetActive(false);
				}
			}
			
			int _startPoint			= int.Parse(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Skill,_skillID,"pnt_value"));
			int _incPoint			= int.Parse(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Skill,_skillID,"pnt_inc_value"));
			
			_startPoint				= _startPoint + (_poit * _incPoint);
			
			mSkill_4_NeedPoint[i].text	= "SP <color=#FFAF06FF>" +_startPoint.ToString() + "</color>";
			mSkill_4_Lev[i].text		= "<size=18>LV</size>." + _poit.ToString();

			if(mSkill_4_Cover[i].activeSelf == false)
			{
				if(_startPoint <= mSkillPoint)
				{
					mSkill_4_PlusOn[i].SetActive(true);
					_new		= true;
				}
				else
				{
					mSkill_4_PlusOn[i].SetActive(false);
				}
			}
			
			mSelectUpState.Add(mSkill_4_PlusOn[i].activeSelf);
			mCoverState.Add(mSkill_4_Cover[i].activeSelf);
		}
		mHeroInfoController.mTapNewIcon[2].SetActive(_new);
	}

	/// <summary>
	/// Same steps as Refresh8 for three slots: slot 1 unlocks after slot 0, and slot 2 is never
	/// locked.
	/// </summary>
	void Refresh3()
	{
		bool _new			= false;

		for(int i=0; i< mSkillCount; i++)
		{
			string _skillID				= mXmlInfo[mSkillKey[i].Replace("_Info",string.Empty)];
			
			mSkill_3_Image[i].sprite	= csSpriteRESManager.GetInstance().GetSprite(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Skill,_skillID,"icon"));
			
			int _poit				= 0;
			if(mHeroInfo.ContainsKey(mSkillKey[i]))
			{
				_poit				= int.Parse(mHeroInfo[mSkillKey[i]]);
			}

			if(i == 0 || i == 2){
				mSkill_3_Cover[i].SetActive(false);
			}else{
				int _temPoint	= 0;
				if(mHeroInfo.ContainsKey(mSkillKey[i-1])){
					_temPoint		= int.Parse(mHeroInfo[mSkillKey[i-1]]);
				}
				if(_temPoint >= 1){
					mSkill_3_Cover[i].SetActive(false);
				}else{
					mSkill_3_Cover[i].SetActive(true);
					mSkill_3_PlusOn[i].SetActive(false);
				}
			}
			
			int _startPoint			= int.Parse(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Skill,_skillID,"pnt_value"));
			int _incPoint			= int.Parse(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Skill,_skillID,"pnt_inc_value"));
			
			_startPoint				= _startPoint + (_poit * _incPoint);
			
			mSkill_3_NeedPoint[i].text	= "SP <color=#FFAF06FF>" +_startPoint.ToString() + "</color>";
			mSkill_3_Lev[i].text		= "<size=18>LV</size>." + _poit.ToString();

			if(mSkill_3_Cover[i].activeSelf == false)
			{
				if(_startPoint <= mSkillPoint)
				{
					mSkill_3_PlusOn[i].SetActive(true);
					_new		= true;
				}
				else
				{
					mSkill_3_PlusOn[i].SetActive(false);
				}
			}
			
			mSelectUpState.Add(mSkill_3_PlusOn[i].activeSelf);
			mCoverState.Add(mSkill_3_Cover[i].activeSelf);
		}
		mHeroInfoController.mTapNewIcon[2].SetActive(_new);
	}

	/// <summary>
	/// Same steps as Refresh8 for two slots: slot 1 unlocks once slot 0 reaches level 1.
	/// </summary>
	void Refresh2()
	{
		bool _new			= false;

		for(int i=0; i< mSkillCount; i++)
		{
			string _skillID				= mXmlInfo[mSkillKey[i].Replace("_Info",string.Empty)];
			
			mSkill_2_Image[i].sprite	= csSpriteRESManager.GetInstance().GetSprite(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Skill,_skillID,"icon"));
			
			int _poit				= 0;
			if(mHeroInfo.ContainsKey(mSkillKey[i]))
			{
				_poit				= int.Parse(mHeroInfo[mSkillKey[i]]);
			}

			if(i == 0){
				mSkill_2_Cover[i].SetActive(false);
			}else{
				int _temPoint	= 0;
				if(mHeroInfo.ContainsKey(mSkillKey[i-1])){
					_temPoint		= int.Parse(mHeroInfo[mSkillKey[i-1]]);
				}
				if(_temPoint >= 1){
					mSkill_2_Cover[i].SetActive(false);
				}else{
					mSkill_2_Cover[i].SetActive(true);
					mSkill_2_PlusOn[i].SetActive(false);
				}
			}
			
			int _startPoint			= int.Parse(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Skill,_skillID,"pnt_value"));
			int _incPoint			= int.Parse(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Skill,_skillID,"pnt_inc_value"));
			
			_startPoint				= _startPoint + (_poit * _incPoint);
			
			mSkill_2_NeedPoint[i].text	= "SP <color=#FFAF06FF>" +_startPoint.ToString() + "</color>";
			mSkill_2_Lev[i].text		= "<size=18>LV</size>." + _poit.ToString();

			if(mSkill_2_Cover[i].activeSelf == false)
			{
				if(_startPoint <= mSkillPoint)
				{
					mSkill_2_PlusOn[i].SetActive(true);
					_new		= true;
				}
				else
				{
					mSkill_2_PlusOn[i].SetActive(false);
				}
			}
			
			mSelectUpState.Add(mSkill_2_PlusOn[i].activeSelf);
			mCoverState.Add(mSkill_2_Cover[i].activeSelf);
		}
		mHeroInfoController.mTapNewIcon[2].SetActive(_new);
	}

	/// <summary>
	/// Fills the single-slot layout. Its slot is never locked, so its cover flag is false and only
	/// affordability decides the marker.
	/// </summary>
	void Refresh1()
	{
		bool _new			= false;

		string _skillID				= mXmlInfo[mSkillKey[0].Replace("_Info",string.Empty)];
		
		mSkill_1_Image.sprite		= csSpriteRESManager.GetInstance().GetSprite(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Skill,_skillID,"icon"));

		int _poit					= 0;
		if(mHeroInfo.ContainsKey(mSkillKey[0]))
		{
			_poit					= int.Parse(mHeroInfo[mSkillKey[0]]);
		}

		int _startPoint				= int.Parse(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Skill,_skillID,"pnt_value"));
		int _incPoint				= int.Parse(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Skill,_skillID,"pnt_inc_value"));
		
		_startPoint					= _startPoint + (_poit * _incPoint);
		
		mSkill_1_NeedPoint.text		= "SP <color=#FFAF06FF>" +_startPoint.ToString() + "</color>";
		mSkill_1_Lev.text			= "<size=18>LV</size>." + _poit.ToString();

		if(_startPoint <= mSkillPoint)
		{
			mSkill_1_PlusOn.SetActive(true);
			_new		= true;
		}
		else
		{
			mSkill_1_PlusOn.SetActive(false);
		}
		
		mSelectUpState.Add(mSkill_1_PlusOn.activeSelf);
		mCoverState.Add(false);

		mHeroInfoController.mTapNewIcon[2].SetActive(_new);
	}

	/// <summary>
	/// Asks to confirm an upgrade of slot _index. Level 10 is the cap (Text733), a locked slot is
	/// refused (Text732), and otherwise the cost replaces "[VALUE]" in Text944. Skill points are
	/// checked only after confirmation.
	/// </summary>
	public void ButtonActionSkillUp(int _index)
	{
		csBGMManager.PlayEffect("Sound_Button00");

		int _poit					= 0;
		if(mHeroInfo.ContainsKey(mSkillKey[_index]))
		{
			_poit					= int.Parse(mHeroInfo[mSkillKey[_index]]);
		}

		if(_poit < 10)
		{
			if(mCoverState[_index] == false)
			{
				// Saved because the confirmation comes back through Listener without the slot
				// index.
				mSelectIndex	= _index;

				string _skillID				= mXmlInfo[mSkillKey[_index].Replace("_Info",string.Empty)];

				int _startPoint				= int.Parse(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Skill,_skillID,"pnt_value"));
				int _incPoint				= int.Parse(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Skill,_skillID,"pnt_inc_value"));
				
				_startPoint					= _startPoint + (_poit * _incPoint);

				mHeroInfoController.mPopupController.ShowNoticePopup("Text945",LO.UILabelString("Text944").Replace("[VALUE]",_startPoint.ToString()),this,"SkillUp",string.Empty,false);
			}else
			{
				mHeroInfoController.mPopupController.ShowSystemPopup(LO.UILabelString("Text732"));
			}
		}
		else
		{
			mHeroInfoController.mPopupController.ShowSystemPopup(LO.UILabelString("Text733"));
		}
	}

	/// <summary>
	/// Handles confirmed popups by tag: "SkillUp" buys one level for mSelectIndex, and "SkillReset"
	/// refunds every level for gems.
	/// </summary>
	public override void Listener (string _tag, Dictionary<string, string> _info = null)
	{
		if(_tag == "SkillUp")
		{
			csBGMManager.PlayEffect("Sound_Lvup00");

			int _poit					= 0;
			if(mHeroInfo.ContainsKey(mSkillKey[mSelectIndex]))
			{
				_poit					= int.Parse(mHeroInfo[mSkillKey[mSelectIndex]]);
			}
			string _skillID				= mXmlInfo[mSkillKey[mSelectIndex].Replace("_Info",string.Empty)];
			
			int _startPoint				= int.Parse(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Skill,_skillID,"pnt_value"));
			int _incPoint				= int.Parse(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Skill,_skillID,"pnt_inc_value"));
			
			_startPoint					= _startPoint + (_poit * _incPoint);

			// The cost is recomputed from the current level and compared with mSkillPoint from the
			// last refresh. A shortfall shows Text1391 and changes nothing.
			if(mSkillPoint >= _startPoint)
			{
				// Points are spent and the level raised before both views refresh, so the new
				// cost, markers and badge reflect the saved values.
				csHeroInfoManager.SubValueHeroInfo(mHeroKey,"SkillPoint",_startPoint);
				csHeroInfoManager.AddValueHeroInfo(mHeroKey,mSkillKey[mSelectIndex],1);

				RefreshSkillInfo();
				mHeroInfoController.RefreshInfo();
			}else
			{
				mHeroInfoController.mPopupController.ShowSystemPopup("Text1391");
			}
		}
		else if(_tag == "SkillReset")
		{
			// This 60-gem charge must match the amount checked and shown in
			// ButtonActionSkillReset.
			csCashItemInfoManager.GetInstance().SubItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM,(BigInteger)60,true);

			int _skillPoint				= int.Parse(mHeroInfo["SkillPoint"]);

			for(int i=0; i<mSkillKey.Count; i++)
			{
				string _skillID				= mXmlInfo[mSkillKey[i].Replace("_Info",string.Empty)];
				
				int _useSkillPoint				= 0;
				int _startPoint				= int.Parse(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Skill,_skillID,"pnt_value"));
				int _incPoint				= int.Parse(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Skill,_skillID,"pnt_inc_value"));
				int _poit					= 0;
				if(mHeroInfo.ContainsKey(mSkillKey[i]))
				{
					_poit					= int.Parse(mHeroInfo[mSkillKey[i]]);
				}

				// The refund is the sum of every level paid so far: level L returns pnt_value + j
				// * pnt_inc_value for each j from 0 to L-1. For example, pnt_value 2, increment 1
				// and level 3 give 2 + 3 + 4 = 9.
				for(int j=0; j<_poit; j++)
				{
					_useSkillPoint			+= (_startPoint + (j * _incPoint));
				}

				_skillPoint				+= _useSkillPoint;

				// Levels and the running total are written into mHeroInfo, which is saved once
				// through SetHeroInfo after the loop.
				mHeroInfo[mSkillKey[i]]			= "0";
				mHeroInfo["SkillPoint"]			= _skillPoint.ToString();
			}
			csHeroInfoManager.SetHeroInfo(mHeroKey,mHeroInfo);
			RefreshSkillInfo();
		}
	}

	/// <summary>
	/// Opens the detail panel for slot _index and turns off the controller's info effect until
	/// ButtonActionSkillInfoClose turns it back on.
	/// </summary>
	public void ButtonActionSKillInfo(int _index)
	{
		csBGMManager.PlayEffect("Sound_Button00");

		mHeroInfoController.InfoEffState(false);
		mSkillInfoObj.SetActive(true);

		string _skillID				= mXmlInfo[mSkillKey[_index].Replace("_Info",string.Empty)];
		Dictionary<string,string>	kTable	= csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Skill,_skillID);

		mSkillName.text				= LO.UILabelString(kTable["name"]);
		mSkillImage.sprite			= csSpriteRESManager.GetInstance().GetSprite(kTable["icon"]);

		if(kTable["type"] == "Active")
		{
			mSkillType.text				= LO.UILabelString("Text800");
		}
		else
		{
			mSkillType.text				= LO.UILabelString("Text799");
		}
		mSkillUseMana.gameObject.SetActive(true);
		// A "NULL" cool_time hides this line; otherwise its value replaces "[VALUE]" in Text801.
		if(kTable["cool_time"] != "NULL")
		{
			mSkillUseMana.text			= LO.UILabelString("Text801").Replace("[VALUE]",kTable["cool_time"]);
		}
		else
		{
			mSkillUseMana.gameObject.SetActive(false);
		}

		string _mili				= LO.UILabelString(kTable["dec"]);
		int	_poit					= 0;
		if(mHeroInfo.ContainsKey(mSkillKey[_index]))
		{
			_poit					= int.Parse(mHeroInfo[mSkillKey[_index]]);
		}
		// Description values scale with level: value1 10 with value1_inc 2 at level 3 shows 16 for
		// "[VALUE1]". "[VALUE2]" is worked out the same way.
		float _std1					= float.Parse(kTable["value1"]);
		float _inc1					= float.Parse(kTable["value1_inc"]);

		_std1						+= (_inc1 * _poit);

		_mili						= _mili.Replace("[VALUE1]", _std1.ToString());

		float _std2					= float.Parse(kTable["value2"]);
		float _inc2					= float.Parse(kTable["value2_inc"]);
		
		_std2						+= (_inc2 * _poit);
		
		_mili						= _mili.Replace("[VALUE2]", _std2.ToString());

		mSkillInfoText.text			= _mili;

		// The level is shown against the cap of 10 that ButtonActionSkillUp enforces.
		mSkillLevel.text			= _poit.ToString() + "/10";

		// Locked slots show the cover over the panel, using the flag left by the last RefreshN.
		mSkillInfoCover.SetActive(mCoverState[_index]);
	}

	/// <summary>
	/// Offers a skill reset only when the player holds at least 60 gems; the confirmation popup is
	/// tagged "SkillReset" for Listener. With fewer gems, Text715 is shown instead.
	/// </summary>
	public void ButtonActionSkillReset()
	{
		csBGMManager.PlayEffect("Sound_Button00");

		BigInteger _myGem			= csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM,true);

		if(_myGem >= (BigInteger)60)
		{
			mHeroInfoController.mPopupController.ShowNoticeCashPopup("Text1376","Text1377","GemRuby","60",this,"SkillReset",string.Empty);
		}
		else
		{
			mHeroInfoController.mPopupController.ShowSystemPopup("Text715");
		}
	}

	/// <summary>
	/// Closes the detail panel and turns the controller's info effect back on, reversing
	/// ButtonActionSKillInfo.
	/// </summary>
	public void ButtonActionSkillInfoClose()
	{
		csBGMManager.PlayEffect("Sound_Button00");

		mSkillInfoObj.SetActive(false);
		mHeroInfoController.InfoEffState(true);
	}

}
