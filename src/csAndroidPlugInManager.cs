using UnityEngine;

/// <summary>
/// Android plugin calls. A desktop has no advertising ID and no other app to open, so both calls
/// are only logged.
/// </summary>
public class csAndroidPlugInManager : MonoBehaviour
{
	public static csAndroidPlugInManager _instance = null;

	private void Awake()
	{
		DontDestroyOnLoad(base.transform.gameObject);
	}

	public static csAndroidPlugInManager GetInstance()
	{
		if (_instance == null)
		{
			GameObject gameObject = new GameObject("AndroidPlugInManager");
			_instance = gameObject.AddComponent<csAndroidPlugInManager>();
		}
		return _instance;
	}

	/// <summary>
	/// No ID comes back, so "User_ADID" stays empty.
	/// </summary>
	public void Get_ADID()
	{
		Debug.Log("Get_ADID : no advertising ID on this device");
	}

	public void MoveOtherProcess(string _url)
	{
		Debug.Log("MoveOtherProcess : " + _url);
	}
}
