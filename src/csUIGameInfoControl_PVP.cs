/*
 * Drives the PvP battle HUD for two teams. Each team has one main character panel and a pool of
 * party slots. A party slot counts as free while its GameObject is inactive, so GetEmptyTeamInfo
 * can hand out the same slot again once it has been hidden. RefreshPVPStatus pulls hero states,
 * the win count, the grade and the auto flag from csPVPPlayerInfoManager and csPlayerSecure, then
 * rewrites every label and button object. ButtonActionAutoState flips the manager's auto flag and
 * calls the refresh again so the HUD matches the new value.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class csUIGameInfoControl_PVP : MonoBehaviour
{
    public csUIInGameCharInfo mCharInfoTeam_0;
    public List<csUIInGamePartyInfo> mCharInfoTeam_Container_0 = new List<csUIInGamePartyInfo>();

    public csUIInGameCharInfo mCharInfoTeam_1;
    public List<csUIInGamePartyInfo> mCharInfoTeam_Container_1 = new List<csUIInGamePartyInfo>();

    public Text mAliveHeroCountTextTeam_0;
    public Text mAliveHeroCountTextTeam_1;

    public Text mTimeInfoText;

    public csUIPlayerControlBase mTeam_SkillControl_0;
    public csUIPlayerControlBase mTeam_SkillControl_1;

    public Text mMapName;

    public Text mUserNickName_Team_0;
    public Text mUserNickName_Team_1;

    public GameObject mAutoBattleState;
    public Text mPvPStateText;

    public GameObject mAutoStateBtn_Disable;
    public GameObject mAutoStateBtn_Enable;

    /// <summary>
    /// Label keys for the map name, indexed by PvP grade minus one.
    /// </summary>
    List<string> mMapNameKey;

    /// <summary>
    /// Built in the constructor, so the key list exists before any Unity callback runs and does not
    /// depend on Inspector data.
    /// </summary>
    public csUIGameInfoControl_PVP()
    {
        List<string> stageKeySet = new List<string>();

        stageKeySet.Add("Text323");

        stageKeySet.Add("Text324");

        stageKeySet.Add("Text325");

        stageKeySet.Add("Text326");

        stageKeySet.Add("Text327");

        stageKeySet.Add("Text328");

        stageKeySet.Add("Text1665");

        stageKeySet.Add("Text1666");

        this.mMapNameKey = stageKeySet;
    }

    /// <summary>
    /// Team 0 returns the first panel; any other index, including negative ones, returns the team 1
    /// panel.
    /// </summary>
    public csUIInGameCharInfo GetCharInfo(int _teamIndex)
    {
        if (_teamIndex == 0)
        {
            return mCharInfoTeam_0;
        }
        else
        {
            return mCharInfoTeam_1;
        }
    }

    //빈 팀정보를 하나 찾아서 리턴
    public csUIInGamePartyInfo GetEmptyTeamInfo(int _teamIdx)
    {
        // The same 0-or-anything-else rule as GetCharInfo picks the slot pool.
        List<csUIInGamePartyInfo> containerList;

        if (_teamIdx == 0)
        {
            containerList = mCharInfoTeam_Container_0;
        }
        else
        {
            containerList = mCharInfoTeam_Container_1;
        }

        for (int i = 0; i < containerList.Count; i++)
        {
            csUIInGamePartyInfo inGameParty = containerList[i];

            // Inactive means unused. It returns the first inactive slot in list order, or null
            // when the list is empty or every slot is showing.
            if (!inGameParty.gameObject.activeSelf)
            {
                return inGameParty;
            }
        }

        return null;
    }

    //넘겨받은 객체 무시하고 현재 비어있는넘 있으면 가져오기로 수정
    public void ReleaseTeamInfo(GameObject _gameObject)
    {
    }

    public void RefreshPVPStatus()
    {
        List<csPVPPlayerInfoManager.PVPHeroSTATE> PVPStateList = csPVPPlayerInfoManager.GetInstance().GetHeroPVPState();

        // Only heroes with team 0 or 1 are counted; a hero on any other team is skipped.
        int team0Alive = 0;
        int team1Alive = 0;

        for (int i = 0; i < PVPStateList.Count; ++i)
        {
            csPVPPlayerInfoManager.PVPHeroSTATE PvpHeroState = PVPStateList[i];

            if (PvpHeroState.mIsDie == false)
            {
                if (PvpHeroState.mTeam == 0)
                {
                    ++team0Alive;
                }

                if (PvpHeroState.mTeam == 1)
                {
                    ++team1Alive;
                }
            }
        }

        this.mAliveHeroCountTextTeam_0.text = team0Alive.ToString();
        this.mAliveHeroCountTextTeam_1.text = team1Alive.ToString();

        string winCount = csPlayerSecure.GetInstance().GetString("PvpWinCount");

        // A missing stored win count comes back empty and is shown as 0.
        if (winCount == string.Empty)
        {
            winCount = "0";
        }

        this.mPvPStateText.text = winCount + LO.UILabelString("Text1712");

        int grade = csPVPPlayerInfoManager.GetInstance().PvpGradeCheck();

        // The grade is 1-based: grade 1 picks the first key and grade 3 the third. The grade must
        // lie between 1 and the key count (8).
        mMapName.text = LO.UILabelString(mMapNameKey[grade - 1]) + " " + LO.UILabelString("Text1764");

        bool isAuto = csPVPPlayerInfoManager.GetInstance().mAutoMode;
        // The auto indicator and the two button objects are set from the same flag, so exactly one
        // of the enable/disable buttons is visible.
        this.mAutoBattleState.SetActive(isAuto);

        if (isAuto)
        {
            this.mAutoStateBtn_Disable.SetActive(false);
            this.mAutoStateBtn_Enable.SetActive(true);
        }
        else
        {
            this.mAutoStateBtn_Disable.SetActive(true);
            this.mAutoStateBtn_Enable.SetActive(false);
        }
    }

    public void ButtonActionAutoState()
    {
        bool isAuto = csPVPPlayerInfoManager.GetInstance().mAutoMode;

        csPVPPlayerInfoManager.GetInstance().mAutoMode = !isAuto;

        // The full refresh redraws the button objects and the indicator to match the flipped flag.
        RefreshPVPStatus();
    }
}
