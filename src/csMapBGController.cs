/*
 * Owns the scene's background map: it places map prefabs under mParentObject, sets camera and
 * collider bounds for each stage type, and slides a new map in to replace the current one.
 * MoveNextMap starts a coroutine when a map is already shown; otherwise it places the map at once
 * through SettingMapPrefab.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class csMapBGController : MonoBehaviour
{
	public static csMapBGController _instance = null;

	public	string mMapKey = string.Empty;

	/// <summary>
	/// Callback run once a sliding map transition finishes.
	/// </summary>
	public delegate void EventListener();

	
	public	GameObject mParentObject;

	public	BoxCollider mBoundsLeft;
	public	BoxCollider mBoundsRight;

	/// <summary>
	/// mNextMap is set only while a transition is running; the coroutine then moves it into
	/// mCurrentMap.
	/// </summary>
	public GameObject	mCurrentMap;
	public GameObject	mNextMap;
	public GameObject	mTutorialMap;

	public GameObject mMapPrefabContainer;

	/// <summary>
	/// Lazy lookup on the "GameController" object, which must exist.
	/// </summary>
	public static csMapBGController GetInstance()
	{
		if (_instance == null)
		{
			GameObject go = GameObject.Find ("GameController");
			_instance = go.GetComponent<csMapBGController>();
		}
		
		return _instance;
	}

	void Destroy()
	{
		_instance = null;
	}

	/// <summary>
	/// WANTED, BOSS and PVP use a half-width of 14 plus the camera offset; any other type uses 10.
	/// The blocking colliders sit 0.5 beyond each edge, at ±14.5 or ±10.5.
	/// </summary>
	public void RefreshMapScaling(string _type)
	{
		csPlayGameController playGameController = csPlayGameController.GetGameController();
		Com.LuisPedroFonseca.ProCamera2D.ProCamera2DNumericBoundaries numericBoundaries = playGameController.mCameraController.mProcamera2d.GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2DNumericBoundaries>();


		if(_type == "WANTED")
		{
			float moveOffset = csCanvasResolution.MainCamOffset (14);

			numericBoundaries.LeftBoundary	= -14-moveOffset;
			numericBoundaries.RightBoundary = 14+moveOffset;
			
			mBoundsLeft.center = new Vector2 (-14.5f,5);
			mBoundsRight.center = new Vector2 (14.5f,5);
		}
		else if(_type == "BOSS" || _type == "PVP")
		{
			float moveOffset = csCanvasResolution.MainCamOffset (14);
			
			numericBoundaries.LeftBoundary	= -14-moveOffset;
			numericBoundaries.RightBoundary = 14+moveOffset;
			
			mBoundsLeft.center = new Vector2 (-14.5f,5);
			mBoundsRight.center = new Vector2 (14.5f,5);
		}
		else
		{
			// The offset is computed from 11 while the boundary base is 10.
			float moveOffset = csCanvasResolution.MainCamOffset (11);
			
			numericBoundaries.LeftBoundary	= -10-moveOffset;
			numericBoundaries.RightBoundary = 10+moveOffset;
			
			mBoundsLeft.center = new Vector2 (-10.5f,5);
			mBoundsRight.center = new Vector2 (10.5f,5);

		}
	}

	/// <summary>
	/// Destroys any existing map first, so only one background is ever parented here by this
	/// method.
	/// </summary>
	public void SettingMapPrefab(string _name)
	{
		if(mCurrentMap!=null)
		{
			GameObject.Destroy (mCurrentMap);
			mCurrentMap = null;
		}
		
		//기본 맵 생성
		mCurrentMap = csGameObjectManager.GetInstance ().GetGameObjectFromPrefabString (_name,"/bg");
		// Parenting comes before setting the position so that the zero position is local to
		// mParentObject.
		mCurrentMap.transform.parent = mParentObject.transform;
		mCurrentMap.transform.localPosition = Vector2.zero;
	}

	//튜토리얼 전용
	public void ShowTutorialMAP()
	{
		// Same bounds as the default branch of RefreshMapScaling, plus showing the tutorial
		// background.
		csPlayGameController playGameController = csPlayGameController.GetGameController();
		Com.LuisPedroFonseca.ProCamera2D.ProCamera2DNumericBoundaries numericBoundaries = playGameController.mCameraController.mProcamera2d.GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2DNumericBoundaries>();
		
		//튜토리얼 bg 출력
		mTutorialMap.SetActive (true);
		
		float moveOffset = csCanvasResolution.MainCamOffset (11);
		
		numericBoundaries.LeftBoundary	= -10-moveOffset;
		numericBoundaries.RightBoundary = 10+moveOffset;
		
		mBoundsLeft.center = new Vector2 (-10.5f,5);
		mBoundsRight.center = new Vector2 (10.5f,5);
	}

	/// <summary>
	/// The listener runs only after a slide; when there is no current map, the map is placed
	/// directly and _listener is never called.
	/// </summary>
	public void MoveNextMap(string _mapName,EventListener _listener)
	{
		if(mCurrentMap !=null)
		{
			mNextMap = csGameObjectManager.GetInstance ().GetGameObjectFromPrefabString (_mapName,"/bg");
			mNextMap.transform.parent = mParentObject.transform;
			// The new map starts 20 units to the right, the same distance the old map trails
			// behind it during the slide.
			mNextMap.transform.localPosition = new Vector2 (20,0);

			StartCoroutine (MoveNextMap(_listener));
		}
		else
		{
			SettingMapPrefab (_mapName);
		}
	}

	/// <summary>
	/// Moves at 12 units per second, so a 20-unit slide takes about 1.7 seconds.
	/// </summary>
	IEnumerator MoveNextMap(EventListener _listener)
	{
		float speed = 12.0f;

		while(true)
		{
			float dist = Vector2.Distance(mNextMap.transform.localPosition, Vector2.zero);

			if(dist < 0.1f)
			{
				mNextMap.transform.localPosition = Vector2.zero;

				//이전맵 제거
				GameObject.Destroy (mCurrentMap);

				mCurrentMap = mNextMap;
				mNextMap = null;
				break;
			}

			// The current map is kept exactly 20 units left of the incoming one, so both scroll
			// together.
			Vector2 temp = Vector2.MoveTowards(mNextMap.transform.localPosition,Vector2.zero , Time.deltaTime * speed);
			mNextMap.transform.localPosition = temp;
			mCurrentMap.transform.localPosition = new Vector2 (temp.x-20,0);
			
			yield return null;
		}

		// Called after the old map is destroyed and the swap is done.
		_listener();
	}
}
