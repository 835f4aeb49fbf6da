/*
 * Keeps one salary box on the play field. CreateBox removes any current box, spawns a new one from
 * a prefab under the game field, initializes it and assigns its type. SelectBoxType picks that
 * type. A saved one-time flag can force NORMAL. Otherwise it rolls against RUBY, EQUIP and STAT
 * percentages that CreateBoxPercentInfo derives from the selected stage.
 */
using UnityEngine;
using System.Collections.Generic;

public class csSalaryBoxController : MonoBehaviour
{
	public static csSalaryBoxController _instance = null;

	private GameObject	mCurrentBox = null;

	// Use this for initialization
	void Start ()
	{
	}

	public static csSalaryBoxController GetBoxController()
	{
		// When _instance is null, the component is looked up on the GameController object on every
		// call and is not stored. The method returns null if that object is not found.
		if (_instance == null)
		{
			// Game Object를 찾는다.
			GameObject obj = GameObject.Find("GameController");         // GameController 게임오브젝트를 찾는다.
			if (obj != null)
			{
				return obj.GetComponent<csSalaryBoxController>();
			}
		}
		return _instance;
	}

	void Destory()
	{
		if (_instance != null)
		{
			_instance = null;
		}
	}
	
	public GameObject CreateBox(bool _isTutoBox = false)
	{
		// The old box's progress is removed before it is destroyed, so only one box is tracked at
		// a time.
		if (mCurrentBox != null)
		{
			csSalaryBoxBase boxBase = mCurrentBox.GetComponent<csSalaryBoxBase>();
			boxBase.RemoveProgress();

			GameObject.Destroy(mCurrentBox);
		}
		
		GameObject box = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("SalaryBoxBase", "/new_etc");


		csPlayGameController gameController = csPlayGameController.GetGameController();

		box.transform.parent = gameController.mGameFieldObject.transform;	
		box.transform.localPosition = Vector3.zero;


		mCurrentBox = box;
		
		csSalaryBoxBase sBase = mCurrentBox.GetComponent<csSalaryBoxBase>();
		sBase.InitData(_isTutoBox);
		// Tutorial boxes always get the NORMAL type and skip the random roll.
		sBase.SetBoxType(!_isTutoBox ? SelectBoxType() : "NORMAL");


		return box;
	}
	
	public static Dictionary<string, float> CreateBoxPercentInfo(Dictionary<string, string> _stageInfo)
	{
		float stage = float.Parse (_stageInfo ["STAGE"]);
		Dictionary<string, string> selMapTable = csStageController.GetCurrentRefTableInfo (_stageInfo);
		float subValue = float.Parse (selMapTable ["get_item_per"]);
		
		// The result is a percentage on a 0 to 100 scale. At stage 1 both powers equal 1 and the
		// stage term is zero, so NORMAL mode gives exactly 6.
		float rubyPer = (_stageInfo["MODE"] == "NORMAL" ? 6.0f : 8.0f) + (Mathf.Pow (stage, 0.7f) - Mathf.Pow (stage, 0.5f)) * subValue;
		// In NORMAL mode the 0.3 power falls below the 0.4 power above stage 1, so the chance
		// shrinks as stages rise. In the other mode the powers match and the chance stays at 8.
		float equipPer = (_stageInfo["MODE"] == "NORMAL" ? 4.0f : 8.0f) + (Mathf.Pow (stage, (_stageInfo["MODE"] == "NORMAL" ? 0.3f : 0.2f)) - Mathf.Pow (stage, (_stageInfo["MODE"] == "NORMAL" ? 0.4f : 0.2f))) * subValue;
		{
			string labItemPer = csLabManager.GetLabItemValue("lab_item_12");
			if (labItemPer != string.Empty)
			{
				float per = float.Parse(labItemPer);
				// The lab bonus scales the chance by a percentage. For example, a bonus of 10
				// turns 4 into 4.4.
				equipPer = (equipPer * (100.0f + per)) / 100.0f;
			}
		}
		
		float statPer = (_stageInfo["MODE"] == "NORMAL" ? 0.5f : 1) + (Mathf.Pow (stage, 0.15f) - Mathf.Pow (stage, 0.1f)) * subValue;
		
		Dictionary<string, float> cDictionary = new Dictionary<string, float>();
		cDictionary ["RUBY"] = rubyPer;
		cDictionary ["EQUIP"] = equipPer;
		cDictionary ["STAT"] = statPer;

		return cDictionary;
	}

	private string SelectBoxType()
	{
		string give = csPlayerSecure.GetInstance().GetString("Box_Default_Give_NORMAL");
		// This flag is cleared as soon as it is used, so it yields at most one forced NORMAL box.
		if (give == "Y")
		{
			csPlayerSecure.GetInstance().SetString("Box_Default_Give_NORMAL", "N");

			return "NORMAL";
		}
		
		Dictionary<string, string> selMapTable = csStageController.GetSelectMap ();
		
		Dictionary<string, float> cDictionary = CreateBoxPercentInfo (selMapTable);
		float rubyPer = cDictionary ["RUBY"];
		float equipPer = cDictionary["EQUIP"];
		float statPer = cDictionary["STAT"];
		
		
		float percent = UnityEngine.Random.Range (0.0f, 100.0f);
		// The three chances form consecutive bands. With 6, 4 and 0.5, rolls below 6 give RUBY, 6
		// to 10 give EQUIP, 10 to 10.5 give STAT, and everything above gives NORMAL.
		if (percent >= 0.0f && percent < rubyPer) {
			return "RUBY";
		} else if (percent >= rubyPer && percent < rubyPer + equipPer) {
			return "EQUIP";
		} else if (percent >= rubyPer + equipPer && percent < rubyPer + equipPer + statPer) {
			return "STAT";
		} else {
			return "NORMAL";
		}
	}

	public GameObject GetSalryBox()
	{
		return mCurrentBox;
	}
}
