/*
 * Runs the in-game tutorial as a chain of steps. StartTutorialPlayGame shows intro popups, points
 * a cursor at the right button and sets the first awaited step. Each call to TutorialActionDone
 * with a finished step then shows popups and subtext, moves the cursor or camera, and stores the
 * next step in mWaitTutoState. A two-second Invoke of HideCursor removes each cursor. The final
 * step loads SceneStory.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class csTutorialPlayGame : MonoBehaviour
{
	#region define
	
	/// <summary>
	/// Steps in tutorial order. Nothing means no step is awaited.
	/// </summary>
	public enum PlayGameTuto {
		PlayGameTuto_MoveRightDone = 0,
		PlayGameTuto_MoveLeftDone,
		PlayGameTuto_MoveJump,
		PlayGameTuto_MonsterCreateMoveBox,
		PlayGameTuto_Attack,
		PlayGameTuto_AttackChageKill,
		PlayGameTuto_Nothing,
	};
	/// <summary>
	/// Holds the step the tutorial is waiting for. The MoveJump, MonsterCreateMoveBox and Attack
	/// branches act only when this equals the reported step. The other branches ignore it.
	/// </summary>
	public PlayGameTuto 		mWaitTutoState = PlayGameTuto.PlayGameTuto_Nothing;
	
	public delegate void		EventListener();
	
	#endregion
	
	#region Object Area 
	
	//TutoBackground
	public Image				mTutoBackgroud;
	/// <summary>
	/// Highlighted copy of a UI object. ShowDuplicateObject replaces it and HideTutoObject destroys
	/// it.
	/// </summary>
	public GameObject			mCurrentObject = null;
	
	/// <summary>
	/// Cursor shown without the dim background. HideCursor destroys it and sets the field to null,
	/// so a second HideCursor does nothing.
	/// </summary>
	public GameObject			mCursorNoneBackground = null;
	public GameObject 			mLeftBtnObject = null;
	public GameObject 			mRightBtnObject = null;
	public GameObject			mAttackBtnObject = null;
	
	public GameObject			mMovePosition_1 = null;
	public GameObject			mMovePosition_2 = null;
	
	public GameObject			mTextBaseObject = null;
	public Text					mSubText;
	#endregion
	
	#region method Area
	
	private static csPopupHelperMessage.MessageShowDone aid;

	/// <summary>
	/// Destroys any earlier copy first so at most one highlighted copy exists. Then it raises the
	/// background and clones _oriObject under it, so the copy draws above the dim layer.
	/// </summary>
	public void	ShowDuplicateObject(GameObject _oriObject, bool _useCursor = false, EventListener _listener = null)
	{
		if(mCurrentObject != null)
		{
			Destroy(mCurrentObject);
		}
		
		mTutoBackgroud.gameObject.SetActive(true);
		mTutoBackgroud.transform.parent = mTutoBackgroud.transform.parent;
		// Moving the background to the last sibling draws it over its siblings.
		mTutoBackgroud.transform.SetAsLastSibling();
		
		// Passing true keeps the clone at the original's world position even though it has a new
		// parent.
		mCurrentObject = Instantiate(_oriObject, mTutoBackgroud.transform, true) as GameObject;
		
		Debug.Log("ShowDuplicateObject");

		// If the original has no Button, GetComponent returns null and this line throws. A click
		// forwards to _listener only when one was given.
		mCurrentObject.GetComponent<Button>().onClick.AddListener(()=>{
			if(_listener != null)
				_listener();
		});
		
		if(_useCursor == true)
		{
			// The cursor becomes a child of the copy, so destroying the copy also removes it.
			GameObject cursor = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("TutorialCursor", "/UI");
			cursor.transform.parent = mCurrentObject.transform;
			cursor.transform.localPosition = Vector3.zero;
			cursor.transform.localScale = Vector3.one;
		}
	}
	
	public void HideTutoObject()
	{
		mTutoBackgroud.gameObject.SetActive(false);
		
		if(mCurrentObject != null)
		{
			Destroy(mCurrentObject);
		}
	}
	
	/// <summary>
	/// Creates a cursor from the prefab, or reuses _recycleCursor. Either way the field points at
	/// it so HideCursor can remove it, and it is centred on _parentObject.
	/// </summary>
	public void ShowCursor(GameObject _parentObject, GameObject _recycleCursor = null)
	{
		if(_recycleCursor == null)
		{
			mCursorNoneBackground = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("TutorialCursor", "/UI");
			mCursorNoneBackground.transform.parent = _parentObject.transform;
		}
		else
		{
			mCursorNoneBackground = _recycleCursor;
			mCursorNoneBackground.transform.parent = _parentObject.transform;
		}
		
		mCursorNoneBackground.transform.localPosition = Vector3.zero;
		mCursorNoneBackground.transform.localScale = Vector3.one;
	}
	
	public void HideCursor()
	{
		if(mCursorNoneBackground != null)
		{
			Destroy(mCursorNoneBackground);
			mCursorNoneBackground = null;
		}
	}

	public void ShowSubText(string _text)
	{
		Debug.Log("ShowSubText");
		// Moving the subtext to the last sibling draws it over the other siblings.
		mTextBaseObject.transform.SetAsLastSibling();
		mTextBaseObject.SetActive(true);
		mSubText.text = _text;
	}

	public void HideSubText()
	{
		mTextBaseObject.SetActive(false);
	}
	#endregion
	
	void Update () 
	{
	
	}

	#region method Tutorial PlayGame 
	public void StartTutorialPlayGame()
	{
		List<string> aList = new List<string>();
		
		aList.Add(LO.UILabelString("Text752"));
		aList.Add(LO.UILabelString("Text753"));
		aList.Add(LO.UILabelString("Text1113"));
		aList.Add(LO.UILabelString("Text756"));
		
		// Everything in the callback runs only after the four popups are dismissed.
		csPlayGameController.GetGameController().mPopupController.ShowPopupHelper(aList, new csPopupHelperMessage.MessageShowDone(()=>{
			Debug.Log("StartTutorialPlayGame");
			ShowCursor(mRightBtnObject);
			// HideCursor is invoked by name, so renaming the method breaks this timer.
			Invoke("HideCursor", 2.0f);
			HideTutoObject();
			mMovePosition_1.GetComponent<csTutorialInGameArrow>().Init();
			mMovePosition_1.SetActive(true);

			mWaitTutoState = PlayGameTuto.PlayGameTuto_MoveRightDone;
			ShowSubText(LO.UILabelString("Text805"));
		}), string.Empty);
	}
	
	public void TutorialActionDone(PlayGameTuto _tutoState)
	{
		if(_tutoState == PlayGameTuto.PlayGameTuto_MoveRightDone)
		{
			// The cursor moves to the left button. A pending HideCursor timer is cancelled first,
			// so it cannot remove the new cursor before its full two seconds.
			HideCursor();
			ShowCursor(mLeftBtnObject);
			if(IsInvoking("HideCursor"))
				CancelInvoke("HideCursor");
			Invoke("HideCursor", 2.0f);

			mMovePosition_2.GetComponent<csTutorialInGameArrow>().Init();
			mMovePosition_2.SetActive(true);

			mWaitTutoState = PlayGameTuto.PlayGameTuto_MoveLeftDone;
			ShowSubText(LO.UILabelString("Text806"));
		}
		else if(_tutoState == PlayGameTuto.PlayGameTuto_MoveLeftDone)
		{
			// The MoveJump state is set only in the popup callback. A MoveJump report made while
			// these popups are open is therefore ignored.
			List<string> aList = new List<string>();
			
			aList.Add(LO.UILabelString("Text1114"));
			aList.Add(LO.UILabelString("Text757"));

			csPlayGameController.GetGameController().mPopupController.ShowPopupHelper(aList, new csPopupHelperMessage.MessageShowDone(()=>{
				Debug.Log("StartTutorialPlayGame");

				ShowSubText(LO.UILabelString("Text807"));
				mWaitTutoState = PlayGameTuto.PlayGameTuto_MoveJump;
				HideCursor();
				ShowCursor(mRightBtnObject);
				if(IsInvoking("HideCursor"))
					CancelInvoke("HideCursor");
				Invoke("HideCursor", 2.0f);
			}), string.Empty);
		}
		else if(_tutoState == PlayGameTuto.PlayGameTuto_MoveJump)
		{
			// The subtext is hidden even when MoveJump is not the awaited step.
			HideSubText();
			if(mWaitTutoState == PlayGameTuto.PlayGameTuto_MoveJump)
			{
				HideSubText();
				List<string> aList = new List<string>();
				
				aList.Add(LO.UILabelString("Text758"));
				csPlayGameController.GetGameController().mPopupController.ShowPopupHelper(aList, new csPopupHelperMessage.MessageShowDone(()=>{
					mWaitTutoState = PlayGameTuto.PlayGameTuto_MonsterCreateMoveBox;
					// A tutorial monster spawns at the right side. The camera follows only the
					// monster and the joystick is turned off so the player cannot move meanwhile.
					GameObject monster = csMonsterFactoryController.GetMonsterFactoryController().CreateMonster("Monster04", "1", csMonsterFactoryController.CreatePosType.CreatePosType_SideRight, csMonsterBase.MonsterType.MonsterType_Tutorial, false);

					csPlayGameController.GetGameController().mCameraController.mProcamera2d.RemoveAllCameraTargets(0f);
					csPlayGameController.GetGameController().mCameraController.mProcamera2d.AddCameraTarget(monster.transform);

					csPlayerController.GetInstance().mJoystickController.SetEnableJoystick(false);

				}), string.Empty);
			}
		}
		else if(_tutoState == PlayGameTuto.PlayGameTuto_MonsterCreateMoveBox)
		{
			if(mWaitTutoState == PlayGameTuto.PlayGameTuto_MonsterCreateMoveBox)
			{
				List<string> aList = new List<string>();
				
				aList.Add(LO.UILabelString("Text811"));
				// The state advances before the popup opens, so a repeated report while it is open
				// does nothing.
				mWaitTutoState = PlayGameTuto.PlayGameTuto_Attack;
				csPlayGameController.GetGameController().mPopupController.ShowPopupHelper(aList, new csPopupHelperMessage.MessageShowDone(()=>{
					Debug.Log("StartTutorialPlayGame");
				
					// The camera goes back to the player character and the joystick is turned back
					// on.
					csPlayGameController.GetGameController().mCameraController.mProcamera2d.RemoveAllCameraTargets(0f);
					csPlayGameController.GetGameController().mCameraController.mProcamera2d.AddCameraTarget(csPlayerController.GetInstance().GetMainCharacter(csHPBase.CharacterType.CharacterType_Player).transform);
				
					ShowSubText(LO.UILabelString("Text809"));
					csPlayerController.GetInstance().mJoystickController.SetEnableJoystick(true);
				}), string.Empty);
			}
		}
		else if(_tutoState == PlayGameTuto.PlayGameTuto_Attack)
		{
			if(mWaitTutoState == PlayGameTuto.PlayGameTuto_Attack)
			{
				List<string> aList = new List<string>();
				
				aList.Add(LO.UILabelString("Text1115"));
				aList.Add(LO.UILabelString("Text760"));
				mWaitTutoState = PlayGameTuto.PlayGameTuto_AttackChageKill;
				csPlayGameController.GetGameController().mPopupController.ShowPopupHelper(aList, new csPopupHelperMessage.MessageShowDone(()=>{
					Debug.Log("StartTutorialPlayGame");
					ShowSubText(LO.UILabelString("Text810"));
				}), string.Empty);
			}
		}
		else if(_tutoState == PlayGameTuto.PlayGameTuto_AttackChageKill)
		{
			// Resets the state so the guarded branches stop reacting, then leaves for SceneStory
			// once the four popups are dismissed.
			mWaitTutoState = PlayGameTuto.PlayGameTuto_Nothing;
			
			HideCursor();
			
			List<string> aList = new List<string>();
			
			aList.Add(LO.UILabelString("Text1116"));
			aList.Add(LO.UILabelString("Text761"));
			aList.Add(LO.UILabelString("Text1117"));
			aList.Add(LO.UILabelString("Text762"));
			csPlayGameController.GetGameController().mPopupController.ShowPopupHelper(aList, new csPopupHelperMessage.MessageShowDone(()=>{
				csPlayGameController.GetGameController().MoveScene("SceneStory"); 
			}), string.Empty);
		} 
	}
	#endregion
}
