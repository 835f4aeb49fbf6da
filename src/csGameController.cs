/*
 * Fades the scene in when the object wakes, and fades it out before loading another scene. Both
 * use one animator and a half-second delay coroutine. A static lookup finds this component by its
 * scene object name, and a flag lets only the first scene move of an instance take effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class csGameController : csEventListener
{
    public csPopupController mPopupController = null;
    public Animator mFadeInOutAnimator;
    public bool mIsWaitMoveScene = false;

    /// <summary>
    /// Returns null when no object named GameController exists.
    /// </summary>
    public static csGameController GetGameController()
    {
        GameObject objGameController = GameObject.Find("GameController");
        if (objGameController != null)
        {
            return objGameController.GetComponent<csGameController>();
        }
        return null;
    }

	private void Awake()
	{
        if (mFadeInOutAnimator != null)
        {
            mFadeInOutAnimator.gameObject.SetActive(true);
            mFadeInOutAnimator.SetTrigger("fadein");

            // After 0.5 s the fade object is hidden so it stops covering the scene.
            StartCoroutine(TimeCoroutine(0.5f, () => {
                mFadeInOutAnimator.gameObject.SetActive(false);
            }));
        }
	}

    public void MoveScene(string _sceneName)
    {
        csBGMManager.PlayEffect("Sound_MapMove00");

        // The sound above plays on every call, even when a move is already pending.
        if(mIsWaitMoveScene == true)
        {
            return;
        }

        mIsWaitMoveScene = true;
        if (mFadeInOutAnimator != null)
        {
            mFadeInOutAnimator.gameObject.SetActive(true);
            mFadeInOutAnimator.SetTrigger("fadeout");

            // The load waits 0.5 s so the fade-out can play first.
            StartCoroutine(TimeCoroutine(0.5f, () => {
                SceneManager.LoadScene(_sceneName);
            }));
        }
        else
        {
            SceneManager.LoadScene(_sceneName);
        }
    }

    IEnumerator TimeCoroutine(float _delay, ActionListener _listener)
    {
        yield return new WaitForSeconds(_delay);
        _listener();
    }
}
