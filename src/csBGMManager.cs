/*
 * Keeps one background-track key in a static field and routes playback through AudioController.
 * PlayBGM skips restarting the track already playing and stops the previous one. PauseTimer
 * disables and stops playback, ResumePlay re-enables and replays the stored key, and
 * CompusionStopBGM forgets the key. Effects bypass this state entirely.
 */
using UnityEngine;

public class csBGMManager {

    static string mCurrentPlaySound = string.Empty;
    static bool mEnable = true;

    public static void PlayBGM(string _itemKey = "")
    {
        if(mCurrentPlaySound == _itemKey && AudioController.IsPlaying(mCurrentPlaySound))
        {
            return;
        }
        else
        {
            if (AudioController.IsPlaying(mCurrentPlaySound))
                AudioController.Stop (mCurrentPlaySound);
        }

        // The key is stored before the enable check, so a track requested during a pause still
        // plays on resume.
        mCurrentPlaySound = _itemKey;

        if (!mEnable)
            return;

        AudioController.Play (mCurrentPlaySound);
    }

    public static void PauseTimer(float _time = 0.0f)
    {
        mEnable = false;
        AudioController.Stop (mCurrentPlaySound);
    }

    public static void ResumePlay()
    {
        mEnable = true;
        if(mCurrentPlaySound != string.Empty)
            AudioController.Play (mCurrentPlaySound);
    }

    public static void CompusionStopBGM()
    {
        if (AudioController.IsPlaying (mCurrentPlaySound)) {
            AudioController.Stop (mCurrentPlaySound);
        }

        mCurrentPlaySound = string.Empty;
    }

    public static void PlayEffect(string _itemKey)
    {
        AudioController.Play (_itemKey);
    }

    public static void StopEffect(string _itemkey)
    {
        AudioController.Stop (_itemkey);
    }

    public static string GetCurrentBgmKey()
    {
        return mCurrentPlaySound;
    }
}
