/*
 * Shows the state of one stage node on the wanted map, using stored clear flags and the wanted
 * stage table. RefreshList stores the stage key. For normal nodes it toggles the cleared and
 * uncleared views and the event marker; other nodes also show the stage's boss icon.
 * SpecailSetting later shows or hides the event marker from the clear flag alone.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class csPopupWantedList : MonoBehaviour
{
	public int mPrivateIndex;
	public PathNode mCurrentPathNode;

	[Header("-----------------------")]
	public Image mMonImage;
	public Image mMonImage_1;
	public GameObject mClearObj;
	public GameObject mNoClearObj;
	public GameObject mEventObj;
	public Transform mPos;
	public Text mLevelText;

	[Header("-----------------------")]
	public List<GameObject> mLinkedNodes = new List<GameObject>();
	public List<GameObject> mNeighbor = new List<GameObject>();

	public bool mNormal = true;
	private string mListKey = string.Empty;

	#region Public Method

	public void RefreshList(string _key)
	{
		mListKey = _key;

		if(mNormal)
		{
			string _clear = csPlayerSecure.GetInstance().GetString(mListKey + "_Clear_State");
			if (_clear == "Y")
			{
				mNoClearObj.SetActive(false);
				mClearObj.SetActive(true);

				string _specialIndex = csPlayerSecure.GetInstance().GetString("Wanted_Special_Index");
				if (_specialIndex != "Y" && _specialIndex != string.Empty)
				{
					int _index = int.Parse(_specialIndex);

					// The stored special index is one-based while mPrivateIndex is zero-based, so
					// index "3" lights the node with mPrivateIndex 2.
					if (_index - 1 == mPrivateIndex)
					{
						// The marker is shown or hidden through the parent of mEventObj, not
						// through mEventObj itself.
						mEventObj.transform.parent.gameObject.SetActive(true);
					}
					else
					{
						mEventObj.transform.parent.gameObject.SetActive(false);
					}
				}
				else
				{
					mEventObj.transform.parent.gameObject.SetActive(false);
				}
			}
			else
			{
				mNoClearObj.SetActive(true);
				mClearObj.SetActive(false);
				mEventObj.transform.parent.gameObject.SetActive(false);
				// Uncleared nodes show the stage's required level from the table's "level" column.
				mLevelText.text = csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_WantedDungeon, mListKey, "level");
			}
		}
		else
		{
			// The stage row must exist and name a boss that has an Icon in the monster table. Both
			// images share that sprite.
			Dictionary<string, string> _parts = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_WantedDungeon, mListKey);

			mMonImage.sprite = csSpriteRESManager.GetInstance().GetSprite(
				csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Monster, _parts["boss"], "Icon"));
			mMonImage_1.sprite = mMonImage.sprite;

			string _clear = csPlayerSecure.GetInstance().GetString(mListKey + "_Clear_State");
			if (_clear == "Y")
			{
				mNoClearObj.SetActive(false);
				mClearObj.SetActive(true);
			}
			else
			{
				
				mNoClearObj.SetActive(true);
				mClearObj.SetActive(false);
				mLevelText.text = csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_WantedDungeon, mListKey, "level");
			}
		}
	}

	public bool IsEnableMove()
	{
		return true;
	}

	#endregion

	#region Event

	public void SpecailSetting()
	{
		string _clear = csPlayerSecure.GetInstance().GetString(mListKey + "_Clear_State");
		if(_clear == "Y")
		{
			mEventObj.transform.parent.gameObject.SetActive(true);
		}
		else
		{
			mEventObj.transform.parent.gameObject.SetActive(false);
		}
	}

	#endregion
}
