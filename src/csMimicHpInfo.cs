/*
 * Shows an HP gauge, an HP number and a box icon for box dungeon stages. InitData sets visibility
 * from the selected map's TYPE, looks up the icon by STAGE in the box dungeon table, and fills the
 * bar. SettingCurrentHP then updates the number and the bar as a clamped ratio of current to max
 * HP.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class csMimicHpInfo : MonoBehaviour
{
    public Image mCharHPGuage;
    public Text mHpText;

    public Image mBoxIcon;
    public BigInteger mMaxHP = (0);
    public BigInteger mCurrentHP = (0);

    public void InitData(BigInteger _hp)
    {
        Dictionary<string, string> tStageDic = csStageController.GetSelectMap();
        // The object is visible only when TYPE is exactly "BOXDUNGEON". The table lookup below
        // still runs while it is hidden.
        if (tStageDic["TYPE"] == "BOXDUNGEON")
        {
            this.gameObject.SetActive(true);
        }
        else
        {
            this.gameObject.SetActive(false);
        }

        string tStageIndex = tStageDic["STAGE"];
        Dictionary<string, Dictionary<string, string>> tTable = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_BoxDungeon);
        if (tTable.ContainsKey(tStageIndex))
        {
            Dictionary<string, string> tTableData = tTable[tStageIndex];

            string tFileName = tTableData["chara_img"];
            mBoxIcon.sprite = csSpriteRESManager.GetInstance().GetSprite(tFileName);
        }
        else
        {
            // If the stage is missing from the table, the object is hidden and the method returns
            // before HP is set. mMaxHP keeps its old value, which is 0 at first.
            this.gameObject.SetActive(false);
            return;
        }
        mMaxHP = _hp;
        mCurrentHP = mMaxHP;
        // The bar starts full, but mHpText is not written here. It keeps its old text until the
        // first SettingCurrentHP.
        mCharHPGuage.fillAmount = 1.0f;

    }
    public void SettingCurrentHP(BigInteger _currentHp)
    {
        // A max of zero turns every update into a no-op, which also avoids dividing by zero.
        if (mMaxHP == (0))
        {
            return;

        }

        mCurrentHP = _currentHp;

        if (_currentHp == (0))
        {
            mCharHPGuage.fillAmount = 0.0f;
            // Zero HP empties the bar and shows "0" without computing a ratio.
            mHpText.text = "0";
            return;
        }

        mHpText.text = mCurrentHP.ToString();

        // Example: 50 of 200 gives about 0.25. The clamps below keep the ratio in 0–1, so HP above
        // max fills the bar and negative HP empties it.
        float tHpRate = csStringNumberConverter.GetDevideBigInteger(mCurrentHP, mMaxHP, 2); 

        if (tHpRate < 0.0f)
        {
            tHpRate = 0.0f;
        }

        if (tHpRate > 1.0f)
        {
            tHpRate = 1.0f;
        }

        mCharHPGuage.fillAmount = tHpRate;
    }
}
