/*
 * Drives one hero-slot cell. Start calls RefreshData, which reads the slot's hero key from
 * csHeroInfoManager. An empty slot shows only the plus button. A filled slot shows the hero's
 * icon, level, change button and select button. Selecting the cell stores mSlotIndex as the main
 * hero slot and then loads SceneVillage.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class csMainCharInfoCell : MonoBehaviour
{
    public csMainGameController mMainController;
    public int mSlotIndex;

    public Image mCharImage;
    public Text mCharLevel;

    public Image mPlusBtnImage;
    public Image mChangeBtnImage;

    public Button mSelectBtn;
    public Text mSelectText;

    // Use this for initialization
    void Start()
    {
        RefreshData();
        
    }
	
	public void ButtonActionChangeChar()
	{
		// This handler only logs the slot index and changes nothing.
		Debug.Log("바꾸고싶다. 캐릭터를 : " + mSlotIndex.ToString());
	}
    
    public void ButtonActionSelectChar()
    {
        csBGMManager.PlayEffect("Sound_Button00");
        Debug.Log("골랐다 시작한다 게임 : " + mSlotIndex.ToString());
        // The slot is stored before MoveScene is called.
        csHeroInfoManager.SetSelectMainHeroSlot(mSlotIndex);
		csMainGameController.GetGameController().MoveScene("SceneVillage");
    }

    public void RefreshData()
    {
        string tHeroKey = csHeroInfoManager.GetKeyFromHeroSlot(mSlotIndex);

		// Only an exact empty string counts as a free slot; a null key takes the filled branch.
		if (tHeroKey == string.Empty)
		{
            mPlusBtnImage.gameObject.SetActive(true);
            mChangeBtnImage.gameObject.SetActive(false);

			mCharImage.gameObject.SetActive(false);
			mCharLevel.gameObject.SetActive(false);

            mSelectBtn.gameObject.SetActive(false);
		}
		else
		{
            mPlusBtnImage.gameObject.SetActive(false);
            mChangeBtnImage.gameObject.SetActive(true);

            mCharImage.gameObject.SetActive(true);
			mCharLevel.gameObject.SetActive(true);

            mSelectBtn.gameObject.SetActive(true);


            Dictionary<string, Dictionary<string, string>> tHeroTableDic = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Hero);


            // The key must exist in the hero table and its row must have an "icon" column. The
            // indexer throws KeyNotFoundException otherwise.
            Dictionary<string, string> tHeroData = tHeroTableDic[tHeroKey];

            mCharImage.sprite = csSpriteRESManager.GetInstance().GetSprite(tHeroData["icon"]);

            Dictionary<string, string> tHeroInfo = csHeroInfoManager.GetHeroInfo(tHeroKey);
            // The level string is shown as stored, so LEV "7" displays "Lv.7".
            mCharLevel.text = "Lv." + tHeroInfo["LEV"];
		}
    }
    
}
