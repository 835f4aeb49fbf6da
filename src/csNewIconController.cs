/*
 * Shows or hides the new-content badges on menu buttons and stores each badge as Y or N in
 * csPlayerSecure so it survives scene changes. Start restores every assigned badge from its stored
 * value, and each setter updates both the badge and its stored value; an unassigned badge field
 * only skips the visual part. Lab, wanted, boss and dungeon badges are gated by total main hero
 * level (5, 3, 8 and 3). The dungeon badge is derived from the wanted and boss states through
 * DungeonChekc.
 */
using UnityEngine;

public class csNewIconController : MonoBehaviour
{
	/// <summary>
	/// Badge objects; any of them may be left null in a scene that lacks that button.
	/// </summary>
	public GameObject mEventIcon;
	public GameObject mMailIcon;
	public GameObject mMineIcon;
	public GameObject mShopIcon;
	public GameObject mLabIcon;
	public GameObject mDungeonIcon;
	public GameObject mIncomeIcon;
	public GameObject mHeroPickIcon;
	public GameObject mHeroIcon;
	public GameObject mWantedIcon;
	public GameObject mBossIcon;
	public GameObject mDicIcon;
	public GameObject mBeginerrIcon;
	
	/// <summary>
	/// Cached by GetNewIconController; it stays null when neither controller is found, and callers
	/// then get null.
	/// </summary>
	public static csNewIconController _instance = null;
	
	void Destroy()
	{
		_instance = null;
	}
	
	public static csNewIconController GetNewIconController()
	{
		if( _instance == null )
		{
			// The village controller is tried first, and the mine controller only when no village
			// controller is found.
			csVillageGameController villageGameController = csVillageGameController.GetVillageContrller();
			
			if(villageGameController != null)
				_instance = villageGameController.gameObject.GetComponent<csNewIconController>();
			else
			{
				csMineController mineController = csMineController.GetMineController();
				
				if(mineController != null)
					_instance = mineController.gameObject.GetComponent<csNewIconController>();
			}
		}
		
		return _instance;
	}
	
	// Use this for initialization
	void Start()
	{
		if(mEventIcon != null)
		{
			// Any stored value other than Y, including an empty one, hides the badge.
			string state = csPlayerSecure.GetInstance().GetString("EventNewIconState");
			if(state == "Y")
			{
				mEventIcon.SetActive(true);
			}
			else
			{
				mEventIcon.SetActive(false);
			}
		}
		
		if(mMailIcon != null)
		{
			string state = csPlayerSecure.GetInstance().GetString("MailNewIconState");
			if(state == "Y")
			{
				mMailIcon.SetActive(true);
			}
			else
			{
				mMailIcon.SetActive(false);
			}
		}
		
		if(mMineIcon != null)
		{
			string state = csPlayerSecure.GetInstance().GetString("MineNewIconState");
			if(state == "Y")
			{
				mMineIcon.SetActive(true);
			}
			else
			{
				mMineIcon.SetActive(false);
			}
		}
		
		if(mShopIcon != null)
		{
			string state = csPlayerSecure.GetInstance().GetString("ShopNewIconState");
			if(state == "Y")
			{
				mShopIcon.SetActive(true);
			}
			else
			{
				mShopIcon.SetActive(false);
			}
		}
		
		if(mLabIcon != null )
		{
			// Below total level 5 the lab badge stays hidden whatever is stored.
			int lCheckLv = csHeroInfoManager.GetTotalMainHeroLev ();
			
			if( lCheckLv >= 5 )
			{
				string state = csPlayerSecure.GetInstance().GetString("LabNewIconState");
				if(state == "Y")
				{
					mLabIcon.SetActive(true);
				}
				else
				{
					mLabIcon.SetActive(false);
				}
			}
			else
			{
				mLabIcon.SetActive(false);
			}
		}
		
		if(mDungeonIcon != null)
		{
			string state = csPlayerSecure.GetInstance().GetString("DungeonNewIconState");
			if(state == "Y")
			{
				mDungeonIcon.SetActive(true);
			}
			else
			{
				mDungeonIcon.SetActive(false);
			}
		}
		
		if(mIncomeIcon != null)
		{
			string state = csPlayerSecure.GetInstance().GetString("IncomeNewIconState");
			if(state == "Y")
			{
				mIncomeIcon.SetActive(true);
			}
			else
			{
				mIncomeIcon.SetActive(false);
			}
		}
		
		if(mHeroPickIcon != null)
		{
			// The hero pick badge always starts hidden, and nothing is stored for it.
			mHeroPickIcon.SetActive(false);
		}
		
		if(mHeroIcon != null)
		{
			string state = csPlayerSecure.GetInstance().GetString("HeroNewIconState");
			if(state == "Y")
			{
				mHeroIcon.SetActive(true);
			}
			else
			{
				mHeroIcon.SetActive(false);
			}
		}
		
		if(mWantedIcon != null)
		{
			int lCheckLv = csHeroInfoManager.GetTotalMainHeroLev ();
			
			
			if( lCheckLv >= 3 )
			{
				string state = csPlayerSecure.GetInstance().GetString("WantedNewIconState");
				if(state == "Y")
				{
					mWantedIcon.SetActive(true);
				}
				else
				{
					mWantedIcon.SetActive(false);
				}
			}
			else
			{
				mWantedIcon.SetActive(false);
			}
		}
		
		if(mBossIcon != null)
		{
			int lCheckLv = csHeroInfoManager.GetTotalMainHeroLev ();
			
			
			if( lCheckLv >= 8 )
			{
				string state = csPlayerSecure.GetInstance().GetString("BossNewIconState");
				if(state == "Y")
				{
					mBossIcon.SetActive(true);
				}
				else
				{
					mBossIcon.SetActive(false);
				}
			}
			else
			{
				// Below level 8 this call only hides the badge; the stored boss state is left
				// untouched.
				BossNewIconState(false);
			}
		}
		
		if(mDicIcon != null)
		{
			string state = csPlayerSecure.GetInstance().GetString("DicNewIconState");
			if(state == "Y")
			{
				mDicIcon.SetActive(true);
			}
			else
			{
				mDicIcon.SetActive(false);
			}
		}
		
		if(mBeginerrIcon != null)
		{
			string state = csPlayerSecure.GetInstance().GetString("BeginerrNewIconState");
			if(state == "Y")
			{
				mBeginerrIcon.SetActive(true);
			}
			else
			{
				mBeginerrIcon.SetActive(false);
			}
		}
		
		// Runs after the stored states are applied, so the dungeon badge is recomputed from the
		// wanted and boss states and may override the stored dungeon value read above.
		DungeonChekc();
	}
	

