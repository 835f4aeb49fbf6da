/*
 * Runs the story scene: Start fades the screen in, applies the saved music and effect on/off
 * settings, plays the story music and shows the left character and the king. One second later it
 * opens a scripted conversation. Closing that conversation loads the village scene.
 * ShowTutorialEvent_1 instead shows a single helper message, then fades out and loads the play
 * scene. DelayAfterAction runs a callback after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class csStoryGameController : csGameController 
{
	public Animator mFadeCoverAnimator;
	public GameObject mExclamationMark;
	public GameObject mLeftCharEdan;
	public GameObject mRightBoxObject;
	public GameObject mRightKingObject;


	void Start () 
	{
		mFadeCoverAnimator.SetTrigger( "fadein" );

		// An empty saved value counts as on, so a player with no stored setting hears music. Any
		// value other than "Y" mutes the category at volume 0.
		string _BGM_STATE = csPlayerSecure.GetInstance ().GetString ("BGM_STATE");
		if(_BGM_STATE == "Y" || _BGM_STATE == string.Empty)
		{
			AudioController.SetCategoryVolume("BGM", 1.0f);
		}
		else
		{
			AudioController.SetCategoryVolume("BGM", 0.0f);
		}

		string _EFF_STATE = csPlayerSecure.GetInstance ().GetString ("EFF_STATE");
		if(_EFF_STATE == "Y" || _EFF_STATE == string.Empty)
		{
			AudioController.SetCategoryVolume("EFFECT", 1.0f);
		}
		else
		{
			AudioController.SetCategoryVolume("EFFECT", 0.0f);
		}

		csBGMManager.PlayBGM ("BGM_00_Story");

		mExclamationMark.SetActive (false);
		mLeftCharEdan.SetActive (true);
		mRightBoxObject.SetActive (false);
		mRightKingObject.SetActive (true);

		// Invoke looks the method up by its name string, so renaming ShowTutorialEvent_2 makes
		// this call fail at run time, not at compile time.
		Invoke ("ShowTutorialEvent_2", 1.0f);

		// The story flag is written when the scene starts, before the conversation has been seen
		// or closed.
		csPlayerSecure.GetInstance ().SetString ("GetStoryModeType", "DONE");
	}

	public void ShowTutorialEvent_1()
	{
		mExclamationMark.SetActive (true);

		List< string > _messageList = new List<string> ();
		_messageList.Add (LO.UILabelString ("Text744"));

		// The close callback sets the fade-out trigger before calling MoveScene.
		mPopupController.ShowPopupHelper ( _messageList, ()=>
		{
			mFadeCoverAnimator.SetTrigger( "fadeout" );
			MoveScene("ScenePlayGame");
		}
		, "Hero_56");
	}

	public void ShowTutorialEvent_2()
	{
		mExclamationMark.SetActive (true);

		// Entries are shown in list order. Type_Left and Type_Right pick which side each line
		// appears on.
		List< csPopupStoryConversation.Data > _messageList = new List< csPopupStoryConversation.Data> ();
		_messageList.Add ( csPopupStoryConversation.Data.CreateData( LO.UILabelString ("Text859"), csPopupStoryConversation.Data.Type.Type_Left ) );
		_messageList.Add ( csPopupStoryConversation.Data.CreateData( LO.UILabelString ("Text860"), csPopupStoryConversation.Data.Type.Type_Right ) );
		_messageList.Add ( csPopupStoryConversation.Data.CreateData( LO.UILabelString ("Text861"), csPopupStoryConversation.Data.Type.Type_Right ) );
		_messageList.Add ( csPopupStoryConversation.Data.CreateData( LO.UILabelString ("Text862"), csPopupStoryConversation.Data.Type.Type_Left ) );
		_messageList.Add ( csPopupStoryConversation.Data.CreateData( LO.UILabelString ("Text863"), csPopupStoryConversation.Data.Type.Type_Right ) );
		_messageList.Add ( csPopupStoryConversation.Data.CreateData( LO.UILabelString ("Text864"), csPopupStoryConversation.Data.Type.Type_Left ) );
		_messageList.Add ( csPopupStoryConversation.Data.CreateData( LO.UILabelString ("Text865"), csPopupStoryConversation.Data.Type.Type_Right ) );
		_messageList.Add ( csPopupStoryConversation.Data.CreateData( LO.UILabelString ("Text866"), csPopupStoryConversation.Data.Type.Type_Left ) );

		mPopupController.ShowPopupConversation ( "Hero_56", LO.UILabelString ("Text59"), "King_Illust", LO.UILabelString ("Text1750") , _messageList, ()=>
		{
			MoveScene("SceneVillage");
		}
		);
	}

	/// <summary>
	/// Waits _delay seconds of scaled game time, then calls _listener once. It runs only when
	/// started with StartCoroutine.
	/// </summary>
	IEnumerator DelayAfterAction( float _delay, ActionListener _listener )
	{
		yield return new WaitForSeconds( _delay );
		_listener ();
	}

	public delegate void ActionListener();
}
