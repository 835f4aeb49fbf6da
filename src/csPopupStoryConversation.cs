/*
 * Runs a two-character story dialogue popup. ShowMessagePopup copies a queue of Data entries, sets
 * both illustrations and shows the first message; each MessageButtonAction then pops the next one.
 * The speaking side's illustration is drawn at full brightness and the other is dimmed to half.
 * StartAnimationDone clears the label and starts a repeating 0.01 s invoke of TryToShowString,
 * which types mCurrentString into the label one step at a time and reveals bracketed tags in a
 * single step. When the queue is empty, the label is hidden, OnMessageShowDone is called and the
 * popup closes through the base class.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class csPopupStoryConversation : csPopupBase
{
	/// <summary>
	/// One queued line of dialogue, plus the side whose illustration is highlighted while it shows.
	/// </summary>
	public class Data
	{
		public enum Type
		{
			Type_Left,
			Type_Right
			
		}

		public string		mMessage 	= null ;
		public Type 		mType		= Type.Type_Left;
		
		public static Data CreateData(string _message,Type _type)
		{
			Data newData = new Data() ;
			newData.mMessage = _message ;
			newData.mType = _type ;

			return newData ;
		}
	}
	
	public Image					mIllustImage_Left = null ;
	public Text						mCharName_Left = null ;
	public Image					mIllustImage_Right = null ;
	public Text						mCharName_Right = null ;
	
	public Text						mMessageLabel = null ;

	public List<Data>				mMessageContainer = new List<Data>() ;

	public string					mCurrentString		= string.Empty;
	public string					tempString			= string.Empty;

	public Coroutine				mLoopCycle		= null ;

	public delegate					void MessageShowDone();			//	메세지의 기본 출력이 끝났을경우
	public MessageShowDone			OnMessageShowDone ;				

	public void MessageButtonAction()
	{
		this.ShowMessage();

	}

	public void StartAnimationDone()
	{
		this.mMessageLabel.text = string.Empty ;

		if( this.IsInvoking("TryToShowString") == true )
		{
			this.CancelInvoke("TryToShowString");
		}

		// Cancelling first keeps a single repeating typer running; starting from an empty label
		// makes it reveal the current message from its first character.
		this.InvokeRepeating("TryToShowString", 0.01f, 0.01f);

	}

	/// <summary>
	/// Reveals one more character of the current message per call. It returns false while a message
	/// is shown, and true once none remains.
	/// </summary>
	public bool TryToShowString()
	{

		Text		msgLabel = ( Text )this.mMessageLabel ;
		// The label's current text length serves as the cursor, so the reveal depends on nothing
		// else changing the label between calls.
		if( this.mCurrentString.Length > 0 )
		{
			this.tempString = msgLabel.text ;

			if( this.tempString.Length < this.mCurrentString.Length )
			{
				string updateString = string.Empty ;
				string lastChar = this.mCurrentString.Substring( this.tempString.Length , 1 ) ;

				// If the character 7 ahead is "]", an 8-character tag is revealed at once. E.g.
				// with cursor 4 on "Hi, [ff0000]x", index 11 is "]", so the label jumps to the
				// first 12 characters. The 3-character form is only checked when fewer than 8
				// characters remain; with 8 or more left and no "]" at offset 7, only the "[" is
				// added.
				if( lastChar == "[" )
				{
					if( ( this.tempString.Length + 8 ) <= this.mCurrentString.Length )
					{
						string lastCharEnd = this.mCurrentString.Substring( this.tempString.Length + 7 , 1 ) ;
						if( lastCharEnd == "]" )
						{
							updateString = this.mCurrentString.Substring( 0 , ( this.tempString.Length + 8 ) ) ;
						}
						else
						{
							updateString = this.mCurrentString.Substring( 0 , ( this.tempString.Length + 1 ) ) ;
						}
					}
					else if( ( this.tempString.Length + 3 ) <= this.mCurrentString.Length )
					{
						string lastChar2 = this.mCurrentString.Substring( this.tempString.Length + 2 , 1 ) ;
						if( lastChar2 == "]" )
						{
							updateString = this.mCurrentString.Substring( 0 , ( this.tempString.Length + 3 ) ) ;
						}
						else
						{
							updateString = this.mCurrentString.Substring( 0 , ( this.tempString.Length + 1 ) ) ;
						}
					}
					else
					{
						updateString = this.mCurrentString.Substring( 0 , ( this.tempString.Length + 1 ) ) ;
					}
				}
				else
				{
					updateString = this.mCurrentString.Substring( 0 , ( this.tempString.Length + 1 ) ) ;
				}

				msgLabel.text = updateString ;
			}

			// A fully typed message still returns false. This returns true only after ShowMessage
			// clears mCurrentString at the end of the queue.
			return false ;
		}

		return true ;
	}

	public void ShowMessagePopup( csPopupController _popupController , string _leftIllust , string _leftName , string _rightIllust , string _rightName , List< csPopupStoryConversation.Data > _container , csPopupStoryConversation.MessageShowDone _listener=null)
	{
		SetPopup(_popupController);

		this.gameObject.SetActive(true);

		this.mMessageLabel.text = string.Empty ;

		this.mIllustImage_Left.sprite = csSpriteRESManager.GetInstance().GetSprite(_leftIllust) ;
		this.mIllustImage_Right.sprite = csSpriteRESManager.GetInstance().GetSprite(_rightIllust) ;


		// The caller's list is copied, so popping entries here leaves _container untouched.
		this.mMessageContainer.Clear() ;
		
		for( int index = 0 ; index < _container.Count ; index++ )
		{
			this.mMessageContainer.Add( _container[ index ] ) ;
		
		}

		this.ShowMessage() ;
		// Stored after the first message is shown; the listener runs when a later ShowMessage
		// finds the queue empty.
		this.OnMessageShowDone = _listener ;
		
	}

	public void ShowMessage()
	{
		if( this.mMessageContainer.Count > 0 )
		{
			// Entries are consumed from the front, so messages appear in list order.
			csPopupStoryConversation.Data	showData = this.mMessageContainer[ 0 ] ;

			if( showData.mType == Data.Type.Type_Left )
			{
				this.mIllustImage_Left.color = new Color(1.0f,1.0f,1.0f,1.0f);
				this.mIllustImage_Right.color = new Color(0.5f,0.5f,0.5f,1.0f);
			}
			else
			{
				this.mIllustImage_Left.color = new Color(0.5f,0.5f,0.5f,1.0f);
				this.mIllustImage_Right.color = new Color(1.0f,1.0f,1.0f,1.0f);
			}


			string showMessage = showData.mMessage ;
			this.mCurrentString = showMessage ;

			this.mMessageContainer.RemoveAt( 0 ) ;

			this.mMessageLabel.gameObject.SetActive( false ) ;
			// The full message is written at once here; the step-by-step reveal only happens after
			// StartAnimationDone clears the label.
			this.mMessageLabel.text = showMessage ;
			this.mMessageLabel.gameObject.SetActive( true ) ;
		}
		else
		{
			this.mMessageLabel.gameObject.SetActive( false ) ;
			this.mCurrentString = string.Empty ;
			this.PopupClose();
		}
	}

	
	/// <summary>
	/// Coroutine variant of the typer with 0.02 s real-time steps. It reads index 0 of the queue,
	/// so an entry must remain there. It loops until TryToShowString returns true, i.e. until
	/// mCurrentString is empty, and then clears mLoopCycle.
	/// </summary>
	IEnumerator				StartAnimationDoneTest()
	{
		int countTest = 0 ;
		this.mMessageLabel.text = string.Empty ;
		if( this.mMessageContainer[ 0 ].mType == Data.Type.Type_Left )
		{
			this.mIllustImage_Left.color = new Color(1.0f,1.0f,1.0f,1.0f);
			this.mIllustImage_Right.color = new Color(0.5f,0.5f,0.5f,1.0f);
		}
		else
		{
			this.mIllustImage_Left.color = new Color(0.5f,0.5f,0.5f,1.0f);
			this.mIllustImage_Right.color = new Color(1.0f,1.0f,1.0f,1.0f);
		}

		while( this.TryToShowString() == false )
		{
			yield return StartCoroutine( WaitForRealSeconds(0.02f) ) ;
		}
				
		this.mLoopCycle = null ;
	}

	/// <summary>
	/// Measured with Time.realtimeSinceStartup, so the wait ignores Time.timeScale and still ends
	/// while timeScale is 0.
	/// </summary>
	public static     IEnumerator WaitForRealSeconds( float delay )
	{
		float start = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup < start + delay)
		{
			yield return null;
		}
	}

	void					PopupClose()
	{
		if( this.OnMessageShowDone != null )
		{
			this.OnMessageShowDone() ;
		}

		// The listener is called before the popup is closed through the base class with false.
		this.ButtonActionClose( false ) ;
	}


}
