/*
 * Shows the box drop chances for one map stage in normal and hard mode. It calls
 * CreateBoxPercentInfo once per mode and reads the "RUBY", "EQUIP" and "STAT" percentages.
 * Whatever is left of 100 is shown as the normal-box chance, clamped at zero. Each value is
 * written with two decimals and a percent sign.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class csPopupMapBoxInfo : MonoBehaviour
{
    public Text mEquipBoxNor;
    public Text mEquipBoxHard;
    public Text mRubyBoxNor;
    public Text mRubyBoxHard;
    public Text mStatBoxNor;
    public Text mStatBoxHard;
    public Text mNorBoxNor;
    public Text mNorBoxHard;

    public void ShowBoxInfo(string _map, string _stage)
    {
        this.gameObject.SetActive(true);

        Dictionary<string, string> _infoDic = new Dictionary<string, string>();
        _infoDic.Add("TYPE", _map);
        _infoDic.Add("STAGE", _stage);

        _infoDic.Add("MODE", "NORMAL");
        Dictionary<string, float> _box_1 = csSalaryBoxController.CreateBoxPercentInfo(_infoDic);

        // Reuses the same dictionary; only MODE changes, while TYPE and STAGE carry over from the
        // first call.
        _infoDic["MODE"] = "HARD";
        Dictionary<string, float> _box_2 = csSalaryBoxController.CreateBoxPercentInfo(_infoDic);



        float _ruby_nor = _box_1["RUBY"];
        float _equip_nor = _box_1["EQUIP"];
        float _stat_nor = _box_1["STAT"];
        // Remainder of 100: ruby 5, equip 10 and stat 2 give 83.00%. The clamp keeps it at 0 if
        // the three add up to more than 100.
        float _nor_nor = 100.0f - _ruby_nor - _equip_nor - _stat_nor;
        if(_nor_nor<0.0f) _nor_nor=0.0f;

        mEquipBoxNor.text = _equip_nor.ToString("N2")+"%";
        mRubyBoxNor.text = _ruby_nor.ToString("N2")+"%";
        mStatBoxNor.text = _stat_nor.ToString("N2")+"%";
        mNorBoxNor.text = _nor_nor.ToString("N2")+"%";


        float _ruby_hard = _box_2["RUBY"];
        float _equip_hard = _box_2["EQUIP"];
        float _stat_hard = _box_2["STAT"];
        float _nor_hard = 100.0f - _ruby_hard - _equip_hard - _stat_hard;
        if(_nor_hard<0.0f) _nor_hard=0.0f;

        mEquipBoxHard.text = _equip_hard.ToString("N2")+"%";
        mRubyBoxHard.text = _ruby_hard.ToString("N2")+"%";
        mStatBoxHard.text = _stat_hard.ToString("N2")+"%";
        mNorBoxHard.text = _nor_hard.ToString("N2")+"%";
    }
}
