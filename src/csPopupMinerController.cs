/*
 * Shows the mine screen's miner slots and the gold wagon. The wagon holds gold stored under the
 * MINE cash type, capped by the value of "lab_item_11". SetBaketGold adds to the wagon and
 * ButtonActionGetGold moves its gold into the player's gold. Both end with RefreshGoldBaket, so
 * the wagon art and the collect button follow the stored amount. Start calls OnAnimEnd, which
 * initialises the mine controller.
 */
using UnityEngine;
using UnityEngine.UI;


using System.Collections.Generic;



public class csPopupMinerController : csEventListener
{
	public List< GameObject >	mMinerOnList = new List<GameObject>();
	public List< Image>			mMinerImage = new List<Image>();
	public List< Text >			mMinerLevel = new List<Text>();
	public List< Image >		mMinerGrade = new List<Image>();

	public Text					mMineGoldText;

	public Image				mBaketImage;

	public GameObject			mGetGoldButton;
	public GameObject			mGetGoldEff;

	void OnEnable()
	{
		
	}

	void Start()
	{
		OnAnimEnd();
	}

	public void RefreshPopup()
	{
		RefreshSlot();
		RefreshGoldBaket();
	}

	/// <summary>
	/// A slot with no miner key hides its content. The shown level is ReinforceLEV + 1, so a new
	/// miner reads "Lv.1".
	/// </summary>
	void RefreshSlot()
	{
		for(int i = 0 ; i < mMinerOnList.Count ; ++i)
		{
			string _key = csMinerInfoManager.GetKeyFromMinerSlot( i );

			if(_key != string.Empty)
			{
				mMinerOnList[i].SetActive(true);

				Dictionary< string , string > _dicMiner = csMinerInfoManager.GetMinerInfo_Table( _key );

				mMinerImage[i].sprite = csSpriteRESManager.GetInstance().GetSprite( _dicMiner["icon"] );

				mMinerGrade[i].sprite = csSpriteRESManager.GetInstance().GetSprite( csStringUtill.GradeConverterIcon( _dicMiner["grade"] ) );

				mMinerLevel[i].text = "Lv." + (int.Parse( csMinerInfoManager.GetMinerInfoValue( _key , "ReinforceLEV" ) ) + 1).ToString();
			}
			else
			{
				mMinerOnList[i].SetActive(false);
			}
		}
	}

	/// <summary>
	/// The wagon art has three states: full at or above the cap, partly filled from 1 gold, and
	/// empty at 0. The collect button shows whenever any gold is stored.
	/// </summary>
	void RefreshGoldBaket()
	{
		BigInteger _gold = csCashItemInfoManager.GetInstance().GetItemCountCash( csCashItemInfoManager.CashStateType.CashStateType_MINE, false );

		string _valueString = csLabManager.GetLabItemValue("lab_item_11");
		int		_maxGold = int.Parse( _valueString );

		mMineGoldText.text = _gold.ToString() + " <color=#E4D9C2FF>/ " + _maxGold.ToString() + "G</color>";

		if( _gold >= _maxGold )
		{
			mBaketImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Mine_wagon_3");

			mGetGoldButton.SetActive(true);
		}
		else if(_gold >= 1)
		{
			mBaketImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Mine_wagon_2");
		
			mGetGoldButton.SetActive(true);
		}
		else
		{
			mBaketImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Mine_wagon_1");

			mGetGoldButton.SetActive(false);
		}

	}

	/// <summary>
	/// Adds mined gold and clamps it to the cap before saving. With a cap of 500 and 480 stored,
	/// adding 50 stores 500.
	/// </summary>
	public void SetBaketGold( int _gold )
	{
		BigInteger	_baketGold = csCashItemInfoManager.GetInstance().GetItemCountCash( csCashItemInfoManager.CashStateType.CashStateType_MINE, false );

		string _valueString = csLabManager.GetLabItemValue("lab_item_11");
		int		_maxGold = int.Parse( _valueString );

		_baketGold += _gold;

		if(_maxGold < _baketGold)
		{
			_baketGold = _maxGold;
		}

		csCashItemInfoManager.GetInstance().SetItemCountCash( csCashItemInfoManager.CashStateType.CashStateType_MINE , _baketGold );

		RefreshGoldBaket();
	}

	public void OnAnimEnd()
	{
		csMineController.GetMineController().InitMine();
	}

	/// <summary>
	/// Leaves the mine for the village scene.
	/// </summary>
	public void OffAnimEnd()
	{
		csMineController.GetMineController().MoveScene("SceneVillage");
	}


	/// <summary>
	/// Moves the stored gold, clamped to the cap, into GOLD and sets MINE to zero. It then plays
	/// the button animation and schedules GetGoldEffOff one second later.
	/// </summary>
	public void ButtonActionGetGold()
	{
        csBGMManager.PlayEffect("Sound_UseCoin00");
           
        mGetGoldEff.SetActive(true);

		string		_valueString = csLabManager.GetLabItemValue("lab_item_11");
		int			_maxGold = int.Parse( _valueString );

		BigInteger _gold = csCashItemInfoManager.GetInstance().GetItemCountCash( csCashItemInfoManager.CashStateType.CashStateType_MINE, false );

		if(_gold > _maxGold)
		{
			_gold = _maxGold;
		}

		csCashItemInfoManager.GetInstance().AddItemCountCash( csCashItemInfoManager.CashStateType.CashStateType_GOLD , _gold );

		csCashItemInfoManager.GetInstance().SetItemCountCash( csCashItemInfoManager.CashStateType.CashStateType_MINE ,0 );
		RefreshGoldBaket();

		mGetGoldButton.GetComponent<Animator>().SetTrigger("GetGold");

		Invoke("GetGoldEffOff" , 1.0f );
	}

	/// <summary>
	/// Runs from the Invoke in ButtonActionGetGold and hides both the effect and the collect
	/// button.
	/// </summary>
	void GetGoldEffOff()
	{		
		mGetGoldEff.SetActive(false);
		mGetGoldButton.SetActive(false);
	}

	/// <summary>
	/// A filled slot opens the miner info; an empty slot opens the miner list.
	/// </summary>
	public void ButtonActionSelectSlot(int _index)
	{
        csBGMManager.PlayEffect("Sound_Button00");

        string _key = csMinerInfoManager.GetKeyFromMinerSlot( _index );

		if(_key != string.Empty)
		{
			csPopupController.GetPopupController().ShowMinerInfoPopup(_key);
		}
		else
		{
			csPopupController.GetPopupController().ShowMinerListPopup();
		}
	}

    /// <summary>
    /// "Gold" and "Gem" open shop tab 2, and "Honor" and "Ruby" open tab 0. Any other string does
    /// nothing.
    /// </summary>
    public void ButtonActionShop(string _type)
    {
        if(_type == "Gold" || _type == "Gem")
        {
            csPopupController.GetPopupController().ShowShopPopup(2);
        }
        else if (_type == "Honor" || _type == "Ruby")
        {
            csPopupController.GetPopupController().ShowShopPopup(0);
        }
    }
}
