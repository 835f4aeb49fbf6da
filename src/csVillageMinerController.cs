/*
 * Drives the village mine's passive gold income across up to four miner slots. RefreshMinerTime
 * seeds a local clock from the timer utility, pays out any intervals that fell due while away, and
 * schedules each slot's next payout. It must run before Update does anything, because it sets the
 * flag that lets Update tick. Each tick, MiningTimeCheck pays every slot whose due time has
 * passed. Due times are kept both in memory and in csPlayerSecure under "<miner
 * name>_Get_Server_Time".
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class csVillageMinerController : MonoBehaviour 
{
	/// <summary>
	/// Next payout time per slot, on the same clock as mServerTime; 0 marks an empty slot that
	/// MiningTimeCheck skips.
	/// </summary>
	private List<double> mGetGoldServerTime = new List<double>() { 0, 0, 0, 0 };	// 광부 서버 타임
	/// <summary>
	/// Local clock, seeded by RefreshMinerTime and then advanced only by Update.
	/// </summary>
	private double mServerTime = 0;

	/// <summary>
	/// Real time of the last tick; mTime is the minimum real gap between ticks.
	/// </summary>
	private float mUpdateTime = 0f;
	private float mTime = 0.1f;
	/// <summary>
	/// Stays false until RefreshMinerTime has filled mGetGoldServerTime, so Update never checks
	/// slots before they are scheduled.
	/// </summary>
	private bool mUpdateState = false;

	public SpriteRenderer mMineBaketImage;
	public GameObject mGetGoldButton;

	public static csVillageMinerController _instance;
	
	/// <summary>
	/// Finds the scene object named "VillageMinerController" on first use and caches its component;
	/// returns null and retries on later calls while no such object exists.
	/// </summary>
	public static csVillageMinerController GetGameController()
	{
		if (_instance == null) {
			GameObject go =	GameObject.Find ("VillageMinerController");
			if (go != null) {
				_instance = go.GetComponent<csVillageMinerController>();
				
			}
		}
		return _instance;
	}
	
	
	void OnDestory()
	{
		// Clearing the cache makes the next GetGameController call search the scene again.
		_instance = null;
	}
	
	
	
	// Use this for initialization
	void Start () 
	{
		RefreshMinerTime();
	}

	void Update()
	{
		if( mUpdateState == true )
		{
			// Refrash Mining
			float fCurTime = Time.realtimeSinceStartup - mUpdateTime;
			if( fCurTime >= mTime )
			{
				mUpdateTime = Time.realtimeSinceStartup;
				
				// The clock moves a fixed 0.1 per tick, however much real time passed beyond
				// mTime.
				mServerTime += 0.1f;
				MiningTimeCheck();
			}

		}
	}

	void MiningTimeCheck()
	{
		// Refrash Mining
		const int nMaxMiner = 4;
		for( int i = 0; i < nMaxMiner; i++ )
		{
			
			if( mGetGoldServerTime[i] > 0 )
			{	
				// 광부가 活동
				if( mServerTime >= mGetGoldServerTime[i] )
				{
					
					string strMinerName = csMinerInfoManager.GetKeyFromMinerSlot(i);
					Dictionary<string,string> dicTable = csMinerInfoManager.GetMinerInfo_Table(strMinerName);
					int nLv = -1;
					int.TryParse( csMinerInfoManager.GetMinerInfoValue( strMinerName, "ReinforceLEV" ), out nLv );
					// A negative level returns from the whole method, so later slots are not
					// checked until the next tick.
					if( nLv < 0 )
					{
						return;
					}
					// The miner's level is its reinforce level plus one, as the miner info shows it.
					nLv += 1;
					
					// 광부 캐쉬 획득
					
					// 획득량을 갱신
					int nBaseGold = int.Parse(dicTable["mining_gold"]);
					int nGoldInc = int.Parse(dicTable["mining_gold_inc"]);
					
					// Gold per payout grows linearly with level, e.g. mining_gold 5,
					// mining_gold_inc 2, level 3 gives 5 + 2*2 = 9.
					nBaseGold = nBaseGold + ((nLv - 1) * nGoldInc);
					
					BigInteger nCurGold = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_MINE, false);
					string strMaxGold = csLabManager.GetLabItemValue("lab_item_11");
					int nMaxGold = int.Parse(strMaxGold);
					
					nCurGold += nBaseGold;
					
					// Cash is capped at the lab-defined maximum before it is stored.
					if( nMaxGold < nCurGold )
					{
						nCurGold = nMaxGold;
					}
					
					mGetGoldButton.SetActive(false);
					// Here any nonzero amount below the cap shows the half wagon, whereas
					// RefreshMinerTime needs at least half the cap for it.
					if( nMaxGold <= nCurGold )
					{
						mMineBaketImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Mine_wagon_3");
						mGetGoldButton.SetActive(true);
					}
					else if( 1 <= nCurGold )
					{
						mMineBaketImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Mine_wagon_2");
					}
					else
					{
						mMineBaketImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Mine_wagon_1");
					}
					
					csCashItemInfoManager.GetInstance().SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_MINE , nCurGold );
					
					
					// 서버 타임 갱신
					float fServerTime = float.Parse(dicTable["mining_spd"]);
					float fEndServerTime = float.Parse(dicTable["mining_spd_inc"]);
					
					// The interval shrinks by mining_spd_inc per level above 1, e.g. mining_spd
					// 60, mining_spd_inc 5, level 3 gives 50.
					fServerTime = fServerTime - ((nLv - 1) * fEndServerTime);
					
					mGetGoldServerTime[i] = mServerTime + fServerTime;
					csPlayerSecure.GetInstance().SetString( strMinerName + "_" + "Get_Server_Time" , mGetGoldServerTime[i].ToString());
				}
			}
		}
	}

	public void RefreshMinerTime()
	{
		mServerTime = (double)csTimerCheckedUtill.GetInstance().GetTime();

		// 연구소에서 마을의 정제장 최대량을 가져온다.
		BigInteger nCurMineCash = csCashItemInfoManager.GetInstance().GetItemCountCash( csCashItemInfoManager.CashStateType.CashStateType_MINE , false );
		string strMaxGold = csLabManager.GetLabItemValue("lab_item_11");
		int nMaxGold = int.Parse(strMaxGold);
		
		// The wagon sprite reflects cash already stored, before any catch-up payout is added.
		if( nMaxGold <= nCurMineCash )
		{
			mMineBaketImage.sprite = csSpriteRESManager.GetInstance ().GetSprite ("Ui_Mine_wagon_3");
			mGetGoldButton.SetActive (true);
		}
		else if( (nMaxGold/2) <= nCurMineCash )
		{
			mMineBaketImage.sprite = csSpriteRESManager.GetInstance ().GetSprite ("Ui_Mine_wagon_2");
		}
		else
		{
			mMineBaketImage.sprite = csSpriteRESManager.GetInstance ().GetSprite ("Ui_Mine_wagon_1");
		}
		

		const int nMaxMiner = 4;
		for( int i = 0; i < nMaxMiner; i++ )
		{
			
			string strMinerName = csMinerInfoManager.GetKeyFromMinerSlot(i);
			
			// Empty slots get due time 0 so the per-tick check ignores them.
			if( strMinerName != string.Empty )
			{
				Dictionary<string,string> dicTable = csMinerInfoManager.GetMinerInfo_Table(strMinerName);
				int nLv = int.Parse(csMinerInfoManager.GetMinerInfoValue( strMinerName , "ReinforceLEV" ) ) + 1;
				
				float fServerTime = float.Parse(dicTable["mining_spd"]);
				float fEndServerTime = float.Parse(dicTable["mining_spd_inc"]);
				
				fServerTime = fServerTime - ((nLv - 1) * fEndServerTime);
				
				string strServerTime = csPlayerSecure.GetInstance().GetString( strMinerName + "_" + "Get_Server_Time");
				
				double dServerTime = 0;
				
				// A miner with no saved time starts its first full interval now.
				if( strServerTime == string.Empty )
				{
					strServerTime = mServerTime.ToString();
					dServerTime = double.Parse(strServerTime);
					dServerTime = dServerTime + fServerTime;
				}
				else if( strServerTime != string.Empty )
				{
					dServerTime = double.Parse(strServerTime);
					
					// A saved time still in the future is kept unchanged.
					if( dServerTime <= mServerTime )
					{
						
						// 서버 타임 갱신
						double dGap = mServerTime - dServerTime;
						// nGap counts whole intervals elapsed plus the one that was due, and each
						// pays once; e.g. gap 25 at interval 10 gives nGap 3 payouts.
						int nGap = (int)(dGap / fServerTime);
						nGap += 1;
	
						// 줄어떨어진 시간을 돈을 획득
						int nBaseGold = int.Parse(dicTable["mining_gold"]);
						int nGoldInc = int.Parse(dicTable["mining_gold_inc"]);
						
						nBaseGold = nBaseGold + ((nLv - 1) * nGoldInc);
						nCurMineCash += nBaseGold * nGap;
						
						if( nMaxGold < nCurMineCash )
						{
							nCurMineCash = nMaxGold;
						}
						
						csCashItemInfoManager.GetInstance().SetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_MINE , nCurMineCash );
						
						// 서버타임
						dServerTime = mServerTime + fServerTime - (dGap - (nGap * fServerTime));
					}
				}
				
				// After catch-up the next due time is mServerTime + interval - (gap - nGap *
				// interval); with gap 25 and interval 10 that is mServerTime + 15.
				mGetGoldServerTime[i] = dServerTime;
				csPlayerSecure.GetInstance().SetString( strMinerName + "_" + "Get_Server_Time" , dServerTime.ToString() );
				
			}
			else
			{
				mGetGoldServerTime[i] = 0;
			}
		}
		// Only from here on does Update advance the clock and pay miners.
		mUpdateState = true;
		
	}

	// 연구소 타임 리셋
	public void GetGoldServerTimeReset()
	{
		// Refrash Mining
		const int nMaxMiner = 4;
		// Restarts every occupied slot's countdown from the current clock with no payout,
		// discarding progress; empty slots keep their existing entries.
		for( int i = 0; i < nMaxMiner; i++ )
		{
			string strMinerName = csMinerInfoManager.GetKeyFromMinerSlot(i);
			
			if( strMinerName != string.Empty )
			{
				Dictionary<string,string> dicTable = csMinerInfoManager.GetMinerInfo_Table(strMinerName);
				int nLv = int.Parse(csMinerInfoManager.GetMinerInfoValue( strMinerName , "ReinforceLEV" ) ) + 1;

				// 서버 타임 갱신
				float fServerTime = float.Parse(dicTable["mining_spd"]);
				float fEndServerTime = float.Parse(dicTable["mining_spd_inc"]);
				
				fServerTime = fServerTime - ((nLv - 1) * fEndServerTime);
				
				double dServerTime = mServerTime + fServerTime;

				csPlayerSecure.GetInstance().SetString( strMinerName + "_" + "Get_Server_Time" , dServerTime.ToString() );
				mGetGoldServerTime[i] = dServerTime;
			}
		}
	}
}