	/// <summary>
	/// Stores the achievement flag that RefreshVillageCashNoticeIcon in the mine controller reads.
	/// </summary>
	public void AchieveNewIconState(bool _state)
	{
		if(_state == true)
		{
			csPlayerSecure.GetInstance().SetString("AchieveNewIconState", "Y");
		}
		else
		{
			csPlayerSecure.GetInstance().SetString("AchieveNewIconState", "N");
		}
		
		// The event badge follows; RefreshVillageCashNoticeIcon recomputes it from the stored
		// states.
		EventNewIconState(_state);
	}

	/// <summary>
	/// Called by the mine controller to publish the combined event badge; Start reads the stored
	/// value back.
	/// </summary>
	public void EventNewIconState(bool _state)
	{
		if(mEventIcon != null)
		{
			mEventIcon.SetActive(_state);
		}
		
		if(_state == true)
		{
			csPlayerSecure.GetInstance().SetString("EventNewIconState", "Y");
		}
		else
		{
			csPlayerSecure.GetInstance().SetString("EventNewIconState", "N");
		}
	}
	
	public void MailNewIconState(bool _state)
	{
		if(mMailIcon != null)
		{
			mMailIcon.SetActive(_state);
		}
		
		if(_state == true)
		{
			csPlayerSecure.GetInstance().SetString("MailNewIconState", "Y");
		}
		else
		{
			csPlayerSecure.GetInstance().SetString("MailNewIconState", "N");
		}
	}
	
	public void MineNewIconState(bool _state)
	{
		if(mMineIcon != null)
		{
			mMineIcon.SetActive(_state);
		}
		
		if(_state == true)
		{
			csPlayerSecure.GetInstance().SetString("MineNewIconState", "Y");
		}
		else
		{
			csPlayerSecure.GetInstance().SetString("MineNewIconState", "N");
		}
	}
	
	public void ShopNewIconState(bool _state)
	{
		if(mShopIcon != null)
		{
			mShopIcon.SetActive(_state);
		}
		
		if(_state == true)
		{
			csPlayerSecure.GetInstance().SetString("ShopNewIconState", "Y");
		}
		else
		{
			csPlayerSecure.GetInstance().SetString("ShopNewIconState", "N");
		}
	}
	
	public void LabNewIconState(bool _state)
	{
		// Below total level 5 neither the badge nor the stored value can be turned on; the stored
		// value stays as it was and the badge is hidden.
		int lCheckLv = csHeroInfoManager.GetTotalMainHeroLev ();
		
		if( lCheckLv >= 5 )
		{
			if(mLabIcon != null)
			{
				mLabIcon.SetActive(_state);
			}
			
			if(_state == true)
			{
				csPlayerSecure.GetInstance().SetString("LabNewIconState", "Y");
			}
			else
			{
				csPlayerSecure.GetInstance().SetString("LabNewIconState", "N");
			}
		}
		else if(mLabIcon != null)
		{
			mLabIcon.SetActive( false );
		}
	}
	
	public void DungeonNewIconState(bool _state)
	{
		// Same gate at level 3; below it only the badge is hidden and the stored value stays.
		// DungeonChekc calls this with the derived state.
		int lCheckLv = csHeroInfoManager.GetTotalMainHeroLev ();
		
		if( lCheckLv >= 3 )
		{
			if(mDungeonIcon != null)
			{
				mDungeonIcon.SetActive(_state);
			}
			
			if(_state == true)
			{
				csPlayerSecure.GetInstance().SetString("DungeonNewIconState", "Y");
			}
			else
			{
				csPlayerSecure.GetInstance().SetString("DungeonNewIconState", "N");
			}
		}
		else if(mDungeonIcon != null)
		{
			mDungeonIcon.SetActive( false );
		}
	}
	
