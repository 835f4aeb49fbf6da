/*
 * Flashes a sprite by swapping its renderer between mEffectMat and the material captured at Start.
 * A self-rescheduling Invoke chain drives the swaps, and TryToTwinkle restarts it.
 */
using UnityEngine;

public class csSpriteTwinkler : MonoBehaviour 
{
    public float mDevideTime = 0.1f;
    private SpriteRenderer mSpriteRenderer;

    public Material mOriginalMat;
    public Material mEffectMat;

    private bool mIsInited = false;
    private int mInvokeCounter = 0;

    private void Start()
    {
        mIsInited = true;

        mSpriteRenderer = this.gameObject.GetComponent<SpriteRenderer>();
        mOriginalMat = this.gameObject.GetComponent<SpriteRenderer>().material;

    }
    private void Update () 
    {

    }

    public void TryToTwinkle()
    {
        if (IsInvoking("ChangeMatRepeat"))
        {
            CancelInvoke("ChangeMatRepeat");
        }

        // Resetting the counter makes a twinkle that is already under way restart from its first
        // step.
        mInvokeCounter = 0;

        Invoke("ChangeMatRepeat", 0);
    }

    void ChangeMatRepeat()
    {
        mInvokeCounter += 1;
        // Steps 1, 3 and 5 show the effect and steps 2 and 4 the original; step 6 restores the
        // original and stops, so with mDevideTime 0.1 a twinkle spans 0.5 seconds.
        if (mInvokeCounter >= 6)
        {
            mSpriteRenderer.material = mOriginalMat;
            mInvokeCounter = 0;
        }
        else
        {
            Invoke("ChangeMatRepeat", mDevideTime);

            if (mInvokeCounter % 2 == 1)
            {
                mSpriteRenderer.material = mEffectMat;
            }
            else
            {
                mSpriteRenderer.material = mOriginalMat;
            }
        }
    }

}
