/*
 * Runs the title and hero-selection screen: a title panel gives way to a character-select panel
 * that lists every row of the main-hero table, shows the selected hero's stats, marks account
 * skills as unlocked by total hero level, and offers Start or Buy. RefreshSelectHeroInfo rebuilds
 * all of this and is called on start, after the title tap, after every selection change and after
 * a purchase. Row position in the table doubles as the hero slot number and as the index into
 * every per-hero UI list. Buying takes two steps: ButtonActionBuyHero checks the balance and opens
 * a confirm popup, whose "HeroBuy" callback into Listener checks again, deducts the price and
 * records ownership.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// cs intro controller.
/// </summary>
public class csIntroController : csGameController
{
    #region UI Components

    public GameObject mTItleObj;
    public GameObject mSelectCharObj;
    public csPopupSkillInfo mSkillInfo;

    public Text mHonorText;
    public Text mGemText;

    public Text mLeftNameText;
    public Text mLeftInfoText;
    /// <summary>
    /// Both lists are indexed 0 to 3, so each needs at least four entries, in stat order str, dex,
    /// int, con.
    /// </summary>
    public List<Text> mState = new List<Text>();
    public List<Text> mStateValue = new List<Text>();

    public Image mStateGauge;
    public Image mLeftTypeIcon;
    public Image mHeroImage;
    public Image mHeroImage_2;

    public GameObject mStartButton;
    public GameObject mBuyButton;
    public Image mBuyTypeImage;
    public Text mBuyPriceText;

    public Animator mHeroChangeAnim;

    /// <summary>
    /// Per-hero lists indexed by a row's position in the hero table; each must hold at least as
    /// many entries as the table has rows, or the refresh throws.
    /// </summary>
    public List<GameObject> mSelectObj = new List<GameObject>();
    public List<GameObject> mOnObj = new List<GameObject>();
    public List<GameObject> mOffObj = new List<GameObject>();
    public List<Text> mHeroLevel = new List<Text>();
    public List<Text> mHeroName = new List<Text>();
    public List<Text> mHeroName_2 = new List<Text>();
    public List<Image> mHeroTypeIcon = new List<Image>();

    /// <summary>
    /// Parallel to mTotalSkillLv; the refresh loop runs over mTotalSkillCover.Count, so
    /// mTotalSkillLv needs at least that many entries.
    /// </summary>
    public List<GameObject> mTotalSkillCover = new List<GameObject>();
    public List<Text> mTotalSkillLv = new List<Text>();
    public Text mTotalLevelText;
    private int                                                 mTotalLevel;
    /// <summary>
    /// Hero table rows keyed by hero key, each row mapping a column name such as "name" or
    /// "price_type" to its string value.
    /// </summary>
    private Dictionary<string, Dictionary<string, string>>      mXmlHeroInfo = new Dictionary<string, Dictionary<string, string>>();
    /// <summary>
    /// Says which of the two hero images takes the next sprite; toggles between "First" and
    /// "Second" on each selection change.
    /// </summary>
    private string                                              mHeroAnimState = "First";
    /// <summary>
    /// Hero keys in the order the last refresh enumerated the table, so mMainHeroKey[i] is the hero
    /// at slot i.
    /// </summary>
    private List<string>                                        mMainHeroKey = new List<string>();
    private int                                                 mSelectHeroIndex;

    #endregion

    private void Start()
    {
        csUnityAdsController.GetUnityAdsController();

        csBGMManager.PlayBGM("BGM_00_CharaSelect");

        // Both flags are reset to "N" every time this screen starts.
        csPlayerSecure.GetInstance().SetString("MuteVillageBtn_Moment", "N");
        csPlayerSecure.GetInstance().SetString("IsPlayingTuto_Mine", "N");

        csSolrofenInAppManager.GetInstance();

        // -1 means no slot is saved. ButtonActionSelectHero(0) then stores slot 0 and refreshes,
        // because -1 differs from 0.
        mSelectHeroIndex = csHeroInfoManager.GetSeletecMainHeroSlot();

        if (mSelectHeroIndex == -1)
            ButtonActionSelectHero(0);

        mHeroImage.sprite = csSpriteRESManager.GetInstance().GetSprite(csHeroInfoManager.GetSelectedMainHeroKey());

        RefreshSelectHeroInfo();
        RefreshCash();
    }

    public void ButtonActionTapToStart()
    {
        csBGMManager.PlayEffect("Sound_Button00");

        // Hides the title and shows the selection panel, then refreshes it so the panel opens with
        // current data.
        mTItleObj.SetActive(false);
        mSelectCharObj.SetActive(true);

        RefreshSelectHeroInfo();
    }

    public void RefreshSelectHeroInfo()
    {
        // Cleared first so the loop below rebuilds it in step with idx.
        mMainHeroKey.Clear();

        mXmlHeroInfo = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Hero_Main);

        int idx = 0;

        mTotalLevel = csHeroInfoManager.GetTotalMainHeroLev();
        mTotalLevelText.text = mTotalLevel.ToString();

        for (int i = 0; i < mTotalSkillCover.Count; i++)
        {
            // Builds a zero-padded key from the loop index, e.g. i = 0 gives "account_skill_01"
            // and i = 9 gives "account_skill_10".
            string _key = "account_skill_" + (i + 1).ToString().PadLeft(2,'0');
            int _skillLevel = int.Parse(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_AccountSkill, _key, "lv"));

            mTotalSkillLv[i].text = "LV\n" + _skillLevel.ToString();

            // The cover is hidden once the total hero level reaches the skill's required level,
            // e.g. total 12 hides a level-10 skill but keeps a level-15 skill covered.
            if (mTotalLevel >= _skillLevel)
            {
                mTotalSkillCover[i].SetActive(false);
            }                
            else
            {
                mTotalSkillCover[i].SetActive(true);
            }
        }

        // idx counts rows in enumeration order and serves as both the UI list index and the slot
        // number.
        foreach (string _key in mXmlHeroInfo.Keys)
        {
            mMainHeroKey.Add(_key);

            var heroData = csHeroInfoManager.GetHeroInfo(_key);

            // No saved data for this hero, so it is shown at level 1.
            if (heroData == null)
            {
                mHeroLevel[idx].text = "LV.1";
            }
            else
            {            
                mHeroLevel[idx].text = "LV." + heroData["LEV"];
            }
            
            mHeroName[idx].text = LO.UILabelString(mXmlHeroInfo[_key]["name"]);
            mHeroName_2[idx].text = LO.UILabelString(mXmlHeroInfo[_key]["name"]);

            if (mSelectHeroIndex == idx)
            {
                mSelectObj[idx].SetActive(true);
                mLeftNameText.text = LO.UILabelString(mXmlHeroInfo[_key]["name"]);
                mLeftTypeIcon.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Symbol_"+mXmlHeroInfo[_key]["equip_type"]);
                mLeftInfoText.text = LO.UILabelString(mXmlHeroInfo[_key]["dec"]);
                mStateGauge.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Gauge_"+mMainHeroKey[mSelectHeroIndex]);
                mStateValue[0].text = mXmlHeroInfo[_key]["str"];
                mStateValue[1].text = mXmlHeroInfo[_key]["dex"];
                mStateValue[2].text = mXmlHeroInfo[_key]["int"];
                mStateValue[3].text = mXmlHeroInfo[_key]["con"];  

                // Whichever stat label matches the hero's equip type is wrapped in a rich-text
                // color tag, so only that label is highlighted.
                if(mXmlHeroInfo[_key]["equip_type"] == "Sword")
                {
                    mState[0].text = "<color=#E12900FF>" + LO.UILabelString("Text677") + "</color>";      
                }
                else
                {
                    mState[0].text = LO.UILabelString("Text677");
                }

                if (mXmlHeroInfo[_key]["equip_type"] == "Bow")
                {
                    mState[1].text = "<color=#E12900FF>" + LO.UILabelString("Text678") + "</color>";
                }
                else
                {
                    mState[1].text = LO.UILabelString("Text678");
                }

                if (mXmlHeroInfo[_key]["equip_type"] == "Staff")
                {
                    mState[2].text = "<color=#E12900FF>" + LO.UILabelString("Text679") + "</color>";
                }
                else
                {
                    mState[2].text = LO.UILabelString("Text679");
                }

                // The fourth label is never highlighted.
                mState[3].text = LO.UILabelString("Text680");                
            }                
            else
            {
                mSelectObj[idx].SetActive(false);
            }

            // An empty key means no hero is recorded in this slot, so it is shown as not owned.
            string _heroKey = csHeroInfoManager.GetKeyFromHeroSlot(idx);

            if (_heroKey != string.Empty)
            {
                mOnObj[idx].SetActive(true);
                mOffObj[idx].SetActive(false);

                if (mSelectHeroIndex == idx)
                {
                    mStartButton.SetActive(true);
                    mBuyButton.SetActive(false);
                    
                    if (mSelectHeroIndex == idx)
                    {
                        mStartButton.SetActive(true);
                        mBuyButton.SetActive(false);
                    }
                }
            }        
            else
            {
                mOnObj[idx].SetActive(false);
                mOffObj[idx].SetActive(true);

                if (mSelectHeroIndex == idx)
                {
                    mStartButton.SetActive(false);
                    mBuyButton.SetActive(true);
                
                    // A price type other than these two leaves whatever sprite was set before.
                    if(mXmlHeroInfo[_key]["price_type"] == "GemRuby")
                        mBuyTypeImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Diamond");
                    
                    else if(mXmlHeroInfo[_key]["price_type"] == "Honor")
                        mBuyTypeImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Honor");
                
                    mBuyPriceText.text = mXmlHeroInfo[_key]["price_value"];
                }
            }

            idx++;
        }
    }

    /// <summary>
    /// Re-tapping the current hero does nothing, with no sound and no animation.
    /// </summary>
    public void ButtonActionSelectHero(int _index)
    {
        if (mSelectHeroIndex != _index)
        {
            csBGMManager.PlayEffect("Sound_Button00");
        
            mSelectHeroIndex = _index;

            csHeroInfoManager.SetSelectMainHeroSlot(mSelectHeroIndex);
            // Must run before the mMainHeroKey lookups below, which read the list this refresh
            // rebuilds.
            RefreshSelectHeroInfo();

            // Two images alternate: the hidden one gets the new sprite, then a trigger plays the
            // transition toward it, and the state flips so the next change uses the other image
            // and trigger.
            if (mHeroAnimState == "First")
            {
                mHeroImage_2.sprite = csSpriteRESManager.GetInstance().GetSprite(mMainHeroKey[mSelectHeroIndex]);
                mHeroChangeAnim.SetTrigger("Change");
                mHeroAnimState = "Second";
            }
            else
            {
                mHeroImage.sprite = csSpriteRESManager.GetInstance().GetSprite(mMainHeroKey[mSelectHeroIndex]);
                mHeroChangeAnim.SetTrigger("Change_1");
                mHeroAnimState = "First";
            }
        }
    }

    public void ButtonActionBuyHero()
    {
        string _isBought = csHeroInfoManager.GetKeyFromHeroSlot(mSelectHeroIndex);

        // Only unowned heroes go on to the price check; for an owned hero nothing happens except
        // the flush at the end.
        if (_isBought == string.Empty)
        {
            csBGMManager.PlayEffect("Sound_Button00");

            string _priceType = mXmlHeroInfo[mMainHeroKey[mSelectHeroIndex]]["price_type"];

            // Defaults to honor; only "GemRuby" switches the currency to gems, read with true
            // instead of false.
            var priceType = csCashItemInfoManager.CashStateType.CashStateType_HONOR;
            var current = (BigInteger)0;
            
            if(_priceType == "GemRuby")
            {
                priceType = csCashItemInfoManager.CashStateType.CashStateType_GEM;
                current = csCashItemInfoManager.GetInstance().GetItemCountCash(priceType, true);
            }
            else
            {
                current = csCashItemInfoManager.GetInstance().GetItemCountCash(priceType, false);
            }

            int price = int.Parse(mXmlHeroInfo[mMainHeroKey[mSelectHeroIndex]]["price_value"]);

            // Having enough funds only opens a confirmation popup; nothing is deducted here.
            if (current >= price)
            {
                // Passing this with the "HeroBuy" tag is what later routes the confirmed purchase
                // into Listener.
                mPopupController.ShowNoticeCashPopup("Text1393", "Text1392", _priceType, mXmlHeroInfo[mMainHeroKey[mSelectHeroIndex]]["price_value"], this, "HeroBuy");
            }
            else
            {
                if(_priceType == "GemRuby")
                    mPopupController.ShowSystemPopup("Text999");
                else
                    mPopupController.ShowSystemPopup("Text976");
            }
        }

        // Runs on every call, whether or not a purchase popup was shown.
        csDataReadWriteManager.GetInstance().FlushData();
    }

    /// <summary>
    /// Completes a purchase after the confirm popup, using the currently selected slot.
    /// </summary>
    public override void Listener(string _tag, Dictionary<string,string> _info = null)
    {
        if (_tag == "HeroBuy")
        {
            string _priceType = mXmlHeroInfo[mMainHeroKey[mSelectHeroIndex]]["price_type"];

            var priceType = csCashItemInfoManager.CashStateType.CashStateType_HONOR;
            var current = (BigInteger)0;

            if(_priceType == "GemRuby")
            {
                priceType = csCashItemInfoManager.CashStateType.CashStateType_GEM;
                current = csCashItemInfoManager.GetInstance().GetItemCountCash(priceType, true);
            }
            else
            {
                current = csCashItemInfoManager.GetInstance().GetItemCountCash(priceType, false);
            }

            // The balance is checked again at confirm time, since it is read anew here rather than
            // taken from ButtonActionBuyHero.
            int price = int.Parse(mXmlHeroInfo[mMainHeroKey[mSelectHeroIndex]]["price_value"]);

            if (current >= price)
            {
                // Order: deduct the price, grant the hero, record it in the slot (keyed by the
                // index as a string), then refresh both the hero panel and the currency labels.
                csCashItemInfoManager.GetInstance().SubItemCountCash(priceType, price, true);
                csHeroInfoManager.AddHeroCount(mMainHeroKey[mSelectHeroIndex],true,1);
                csHeroInfoManager.SetKeyHeroSlot(mSelectHeroIndex.ToString(), mMainHeroKey[mSelectHeroIndex]);
                
                RefreshSelectHeroInfo();
                RefreshCash();
            }
            else
            {
                if(_priceType == "GemRuby")
                    mPopupController.ShowSystemPopup("Text999");
                else
                    mPopupController.ShowSystemPopup("Text976");
            }
        }
    }
    
    public void ButtonActionStart()
    {
        csBGMManager.PlayEffect("Sound_Button00");
        MoveScene("SceneVillage");
    }

    public void ButtonActionSkillInfo(int _index)
    {
        csBGMManager.PlayEffect("Sound_Button00");
        
        // Uses the same key formula as the refresh loop; the cover's active state tells the popup
        // whether the skill is still locked.
        string _key = "account_skill_" + (_index + 1).ToString().PadLeft(2, '0');

        mSkillInfo.ShowSkillInfo(_key, mTotalSkillCover[_index].activeSelf);
    }

    public void RefreshCash()
    {
        var cashBalance = csCashItemInfoManager.GetInstance();
        var black = csCashItemInfoManager.CashStateType.CashStateType_GEM;
        var honer = csCashItemInfoManager.CashStateType.CashStateType_HONOR;
        // Both balances are read with false, unlike the gem check in the purchase code, which
        // passes true.
        var isLocal = false;
        var blackBalance = cashBalance.GetItemCountCash(black, isLocal);

        mGemText.text = blackBalance.ToString();
        mHonorText.text = cashBalance.GetItemCountCash(honer, isLocal).ToString();
    }
}
