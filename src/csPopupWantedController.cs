/*
 * Runs a map popup where a character moves between node objects in mTotalList. Indices below 50
 * are wanted stages and 50 and up are monster stages. Tapping the node the character stands on
 * opens its info. Tapping another node runs A* over copies of the node graph, checks the step
 * count against a move budget and asks for confirmation. Confirming spends the moves, saves the
 * new position through csPlayerSecure and plays an animation. The "RightEnd" listener event then
 * lets Update walk the character along the path. The budget is capped at 10 and regains one move
 * per 600 seconds, using the saved server time and a one-second Invoke countdown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class csPopupWantedController : csPopupBase
{
    public GameObject mInfoPopupObj;
    public Text mIncomText;
    public csPopupWantedInfo mInpoPopup;
    public Text mMoveCountText;
    public Text mMoveCountText_1;
    public Text mMoveTimeText;
    public Text mMoveTimeText_1;

    // 이벤트 팝업 관련
    public GameObject mEventInfoObj;
    public Text mEventExpText;
    // 네비게이션 테스크트 객체 추가
    public GameObject mTutoEventObject1;
    public GameObject mTutoEventObject2;
    public GameObject mTutoEventObject3;
    public GameObject mTutoEventObject4;
    public GameObject mTutoEventObject5;
    // 폴더 연결선 관련 추가
    public List<csPopupWantedList> mTotalList = new List<csPopupWantedList>();
    /// <summary>
    /// Master graph built by GenerateLinkNode. FindPath clones it on each call, so the search never
    /// changes these nodes.
    /// </summary>
    public List<PathNode> mTotalPathContainer = new List<PathNode>();
    /// <summary>
    /// Wanted stage items. Position i is refreshed with key "wanted_" plus i+1 padded to two
    /// digits.
    /// </summary>
    public List<csPopupWantedList> mListCom = new List<csPopupWantedList>();
    /// <summary>
    /// Monster stage items, keyed as "monster_" plus i+1 padded to two digits.
    /// </summary>
    public List<csPopupWantedList> mMonCom = new List<csPopupWantedList>();
    public GameObject mCharObj;
    public Animator mCharAnim;
    public ScrollRectEnsureVisible mScrollCom;
    [Header("이동 팝업")]
    public GameObject mMoveNoticePopup;
    public Text mPopupCountText;
    public Text mMovePopupDecText;
    /// <summary>
    /// Either "wanted" or "monster"; ButtonActionMovePopup reads it to pick the confirmation text.
    /// </summary>
    string mMoveType = string.Empty;
    /// <summary>
    /// Destination index into mTotalList, kept as a string because it is saved as-is to
    /// "Wanted_Char_Pos_Index".
    /// </summary>
    string mSelectMoveIndex = string.Empty;
    /// <summary>
    /// Pending path of node objects. Index 0 is the next target; HeroMoveSetting removes entries as
    /// each one is reached.
    /// </summary>
    List<GameObject> mMoveList = new List<GameObject>();
    /// <summary>
    /// Steps the pending path costs, which is the path length minus its start node.
    /// </summary>
    int mUseMoveCount;
    bool mMoveCheck = false;
    int mSelectIndex = 0;           // 선택된 인덱스
    int mCurrentIndex = 0;          // 현재 위치
    int mAgoIndex = 0;              // 이전 인덱스
    bool mMoveState = false;        // 무브 상태

    /// <summary>
    /// Set when the current or target node is a monster node (index 50 or more).
    /// </summary>
    bool mMonster = false;

    int mMoveCount = 0;             // 시간당 이동 카운트
    int mMoveMaxCount = 10;          // 10회 까지

    /// <summary>
    /// Seconds left until the next move is regained; RefreshWantedTime counts it down once per
    /// second.
    /// </summary>
    int mRemainingTime = 0;
    int mMoveServerTime = 0;                     // 이동 서버시간
    bool mMoveUpdate = false;       // 무브 상태

    public void MainHeroChange()
    {
        string selectKey = csHeroInfoManager.GetSelectedMainHeroKey();
        Sprite _sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_" + selectKey);
        mCharAnim.GetComponent<Image>().sprite = _sprite;
    }

    /// <summary>
    /// Opening order matters: RefreshList sets the current index and places the character, the move
    /// count is loaded and clamped, and the node graph is built before any tap can call FindPath.
    /// </summary>
    public void ShowWantedPopup(csPopupController _popup)
    {
        mScrollCom.Snap = true;
        mCharAnim.SetTrigger("Left");
        
        SetPopup(_popup);

        RefreshList();

        string value = csPlayerSecure.GetInstance().GetString("Wanted_Move_Count");

        // A missing saved count counts as a full budget of 10 and is written back so later reads
        // find it.
        if (value == string.Empty)
        {
            value = "10";

            csPlayerSecure.GetInstance().SetString("Wanted_Move_Count", value);
        }

        mMoveCount = int.Parse(value);

        // A negative saved count is clamped to 0, both in memory and in storage.
        if(mMoveCount < 0)
        {
            mMoveCount = 0;

            csPlayerSecure.GetInstance().SetString("Wanted_Move_Count", "0");
        }

        MainHeroChange();

        WantedMoveCountCheck();

        GenerateLinkNode();

        string localClearState = csPlayerSecure.GetInstance().GetString("Wanted_Special_Dugeon_Time");

        // The special dungeon state applies only when a time is saved. An index of "Y" or empty
        // clears the new icon. Otherwise it is 1-based, so "3" marks mTotalList[2].
        if(localClearState != string.Empty)
        {
            string state = csPlayerSecure.GetInstance().GetString("Wanted_Special_Index");

            if (state == "Y" || state == string.Empty)
            {
                csNewIconController.GetNewIconController().WantedNewIconState(false);
            }
            else
            {
                int _index = int.Parse(state);
                mTotalList[_index-1].SpecailSetting();
            }
        }

        // Snap stays on for half a second, so the opening scroll can settle on the character
        // before free scrolling is restored.
        Invoke("SnpaOff", 0.5f);
    }

    // 연결 관련 변경부분
    void SnpaOff()
    {
        mScrollCom.Snap = false;
    }

    public void RefreshList()
    {
        // PadLeft keeps keys two digits wide: i=0 gives "wanted_01" and i=9 gives "wanted_10".
        for(int i=0; i<mListCom.Count; ++i)
        {
            mListCom[i].RefreshList("wanted_"+(i+1).ToString().PadLeft(2,'0'));
        }
        for (int i = 0; i < mMonCom.Count; ++i)
        {
            mMonCom[i].RefreshList("monster_" + (i + 1).ToString().PadLeft(2, '0'));
        }

        mIncomText.text = csCashItemInfoManager.GetInstance().GetItemCountCash
            (csCashItemInfoManager.CashStateType.CashStateType_INCOME).ToString() + "G";

        // 보유하고 있는지
        string wantedIndex = csPlayerSecure.GetInstance().GetString("Wanted_Char_Pos_Index");

        if(wantedIndex == string.Empty)
        {
            wantedIndex = "0";
        }

        // A missing position counts as node 0, so a first visit starts at the first wanted stage.
        mCurrentIndex = int.Parse(wantedIndex);

        if(mCurrentIndex >= 50)
        {
            mMonster = true;
        }
        else
        {
            mMonster = false;
        }

        // The character is placed directly on its node's anchor with no animation; walking
        // animation happens only in HeroMoveSetting.
        mCharObj.transform.position = mTotalList[mCurrentIndex].mPos.position;

        wantedIndex = csPlayerSecure.GetInstance().GetString("Wanted_Char_Ago_Pos_Index");

        if (wantedIndex == string.Empty)
        {
            wantedIndex = "0";
        }

        mAgoIndex = int.Parse(wantedIndex);

        // The monster and wanted branches both set the current node's link lines to fully opaque
        // white, and so does either clear state.
        if(mMonster == true)
        {            
            string localState = csPlayerSecure.GetInstance().GetString("monster_" + (mCurrentIndex - 50).ToString().PadLeft(2, '0') + "_Clear_State");

            List<GameObject> listCom = mTotalList[mCurrentIndex].GetComponent<csPopupWantedList>().mNeighbor;
            List<GameObject> prevCom = mTotalList[mAgoIndex].GetComponent<csPopupWantedList>().mNeighbor;
            for (int i = 0; i < listCom.Count; ++i)
            {
                if (localState == "Y")
                {
                    listCom[i].GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                }
                else
                {
                    // 0818 - 배경 너무 밝아짐으로 수정
                    listCom[i].GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                }
            }
        }
        else
        {
            List<GameObject> prevCom = mTotalList[mCurrentIndex].GetComponent<csPopupWantedList>().mNeighbor;
            for (int i = 0; i < prevCom.Count; ++i)
            {
                prevCom[i].GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            }
        }
    }
    /// <summary>
    /// Ignored while a walk is in progress. A tap on the current node opens its info, and a tap on
    /// another node prices the trip.
    /// </summary>
    public void ButtonActionWantedInfoPopup(int _index)
    {
        if(mMoveState == false)
        {
            csBGMManager.PlayEffect("Sound_Button00");
            if (_index == mCurrentIndex)
            {
                mInpoPopup.ShowWantedInfo("wanted_" + (_index + 1).ToString().PadLeft(2, '0'));
            }
            else
            {
                int _Current = mCurrentIndex;

                mMoveList = FindPath(mTotalList[_Current].gameObject, mTotalList[_index].gameObject);

                mMoveType = "wanted";
                mSelectMoveIndex = _index.ToString();

                // The path includes the start node. For a path [A, B, C], the trip costs 2 moves.
                mUseMoveCount = mMoveList.Count - 1;

                // With too few moves, the system popup is shown and no move is set up.
                if (mMoveCount >= mUseMoveCount)
                {
                    ButtonActionMovePopup(true);
                }
                else
                {
                    csPopupController.GetPopupController().ShowSystemPopup("Text1036");
                }


            }
        }
    }
    public void ButtonActionMonsterInfoPopup(int _index)
    {
        if(mMoveState == false)
        {
            csBGMManager.PlayEffect("Sound_Button00");

            // Monster buttons are numbered from 0, so button 3 maps to list index 53.
            _index += 50;
            if (_index == mCurrentIndex)
            {
                _index = _index - 50;

                string localkey = @"monster_" + (_index + 1).ToString().PadLeft(2, '0');
                string localState = csPlayerSecure.GetInstance().GetString(localkey + @"_Clear_State");

                // A cleared monster stage shows the Text1329 notice instead of its info.
                if (localState != "Y")
                {
                    mInpoPopup.ShowWantedInfo("monster_" + (_index + 1).ToString().PadLeft(2, '0'));
                }
                else
                {
                    mPopupController.ShowSystemPopup("Text1329");
                }
            }
            else
            {
                mMonster = true;
                mMoveType = "monster";
                
                int _Current = mCurrentIndex;

                mMoveList = FindPath(mTotalList[_Current].gameObject, mTotalList[_index].gameObject);

                mUseMoveCount = mMoveList.Count - 1;

                mSelectMoveIndex = _index.ToString();

                if (mMoveCount >= mUseMoveCount)
                {
                    ButtonActionMovePopup(true);
                }
                else
                {
                    csPopupController.GetPopupController().ShowSystemPopup("Text1036");
                }
            }
        }        
    }
    // 몬스터만 존제하는 무브
    void MonsterMove()
    {
        mMonster = true;
        mMoveType = "monster";

        int _Current = mCurrentIndex;

        mMoveList = FindPath(mTotalList[_Current].gameObject, mTotalList[mSelectIndex].gameObject);

        mUseMoveCount = mMoveList.Count - 1;

        mSelectMoveIndex = mSelectIndex.ToString();

        if (mMoveCount >= mUseMoveCount)
        {
            ButtonActionMovePopup(true);
        }
        else
        {
            csPopupController.GetPopupController().ShowSystemPopup("Text1036");
        }
        
    }

    /// <summary>
    /// True when the node at _index reports that it cannot be moved to.
    /// </summary>
    bool CheckStartGameObject(int _index)
    {
        return !mTotalList[_index].IsEnableMove();
    }

    /// <summary>
    /// Each frame while mMoveUpdate is set, one step of the walk runs. Listener sets the flag and
    /// HeroMoveSetting clears it.
    /// </summary>
    void Update()
    {
        if (mMoveUpdate == true)
        {
            HeroMoveSetting();
        }
    }

    /// <summary>
    /// Each frame moves the character toward the first remaining path node. When the list is empty,
    /// it finishes the move and opens the destination's info.
    /// </summary>
    void HeroMoveSetting()
    {
        // 이동이 진행중일경우

        if (mMoveList.Count > 0)
        {
            // 이동 진행 상태
            mMoveState = true;

            Transform _tr = mMoveList[0].GetComponent<csPopupWantedList>().mPos;

            Vector3 _Pos = _tr.position;

            // The character is flipped on the X axis so it faces its next target.
            if (_Pos.x > mCharObj.transform.position.x)
            {
                mCharObj.transform.localScale = new Vector3(1f, 1f, 1f);
            }
            else
            {
                mCharObj.transform.localScale = new Vector3(-1f, 1f, 1f);
            }

            // The character moves at most 3 world units per second, and MoveTowards never passes
            // the target.
            mCharObj.transform.position = Vector3.MoveTowards(mCharObj.transform.position, _tr.position, Time.deltaTime * 3f);

            float _Distance = Vector3.Distance(mCharObj.transform.position, _tr.position);

            // The 0.01 tolerance counts as arriving. The node's link lines fade to alpha 0.13 and
            // it is removed, so the next frame targets the following node.
            if (_Distance <= 0.01f)
            {
                List<GameObject> listCom = mMoveList[0].GetComponent<csPopupWantedList>().mNeighbor;

                for (int i = 0; i < listCom.Count; ++i)
                {
                    listCom[i].GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.13f);
                }

                mMoveList.RemoveAt(0);
            }
        }
        else
        {
            // 이동 끝났을 경우
            mScrollCom.Snap = false;
            mMoveUpdate = false;

            // At the end of the walk, the previous node's lines are faded and the destination's
            // lines are lit fully.
            int _Prev = mAgoIndex;

            List<GameObject> prevCom = mTotalList[_Prev].GetComponent<csPopupWantedList>().mNeighbor;
            for (int i = 0; i < prevCom.Count; ++i)
            {
                prevCom[i].GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.13f);
            }

            List<GameObject> listCom = mTotalList[mCurrentIndex].GetComponent<csPopupWantedList>().mNeighbor;
            for (int i = 0; i < listCom.Count; ++i)
            {
                listCom[i].GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            }
            mMoveState = false;

            int _Index = mCurrentIndex;
            
            if (_Index >= 50)
            {
                mMonster = true;
            }
            else
            {
                mMonster = false;
            }

            if (mMonster == true)
            {
                // Monster list indices are shifted back to stage numbers. Index 53 becomes 3,
                // which gives key "monster_04".
                _Index = _Index - 50;

                string localState = csPlayerSecure.GetInstance().GetString("monster_" + (_Index + 1).ToString().PadLeft(2, '0') + "_Clear_State");
                if (localState == "Y")
                {
                    mPopupController.ShowSystemPopup("Text1329");
                }
                else
                {
                    mInpoPopup.ShowWantedInfo("monster_" + (_Index + 1).ToString().PadLeft(2, '0'));
                }
            }
            else
            {
                mInpoPopup.ShowWantedInfo("wanted_" + (_Index + 1).ToString().PadLeft(2, '0'));
            }

            // mMonster is reset and the idle "Left" trigger is played, so the next tap starts from
            // a neutral state.
            mMonster = false;

            mCharAnim.SetTrigger("Left");
        }
    }
    public void ButtonActionInfo()
    {
        csBGMManager.PlayEffect("Sound_Button00");

        mInfoPopupObj.SetActive(true);
    }
    public void ButtonActionCloseInfo()
    {
        csBGMManager.PlayEffect("Sound_Button00");
        mInfoPopupObj.SetActive(false);
    }
    /// <summary>
    /// The village bottom UI is refreshed before the popup closes.
    /// </summary>
    public override void ButtonActionClose(bool _popup = false)
    {
        csVillageGameController.GetVillageContrller().mUIBottomController.RefreshState();
        base.ButtonActionClose(_popup);
    }


    /// <summary>
    /// Logs the two paths from node 27 to node 23, one with every field included and one without,
    /// as names joined by "-&gt;".
    /// </summary>
    public void SampleFunc()
    {

        List<GameObject> _eachContainer = FindPath(mTotalList[27].gameObject, mTotalList[23].gameObject, true);
        List<GameObject> _containContainer = FindPath(mTotalList[27].gameObject, mTotalList[23].gameObject);

        string _resultEachContainer = string.Empty;

        string _resultContainContainer= string.Empty;

        for (int i = 0; i < _eachContainer.Count; ++i)
        {
            _resultEachContainer = _resultEachContainer + "->" + _eachContainer[i].name;
        }

        for (int i = 0; i < _containContainer.Count; ++i)
        {
            _resultContainContainer = _resultContainContainer + "->" + _containContainer[i].name;
        }

        Debug.Log("RESULT:RESULT:RESULT:RESULT:RESULT:RESULT:RESULT:RESULT");
        Debug.Log(_resultEachContainer);
        Debug.Log(_resultContainContainer);
    }

    /// <summary>
    /// A* runs on fresh clones of every node, so the search state does not stay on
    /// mTotalPathContainer. Start and end are matched by comparing each clone's GameObject. Callers
    /// treat the first returned object as the start node.
    /// </summary>
    public List<GameObject> FindPath(GameObject _startObject, GameObject _endObject, bool _containEveryField = false)
    {
        PathNode startNode = _startObject.GetComponent<csPopupWantedList>().mCurrentPathNode;
        PathNode endNode = _endObject.GetComponent<csPopupWantedList>().mCurrentPathNode;

        PathNode _tempStart = null;
        PathNode _tempEnd = null;

        List<PathNode> _tempContainer = new List<PathNode>();
        for (int i = 0; i < mTotalPathContainer.Count; ++i)
        {
            PathNode _curNode = mTotalPathContainer[i].Clone();

            if (_curNode.mGameObject == _startObject)
            {
                _tempStart = _curNode;
            }

            if (_curNode.mGameObject == _endObject)
            {
                _tempEnd = _curNode;
            }

            _tempContainer.Add(_curNode);
        }

        // "ROOT" and the include-every-field flag are passed to AStar unchanged. Only the node
        // objects of the result are returned.
        var _resultRestList = AStar.CalculatePathSync(_tempStart, _tempEnd, "ROOT", _containEveryField);

        List<GameObject> _result = new List<GameObject>();

        for (int i = 0; i < _resultRestList.Count; ++i)
        {
            _result.Add(_resultRestList[i].mGameObject);
        }

        return _result;
    }

    // 모든 노드를 생성하여 리스트에 담아두도록 한다.
    public void GenerateLinkNode()
    {
        csPopupWantedList _Script = null;

        for (int i = 0; i < mTotalList.Count; ++i)
        {
            _Script = mTotalList[i];

            GameObject _ThisObject = _Script.gameObject;

            PathNode _ThisNode = new PathNode(_ThisObject);

            _Script.mCurrentPathNode = _ThisNode;
        }

        for (int i = 0; i < mTotalList.Count; ++i)
        {
            _Script = mTotalList[i];

            PathNode _TempNode = _Script.mCurrentPathNode;

            // links and nodeLinks each get their own list from a separate call, so they do not
            // share one list instance.
            _TempNode.links = GetEnableFriendNodes(_Script);

            _TempNode.nodeLinks = GetEnableFriendNodes(_Script);

            mTotalPathContainer.Add(_TempNode);
        }
    }

    /// <summary>
    /// Maps each linked GameObject to the PathNode stored on its csPopupWantedList, keeping the
    /// order of mLinkedNodes.
    /// </summary>
    public List<PathNode> GetEnableFriendNodes(csPopupWantedList _nodeComponent)
    {
        List<PathNode> _PathNode = new List<PathNode>();

        for (int i = 0; i < _nodeComponent.mLinkedNodes.Count; ++i)
        {
            GameObject _curObj = _nodeComponent.mLinkedNodes[i];

            _PathNode.Add(_curObj.GetComponent<csPopupWantedList>().mCurrentPathNode);
        }

        return _PathNode;
    }

    // 바로 계산하지 않음. 
    // 카운트 체크단계만 수행함.
    public void WantedMoveCountCheck()
    {
        mMoveCountText.text = mMoveCount.ToString() + "/10";
        mMoveCountText_1.text = mMoveCount.ToString() + "/10";

        // Below the cap, regeneration is recalculated. At the cap, the saved period start is
        // cleared, so the next period starts fresh after moves are spent.
        if (mMoveCount < mMoveMaxCount)
        {
            WantedMoveSetting();
        }
        else
        {
            // 만땅일경우
            mMoveTimeText.text = "00:00";
            mMoveTimeText_1.text = "00:00";

            mRemainingTime = 600;

            csPlayerSecure.GetInstance().SetString("Wanted_Move_ServerTime", string.Empty);
        }
    }

    // 기본적으로
    // 10분에 1횟수 사용되는 형태로 구성
    // 10분마다 카운트 쌓이도록 하는 형태로 구축
    public void WantedMoveSetting()
    {
        string value = csPlayerSecure.GetInstance().GetString("Wanted_Move_ServerTime");
        int currentTime = csTimerCheckedUtill.GetInstance().GetTime();

        // With no saved start, a new 600-second period begins now and is saved.
        if (value == string.Empty)
        {
            
            mMoveServerTime = currentTime;
            mRemainingTime = 600;

            csPlayerSecure.GetInstance().SetString("Wanted_Move_ServerTime", mMoveServerTime.ToString());
        }
        else
        {
            mMoveServerTime = int.Parse(value);
            int compareTime = currentTime - mMoveServerTime;

            // Whole periods passed are added as moves. For example, with a saved start of 1000 and
            // now at 2500, 1500 seconds have passed, giving 2 moves and 300 seconds carried over,
            // so 300 seconds remain.
            int _time = compareTime / 600;           // 10분 단위
            
            // 10분 단위로 몇회 만회 하였는지 체크
            // 이동 카운트 변경
            mMoveCount = mMoveCount + _time;

            // Regained moves never lift the count above mMoveMaxCount.
            if ( mMoveCount > mMoveMaxCount )
            {
                mMoveCount = mMoveMaxCount;
            }

            compareTime -= _time * 600;
            mRemainingTime = 600 - compareTime;
            
            if( mRemainingTime < 0)
            {
                mRemainingTime = 0;
            }

            // The stored start is moved forward by whole periods, so the next open still sees the
            // partial period. Example: now 2500 and 300 s carried over gives a new start of 2200.
            mMoveServerTime = currentTime - compareTime;

            // Storage is rewritten only after at least one full period. Otherwise the old start
            // stays valid as it is.
            if (_time > 0)
            {
                // 시간 변경
                csPlayerSecure.GetInstance().SetString("Wanted_Move_ServerTime", mMoveServerTime.ToString());
            }

            if (mMoveCount < 0)
            {
                mMoveCount = 0;
            }

            csPlayerSecure.GetInstance().SetString("Wanted_Move_Count", mMoveCount.ToString());
        }

        mMoveCountText.text = mMoveCount.ToString() + "/10";
        mMoveCountText_1.text = mMoveCount.ToString() + "/10";

        mMoveTimeText.text = csStringUtill.GetChangeToTimeString(mRemainingTime);
        mMoveTimeText_1.text = csStringUtill.GetChangeToTimeString(mRemainingTime);

        // Below 10, a single one-second tick is started unless one is already pending. At 10, any
        // pending tick is cancelled and the saved period start is cleared.
        if (mMoveCount < 10)
        {
            if (IsInvoking("RefreshWantedTime") == false)
            {
                Invoke("RefreshWantedTime", 1f);
            }
        }
        else
        {
            // 만땅일 경우 
            // 시간 차감 카운트 중지
            if (IsInvoking("RefreshWantedTime") == true)
            {
                CancelInvoke("RefreshWantedTime");
            }

            mMoveTimeText.text = "00:00";
            mMoveTimeText_1.text = "00:00";

            mMoveServerTime = currentTime;
            mRemainingTime = 600;

            csPlayerSecure.GetInstance().SetString("Wanted_Move_ServerTime", string.Empty);          
        }
    }

    /// <summary>
    /// Each call is a single-shot Invoke that schedules the next one, which makes a one-second
    /// countdown. When the countdown reaches zero, one move is added and saved.
    /// </summary>
    void RefreshWantedTime()
    {
        mRemainingTime--;

        mMoveTimeText.text = csStringUtill.GetChangeToTimeString(mRemainingTime);
        mMoveTimeText_1.text = csStringUtill.GetChangeToTimeString(mRemainingTime);

        if (mRemainingTime <= 0)
        {
            // 먼저 여기서 개별 체크
            mMoveCount++;

            if (mMoveCount < 0)
            {
                mMoveCount = 0;
            }

            csPlayerSecure.GetInstance().SetString("Wanted_Move_Count", mMoveCount.ToString());

            mMoveCountText.text = mMoveCount.ToString() + "/" + mMoveMaxCount.ToString();
            mMoveCountText_1.text = mMoveCount.ToString() + "/" + mMoveMaxCount.ToString();

            // If still below the cap, a new period starts from the current server time. At the
            // cap, no tick is scheduled, so the countdown stops.
            if (mMoveCount < mMoveMaxCount)
            {
                mMoveServerTime = csTimerCheckedUtill.GetInstance().GetTime();
                mRemainingTime = 600;

                csPlayerSecure.GetInstance().SetString("Wanted_Move_ServerTime", mMoveServerTime.ToString());

                if (!IsInvoking("RefreshWantedTime"))
                {
                    Invoke("RefreshWantedTime", 1f);
                }
            }
            else
            {
                // 만땅일 경우 
                mMoveTimeText.text = "00:00";
                mMoveTimeText_1.text = "00:00";

                mRemainingTime = 600;

                csPlayerSecure.GetInstance().SetString("Wanted_Move_ServerTime", string.Empty);
            }
        }
        else
        {
            if (!IsInvoking("RefreshWantedTime"))
            {
                Invoke("RefreshWantedTime", 1f);
            }
        }
    }

    /// <summary>
    /// Shows or hides the confirmation. When shown, it displays the cost and picks its text:
    /// Text1120 for a cleared monster stage, otherwise Text1103.
    /// </summary>
    public void ButtonActionMovePopup(bool _state)
    {
        mMoveNoticePopup.SetActive(_state);

        if (_state == true)
        {
            csBGMManager.PlayEffect("Sound_Button00");

            mPopupCountText.text = mUseMoveCount.ToString();

            if (mMoveType == "monster")
            {
                // The destination is a list index. "53" minus 50 is 3, and adding 1 gives key
                // "monster_04".
                int _index = int.Parse(mSelectMoveIndex);
                _index = _index - 50;

                string localkey = @"monster_" + (_index + 1).ToString().PadLeft(2, '0');
                string localState = csPlayerSecure.GetInstance().GetString(localkey + @"_Clear_State");

                if (localState == "Y")
                {
                    mMovePopupDecText.text = LO.UILabelString("Text1120");
                }
                else
                {
                    mMovePopupDecText.text = LO.UILabelString("Text1103");
                }
            }
            else
            {
                mMovePopupDecText.text = LO.UILabelString("Text1103");
            }
        }
    }

    /// <summary>
    /// Confirms the pending move. It saves the previous and new positions, spends the moves and
    /// starts the animation. The actual walk begins later, when Listener receives "RightEnd".
    /// </summary>
    public void ButtonActionMove()
    {
        csBGMManager.PlayEffect("Sound_Button00");
        mMoveNoticePopup.SetActive(false);
        int _num = 1;

        // The saved previous position is the node just before the destination. For path [A, B, C]
        // that is B. A single-node path uses its only entry.
        if (mMoveList.Count > 1)
        {
            _num = 2;
        }
        int value = mMoveList[mMoveList.Count - _num].GetComponent<csPopupWantedList>().mPrivateIndex;

        // A private index of 100 or more is lowered by 50, so 112 is saved as 62.
        if (value >= 100)
        {
            value = value - 50;
        }
        csPlayerSecure.GetInstance().SetString("Wanted_Char_Ago_Pos_Index", value.ToString());

        mAgoIndex = value;

        // The start node's lines are dimmed to alpha 0.3 and the start is removed, so the walk
        // begins at the next node.
        List<GameObject> listCom = mMoveList[0].GetComponent<csPopupWantedList>().mNeighbor;

        for (int i = 0; i < listCom.Count; ++i)
        {
            listCom[i].GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.3f);
        }

        mMoveList.RemoveAt(0);

        // The cost is deducted and clamped at 0. The count is then saved and the regeneration
        // display refreshed before the position changes.
        mMoveCount -= mUseMoveCount;

        if (mMoveCount < 0)
        {
            mMoveCount = 0;
        }
        csPlayerSecure.GetInstance().SetString("Wanted_Move_Count", mMoveCount.ToString());

        WantedMoveCountCheck();

        // The destination is saved as the current position before the character starts walking.
        mCurrentIndex = int.Parse(mSelectMoveIndex);

        csPlayerSecure.GetInstance().SetString("Wanted_Char_Pos_Index", mSelectMoveIndex);

        mCharAnim.SetTrigger("Right");

        mScrollCom.Snap = true;
        mMoveState = false;
    }

    /// <summary>
    /// "RightEnd" starts the per-frame walk and the "Move" animation. "ClearMonsterMove" prices a
    /// move to mSelectIndex.
    /// </summary>
    public override void Listener(string _tag, Dictionary<string, string> _info = null)
    {
        if (_tag == "RightEnd")
        {
            mMoveUpdate = true;
            mCharAnim.SetTrigger("Move");
        }
        else if(_tag == "ClearMonsterMove")
        {
            MonsterMove();
        }
    }

    public void ButtonActionEventInfo(bool _state)
    {
        mEventInfoObj.SetActive(_state);

        if(_state == true)
        {
            string localState = csPlayerSecure.GetInstance().GetString("Wanted_Special_Index");

            // The saved special index is 1-based and matches the table key directly: "3" reads the
            // "exp" value of "wanted_03". "Y" or an empty value leaves the text unchanged.
            if (localState != "Y" && localState != string.Empty)
            {
                int _index = int.Parse(localState);
                string _key = "wanted_" + _index.ToString().PadLeft(2, '0');

                mEventExpText.text = "EXP\n" + csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_WantedDungeon, _key, "exp");
            }
            
        }
    }
}
