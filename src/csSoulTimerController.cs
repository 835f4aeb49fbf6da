/*
 * Keeps one countdown that survives scene loads, ticking once per second and saving the remaining
 * count as "Time_<n>" in csPlayerSecure so it resumes from the stored value. GetInstance creates
 * the object and runs CustomInit, which resumes ticking only when the stored state is "Y". At zero
 * the state becomes "N" and the count resets to 7200.
 */
using UnityEngine;

public class csSoulTimerController : MonoBehaviour
{
	int mTime = 7200; 
	public static csSoulTimerController _instance = null;

	void Awake() // 인스턴스를 유지 하기위한 스크립트
	{
		DontDestroyOnLoad(transform.gameObject);
	}

	public static csSoulTimerController GetInstance() 
	{
		if(_instance == null) 
		{
			GameObject tReturnObject = new GameObject("DrinkTimerController");
			tReturnObject.AddComponent<csSoulTimerController>();
			_instance = tReturnObject.GetComponent<csSoulTimerController>();
			_instance.CustomInit(); 
		}

		return _instance; 
	}

	public void CustomInit()
	{
		string tIsTutorial = csPlayerSecure.GetInstance().GetString("DrinkItemState"); 
		if(tIsTutorial == "Y")
		{
			string tTimeStr = csPlayerSecure.GetInstance().GetString("CURRETN_DRINK_TIME"); 
			if(tTimeStr == string.Empty)
				tTimeStr = "Time_7200";
			
			// Stored text such as "Time_350" becomes 350; with nothing stored the count starts
			// from 7200.
			tTimeStr = tTimeStr.Replace("Time_", string.Empty); 
			mTime = int.Parse(tTimeStr); 
			
			InvokeRepeating("Timer", 1f, 1f); 
		}
		else
			return; 
	}
	
	public void StartTimer()
	{
		// Returns early when already ticking, so repeated calls don't stack a second repeating
		// invoke.
		if(IsInvoking("Timer"))
			return;
		
		string tTimeStr = csPlayerSecure.GetInstance().GetString("CURRETN_DRINK_TIME"); 
		if(tTimeStr == string.Empty)
			tTimeStr = "Time_7200";
		
		tTimeStr = tTimeStr.Replace("Time_", string.Empty); 
		mTime = int.Parse(tTimeStr); 
		
		InvokeRepeating("Timer", 1f, 1f); 
	}
	
	public void Timer()
	{
		mTime--;
		csPlayerSecure.GetInstance().SetString("CURRETN_DRINK_TIME", "Time_" + mTime.ToString()); 
		
		// Ending sets the state to "N" first, so GetTime reports 0 from then on even though mTime
		// is back at 7200.
		if(mTime <= 0)
		{
			csPlayerSecure.GetInstance().SetString("DrinkItemState","N");
			ResetTime(); 
		}
	}

	public int GetTime()
	{
		string tSate = csPlayerSecure.GetInstance().GetString("DrinkItemState");
		if(tSate == "N")
		{
			return 0;
		}
		else
		{
			return mTime; 
		}
	}

	public void ResetTime()
	{
		if(IsInvoking("Timer"))
			CancelInvoke("Timer"); 
		
		mTime = 7200;
		csPlayerSecure.GetInstance().SetString("CURRETN_DRINK_TIME", "Time_" + mTime.ToString()); 
	}
}
