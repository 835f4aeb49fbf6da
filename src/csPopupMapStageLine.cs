/*
 * Draws one map's stage path from the map table and the saved progress. SettingLine labels each
 * stage and works out how many stage entries the player has reached. It dims the reached entries
 * as cleared, shows a flag on the next one and returns the reached count.
 */
using UnityEngine;
using UnityEngine.UI;


using System.Collections.Generic;



public class csPopupMapStageLine : MonoBehaviour
{
	public GameObject		mCharObj;

	public List< GameObject >	mStagePos = new List<GameObject>();
	public List<Text>		mStageNumber = new List<Text>();
	public List<Text>		mStageText = new List<Text>();
	public List<Image>		mStageImage = new List<Image>();
	public List<Image>		mLineImage = new List<Image>();
	public List< GameObject >	mClearObj = new List<GameObject>();
	public List<GameObject>		mFlagObj = new List<GameObject>();

	bool			mHard = false;

	/// <summary>
	/// The second underscore-separated part of the key is the map number. Hard keys have 100
	/// subtracted, so "map_103_1" reads the progress of map 3.
	/// </summary>
	public int SettingLine(string _key , bool _hard)
	{
		mHard = _hard;

		string _maxKey = "MAX_STAGE_LEVEL_";
		string[] _stageList = csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Map, _key, "enter_stage" ).Split('-');

		// The label lists need at least as many entries as the enter_stage list.
		for(int i = 0 ; i < _stageList.Length ; ++i)
		{
			mStageNumber[i].text = _stageList[i];
			mStageText[i].text = LO.UILabelString("Text735"); 
		}


		int _mapIndex = int.Parse( _key.Split('_')[1] );

		if(_mapIndex >= 100)
		{
			_mapIndex -= 100;
		}


		Dictionary< string , string >	_dicMap = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Map , _key);

		int	_stageLevel = 1;

		_stageList = _dicMap["enter_stage"].Split('-');




		string _str = csPlayerSecure.GetInstance().GetString(_maxKey + _mapIndex.ToString());
		if (_str == string.Empty)
        {
            _str = "1";
        }

        int _maxStageLevel = int.Parse(_str);

		int _currentIndex = 0;
		int _stageNumber = 0;
		// An entry counts as reached when its stage number is at most the saved max plus one; the
		// last entry uses the max itself. With enter_stage "1-5-10" and a saved max of 5, entries
		// 1 and 5 pass and 10 stops the loop, giving 2.
		for(int i = 0 ; i < _stageList.Length ; ++i)
		{
			_stageLevel = _maxStageLevel;

			if(i < _stageList.Length - 1)
			{
				++_stageLevel;
			}
			_stageNumber = int.Parse( _stageList[i] );

			if(_stageLevel < _stageNumber)
			{
				break;
			}

			_currentIndex = i + 1;
		}

		mCharObj.SetActive(true);

		// When the reached count is one less than the number of stage images, the character is
		// hidden and the count is raised so every image is drawn as cleared. The caller still gets
		// the count from before that raise.
		int	_currentTemp = _currentIndex;
		if(mStageImage.Count == _currentIndex + 1)
		{			
			mCharObj.SetActive(false);
			++_currentIndex;
		}

		// Reached entries are drawn at half alpha with their clear marker. The connecting line
		// images may be fewer than the stages, and each one follows the same rule.
		for(int i = 0 ; i < mFlagObj.Count ; ++i)
		{
			mFlagObj[i].SetActive(false);
			if(_currentIndex > i)
			{
				mStageImage[i].color = new Color(1.0f , 1.0f , 1.0f , 0.5f);
				mClearObj[i].SetActive(true);
				if(mLineImage.Count > i)
				{
					mLineImage[i].color = new Color(1.0f , 1.0f , 1.0f , 0.5f);
				}
			}
			else
			{
				mStageImage[i].color = new Color(1.0f , 1.0f , 1.0f , 1.0f);
				mClearObj[i].SetActive(false);
				if(mLineImage.Count > i)
				{
					mLineImage[i].color = new Color(1.0f , 1.0f , 1.0f , 1.0f);
				}
			}
		}

		if(mFlagObj.Count > _currentIndex)
		{
			mFlagObj[ _currentIndex ].SetActive(true);
		}

		return _currentTemp;
	}
}
