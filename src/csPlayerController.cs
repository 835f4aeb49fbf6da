/*
 * Builds and tracks the player's battle characters: in normal stages one main hero and up to three
 * party heroes, in PVP two teams spawned from queued hero-info lists. InitCreateHeros merges the
 * party's passive skills once and passes that merge into CreateHeroInfo for every hero, so each
 * hero's stat dictionary sees the same team bonuses; the spawned objects are then placed by map
 * type. While the component is enabled, joystick events are forwarded to the main hero's
 * controller. Deaths come back through PlayerObjectIsDie, which moves objects between live and
 * dead lists or, in PVP, spawns the next queued hero. SavePlayedCharacters stores HP in the static
 * mPlayedMemberInfo so the next stage's spawn can restore it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.SceneManagement;

public class csPlayerController : MonoBehaviour {

    /// <summary>
    /// Cached instance, filled lazily by GetInstance and cleared by Destroy, so it stays valid only
    /// while the scene object it came from exists.
    /// </summary>
    public static csPlayerController _instance = null;

    /// <summary>
    /// Main hero object. It stays null until CreateMainMember gets past its empty-key check.
    /// GetAllPlayerCharacter and GetAllCharacterNotCondition skip it when null, but
    /// CharacterMoveNextMap and CharacterResumeBattle call into it directly, so those two need a
    /// main hero to exist.
    /// </summary>
    GameObject mMainMemberObject = null;
    /// <summary>
    /// The three joystick handlers check this for null, so input that arrives before
    /// CreateMainMember has run is ignored.
    /// </summary>
    public csNewCharacterController mMainMemeberController = null;
    public csNewCharacterRenderer mMainMemeberRenderer = null;

    /// <summary>
    /// Party heroes currently in battle. In non-PVP maps PlayerObjectIsDie removes an entry from
    /// here and appends it to mDieCharacterList.
    /// </summary>
    List<GameObject> mPartyMemberContaier = new List<GameObject>();
    /// <summary>
    /// Party objects that died in a non-PVP map; they are deactivated, not destroyed.
    /// GetAllPlayerCharacter(false) and GetAllCharacterNotCondition still include them, so HP
    /// saving can find their controllers.
    /// </summary>
    public List<GameObject> mDieCharacterList = new List<GameObject>();

    /// /////////////////////////////////////////////////////////////////////////////////////
    //실시간 계산할 것들 
    public csUIJoystickController mJoystickController = null;
    Dictionary<string, string> mCharInfo = new Dictionary<string, string>();
    /// <summary>
    /// Holds "SLOT_0" to "SLOT_3" mapped to a hero key, plus "SLOT_n_STATE" set to "LIVE" or "DIE".
    /// Slot 0 is always the main hero; party UI index i is stored as slot i+1.
    /// </summary>
    public Dictionary<string, string> mJoinCharInfo = new Dictionary<string, string>(); // 전투에 들어갔던 캐릭터들 ... 슬롯번호와 캐릭터키  -> 캐릭터가 죽었을 경우 부활탭처리를 위한 캐릭터들
    /// <summary>
    /// Static, so it outlives this component between stages. Keys are "SLOT_n",
    /// "&lt;heroKey&gt;_HP" and "&lt;heroKey&gt;_TOTAL_HP", all as strings.
    /// SavePlayedCharacters(false) empties it.
    /// </summary>
    public static Dictionary<string, string> mPlayedMemberInfo = new Dictionary<string, string>(); //배틀에 참여했던 맴버들

    /// <summary>
    /// Team passive sums, mapping a skill key to the summed value as a string; set by
    /// InitCreateHeros before any hero is created.
    /// </summary>
    public Dictionary<string, string> mPassiveMerge = new Dictionary<string, string>();    
    /// /////////////////////////////////////////////////////////////////////////////////////

    public List<Dictionary<string, string>> mPVPMyHeroContainer = new List<Dictionary<string, string>>();
    /// <summary>
    /// Each enemy entry must carry "key" and "MAIN_CHAR"; both are read without a presence check.
    /// </summary>
    public List<Dictionary<string, string>> mPVPEnemyHeroContainer = new List<Dictionary<string, string>>();

    /// <summary>
    /// Objects of each PVP team currently fighting. PlayerObjectIsDie moves them into the matching
    /// die list and refills while fewer than four remain.
    /// </summary>
    public List<GameObject> mPVPMyActiveContainer = new List<GameObject>();
    public List<GameObject> mPVPEnemyActiveContainer = new List<GameObject>();
    public List<GameObject> mPVPMyDieContainer = new List<GameObject>();
    public List<GameObject> mPVPEnemyDieContainer = new List<GameObject>();

    /// <summary>
    /// Requires an active scene object named "GameController" that carries this component, since
    /// GameObject.Find only returns active objects. After the first successful call the reference
    /// is cached and no further lookup happens.
    /// </summary>
    public static csPlayerController GetInstance()
    {
        if (_instance == null)
        {
            GameObject obj = GameObject.Find("GameController");
            _instance = obj.GetComponent<csPlayerController>();
        }
        return _instance;
    }

    /// <summary>
    /// Clearing the cache makes the next GetInstance search the scene again instead of returning a
    /// reference to a destroyed component.
    /// </summary>
    void Destroy()
    {
        _instance = null;
    }

    public void InitCreateHeros()
    {
        string _enableTutorialState = csPlayerSecure.GetInstance().GetString("IsTutorialMode_Default");
        string _mainKey = csHeroInfoManager.GetSelectedMainHeroKey();
        // Boss mode ignores the chosen team and always reads party slots from team index 10.
        int _teamIndex = csHeroInfoManager.GetCurrentSelectTeam();

        if (csStageController.GetInstance().mCurrentGameMode == csStageController.GameMode.GameMode_Boss)
        {
            _teamIndex = 10;
        }

        // Collects the main key first, then up to three party keys, skipping empty ones, so the
        // passive merge counts only filled slots. For example main "A" with party slots "B", "",
        // "C" gives [A, B, C].
        List<string> _selectedHeroContainer = new List<string>();
        if (_mainKey != string.Empty)
        {
            _selectedHeroContainer.Add(_mainKey);
        }
        for (int i = 0; i < 3; ++i)
        {
            string _key = csHeroInfoManager.GetKeyFromPartyHeroSlot(_teamIndex, i);
            if (_key != string.Empty)
                _selectedHeroContainer.Add(_key);
        }

        // The merge is computed once and handed to every hero, so the main hero and all party
        // heroes get the same team passive totals inside CreateHeroInfo.
        mPassiveMerge = CalcMembersPassive(_selectedHeroContainer);

        // Only the default tutorial state creates the main hero in tutorial form, which turns auto
        // mode off and uses a fixed spawn position.
        if (csTutorialManager.CheckTutorialState() == csTutorialManager.EnableTutoralState.EnableTutoralState_Default)
        {
            CreateMainMember(true, mPassiveMerge);
        }
        else
        {
            CreateMainMember(false, mPassiveMerge);
        }

        // The map type chooses party positions below; map types other than BOSS, WANTED and
        // BOXDUNGEON keep the random x set in CreatePartyMembers.
        Dictionary<string, string> _currentMapInfo = csStageController.GetSelectMap();
        string _type = _currentMapInfo["TYPE"];

        for (int i = 0; i < 3; ++i)
        {
            
            // Indexes the three in-game party UI slots directly, so mPartyContainer must hold at
            // least three entries.
            csUIInGamePartyInfo _party = csPlayGameController.GetGameController().mInGameInfo.mPartyContainer[i];
            string _heroKey = csHeroInfoManager.GetKeyFromPartyHeroSlot(_teamIndex, i);
            if (_heroKey != string.Empty)
            {
                // A hero whose saved HP parses to exactly 0 is recorded as DIE and not spawned; a
                // hero with no saved HP entry counts as alive and is spawned.
                if (mPlayedMemberInfo.ContainsKey(_heroKey + "_HP") && double.Parse(mPlayedMemberInfo[_heroKey + "_HP"]) == 0)
                {
                    mJoinCharInfo["SLOT_" + (i + 1).ToString()] = _heroKey;
                    mJoinCharInfo["SLOT_" + (i + 1).ToString() + "_STATE"] = "DIE";
                }
                else
                {
                    GameObject _party_1 = CreatePartyMembers(_heroKey, mPassiveMerge);
                    if (_type == "BOSS" || _type == "WANTED")
                    {
                        // Since i * -1.3 is subtracted, x grows with i: i=0 gives -6.0, i=1 gives
                        // -4.7 and i=2 gives -3.4, all to the right of the main hero's -10 on
                        // these maps.
                        _party_1.transform.localPosition = new Vector3(-6.0f - i * -1.3f, 2.0f, 0);
                    }
                    else if (_type == "BOXDUNGEON")
                    {
                        // BOXDUNGEON positions are -1.0, 0.3 and 1.6 for slots 0 to 2, right of
                        // the main hero's -3.
                        _party_1.transform.localPosition = new Vector3(-1.0f + i * 1.3f, 2.0f, 0);
                    }

                    mPartyMemberContaier.Add(_party_1);

                    csNewCharacterController _controller = _party_1.GetComponent<csNewCharacterController>();
                    // Links the UI slot and the controller in both directions, so each side can
                    // reach the other.
                    _party.SetHeroInfo(_controller);
                    _controller.mPartyInfo = _party;

                    mJoinCharInfo["SLOT_" + (i + 1).ToString()] = _heroKey;
                    mJoinCharInfo["SLOT_" + (i + 1).ToString() + "_STATE"] = "LIVE";
                }
            }
            else
            {
                // An empty party slot clears its UI entry, so stale info from an earlier run is
                // not shown.
                _party.SetHeroInfo(null);
            }
        }
    }

    public void InitPVP_CreateHeros()
    {
        // The my-team list is copied into a new List, so the RemoveAt calls below leave the source
        // list returned by the manager unchanged; the enemy list is used as returned.
        this.mPVPMyHeroContainer = new List<Dictionary<string, string>>(csPVPPlayerInfoManager.GetInstance().GetMyHeroInfo());
        this.mPVPEnemyHeroContainer = csPVPPlayerInfoManager.GetInstance().GetEnemyHeroInfo();

        csPlayGameController _gameController = csPlayGameController.GetGameController();
        GameObject _temp = null;
        // Spawns at most four heroes per team, one of each per pass, taken from the front of each
        // queue. A short queue simply stops spawning its side; entries left over stay queued as
        // reinforcements for PlayerObjectIsDie.
        for (int i = 0; i < 4; ++i)
        {
            //MY TEAM
            if (this.mPVPMyHeroContainer.Count > 0)
            {
                Dictionary<string, string> _pvpMyHero = this.mPVPMyHeroContainer[0];
                this.mPVPMyHeroContainer.RemoveAt(0);

                GameObject _heroObj = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("NewCharacterBase", "/new_char");
                _heroObj.transform.parent = _gameController.mGameFieldObject.transform;
                // My team goes left: -5, -6.5, -8 and -9.5 for i = 0 to 3. The enemy side mirrors
                // this at 5, 6.5, 8 and 9.5.
                _heroObj.transform.localPosition = new Vector3(-5 + (i * -1.5f), 2.0f, 0);

                csNewCharacterRenderer _renderer = _heroObj.GetComponent<csNewCharacterRenderer>();
                _renderer.InitCharData(_pvpMyHero["key"]);

                csNewCharacterController _controller = _heroObj.GetComponent<csNewCharacterController>();
                bool _isMainChar = _pvpMyHero["MAIN_CHAR"] == "Y" ? true : false;
                // Only the hero flagged MAIN_CHAR "Y" receives team 0's skill control; other
                // heroes get null.
                _controller.InitCharacter(_pvpMyHero["key"], _isMainChar, _pvpMyHero, (_pvpMyHero["MAIN_CHAR"] != "Y" ? null : _gameController.mInGameInfoPVP.mTeam_SkillControl_0),false); //PVP셋팅
                _controller.SetCharacterType(csHPBase.CharacterType.CharacterType_Player);//PVP셋팅
                
                // The main hero takes character-info panel 0; other heroes each claim the next
                // empty team-info slot for team 0.
                if (_pvpMyHero["MAIN_CHAR"] == "Y")
                {
                    _gameController.mInGameInfoPVP.mTeam_SkillControl_0.SettingHeroKey(_heroObj);
                    csUIInGameCharInfo _newCharInfo = csPlayGameController.GetGameController().mInGameInfoPVP.GetCharInfo(0);
                    _newCharInfo.InitData(_pvpMyHero["key"], _controller);
                    _controller.mMainCharInfo = _newCharInfo;
                }
                else
                {                    
                    csUIInGamePartyInfo _newTeamInfo = csPlayGameController.GetGameController().mInGameInfoPVP.GetEmptyTeamInfo(0);
                    _newTeamInfo.SetHeroInfo(_heroObj.GetComponent<csNewCharacterController>());
                    _heroObj.GetComponent<csNewCharacterController>().mPartyInfo = _newTeamInfo;                    
                }
                this.mPVPMyActiveContainer.Add(_heroObj);
            }

            //ENEMY TEAM
            if (this.mPVPEnemyHeroContainer.Count > 0)
            {
                Dictionary<string, string> _PVPEnemyHero = this.mPVPEnemyHeroContainer[0];
                this.mPVPEnemyHeroContainer.RemoveAt(0);

                GameObject _heroObj = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("NewCharacterBase", "/new_char");
                // Remembers the last enemy spawned, so the camera first frames the enemy side.
                _temp = _heroObj;
                _heroObj.transform.parent = _gameController.mGameFieldObject.transform;
                _heroObj.transform.localPosition = new Vector3(5 + (i * 1.5f), 2.0f, 0);

                csNewCharacterRenderer _renderer = _heroObj.GetComponent<csNewCharacterRenderer>();
                _renderer.InitCharData(_PVPEnemyHero["key"]);

                csNewCharacterController _controller = _heroObj.GetComponent<csNewCharacterController>();
                bool _isMainChar = _PVPEnemyHero["MAIN_CHAR"] == "Y" ? true : false;
                _controller.InitCharacter(_PVPEnemyHero["key"], _isMainChar, _PVPEnemyHero, (_PVPEnemyHero["MAIN_CHAR"] != "Y" ? null : _gameController.mInGameInfoPVP.mTeam_SkillControl_1),false); //PVP셋팅                
                _controller.SetCharacterType(csHPBase.CharacterType.CharacterType_PVP_Enermy);//PVP셋팅
                // Mirrors the enemy body on x so it faces my team.
                _controller.Body.localScale = new Vector2(-1,1);

                if (_PVPEnemyHero["MAIN_CHAR"] == "Y")
                {
                    _gameController.mInGameInfoPVP.mTeam_SkillControl_1.SettingHeroKey(_heroObj);
                    csUIInGameCharInfo _newCharInfo = csPlayGameController.GetGameController().mInGameInfoPVP.GetCharInfo(1);
                    _newCharInfo.InitData(_PVPEnemyHero["key"], _controller);
                    _controller.mMainCharInfo = _newCharInfo;
                }
                else
                {
                    csUIInGamePartyInfo _newTeamInfo = csPlayGameController.GetGameController().mInGameInfoPVP.GetEmptyTeamInfo(1);
                    _newTeamInfo.SetHeroInfo(_heroObj.GetComponent<csNewCharacterController>());
                    _heroObj.GetComponent<csNewCharacterController>().mPartyInfo = _newTeamInfo;
                }
                this.mPVPEnemyActiveContainer.Add(_heroObj);                
            }
        }

        // If no enemy spawned, _temp stays null and neither the camera sequence nor StartGame runs
        // here.
        if (_temp != null)
        {
            _gameController.mCameraController.mProcamera2d.RemoveAllCameraTargets(0);
            _gameController.mCameraController.mProcamera2d.AddCameraTarget(_temp.GetComponent<csNewCharacterController>().mCameraTargetPos.transform, 1, 1, 0, default(Vector2));
            //카메라 돌리는 시간만큼 딜레이.. 이후 4명의 주인공들이 이동하는 것 까지 보는 딜레이 
            StartCoroutine(this.TimerCoroutiner(1.0f, delegate()
            {
                // After one second, finds my team's MAIN_CHAR "Y" hero; if several are flagged,
                // the last one in the list wins.
                GameObject _leaderChar = null;
                for (int i = 0; i < this.mPVPMyActiveContainer.Count; ++i)
                {
                    if (this.mPVPMyActiveContainer[i].GetComponent<csNewCharacterController>().mHeroInfoContainer["MAIN_CHAR"] == "Y")
                        _leaderChar = this.mPVPMyActiveContainer[i];
                }

                // With no flagged leader on my team, nothing is unpaused and StartGame is not
                // called.
                if (_leaderChar != null)
                {
                    _gameController.mCameraController.mProcamera2d.RemoveAllCameraTargets(0);
                    _gameController.mCameraController.mProcamera2d.AddCameraTarget(_leaderChar.GetComponent<csNewCharacterController>().mCameraTargetPos.transform, 1, 1, 0, default(Vector2));

                    // A further 0.5 seconds after the camera switch, which makes 1.5 seconds in
                    // total, every hero on both teams is unpaused and the stage starts.
                    StartCoroutine(this.TimerCoroutiner(0.5f, delegate()
                    {
                        for (int i = 0; i < this.mPVPMyActiveContainer.Count; ++i)
                        {
                            this.mPVPMyActiveContainer[i].GetComponent<csNewCharacterController>().mCharPause = false;
                        }

                        for (int i = 0; i < this.mPVPEnemyActiveContainer.Count; ++i)
                        {
                            this.mPVPEnemyActiveContainer[i].GetComponent<csNewCharacterController>().mCharPause = false;
                        }

                        csStageController.GetInstance().StartGame();

                    }));
                } 
            }));
           
        }
    }    
    /// <summary>
    /// Waits with WaitForSeconds, which follows scaled game time, then invokes the listener once.
    /// </summary>
    IEnumerator TimerCoroutiner(float _delay, csStageController.EventListener _listener)
    {
        yield return new WaitForSeconds(_delay);
        _listener();
    }

    /// <summary>
    /// Auto mode and the buff refresh run before the hero-key check, so they take effect even when
    /// no main hero is selected.
    /// </summary>
    void CreateMainMember(bool _isTutorial = false, Dictionary<string, string> _mergedTeamSkill = null)
    {
        Dictionary<string, string> _currentMapInfo = csStageController.GetSelectMap();
        string _type = _currentMapInfo["TYPE"];

        if (_isTutorial )
        {
            // Auto mode is "N" in the tutorial and on BOSS maps, otherwise "Y". It is stored
            // before ChangeAutoTryMode runs further down, which then applies it.
            csPlayerSecure.GetInstance().SetString("Character_Auto_Mode", "N");
        }
        else if( _type == "BOSS" )
        {
            csPlayerSecure.GetInstance().SetString("Character_Auto_Mode", "N");
        }
        else
        {
            csPlayerSecure.GetInstance().SetString("Character_Auto_Mode", "Y");
        }

        //버프 셋팅 갱신
        csPlayGameController.GetGameController().RefreshBuffState();

        string _heroKey = csHeroInfoManager.GetSelectedMainHeroKey();
        // An empty main key returns without spawning, leaving mMainMemberObject unchanged (null on
        // first use) and slot 0 unrecorded.
        if (_heroKey == string.Empty)
            return;

        mMainMemberObject = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("NewCharacterBase", "/new_char");

        
        csPlayGameController _gameController = csPlayGameController.GetGameController();
        mMainMemberObject.transform.parent = _gameController.mGameFieldObject.transform;
        // The main hero is always recorded as LIVE; any saved HP is restored at the end of this
        // method instead.
        mJoinCharInfo["SLOT_0"] = _heroKey;
        mJoinCharInfo["SLOT_0_STATE"] = "LIVE";

        if (_isTutorial)
        {
            mMainMemberObject.transform.localPosition = new Vector3(-1.0f, 2.0f, 0);
        }
        else
        {
            // Same TYPE value as _type above, read again from the selected map.
            string _type2 = csStageController.GetSelectMap()["TYPE"];
            if (_type2 == "BOSS" || _type2 == "WANTED")
            {
                mMainMemberObject.transform.localPosition = new Vector3(-10.0f, 2.0f, 0);
            }
            else if (_type2 == "BOXDUNGEON")
            {
                mMainMemberObject.transform.localPosition = new Vector3(-3.0f, 2.0f, 0);
            }
            else
            {
                // The integer overload of Random.Range(0, 2) returns 0 or 1, so x is 2.0 or -2.0
                // with even odds.
                mMainMemberObject.transform.localPosition = new Vector3(UnityEngine.Random.Range(0, 2) != 0 ? 2.0f : -2.0f, 2.0f, 0);
            }
        }

        mMainMemeberRenderer = mMainMemberObject.GetComponent<csNewCharacterRenderer>();
        mMainMemeberRenderer.InitCharData(_heroKey);

        mMainMemeberController = mMainMemberObject.GetComponent<csNewCharacterController>();
        mMainMemeberController.mMainCharInfo = csPlayGameController.GetGameController().mInGameCharInfo; //피격시 MP 갱신 못하는 것 수정하기 위해 추가..
        // isMain true makes CreateHeroInfo apply the main-only passive and destiny bonuses.
        mMainMemeberController.InitCharacter(_heroKey, true, CreateHeroInfo(_heroKey, true, _mergedTeamSkill), mJoystickController, _isTutorial);

        // Clears previous camera targets so the camera follows only the main hero.
        _gameController.mCameraController.mProcamera2d.RemoveAllCameraTargets(0);
        _gameController.mCameraController.mProcamera2d.AddCameraTarget(mMainMemeberController.mCameraTargetPos.transform, 1, 1, 0, default(Vector2));

        // Binds the joystick to the new hero before applying auto mode. Reload mode is only
        // switched on when the stats contain equip_stat_reload_non; nothing here switches it off.
        this.mJoystickController.SettingHeroKey(mMainMemberObject);
        this.mJoystickController.ChangeAutoTryMode();
        if (mMainMemeberController.mHeroInfoContainer.ContainsKey("equip_stat_reload_non"))
        {
            this.mJoystickController.SettingReloadMode(true);
        }

        // Carries HP over from the previous stage, updating the controller and the on-screen info
        // together.
        if (mPlayedMemberInfo.ContainsKey(_heroKey + "_HP"))
        {
            // The saved HP string is parsed in base 10 into the game's BigInteger type.
            BigInteger _currentHP = new BigInteger(mPlayedMemberInfo[_heroKey + "_HP"], 10);
            mMainMemeberController.SetHP(_currentHP);
            csPlayGameController.GetGameController().mInGameCharInfo.SettingCurrentHP(_currentHP);
        }
    }
    /// <summary>
    /// Spawns a party hero named after its key at a random x in [-10, 10), which the caller
    /// overrides on BOSS, WANTED and BOXDUNGEON maps. The controller keeps a back-reference to this
    /// component.
    /// </summary>
    GameObject CreatePartyMembers(string _heroKey, Dictionary<string, string> _mergedTeamSkill = null)
    {
        GameObject _heroObj = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("NewCharacterBase", "/new_char");
        _heroObj.name = _heroKey;
        csPlayGameController _gameController = csPlayGameController.GetGameController();
        _heroObj.transform.parent = _gameController.mGameFieldObject.transform;
        _heroObj.transform.localPosition = new Vector3(UnityEngine.Random.Range(-10.0f, 10.0f), 2.0f, 0);

        csNewCharacterRenderer _renderer = _heroObj.GetComponent<csNewCharacterRenderer>();
        _renderer.InitCharData(_heroKey);

        csNewCharacterController _controller = _heroObj.GetComponent<csNewCharacterController>();
        _controller.InitCharacter(_heroKey, false, CreateHeroInfo(_heroKey, false, _mergedTeamSkill), mJoystickController, false);
        _controller.mPlayerController = this;

        // Restores saved HP on the controller only; the caller hands the controller to its party
        // UI slot after this returns.
        if (mPlayedMemberInfo.ContainsKey(_heroKey + "_HP"))
        {
            BigInteger _currentHP = new BigInteger(mPlayedMemberInfo[_heroKey + "_HP"], 10);
            _controller.SetHP(_currentHP);
        }

        return _heroObj;
    }
    void OnEnable()
    {
        // mJoystickController must already be assigned when the component is enabled, or these
        // subscriptions throw.
        this.mJoystickController.OnChangeMoveState += this.JoystickControllerListenr; //이동 버튼
        this.mJoystickController.OnAttackActionDelegate += this.MainCharacterAttackAction; //공격 버튼
        this.mJoystickController.OnJumpActionDelegate += this.MainCharacterJumpAction; //점프 버튼
    }

    void OnDisable()
    {
        // Removes the same three handlers, so enable and disable cycles never stack duplicate
        // subscriptions.
        this.mJoystickController.OnChangeMoveState -= this.JoystickControllerListenr; //이동 버튼
        this.mJoystickController.OnAttackActionDelegate -= this.MainCharacterAttackAction; //공격 버튼
        this.mJoystickController.OnJumpActionDelegate -= this.MainCharacterJumpAction; //점프 버튼
    }
    /// <summary>
    /// Forwards move-state changes to the main hero; the null check covers input before the hero
    /// exists.
    /// </summary>
    void JoystickControllerListenr(csUIJoystickController.TryMoveState _state)
    {
        if (mMainMemeberController != null)
        {
            mMainMemeberController.ChangeJoystickState(_state);
        }
    }

    public void MainCharacterAttackAction(csUIJoystickController.AttackBTNState _state)
    {
        if (mMainMemeberController != null)
        {
            mMainMemeberController.AttackBtnState(_state);
        }
    }

    public void MainCharacterJumpAction()
    {
        if (mMainMemeberController != null)
        {
            mMainMemeberController.TryToJump();
        }
    }

    /// <summary>
    /// Requires the selected map info to have a "TYPE" key. For every map type it returns
    /// mMainMemberObject, which can be null.
    /// </summary>
    public GameObject GetMainCharacter( csHPBase.CharacterType _characterType = csHPBase.CharacterType.CharacterType_Player )
    {

        Dictionary<string, string> _currentMapInfo = csStageController.GetSelectMap();
        string _type = _currentMapInfo["TYPE"];

        if (_type == "PVP")
        {
            return this.mMainMemberObject;
        }

        return this.mMainMemberObject;
    }
    /// <summary>
    /// Returns the internal list itself, so a caller that changes it changes the live party.
    /// </summary>
    public List<GameObject> GetPartyMembers()
    {
        
        return this.mPartyMemberContaier;
    }

    //메인맴버와 파티멤버를 통합해서 배틀에 참여중인 맴버들의 리스트를 리턴한다.
    public List<GameObject> GetAllPlayerCharacter(bool _aliveOnly = false)
    {
        // The main hero is added whenever it exists, even with _aliveOnly set; only party members
        // are filtered.
        List<GameObject> _allCharContainer = new List<GameObject>();
        if (mMainMemberObject != null)
            _allCharContainer.Add(mMainMemberObject);

        for (int i = 0; i < mPartyMemberContaier.Count; ++i )
        {
            try
            {
                csNewCharacterController _controller = mPartyMemberContaier[i].GetComponent<csNewCharacterController>();
                // A party member counts as alive only if IsDIE is false and its state is neither
                // Die nor WaitingDie.
                if (_aliveOnly)
                {
                    if (_controller.IsDIE())
                        continue;
                    
                    if (_controller.GetCharacterState() != csNewCharacterController.CharStatus.CharStatus_Die && _controller.GetCharacterState() != csNewCharacterController.CharStatus.CharStatus_WaitingDie )
                        _allCharContainer.Add(mPartyMemberContaier[i]);
                    
                }
                else //DIE, LIVE 구분 없이 전부 추가함
                    _allCharContainer.Add(mPartyMemberContaier[i]);
            }
            catch( Exception _ex )
            {
                // An exception on one member is logged and that member skipped, so the rest of the
                // list is still returned.
                Debug.Log("ERROR :" + _ex.Message);
            }
        } //for  end..

        // Dead party objects are appended only in the unfiltered case, after the main hero and the
        // live party.
        if (!_aliveOnly)
        {
            for (int i = 0; i < mDieCharacterList.Count; ++i)
            {
                _allCharContainer.Add(mDieCharacterList[i]);
            }
        }

        return _allCharContainer;
    }
    /// <summary>
    /// Builds one hero's full stat dictionary from table defaults, the hero record, equipped items,
    /// passives, account skills, lab items and destiny values, storing results as "total_*"
    /// strings. An empty key returns null.
    /// </summary>
    public static Dictionary<string, string> CreateHeroInfo(string _key, bool _isMain, Dictionary<string, string> _mergedTeamSkill = null)
    {
        if (_key == string.Empty)
            return null;

        Dictionary<string, string> _MergedPassive = null;
        // With no team merge given, only this hero's own passives are used.
        if (_mergedTeamSkill != null)
        {
            _MergedPassive = _mergedTeamSkill;
        }
        else
        {
            _MergedPassive = CalcMembersPassive(_key);
        }

        // Three sources: the table row for the hero type, the summed effects of equipped items,
        // and the owned hero record holding LEV, skill levels and stat additions.
        Dictionary<string, string> _defaultInfoDic = csHeroInfoManager.GetHeroInfo_Table(_key);
        Dictionary<string, string> _itemEffectInfoDic = GetItemEffectInfo(_key);
        Dictionary<string, string> _heroInfoDic = csHeroInfoManager.GetHeroInfo(_key);

        // Starts from a copy of the table row so the table dictionary is not modified, then lets
        // every hero-record key overwrite it.
        Dictionary<string, string> _statInfoDic = new Dictionary<string, string>(_defaultInfoDic);

        //원본 캐릭터 정보를 제외한 정보는 추가해준다.
        foreach (string _item in _heroInfoDic.Keys)
        {
            _statInfoDic[_item] = _heroInfoDic[_item];
        }

        // For each active slot 1 to 3 with level above 0, stores the level under the skill key the
        // table places in that slot. For example, table askill2 "Skill_X" with askill2_Info "3"
        // sets "Skill_X" to "3".
        for (int i = 1; i <= 3; ++i)   // active skill info
        {
            string _keyStr = "askill" + i.ToString();
            if (_heroInfoDic.ContainsKey(_keyStr + "_Info"))
            {
                int _skilLev = int.Parse(_heroInfoDic[_keyStr + "_Info"]);
                if (_skilLev > 0)
                {
                    _statInfoDic[_defaultInfoDic[_keyStr]] = _skilLev.ToString();
                }
            }
        }

        // Passive slots 1 to 5 follow the same rule as the active slots.
        for (int i = 1; i <= 5; ++i) // passive skill info
        {
            string _keyStr = "pskill" + i.ToString();
            if (_heroInfoDic.ContainsKey(_keyStr + "_Info"))
            {
                int _skilLev = int.Parse(_heroInfoDic[_keyStr + "_Info"]);
                if (_skilLev > 0)
                {
                    _statInfoDic[_defaultInfoDic[_keyStr]] = _skilLev.ToString();
                }
            }
        }

        // Decides every weapon-specific branch below; it matches only the exact strings "Sword",
        // "Staff" and "Bow".
        string _type = _defaultInfoDic["equip_type"];  // sword, staff, bow
        int _lev = int.Parse(_heroInfoDic["LEV"]);
        // Base stat is the table value plus (LEV - 1) times its increment. For example str 10,
        // str_inc 2, LEV 5 gives 10 + 4*2 = 18.
        _statInfoDic["str"] = (int.Parse(_defaultInfoDic["str"]) + (_lev - 1) * int.Parse(_defaultInfoDic["str_inc"])).ToString();
        _statInfoDic["dex"] = (int.Parse(_defaultInfoDic["dex"]) + (_lev - 1) * int.Parse(_defaultInfoDic["dex_inc"])).ToString();
        _statInfoDic["int"] = (int.Parse(_defaultInfoDic["int"]) + (_lev - 1) * int.Parse(_defaultInfoDic["int_inc"])).ToString();
        _statInfoDic["con"] = (int.Parse(_defaultInfoDic["con"]) + (_lev - 1) * int.Parse(_defaultInfoDic["con_inc"])).ToString();

        // The copy loop earlier put the record's str, dex, con and int in the dictionary, but the
        // level formula overwrote them, so the record values are added exactly once here.
        if (_heroInfoDic.ContainsKey("str"))
        {
            int _addStr = int.Parse(_heroInfoDic["str"]);
            _statInfoDic["str"] = (_addStr + int.Parse(_statInfoDic["str"])).ToString();
        }
        if (_heroInfoDic.ContainsKey("dex"))
        {
            int _addDex = int.Parse(_heroInfoDic["dex"]);
            _statInfoDic["dex"] = (_addDex + int.Parse(_statInfoDic["dex"])).ToString();
        }
        if (_heroInfoDic.ContainsKey("con"))
        {
            int _addCon = int.Parse(_heroInfoDic["con"]);
            _statInfoDic["con"] = (_addCon + int.Parse(_statInfoDic["con"])).ToString();
        }
        if (_heroInfoDic.ContainsKey("int"))
        {
            int _addInt = int.Parse(_heroInfoDic["int"]);
            _statInfoDic["int"] = (_addInt + int.Parse(_statInfoDic["int"])).ToString();
        }

        // Integer math truncates the 20% raise: str 18 gives 18 * 120 / 100 = 21, not 21.6.
        if( csAccountSkillManager.IsEnableAccountSkill("account_skill_08"))
        {
            _statInfoDic["str"] = (int.Parse(_statInfoDic["str"]) * 120 / 100).ToString();
            _statInfoDic["dex"] = (int.Parse(_statInfoDic["dex"]) * 120 / 100).ToString();
            _statInfoDic["con"] = (int.Parse(_statInfoDic["con"]) * 120 / 100).ToString();
            _statInfoDic["int"] = (int.Parse(_statInfoDic["int"]) * 120 / 100).ToString();
        }

        // Sums percent bonuses for all four stats: one passive for every hero plus a second
        // passive chosen by weapon type.
        double _addPer_All = csPlayerController.GetTotalPassiveValue("Skill_35", _MergedPassive);
        if (_type == "Sword")
            _addPer_All += csPlayerController.GetTotalPassiveValue("Skill_43", _MergedPassive);
        else if (_type == "Staff")
            _addPer_All += csPlayerController.GetTotalPassiveValue("Skill_44", _MergedPassive);
        else if (_type == "Bow")
            _addPer_All += csPlayerController.GetTotalPassiveValue("Skill_45", _MergedPassive);

        // Walks the hero's own passive slots that have an _Info entry. A Skill_50 slot adds its
        // team-merged value to the stat percent; a Skill_53 slot cuts knock-back by that percent,
        // floored at zero. For example knock_back 10 with value 30 gives 7, and value 120 gives 0.
        double _knock_back = double.Parse(_statInfoDic["knock_back"]);
        for (int i = 1; i <= 5; ++i) // passive skill info
        {
            string _keyStr = "pskill" + i.ToString() + "_Info";
            if (_statInfoDic.ContainsKey(_keyStr))
            {
                string _skillKey = _statInfoDic["pskill" + i.ToString()];
                if (_skillKey == "Skill_50")
                {
                    _addPer_All += csPlayerController.GetTotalPassiveValue("Skill_50", _MergedPassive);
                }

                if (_skillKey == "Skill_53")
                {
                    double _addRate = csPlayerController.GetTotalPassiveValue("Skill_53", _MergedPassive);
                    _addRate = 100.0 - _addRate;
                    if (_addRate < 0.0)
                        _addRate = 0;
                    _knock_back = (_knock_back * _addRate / 100.0);
                }
            }
        }
        _statInfoDic["total_knock_back"] = _knock_back.ToString();

        // Each total is stat * (100 + percent) / 100. For example str 21 with 10% gives 23.1; with
        // no bonus the totals equal the base stats.
        if (_addPer_All > 0)
        {
            _statInfoDic["total_str"] = (csPlayerController.CalcPercent(double.Parse(_statInfoDic["str"]), _addPer_All)).ToString();
            _statInfoDic["total_dex"] = (csPlayerController.CalcPercent(double.Parse(_statInfoDic["dex"]), _addPer_All)).ToString();
            _statInfoDic["total_int"] = (csPlayerController.CalcPercent(double.Parse(_statInfoDic["int"]), _addPer_All)).ToString();
            _statInfoDic["total_con"] = (csPlayerController.CalcPercent(double.Parse(_statInfoDic["con"]), _addPer_All)).ToString();
        }
        else
        {
            _statInfoDic["total_str"] = _statInfoDic["str"];
            _statInfoDic["total_dex"] = _statInfoDic["dex"];
            _statInfoDic["total_int"] = _statInfoDic["int"];
            _statInfoDic["total_con"] = _statInfoDic["con"];
        }

        // Adds flat bonuses to the weapon's main stat only: str for Sword, int for Staff, dex for
        // Bow. The lab value applies only when its lab level is above 0, and the destiny value
        // only when it is positive.
        if (_type == "Sword")
        {
            if (csLabManager.GetLabItemLev("lab_item_01") > 0)
            {
                double _lapSwordStr = double.Parse(_statInfoDic["total_str"]) + double.Parse( csLabManager.GetLabItemValue("lab_item_01"));
                _statInfoDic["total_str"] = _lapSwordStr.ToString();
            }

            double _destinySwordUp = csDestinyManager.GetDestinyValue_Double("sword_str_up");
            if( _destinySwordUp > 0 )
            {
                double _totalVal = double.Parse(_statInfoDic["total_str"]) + _destinySwordUp;
                _statInfoDic["total_str"] = _totalVal.ToString();
            }


        }
        else if (_type == "Staff")
        {
            if (csLabManager.GetLabItemLev("lab_item_03") > 0)
            {
                double _lapSwordStr = double.Parse(_statInfoDic["total_int"]) + double.Parse(csLabManager.GetLabItemValue("lab_item_03"));
                _statInfoDic["total_int"] = _lapSwordStr.ToString();
            }

            double _destinySwordUp = csDestinyManager.GetDestinyValue_Double("staff_int_up");
            if (_destinySwordUp > 0)
            {
                double _totalVal = double.Parse(_statInfoDic["total_int"]) + _destinySwordUp;
                _statInfoDic["total_int"] = _totalVal.ToString();
            }
        }
        else if (_type == "Bow")
        {
            if (csLabManager.GetLabItemLev("lab_item_02") > 0)
            {
                double _lapSwordStr = double.Parse(_statInfoDic["total_dex"]) + double.Parse( csLabManager.GetLabItemValue("lab_item_02"));
                _statInfoDic["total_dex"] = _lapSwordStr.ToString();
            }

            double _destinySwordUp = csDestinyManager.GetDestinyValue_Double("bow_dex_up");
            if (_destinySwordUp > 0)
            {
                double _totalVal = double.Parse(_statInfoDic["total_dex"]) + _destinySwordUp;
                _statInfoDic["total_dex"] = _totalVal.ToString();
            }
        }

        // Each per-stat item bonus is added, and equip_stat_all_plus is added to every one of the
        // four totals. For example all_plus 5 raises total_str, total_dex, total_int and total_con
        // by 5 each.
        if (_itemEffectInfoDic.ContainsKey("equip_stat_str_plus"))
        {
            double _newStr = double.Parse(_statInfoDic["total_str"]) + double.Parse(_itemEffectInfoDic["equip_stat_str_plus"]);
            _statInfoDic["total_str"] = _newStr.ToString();
        }
        if (_itemEffectInfoDic.ContainsKey("equip_stat_all_plus"))
        {
            double _newStr = double.Parse(_statInfoDic["total_str"]) + double.Parse(_itemEffectInfoDic["equip_stat_all_plus"]);
            _statInfoDic["total_str"] = _newStr.ToString();
        }

        if (_itemEffectInfoDic.ContainsKey("equip_stat_dex_plus"))
        {
            double _newStr = double.Parse(_statInfoDic["total_dex"]) + double.Parse(_itemEffectInfoDic["equip_stat_dex_plus"]);
            _statInfoDic["total_dex"] = _newStr.ToString();
        }
        if (_itemEffectInfoDic.ContainsKey("equip_stat_all_plus"))
        {
            double _newStr = double.Parse(_statInfoDic["total_dex"]) + double.Parse(_itemEffectInfoDic["equip_stat_all_plus"]);
            _statInfoDic["total_dex"] = _newStr.ToString();
        }

        if (_itemEffectInfoDic.ContainsKey("equip_stat_int_plus"))
        {
            double _newStr = double.Parse(_statInfoDic["total_int"]) + double.Parse(_itemEffectInfoDic["equip_stat_int_plus"]);
            _statInfoDic["total_int"] = _newStr.ToString();
        }
        if (_itemEffectInfoDic.ContainsKey("equip_stat_all_plus"))
        {
            double _newStr = double.Parse(_statInfoDic["total_int"]) + double.Parse(_itemEffectInfoDic["equip_stat_all_plus"]);
            _statInfoDic["total_int"] = _newStr.ToString();
        }

        if (_itemEffectInfoDic.ContainsKey("equip_stat_con_plus"))
        {
            double _newStr = double.Parse(_statInfoDic["total_con"]) + double.Parse(_itemEffectInfoDic["equip_stat_con_plus"]);
            _statInfoDic["total_con"] = _newStr.ToString();
        }
        if (_itemEffectInfoDic.ContainsKey("equip_stat_all_plus"))
        {
            double _newStr = double.Parse(_statInfoDic["total_con"]) + double.Parse(_itemEffectInfoDic["equip_stat_all_plus"]);
            _statInfoDic["total_con"] = _newStr.ToString();
        }
        // Without weapon base entries from the items, base damage defaults to 1; account_skill_01
        // raises both bounds by 6%.
        double _weaponMinDamage = 1;
        double _weaponMaxDamage = 1;

        if (_itemEffectInfoDic.ContainsKey("equip_stat_att_base_min"))
        {
            _weaponMinDamage = double.Parse(_itemEffectInfoDic["equip_stat_att_base_min"]);
        }

        if (_itemEffectInfoDic.ContainsKey("equip_stat_att_base_max"))
        {
            _weaponMaxDamage = double.Parse(_itemEffectInfoDic["equip_stat_att_base_max"]);
        }

        if (csAccountSkillManager.IsEnableAccountSkill("account_skill_01"))
        {
            _weaponMinDamage = _weaponMinDamage * 106 / 100;
            _weaponMaxDamage = _weaponMaxDamage * 106 / 100;
        }


        // Totals are read only after every flat and percent step, and the defense, HP, crit, speed
        // and regen formulas below use these values.
        double _totalStr = double.Parse(_statInfoDic["total_str"]);
        double _totalDex = double.Parse(_statInfoDic["total_dex"]);
        double _totalInt = double.Parse(_statInfoDic["total_int"]);
        double _totalCon = double.Parse(_statInfoDic["total_con"]);

        // Defense and attack percents gather passives and destiny values; the main hero draws on
        // main-only sources, while party heroes draw on party destiny values instead.
        double _defensePer = csPlayerController.GetTotalPassiveValue("Skill_24", _MergedPassive);
        if (_isMain)
            _defensePer += csPlayerController.GetTotalPassiveValue("Skill_31", _MergedPassive);

        double _specialAttackPer = csPlayerController.GetTotalPassiveValue("Skill_25", _MergedPassive);

        if (_isMain)
        {
            _specialAttackPer += csPlayerController.GetTotalPassiveValue("Skill_28", _MergedPassive);

            _specialAttackPer += csDestinyManager.GetDestinyValue_Double("ex_att_per");
            if (_key == "Hero_59") //이 부분 하드코딩이지만 어쩔 수 없는 부분임..
                _specialAttackPer += csDestinyManager.GetDestinyValue_Double("lucifer_att_per");
            if (_key == "Hero_61") //이 부분 하드코딩이지만 어쩔 수 없는 부분임..
                _specialAttackPer += csDestinyManager.GetDestinyValue_Double("ria_att_per");
        }
        else
        {
            _specialAttackPer += csDestinyManager.GetDestinyValue_Double("party_att_per");
            _defensePer += csDestinyManager.GetDestinyValue_Double("party_def_per");
        }

        double _att_min = 0;
        double _att_max = 0;
        // For each weapon type: attack from the main stat through DefaultAttackCalc, scaled by the
        // special attack percent, then the weapon-type flat item bonus added unscaled, and that
        // type's defense passive added to the defense percent.
        if (_type == "Sword")
        {
            _totalStr = double.Parse(_statInfoDic["total_str"]);
            _att_min = double.Parse(DefaultAttackCalc(_totalStr.ToString(), _weaponMinDamage.ToString()));
            _att_max = double.Parse(DefaultAttackCalc(_totalStr.ToString(), _weaponMaxDamage.ToString()));
            _specialAttackPer += csPlayerController.GetTotalPassiveValue("Skill_37", _MergedPassive);
            _specialAttackPer += csDestinyManager.GetDestinyValue_Double("sword_att_per");

            _att_min = csPlayerController.CalcPercent(_att_min, _specialAttackPer);
            _att_max = csPlayerController.CalcPercent(_att_max, _specialAttackPer);

            if (_itemEffectInfoDic.ContainsKey("equip_stat_sword_att_plus"))
            {
                _att_min += double.Parse(_itemEffectInfoDic["equip_stat_sword_att_plus"]);
                _att_max += double.Parse(_itemEffectInfoDic["equip_stat_sword_att_plus"]);
            }
            _defensePer += csPlayerController.GetTotalPassiveValue("Skill_40", _MergedPassive);
        }
        else if (_type == "Bow")
        {
            _totalDex = double.Parse(_statInfoDic["total_dex"]);
            _att_min = double.Parse(DefaultAttackCalc(_totalDex.ToString(), _weaponMinDamage.ToString()));
            _att_max = double.Parse(DefaultAttackCalc(_totalDex.ToString(), _weaponMaxDamage.ToString()));
            _specialAttackPer += csPlayerController.GetTotalPassiveValue("Skill_39", _MergedPassive);
            _specialAttackPer += csDestinyManager.GetDestinyValue_Double("bow_att_per");

            _att_min = csPlayerController.CalcPercent(_att_min, _specialAttackPer);
            _att_max = csPlayerController.CalcPercent(_att_max, _specialAttackPer);

            if (_itemEffectInfoDic.ContainsKey("equip_stat_bow_att_plus"))
            {
                _att_min += double.Parse(_itemEffectInfoDic["equip_stat_bow_att_plus"]);
                _att_max += double.Parse(_itemEffectInfoDic["equip_stat_bow_att_plus"]);
            }

            _defensePer += csPlayerController.GetTotalPassiveValue("Skill_42", _MergedPassive);
        }
        else if (_type == "Staff")
        {
            _totalInt = double.Parse(_statInfoDic["total_int"]);
            _att_min = double.Parse(DefaultAttackCalc(_totalInt.ToString(), _weaponMinDamage.ToString()));
            _att_max = double.Parse(DefaultAttackCalc(_totalInt.ToString(), _weaponMaxDamage.ToString()));
            _specialAttackPer += csPlayerController.GetTotalPassiveValue("Skill_38", _MergedPassive);
            _specialAttackPer += csDestinyManager.GetDestinyValue_Double("staff_att_per");

            _att_min = csPlayerController.CalcPercent(_att_min, _specialAttackPer);
            _att_max = csPlayerController.CalcPercent(_att_max, _specialAttackPer);

            if (_itemEffectInfoDic.ContainsKey("equip_stat_staff_att_plus"))
            {
                _att_min += double.Parse(_itemEffectInfoDic["equip_stat_staff_att_plus"]);
                _att_max += double.Parse(_itemEffectInfoDic["equip_stat_staff_att_plus"]);
            }

            _defensePer += csPlayerController.GetTotalPassiveValue("Skill_41", _MergedPassive);
        }
        else
        {

            // Any other equip_type starts attack at 1; the later flat additions still apply.
            _att_min = 1;
            _att_max = 1;
        }

        if (!_isMain)
        {
            // Lab item 05 adds flat attack only to party heroes.
            if (csLabManager.GetLabItemLev("lab_item_05") > 0)
            {
                _att_min += double.Parse( csLabManager.GetLabItemValue("lab_item_05"));
                _att_max += double.Parse( csLabManager.GetLabItemValue("lab_item_05"));
            }
        }

        //공격력 퍼센트 증가 보정
        if (_itemEffectInfoDic.ContainsKey("equip_stat_att_per"))
        {
            // Item attack percent scales everything added so far, while the flat bonuses that
            // follow are not scaled. For example att_min 100 with att_per 20 gives 120 before
            // adding att_plus.
            _att_min = _att_min * (double.Parse(_itemEffectInfoDic["equip_stat_att_per"]) + 100) / 100;
            _att_max = _att_max * (double.Parse(_itemEffectInfoDic["equip_stat_att_per"]) + 100) / 100;
        }
        //공격력 보정
        if (_itemEffectInfoDic.ContainsKey("equip_stat_att_plus"))
        {
            _att_min += double.Parse(_itemEffectInfoDic["equip_stat_att_plus"]);
            _att_max += double.Parse(_itemEffectInfoDic["equip_stat_att_plus"]);
        }

        // The table's base att is added after all scaling, so percents never multiply it.
        _att_min += double.Parse(_defaultInfoDic["att"]);
        _att_max += double.Parse(_defaultInfoDic["att"]);

        // Destiny flat attack per weapon type; only the main hero adds ex_att_up on top.
        if (_type == "Sword")
        {
            double _upValue = csDestinyManager.GetDestinyValue_Double("sword_att_up");
            if (_isMain)
                _upValue += csDestinyManager.GetDestinyValue_Double("ex_att_up");

            _att_min += _upValue;
            _att_max += _upValue;
        }
        else if (_type == "Bow")
        {
            double _upValue = csDestinyManager.GetDestinyValue_Double("bow_att_up");
            if (_isMain)
                _upValue += csDestinyManager.GetDestinyValue_Double("ex_att_up");

            _att_min += _upValue;
            _att_max += _upValue;
        }
        else if (_type == "Staff")
        {
            double _upValue = csDestinyManager.GetDestinyValue_Double("staff_att_up");
            if (_isMain)
                _upValue += csDestinyManager.GetDestinyValue_Double("ex_att_up");

            _att_min += _upValue;
            _att_max += _upValue;
        }

        // Party heroes get the party destiny attack as a flat addition.
        if (!_isMain)
        {
            double _upValue = csDestinyManager.GetDestinyValue_Double("party_att_up");
            _att_min += _upValue;
            _att_max += _upValue;
        }

        // Applied last, so every earlier bonus for Staff heroes is reduced as well. For example
        // 150 becomes 120.
        if (_type == "Staff") 
        {
            _att_min *= 0.8;
            _att_max *= 0.8;
        }


        _statInfoDic["total_att_min"] = _att_min.ToString();
        _statInfoDic["total_att_max"] = _att_max.ToString();

        // Defense grows with the fifth root of total str: str 32 gives 2 * 5 - 5 = 5, and str 1
        // gives 0, before the table def and other additions.
        double _def = Math.Pow(_totalStr, 0.2) * 5 - 5;
        _def += double.Parse(_defaultInfoDic["def"]);

        if (!_isMain)
        {
            if (csLabManager.GetLabItemLev("lab_item_06") > 0)
            {
                _def += double.Parse(csLabManager.GetLabItemValue("lab_item_06"));
            }
        }


        _def += _defensePer; //적 공격력 감소 = 내 방어력 증가

        // The item defense percent is added as flat points like the passive percent above, raised
        // by 10% when account_skill_03 is on.
        if (_itemEffectInfoDic.ContainsKey("equip_stat_def_per"))
        {
            double _addPer = double.Parse(_itemEffectInfoDic["equip_stat_def_per"]);
            if (csAccountSkillManager.IsEnableAccountSkill("account_skill_03"))
                _addPer *= 1.1;
            _def += _addPer;
        }
        _statInfoDic["total_def"] = _def.ToString();

        double _move_spd = double.Parse(_defaultInfoDic["move_spd"]);

        double _addper = 0.0f;
        // Skill_26 applies to every hero and Skill_32 only to the main hero; together with the
        // item percent they form a single CalcPercent on the table speed.
        if (_isMain)
        {
            _addper += csPlayerController.GetTotalPassiveValue("Skill_26", _MergedPassive); // passive
            _addper += csPlayerController.GetTotalPassiveValue("Skill_32", _MergedPassive);
        }
        else
        {
            _addper += csPlayerController.GetTotalPassiveValue("Skill_26", _MergedPassive);
        }
        if (_itemEffectInfoDic.ContainsKey("equip_stat_move_spd_per"))
        {
            double _addPer = double.Parse(_itemEffectInfoDic["equip_stat_move_spd_per"]);
            _addper += _addPer;
        }

        _move_spd = csPlayerController.CalcPercent(_move_spd, _addper);

        _statInfoDic["total_move_spd"] = _move_spd.ToString();

        _statInfoDic["total_mp"] = (0).ToString();

        // HP is con * 3.2 plus table hp and any lab item 04 value, then scaled by the summed
        // percents. For example con 50 and hp 100 give 260, and 10% makes 286.
        double _hp = (_totalCon) * 3.2;
        _hp += double.Parse(_defaultInfoDic["hp"]);
        if (csLabManager.GetLabItemLev("lab_item_04") > 0)
        {
            _hp += double.Parse( csLabManager.GetLabItemValue("lab_item_04"));
        }

        double _hp_per = 0.0f;
        // Both the HP and mana max-percent item effects raise HP here.
        if (_itemEffectInfoDic.ContainsKey("equip_stat_hp_max_per")) // add hp_per
            _hp_per += double.Parse(_itemEffectInfoDic["equip_stat_hp_max_per"]);
        if (_itemEffectInfoDic.ContainsKey("equip_stat_mana_max_per")) // add hp_per
            _hp_per += double.Parse(_itemEffectInfoDic["equip_stat_mana_max_per"]);

        _hp_per += csPlayerController.GetTotalPassiveValue("Skill_22", _MergedPassive);
        if (_isMain)
            _hp_per += csPlayerController.GetTotalPassiveValue("Skill_30", _MergedPassive);

        _hp = csPlayerController.CalcPercent(_hp, _hp_per);
        _statInfoDic["total_hp"] = _hp.ToString();

        // Crit damage percent is 40% of total str plus the item percent, stored before it is
        // turned into absolute damage.
        double _cri_dmt = _totalStr * 0.4;
        double _cri_dmt_1 = _totalStr * 0.4;

        if (_itemEffectInfoDic.ContainsKey("equip_stat_cri_dmg_per")) // add cri_dmt_min and max
        {
            _cri_dmt += double.Parse(_itemEffectInfoDic["equip_stat_cri_dmg_per"]);
            _cri_dmt_1 += double.Parse(_itemEffectInfoDic["equip_stat_cri_dmg_per"]);
        }
        _statInfoDic["total_cri_dmg_per"] = _cri_dmt.ToString();
        // Crit damage is attack * (100 + percent) / 100 + 30, and account_skill_04 adds 150
        // percentage points. For example att_min 100 with 20% gives 150, or 300 with the skill.
        if (csAccountSkillManager.IsEnableAccountSkill("account_skill_04"))
        {
            _cri_dmt = csPlayerController.CalcPercent(_att_min, _cri_dmt + 150) + 30; //150% + 30%
            _cri_dmt_1 = csPlayerController.CalcPercent(_att_max, _cri_dmt_1 + 150) + 30;  //150% + 30%
        }
        else
        {
            _cri_dmt = csPlayerController.CalcPercent(_att_min, _cri_dmt) + 30;
            _cri_dmt_1 = csPlayerController.CalcPercent(_att_max, _cri_dmt_1) + 30;
        }

        _statInfoDic["total_cri_dmg_min"] = _cri_dmt.ToString();
        _statInfoDic["total_cri_dmg_max"] = _cri_dmt_1.ToString();

        // Ignore-defense damage starts only at total int 50: int 50 gives 50^1.2 / 12, about 9.1,
        // while int 49 gives 0.
        if (_totalInt >= 50)
            _statInfoDic["total_ignore_def_dmg"] = (Math.Pow(_totalInt, 1.2) / 12).ToString();
        else
            _statInfoDic["total_ignore_def_dmg"] = 0.ToString();

        // Skill_27 applies to every hero and Skill_33 only to the main hero.
        double _dex_addPer = csPlayerController.GetTotalPassiveValue("Skill_27", _MergedPassive);
        if (_isMain)
            _dex_addPer += csPlayerController.GetTotalPassiveValue("Skill_33", _MergedPassive);

        // dex * dex / dex^1.7 equals dex^0.3, so the attack-speed percent is dex^0.3 * 5 - 5. For
        // example dex 32 gives about 9.14, and dex 1 gives 0.
        double _ats = (_totalDex * _totalDex / Math.Pow(_totalDex, 1.7)) * 5 - 5;

        if (!_isMain)
        {
            // Adds the lab item's level, not its value, for party heroes.
            double _destinyVal = csLabManager.GetLabItemLev("lab_item_07");
            if (_destinyVal > 0)
            {
                _ats += _destinyVal;
            }
        }

        _ats = csPlayerController.CalcPercent(_ats, _dex_addPer);

        if (_itemEffectInfoDic.ContainsKey("equip_stat_ats_per"))
        {
            double _addPer = double.Parse(_itemEffectInfoDic["equip_stat_ats_per"]);
            _ats += _addPer;
        }

        // Turns the percent into a rate on the table ats. For example ats 1.0 with 9.14% gives
        // 1.0914.
        double _beforeAts = double.Parse(_statInfoDic["ats"]);
        _statInfoDic["total_ats"] = (_beforeAts + (_beforeAts * _ats / 100)).ToString();
        _statInfoDic["total_mp_regen"] = 0.ToString();

        // Regen base is con^0.45 plus the table hp_regen, scaled by the item, passive and
        // main-only percents, with Skill_36 added into the same sum.
        double _hp_regen = (_totalCon * _totalCon / Math.Pow(_totalCon, 1.55));
        _hp_regen += double.Parse(_statInfoDic["hp_regen"]);
        double _add_con_Percent = 0.0f;
        if (_itemEffectInfoDic.ContainsKey("equip_stat_hp_regen_per"))
        {
            _add_con_Percent += double.Parse(_itemEffectInfoDic["equip_stat_hp_regen_per"]);
        }
        if (_itemEffectInfoDic.ContainsKey("equip_stat_mana_regen_per"))
        {
            _add_con_Percent += double.Parse(_itemEffectInfoDic["equip_stat_mana_regen_per"]);
        }

        _add_con_Percent += csPlayerController.GetTotalPassiveValue("Skill_23", _MergedPassive);

        if (_isMain)
            _add_con_Percent += csPlayerController.GetTotalPassiveValue("Skill_29", _MergedPassive);

        _hp_regen = CalcPercent(_hp_regen, _add_con_Percent + csPlayerController.GetTotalPassiveValue("Skill_36", _MergedPassive));
        _statInfoDic["total_hp_regen"] = _hp_regen.ToString();

        // Crit chance is dex^0.3 * 2 plus the flat item bonus. For example dex 32 gives about
        // 5.66.
        double _cri_per = (_totalDex * _totalDex / Math.Pow(_totalDex, 1.7)) * 2;
        if (_itemEffectInfoDic.ContainsKey("equip_stat_cri_per_plus"))
        {
            _cri_per += double.Parse(_itemEffectInfoDic["equip_stat_cri_per_plus"]);
        }

        _statInfoDic["total_cri_per"] = _cri_per.ToString();

        //장비에서 넘어온 모든 키 - 밸류를 복사해준다.
        foreach (string _key2 in _itemEffectInfoDic.Keys)
        {
            // Copies every raw item effect key into the result, so callers can read entries such
            // as equip_stat_reload_non directly.
            _statInfoDic[_key2] = _itemEffectInfoDic[_key2];
        }

        // PVP setup and the camera code read this flag to find the leader.
        _statInfoDic["MAIN_CHAR"] = _isMain ? "Y" : "N";

        if (_itemEffectInfoDic.ContainsKey("EX_CONTAIN") && _itemEffectInfoDic["EX_CONTAIN"] == "Y")
        {
            _statInfoDic["EX_CONTAIN"] = "Y";
        }

        // Account skill flags are passed on as "Y" or "N" strings for the controller.
        _statInfoDic["account_skill_07"] = csAccountSkillManager.IsEnableAccountSkill("account_skill_07") ? "Y" : "N";
        _statInfoDic["account_skill_05"] = csAccountSkillManager.IsEnableAccountSkill("account_skill_05") ? "Y" : "N";

        return _statInfoDic;
    }

    /// <summary>
    /// Attack is stat * 0.3 plus stat * (w^1.1 - w^0.9) / 100 plus w. With w 1 the middle terms
    /// cancel, so stat 100 gives 31; w 10 gives about 30 + 4.65 + 10 = 44.65.
    /// </summary>
    private static string DefaultAttackCalc(string _statValue, string _weaponDamage = "1")
    {
        double _value = double.Parse(_statValue);
        double _wepDamage = double.Parse(_weaponDamage);

        return (_value * 0.3 + _value * (Math.Pow(_wepDamage, 1.1f) / 100) - _value * (Math.Pow(_wepDamage, 0.9) / 100) + _wepDamage).ToString();
    }

    /// <summary>
    /// Scales by (100 + percent) / 100: 10 gives 1.1 times the value, a negative percent shrinks
    /// it, and -100 gives 0.
    /// </summary>
    private static double CalcPercent(double _value, double _addPercent)
    {
        return _value * (100 + _addPercent) / 100.0f;
    }

    /// <summary>
    /// Sums the equipped items' main stats and sub-options into one key-to-value dictionary; empty
    /// item entries are skipped. Each item's KEY must exist in the equip table.
    /// </summary>
    private static Dictionary<string, string> GetItemEffectInfo(string _key)
    {
        Dictionary<string, Dictionary<string, string>> _equipTableValue = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Equip);

        List<Dictionary<string, string>> _equipedItemList = csEquipItemManager.GetEquipedItemList(_key, true);
        Dictionary<string, string> _finalReturnDic = new Dictionary<string, string>();

        for (int i = 0; i < _equipedItemList.Count; ++i)
        {
            Dictionary<string, string> _item = _equipedItemList[i];
            //장비에 해당 정보가 없을 시 넘어감.
            if (_item == null || _item.Count == 0)
                continue;

            Dictionary<string, string> _tempItemTableInfo = _equipTableValue[_item["KEY"]];
            // Any EX-grade item sets the EX_CONTAIN flag.
            if (_tempItemTableInfo["grade"] == "EX")
            {
                _finalReturnDic["EX_CONTAIN"] = "Y";
            }

            // Levels above 15 are capped at 15, and the excess counts as high levels. For example
            // LEV 18 gives level 15 and _plusLev 3.
            int _level = int.Parse(_item["LEV"]);
            int _plusLev = 0;
            if (_level >= 16) //16강 이상은 강화 수치 많이 다름 
            {
                _plusLev = _level - 15;
                _level = 15;
            }

            if (_item.ContainsKey("main_type"))
            {
                string _merge_equip_type = _item["main_type"];

                // Weapon base damage is taken only from the first item in the list; a later item
                // with this main type adds nothing. The increment strings hold "min:max" pairs
                // split on ':'.
                if (_merge_equip_type == "equip_stat_att_base" && i == 0 )
                {
                    string _main_value_inc = _tempItemTableInfo["main_value_inc"];
                    string _main_high_value_inc = _tempItemTableInfo["main_high_value_inc"];

                    if (_finalReturnDic.ContainsKey(_merge_equip_type))
                    {
                        double _addDamage_min = (double.Parse(_item["main_min_value"]) + double.Parse(_main_value_inc.Split(':')[0]) * _level);
                        double _addMin = (double.Parse(_finalReturnDic["equip_stat_att_base_min"]) + _addDamage_min);
                        if (_plusLev > 0)
                        {
                            for (int j = 1; j <= _plusLev; ++j)
                            {
                                _addMin += double.Parse(_main_high_value_inc.Split(':')[0]) * j;
                            }
                        }
                        _finalReturnDic["equip_stat_att_base_min"] = _addMin.ToString();

                        double _addDamage_max = (double.Parse(_item["main_max_value"]) + double.Parse(_main_value_inc.Split(':')[1]) * _level);
                        double _addMax = (double.Parse(_finalReturnDic["equip_stat_att_base_max"]) + _addDamage_max);
                        if (_plusLev > 0)
                        {
                            for (int j = 1; j <= _plusLev; ++j)
                            {
                                _addMax += double.Parse(_main_high_value_inc.Split(':')[1]) * j;
                            }
                        }
                        _finalReturnDic["equip_stat_att_base_max"] = _addMax.ToString();
                    }
                    else
                    {
                        // min = main_min_value + min increment * level, plus high increment * j
                        // for j = 1 to _plusLev. For example 10 + 2*15 + 1*(1+2+3) = 46.
                        double _addDamageMin = (double.Parse(_item["main_min_value"]) + double.Parse(_main_value_inc.Split(':')[0]) * _level);
                        if (_plusLev > 0)
                        {
                            for (int j = 1; j <= _plusLev; ++j)
                            {
                                _addDamageMin += double.Parse(_main_high_value_inc.Split(':')[0]) * j;
                            }
                        }

                        double _addDamageMax = (double.Parse(_item["main_max_value"]) + double.Parse(_main_value_inc.Split(':')[1]) * _level);
                        if (_plusLev > 0)
                        {
                            for (int j = 1; j <= _plusLev; ++j)
                            {
                                _addDamageMax += double.Parse(_main_high_value_inc.Split(':')[1]) * j;
                            }
                        }

                        _finalReturnDic["equip_stat_att_base_min"] = _addDamageMin.ToString();
                        _finalReturnDic["equip_stat_att_base_max"] = _addDamageMax.ToString();
                    }
                }
                else
                {
                    // Other main types add main_value + main_value_inc * level plus the triangular
                    // high increments, summing across items with the same type. For example high
                    // increment 2 with _plusLev 3 adds 2 + 4 + 6 = 12.
                    if (_finalReturnDic.ContainsKey(_merge_equip_type) && _merge_equip_type != "equip_stat_att_base")
                    {
                        double _addVal = (double.Parse(_item["main_value"]) + double.Parse(_tempItemTableInfo["main_value_inc"]) * _level);
                        double _total = (double.Parse(_finalReturnDic[_merge_equip_type]) + _addVal);

                        string _high = _tempItemTableInfo["main_high_value_inc"];

                        if (_plusLev > 0)
                        {
                            for (int j = 1; j <= _plusLev; ++j)
                            {
                                _total += double.Parse(_high) * j;
                            }
                        }

                        _finalReturnDic[_merge_equip_type] = _total.ToString();
                    } // - IF 에 있는 equip_stat_att_base 일 경우 제외시킴
                    else if (_merge_equip_type != "equip_stat_att_base")
                    {
                        double _addVal = (double.Parse(_item["main_value"]) + double.Parse(_tempItemTableInfo["main_value_inc"]) * _level);

                        string _high = _tempItemTableInfo["main_high_value_inc"];

                        if (_plusLev > 0)
                        {
                            for (int j = 1; j <= _plusLev; ++j)
                            {
                                _addVal += double.Parse(_high) * j;
                            }
                        }

                        _finalReturnDic[_merge_equip_type] = _addVal.ToString();
                    }
                }
                
            }

            // Sub-option j counts only once the capped item level reaches 3j (3, 6, 9, 12), so
            // level 12 or above unlocks all four.
            for (int j = 1; j <= 4; ++j) //서브 옵션 정보 추가
            {
                string _key_1 = "SubOP_Key" + j.ToString();
                string _value_1 = "SubOP_Value" + j.ToString();
                if (_item.ContainsKey(_key_1))
                {
                    MergeItemSubOption(_item[_key_1], _item[_value_1], _level, 3 * j, _finalReturnDic);
                }
            }
        }

        return _finalReturnDic;
    }

    /// <summary>
    /// Adds the parsed value to the key's running total, stored back as a string; below the level
    /// threshold nothing changes. It modifies and returns the same dictionary it is given.
    /// </summary>
    private static Dictionary<string, string> MergeItemSubOption(string _key, string _value, int _itemLev, int _limitLev, Dictionary<string, string> _resultDic)
    {
        if (_itemLev >= _limitLev)
        {
            if (_resultDic.ContainsKey(_key))
            {
                _resultDic[_key] = (double.Parse(_resultDic[_key]) + double.Parse(_value)).ToString();
            }
            else
            {
                _resultDic[_key] = double.Parse(_value).ToString();
            }
        }

        return _resultDic;
    }

    /// <summary>
    /// Looks up each hero's record and, for every passive slot whose table entry is not "NULL" and
    /// whose level is at least 1, adds value1 + (lev - 1) * value1_inc under the skill key. For
    /// example one hero at level 1 and another at level 3, with value1 5 and inc 1, sum to 5 + 7 =
    /// 12; a duplicated key is counted twice.
    /// </summary>
    public static Dictionary<string, string> CalcMembersPassive(List<string> _heroKeyContainer)
    {
        Dictionary<string, string> _finalResultDic = new Dictionary<string, string>();

        Dictionary<string, Dictionary<string, string>> _gSkillTableInfo = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Skill);

        //probType / probValue1/ probValue2 / value1 / value1Inc / value2 / value2Inc
        //확률은 버리고 평균치를 넣자

        //나와 내 파티원의 패시브 스킬 정보를 종합
        List<Dictionary<string, string>> _heroInfoContainer = new List<Dictionary<string, string>>();
        for (int i = 0; i < _heroKeyContainer.Count; ++i)
            _heroInfoContainer.Add(csHeroInfoManager.GetHeroInfo(_heroKeyContainer[i]));


        for (int i = 0; i < _heroInfoContainer.Count; ++i)
        {
            Dictionary<string, string> _heroInfo = _heroInfoContainer[i];
            Dictionary<string, string> _heroType = csHeroInfoManager.GetHeroInfo_Table(_heroInfo["KEY"]); //캐릭터 기본 정보 가져오기
            for (int j = 1; j <= 5; ++j)
            {
                string _passiveslotName = "pskill" + j.ToString();
                string _skillName = _heroType[_passiveslotName];
                if (_skillName == "NULL")
                    continue;
                else
                {
                    string _keyCheckStr = _passiveslotName + "_Info";
                    if (_heroInfo.ContainsKey(_keyCheckStr))
                    {
                        double _lev = double.Parse(_heroInfo[_keyCheckStr]);
                        if (_lev < 1)
                            continue;
                        Dictionary<string, string> _skillInfo = _gSkillTableInfo[_skillName];

                        double _value1 = double.Parse(_skillInfo["value1"]) + ((_lev - 1) * double.Parse(_skillInfo["value1_inc"]));

                        if (_finalResultDic.ContainsKey(_skillName))
                        {
                            _finalResultDic[_skillName] = (double.Parse(_finalResultDic[_skillName]) + _value1).ToString();
                        }
                        else
                        {
                            _finalResultDic[_skillName] = _value1.ToString();
                        }
                    }
                } //일단 스킬 명이 NULL 이 아니면 정보를 가져온다.
            } // 한 멤버의 패시브 스킬 정보를 모두 읽었을 경우 종료
        } // 종합정보를 처리하는 중

        return _finalResultDic;
    }

    /// <summary>
    /// Same summation, taking hero records directly instead of keys; the list is used as given and
    /// each record must have "KEY".
    /// </summary>
    public static Dictionary<string, string>  CalcMembersPassive(List<Dictionary<string, string>> _heroKeyContainer)
    {
        Dictionary<string, string> _finalResultDic = new Dictionary<string, string>();

        Dictionary<string, Dictionary<string, string>> _gSkillTableInfo = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Skill);

        //probType / probValue1/ probValue2 / value1 / value1Inc / value2 / value2Inc
        //확률은 버리고 평균치를 넣자

        //나와 내 파티원의 패시브 스킬 정보를 종합
        List<Dictionary<string, string>> _heroInfoContainer = _heroKeyContainer;

        for (int i = 0; i < _heroInfoContainer.Count; ++i)
        {
            Dictionary<string, string> _heroInfo = _heroInfoContainer[i];
            Dictionary<string, string> _heroType = csHeroInfoManager.GetHeroInfo_Table(_heroInfo["KEY"]); //캐릭터 기본 정보 가져오기
            for (int j = 1; j <= 5; ++j)
            {
                string _passiveslotName = "pskill" + j.ToString();
                string _skillName = _heroType[_passiveslotName];
                if (_skillName == "NULL")
                    continue;
                else
                {
                    string _keyCheckStr = _passiveslotName + "_Info";
                    if (_heroInfo.ContainsKey(_keyCheckStr))
                    {
                        double _lev = double.Parse(_heroInfo[_keyCheckStr]);
                        if (_lev < 1)
                            continue;
                        Dictionary<string, string> _skillInfo = _gSkillTableInfo[_skillName];

                        double _value1 = double.Parse(_skillInfo["value1"]) + ((_lev - 1) * double.Parse(_skillInfo["value1_inc"]));

                        if (_finalResultDic.ContainsKey(_skillName))
                        {
                            _finalResultDic[_skillName] = (double.Parse(_finalResultDic[_skillName]) + _value1).ToString();
                        }
                        else
                        {
                            _finalResultDic[_skillName] = _value1.ToString();
                        }
                    }
                } //일단 스킬 명이 NULL 이 아니면 정보를 가져온다.
            } // 한 멤버의 패시브 스킬 정보를 모두 읽었을 경우 종료
        } // 종합정보를 처리하는 중

        return _finalResultDic;
    }

    /// <summary>
    /// Single-hero wrapper used by CreateHeroInfo when no team merge is given.
    /// </summary>
    private static Dictionary<string, string> CalcMembersPassive(string _heroKey)
    {
        List<string> _passiveHeroKeyContainer = new List<string>();
        _passiveHeroKeyContainer.Add(_heroKey);

        return CalcMembersPassive(_passiveHeroKeyContainer);
    }

    /// <summary>
    /// An absent skill key counts as 0, so a missing passive simply adds nothing.
    /// </summary>
    public static double GetTotalPassiveValue(string _key, Dictionary<string, string> _skillInfo)
    {
        if (_skillInfo.ContainsKey(_key))
            return double.Parse(_skillInfo[_key]);
        return 0;
    }

    /// <summary>
    /// The main hero moves with offset (-5, 0) and each party member with -6 - i, where i is its
    /// index in the party list. WaitingDie members are gathered first and their death processing
    /// runs only after the loop has finished going through mPartyMemberContaier.
    /// </summary>
    public void CharacterMoveNextMap()
    {
        this.mMainMemberObject.GetComponent<csNewCharacterController>().MoveNextMap(new Vector2(-5, 0));

        List<csNewCharacterController> _dieControllerObject = new List<csNewCharacterController>();
        for (int i = 0; i < this.mPartyMemberContaier.Count; ++i)
        {
            GameObject _heroObj = this.mPartyMemberContaier[i];
            csNewCharacterController _controller = _heroObj.GetComponent<csNewCharacterController>();

            if (_controller.GetCharacterState() == csNewCharacterController.CharStatus.CharStatus_WaitingDie)
            {
                _dieControllerObject.Add(_controller);
            }
            else
            {
                _controller.MoveNextMap(new UnityEngine.Vector2(-6.0f - i * 1.0f, 0));
            }
        }

        for (int i = 0; i < _dieControllerObject.Count; i++ )
        {
            _dieControllerObject[i].RealDieProcess();
        }
    }

    /// <summary>
    /// Resumes the main hero and every live party member; dead-list objects are not touched.
    /// </summary>
    public void CharacterResumeBattle()
    {
        this.mMainMemberObject.GetComponent<csNewCharacterController>().ResumeToBattle();

        for (int i = 0; i < this.mPartyMemberContaier.Count; ++i)
        {
            GameObject _heroObj = this.mPartyMemberContaier[i];

            csNewCharacterController _controller = _heroObj.GetComponent<csNewCharacterController>();
            _controller.ResumeToBattle();
        }
    }

    public void PlayerObjectIsDie(GameObject _playerObject, bool _isMain = false)
    {
        Dictionary<string, string> _currentMapInfo = csStageController.GetSelectMap();
        // A main hero's death ends the stage: in PVP every hero is paused and the PVP finish is
        // reported, otherwise the stage fails.
        if (_isMain)
        {
            if (_currentMapInfo["TYPE"] == "PVP")
            {
                for (int i = 0; i < this.mPVPMyActiveContainer.Count; ++i)
                {
                    this.mPVPMyActiveContainer[i].GetComponent<csNewCharacterController>().mCharPause = true;
                }

                for (int i = 0; i < this.mPVPEnemyActiveContainer.Count; ++i)
                {
                    this.mPVPEnemyActiveContainer[i].GetComponent<csNewCharacterController>().mCharPause = true;
                }

                csStageController.GetInstance().ListenerStageEND(csStageController.StageState.StageState_PVP_FINISH); 
            }
            else
            {
                csStageController.GetInstance().ListenerStageEND(csStageController.StageState.StageState_Fail_HeroDie);
            }
        }
        else
        {
            if (_currentMapInfo["TYPE"] == "PVP")
            {
                // Reinforcements copy this pause flag, so a hero spawned after the game has
                // finished stays paused.
                bool _isCharPause = csStageController.GetInstance().IsFinishGame();

                if (_playerObject.GetComponent<csHPBase>().GetCharacterType() == csHPBase.CharacterType.CharacterType_Player)
                {
                    // The Contains checks keep a repeated death report from adding the same object
                    // twice.
                    if (this.mPVPMyActiveContainer.Contains(_playerObject))
                        this.mPVPMyActiveContainer.Remove(_playerObject);

                    if (!this.mPVPMyDieContainer.Contains(_playerObject))
                        this.mPVPMyDieContainer.Add(_playerObject);

                    // Spawns the next queued hero whenever fewer than four remain active. It
                    // always appears at x -5 for my team or 5 for the enemy, joins as a non-main
                    // hero, and still receives its team's skill control.
                    if (this.mPVPMyActiveContainer.Count < 4)
                    {
                        if (this.mPVPMyHeroContainer.Count > 0)
                        {
                            Debug.Log("0팀에 한마리 추가 생성합니다. " + this.mPVPMyActiveContainer.Count.ToString());

                            csPlayGameController _gameController = csPlayGameController.GetGameController();
                            Dictionary<string, string> _pvpMyHero = this.mPVPMyHeroContainer[0];
                            this.mPVPMyHeroContainer.RemoveAt(0);

                            GameObject _heroObj = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("NewCharacterBase", "/new_char");
                            _heroObj.transform.parent = _gameController.mGameFieldObject.transform;
                            _heroObj.transform.localPosition = new Vector3(-5 + (0 * -1.5f), 2.0f, 0);

                            csNewCharacterRenderer _renderer = _heroObj.GetComponent<csNewCharacterRenderer>();
                            _renderer.InitCharData(_pvpMyHero["key"]);
                            _heroObj.name = _pvpMyHero["key"] + "_TEAM_0";

                            csNewCharacterController _controller = _heroObj.GetComponent<csNewCharacterController>();
                            _controller.InitCharacter(_pvpMyHero["key"], false, _pvpMyHero, _gameController.mInGameInfoPVP.mTeam_SkillControl_0, false); //PVP셋팅
                            _controller.SetCharacterType(csHPBase.CharacterType.CharacterType_Player);//PVP셋팅

                            csUIInGamePartyInfo _newTeamInfo = csPlayGameController.GetGameController().mInGameInfoPVP.GetEmptyTeamInfo(0);
                            _newTeamInfo.SetHeroInfo(_heroObj.GetComponent<csNewCharacterController>());
                            _heroObj.GetComponent<csNewCharacterController>().mPartyInfo = _newTeamInfo;

                            this.mPVPMyActiveContainer.Add(_heroObj);

                            _controller.mCharPause = _isCharPause;
                        }
                    }
                }

                if (_playerObject.GetComponent<csHPBase>().GetCharacterType() == csHPBase.CharacterType.CharacterType_PVP_Enermy)
                {
                    if (this.mPVPEnemyActiveContainer.Contains(_playerObject))
                        this.mPVPEnemyActiveContainer.Remove(_playerObject);

                    if (!this.mPVPEnemyDieContainer.Contains(_playerObject))
                        this.mPVPEnemyDieContainer.Add(_playerObject);

                    if (this.mPVPEnemyActiveContainer.Count < 4)
                    {
                        if (this.mPVPEnemyHeroContainer.Count > 0)
                        {
                            Debug.Log("1팀에 한마리 추가 생성합니다. " + this.mPVPEnemyActiveContainer.Count.ToString());

                            csPlayGameController _gameController = csPlayGameController.GetGameController();
                            Dictionary<string, string> _pvpEnemyHero = this.mPVPEnemyHeroContainer[0];
                            this.mPVPEnemyHeroContainer.RemoveAt(0);

                            GameObject _heroObj = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("NewCharacterBase", "/new_char");
                            _heroObj.transform.parent = _gameController.mGameFieldObject.transform;
                            _heroObj.transform.localPosition = new Vector3(5 + (0 * 1.5f), 2.0f, 0);

                            csNewCharacterRenderer _renderer = _heroObj.GetComponent<csNewCharacterRenderer>();
                            _renderer.InitCharData(_pvpEnemyHero["key"]);

                            csNewCharacterController _controller = _heroObj.GetComponent<csNewCharacterController>();
                            _controller.InitCharacter(_pvpEnemyHero["key"], false, _pvpEnemyHero, _gameController.mInGameInfoPVP.mTeam_SkillControl_1, false); //PVP셋팅                
                            _controller.SetCharacterType(csHPBase.CharacterType.CharacterType_PVP_Enermy);//PVP셋팅
                            _controller.Body.localScale = new Vector2(-1, 1);
                            _heroObj.name = _pvpEnemyHero["key"] + "_TEAM_1";

                            csUIInGamePartyInfo _newTeamInfo = csPlayGameController.GetGameController().mInGameInfoPVP.GetEmptyTeamInfo(1);
                            _newTeamInfo.SetHeroInfo(_heroObj.GetComponent<csNewCharacterController>());
                            _heroObj.GetComponent<csNewCharacterController>().mPartyInfo = _newTeamInfo;

                            this.mPVPEnemyActiveContainer.Add(_heroObj);

                            _controller.mCharPause = _isCharPause;
                        }
                    }
                }
            }
            else
            {
                // Outside PVP a dead party member moves to the dead list and is deactivated, so
                // its controller can still be read for HP saving.
                mPartyMemberContaier.Remove(_playerObject);
                mDieCharacterList.Add(_playerObject);
                _playerObject.SetActive(false);
            }
        }
    }

    //클리어한 경우 true,  실패하여 시작 화면으로 돌아온 경우 false
    public void SavePlayedCharacters(bool _isClear)
    {
        if (_isClear)
        {
            // Saves slots 0 to 3. A hero whose object can no longer be found gets HP "0", which
            // InitCreateHeros later reads as DIE for party slots.
            for( int i= 0; i < 4; ++i )
            {
                string _keyCheckStr = "SLOT_" + i.ToString();
                if( this.mJoinCharInfo.ContainsKey(_keyCheckStr) )
                {
                    string _currentHeroKey = mJoinCharInfo[_keyCheckStr];
                    csPlayerController.mPlayedMemberInfo[_keyCheckStr] = _currentHeroKey;

                    Dictionary<string, string> _currentHPContainer = CurrentHP_INFO(_currentHeroKey);
                    if (_currentHPContainer != null)
                    {
                        csPlayerController.mPlayedMemberInfo[_currentHeroKey + "_HP"] = _currentHPContainer["HP"];
                        csPlayerController.mPlayedMemberInfo[_currentHeroKey + "_TOTAL_HP"] = _currentHPContainer["MAX_HP"];
                    }
                    else
                    {
                        csPlayerController.mPlayedMemberInfo[_currentHeroKey + "_HP"] = "0"; //죽은 것으로 간주함.
                    }
                }
            }
        }
        else
        {
            // On failure all carried-over HP and slot data is dropped, so the next run spawns
            // heroes at full stats.
            csPlayerController.mPlayedMemberInfo.Clear();
        }
    }

    /// <summary>
    /// Searches the main hero, live party and dead party in that order and returns the first
    /// matching hero key's current and max HP as strings, or null if nothing matches.
    /// </summary>
    public Dictionary<string, string> CurrentHP_INFO(string _heroKey)
    {
        List<GameObject> _AllcharcterNotCondition = this.GetAllCharacterNotCondition();
        for (int i = 0; i < _AllcharcterNotCondition.Count; ++i)
        {
            csNewCharacterController _controller = _AllcharcterNotCondition[i].GetComponent<csNewCharacterController>();
            if (_controller.mHeroInfoContainer["key"] == _heroKey)
            {
                Dictionary<string, string> _currentHPContainer = new Dictionary<string, string>();
                _currentHPContainer["HP"] = _controller.mCurrentHp.ToString();
                _currentHPContainer["MAX_HP"] = _controller.mMaxHp.ToString();

                return _currentHPContainer;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns a new list of the main hero (if present), live party and dead party, with no state
    /// filtering.
    /// </summary>
    public List<GameObject> GetAllCharacterNotCondition()
    {
        List<GameObject> _avaliableList = new List<GameObject>();
        if (this.mMainMemberObject != null)
        {
            _avaliableList.Add(this.mMainMemberObject);
        }

        _avaliableList.AddRange(this.mPartyMemberContaier);
        _avaliableList.AddRange(this.mDieCharacterList);

        return _avaliableList;
    }

    /// <summary>
    /// Maps each hero key to "LIVE" or "DIE" by IsDIE; if two objects share a key, the later one in
    /// the list wins.
    /// </summary>
    public Dictionary<string, string> PlayerLIVE_DIE_Info()
    {
        Dictionary<string, string> _returnDic = new Dictionary<string, string>();
        List<GameObject> _GetAllPlayerCharacter = this.GetAllPlayerCharacter(false);

        for (int i = 0; i < _GetAllPlayerCharacter.Count; ++i)
        {
            GameObject _playerObj = _GetAllPlayerCharacter[i];

            csNewCharacterController _controller = _playerObj.GetComponent<csNewCharacterController>();

            _returnDic[_controller.mHeroInfoContainer["key"]] = !_controller.IsDIE() ? "LIVE" : "DIE";
        }

        return _returnDic;
    }
}
