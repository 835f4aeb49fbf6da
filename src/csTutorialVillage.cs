/*
 * Runs the village tutorials as chains of callbacks. Start reads the stored stage from
 * csTutorialManager and launches one sequence: first hero pick with hero setup and the world map,
 * the wanted board, the lab, boss mode or the miner. Each step shows localized messages through
 * mTutoPopupController, then spotlights a UI element by cloning it onto the overlay with
 * ShowDuplicateObject, and moves on when that clone is clicked. Steps that wait for a press coming
 * from outside record it in mWaitTutoState, which ButtonActionBattle and ButtonTutoAction branch
 * on. Stages end by calling csTutorialManager.SetTutorialDone and loading a scene.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Lives on the scene object that GetInstance looks up; the inspector fields supply the overlay,
/// the village-level tutorial buttons and the first-login spotlight targets.
/// </summary>
public class csTutorialVillage : MonoBehaviour
{
    /// <summary>
    /// Sub-steps within a stage. Handlers act only when mWaitTutoState holds the value they check
    /// for; VillageGameTuto_Default matches no branch of ButtonTutoAction, so a call made while it
    /// is set does nothing.
    /// </summary>
    public enum VillageGameTuto
    {
        VillageGameTuto_Default = 0,
        VillageGameTuto_WorldMap_0,
        VillageGameTuto_WorldMap_1,
        VillageGameTuto_WorldMap_2,
        VillageGameTuto_WorldMap_3,
        VillageGameTuto_WorldMap_4,
        VillageGameTuto_King_1,
        VillageGameTuto_Wanted_1,
        VillageGameTuto_Wanted_2,
        VillageGameTuto_Wanted_3,
        VillageGameTuto_Wanted_4,
        VillageGameTuto_Wanted_5,
        VillageGameTuto_BossMode_1,
        VillageGameTuto_BossMode_2,
        VillageGameTuto_BossMode_3,
        VillageGameTuto_BossMode_4,
    }

    /// <summary>
    /// Callback type that ShowDuplicateObject hooks to the clone's Button; it takes no arguments,
    /// so each step captures the popups it needs in closures.
    /// </summary>
    public delegate void EventListener();

    /// <summary>
    /// Shows each message sequence; every step passes a list of strings from LO.UILabelString plus
    /// a callback that holds the next step.
    /// </summary>
    public csPopupController mTutoPopupController;

    /// <summary>
    /// Sub-step awaited from a press handled outside the current callback chain. It is written by
    /// the Start* methods and the popup callbacks, and read by ButtonActionBattle and
    /// ButtonTutoAction.
    /// </summary>
    public VillageGameTuto mWaitTutoState = VillageGameTuto.VillageGameTuto_Default;
    /// <summary>
    /// Overlay that ShowDuplicateObject switches on and parents every clone under; HideTutoObject
    /// switches it off.
    /// </summary>
    public Image mTutoBackgroud;
    /// <summary>
    /// The one live spotlight clone. Making a new one destroys the old one, and several steps read
    /// children or components of it right after ShowDuplicateObject returns.
    /// </summary>
    public GameObject mCurrentObject;
    public GameObject mCursorNoneBackground;

    [Header("영웅뽑기튜토")]
    public GameObject mMainEventObject_1;
    public GameObject mMainEventObject_2;
    public GameObject mMainEventObject_3;
    public GameObject mMainEventObject_4;

    /// <summary>
    /// Village-level buttons shown only for the current step; DefaultHideCustomBtn turns all six
    /// off, and callers then switch on the ones their step needs.
    /// </summary>
    public GameObject mTutoBtnBattle;
    public GameObject mTutoBtnDungeon;
    public GameObject mTutoBtnWannted;
    public GameObject mTutoBtnKing;
    public GameObject mTutoBtnBossMode;
    public GameObject mTutoBtnMine;

    /// <summary>
    /// Cursor shared by the village-button steps, created lazily from the TutorialCursor prefab and
    /// moved by reparenting. ButtonActionDungeon, ButtonActionBattle_Wanted and ButtonActionMine
    /// destroy it and set it to null, so the next step builds a fresh one.
    /// </summary>
    public GameObject mCustomCursor;

    public static csTutorialVillage _instance = null;
    public static csTutorialVillage GetInstance()
    {
        // Finds the GameController object on first use and caches its csTutorialVillage. If no
        // object has that name, GameObject.Find returns null and the GetComponent call throws.
        if (_instance == null)
        {
            GameObject gameObject = GameObject.Find("GameController");
            _instance = gameObject.GetComponent<csTutorialVillage>();
        }

        return _instance;
    }

    /// <summary>
    /// Clears the cached instance so a later GetInstance searches the scene again. Only a call with
    /// no arguments reaches this method; the Destroy(x) calls in this class resolve to Unity's
    /// Object.Destroy.
    /// </summary>
    void Destroy()
    {
        _instance = null;
    }

    private void Start()
    {
        // Starts at most one stage from the stored state. Any state not listed here starts nothing
        // and leaves the village as it is.
        csTutorialManager.EnableTutoralState state = csTutorialManager.CheckTutorialState();
        if( state == csTutorialManager.EnableTutoralState.EnableTutoralState_Default )
        {
            StartTuto_GetHero();
        }
        else if (state == csTutorialManager.EnableTutoralState.EnableTutoralState_Lev3)
        {
            StartTutorialLevel3();
        }
        else if (state == csTutorialManager.EnableTutoralState.EnableTutoralState_Lev5)
        {
            StartTutorialLevel5();
        }     
        else if(state == csTutorialManager.EnableTutoralState.EnableTutoralState_Lev8)
        {
            StartTutorialLevel8();
        }
        else if (state == csTutorialManager.EnableTutoralState.EnableTutoralState_Lev10)
        {
            StartTutorialMiner();
        }     
    }

    // 튜토 시작

    // 첫 접속하여 스타팅 영웅을 직업뽑기하기 튜토리얼
    public void StartTuto_GetHero()
    {
        // First-login sequence. Every ShowDuplicateObject call in it asks for a cursor and the
        // default action, so each nested step runs only once the player clicks the clone, and each
        // one opens with HideTutoObject to drop that clone and the overlay.
        List<string> messages = new List<string>();
        messages.Add(LO.UILabelString("Text763"));
        messages.Add(LO.UILabelString("Text765"));
        mTutoPopupController.ShowPopupHelper(messages, delegate ()
        {           
            ShowDuplicateObject(mMainEventObject_1, true, true, delegate ()
                    {
                        HideTutoObject();

                        List<string> messaage2 = new List<string>();
                        messaage2.Add(LO.UILabelString("Text766"));
                        messaage2.Add(LO.UILabelString("Text767"));
                        mTutoPopupController.ShowPopupHelper(messaage2, delegate ()
                        {
                            // Reads whatever popup is current once the messages finish and expects
                            // a csPopupHeroPickController on it. If no popup is open, the rest of
                            // the chain is never scheduled and the sequence stops here.
                            GameObject popupObject = csGameController.GetGameController().mPopupController.mCurrentPopup;

                            if (popupObject != null)
                            {
                                csPopupHeroPickController popupController = popupObject.GetComponent<csPopupHeroPickController>();

                                ShowDuplicateObject(popupController.mTutoBtnObject1, true, true, delegate ()
                                {
                                    HideTutoObject();
                                    Debug.Log("BTN 나폴레옹을 얻었습니다 팝업을 닫습니다.");

                                    // Here the current popup is expected to be a csPopupNotice,
                                    // while popupObject from the outer closure still points at the
                                    // hero-pick popup used in the steps below.
                                    GameObject popup = csGameController.GetGameController().mPopupController.mCurrentPopup;
                                    csPopupNotice noticeController = popup.GetComponent<csPopupNotice>();

                                    ShowDuplicateObject(noticeController.mTutoEventObject_1, true, true, delegate ()
                                    {
                                        HideTutoObject();

                                        // Switches the hero-pick popup from its letter view to its
                                        // result view directly, then spotlights the result panel.
                                        popupObject.GetComponent<csPopupHeroPickController>().mLetterObj.SetActive(false);
                                        popupObject.GetComponent<csPopupHeroPickController>().mResultObj.SetActive(true);

                                        ShowDuplicateObject(popupObject.GetComponent<csPopupHeroPickController>().mResultObj, true, true, delegate ()
                                        {
                                            HideTutoObject();

                                            // The Default stage is recorded as done here, midway
                                            // through, and MuteVillageBtn_Moment is set to Y. The
                                            // WorldMap_4 branch of ButtonTutoAction records
                                            // Default again and sets the flag back to N at the
                                            // very end.
                                            csTutorialManager.SetTutorialDone(csTutorialManager.EnableTutoralState.EnableTutoralState_Default);
                                            csPlayerSecure.GetInstance().SetString("MuteVillageBtn_Moment", "Y");

                                            // Closes the hero-pick popup through the reference
                                            // captured several callbacks earlier.
                                            popupObject.GetComponent<csPopupHeroPickController>().ButtonActionClose();

                                            List<string> messaage3 = new List<string>();
                                            messaage3.Add(LO.UILabelString("Text768"));

                                            mTutoPopupController.ShowPopupHelper(messaage3, delegate ()
                                            {
                                               ShowDuplicateObject(mMainEventObject_2, true, true, delegate ()
                                                {

                                                    HideTutoObject();

                                                    List<string> message4 = new List<string>();
                                                    message4.Add(LO.UILabelString("Text769"));
                                                    mTutoPopupController.ShowPopupHelper(message4, delegate ()
                                                    {
                                                        // Expects the hero-setting popup to be current now;
                                                        // as above, a null popup ends the chain without a
                                                        // message.
                                                        GameObject popupObject2 = csGameController.GetGameController().mPopupController.mCurrentPopup;

                                                        if (popupObject2 != null)
                                                        {
                                                            csPopupHeroSettingController settingController = popupObject2.GetComponent<csPopupHeroSettingController>();

                                                            GameObject tutoObject = settingController.mTutoCellObject;

                                                            ShowDuplicateObject(tutoObject, true, true, delegate ()
                                                            {
                                                                HideTutoObject();
                                                                // Two clicks in a row: first the highlighted cell,
                                                                // then the clone of the close button, before the
                                                                // next message appears.
                                                                ShowDuplicateObject(settingController.mCloseBtnObject, true, true, delegate ()
                                                                {
                                                                    HideTutoObject();

                                                                    List<string> messaage4_1 = new List<string>();
                                                                    messaage4_1.Add(LO.UILabelString("Text770"));

                                                                    mTutoPopupController.ShowPopupHelper(messaage4_1, delegate ()
                                                                    {
                                                                        ShowDuplicateObject(mMainEventObject_3, true, true, delegate ()
                                                                        {
                                                                            HideTutoObject();
                                                                            // Hands over to the second hero-setting stage, which
                                                                            // again starts from a message and reads the current
                                                                            // popup afresh.
                                                                            StartTuto_SettingHero_1();
                                                                        });
                                                                    });
                                                                });
                                                            });
                                                            
                                                        }

                                                    });
                                                });
                                            });

                                        });
                                    });

                                });
                            }
                        });
                    });
        });
    }

    // 영웅설정튜토2단계
    public void StartTuto_SettingHero_1()
    {
        List<string> messages = new List<string>();
        messages.Add(LO.UILabelString("Text771"));
        messages.Add(LO.UILabelString("Text772"));

        mTutoPopupController.ShowPopupHelper(messages, delegate ()
        {
            // Precondition: the hero-setting popup is current when the messages finish; otherwise
            // popupController is null and the next line throws.
            GameObject popupObject = csGameController.GetGameController().mPopupController.mCurrentPopup;
            csPopupHeroSettingController popupController = popupObject.GetComponent<csPopupHeroSettingController>();

            ShowDuplicateObject(popupController.mTutoEventObject1, true, true, delegate ()
            {
                HideTutoObject();

                List<string> messaage4_1 = new List<string>();
                messaage4_1.Add(LO.UILabelString("Text773"));

                mTutoPopupController.ShowPopupHelper(messaage4_1, delegate ()
                {
                    GameObject popupObject2 = csGameController.GetGameController().mPopupController.mCurrentPopup;
                    // heroInfoPopup is read before the next message and reused inside its
                    // callback, so the hero-info popup must already be current when the previous
                    // message ends. The clone of mTutoEventObject1 is dropped right after.
                    csPopupHeroInfoController heroInfoPopup = popupObject2.GetComponent<csPopupHeroInfoController>();

                    HideTutoObject();

                    List<string> messaage4_2 = new List<string>();
                    messaage4_2.Add( LO.UILabelString("Text776") );

                    mTutoPopupController.ShowPopupHelper(messaage4_2, delegate ()
                    {
                        ShowDuplicateObject(heroInfoPopup.mTutoEventObject2, true, true, delegate ()
                        {
                            HideTutoObject();
                            StartTuto_SettingHero_2();

                        });

                    });


                });

            });          

        });
    }

    // 영웅설정튜토3단계 본챕시작
    public void StartTuto_SettingHero_2()
    {
        List<string> messages = new List<string>();
        messages.Add(LO.UILabelString("Text1118"));
        messages.Add(LO.UILabelString("Text777"));

        mTutoPopupController.ShowPopupHelper(messages, delegate ()
        {
            // popup is captured once and reused by every nested step, so all of them act on the
            // same csPopupHeroInfoController.
            GameObject popupObject3 = csGameController.GetGameController().mPopupController.mCurrentPopup;
            csPopupHeroInfoController popup = popupObject3.GetComponent<csPopupHeroInfoController>();

            ShowDuplicateObject(popup.mTutoEventObject3, true, true, delegate()
            {
                HideTutoObject();
                ShowDuplicateObject(popup.mTutoEventObject3_1, true, true, delegate ()
                {
                    HideTutoObject();

                    List<string> messaage4_5 = new List<string>();
                    messaage4_5.Add(LO.UILabelString("Text778"));

                    mTutoPopupController.ShowPopupHelper(messaage4_5, delegate ()
                    {
                        ShowDuplicateObject(popup.mTutoEventObject4, true, true, delegate ()
                        {
                            HideTutoObject();

                            List<string> messaage4_3 = new List<string>();
                            messaage4_3.Add(LO.UILabelString("Text779"));

                            mTutoPopupController.ShowPopupHelper(messaage4_3, delegate ()
                            {
                                // This clone gets no cursor and no click hook: every Image and
                                // Text in it stops catching raycasts, the empty listener is never
                                // attached, and the code below makes one child button clickable
                                // again.
                                ShowDuplicateObject(popup.mTutoEventObject6, false, false, delegate ()
                                {
                                    return;
                                });

                                // 강화 버튼에 커서를 올려두자
                                GameObject cursorObject = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("TutorialCursor", "/UI");
                                // Finds the Off child of the clone's PlusButton. ContentImage is
                                // made to ignore clicks and the button's own Image is made
                                // clickable again, so it is the only live target in the clone.
                                GameObject btnObject = csGameObjectManager.GetInstance().GetChildObjectFromObjectString(csGameObjectManager.GetInstance().GetChildObjectFromObjectString(this.mCurrentObject, "PlusButton"), "Off");
                                csGameObjectManager.GetInstance().GetChildObjectFromObjectString(this.mCurrentObject, "ContentImage").GetComponent<Image>().raycastTarget = false;

                                // Parented to the clone, so the cursor is destroyed together with
                                // it by the next HideTutoObject or ShowDuplicateObject. It is
                                // placed at the button's world position rather than at the clone's
                                // centre.
                                cursorObject.transform.parent = this.mCurrentObject.transform;
                                cursorObject.transform.position = btnObject.transform.position;
                                cursorObject.transform.localScale = Vector3.one;
                                btnObject.GetComponent<Image>().raycastTarget = true;

                                // The handler is added to the clone's button, so it disappears
                                // with the clone. After the click it expects a csPopupNotice to be
                                // current and spotlights that notice before the last message and
                                // the world-map stage.
                                btnObject.GetComponent<Button>().onClick.AddListener(delegate ()
                                {
                                    HideTutoObject();

                                    GameObject noticeObject = csGameController.GetGameController().mPopupController.mCurrentPopup;
                                    csPopupNotice popupController = noticeObject.GetComponent<csPopupNotice>();

                                    ShowDuplicateObject(popupController.mTutoEventObject_1, true, true, delegate ()
                                    {
                                        // No HideTutoObject here: the next ShowDuplicateObject
                                        // destroys this clone itself before it clones
                                        // mTutoEventObject7.
                                        List<string> messaage4_4 = new List<string>();
                                        messaage4_4.Add(LO.UILabelString("Text780"));
                                        messaage4_4.Add(LO.UILabelString("Text783"));

                                        mTutoPopupController.ShowPopupHelper(messaage4_4, delegate ()
                                        {
                                            ShowDuplicateObject(popup.mTutoEventObject7, true, true, delegate ()
                                            {
                                                HideTutoObject();
                                                StartTuto_WorldMap();
                                            });

                                        });

                                    });
                                });           
                            });                            
                        });
                    });
                });
            });

            // close 버튼 컴포넌트 없애기 및 window Button으로 설정해주기
            Destroy(mCurrentObject.GetComponent<EventTrigger>());
            // This runs synchronously right after the first ShowDuplicateObject returns, so
            // mCurrentObject is still the clone of mTutoEventObject3. GetComponent also finds
            // disabled components, so ShowDuplicateObject already hooked the listener even if the
            // Button was off; enabling it here lets that listener fire.
            mCurrentObject.GetComponent<Button>().enabled = true;

            // If the clone carries a csPopupInventoryList, its mIsTutoButton flag is set; without
            // one the step goes on unchanged.
            csPopupInventoryList inventoryList = mCurrentObject.GetComponent<csPopupInventoryList>();
            if (inventoryList != null)
            {
                inventoryList.mIsTutoButton = true;
            }
        });
    }

    // 월드맵 단계
    public void StartTuto_WorldMap()
    {
        List<string> messages = new List<string>();
        messages.Add(LO.UILabelString("Text784"));

        mTutoPopupController.ShowPopupHelper(messages, delegate ()
        {
            // Village part: only the battle and dungeon buttons stay visible and the shared cursor
            // is parked on battle. ButtonActionBattle carries on from there.
            mTutoBackgroud.gameObject.SetActive(true);

            // 클릭 버튼 숨기기
            DefaultHideCustomBtn();

            mTutoBtnBattle.SetActive(true);
            mTutoBtnDungeon.SetActive(true);

            if (mCustomCursor == null)
            {
                mCustomCursor = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("TutorialCursor", "/UI");
            }

            // Reparenting and zeroing localPosition puts the cursor on the button's pivot; setting
            // localScale to one makes it take on the new parent's scale.
            mCustomCursor.transform.parent = mTutoBtnBattle.transform;
            mCustomCursor.transform.localPosition = Vector3.zero;
            mCustomCursor.transform.localScale = Vector3.one;
        });
    }

    // 전투 눌렀을경우 ( 일반버전 / 모든 버전은 이함수와 다름 )
    public void ButtonActionBattle()
    {
        csBGMManager.PlayEffect("Sound_Button00");

        // The camera is retargeted to mDungeonTarget on every call, before any state is checked.
        csVillageGameController.GetVillageContrller().mProCam2D.RemoveAllCameraTargets();
        csVillageGameController.GetVillageContrller().mProCam2D.AddCameraTarget(csVillageGameController.GetVillageContrller().mDungeonTarget.transform, 1, 1, 0, default(Vector2));
        

        // Wanted stage, set by StartTutorialLevel3: the press only moves the cursor onto the
        // wanted button, with no message.
        if (mWaitTutoState == VillageGameTuto.VillageGameTuto_Wanted_1 )
        {
            if (mCustomCursor == null)
            {
                mCustomCursor = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("TutorialCursor", "/UI");
            }

            mCustomCursor.transform.parent = mTutoBtnWannted.transform;
            mCustomCursor.transform.localPosition = Vector3.zero;
            mCustomCursor.transform.localScale = Vector3.one;

            return;
        }
        else if( mWaitTutoState == VillageGameTuto.VillageGameTuto_BossMode_1)
        {
            // Boss stage: the state moves to BossMode_2, any clone is cleared and the visible
            // buttons change so only battle and boss mode remain, with the cursor on boss mode.
            mWaitTutoState = VillageGameTuto.VillageGameTuto_BossMode_2;

            HideTutoObject();
            mTutoBackgroud.gameObject.SetActive(true);

            // 클릭 버튼 숨기기
            DefaultHideCustomBtn();

            mTutoBtnBattle.SetActive(true);

            mTutoBtnWannted.SetActive(false);
            mTutoBtnDungeon.SetActive(false);
            mTutoBtnKing.SetActive(false);
            mTutoBtnBossMode.SetActive(true);

            if (mCustomCursor == null)
            {
                mCustomCursor = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("TutorialCursor", "/UI");
            }

            mCustomCursor.transform.parent = mTutoBtnBossMode.transform;
            mCustomCursor.transform.localPosition = Vector3.zero;
            mCustomCursor.transform.localScale = Vector3.one;

            return;
        }

        // Any other state, including the world-map stage, shows a message and then points the
        // cursor at the dungeon button.
        List<string> messages = new List<string>();
        messages.Add(LO.UILabelString("Text785"));

        mTutoPopupController.ShowPopupHelper(messages, delegate ()
        {
            if (mCustomCursor == null)
            {
                mCustomCursor = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("TutorialCursor", "/UI");
            }

            mCustomCursor.transform.parent = mTutoBtnDungeon.transform;
            mCustomCursor.transform.localPosition = Vector3.zero;
            mCustomCursor.transform.localScale = Vector3.one;

        });
    }

    // 던전 눌렀을경우 월드맵 OPEN
    public void ButtonActionDungeon()
    {
        csBGMManager.PlayEffect("Sound_Button00");

        // Opens the world map and removes the village-level tutorial UI. The buttons are switched
        // off and the cursor is destroyed and set to null, so later steps make a new one.
        csVillageGameController.GetVillageContrller().mPopupController.ShowMapPopup();

        mTutoBackgroud.gameObject.SetActive(false);

        DefaultHideCustomBtn();

        mTutoBtnDungeon.SetActive(false);
        mTutoBtnBattle.SetActive(false);

        Destroy(mCustomCursor);

        mCustomCursor = null;

        List<string> messages = new List<string>();
        messages.Add(LO.UILabelString("Text786"));
        messages.Add(LO.UILabelString("Text787"));

        mTutoPopupController.ShowPopupHelper(messages, delegate ()
        {
            // WorldMap_0 is set only after the messages. The spotlight on mTutoEventObject1 runs
            // without the default action, so its listener is never attached and the next step
            // comes from a ButtonTutoAction call.
            mWaitTutoState = VillageGameTuto.VillageGameTuto_WorldMap_0;

            GameObject popupObject = csGameController.GetGameController().mPopupController.mCurrentPopup;
            csPopupMapController popupController = popupObject.GetComponent<csPopupMapController>();

            // 이벤트 넘겨줌
            ShowDuplicateObject(popupController.mTutoEventObject1, true, false, delegate () { return; });

        });

    }

    // 월드맵 튜토 
    public void ButtonTutoAction()
    {
        // State machine for presses inside the map, wanted and boss popups. Each branch hides the
        // current clone, shows messages and spotlights the next element. Branches that return skip
        // the later checks, and a state with no branch, such as Default, does nothing.
        if (mWaitTutoState == VillageGameTuto.VillageGameTuto_WorldMap_0)
        {
            HideTutoObject();

            List<string> messages = new List<string>();
            messages.Add(LO.UILabelString("Text788"));
            messages.Add(LO.UILabelString("Text789"));
            messages.Add(LO.UILabelString("Text790"));

            mTutoPopupController.ShowPopupHelper(messages, delegate ()
            {
                GameObject popupObject = csGameController.GetGameController().mPopupController.mCurrentPopup;
                csPopupMapController popupController = popupObject.GetComponent<csPopupMapController>();

                // 이벤트 넘겨줌
                ShowDuplicateObject(popupController.mTutoEventObject2, true, true, delegate ()
                {
                    HideTutoObject();

                    List<string> messages2 = new List<string>();
                    messages2.Add(LO.UILabelString("Text791"));
                    messages2.Add(LO.UILabelString("Text792"));

                    mTutoPopupController.ShowPopupHelper(messages2, delegate ()
                    {
                        ShowDuplicateObject(popupController.mTutoEventObject3, true, false, delegate () { return; });
                        // Set only after the second message sequence, so the WorldMap_2 branch
                        // cannot run until mTutoEventObject3 is on screen.
                        mWaitTutoState = VillageGameTuto.VillageGameTuto_WorldMap_2;
                    });

                });

                // Runs as soon as the first ShowDuplicateObject returns, well before that clone is
                // clicked. Calls made in the meantime see Default and are ignored, and the nested
                // callback sets WorldMap_2 later.
                mWaitTutoState = VillageGameTuto.VillageGameTuto_Default;

            });

            return;
        }

        if (mWaitTutoState == VillageGameTuto.VillageGameTuto_WorldMap_1)
        {
            // WorldMap_1 only hides the clone; the state stays the same and no later branch
            // matches it.
            HideTutoObject();
        }

        if (mWaitTutoState == VillageGameTuto.VillageGameTuto_WorldMap_2)
        {
            HideTutoObject();

            List<string> messages = new List<string>();
            messages.Add(LO.UILabelString("Text793"));

            mTutoPopupController.ShowPopupHelper(messages, delegate ()
            {
                GameObject popupObject = csGameController.GetGameController().mPopupController.mCurrentPopup;
                csPopupMapController popupController = popupObject.GetComponent<csPopupMapController>();

                // 이벤트 넘겨줌
                ShowDuplicateObject(popupController.mTutoEventObject4, true, false, delegate () { return; });
                // The state moves on only after the spotlight is up, so the next ButtonTutoAction
                // call takes the WorldMap_3 branch.
                mWaitTutoState = VillageGameTuto.VillageGameTuto_WorldMap_3;

            });

            return;
        }

        if (mWaitTutoState == VillageGameTuto.VillageGameTuto_WorldMap_3)
        {
            HideTutoObject();

            List<string> messages = new List<string>();
            messages.Add(LO.UILabelString("Text794"));
            messages.Add(LO.UILabelString("Text795"));

            mTutoPopupController.ShowPopupHelper(messages, delegate ()
            {
                GameObject popupObject = csGameController.GetGameController().mPopupController.mCurrentPopup;
                csPopupMapController popupController = popupObject.GetComponent<csPopupMapController>();

                // 이벤트 넘겨줌
                ShowDuplicateObject(popupController.mTutoEventObject5, true, false, delegate () { return; });
                mWaitTutoState = VillageGameTuto.VillageGameTuto_WorldMap_4;

            });

            return;
        }

        if (mWaitTutoState == VillageGameTuto.VillageGameTuto_WorldMap_4)
        {
            HideTutoObject();

            List<string> messages = new List<string>();
            messages.Add(LO.UILabelString("Text796"));
            messages.Add(LO.UILabelString("Text797"));

            // Set to Default before the messages, so a repeated call during them does nothing. The
            // last clone uses the default action to close the map, record completion, clear the
            // mute flag and reload SceneVillage.
            mWaitTutoState = VillageGameTuto.VillageGameTuto_Default;

            mTutoPopupController.ShowPopupHelper(messages, delegate ()
            {
                GameObject popupObject = csGameController.GetGameController().mPopupController.mCurrentPopup;
                csPopupMapController popupController = popupObject.GetComponent<csPopupMapController>();

                ShowDuplicateObject(popupController.mTutoEventObject6, true, true, delegate ()
                {
                    HideTutoObject();
                    popupController.ButtonActionClose();

                    csTutorialManager.SetTutorialDone(csTutorialManager.EnableTutoralState.EnableTutoralState_Default);
                    csPlayerSecure.GetInstance().SetString("MuteVillageBtn_Moment", "N");                  


                    csGameController.GetGameController().MoveScene("SceneVillage");

                });

            });

            return;
        }

        // 현상타개 현상수배 [ 여기서 1번부터 5번까지 다넘어가버림 ]
        if (mWaitTutoState == VillageGameTuto.VillageGameTuto_Wanted_2)
        {
            HideTutoObject();

            List<string> messages = new List<string>();
            messages.Add(LO.UILabelString("Text854"));
            messages.Add(LO.UILabelString("Text855"));

            // Unlike the world-map branches, the next state is set before the messages, so a
            // ButtonTutoAction call while they play already takes the Wanted_3 branch.
            mWaitTutoState = VillageGameTuto.VillageGameTuto_Wanted_3;

            mTutoPopupController.ShowPopupHelper(messages, delegate ()
            {
                GameObject popupObject = csGameController.GetGameController().mPopupController.mCurrentPopup;
                csPopupWantedController popupController = popupObject.GetComponent<csPopupWantedController>();

                ShowDuplicateObject(popupController.mTutoEventObject2, true, false, delegate ()
                {                   
                    // 이벤트 없음 다음으로 넘어감
                    return;
                });
            });

            return;
        }

        // 현상타개 현상수배
        if (mWaitTutoState == VillageGameTuto.VillageGameTuto_Wanted_3)
        {
            HideTutoObject();

            List<string> messages = new List<string>();
            messages.Add(LO.UILabelString("Text856"));
            messages.Add(LO.UILabelString("Text857"));
            messages.Add(LO.UILabelString("Text858"));

            // Default holds during this chain and Wanted_4 is set only after the third message.
            // mTutoEventObject4 is shown without the default action, so its HideTutoObject
            // listener is never attached, and the Wanted_4 branch hides the clone instead.
            mWaitTutoState = VillageGameTuto.VillageGameTuto_Default;

            mTutoPopupController.ShowPopupHelper(messages, delegate ()
            {
                GameObject popupObject = csGameController.GetGameController().mPopupController.mCurrentPopup;
                csPopupWantedController popupController = popupObject.GetComponent<csPopupWantedController>();

                ShowDuplicateObject(popupController.mTutoEventObject3, true, true, delegate ()
                {
                    HideTutoObject();

                    List<string> messages3 = new List<string>();
                    messages3.Add(LO.UILabelString("Text868"));

                    mTutoPopupController.ShowPopupHelper(messages3, delegate ()
                    {
                        mWaitTutoState = VillageGameTuto.VillageGameTuto_Wanted_4;
                        ShowDuplicateObject(popupController.mTutoEventObject4, true, false, delegate ()
                        {
                            HideTutoObject();
                        });                   

                    });

                });

            });

            return;
        }

        // 현상타개 현상수배 4번 경고창 끄고 다음단계
        if (mWaitTutoState == VillageGameTuto.VillageGameTuto_Wanted_4)
        {
            HideTutoObject();

            List<string> messages = new List<string>();
            messages.Add(LO.UILabelString("Text870"));

            mTutoPopupController.ShowPopupHelper(messages, delegate ()
            {
                GameObject popupObject = csGameController.GetGameController().mPopupController.mCurrentPopup;
                csPopupWantedController popupController = popupObject.GetComponent<csPopupWantedController>();

                // Wanted_5 is set inside the callback, just before the spotlight.
                mWaitTutoState = VillageGameTuto.VillageGameTuto_Wanted_5;

                ShowDuplicateObject(popupController.mTutoEventObject5, true, false, delegate ()
                {
                    return;

                });


            });

            return;
        }

        // 현상타개 현상수배 5번 경고창 끄고 끝
        if (mWaitTutoState == VillageGameTuto.VillageGameTuto_Wanted_5)
        {
            HideTutoObject();

            List<string> messages = new List<string>();
            messages.Add(LO.UILabelString("Text871"));
            messages.Add(LO.UILabelString("Text872"));
            messages.Add(LO.UILabelString("Text873"));
            messages.Add(LO.UILabelString("Text874"));

            mTutoPopupController.ShowPopupHelper(messages, delegate ()
            {
                GameObject popupObject = csGameController.GetGameController().mPopupController.mCurrentPopup;
                csPopupWantedController popupController = popupObject.GetComponent<csPopupWantedController>();

                // Closes the wanted popup, records the Lev3 stage and reloads the village.
                popupController.ButtonActionClose();

                csTutorialManager.SetTutorialDone(csTutorialManager.EnableTutoralState.EnableTutoralState_Lev3);

                csGameController.GetGameController().MoveScene("SceneVillage");
            });    
            
            
            return;
        }

        // The boss branches use if/else and are the last checks in the method, so they need no
        // return.
        if(mWaitTutoState == VillageGameTuto.VillageGameTuto_BossMode_3)
        {
            HideTutoObject();

            List<string> messages = new List<string>();
            messages.Add(LO.UILabelString("Text895"));
            messages.Add(LO.UILabelString("Text896"));
            messages.Add(LO.UILabelString("Text899"));

            mTutoPopupController.ShowPopupHelper(messages, delegate ()
            {
                GameObject popupObject = csGameController.GetGameController().mPopupController.mCurrentPopup;
                csPopupBossController popupController = popupObject.GetComponent<csPopupBossController>();

                // BossMode_4 is set before the spotlight, so the next ButtonTutoAction call goes
                // to the final boss branch.
                mWaitTutoState = VillageGameTuto.VillageGameTuto_BossMode_4;
                ShowDuplicateObject(popupController.mTutoEventObject2, true, false, delegate ()
                {
                    return;
                });

            });
        }
        else if(mWaitTutoState == VillageGameTuto.VillageGameTuto_BossMode_4)
        {
            // Set to Default first so repeated calls are ignored. Clicking the final clone records
            // Lev8 and reloads the village.
            mWaitTutoState = VillageGameTuto.VillageGameTuto_Default;
            HideTutoObject();

            List<string> messages = new List<string>();
            messages.Add(LO.UILabelString("Text900"));

            mTutoPopupController.ShowPopupHelper(messages, delegate ()
            {
                GameObject popupObject = csGameController.GetGameController().mPopupController.mCurrentPopup;
                csPopupBossController popupController = popupObject.GetComponent<csPopupBossController>();

                // 이벤트 넘겨줌
                ShowDuplicateObject(popupController.mTutoEventObject3, true, true, delegate () {
                    HideTutoObject();

                    csTutorialManager.SetTutorialDone(csTutorialManager.EnableTutoralState.EnableTutoralState_Lev8);

                    csGameController.GetGameController().MoveScene("SceneVillage");

                });


            });
        }
    }

    // 튜토 스테이지3
    public void StartTutorialLevel3()
    {
        List<string> messages = new List<string>();
        messages.Add(LO.UILabelString("Text848"));
        messages.Add(LO.UILabelString("Text849"));

        mTutoPopupController.ShowPopupHelper(messages, delegate ()
        {
            // With Wanted_1 set, the next ButtonActionBattle press moves the cursor to the wanted
            // button instead of showing the world-map message.
            mWaitTutoState = VillageGameTuto.VillageGameTuto_Wanted_1;

            mTutoBackgroud.gameObject.SetActive(true);

            // 클릭 버튼 숨기기
            DefaultHideCustomBtn();

            mTutoBtnBattle.SetActive(true);
            mTutoBtnWannted.SetActive(true);

            mTutoBtnDungeon.SetActive(false);

            if (mCustomCursor == null)
            {
                mCustomCursor = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("TutorialCursor", "/UI");
            }

            mCustomCursor.transform.parent = mTutoBtnBattle.transform;
            mCustomCursor.transform.localPosition = Vector3.zero;
            mCustomCursor.transform.localScale = Vector3.one;

        });
    }

    // 전투 버튼 눌렀을때 ( 현상수배 용 )
    public void ButtonActionBattle_Wanted()
    {
        csBGMManager.PlayEffect("Sound_Button00");

       
        
        // Opens the wanted popup and removes every village-level button and the cursor. After the
        // messages, Wanted_2 is set and the first wanted element is spotlighted without a click
        // hook, leaving the next step to ButtonTutoAction.
        csVillageGameController.GetVillageContrller().mPopupController.ShowWantedPopup();

        mTutoBackgroud.gameObject.SetActive(false);

        DefaultHideCustomBtn();

        mTutoBtnDungeon.SetActive(false);
        mTutoBtnBattle.SetActive(false);
        mTutoBtnWannted.SetActive(false);

        Destroy(mCustomCursor);

        mCustomCursor = null;

        List<string> messages = new List<string>();
        messages.Add(LO.UILabelString("Text850"));
        messages.Add(LO.UILabelString("Text851"));
        messages.Add(LO.UILabelString("Text852"));
        messages.Add(LO.UILabelString("Text853"));

        mTutoPopupController.ShowPopupHelper(messages, delegate ()
        {
            mWaitTutoState = VillageGameTuto.VillageGameTuto_Wanted_2;

            GameObject popupObject = csGameController.GetGameController().mPopupController.mCurrentPopup;
            csPopupWantedController popupController = popupObject.GetComponent<csPopupWantedController>();

            // 이벤트 넘겨줌
            ShowDuplicateObject(popupController.mTutoEventObject1, true, false, delegate () { return; });

        });
    }

    // 튜토 스테이지5
    public void StartTutorialLevel5()
    {
        List<string> messages = new List<string>();
        messages.Add(LO.UILabelString("Text876"));

        mTutoPopupController.ShowPopupHelper(messages, delegate ()
        {
            // The battle, wanted and dungeon buttons are switched off one by one here instead of
            // through DefaultHideCustomBtn, and only the king button is shown, with the cursor on
            // it.
            mWaitTutoState = VillageGameTuto.VillageGameTuto_King_1;

            mTutoBackgroud.gameObject.SetActive(true);
            
            mTutoBtnBattle.SetActive(false);
            mTutoBtnWannted.SetActive(false);
            mTutoBtnDungeon.SetActive(false);
            mTutoBtnKing.SetActive(true);

            if (mCustomCursor == null)
            {
                mCustomCursor = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("TutorialCursor", "/UI");
            }

            mCustomCursor.transform.parent = mTutoBtnKing.transform;
            mCustomCursor.transform.localPosition = Vector3.zero;
            mCustomCursor.transform.localScale = Vector3.one;
        });

    }

    /// <summary>
    /// Lab stage entry: switches off every village-level button, opens the lab popup and, after the
    /// messages, starts the first lab step.
    /// </summary>
    public void ButtonActionKing()
    {
        csBGMManager.PlayEffect("Sound_Button00");

        mTutoBackgroud.gameObject.SetActive(false);
        mTutoBtnBattle.SetActive(false);
        mTutoBtnWannted.SetActive(false);
        mTutoBtnDungeon.SetActive(false);
        mTutoBtnKing.SetActive(false);
        mTutoBtnBossMode.SetActive(false);

        if (mCustomCursor != null)
        {
            // Destroyed but not set to null. Once destruction has completed, Unity's overloaded
            // null comparison treats the field as null, so later lazy checks create a new cursor.
            Destroy(mCustomCursor);
        }

        csGameController.GetGameController().mPopupController.ShowLabPopup();


        List<string> messages = new List<string>();
        messages.Add(LO.UILabelString("Text877"));
        messages.Add(LO.UILabelString("Text879"));

        mTutoPopupController.ShowPopupHelper(messages, delegate ()
        {
            // Started as a coroutine so the step can wait one frame between removing and adding a
            // Button.
            StartCoroutine(TutoEventLabStep_1());
        });
    }

    // 튜토 스텝 1단계
    IEnumerator TutoEventLabStep_1()
    {
        // Expects the lab popup to be the current popup when the coroutine starts.
        GameObject popupObject = csGameController.GetGameController().mPopupController.mCurrentPopup;
        csPopupLabController popupController = popupObject.GetComponent<csPopupLabController>();

        // 이벤트 넘겨줌
        ShowDuplicateObject(popupController.mTutorialEvent_1, false, false, delegate () { HideTutoObject(); return; });

        // 첫번째 버튼 이벤트 
        csPopupLabList popupListItem = mCurrentObject.GetComponent<csPopupLabList>();

        // The clone of mTutorialEvent_1 has every raycast off and no hook. mCurrentObject is that
        // clone, and the button of its csPopupLabList gets the cursor and is made clickable again.
        GameObject cursorObject = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("TutorialCursor", "/UI");

        cursorObject.transform.parent = popupListItem.mBtnObject.transform;
        cursorObject.transform.localPosition = Vector3.zero;
        cursorObject.transform.localScale = Vector3.one;

        popupListItem.mBtnObject.GetComponent<Image>().raycastTarget = true;

        // Destroy only completes at the end of the frame, so the yield lets the old Button go
        // before a fresh one is added. The new Button carries only the tutorial listener, none of
        // the handlers the clone brought with it.
        Button buttomComponent = popupListItem.mBtnObject.GetComponent<Button>();
        Destroy(buttomComponent);

        yield return null;

        popupListItem.mBtnObject.AddComponent<Button>();

        Button buttonItem = popupListItem.mBtnObject.GetComponent<Button>();


        buttonItem.onClick.AddListener(delegate () {

            HideTutoObject();

            // Raises lab_item_01 by one level unless it already sits at max_lv from the laboratory
            // table. For example, max_lv 10 with level 3 gives level 4 and a list refresh, while
            // level 10 stays at 10. int.Parse throws if max_lv is not an integer.
            Dictionary<string, string> itemDic = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Laboratory, "lab_item_01");
            int itemMaxLevel = int.Parse(itemDic["max_lv"]);
            int currentItemLevel = csLabManager.GetLabItemLev("lab_item_01");

            if (currentItemLevel < itemMaxLevel)
            {
                csLabManager.AddLabItemLev("lab_item_01", 1);
                popupController.RefreshList();
            }

            HideTutoObject();

            List<string> messages = new List<string>();
            messages.Add(LO.UILabelString("Text882"));

            mTutoPopupController.ShowPopupHelper(messages, delegate ()
            {
                ShowDuplicateObject(popupController.mTutorialEvent_2, true, true, delegate ()
                {
                    HideTutoObject();

                    List<string> messages2 = new List<string>();
                    messages2.Add(LO.UILabelString("Text883"));
                    messages2.Add(LO.UILabelString("Text884"));
                    messages2.Add(LO.UILabelString("Text886"));

                    mTutoPopupController.ShowPopupHelper(messages2, delegate ()
                    {
                        // Continues with the second lab step as a new coroutine.
                        StartCoroutine(TutoEventLabStep_2());
               });

                });
            });
        });
    }

    /// <summary>
    /// Second lab step. It repeats the first step's setup on the same mTutorialEvent_1 element and
    /// its list button, then finishes the stage.
    /// </summary>
    IEnumerator TutoEventLabStep_2()
    {
        GameObject popupObject = csGameController.GetGameController().mPopupController.mCurrentPopup;
        csPopupLabController popupController = popupObject.GetComponent<csPopupLabController>();

        // 이벤트 넘겨줌
        ShowDuplicateObject(popupController.mTutorialEvent_1, false, false, delegate () { HideTutoObject(); return; });

        // 첫번째 버튼 이벤트 
        csPopupLabList popupListItem = mCurrentObject.GetComponent<csPopupLabList>();

        GameObject cursorObject = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("TutorialCursor", "/UI");

        cursorObject.transform.parent = popupListItem.mBtnObject.transform;
        cursorObject.transform.localPosition = Vector3.zero;
        cursorObject.transform.localScale = Vector3.one;

        popupListItem.mBtnObject.GetComponent<Image>().raycastTarget = true;

        Button buttomComponent = popupListItem.mBtnObject.GetComponent<Button>();
        Destroy(buttomComponent);

        yield return null;

        popupListItem.mBtnObject.AddComponent<Button>();

        Button buttonItem = popupListItem.mBtnObject.GetComponent<Button>();

        buttonItem.onClick.AddListener(delegate ()
        {
            // The cap is parsed from the lab_item_08 row, while the level read and raised belongs
            // to lab_item_15. For example, a cap of 5 with lab_item_15 at 2 raises it to 3 and
            // refreshes the cash display.
            Dictionary<string, string> itemDic = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Laboratory, "lab_item_08");
            int itemMaxLevel = int.Parse(itemDic["max_lv"]);

            Dictionary<string, string> itemDic_loc_15 = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Laboratory, "lab_item_08");
            itemMaxLevel = int.Parse(itemDic["max_lv"]);

            int currentItemLevel = csLabManager.GetLabItemLev("lab_item_15");

            // lab_item_15
            // lab_item_08
            if (currentItemLevel < itemMaxLevel)
            {
                csLabManager.AddLabItemLev("lab_item_15", 1);
                popupController.RefreshCash();
            }


            HideTutoObject();

            List<string> messages = new List<string>();
            messages.Add(LO.UILabelString("Text887"));

            mTutoPopupController.ShowPopupHelper(messages, delegate () {
                // Closes the lab popup, records Lev5 and reloads the village.
                popupController.ButtonActionClose();
                csTutorialManager.SetTutorialDone(csTutorialManager.EnableTutoralState.EnableTutoralState_Lev5);
                csGameController.GetGameController().MoveScene("SceneVillage");
            });

        });
    }

    // 튜토 스테이지8
    public void StartTutorialLevel8()
    {
        List<string> messages = new List<string>();
        messages.Add(LO.UILabelString("Text891"));

        mTutoPopupController.ShowPopupHelper(messages, delegate ()
        {
            // BossMode_1 sends the next ButtonActionBattle press down the boss-mode path.
            mWaitTutoState = VillageGameTuto.VillageGameTuto_BossMode_1;

            mTutoBackgroud.gameObject.SetActive(true);

            mTutoBtnBattle.SetActive(true);          

            mTutoBtnWannted.SetActive(false);
            mTutoBtnDungeon.SetActive(false);
            mTutoBtnKing.SetActive(false);
            mTutoBtnBossMode.SetActive(false);

            if (mCustomCursor == null)
            {
                mCustomCursor = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("TutorialCursor", "/UI");
            }

            mCustomCursor.transform.parent = mTutoBtnBattle.transform;
            mCustomCursor.transform.localPosition = Vector3.zero;
            mCustomCursor.transform.localScale = Vector3.one;

        });
    }

    // 보스 모드 버튼 눌렀을때
    public void ButtonActionBossMode()
    {
        csBGMManager.PlayEffect("Sound_Button00");
        HideTutoObject();

        csVillageGameController.GetVillageContrller().mPopupController.ShowBossPopup();

        List<string> messages = new List<string>();
        messages.Add(LO.UILabelString("Text892"));


        mTutoPopupController.ShowPopupHelper(messages, delegate ()
        {
            HideTutoObject();

            // The cursor is only hidden, not destroyed, so it stays parented to the now inactive
            // boss-mode button.
            mCustomCursor.SetActive(false);
            mTutoBtnBossMode.SetActive(false);

            GameObject popupObject = csVillageGameController.GetVillageContrller().mPopupController.mCurrentPopup;

            csPopupBossController popupController = popupObject.GetComponent<csPopupBossController>();
            // BossMode_3 makes the next ButtonTutoAction call take the first boss branch; the
            // spotlight below has no click hook.
            mWaitTutoState = VillageGameTuto.VillageGameTuto_BossMode_3;

            // 이벤트 넘겨줌
            ShowDuplicateObject(popupController.mTutoEventObject1, true, false, delegate () { return; });
        });
    }


    // 스테이지 10
    public void StartTutorialMiner()
    {
     
        // IsPlayingTuto_Mine is written before any message is shown.
        csPlayerSecure.GetInstance().SetString("IsPlayingTuto_Mine", "Y");

        List<string> messages = new List<string>();
        messages.Add(LO.UILabelString("Text902"));
        messages.Add(LO.UILabelString("Text904"));


        mTutoPopupController.ShowPopupHelper(messages, delegate ()
        {
            // 하우스키퍼 뽑기 정보를 변경해줌
            csPlayerSecure.GetInstance().SetString("Tutorial_Item_Used_1", "Y");

            // 광부 셋팅
            csMinerInfoManager.AddMinerCount("miner_01", 1);

            // 튜토리얼 정보 변경
            csTutorialManager.SetTutorialDone(csTutorialManager.EnableTutoralState.EnableTutoralState_Lev10);

            // 다음 팝업에 광부 팝업을 받음
            csGameController.GetGameController().mPopupController.ShowMinerInfoPopup("miner_01");

            // The miner info popup opened just above is expected to be current at once. Lev10 has
            // already been recorded and a miner_01 granted before the player does anything in it.
            GameObject popupObject = csGameController.GetGameController().mPopupController.mCurrentPopup;
            csPopupMinerInfo popupController = popupObject.GetComponent<csPopupMinerInfo>();

            // 팝업 오브젝트를 받아서 컴포넌트를 비활성 화 시킨다
            Image[] componentList = popupObject.GetComponentsInChildren<Transform>(true).Select(x => x.GetComponent<Image>()).Where(x => x != null).ToArray();
            // Works on the live popup, not on a clone: every Image and Text under it, inactive
            // ones included, stops catching raycasts.
            Text[] componentList_2 = popupObject.GetComponentsInChildren<Transform>(true).Select(x => x.GetComponent<Text>()).Where(x => x != null).ToArray();

            foreach (Image component in componentList)
            {
                component.raycastTarget = false;
            }
            foreach (Text component in componentList_2)
            {
                component.raycastTarget = false;
            }

            Image upgradeButtonImage = popupController.mTutoEventObject_1.GetComponent<Image>();
            // Only the upgrade object's own Image is made clickable again, so it becomes the sole
            // click target in the popup.
            upgradeButtonImage.raycastTarget = true;

            // This cursor is parented to the live popup's object, not to mCurrentObject, so
            // HideTutoObject does not remove it.
            GameObject cursorObject = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("TutorialCursor", "/UI");

            cursorObject.transform.parent = popupController.mTutoEventObject_1.transform;
            cursorObject.transform.localPosition = Vector3.zero;
            cursorObject.transform.localScale = Vector3.one;

            // The handler is added to the popup's own Button next to whatever it already does.
            // After the message, it shows only the mine button, with the shared cursor on it.
            popupController.mTutoEventObject_1.GetComponent<Button>().onClick.AddListener(delegate ()
                {
                    List<string> messages2 = new List<string>();
                    messages2.Add(LO.UILabelString("Text905"));

                    mTutoPopupController.ShowPopupHelper(messages2, delegate ()
                    {
                        DefaultHideCustomBtn();

                        mTutoBackgroud.gameObject.SetActive(true);

                        mTutoBtnMine.SetActive(true);

                        if (mCustomCursor == null)
                        {
                            mCustomCursor = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("TutorialCursor", "/UI");
                        }

                        mCustomCursor.transform.parent = mTutoBtnMine.transform;
                        mCustomCursor.transform.localPosition = Vector3.zero;
                        mCustomCursor.transform.localScale = Vector3.one;

                });
            });
        });
    }

    // 광센터 튜토리얼
    public void ButtonActionMine()
    {
        csBGMManager.PlayEffect("Sound_Button00");
        // Clears every village-level button and the shared cursor, then leaves for SceneMine.
        DefaultHideCustomBtn();
        if (mCustomCursor != null)
        {
            Destroy(mCustomCursor);
        }

        mCustomCursor = null;

        csVillageGameController.GetVillageContrller().MoveScene("SceneMine");
    }

    // 메서드 실행
    public void ShowDuplicateObject(GameObject _oriObject, bool _useCursor = false, bool _isUserDefaultAction = false, EventListener _listener = null)
    {
        // Only one spotlight exists at a time: the previous clone, together with any cursor
        // parented to it, is destroyed first.
        if(mCurrentObject != null )
        {
            Destroy(mCurrentObject);
        }

        mTutoBackgroud.gameObject.SetActive(true);
        mTutoBackgroud.transform.parent = mTutoBackgroud.transform.parent;
        // As the last sibling, the overlay is drawn above the other children of its parent.
        mTutoBackgroud.transform.SetAsLastSibling();

        // With instantiateInWorldSpace set to true the copy keeps the original's world position,
        // so it sits exactly over the real element as a child of the overlay and is drawn on top
        // of it. The original is not changed.
        mCurrentObject = Instantiate(_oriObject, mTutoBackgroud.transform, true);
        Debug.Log("ShowDuplicateObject");

        // 화면 전체를 누르면 바로 동작하도록
        if (_isUserDefaultAction)
        {
            // The listener is attached only when the default action is requested and the clone has
            // a Button, enabled or not. In that case raycasts stay on, so clicks on the clone's
            // images reach that Button.
            if (mCurrentObject.GetComponent<Button>() != null)
            {
                mCurrentObject.GetComponent<Button>().onClick.AddListener(delegate () {
                    if (_listener != null)
                    {
                        _listener();
                    }
                });
            }
            else
            {
                // 자신의 하위 이미지 컴포넌트를 전부 비활성 화 시킨다
                Image[] componentList = mCurrentObject.GetComponentsInChildren<Transform>(true).Select(x => x.GetComponent<Image>()).Where(x => x != null).ToArray();
                // Default action requested but no Button on the clone: it becomes display-only and
                // the listener is dropped.
                Text[] componentList_2 = mCurrentObject.GetComponentsInChildren<Transform>(true).Select(x => x.GetComponent<Text>()).Where(x => x != null).ToArray();

                foreach (Image component in componentList)
                {
                    component.raycastTarget = false;
                }
                foreach (Text component in componentList_2)
                {
                    component.raycastTarget = false;
                }
            }

        }
        else
        {
            // 자신의 하위 이미지 컴포넌트를 전부 비활성 화 시킨다
            Image[] componentList = mCurrentObject.GetComponentsInChildren<Transform>(true).Select(x => x.GetComponent<Image>()).Where(x => x != null).ToArray();
            // Without the default action the listener is always ignored and the clone only shows
            // the target; progress has to come from another handler, such as ButtonTutoAction.
            Text[] componentList_2 = mCurrentObject.GetComponentsInChildren<Transform>(true).Select(x => x.GetComponent<Text>()).Where(x => x != null).ToArray();

            foreach (Image component in componentList)
            {
                component.raycastTarget = false;
            }
            foreach (Text component in componentList_2)
            {
                component.raycastTarget = false;
            }
        }

        if (_useCursor)
        {
            // The cursor is centred on the clone's pivot and is destroyed along with the clone.
            GameObject cursorObject = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("TutorialCursor", "/UI");
            cursorObject.transform.parent = mCurrentObject.transform;
            cursorObject.transform.localPosition = Vector3.zero;
            cursorObject.transform.localScale = Vector3.one;
        }
    }

    // 튜토오브젝트를 숨김
    public void HideTutoObject()
    {
        // When no clone exists, this only hides the overlay. mCurrentObject is not set to null,
        // but after destruction Unity's null check treats it as null.
        mTutoBackgroud.gameObject.SetActive(false);

        if( mCurrentObject != null )
        {
            Destroy(mCurrentObject);
        }
    }

    // 커스텀 버튼들을 숨긴다
    public void DefaultHideCustomBtn()
    {
        // Callers run this first and then switch on only the buttons their step needs.
        mTutoBtnBattle.SetActive(false);
        mTutoBtnDungeon.SetActive(false);
        mTutoBtnWannted.SetActive(false);
        mTutoBtnKing.SetActive(false);
        mTutoBtnBossMode.SetActive(false);
        mTutoBtnMine.SetActive(false);
    }
}
