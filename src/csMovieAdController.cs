using UnityEngine;

/// <summary>
/// Receives rewarded-video results from csAdmobMovieController. No scene script asks for these
/// videos, so the results are only logged.
/// </summary>
public class csMovieAdController : MonoBehaviour
{
	public static csMovieAdController _instance = null;

	private void Awake()
	{
		DontDestroyOnLoad(base.transform.gameObject);
	}

	public static csMovieAdController GetInstance()
	{
		if (_instance == null)
		{
			GameObject gameObject = new GameObject("MovieAdController");
			_instance = gameObject.AddComponent<csMovieAdController>();
		}
		return _instance;
	}

	public void ADMovieDoneState(string _adType)
	{
		Debug.Log("ADMovieDoneState : " + _adType);
	}

	public void ADMovieFailState(string _adType)
	{
		Debug.Log("ADMovieFailState : " + _adType);
	}
}
