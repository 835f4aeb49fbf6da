/*
 * Animates the bottom HP and mana bars by resizing their RectTransforms each frame from a value
 * that swings back and forth between roughly 0 and 1. The two bars mirror each other: the mana bar
 * gets 1 minus the HP amount. GetSizeFromAmountValue turns an amount into a width with an upper
 * cap.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class csUIPlayGameBottom : MonoBehaviour
{
    public Image mHpGuage;

    public Image mManaGuage;

    public List<csUIPlayGameBottomSkillCell> mSkillContainer = new List<csUIPlayGameBottomSkillCell>();

    private float testValue1;
    private bool testValue2;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        //guage

        if (testValue1 < 0 || testValue1 > 1)
        {
            // The direction flips on the first frame the value leaves 0..1. Starting from 0 and
            // decreasing, it dips below 0 once and then climbs.
            testValue2 = !testValue2;
        }

        if (testValue2)
        {
            testValue1 += Time.deltaTime;
        }
        else
        {
            testValue1 -= Time.deltaTime;
        }

        mHpGuage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, GetSizeFromAmountValue(testValue1));
        mManaGuage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, GetSizeFromAmountValue(1f - testValue1));
    }

    private float GetSizeFromAmountValue(float _amountValue)
    {
        // The full width works out to 738 / 4.5 = 164. An amount of 0.5 gives 82, and anything
        // above 1 is held at 164. Only the upper end is clamped.
        float maxSizeValue = 738f / 4.5f;

        float resultValue = _amountValue * maxSizeValue;

        if (resultValue > maxSizeValue)
        {
            resultValue = maxSizeValue;
        }

        return resultValue;
    }
}
