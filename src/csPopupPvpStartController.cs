/*
 * Fills the PvP start popup from the shared PvP player info with nicknames, wanted counts and hero
 * icons for both sides. The first four entries of each side's list are walked together. The entry
 * whose key passes MainHeroCheck goes to that side's large image, and every other entry fills the
 * next small icon and grade slot in order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class csPopupPvpStartController : csPopupBase
{
	public Text mMyNickName;
	public Text mEnemyNickName;
    public Text mMyWanted;
    public Text mEnemyWanted;
	public Image mMainHeroImage;
	public Image mEnemyMainHeroImage;
	public List<Image> mMyHeroImage = new List<Image>();
	public List<Image> mEnemyHeroImage = new List<Image>();
    public List<Image> mMyHeroGrade = new List<Image>();
    public List<Image> mEnemyHeroGrade = new List<Image>();

    private List<Dictionary<string, string>> mMyInfo = new List<Dictionary<string, string>>();
    private List<Dictionary<string, string>> mEnemyInfo = new List<Dictionary<string, string>>();


    public void ShowPvpStart(csPopupController _popup)
    {
        SetPopup(_popup);
        mMyInfo = csPVPPlayerInfoManager.GetInstance().mMyPlayerInfoContainer;
        mEnemyInfo = csPVPPlayerInfoManager.GetInstance().mEnermyPlayerInfoContainer;
        
        mMyNickName.text = csPlayerSecure.GetInstance().GetString("CURRENT_USER_NICKNAME_INGAME");
        mEnemyNickName.text = csPVPPlayerInfoManager.GetInstance().mEnemyNickName;

		// N0 adds group separators and no decimals, so 12345 shows as "12,345" under an English
		// culture.
		mMyWanted.text = csCashItemInfoManager.GetInstance().GetItemCountCashInt(csCashItemInfoManager.CashStateType.CashStateType_PVPWANTED).ToString("N0");
		mEnemyWanted.text = csPVPPlayerInfoManager.GetInstance().mEnemyWanted.ToString("N0");

		int myHeroCount = 0;
		int enemyHeroCount = 0;

		// Each side needs at least four entries, and the small-slot lists need one slot per
		// non-main entry: with no main hero, all four go to small slots.
		for(int i=0; i<4; i++)
		{
			//我方信息
			if(csHeroInfoManager.MainHeroCheck(mMyInfo[i]["KEY"]))
			{
				// If more than one entry passes the check, the later one's icon replaces the
				// earlier one.
				mMainHeroImage.sprite = csSpriteRESManager.GetInstance().GetSprite(csHeroInfoManager.GetHeroInfo_Table(mMyInfo[i]["KEY"])["icon"]);	
			}
			else
			{
				mMyHeroImage[myHeroCount].sprite = csSpriteRESManager.GetInstance().GetSprite(csHeroInfoManager.GetHeroInfo_Table(mMyInfo[i]["KEY"])["icon"]);
                mMyHeroGrade[myHeroCount].sprite = csSpriteRESManager.GetInstance().GetSprite(csStringUtill.GradeConverterIcon(csHeroInfoManager.GetHeroInfo_Table(mMyInfo[i]["KEY"])["grade"]));
                myHeroCount++;
			}

			//敌方信息
			if(csHeroInfoManager.MainHeroCheck(mEnemyInfo[i]["KEY"]))
			{
				mEnemyMainHeroImage.sprite = csSpriteRESManager.GetInstance().GetSprite(csHeroInfoManager.GetHeroInfo_Table(mEnemyInfo[i]["KEY"])["icon"]);	
			}
			else
			{
				mEnemyHeroImage[enemyHeroCount].sprite = csSpriteRESManager.GetInstance().GetSprite(csHeroInfoManager.GetHeroInfo_Table(mEnemyInfo[i]["KEY"])["icon"]);
                mEnemyHeroGrade[enemyHeroCount].sprite = csSpriteRESManager.GetInstance().GetSprite(csStringUtill.GradeConverterIcon(csHeroInfoManager.GetHeroInfo_Table(mEnemyInfo[i]["KEY"])["grade"]));
                enemyHeroCount++;
			}
		}
			
    }

    public void AnimationEnd()
    {
        ButtonActionClose(false);
    }
}
