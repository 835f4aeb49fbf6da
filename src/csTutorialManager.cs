/*
 * Tracks which tutorial stage should run next. Completed stages are stored as flags through
 * csPlayerSecure. CheckTutorialState walks the stages in a fixed order and caches the first
 * pending one whose level requirement the hero meets. GetCurrentTutoState returns that cached
 * value, and SetTutorialDone writes a stage's flag and then recomputes the cache.
 */
using UnityEngine;

public class csTutorialManager
{
    //=========================================
    // Enum, struct, etc.
    //=========================================

    public enum EnableTutoralState 
    {
        EnableTutoralState_Nothing,
        EnableTutoralState_Default,
        EnableTutoralState_Lev3,
        EnableTutoralState_Lev5,
        EnableTutoralState_Lev8, 
        EnableTutoralState_Lev10, 
    }

    //=========================================
    // Static varialbes.
    //=========================================

    public static EnableTutoralState mEnableTutoState;

    //=========================================
    // Common Functions
    //=========================================

    public static EnableTutoralState GetCurrentTutoState()
    {
        return mEnableTutoState;
    }

    public static EnableTutoralState CheckTutorialState()
    {
        // Reset first so that, if no stage qualifies, Nothing is cached and returned.
        mEnableTutoState = EnableTutoralState.EnableTutoralState_Nothing;

        int heroLev = csHeroInfoManager.GetTotalMainHeroLev();
       
        string defaultDone = csPlayerSecure.GetInstance().GetString("EnableTutoralState_Default");
        // The default stage has no level requirement and is returned before any level stage is
        // considered, even at level 10.
        if (defaultDone == string.Empty)
        {
            mEnableTutoState = EnableTutoralState.EnableTutoralState_Default;
            return mEnableTutoState;
        }

        defaultDone = csPlayerSecure.GetInstance().GetString("EnableTutoralState_Lev3");
        // A stage is pending while no non-empty value is stored under its key. Earlier stages win:
        // at level 9 with Lev3 done and Lev5 pending, Lev5 is returned even if Lev8 is also
        // pending.
        if (defaultDone == string.Empty && heroLev >= 3)
        {
            mEnableTutoState = EnableTutoralState.EnableTutoralState_Lev3;
            return mEnableTutoState;
        }

        defaultDone = csPlayerSecure.GetInstance().GetString("EnableTutoralState_Lev5");
        if (defaultDone == string.Empty && heroLev >= 5)
        {
            mEnableTutoState = EnableTutoralState.EnableTutoralState_Lev5;
            return mEnableTutoState;
        }

        defaultDone = csPlayerSecure.GetInstance().GetString("EnableTutoralState_Lev8");
        if (defaultDone == string.Empty && heroLev >= 8)
        {
            mEnableTutoState = EnableTutoralState.EnableTutoralState_Lev8;
            return mEnableTutoState;
        }

        defaultDone = csPlayerSecure.GetInstance().GetString("EnableTutoralState_Lev10");
        if (defaultDone == string.Empty && heroLev >= 10)
        {
            mEnableTutoState = EnableTutoralState.EnableTutoralState_Lev10;
            return mEnableTutoState;
        }

        return mEnableTutoState;
    }

    public static void SetTutorialDone(EnableTutoralState _tutorialState)
    {
        switch (_tutorialState)
        {
            case EnableTutoralState.EnableTutoralState_Default:
                {
                    csPlayerSecure.GetInstance().SetString("EnableTutoralState_Default", "Y");
                }
                break;
            case EnableTutoralState.EnableTutoralState_Lev3:
                {
                    csPlayerSecure.GetInstance().SetString("EnableTutoralState_Lev3", "Y");
                }
                break;
            case EnableTutoralState.EnableTutoralState_Lev5:
                {
                    csPlayerSecure.GetInstance().SetString("EnableTutoralState_Lev5", "Y");
                }
                break;
            case EnableTutoralState.EnableTutoralState_Lev8:
                {
                    csPlayerSecure.GetInstance().SetString("EnableTutoralState_Lev8", "Y");
                }
                break;
            case EnableTutoralState.EnableTutoralState_Lev10:
                {
                    csPlayerSecure.GetInstance().SetString("EnableTutoralState_Lev10", "Y");
                }
                break;
        }

        // A stage outside the switch, such as Nothing, writes no flag and only triggers the
        // recompute.
        CheckTutorialState();
    }
}
