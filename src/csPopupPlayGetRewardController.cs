/*
 * Result screen after a dungeon run. It shows the item counts and gold collected in the current
 * stage against a gold cap, then moves the collected dungeon gold into the player's gold and plays
 * the animation that leads back to the village. The counts and gold come from static fields on
 * csStageController.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class csPopupPlayGetRewardController : csPopupBase
{
    public Animator mRewardAnim;
    public Text mGoldText;
    public Text mCurrentStage;
    public List<Text> mGetRewardCount = new List<Text>();
    public Text mGetGold;
    public Image mBgImage;

    public void ShowPlayGetRewardPopup(csPopupController _popup)
    {
        SetPopup(_popup);
        mGoldText.text = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD).ToString();

        List<int> tReward = csStageController.mGetItemCount;

        // Each label reads the same index of the stage's item counts, so that list must be at
        // least as long as the labels; counts are zero-padded to three digits, 7 shows "x 007".
        for (int i = 0; i < mGetRewardCount.Count; i++)
        {
            mGetRewardCount[i].text = "x "+tReward[i].ToString().PadLeft(3,'0');
        }


        mCurrentStage.text = LO.UILabelString("Text1379").Replace("[VALUE]",csStageController.GetSelectMap()["STAGE"]);

        string tTotalGold = csLabManager.GetLabItemValue("lab_item_15");
        int tGold = int.Parse(tTotalGold);

        // The cap from lab item 15 is raised by a percentage from destiny data: a cap of 1000 with
        // value 25 becomes 1000 + 250 = 1250. A value of zero or less leaves it unchanged.
        double tDestinyGold = double.Parse(csDestinyManager.GetDestinyValue("gold_max_per")) * 0.01f;
        if (tDestinyGold > 0)
        {
            tGold += (int)(tGold * tDestinyGold);
        }

        mGetGold.text = csStageController.mGetGold.ToString() + "<color=#C0AD8DFF> / " + tGold + "</color>";

        var tStage = csStageController.GetSelectMap();
        var tType = tStage["TYPE"];
        var tName = tStage["STAGE"];

        mBgImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Blur_Map" + tType);
    }

    public void ButtonactionReturn()
    {
        mRewardAnim.SetTrigger("Next");
    }

    public void ButtonActionGoToVillage()
    {
        // The gold held under "Dungeon_Get_Gold" is added to the player's gold and the holder is
        // reset to 0, so pressing again adds nothing more.
        BigInteger gold =csCashItemInfoManager.GetInstance().GetItemCount("Dungeon_Get_Gold");
        csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD,gold);
        csCashItemInfoManager.GetInstance().SetItemCount("Dungeon_Get_Gold",0);
        mRewardAnim.SetTrigger("Return");
    }

    public void GoToVillage()
    {
        // Loads the village scene; nothing in this class calls it.
        csGameController.GetGameController().MoveScene("SceneVillage");
    }
}
