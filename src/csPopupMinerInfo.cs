/*
 * Popup for one miner. ShowMinerInfo stores the key, and RefresInfo draws the miner's level,
 * upgrade progress and stats from the miner table and the saved counts. Level is ReinforceLEV + 1,
 * and an upgrade costs as many "<key>_COUNT" items as the current level. ButtonActionLvUp spends
 * those items, raises ReinforceLEV and shows an upgrade panel, then redraws after a two-second
 * Invoke. The close and list buttons do nothing until that Invoke has run.
 */
using UnityEngine;
using UnityEngine.UI;





public class csPopupMinerInfo : csPopupBase
{
	public Text				mName;
	public Text				mMinerLv;
	public Image			mMinerGrade;
	public Image			mMinerImage;

	public Image			mGaugeLv;
	public Text				mHeroCount;

	public Text				mMiningSpd;
	public Text				mMoveSpd;
	public Text				mGold;



	public GameObject		mUpgradeObj;

	public Image			mHeroImage;
	public Text				mHeroName;

	public GameObject		mUpgradeTemper;
	public GameObject		mUpgradeTemping;

	public GameObject		mTutoEventObject_1;

	string			mMinerKey = string.Empty;
	
	public void ShowMinerInfo(csPopupController _popup , string _key )
	{
		base.SetPopup( _popup );

		mMinerKey = _key;

		RefresInfo();




	}

	void RefresInfo()
	{
		mName.text = LO.UILabelString( csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Miner , mMinerKey , "name") );

		int _level = int.Parse( csMinerInfoManager.GetMinerInfoValue( mMinerKey , "ReinforceLEV" ) ) + 1;
		
		mMinerLv.text = "Lv." + _level.ToString();

		mMinerGrade.sprite = csSpriteRESManager.GetInstance().GetSprite( 

			csStringUtill.GradeConverterIcon( csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Miner , mMinerKey , "grade") ) );

		mMinerImage.sprite = csSpriteRESManager.GetInstance().GetSprite( 
			csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Miner , mMinerKey , "icon") );


		// The items needed equal the level. Level 3 needs 3; holding 2 shows "2/3" with the gauge
		// at about 0.67. At or above the need, a ready label is shown instead.
		int _maxCount = _level;
		int _itemCount = csCashItemInfoManager.GetInstance().GetItemCountInt( mMinerKey + "_COUNT" );

		if(_itemCount >= _maxCount)
		{
			mHeroCount.text = LO.UILabelString("Text1094");
		}
		else
		{
			mHeroCount.text = _itemCount.ToString() + "/" + _maxCount.ToString();
		}

		float _gaugeCount = (float)_itemCount / (float)_maxCount;

		mGaugeLv.fillAmount = _gaugeCount;

		// Stats scale linearly with level - 1. mining_spd falls by mining_spd_inc per level, while
		// move_spd and mining_gold rise. For example, mining_gold 10 with an increase of 2 at
		// level 3 shows 14.
		float	_speedValue = float.Parse( csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Miner , mMinerKey , "mining_spd") );
		float	_speedIncValue = float.Parse( csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Miner , mMinerKey , "mining_spd_inc") );

		_speedValue = _speedValue - (_speedIncValue * (_level - 1));

		mMiningSpd.text = _speedValue.ToString();

		_speedValue = float.Parse( csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Miner , mMinerKey , "move_spd") );
		_speedIncValue = float.Parse( csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Miner , mMinerKey , "move_spd_inc") );

		_speedValue = _speedValue + (_speedIncValue * (_level - 1));

		mMoveSpd.text = _speedValue.ToString();

		int		_gold = int.Parse( csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Miner , mMinerKey , "mining_gold") );
		int		_goldInc = int.Parse( csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Miner , mMinerKey , "mining_gold_inc") );

		_gold = _gold + (_goldInc * (_level - 1));

		mGold.text = _gold.ToString();

	}

	public void ButtonActionShowListPopup()
	{
		if(IsInvoking("UpgradeEff") == false)
		{
			ButtonActionClose(false);
			mPopupController.ShowMinerListPopup();
		}
	}

	/// <summary>
	/// Before closing, the mine screen's miner slots are redrawn if a mine controller exists.
	/// </summary>
	public override void ButtonActionClose( bool _popup = false)
	{
		if(IsInvoking("UpgradeEff")== false)
		{
			if(csMineController.GetMineController() != null)
			{
				csMineController.GetMineController().mPopupMiner.RefreshPopup();
			}
			base.ButtonActionClose( _popup );
		}
	}

	/// <summary>
	/// With ReinforceLEV 2 the cost is 3 items, and the name shows "(+4)", the level after the
	/// upgrade. The saved level and item count change at once, but the stats redraw waits for
	/// UpgradeEff.
	/// </summary>
	public void ButtonActionLvUp()
	{
        csBGMManager.PlayEffect("Sound_Button00");
           
        int		_itemCount = csCashItemInfoManager.GetInstance().GetItemCountInt( mMinerKey + "_COUNT" );
		int _maxCount = int.Parse( csMinerInfoManager.GetMinerInfoValue( mMinerKey , "ReinforceLEV" ) ) + 1;

		if(_itemCount >= _maxCount)
		{
			mUpgradeTemper.SetActive(false);

			mUpgradeObj.SetActive(true);

			mHeroImage.sprite = mMinerImage.sprite;
			mHeroName.text = LO.UILabelString( csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Miner , mMinerKey , "name") ) + "<color=#FD4A08FF>(+" + (_maxCount + 1).ToString() + ")</color>";

			mUpgradeTemping.SetActive(true);

			csMinerInfoManager.AddValueHeroInfo( mMinerKey , "ReinforceLEV" , 1 );
			csCashItemInfoManager.GetInstance().SubItemCount( mMinerKey + "_COUNT" , _maxCount , true );

			Invoke("UpgradeEff" , 2.0f );
		}
		else
		{
            csPopupController.GetPopupController().ShowSystemPopup("Text1006");
		}
	}

	/// <summary>
	/// Ends the waiting state, triggers the panel's upgrade animation and redraws with the new
	/// level.
	/// </summary>
	void UpgradeEff()
	{
		mUpgradeTemping.SetActive(false);

		mUpgradeObj.GetComponent< Animator >().SetTrigger("Upgrade");

		mUpgradeTemper.SetActive(true);

		RefresInfo();
	}

	/// <summary>
	/// Hides the upgrade panel.
	/// </summary>
	public void ButtonActionUpgradeNext()
	{
		mUpgradeObj.SetActive(false);
	}

}
