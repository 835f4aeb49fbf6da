/*
 * Runs the prologue tutorial scene. On start it applies the saved music and effect sound settings,
 * plays the story music and fires the first animator trigger. Each button press advances the step,
 * and the scene switches to the play scene at step 5.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class csPrologueController : csGameController
{
    public Animator     mAnimator = null;

    public int tutorialIndex = 1;

    public csPrologueController()
    {
    }


    void Start()
    {
        {
            string strBgState = csPlayerSecure.GetInstance().GetString("BGM_STATE");
            // A value of "Y" or no saved value (empty) means on, so first launches start with
            // sound enabled.
            if (strBgState == "Y" || strBgState == string.Empty)
			{
				AudioController.SetCategoryVolume("BGM", 1.0f);
			}
			else
			{
				AudioController.SetCategoryVolume ("BGM", 0f);
			}

			string strEffState = csPlayerSecure.GetInstance().GetString("EFF_STATE");
			if (strEffState == "Y" || strEffState == string.Empty)
			{
				AudioController.SetCategoryVolume("EFFECT", 1.0f);
			}
			else
			{
				AudioController.SetCategoryVolume ("EFFECT", 0f);
			}
        }
        csBGMManager.PlayBGM("BGM_00_Story");

        mAnimator.SetTrigger ("tuto_" + tutorialIndex.ToString ());
    }


    void Update() 
    {
    }


    public void ButtonActionTuto()
    {
		// A pending InvokeDelay acts as a 1.5 second cooldown that drops taps during it. Starting
		// from step 1, four presses fire pro_2 through pro_5, and the fourth press also loads
		// ScenePlayGame.
		if (IsInvoking ("InvokeDelay") == true)
			return;
		
        tutorialIndex++;
        mAnimator.SetTrigger ("pro_" + tutorialIndex.ToString ());

        if (tutorialIndex >= 5) {
            MoveScene("ScenePlayGame");
        }

		if (IsInvoking ("InvokeDelay") == false) {
			Invoke ("InvokeDelay", 1.5f);
		}
	}

	public void InvokeDelay()
	{
	}
}
