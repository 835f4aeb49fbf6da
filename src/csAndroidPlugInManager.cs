using UnityEngine;

/// <summary>
/// Android plugin calls. The device answers Get_ADID with its advertising ID (one per device, kept
/// in PlayerPrefs); it has no other app to open, so MoveOtherProcess is only logged.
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
	/// Asks the device for its advertising ID; the answer comes back through Result_ADID.
	/// </summary>
	public void Get_ADID()
	{
		string adid = PlayerPrefs.GetString("Device_ADID");
		if (adid == string.Empty)
		{
			adid = System.Guid.NewGuid().ToString();
			PlayerPrefs.SetString("Device_ADID", adid);
		}
		Result_ADID(adid);
	}

	/// <summary>
	/// The device's answer: kept as "User_ADID" and sent to the server.
	/// </summary>
	public void Result_ADID(string _adid)
	{
		csPlayerSecure.GetInstance().SetString("User_ADID", _adid);
		csSolrofenHttpManager.GetInstance().SavePlayerADID((_result, _success) => { }, _adid);
	}

	public void MoveOtherProcess(string _url)
	{
		Debug.Log("MoveOtherProcess : " + _url);
	}
}