	/// <summary>
	/// Stores under IncomeNewIconState, the key Start reads for mIncomeIcon.
	/// </summary>
	public void IncomNewIconState(bool _state)
	{
		if(mIncomeIcon != null)
		{
			mIncomeIcon.SetActive(_state);
		}
		
		if(_state == true)
		{
			csPlayerSecure.GetInstance().SetString("IncomeNewIconState", "Y");
		}
		else
		{
			csPlayerSecure.GetInstance().SetString("IncomeNewIconState", "N");
		}
	}
	
	/// <summary>
	/// Whatever _state is, the badge is set inactive and nothing is stored, so the 20-gem checks in
	/// the mine controller never show it.
	/// </summary>
	public void HeroPickNewIconState(bool _state)
	{
		if(mHeroPickIcon != null)
		{
			mHeroPickIcon.SetActive(false);
		}
	}
	
	public void HeroNewIconState(bool _state)
	{
		if(mHeroIcon != null)
		{
			mHeroIcon.SetActive(_state);
		}
		
		if(_state == true)
		{
			csPlayerSecure.GetInstance().SetString("HeroNewIconState", "Y");
		}
		else
		{
			csPlayerSecure.GetInstance().SetString("HeroNewIconState", "N");
		}
	}
	
	public void WantedNewIconState(bool _state)
	{
		int lCheckLv = csHeroInfoManager.GetTotalMainHeroLev ();
		
		// At level 3 or more the stored wanted state changes and the dungeon badge is recomputed;
		// below it the badge is only hidden.
		if( lCheckLv >= 3 )
		{
			if(mWantedIcon != null)
			{
				mWantedIcon.SetActive(_state);
			}
			
			if(_state == true)
			{
				csPlayerSecure.GetInstance().SetString("WantedNewIconState", "Y");
			}
			else
			{
				csPlayerSecure.GetInstance().SetString("WantedNewIconState", "N");
			}
			
			DungeonChekc();
		}
		else if(mWantedIcon != null)
		{
			mWantedIcon.SetActive(false);
		}
	}
	
	public void BossNewIconState(bool _state)
	{
		int lCheckLv = csHeroInfoManager.GetTotalMainHeroLev ();
		
		// The boss badge needs level 8; after storing, DungeonChekc recomputes the dungeon badge.
		if( lCheckLv >= 8 )
		{
			if(mBossIcon != null)
			{
				mBossIcon.SetActive(_state);
			}
			
			if(_state == true)
			{
				csPlayerSecure.GetInstance().SetString("BossNewIconState", "Y");
			}
			else
			{
				csPlayerSecure.GetInstance().SetString("BossNewIconState", "N");
			}

			DungeonChekc();
		}
		else if(mBossIcon != null)
		{
			mBossIcon.SetActive(false);
		}
	}
	
	/// <summary>
	/// The dungeon badge is on when either the wanted or the boss state is stored as Y. For
	/// example, at total level 4 with WantedNewIconState Y and BossNewIconState N,
	/// DungeonNewIconState(true) shows the badge and stores Y. Below level 3 it passes false, which
	/// then only hides the badge.
	/// </summary>
	private void DungeonChekc ()
	{
		int lCheckLv = csHeroInfoManager.GetTotalMainHeroLev ();
		
		if( lCheckLv >= 3 )
		{
			string WantedNewIconState = csPlayerSecure.GetInstance().GetString("WantedNewIconState");
			string BossNewIconState = csPlayerSecure.GetInstance().GetString("BossNewIconState");
			
			if(BossNewIconState == "Y" || WantedNewIconState == "Y")
			{
				DungeonNewIconState(true);
			}
			else
			{
				DungeonNewIconState(false);
			}
		}
		else
		{
			DungeonNewIconState(false);
		}
	}
	
	/// <summary>
	/// Only stores the equip flag; this component holds no equip badge object.
	/// </summary>
	public void EquipNewIconState(bool _state)
	{
		if(_state == true)
		{
			csPlayerSecure.GetInstance().SetString("EquipNewIconState", "Y");
		}
		else
		{
			csPlayerSecure.GetInstance().SetString("EquipNewIconState", "N");
		}
	}
	
	public void DicNewIconState(bool _state)
	{
		if(mDicIcon != null)
		{
			mDicIcon.SetActive(_state);
		}
		
		if(_state == true)
		{
			csPlayerSecure.GetInstance().SetString("DicNewIconState", "Y");
		}
		else
		{
			csPlayerSecure.GetInstance().SetString("DicNewIconState", "N");
		}
	}

	public void BeginerrNewIconState(bool _state)
	{
		if(mBeginerrIcon != null)
		{
			mBeginerrIcon.SetActive(_state);
		}
		
		if(_state == true)
		{
			csPlayerSecure.GetInstance().SetString("BeginerrNewIconState", "Y");
		}
		else
		{
			csPlayerSecure.GetInstance().SetString("BeginerrNewIconState", "N");
		}
	}
}
