/*
 * Shows a popup of received rewards, built from two parallel lists: item keys and count strings.
 * ShowItemReveive stores the lists and sets the title and body labels. It also shifts the
 * multi-item row according to the number of keys, then schedules Refresh_1, Refresh_2 or Refresh_4
 * by name. Each refresh method switches to one of three layouts: a single item, a pair, or a row
 * of slots inside a content rect that is resized to fit. For each key it shows, it picks an icon,
 * a localized name and an "x"+count label, based on the key's prefix or its exact value. Hero and
 * equipment keys get their icon, name and grade from table lookups, while random-box keys turn a
 * grade suffix into one of five label keys.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

/// <summary>
/// Popup built on csPopupBase. The public fields are the UI pieces of the three layouts, and each
/// layout keeps its own lists of per-slot widgets that share an index.
/// </summary>
public class csPopupItemReceive : csPopupBase
{
    /// <summary>
    /// Both title labels receive the same localized title, so the heading is the same whichever
    /// layout ends up active.
    /// </summary>
    public Text mOneTitle;
    public Text mFourTitle;
    public Text mOneDec;
    /// <summary>
    /// Receives the localized body text in ShowItemReveive.
    /// </summary>
    public Text FourDec;

    /// <summary>
    /// Active for the single-item and pair layouts; Refresh_4 turns it off.
    /// </summary>
    public GameObject mOneBaseObj;

    /// <summary>
    /// Group for the single-item layout. The hero image and the item image share its slot, and at
    /// most one of them is turned on for a given key.
    /// </summary>
    public GameObject mOneItemObj;
    public Image  mItemImage;
    public Image  mHeroImage;
    public Text   mItemName;
    public Text   mItemCountText;
    
    /// <summary>
    /// Grade label for the single item. It is shown only for hero keys and "Item_Type_" equipment
    /// keys; every other key leaves it hidden.
    /// </summary>
    public Text mItemGrade;

    /// <summary>
    /// Group for the pair layout. The *_2 lists below are indexed by key position, so each needs at
    /// least two entries.
    /// </summary>
    public GameObject mTwoItemObj;
    public List<Image> mItemImage_2 = new List<Image>();
    public List<Image> mHeroImage_2 = new List<Image>(); 
    public List<Text>  mItemName_2 = new List<Text>();
    public List<Text>  mItemCountText_2 = new List<Text>();  

    public List<Text> mItemGrade_2 = new List<Text>();  
  
    /// <summary>
    /// Scroll content whose width Refresh_4 sets after the slots are filled, so the content ends a
    /// fixed distance past the last filled slot.
    /// </summary>
    public RectTransform mContentRect;
    public GameObject mFourItemObj;
    /// <summary>
    /// Parent of the slot row. ShowItemReveive sets its local x offset from the number of keys
    /// before any refresh runs.
    /// </summary>
    public GameObject mFourListBase;
    /// <summary>
    /// Root object of each slot, indexed like the *_4 lists. A slot's root is hidden when no key
    /// falls on its index, and the last filled root's anchored x sets the content width. The list
    /// must be at least as long as mItemImage_4, which sets the slot count.
    /// </summary>
    public List<GameObject> mItemListObj = new List<GameObject>();
    public List<Image> mItemImage_4 = new List<Image>();
    public List<Image> mHeroImage_4 = new List<Image>(); 
    public List<Text>  mItemName_4 = new List<Text>();
    public List<Text>  mItemCountText_4 = new List<Text>();

    public List<Text> mItemGrade_4 = new List<Text>();  

    /// <summary>
    /// Keys of the received items, kept in step with mItemCount: index i of one list belongs with
    /// index i of the other.
    /// </summary>
    private List<string> mItemKey = new List<string>();
    /// <summary>
    /// Count strings, shown unparsed after an "x". There must be at least as many entries as there
    /// are keys shown, or the indexing throws.
    /// </summary>
    private List<string> mItemCount = new List<string>();


    /// <summary>
    /// Entry point for the popup. _key and _count are parallel lists, and _title and _body are
    /// label keys passed through LO.UILabelString. The default label keys apply when the caller
    /// passes none. _key needs at least one entry so that a Refresh method with a matching name
    /// exists.
    /// </summary>
    public void ShowItemReveive(csPopupController _popup,List<string> _key,List<string> _count,string _title = "Text1299",string _body ="Text1300")
    {
        // The pickup sound plays at the start of every call, before any layout work.
        csBGMManager.PlayEffect("Sound_GetItem01");

        mOneTitle.text = LO.UILabelString(_title);
        mFourTitle.text = LO.UILabelString(_title);
        FourDec.text = LO.UILabelString(_body);

        // Hands the controller to csPopupBase.SetPopup; the item widgets are filled in later by
        // the scheduled refresh.
        base.SetPopup(_popup);

   
        // Only the list references are stored, not copies. If the caller changes the lists before
        // the scheduled refresh runs, the popup shows the changed contents.
        mItemKey = _key;
        mItemCount = _count;

        // keyCount becomes the suffix of the refresh method name: 1 gives Refresh_1 and 2 gives
        // Refresh_2. Any count of 3 or more is changed to 4, so 7 keys give "Refresh_4".
        int keyCount = _key.Count;

        if(keyCount >= 3) keyCount = 4;

        // The offset is chosen from the raw _key.Count, not from keyCount, which has already
        // turned 3 into 4. Three keys give x = 145 + 100 = 245, four keys give 142, and any other
        // count puts the row back at zero.
        if(_key.Count == 3)
        {
            mFourListBase.transform.localPosition = new Vector3(145f + 100,0f,0f); 
        }
        else if( _key.Count == 4)
        {
            mFourListBase.transform.localPosition = new Vector3(142f ,0f,0f); 
        }
        else
        {
            mFourListBase.transform.localPosition = Vector3.zero; 
        }

        // MonoBehaviour.Invoke finds the method by its name string. Renaming Refresh_1, Refresh_2
        // or Refresh_4 therefore breaks this call without any compile error. Even with a zero
        // delay, the method runs later rather than inside ShowItemReveive.
        Invoke("Refresh_"+keyCount.ToString(),0f);
    }
    
    /// <summary>
    /// Fills the single-item layout. Only mItemKey[0] and mItemCount[0] are read, and any further
    /// keys are ignored.
    /// </summary>
    private void Refresh_1()
    {
        mOneBaseObj.SetActive(true);

        mOneItemObj.SetActive(true);
        mTwoItemObj.SetActive(false);
        mFourItemObj.SetActive(false);

        // All three optional visuals are hidden first, so only the matching branch turns on its
        // own ones. A key that no branch matches leaves both icons and the grade hidden, and the
        // name and count labels keep whatever text they had before.
        mItemImage.gameObject.SetActive(false);
        mHeroImage.gameObject.SetActive(false);

        mItemGrade.gameObject.SetActive(false);

        // Substring test for hero keys. This is a separate if, so a hero key is still tested
        // against the chain that follows. "Hero_" does not appear inside "HeroRandom_" keys, so
        // those two cases do not overlap.
        if(mItemKey[0].Contains("Hero_"))// 영웅 
        {
            mItemGrade.gameObject.SetActive(true);

            mHeroImage.gameObject.SetActive(true);

            // The sprite name is read from the "icon" column of the hero table row found by the
            // full key.
            mHeroImage.sprite = csSpriteRESManager.GetInstance().GetSprite
                                (
                                    csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Hero,mItemKey[0],"icon")
                                );    

            mItemName.text = LO.UILabelString(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Hero,mItemKey[0],"name"));
            // The count string is shown as is after an "x": a count of "3" is displayed as "x3".
            mItemCountText.text = "x"+ mItemCount[0].ToString();

            mItemGrade.text = csStringUtill.GradeConverterOne(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Hero,mItemKey[0],"grade"));
        }

        if(mItemKey[0].Contains("HeroRandom_"))
        {
            // Only the second '_' piece is kept. "HeroRandom_RARE_EPIC" yields "RARE", and any
            // later pieces are dropped.
            string randomGrade = mItemKey[0].Split('_')[1];

            List<string>  gradeNameList = new List<string>() {"Text489","Text490","Text491","Text492","Text493"};
            // The index goes into the five-entry gradeNameList, so GradeToIndex must return 0 to 4
            // for this grade; any other value throws when the list is indexed.
            int gradeIndex = csStringUtill.GradeToIndex(randomGrade);

            // Random hero boxes show no grade label, only the generic random-hero icon and a
            // grade-based name.
            mItemGrade.gameObject.SetActive(false);
            mItemImage.gameObject.SetActive(true); 

            mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Random_Chara");
            mItemName.text = LO.UILabelString(gradeNameList[gradeIndex]);
            mItemCountText.text = "x"+ mItemCount[0].ToString();
        }

        else if(mItemKey[0].Contains("Item_Type_"))// 장비
        {
            mItemGrade.gameObject.SetActive(true);
            mItemImage.gameObject.SetActive(true); 

            mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite
                                (
                                    csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Equip,mItemKey[0],"icon")
                                );

            mItemName.text = LO.UILabelString(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Equip,mItemKey[0],"name"));
            mItemCountText.text = "x"+ mItemCount[0].ToString();

            mItemGrade.text = csStringUtill.GradeConverterOne(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Equip,mItemKey[0],"grade"));
        }

        else if(mItemKey[0].Contains("ItemRandom_"))// 장비
        {
            // With exactly two pieces the suffix is the grade, so "ItemRandom_RARE" gives "RARE".
            // Any other piece count falls back to "RARE_EPIC"; for example, "ItemRandom_RARE_EPIC"
            // splits into three pieces and takes the fallback.
            string[] keySplit = mItemKey[0].Split('_');
            string randomGrade = string.Empty;

            List<string> gradeList = new List<string>() {"Text502","Text503","Text504","Text505","Text506"};

            if(keySplit.Length == 2)
            {
                randomGrade = keySplit[1];
            }
            else
            {
                randomGrade = "RARE_EPIC";
            }
          
            // As in the hero case, the result must be 0 to 4, because it indexes the five-entry
            // gradeList.
            int gradeIndex = csStringUtill.GradeToIndex(randomGrade);

            mItemGrade.gameObject.SetActive(false);

            mItemImage.gameObject.SetActive(true); 

            mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Random_Equip");

            mItemName.text = LO.UILabelString(gradeList[gradeIndex]);
            mItemCountText.text = "x"+ mItemCount[0].ToString();
        }
        

        else if(mItemKey[0] == "Gold")// 아이템
        {
            // From here on, keys are compared whole, so "Gold" and "Gold_B" are separate cases.
            // Each branch sets a fixed sprite name and a fixed label key.
            mItemImage.gameObject.SetActive(true); 

            mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Gold");

            // The name is wrapped in a rich-text color tag, which the Text component renders as
            // color only when rich text is enabled on it.
            mItemName.text = "<color=#FADE1EFF>" + LO.UILabelString("Text716")+"</color>";
            mItemCountText.text = "x"+ mItemCount[0].ToString();
        }

        else if(mItemKey[0] == "Honor")// 영예
        {
            mItemImage.gameObject.SetActive(true); 

            mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Honor");

            mItemName.text = LO.UILabelString("Text1021");
            mItemCountText.text = "x"+ mItemCount[0].ToString();
        }

        else if(mItemKey[0] == "GemFree")// 무료 루비
        {
            mItemImage.gameObject.SetActive(true); 

            mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Ruby");

            mItemName.text = "<color=#F92116FF>" + LO.UILabelString("Text1381")+"</color>";
            mItemCountText.text = "x"+ mItemCount[0].ToString();
        }

        else if(mItemKey[0] == "Gem_L")// 다이아
        {
            // The three sized gem keys (_L, _M and _S) map to Dia4, Dia3 and Dia2, and plain "Gem"
            // further down maps to Dia. All four share the same name color.
            mItemImage.gameObject.SetActive(true); 

            mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Dia4");

            mItemName.text = "<color=#00FFFFFF>" + LO.UILabelString("Text1016")+"</color>";
            mItemCountText.text = "x"+ mItemCount[0].ToString();
        }

        else if(mItemKey[0] == "Gem_M")// 다이아
        {
            mItemImage.gameObject.SetActive(true); 

            mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Dia3");

            mItemName.text = "<color=#00FFFFFF>" + LO.UILabelString("Text1015")+"</color>";
            mItemCountText.text = "x"+ mItemCount[0].ToString();
        }

        else if(mItemKey[0] == "Gem_S")// 다이아
        {
            mItemImage.gameObject.SetActive(true); 

            mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Dia2");

            mItemName.text = "<color=#00FFFFFF>" + LO.UILabelString("Text1014")+"</color>";
            mItemCountText.text = "x"+ mItemCount[0].ToString();
        }

        else if(mItemKey[0] == "Stat")// 스탯상승뽑기권
        {
            // "Stat" and "Stat_S" are distinct exact keys with their own sprite and label.
            mItemImage.gameObject.SetActive(true); 

            mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Statbook");

            mItemName.text = LO.UILabelString("Text1013");
            mItemCountText.text = "x"+ mItemCount[0].ToString();
        }

        else if(mItemKey[0] == "Stat_S")// 스탯상승뽑기권
        {
            mItemImage.gameObject.SetActive(true); 

            mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Statbook2");

            mItemName.text = LO.UILabelString("Text1375");
            mItemCountText.text = "x"+ mItemCount[0].ToString();
        }

        else if(mItemKey[0] == "Skill_S")// 스킬경험치
        {
            mItemImage.gameObject.SetActive(true); 

            mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_SkillBook");

            mItemName.text = LO.UILabelString("Text1460");
            mItemCountText.text = "x"+ mItemCount[0].ToString();
        }

        else if(mItemKey[0] == "Exp_L")// 경험치액_L
        {
            mItemImage.gameObject.SetActive(true); 

            mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_ExpBook3");

            mItemName.text = LO.UILabelString("Text1019");
            mItemCountText.text = "x"+ mItemCount[0].ToString();
        }

        else if(mItemKey[0] == "Exp_M")// 경험치액_M
        {
            mItemImage.gameObject.SetActive(true); 

            mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_ExpBook2");

            mItemName.text = LO.UILabelString("Text1018");
            mItemCountText.text = "x"+ mItemCount[0].ToString();
        }

        else if(mItemKey[0] == "Exp_S")// 경험치액_S
        {
            mItemImage.gameObject.SetActive(true); 

            mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_ExpBook");

            mItemName.text = LO.UILabelString("Text1017");
            mItemCountText.text = "x"+ mItemCount[0].ToString();
        }

        else if(mItemKey[0] == "Gem")// 다이아
        {
            mItemImage.gameObject.SetActive(true); 

            mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Dia");

            mItemName.text = "<color=#00FFFFFF>" + LO.UILabelString("Text717")+"</color>";
            mItemCountText.text = "x"+ mItemCount[0].ToString();
        }

        else if(mItemKey[0] =="Key")// 열쇠
        {
            mItemImage.gameObject.SetActive(true); 

            mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Key");

            mItemName.text = LO.UILabelString("Text1020");
            mItemCountText.text = "x"+ mItemCount[0].ToString();
        }

        else if(mItemKey[0] =="Exp_B")// 경험치임시적용
        {
            // "Exp_B" and "Gold_B" have branches here and in Refresh_4, but none in Refresh_2.
            mItemImage.gameObject.SetActive(true); 

            mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_ExpUp");

            mItemName.text = LO.UILabelString("Text1304");
            mItemCountText.text = "x"+ mItemCount[0].ToString();
        }

        else if(mItemKey[0] =="Gold_B")// 골드버프
        {
            mItemImage.gameObject.SetActive(true); 

            mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_GoldUp");

            mItemName.text = LO.UILabelString("Text1305");
            mItemCountText.text = "x"+ mItemCount[0].ToString();
        }

        else if(mItemKey[0] =="Spell_20")// 타성찍기 스펠
        {
            mItemImage.gameObject.SetActive(true); 

            mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Sheet2");

            mItemName.text = LO.UILabelString("Text1433");
            mItemCountText.text = "x"+ mItemCount[0].ToString();
        }

        else if(mItemKey[0] =="SuperStone")// 슈퍼스스톤
        {
            mItemImage.gameObject.SetActive(true);

            mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_UpgradeStone");

            mItemName.text = LO.UILabelString("Text1635");
            mItemCountText.text = "x"+ mItemCount[0].ToString();
        }

        else if(mItemKey[0] =="PvpPoint")//아레나이전포인트
        {
            mItemImage.gameObject.SetActive(true);

            mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_PvpPoint");

            mItemName.text = LO.UILabelString("Text1664");
            mItemCountText.text = "x"+ mItemCount[0].ToString();
        }



    }
    /// <summary>
    /// Fills the pair layout. The loop runs once per key and indexes the *_2 lists by key position.
    /// This method is scheduled only for exactly two keys, so each *_2 list needs two entries.
    /// </summary>
    private void Refresh_2()
    {
        mOneBaseObj.SetActive(true);
        mOneItemObj.SetActive(false);
        mTwoItemObj.SetActive(true);
        mFourItemObj.SetActive(false);

        for(int i=0; i < mItemKey.Count; ++i)
        {
            // Each slot's visuals are reset before its branch runs, so a slot whose key matches
            // nothing stays without an icon or grade.
            mItemImage_2[i].gameObject.SetActive(false);
            mHeroImage_2[i].gameObject.SetActive(false);
            mItemGrade_2[i].gameObject.SetActive(false);

            // Unlike Refresh_1, the hero test here is joined to the rest by else, so a hero key
            // skips every other case.
            if(mItemKey[i].Contains("Hero_"))// 영웅 
            {
                mItemGrade_2[i].gameObject.SetActive(true);
                mHeroImage_2[i].gameObject.SetActive(true);

                mHeroImage_2[i].sprite = csSpriteRESManager.GetInstance().GetSprite
                                    (
                                        csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Hero,mItemKey[i],"icon")
                                    );    

                mItemName_2[i].text = LO.UILabelString(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Hero,mItemKey[i],"name"));
                mItemCountText_2[i].text = "x"+ mItemCount[i].ToString();

                mItemGrade_2[i].text = csStringUtill.GradeConverterOne(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Hero,mItemKey[i],"grade"));
            }
            else
            {
                if(mItemKey[i].Contains("HeroRandom_"))
                {
                    // Same suffix rule as in Refresh_1: "HeroRandom_RARE_EPIC" yields "RARE".
                    string randomGrade = mItemKey[i].Split('_')[1];

                    List<string>  gradeNameList = new List<string>() {"Text489","Text490","Text491","Text492","Text493"};
                    // The index must be 0 to 4, because it indexes the five-entry gradeNameList.
                    int gradeIndex = csStringUtill.GradeToIndex(randomGrade);

                    mItemImage_2[i].gameObject.SetActive(true); 

                    mItemImage_2[i].sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Random_Chara");
                    mItemName_2[i].text = LO.UILabelString(gradeNameList[gradeIndex]);
                    mItemCountText_2[i].text = "x"+ mItemCount[i].ToString();
                }
                else if(mItemKey[i].Contains("Item_Type_"))// 장비
                {

                    mItemGrade_2[i].gameObject.SetActive(true); 
                    mItemImage_2[i].gameObject.SetActive(true); 

                    mItemImage_2[i].sprite = csSpriteRESManager.GetInstance().GetSprite
                                        (
                                            csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Equip,mItemKey[i],"icon")
                                        );

                    mItemName_2[i].text = LO.UILabelString(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Equip,mItemKey[i],"name"));
                    mItemCountText_2[i].text = "x"+ mItemCount[i].ToString();

                    mItemGrade_2[i].text = csStringUtill.GradeConverterOne(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Equip, mItemKey[i],"grade"));
                }
                else if(mItemKey[i].Contains("ItemRandom_"))// 장비
                {
                    // Two pieces give the suffix as the grade; any other piece count uses
                    // "RARE_EPIC".
                    string[] keySplit = mItemKey[i].Split('_');
                    string randomGrade = string.Empty;

                    List<string> gradeList = new List<string>() {"Text502","Text503","Text504","Text505","Text506"};

                    if(keySplit.Length == 2)
                    {
                        randomGrade = keySplit[1];
                    }
                    else
                    {
                        randomGrade = "RARE_EPIC";
                    }
                  
                    int gradeIndex = csStringUtill.GradeToIndex(randomGrade);

                    mItemImage_2[i].gameObject.SetActive(true); 

                    mItemImage_2[i].sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Random_Equip");

                    mItemName_2[i].text = LO.UILabelString(gradeList[gradeIndex]);
                    mItemCountText_2[i].text = "x"+ mItemCount[i].ToString();
                }
                else if(mItemKey[i] == "Gold")// 아이템
                {
                    // Whole-key matches begin here, mirroring Refresh_1 with the same sprites and
                    // label keys.
                    mItemImage_2[i].gameObject.SetActive(true); 

                    mItemImage_2[i].sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Gold");

                    mItemName_2[i].text = "<color=#FADE1EFF>"+LO.UILabelString("Text716")+"</color>";
                    mItemCountText_2[i].text = "x"+ mItemCount[i].ToString();
                }
                else if(mItemKey[i] == "Honor")// 영예
                {
                    mItemImage_2[i].gameObject.SetActive(true); 

                    mItemImage_2[i].sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Honor");

                    mItemName_2[i].text = LO.UILabelString("Text1021");
                    mItemCountText_2[i].text = "x"+ mItemCount[i].ToString();
                }
                else if(mItemKey[i] == "GemFree")// 무료 루비
                {
                    mItemImage_2[i].gameObject.SetActive(true); 

                    mItemImage_2[i].sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Ruby");

                    mItemName_2[i].text = "<color=#F92116FF>" + LO.UILabelString("Text1381")+"</color>";
                    mItemCountText_2[i].text = "x"+ mItemCount[i].ToString();
                }
                else if(mItemKey[i] == "Gem_L")// 다이아
                {
                    mItemImage_2[i].gameObject.SetActive(true); 

                    mItemImage_2[i].sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Dia4");

                    mItemName_2[i].text = "<color=#00FFFFFF>" + LO.UILabelString("Text1016")+"</color>";
                    mItemCountText_2[i].text = "x"+ mItemCount[i].ToString();
                }
                else if(mItemKey[i] == "Gem_M")// 다이아
                {
                    mItemImage_2[i].gameObject.SetActive(true); 

                    mItemImage_2[i].sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Dia3");

                    mItemName_2[i].text = "<color=#00FFFFFF>" + LO.UILabelString("Text1015")+"</color>";
                    mItemCountText_2[i].text = "x"+ mItemCount[i].ToString();
                }
                else if(mItemKey[i] == "Gem_S")// 다이아
                {
                    mItemImage_2[i].gameObject.SetActive(true); 

                    mItemImage_2[i].sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Dia2");

                    mItemName_2[i].text = "<color=#00FFFFFF>" + LO.UILabelString("Text1014")+"</color>";
                    mItemCountText_2[i].text = "x"+ mItemCount[i].ToString();
                }
                else if(mItemKey[i] == "Stat")// 스탯상승뽑기권
                {
                    mItemImage_2[i].gameObject.SetActive(true); 

                    mItemImage_2[i].sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Statbook");

                    mItemName_2[i].text = LO.UILabelString("Text1013");
                    mItemCountText_2[i].text = "x"+ mItemCount[i].ToString();
                }
                else if(mItemKey[i] == "Stat_S")// 스탯상승뽑기권
                {
                    mItemImage_2[i].gameObject.SetActive(true); 

                    mItemImage_2[i].sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Statbook2");

                    mItemName_2[i].text = LO.UILabelString("Text1375");
                    mItemCountText_2[i].text = "x"+ mItemCount[i].ToString();
                }
                else if(mItemKey[i] == "Skill_S")// 스킬상승뽑기권
                {
                    // "Skill_S" uses the skill book sprite and the same label key as in the other
                    // layouts.
                    mItemImage_2[i].gameObject.SetActive(true); 

                    mItemImage_2[i].sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_SkillBook");

                    mItemName_2[i].text = LO.UILabelString("Text1460");
                    mItemCountText_2[i].text = "x"+ mItemCount[i].ToString();
                }
                else if(mItemKey[i] == "Exp_L")// 경험치액_L
                {
                    mItemImage_2[i].gameObject.SetActive(true); 

                    mItemImage_2[i].sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_ExpBook3");

                    mItemName_2[i].text = LO.UILabelString("Text1019");
                    mItemCountText_2[i].text = "x"+ mItemCount[i].ToString();
                }
                else if(mItemKey[i] == "Exp_M")// 경험치액_M
                {
                    mItemImage_2[i].gameObject.SetActive(true); 

                    mItemImage_2[i].sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_ExpBook2");

                    mItemName_2[i].text = LO.UILabelString("Text1018");
                    mItemCountText_2[i].text = "x"+ mItemCount[i].ToString();
                }
                else if(mItemKey[i] == "Exp_S")// 경험치액_S
                {
                    mItemImage_2[i].gameObject.SetActive(true); 

                    mItemImage_2[i].sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_ExpBook");

                    mItemName_2[i].text = LO.UILabelString("Text1017");
                    mItemCountText_2[i].text = "x"+ mItemCount[i].ToString();
                }
                else if(mItemKey[i] == "Gem")// 다이아
                {
                    mItemImage_2[i].gameObject.SetActive(true); 

                    mItemImage_2[i].sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Dia");

                    mItemName_2[i].text = "<color=#00FFFFFF>" + LO.UILabelString("Text717")+"</color>";
                    mItemCountText_2[i].text = "x"+ mItemCount[i].ToString();
                }
                else if(mItemKey[i] =="Key")// 열쇠
                {
                    mItemImage_2[i].gameObject.SetActive(true); 

                    mItemImage_2[i].sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Key");

                    mItemName_2[i].text = LO.UILabelString("Text1020");
                    mItemCountText_2[i].text = "x"+ mItemCount[i].ToString();
                }
                else if(mItemKey[i] =="Spell_20")// 타성찍기 스펠
                {
                    // "Spell_20" is matched as a whole key; the number is part of the key, not
                    // parsed.
                    mItemImage_2[i].gameObject.SetActive(true); 

                    mItemImage_2[i].sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Sheet2");

                    mItemName_2[i].text = LO.UILabelString("Text1433");
                    mItemCountText_2[i].text = "x"+ mItemCount[i].ToString();
                }
                else if(mItemKey[i] =="SuperStone")// 슈퍼스스톤
                {
                    mItemImage_2[i].gameObject.SetActive(true);

                    mItemImage_2[i].sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_UpgradeStone");

                    mItemName_2[i].text = LO.UILabelString("Text1635");
                    mItemCountText_2[i].text = "x"+ mItemCount[i].ToString();
                }
                else if(mItemKey[i] =="PvpPoint")//아레나이전포인트
                {
                    mItemImage_2[i].gameObject.SetActive(true);

                    mItemImage_2[i].sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_PvpPoint");

                    mItemName_2[i].text = LO.UILabelString("Text1664");
                    mItemCountText_2[i].text = "x"+ mItemCount[i].ToString();
                }
            }
        }
    }

    /// <summary>
    /// Fills the slot row. The loop runs over the slots (mItemImage_4.Count), not over the keys:
    /// slot i shows key i if that key exists, and otherwise its root is hidden. With 4 slots and 6
    /// keys, keys 4 and 5 are not shown. With 3 keys and 4 slots, slot 3 is hidden.
    /// </summary>
    private void Refresh_4()
    {
        mOneBaseObj.SetActive(false);
        mOneItemObj.SetActive(false);
        mTwoItemObj.SetActive(false);
        mFourItemObj.SetActive(true);

        // Ends up as the number of filled slots, the smaller of the key count and the slot count.
        // For example, 3 keys and 4 slots give 3.
        int items = 0;
        for(int i=0; i < mItemImage_4.Count; ++i)
        {
            if( mItemKey.Count > i)
            {
                items++;
                mItemListObj[i].SetActive(true);

                // Each filled slot's visuals are reset before matching, so an unmatched key leaves
                // the slot visible but without icons or grade.
                mItemImage_4[i].gameObject.SetActive(false);
                mHeroImage_4[i].gameObject.SetActive(false);
                mItemGrade_4[i].gameObject.SetActive(false);

                // A separate if, as in Refresh_1, so a hero key is also tested against the chain
                // below.
                if(mItemKey[i].Contains("Hero_"))// 영웅 
                {
                    mItemGrade_4[i].gameObject.SetActive(true);
                    mHeroImage_4[i].gameObject.SetActive(true);

                    mHeroImage_4[i].sprite = csSpriteRESManager.GetInstance().GetSprite
                                        (
                                            csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Hero,mItemKey[i],"icon")
                                        );    

                    mItemName_4[i].text = LO.UILabelString(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Hero,mItemKey[i],"name"));
                    mItemCountText_4[i].text = "x"+ mItemCount[i].ToString();

                    mItemGrade_4[i].text = csStringUtill.GradeConverterOne(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Hero,mItemKey[i],"grade"));
                }
                if(mItemKey[i].Contains("HeroRandom_"))
                {
                    // Takes the second '_' piece as the grade, and the index from it must fall in
                    // 0 to 4.
                    string randomGrade = mItemKey[i].Split('_')[1];

                    List<string>  gradeNameList = new List<string>() {"Text489","Text490","Text491","Text492","Text493"};
                    int gradeIndex = csStringUtill.GradeToIndex(randomGrade);

                    mItemImage_4[i].gameObject.SetActive(true); 
                    mItemImage_4[i].sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Random_Chara");
                    mItemName_4[i].text = LO.UILabelString(gradeNameList[gradeIndex]);
                    mItemCountText_4[i].text = "x"+ mItemCount[i].ToString();
                }
                else if(mItemKey[i].Contains("Item_Type_"))// 장비
                {
                    mItemGrade_4[i].gameObject.SetActive(true); 
                    mItemImage_4[i].gameObject.SetActive(true); 

                    mItemImage_4[i].sprite = csSpriteRESManager.GetInstance().GetSprite
                                        (
                                            csTableManager.GetInstance().GetTableDataValue (csTableManager.TABLEKEY.TABLEKEY_Equip,mItemKey[i],"icon")
                                        );

                    mItemName_4[i].text = LO.UILabelString(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Equip,mItemKey[i],"name"));
                    mItemCountText_4[i].text = "x"+ mItemCount[i].ToString();

                    mItemGrade_4[i].text = csStringUtill.GradeConverterOne(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Equip,mItemKey[i],"grade"));
                }
                else if(mItemKey[i].Contains("ItemRandom_"))// 장비
                {
                    // Two pieces give the suffix; any other count falls back to "RARE_EPIC", as in
                    // the other layouts.
                    string[] keySplit = mItemKey[i].Split('_');
                    string randomGrade = string.Empty;

                    List<string> gradeList = new List<string>() {"Text502","Text503","Text504","Text505","Text506"};

                    if(keySplit.Length == 2)
                    {
                        randomGrade = keySplit[1];
                    }
                    else
                    {
                        randomGrade = "RARE_EPIC";
                    }
                  
                    int gradeIndex = csStringUtill.GradeToIndex(randomGrade);

                    mItemImage_4[i].gameObject.SetActive(true); 

                    mItemImage_4[i].sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Random_Equip");

                    mItemName_4[i].text = LO.UILabelString(gradeList[gradeIndex]);
                    mItemCountText_4[i].text = "x"+ mItemCount[i].ToString();
                }
                else if(mItemKey[i] == "Gold")// 아이템
                {
                    // Whole-key matches from here on, with the same sprite and label mapping as
                    // the single-item layout.
                    mItemImage_4[i].gameObject.SetActive(true); 

                    mItemImage_4[i].sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Gold");

                    mItemName_4[i].text = "<color=#FADE1EFF>" + LO.UILabelString("Text716")+"</color>";
                    mItemCountText_4[i].text = "x"+ mItemCount[i].ToString();
                }
                else if(mItemKey[i] == "Honor")// 영예
                {
                    mItemImage_4[i].gameObject.SetActive(true); 

                    mItemImage_4[i].sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Honor");

                    mItemName_4[i].text = LO.UILabelString("Text1021");
                    mItemCountText_4[i].text = "x"+ mItemCount[i].ToString();
                }
                else if(mItemKey[i] == "GemFree")// 무료 루비
                {
                    mItemImage_4[i].gameObject.SetActive(true); 

                    mItemImage_4[i].sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Ruby");

                    mItemName_4[i].text = "<color=#F92116FF>" + LO.UILabelString("Text1381")+"</color>";
                    mItemCountText_4[i].text = "x"+ mItemCount[i].ToString();
                }

                else if(mItemKey[i] == "Gem_L")// 다이아
                {
                    mItemImage_4[i].gameObject.SetActive(true); 

                    mItemImage_4[i].sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Dia4");

                    mItemName_4[i].text = "<color=#00FFFFFF>" + LO.UILabelString("Text1016")+"</color>";
                    mItemCountText_4[i].text = "x"+ mItemCount[i].ToString();
                }
                else if(mItemKey[i] == "Gem_M")// 다이아
                {
                    mItemImage_4[i].gameObject.SetActive(true); 

                    mItemImage_4[i].sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Dia3");

                    mItemName_4[i].text = "<color=#00FFFFFF>" + LO.UILabelString("Text1015")+"</color>";
                    mItemCountText_4[i].text = "x"+ mItemCount[i].ToString();
                }
                else if(mItemKey[i] == "Gem_S")// 다이아
                {
                    mItemImage_4[i].gameObject.SetActive(true); 

                    mItemImage_4[i].sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Dia2");

                    mItemName_4[i].text = "<color=#00FFFFFF>" + LO.UILabelString("Text1014")+"</color>";
                    mItemCountText_4[i].text = "x"+ mItemCount[i].ToString();
                }
                else if(mItemKey[i] == "Stat")// 스탯상승뽑기권
                {
                    mItemImage_4[i].gameObject.SetActive(true); 

                    mItemImage_4[i].sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Statbook");

                    mItemName_4[i].text = LO.UILabelString("Text1013");
                    mItemCountText_4[i].text = "x"+ mItemCount[i].ToString();
                }

                else if(mItemKey[i] == "Stat_S")// 스탯상승뽑기권
                {
                    mItemImage_4[i].gameObject.SetActive(true); 

                    mItemImage_4[i].sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Statbook2");

                    mItemName_4[i].text = LO.UILabelString("Text1375");
                    mItemCountText_4[i].text = "x"+ mItemCount[i].ToString();
                }
                else if(mItemKey[i] == "Skill_S")// 스킬상승뽑기권
                {
                    mItemImage_4[i].gameObject.SetActive(true); 

                    mItemImage_4[i].sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_SkillBook");

                    mItemName_4[i].text = LO.UILabelString("Text1460");
                    mItemCountText_4[i].text = "x"+ mItemCount[i].ToString();
                }
                else if(mItemKey[i] == "Exp_L")// 경험치액_L
                {
                    mItemImage_4[i].gameObject.SetActive(true); 

                    mItemImage_4[i].sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_ExpBook3");

                    mItemName_4[i].text = LO.UILabelString("Text1019");
                    mItemCountText_4[i].text = "x"+ mItemCount[i].ToString();
                }

                else if(mItemKey[i] == "Exp_M")// 경험치액_M
                {
                    mItemImage_4[i].gameObject.SetActive(true); 

                    mItemImage_4[i].sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_ExpBook2");

                    mItemName_4[i].text = LO.UILabelString("Text1018");
                    mItemCountText_4[i].text = "x"+ mItemCount[i].ToString();
                }

                else if(mItemKey[i] == "Exp_S")// 경험치액_S
                {
                    mItemImage_4[i].gameObject.SetActive(true); 

                    mItemImage_4[i].sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_ExpBook");

                    mItemName_4[i].text = LO.UILabelString("Text1017");
                    mItemCountText_4[i].text = "x"+ mItemCount[i].ToString();
                }

                else if(mItemKey[i] == "Gem")// 다이아
                {
                    mItemImage_4[i].gameObject.SetActive(true); 

                    mItemImage_4[i].sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Dia");

                    mItemName_4[i].text = "<color=#00FFFFFF>" + LO.UILabelString("Text717")+"</color>";
                    mItemCountText_4[i].text = "x"+ mItemCount[i].ToString();
                }

                else if(mItemKey[i] =="Key")// 열쇠
                {
                    mItemImage_4[i].gameObject.SetActive(true); 

                    mItemImage_4[i].sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Key");

                    mItemName_4[i].text = LO.UILabelString("Text1020");
                    mItemCountText_4[i].text = "x"+ mItemCount[i].ToString();
                }

                else if(mItemKey[i] =="Exp_B")// 경험치임시적용
                {
                    mItemImage_4[i].gameObject.SetActive(true); 

                    mItemImage_4[i].sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_ExpUp");

                    mItemName_4[i].text = LO.UILabelString("Text1304");
                    mItemCountText_4[i].text = "x"+ mItemCount[i].ToString();
                }

                else if(mItemKey[i] =="Gold_B")// 골드버프
                {
                    mItemImage_4[i].gameObject.SetActive(true); 

                    mItemImage_4[i].sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_GoldUp");

                    mItemName_4[i].text = LO.UILabelString("Text1305");
                    mItemCountText_4[i].text = "x"+ mItemCount[i].ToString();
                }

                else if(mItemKey[i] =="AutoBattle")// 자동전투 버프
                {
                    // "AutoBattle" and "Shop_Dis" have branches only in this layout; in the single
                    // and pair layouts they match nothing.
                    mItemImage_4[i].gameObject.SetActive(true); 

                    mItemImage_4[i].sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Panalty");

                    mItemName_4[i].text = LO.UILabelString("Text1306");
                    mItemCountText_4[i].text = "x"+ mItemCount[i].ToString();
                }

                else if(mItemKey[i] =="Shop_Dis")
                {
                    mItemImage_4[i].gameObject.SetActive(true); 

                    mItemImage_4[i].sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Prisedown");

                    mItemName_4[i].text = LO.UILabelString("Text1307");
                    mItemCountText_4[i].text = "x"+ mItemCount[i].ToString();
                }


                else if(mItemKey[i] =="Spell_20")// 타성찍기 스펠
                {
                    mItemImage_4[i].gameObject.SetActive(true); 

                    mItemImage_4[i].sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Sheet2");

                    mItemName_4[i].text = LO.UILabelString("Text1433");
                    mItemCountText_4[i].text = "x"+ mItemCount[i].ToString();
                }

                else if(mItemKey[i] =="SuperStone")// 슈퍼스스톤
                {
                    mItemImage_4[i].gameObject.SetActive(true);

                    mItemImage_4[i].sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_UpgradeStone");

                    mItemName_4[i].text = LO.UILabelString("Text1635");
                    mItemCountText_4[i].text = "x"+ mItemCount[i].ToString();
                }

                 else if(mItemKey[i] =="PvpPoint")//아레나이전포인트
                {
                    mItemImage_4[i].gameObject.SetActive(true); 

                    mItemImage_4[i].sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_PvpPoint");

                    mItemName_4[i].text = LO.UILabelString("Text1664");
                    mItemCountText_4[i].text = "x"+ mItemCount[i].ToString();
                }

            }
            else
            {
                // Slots past the last key are hidden through their root object, so their previous
                // contents are never seen.
                mItemListObj[i].SetActive(false);  
            }
        }

        // The width is the anchored x of the last filled slot plus 100. For example, with items =
        // 3 and slot 2 at x = 350, the width is 450. At least one key and one slot are needed,
        // because items - 1 indexes mItemListObj.
        float XEndPosition =  mItemListObj[items - 1].GetComponent<RectTransform>().anchoredPosition.x + 100.0f;

        // Sets the content's horizontal size while keeping its current anchors, so the scroll
        // range covers the filled slots.
        mContentRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, XEndPosition);
    }
}
