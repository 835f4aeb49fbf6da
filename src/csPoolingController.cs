/*
 * Keeps a list of idle objects and a prefab name for each registered PoolingTag. GetPoolingObject
 * first makes sure the tag-to-prefab table is registered, then hands out the oldest waiting
 * object. When that list is empty, it builds a new object from the prefab and stamps this
 * controller on it. ObjectRestState puts a returned object back on its tag's list, deactivated
 * under mOffTransform. The instance is found once through the scene object named PoolingController
 * and cached in a static field.
 */
using UnityEngine;
using System.Collections.Generic;

public class csPoolingController : MonoBehaviour 
{
	public enum PoolingTag {PoolingTag_Default = 0, PoolingTag_DamageLabel, PoolingTag_DefaultProgress, PoolingTag_BoxHPProgress, PoolingTag_PlayerChargeProgress, PoolingTag_PartyHPProgress }

	public Transform							mOffTransform		= null;
	public Transform							mOnTransform		= null;

	private Dictionary<PoolingTag, List<GameObject>>	mWaitingContainer	= new Dictionary<PoolingTag, List<GameObject>>(); // <해당 Tag의 오브젝트들>

	public Dictionary<PoolingTag, string>		mGetMatchingContainer	= new Dictionary<PoolingTag, string>(); // <매칭스트링>

	public static csPoolingController 			_instance				= null;

	public GameObject GetPoolingObject(PoolingTag _tag)
	{
		InitMatchingKey ();

		// A tag that was never registered, such as PoolingTag_Default, makes this indexer throw
		// KeyNotFoundException.
		List<GameObject>	objectList	= mWaitingContainer [_tag];

		if (objectList.Count > 0) 
		{
			GameObject		getObject = objectList [0];			
			mWaitingContainer [_tag].RemoveAt (0);

			return getObject;
		}
		else
		{
			if (mGetMatchingContainer.ContainsKey (_tag) == true) 
			{
				GameObject		getObject = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString(mGetMatchingContainer[_tag], "/pooling");
				// The stamped controller makes the object's RestItem return it here instead of
				// destroying it.
				getObject.GetComponent<csPoolingObjectBase> ().mPoolingController = this;

				return getObject;
			}
		}

		return null;
	}

	public void ObjectRestState(GameObject _object)
	{
		csPoolingObjectBase	script		= _object.GetComponent<csPoolingObjectBase> ();

		// The list is chosen by the object's own mPoolingTag, so that tag has to match the one it
		// was fetched with.
		mWaitingContainer [script.mPoolingTag].Add (_object);
		_object.SetActive (false);

		_object.transform.parent = mOffTransform;
	}

	public void InitMatchingKey()
	{
		// AddPoolingInfo replaces each waiting list with an empty one, so this guard stops later
		// calls from dropping objects already returned.
		if (mGetMatchingContainer.Count > 0) 
		{
			return;
		}

		AddPoolingInfo (PoolingTag.PoolingTag_DamageLabel, "DamageBase");
		AddPoolingInfo (PoolingTag.PoolingTag_DefaultProgress, "DefaultHPGuage");
		AddPoolingInfo (PoolingTag.PoolingTag_BoxHPProgress, "BoxHpGuage");
		AddPoolingInfo (PoolingTag.PoolingTag_PlayerChargeProgress, "CharaChargingGauge");
		AddPoolingInfo (PoolingTag.PoolingTag_PartyHPProgress, "PartyHpGauge");
	}

	private void AddPoolingInfo(PoolingTag _tag, string _tagName)
	{
		mGetMatchingContainer [_tag] = _tagName;
		mWaitingContainer [_tag] = new List<GameObject> ();
	}

	private void Destroy()
	{
		_instance	= null;
	}

	public static csPoolingController GetPoolingController()
	{
		if (_instance == null) 
		{

			// GameObject.Find only finds active objects; the result is cached in _instance.
			GameObject		managerObject	= GameObject.Find("PoolingController");
			_instance	= managerObject.GetComponent<csPoolingController> ();
		}

		return _instance;
	}
}
