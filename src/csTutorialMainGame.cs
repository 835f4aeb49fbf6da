/*
 * Runs the main-game tutorial as a chain of steps. Each step shows a copy of a real UI object
 * above a dimming background, and a step is completed by calling TutorialActionDone with the value
 * held in mWaitTutoState. StartTutorialMainGame shows the first copy. Each later step hides the
 * current copy and shows localized help text through the popup controller; the popup's callback
 * then shows the next copy and records the next awaited step. The last step loads the story or
 * village scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class csTutorialMainGame : MonoBehaviour
{
    public enum MainGameTuto
    {
        MainGameTuto_Introuduce_Default,
        MainGameTuto_Introuduce_1,
        MainGameTuto_Introuduce_2,
        MainGameTuto_Introuduce_3,
    }
    /// <summary>
    /// Step that ButtonActionDefault will complete; it is updated each time a new copy is shown.
    /// </summary>
    public MainGameTuto mWaitTutoState; 
    
    public Image mTutoBackgroud;
    public GameObject mCurrentObject; 
    public GameObject mCursorNoneBackground; 
    
    public GameObject mMainEventObject_1;
	public GameObject mMainEventObject_2;
	public GameObject mMainEventObject_3;
    
    public delegate void EventListener();
    
    /// <summary>
    /// Only one copy exists at a time, since the previous one is destroyed first. Instantiate with
    /// worldPositionStays true keeps the copy at the original's world position while parenting it
    /// under the background, so it appears over the real object.
    /// </summary>
    public void ShowDuplicateObject(GameObject _oriObject, bool _useCursor = false, bool _isUserDefaultAction = false, EventListener _listener = null)
    {
        if(mCurrentObject != null)
        {
            GameObject.Destroy(mCurrentObject); 
        }
        
        mTutoBackgroud.gameObject.SetActive(true); 
        mTutoBackgroud.transform.parent = mTutoBackgroud.transform.parent; 
        // As the last sibling, the background and the copy under it are drawn above its sibling
        // UI.
        mTutoBackgroud.transform.SetAsLastSibling();
        
        mCurrentObject = (GameObject)Instantiate(_oriObject, mTutoBackgroud.transform, true); 
        
        Debug.Log("ShowDuplicateObject"); 
        // With _isUserDefaultAction and a Button on the copy, a click calls _listener. Otherwise
        // every Image and Text in the copy, inactive children included, stops taking raycasts, so
        // the copy can only be seen.
        if(_isUserDefaultAction == true)
        {
            Button tObjectButton = mCurrentObject.GetComponent<Button>(); 
            if(tObjectButton != null)
            {
                mCurrentObject.GetComponent<Button>().onClick.AddListener(delegate()
                    {
                       
                        if(_listener != null)
						{
							_listener();
						}
                    });
            }
            else
            {
                Transform[] tChildArray = mCurrentObject.GetComponentsInChildren<Transform>(true);
                foreach(Transform tChild in tChildArray)
                {
                    Image tChildImage = tChild.GetComponent<Image>();
                    Text tChildText = tChild.GetComponent<Text>(); 
                    
                    if(tChildImage != null)
                    {
                        tChildImage.raycastTarget = false; 
                    }
                    if(tChildText != null)
                    {
                        tChildText.raycastTarget = false; 
                    }
                }
            }
        }
        else
        {
            Transform[] tChildArray = mCurrentObject.GetComponentsInChildren<Transform>(true);
            foreach(Transform tChild in tChildArray)
            {
                Image tChildImage = tChild.GetComponent<Image>();
                Text tChildText = tChild.GetComponent<Text>(); 
                
                if(tChildImage != null)
                {
                    tChildImage.raycastTarget = false; 
                }
                if(tChildText != null)
                {
                    tChildText.raycastTarget = false; 
                }
            }
        }
        
        // The tutorial cursor is attached on every call, centred on the copy at unit scale.
        GameObject tCursor = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("TutorialCursor", "/UI"); 
        tCursor.transform.parent = mCurrentObject.transform;
        tCursor.transform.localPosition = Vector3.zero;
        tCursor.transform.localScale = Vector3.one;
    }
    
	public void HideTutoObject()
	{
        mTutoBackgroud.gameObject.SetActive(false); 
        
        // The field keeps referencing the destroyed copy; Unity's overloaded null check reports it
        // as null once destruction has happened.
        if(mCurrentObject != null)
        {
            GameObject.Destroy(mCurrentObject); 
        }
	}
    
    /// <summary>
    /// Completes whichever step is awaited; it takes no argument, so it can be bound to a UI button
    /// event.
    /// </summary>
    public void ButtonActionDefault()
	{
		Debug.Log("ButtonActionDefault"); 
		csBGMManager.PlayEffect("Sound_Button00");
		TutorialActionDone(mWaitTutoState); 
	}
    
    public void StartTutorialMainGame()
    {
        // The listener passed is empty, so the click handler added to the copy does nothing by
        // itself.
        ShowDuplicateObject(mMainEventObject_1, true, true, delegate()
            {
            });
        mWaitTutoState = MainGameTuto.MainGameTuto_Introuduce_Default;
    }
    
    /// <summary>
    /// Each branch handles the step that just completed: Default and Introduce_1 show the next copy
    /// in the popup callback, Introduce_2 changes scene, and Introduce_3 does nothing.
    /// </summary>
    public void TutorialActionDone(MainGameTuto _tutoState)
    {
        if(_tutoState == MainGameTuto.MainGameTuto_Introuduce_Default)
        {
          	HideTutoObject();
			List<string> tTutoString = new List<string>{LO.UILabelString("Text749")};
            csMainGameController.GetGameController().mPopupController.ShowPopupHelper(tTutoString, ()=>{

                ShowDuplicateObject(mMainEventObject_2, true, true, delegate()
                    {
                    });
                mWaitTutoState = MainGameTuto.MainGameTuto_Introuduce_1; 
            });
        }
        else if(_tutoState == MainGameTuto.MainGameTuto_Introuduce_1)
        {
            
            HideTutoObject(); 
			List<string> tTutoString = new List<string>{LO.UILabelString("Text750"), LO.UILabelString("Text751")};
            csMainGameController.GetGameController().mPopupController.ShowPopupHelper(tTutoString, ()=>{
                
                // The third copy is shown without the default action, so its raycasts are turned
                // off.
                ShowDuplicateObject(mMainEventObject_3, true, false, delegate()
                    {
                    });
				mWaitTutoState = MainGameTuto.MainGameTuto_Introuduce_2;
            });

        }
        else if(_tutoState == MainGameTuto.MainGameTuto_Introuduce_2)
        {
			// The story scene is chosen until the stored story mode type is "DONE"; after that,
			// the village scene.
			string tStoryModeType = csPlayerSecure.GetInstance().GetString("GetStoryModeType");
			if(tStoryModeType != "DONE")
				csMainGameController.GetGameController().MoveScene("SceneStory");
			else
				csMainGameController.GetGameController().MoveScene("SceneVillage");
        }
		else if(_tutoState == MainGameTuto.MainGameTuto_Introuduce_3)
        {
        }
    }
}
