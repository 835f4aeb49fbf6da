/*
 * Shows the popup for gaining a hero or miner: grade ribbon, name, icon and a count gauge. The
 * gauge animates from the count before this gain to the count after it, measured against reinforce
 * level plus one. GaugeEffect schedules itself again through Invoke until the gauge reaches its
 * target, then sets mCloseState.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class csPopupHeroGet : csPopupBase 
{
    public Image mHeroRibon;
    public Text mHeroName;
    public Image mHeroImage;
    public Text mHeroCount;
    public Image mHeroCountGauge;

    private float mCurrentValue;
    private float mUpValue;


    public void ShowHeroGet(csPopupController _popup, string _herokey, int _count = 1)
    {
        SetPopup(_popup);

        Dictionary<string, string> data = new Dictionary<string,string>();

        int lev = 0;
        // Keys containing "miner" read the miner table and miner info; every other key is treated
        // as a hero.
        if(_herokey.Contains("miner"))
        {
            data = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Miner, _herokey);
            lev = int.Parse(csMinerInfoManager.GetMinerInfoValue(_herokey, "ReinforceLEV"));
        }
        else
        {
            data = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Hero, _herokey);
            string levT = csHeroInfoManager.GetHeroInfoValue(_herokey, "ReinforceLEV");
            Debug.Log("HeroGet === " + _herokey + "LEV == " + levT);
            lev = int.Parse(levT);
        }

        mHeroRibon.sprite = csSpriteRESManager.GetInstance().GetSprite(csStringUtill.GradeConverterRibonIcon(data["grade"]));
        mHeroName.text = LO.UILabelString(data["name"]);
        mHeroImage.sprite = csSpriteRESManager.GetInstance().GetSprite(data["icon"]);

        

        // The count needed is the reinforce level plus one.
        lev++;

        int count = csCashItemInfoManager.GetInstance().GetItemCountInt(_herokey + "_COUNT");
        int cct = count - _count;
        if (cct < 0) cct = 0;

        // Example: ReinforceLEV 2 gives lev 3. With count 2 and _count 1, the gauge starts at 1/3
        // and aims for 2/3. cct is clamped so the starting value is never negative.
        mCurrentValue = (float)cct / (float)lev;
        mUpValue = (float)count / (float)lev;
        mHeroCount.text = count.ToString() + "/" + lev.ToString();
        mHeroCountGauge.fillAmount = mCurrentValue;
        Invoke("GaugeEffect", 0.3f);
    }

    void GaugeEffect()
    {
        // Steps of 0.05 every 0.05 s. From 1/3 toward 2/3, this takes seven steps, ending at about
        // 0.683, just past the target.
        mCurrentValue += 0.05f;
        mHeroCountGauge.fillAmount = mCurrentValue;
        if (mCurrentValue >= mUpValue)
        {
            // mCloseState is set only once the gauge has reached mUpValue.
            mCloseState = true;
        }
        else
        {
            Invoke("GaugeEffect", 0.05f);
        }
    }

    public override void ButtonActionClose(bool _popup = false)
    {
        base.ButtonActionClose(_popup);
    }
}
