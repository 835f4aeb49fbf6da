/*
 * Runs the mine tutorial once, as nested callbacks: each help popup, when done, shows a copy of a
 * real UI object over a dimming background, and each click on that copy hides it and moves on to
 * the next popup or copy. Two of the highlighted objects belong to the csPopupMinerList that is
 * the current popup of csGameController's popup controller; the others are set on this component.
 * The chain ends by loading the village scene. ShowDuplicateObject and HideTutoObject manage the
 * single current copy that every step shares.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class csTutorialMine : MonoBehaviour
{
    
    public Image mTutoBackgroud;
    public GameObject mCurrentObject; 
    public GameObject mCursorNoneBackground; 
    
    
    /// <summary>
    /// Passed, with mInGameCamera, to the position tracker added to the miner-list copy.
    /// </summary>
    public RectTransform mCurrentCanvas;
    public Camera mInGameCamera;
    
    [Header("튜토리얼 Objects")]
    public GameObject mTutoEventObject_1;
	public GameObject mTutoEventObject_2;
    
    public delegate void EventListener();
    
    
    // Use this for initialization
    void Start ()
    {
        // The flag is written as "N" before the tutorial starts, so any other stored value starts
        // it once and later loads skip it.
        string tIsTutorial = csPlayerSecure.GetInstance().GetString("IsPlayingTuto_Mine"); 
        if(tIsTutorial != "N")
        {
            csPlayerSecure.GetInstance().SetString("IsPlayingTuto_Mine", "N"); 
            StartMineTutorial(); 
        }
    }
    
    /// <summary>
    /// Step order: Text906, copy of mTutoEventObject_1, Text907 and Text908, the miner list's
    /// mTutoEventObject_2 and then mTutoEventObject_3, Text909, a copy of this component's
    /// mTutoEventObject_2, Text910, then the village scene. Each copy's click handler first hides
    /// that copy.
    /// </summary>
    public void StartMineTutorial()
    {
        List<string> tTutoString = new List<string>{LO.UILabelString("Text906")};
        csMineController.GetMineController().mTutoPopupController.ShowPopupHelper(tTutoString, ()=>{

            ShowDuplicateObject(mTutoEventObject_1, true, true, delegate()
                {   
                    HideTutoObject(); 
                    List<string> tTutoString2 = new List<string>{LO.UILabelString("Text907"),LO.UILabelString("Text908")};
                    
                    csMineController.GetMineController().mTutoPopupController.ShowPopupHelper(tTutoString2, ()=>
                        { 
                      
                            // Read once when the second popup finishes; the two later steps use
                            // this captured object, so the miner list must be the current popup at
                            // this point.
                            GameObject currentPopupObject = csGameController.GetGameController().mPopupController.mCurrentPopup; 
                            
                            ShowDuplicateObject(currentPopupObject.GetComponent<csPopupMinerList>().mTutoEventObject_2, true, true, delegate()
                                {
                                    HideTutoObject(); 
                                      ShowDuplicateObject(currentPopupObject.GetComponent<csPopupMinerList>().mTutoEventObject_3, true, true, delegate()
                                            {
                                                HideTutoObject(); 
                                                SettingGoldBox(); 
                                                
                                                List<string> tTutoString3 = new List<string>{LO.UILabelString("Text909")};
                                                
                                                csMineController.GetMineController().mTutoPopupController.ShowPopupHelper(tTutoString3, ()=>
                                                {
                                                    
                                                    
                                                     ShowDuplicateObject(mTutoEventObject_2, true, true, delegate()
                                                        {  
                                                            HideTutoObject(); 
                                                            List<string> tTutoString4 = new List<string>{LO.UILabelString("Text910")};
                                                            
                                                            
                                                            csMineController.GetMineController().mTutoPopupController.ShowPopupHelper(tTutoString4, ()=>
                                                            {
                                                                  csMineController.GetMineController().MoveScene("SceneVillage"); 
                                                            }); 
                                                        }); 
                                                    
                                                    });
                                                
                                            });
                                });
                            
                            
                            
                            // Runs right after the copy is created, so mCurrentObject is the
                            // miner-list copy. It is moved to the world origin and given a
                            // csUIPositionTrackerIngame with the canvas, the in-game camera and
                            // the original object as target; later copies get no tracker.
                            mCurrentObject.transform.position = Vector3.zero; 
                            
                            csUIPositionTrackerIngame tPosTracker = mCurrentObject.AddComponent<csUIPositionTrackerIngame>(); 
                            tPosTracker.mCurrentCanvas = mCurrentCanvas; 
                            tPosTracker.mInGameCamera = mInGameCamera;
                            tPosTracker.mTargetObject = currentPopupObject.GetComponent<csPopupMinerList>().mTutoEventObject_2; 
                            
                            RectTransform mTransform = mCurrentObject.GetComponent<RectTransform>(); 
                            // Centre anchors make the copy's anchored position measured from the
                            // centre of its parent.
                            mTransform.anchorMin = new Vector2(0.5f, 0.5f); 
                            mTransform.anchorMax = new Vector2(0.5f, 0.5f); 
                            
                        });
                    
                }); 
        });
              
    }
   
    public void SettingGoldBox()
    {
   
    }
  
    
    /// <summary>
    /// Destroys the previous copy, shows the background as the last sibling and clones _oriObject
    /// under it, keeping its world position. With _isUserDefaultAction and a Button, clicks call
    /// _listener; otherwise the copy's Image and Text components, inactive ones included, stop
    /// taking raycasts.
    /// </summary>
    public void ShowDuplicateObject(GameObject _oriObject, bool _useCursor = false, bool _isUserDefaultAction = false, EventListener _listener = null)
    {
        if(mCurrentObject != null)
        {
            GameObject.Destroy(mCurrentObject); 
        }
        
        mTutoBackgroud.gameObject.SetActive(true); 
        mTutoBackgroud.transform.parent = mTutoBackgroud.transform.parent; 
        mTutoBackgroud.transform.SetAsLastSibling();
        
        mCurrentObject = (GameObject)Instantiate(_oriObject, mTutoBackgroud.transform, true); 
        
        Debug.Log("ShowDuplicateObject"); 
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
        
         // The cursor is added only when _useCursor is true; every call in this class passes true.
         if(_useCursor == true)
        {
            GameObject tCursor = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("TutorialCursor", "/UI"); 
            tCursor.transform.parent = mCurrentObject.transform;
            tCursor.transform.localPosition = Vector3.zero;
            tCursor.transform.localScale = Vector3.one;
        }
    }
    
    
    /// <summary>
    /// Hides the background and destroys the current copy; each click handler calls this before
    /// showing the next popup or copy.
    /// </summary>
    public void HideTutoObject()
    {
        mTutoBackgroud.gameObject.SetActive(false); 
        
        if(mCurrentObject != null)
        {
            GameObject.Destroy(mCurrentObject); 
        }
    }
    
}
