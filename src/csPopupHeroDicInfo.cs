/*
 * Fills the hero dictionary's detail panel from a hero's table row: name, type and grade icons,
 * portrait, description, four stats and a row of skill icons. ShowHeroInfo collects skill keys
 * into mSkillKey and picks a layout from mSkillTypeList by passive-skill count. It then calls, by
 * name, the RefreshN method that matches mSkillCount. Those methods and ButtonActionSkillInfo read
 * mSkillKey starting at mSkillOffset. The portrait shows its owned or unowned form based on the
 * owning csPopupHeroDictionary's mEnableHeroKey, so that list must be filled first.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class csPopupHeroDicInfo : MonoBehaviour {

    public csPopupSkillInfo mSkillInfo;
    public csPopupHeroDictionary mController;

    public Text mHeroName;
    public Image mHeroType;
    public Image mHeroGrade;

    public GameObject mHeroOnImageObj;
    public Image mHeroOnImage;
    public GameObject mHeroOffImageObj;
    public Image mHeroOffImage;
    
    public Text mHeroDec;
    public Text mHeroStr;
    public Text mHeroDex;
    public Text mHeroInt;
    public Text mHeroCon;

    /// <summary>
    /// One layout object per passive-skill count, indexed by that count. Index 0 is also the one
    /// switched on for the main hero.
    /// </summary>
    public List<GameObject> mSkillTypeList = new List<GameObject>();

    /// <summary>
    /// Filled only by Refresh8, the main-hero layout, which shows skill keys starting from index 0.
    /// </summary>
    public List<Image> mAllSkillImage = new List<Image>();
    public List<Text> mAllSkillLevel = new List<Text>();

    public Image mSkill_1_Image;    
    public Text mSkill_1_Level;

    public List<Image> mSkill_2_Image = new List<Image>();    
    public List<Text> mSkill_2_Level = new List<Text>();

    public List<Image> mSkill_3_Image = new List<Image>();
    public List<Text> mSkill_3_Level = new List<Text>();

    public List<Image> mSkill_4_Image = new List<Image>();
    public List<Text> mSkill_4_Level = new List<Text>();

    public List<Image> mSkill_5_Image = new List<Image>();
    public List<Text> mSkill_5_Level = new List<Text>();


    public GameObject mSkillEmptyText;

    /// <summary>
    /// Number of icons the chosen RefreshN fills; it is also the N in that method's name.
    /// </summary>
    private int mSkillCount;
    /// <summary>
    /// Index in mSkillKey where the displayed skills start. Refresh methods and clicked slot
    /// indexes are counted from here.
    /// </summary>
    private int mSkillOffset;

    private string mHeroKey = string.Empty;
    private List<string> mSkillKey = new List<string>();

	public void ShowHeroInfo (string _heroKey) 
    {
        mHeroKey = _heroKey;
        // Keys from the previous hero are cleared so they cannot shift the indexes for this one.
        mSkillKey.Clear();

        Dictionary<string, string> info = csHeroInfoManager.GetHeroInfo_Table(mHeroKey);

        mHeroName.text = LO.UILabelString(info["name"]);
        mHeroType.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Symbol_" + info["equip_type"]);
        mHeroGrade.sprite = csSpriteRESManager.GetInstance().GetSprite(csStringUtill.GradeConverterIcon(info["grade"]));

        // Heroes in the dictionary's owned list get their portrait in the "on" object, all others
        // in the "off" object.
        if (mController.mEnableHeroKey.Contains(mHeroKey))
        {
            mHeroOnImageObj.SetActive(true);
            mHeroOffImageObj.SetActive(false);
            mHeroOnImage.sprite = csSpriteRESManager.GetInstance().GetSprite(info["icon"]);
        }
        else
        {
            mHeroOnImageObj.SetActive(false);
            mHeroOffImageObj.SetActive(true);
            mHeroOffImage.sprite = csSpriteRESManager.GetInstance().GetSprite(info["icon"]);
        }

        mHeroDec.text = LO.UILabelString(info["dec"]);
        mHeroStr.text = info["str"];
        mHeroDex.text = info["dex"];
        mHeroInt.text = info["int"];
        mHeroCon.text = info["con"];

        // Active skills are added to mSkillKey first, but only passive skills are counted. The
        // non-main-hero layouts therefore read from mSkillOffset, past the active keys.
        int pSkillC = 0;
        // A table value of the literal text "NULL" marks an empty skill slot.
        if (info["askill1"] != "NULL")
        {
            mSkillKey.Add(info["askill1"]);
        }
        if (info["askill2"] != "NULL")
        {
            mSkillKey.Add(info["askill2"]);
        }
        if (info["askill3"] != "NULL")
        {
            mSkillKey.Add(info["askill3"]);
        }
        if (info["pskill1"] != "NULL")
        {
            pSkillC++;
            mSkillKey.Add(info["pskill1"]);
        }
        if (info["pskill2"] != "NULL")
        {
            pSkillC++;
            mSkillKey.Add(info["pskill2"]);
        }
        if (info["pskill3"] != "NULL")
        {
            pSkillC++;
            mSkillKey.Add(info["pskill3"]);
        }
        if (info["pskill4"] != "NULL")
        {
            pSkillC++;
            mSkillKey.Add(info["pskill4"]);
        }
        if (info["pskill5"] != "NULL")
        {
            pSkillC++;
            mSkillKey.Add(info["pskill5"]);
        }

        // Example: two active and three passive skills give five keys, mSkillCount 3 and
        // mSkillOffset 2. Layout 3 is shown, and Refresh3 reads keys 2, 3 and 4.
        mSkillCount = pSkillC;
        mSkillOffset = mSkillKey.Count - pSkillC;

        // The main hero always uses the eight-slot layout starting at key 0. Resetting pSkillC
        // makes layout index 0 the one switched on.
        if (csHeroInfoManager.MainHeroCheck(mHeroKey))
        {
            pSkillC = 0;
            mSkillCount = 8;
            mSkillOffset = 0;
        }

        if (mSkillCount > 0)
        {
            mSkillEmptyText.SetActive(false);

            // Exactly one layout stays active, the one whose index equals pSkillC; all others are
            // hidden.
            for (int i = 0; i < mSkillTypeList.Count; ++i)
            {
                if (pSkillC == i)
                {
                    mSkillTypeList[i].SetActive(true);
                }
                else
                {
                    mSkillTypeList[i].SetActive(false);
                }
            }

            // The method is found by name, so only counts with a matching RefreshN method (1 to 5
            // and 8) fill icons. Renaming one of those methods silently leaves its layout
            // unfilled.
            Invoke("Refresh" + mSkillCount.ToString(), 0);
        }
        else
        {
            // A hero that is not the main hero and has no passive skills gets every layout hidden,
            // with only the empty-skills text shown.
            mSkillEmptyText.SetActive(true);
            for (int i = 0; i < mSkillTypeList.Count; ++i)
            {
                mSkillTypeList[i].SetActive(false);
            }
        }
	}

    void Refresh8()
    {
        // The loop runs mSkillCount (eight) times with no offset, so mSkillKey, mAllSkillImage and
        // mAllSkillLevel each need eight entries.
        for (int i = 0; i < mSkillCount; ++i)
        {
            mAllSkillImage[i].sprite = csSpriteRESManager.GetInstance().
                GetSprite(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Skill, mSkillKey[i], "icon"));
            // Every slot shows level 1. The size tag is Unity rich text that shrinks only the "LV"
            // prefix.
            mAllSkillLevel[i].text = "<size=18>LV</size>.1";
        }
     
    }


    void Refresh5()
    {
        for (int i = 0; i < mSkillCount; ++i)
        {
            // Each icon is found in two steps: first the skill table's "icon" column for the key,
            // then that name is loaded as a sprite.
            mSkill_5_Image[i].sprite = csSpriteRESManager.GetInstance().
                GetSprite(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Skill, mSkillKey[mSkillOffset + i], "icon"));
            mSkill_5_Level[i].text = "<size=18>LV</size>.1";
        }
    }

    void Refresh4()
    {
        for (int i = 0; i < mSkillCount; ++i)
        {
            mSkill_4_Image[i].sprite = csSpriteRESManager.GetInstance().
                GetSprite(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Skill, mSkillKey[mSkillOffset + i], "icon"));
            mSkill_4_Level[i].text = "<size=18>LV</size>.1";
        }
    }

    void Refresh3()
    {
        for (int i = 0; i < mSkillCount; ++i)
        {
            mSkill_3_Image[i].sprite = csSpriteRESManager.GetInstance().
                GetSprite(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Skill, mSkillKey[mSkillOffset + i], "icon"));
            mSkill_3_Level[i].text = "<size=18>LV</size>.1";
        }
    }

    void Refresh2()
    {
        for (int i = 0; i < mSkillCount; ++i)
        {
            mSkill_2_Image[i].sprite = csSpriteRESManager.GetInstance().
                GetSprite(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Skill, mSkillKey[mSkillOffset + i], "icon"));
            mSkill_2_Level[i].text = "<size=18>LV</size>.1";
        }
    }

    void Refresh1()
    {
        // The one-skill layout uses single fields instead of lists and shows just the key at
        // mSkillOffset.
        mSkill_1_Image.sprite = csSpriteRESManager.GetInstance().
                GetSprite(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Skill, mSkillKey[mSkillOffset], "icon"));
        mSkill_1_Level.text = "<size=18>LV</size>.1";
    }

    public void ButtonActionSkillInfo(int _index)
    {
        csBGMManager.PlayEffect("Sound_Button00");
        // _index counts from the start of the shown layout, so mSkillOffset is added to it.
        // Indexes past the last key are ignored, after the click sound has played.
        if (mSkillKey.Count > mSkillOffset + _index)
        {
            mSkillInfo.ShowHeroSkillInfo(mSkillKey[mSkillOffset + _index]);
        }
    }
}
