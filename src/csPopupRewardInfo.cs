/*
 * Shows the post-stage reward popup: it rolls up to two bonus drops, records the highest map and
 * stage reached, and animates the clear experience into each battle hero's gauge. ShowRewardInfo
 * stores the stage dictionary and calls RefreshReward, which sets up the drops, the hero slots and
 * the timer state. Update then calls ExpEffect on a timer until the experience pool is empty, and
 * ButtonActionNext hands the same stage dictionary back to mController. A dead hero can be revived
 * for gems through a confirm popup whose answer returns through Listener, which then redraws the
 * slots with HeroListRefresh.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;


public class csPopupRewardInfo : csEventListener
{    
    /// <summary>
    /// Receives the "Next" request together with mStageInfo once the experience animation has
    /// finished.
    /// </summary>
    public csPopupRewardController mController;

    /// <summary>
    /// Two bonus drop slots. Slot 2 is rolled only after slot 1 succeeds, and each slot shows
    /// either a free gem icon or an equipment icon with its grade text.
    /// </summary>
    public Image mAddItem_1_Image;
    public Text mAddItem_1_Grade;
    public Image mAddItem_2_Image;
    public Text mAddItem_2_Grade;

    //캐릭터 상태별
    public List<GameObject> mInCharObj = new List<GameObject>();
    /// <summary>
    /// Per-slot objects shown when the slot has no battle hero. mInCharObj holds the ones shown
    /// when a hero is present.
    /// </summary>
    public List<GameObject> mOutCharObj = new List<GameObject>();

    // In 상태
    public List<Image> mHeroImage = new List<Image>();
    /// <summary>
    /// All per-slot lists below are indexed by the same hero slot index as the battle hero key
    /// list.
    /// </summary>
    public List<Text> mHeroLvName = new List<Text>();
    public List<Image> mHeroExpGauge = new List<Image>();
    public List<Text> mHeroGetExpText = new List<Text>();

    public List<Image> mHeroDeadImage = new List<Image>();          // 죽은 경우 캐릭터 이미지 입히기
    public List<GameObject> mHeroExpUpArrow = new List<GameObject>();
    public List<GameObject> mHeroRespawnButton = new List<GameObject>();

    public List<GameObject> mLevelUpEff = new List<GameObject>();

    /// <summary>
    /// Parsed from the map key in RefreshReward. AddItemSetting reads both of these to pick its
    /// reward table rows.
    /// </summary>
    int mMapLevel;
    int mStageLevel;

    /// <summary>
    /// The experience still to hand out. RefreshReward sets it and ExpEffect counts it down to zero
    /// while granting it to the heroes.
    /// </summary>
    int mGetExp;

    /// <summary>
    /// One flag per slot, so at most four slots are supported. A slot receives experience only when
    /// its flag is true, and RefreshReward sets the flag only for living heroes.
    /// </summary>
    List<bool> mGetExpState = new List<bool>(){ false, false, false, false };

    /// <summary>
    /// Becomes true only when the experience pool runs out, and ButtonActionNext does nothing until
    /// then.
    /// </summary>
    bool mExpEffState = false;
    Dictionary<string, string> mStageInfo = new Dictionary<string, string>();

    /// <summary>
    /// The slot index of the pending revive, stored as text so that Listener can build the
    /// "HERO_VALUE_" key from it.
    /// </summary>
    string mResurrectionIndex = string.Empty;

    /// <summary>
    /// Expects MAP_KEY, CLEAR_COUNT, and the HERO_KEY_n and HERO_VALUE_n entries for each occupied
    /// slot. The dictionary is kept by reference, so a revive writes straight into it.
    /// </summary>
    public void ShowRewardInfo(Dictionary<string, string> _info)
    {
        gameObject.SetActive(true);

        mStageInfo = _info;

        RefreshReward();
    }

    /// <summary>
    /// Timer state for the experience animation. mTime is 1 second before the first tick and 0.05
    /// seconds afterwards.
    /// </summary>
    bool mUpdateState = false;
    float mUpdateTIme = 0.0f;
    float mTime = 1.0f;
    /// <summary>
    /// Uses unscaled time so the animation keeps running even if the game's time scale is set to
    /// zero behind the popup.
    /// </summary>
    void Update()
    {
        if(mUpdateState == true)
        {
            mUpdateTIme += Time.unscaledDeltaTime;
            if(mUpdateTIme >= mTime)
            {
                mUpdateTIme = 0.0f;
                ExpEffect();
            }
        }
    }

    /// <summary>
    /// Rolls the drops, updates the saved progress, computes the experience pool, fills the hero
    /// slots and finally arms the animation timer.
    /// </summary>
    public void RefreshReward()
    {
        // The map key is split on '_' further down: part 1 is the map level and part 2 is the
        // stage level, so a key shaped like "x_3_12" gives map 3, stage 12.
        string mapKey = mStageInfo["MAP_KEY"];

        float clearCount = float.Parse(mStageInfo["CLEAR_COUNT"]);
        string addItemPer = csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Map, mapKey, "map_per");
        // map_per holds two '-'-separated divisors, the first for the first drop's chance and the
        // second for the second drop's chance.
        string[] addItemPerArr = addItemPer.Split('-');

        float mapGrade = float.Parse(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Map, mapKey, "map_grade"));

        string[] mapStageArr = mapKey.Split('_');
        mMapLevel = int.Parse(mapStageArr[1]);
        mStageLevel = int.Parse(mapStageArr[2]);

        // Progress is saved before any roll, so it is recorded whatever the drop outcome.
        SetMaxMapStageKey(mMapLevel, mStageLevel);

        // Percent chance for the first drop. For example, stage 10, grade 2, 3 clears and a
        // divisor of 20 give 25 + 10*2*3/20 = 28%. The result is capped at 80% below.
        float rate = 25 + (mStageLevel) * mapGrade * clearCount / float.Parse(addItemPerArr[0]);

        float randomVale = Random.Range( 0.0f, 100.0f);

        rate = rate > 80.0f ? 80.0f : rate;

        // A roll from 0 to 100 below the rate wins. When it fails, both drop slots are hidden.
        if(rate > randomVale )
        {
            float gemFreePer = 50.0f;
            // The base chance that a drop is a free gem is 50%, minus the value of lab item
            // "lab_item_12". A value of 10, for example, leaves 40%.
            gemFreePer -= float.Parse(csLabManager.GetLabItemValue("lab_item_12"));

            AddItemSetting(mAddItem_1_Image, mAddItem_1_Grade, gemFreePer);

            // The second drop uses a base of 3 and the second divisor, capped at 30%. With the
            // example above and a divisor of 20, that is 3 + 3 = 6%.
            rate = 3.0f + (mStageLevel) * mapGrade * clearCount / float.Parse(addItemPerArr[1]);
            randomVale = Random.Range( 0.0f, 100.0f);
            rate = rate > 30.0f ? 30.0f : rate;

            if(rate > randomVale)
            {
                gemFreePer = 40.0f;
                gemFreePer -= float.Parse(csLabManager.GetLabItemValue("lab_item_12"));

                AddItemSetting(mAddItem_2_Image, mAddItem_2_Grade, gemFreePer);
            }
            else
            {
                mAddItem_2_Image.gameObject.SetActive(false);
            }
        }
        else
        {
            mAddItem_1_Image.gameObject.SetActive(false);
            mAddItem_2_Image.gameObject.SetActive(false);
        }

        // Index -1 returns the whole battle lineup. Slots with an empty key are treated as empty.
        // The loops below index this list up to mHeroImage.Count, so it must have at least that
        // many entries.
        List<string> heroKeyList = csHeroInfoManager.GetKeyFromBattleHeroKey(-1);

        mGetExp = int.Parse(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Map, mapKey, "clear_exp"));
        string premiumCardBuyState = csPlayerSecure.GetInstance().GetString("PremiumCard_Buy_State");
        // The two card bonuses stack in this order. A base of 100 becomes 120 with the premium
        // card, and with the lifetime card as well it becomes 120 + 60 = 180, because 50% is taken
        // of the already raised value.
        if (premiumCardBuyState == "Y")
        {
            mGetExp += (int)(mGetExp * 0.2f);
        }
        string lifeTimeCardBuyState = csPlayerSecure.GetInstance().GetString("LifeTime_Buy_State");
        if (lifeTimeCardBuyState == "Y")
        {
            mGetExp += (int)(mGetExp * 0.5f);
        }

        for (int i = 0; i < mHeroImage.Count; i++)
        {
            Dictionary<string, string> heroInfo;

            // An occupied slot shows its portrait, level and gauge. The hero data is looked up
            // through the stage dictionary's HERO_KEY_n rather than the lineup list.
            if (heroKeyList[i] != string.Empty)
            {
                mInCharObj[i].SetActive(true);
                mOutCharObj[i].SetActive(false);

                if (mStageInfo.ContainsKey("HERO_KEY_" + i.ToString()) == false)
                {
                    Debug.Log("Info Error");
                }

                heroInfo = csHeroInfoManager.GetHeroInfo(mStageInfo["HERO_KEY_" + i.ToString()]);

                int currentLev = int.Parse(heroInfo["LEV"]);

                mHeroImage[i].sprite = csSpriteRESManager.GetInstance().GetSprite(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Hero, mStageInfo["HERO_KEY_" + i.ToString()], "icon"));
                mHeroLvName[i].text = "LV." + heroInfo["LEV"] + " <color=#FFE1B9FF>" + (csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Hero, mStageInfo["HERO_KEY_" + i.ToString()], "name")).UILabelString() + "</color>";

                float currentExp = float.Parse(heroInfo["HeroEXP"]);
                // The experience row for the next level is named with a two-digit level, so level
                // 7 reads "ex_lv_08".
                float nextExp = float.Parse(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_CharEXP, "ex_lv_" + (currentLev + 1).ToString().PadLeft(2, '0'), "next_exp"));
                mHeroExpGauge[i].fillAmount = currentExp / nextExp;

                // This starts at the full pool and ExpEffect counts it down.
                mHeroGetExpText[i].text = mGetExp.ToString();

                // A dead hero gets its portrait copied onto the dead image and receives no
                // experience.
                if(mStageInfo["HERO_VALUE_" + i.ToString()] == "DIE")
                {
                    mGetExpState[i] = false;
                    mHeroDeadImage[i].gameObject.SetActive(true);
                    mHeroDeadImage[i].sprite = mHeroImage[i].sprite;
                }
                else
                {
                    mGetExpState[i] = true;
                    mHeroDeadImage[i].gameObject.SetActive(false);
                }
            }
            else
            {
                // Empty slots are excluded from the experience animation as well as hidden.
                mGetExpState[i] = false;

                mInCharObj[i].SetActive(false);
                mOutCharObj[i].SetActive(true);

                mHeroDeadImage[i].gameObject.SetActive(false);
            }
        }

        // Resets the timer so the first ExpEffect runs one second after the popup opens, and
        // clears the finished flag so Next waits for the new animation.
        mTime = 1.0f;
        mUpdateTIme = 0.0f;
        mExpEffState = false;
        mUpdateState = true;

    }


    /// <summary>
    /// Activates the slot and decides between a free gem and an equipment drop. `_gem` is the
    /// percent chance of the gem.
    /// </summary>
    void AddItemSetting(Image _itemImage, Text _grade, float _gem)
    {
        _itemImage.gameObject.SetActive(true);
        // A free gem is granted immediately as a single GEMFREE unit, and the grade label is
        // hidden because gems carry no grade.
        float gemFreePer = Random.Range( 0.0f, 100.0f);
        if(gemFreePer < _gem)
        {
            _grade.gameObject.SetActive(false);

            _itemImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Icon_Item_Ruby");

            csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEMFREE, 1);
            return;
        }

        _grade.gameObject.SetActive(true);

        string equipKeyIndex = "equip_item_key";
        string equipValueIndex = "equip_item_per";
        // Hard mode reads the hard_ columns of the same reward rows instead of the normal ones.
        string lastPlayMode = csStageController.GetSelectMap()["MODE"];

        if(lastPlayMode == "HARD")
        {
            equipKeyIndex = "hard_equip_item_key";
            equipValueIndex = "hard_equip_item_per";
        }

        Dictionary<string, Dictionary<string,string>> rewardTable = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_RewardItemInfo);

        // Checks up to four rows per map, numbered 1 to 4. A row applies when the current stage
        // lies within its stage_min to stage_max range, both ends included. If several rows match,
        // each match redraws the slot, so the last one is what is shown.
        for(int i = 1 ; i < 5 ; i++)
        {
            int tableIndex = mMapLevel;

            // Map levels of 100 and above share the reward rows of map level minus 100, so map 103
            // uses the rows of map 3.
            if(tableIndex >= 100)
            {
                tableIndex -= 100;
            }

            string key = "stage_item_info_" + tableIndex.ToString() + "_" + i.ToString();
            if(rewardTable.ContainsKey(key) == true)
            {
                int stageMin = int.Parse(rewardTable[key]["stage_min"]);
                int stageMax = int.Parse(rewardTable[key]["stage_max"]);

                if(stageMin <= mStageLevel && stageMax >= mStageLevel)
                {
                    // Item keys and weights are parallel '-'-separated lists, and the weight at
                    // each position belongs to the key at the same position.
                    string[] equipKeyArr = rewardTable[key][equipKeyIndex].Split('-');
                    string[] equipValueArr = rewardTable[key][equipValueIndex].Split('-');

                    float[] percentArr = new float[equipValueArr.Length];

                    for(int j = 0 ; j < equipValueArr.Length ; j++)
                    {
                        percentArr[j] = float.Parse(equipValueArr[j]);
                    }

                    // This result is passed on to the equipment picker and is not used anywhere
                    // else here.
                    bool magicChest = csEquipItemManager.IsEnableReceiveItem(1);

                    Dictionary<string, string> equipItemInfo = csEquipItemManager.GetSeletEquipItem(equipKeyArr, percentArr, magicChest);

                    // The icon and the grade text come from the equipment table row of the key
                    // that was picked.
                    _itemImage.sprite = csSpriteRESManager.GetInstance().GetSprite(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Equip, equipItemInfo["KEY"], "icon"));

                    _grade.text = csStringUtill.GradeConverterOne(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Equip, equipItemInfo["KEY"], "grade"));
                }

            }
        }
    }

    /// <summary>
    /// Each tick moves a slice of the pool to every living hero in the lineup and updates their
    /// gauges, and the last tick ends the animation.
    /// </summary>
    void ExpEffect()
    {
        // After the first one-second wait, ticks follow every 0.05 seconds.
        mTime = 0.05f;

        // Each tick takes 5% of what remains, rounded down but never less than 1. A pool of 180
        // goes 9, then 8 of 171, and so on, slowing until it drains one point at a time.
        int expValue = (int)(mGetExp * 0.05f);

        if(expValue <= 0)
        {
            expValue = 1;
        }

        if(mGetExp > 0)
        {
            if(mGetExp < expValue)
            {
                expValue = 1;
            }

            mGetExp -= expValue;
        }

        List<string> heroKeyList = csHeroInfoManager.GetKeyFromBattleHeroKey(-1);

        for(int i = 0 ; i < mHeroGetExpText.Count ; i++)
        {
            // A hero gains experience only if the slot is occupied, not shown as dead, and flagged
            // as alive in RefreshReward.
            if(mHeroDeadImage[i].gameObject.activeSelf == false && heroKeyList[i] != string.Empty && mGetExpState[i] == true)
            {
                string currentLv = csHeroInfoManager.GetHeroInfoValue(heroKeyList[i], "LEV");
                Dictionary<string, string> add_Exp = csHeroInfoManager.AddHero_ExpValue(heroKeyList[i], expValue);
                string isLevelUp = add_Exp["NEED_EXP_LEV_UP"];//레벨업시 다음 경험치

                // "MAX" means the hero cannot level further. The gauge is then shown full and the
                // remaining text reads 0.
                if(isLevelUp != "MAX")
                {
                    float currentExp = float.Parse(add_Exp["CURRENT_EXP"]);
                    float nextExp = float.Parse(add_Exp["NEED_EXP_LEV_UP"]);
                    mHeroGetExpText[i].text = mGetExp.ToString();
                    mHeroExpGauge[i].fillAmount = currentExp/nextExp;
                }
                else
                {
                    mHeroGetExpText[i].text = "0";
                    mHeroExpGauge[i].fillAmount = 1.0f;
                }
            

                // A level change between before and after this tick turns on the slot's level-up
                // effect, which stays active once shown.
                if(currentLv != add_Exp["LEV"])
                {
                    mLevelUpEff[i].SetActive(true);
                }
            
                // The label is rebuilt from the level read before this tick's experience was
                // added, so a level gained on this tick shows on the following one.
                mHeroLvName[i].text = "LV." + currentLv + " <color=#FFE1B9FF>" + (csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Hero, heroKeyList[i], "name")).UILabelString() + "</color>";

            }
        }

        // Stopping the timer here means this block runs only once per popup.
        if (mGetExp <= 0)
        {
            //UpdateState를 false로 바꾸어 한번만 실행시킨다.
            mUpdateState = false;
            mExpEffState = true;

            // With the auto battle setting on, the popup advances by itself as soon as the
            // experience is spent.
            string normalAutoBatte = csPlayerSecure.GetInstance().GetString("Normal_Auto_Battle");
            if(normalAutoBatte == "Y")
            {
                ButtonActionNext();
            }
        
        }
    }


    /// <summary>
    /// Ignored until the experience animation has finished. It then hides this popup and passes the
    /// stage dictionary on to the controller.
    /// </summary>
    public void ButtonActionNext()
    {
        if(mExpEffState == true)
        {
            csBGMManager.PlayEffect("Sound_Button00");

            gameObject.SetActive(false);
            mController.ShowRewardPopup("Next", mStageInfo);
        }
    }

    /// <summary>
    /// Remembers the slot and asks for confirmation only if the player holds at least 2 gems. The
    /// confirm popup reports back to Listener with the tag "Resurrection".
    /// </summary>
    public void ButtonActionResurrection(int _index)
    {
        csBGMManager.PlayEffect("Sound_Button00");
        mResurrectionIndex = _index.ToString();
        BigInteger rubyCount = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, true);
        if (rubyCount >= 2)
        {
            csPlayGameController.GetGameController().mPopupController.ShowNoticePopup("Text714", "Text713", this, "Resurrection");
        }
        else
        {
            csPlayGameController.GetGameController().mPopupController.ShowSystemPopup("Text715");
        }
    }

    /// <summary>
    /// On confirmation it takes 2 gems, marks the stored slot as "REVIVE" in the stage dictionary,
    /// and redraws the slots. Any other tag is ignored.
    /// </summary>
    public override void Listener(string _tag, Dictionary<string , string > _info = null)
    {
        if (_tag == "Resurrection")
        {
            csCashItemInfoManager.GetInstance().SubItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, 2, true);
            mStageInfo["HERO_VALUE_" + mResurrectionIndex] = "REVIVE";
            HeroListRefresh();
        }
    }

    /// <summary>
    /// Redraws portraits, names and dead images only. It leaves the gauges, the experience text and
    /// mGetExpState as they are.
    /// </summary>
    void HeroListRefresh()
    {
        List<string> heroKeyList = csHeroInfoManager.GetKeyFromBattleHeroKey(-1);

        for (int i = 0; i < mHeroImage.Count; i++)
        {
            Dictionary<string, string> heroInfo;

            if (heroKeyList[i] != string.Empty)
            {
                mInCharObj[i].SetActive(true);
                mOutCharObj[i].SetActive(false);

                if (mStageInfo.ContainsKey("HERO_KEY_" + i.ToString()) == false)
                {
                    Debug.Log("Info Error");
                }

                heroInfo = csHeroInfoManager.GetHeroInfo(mStageInfo["HERO_KEY_" + i.ToString()]);

                int currentLev = int.Parse(heroInfo["LEV"]);

                mHeroImage[i].sprite = csSpriteRESManager.GetInstance().GetSprite(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Hero, mStageInfo["HERO_KEY_" + i.ToString()], "icon"));
                mHeroLvName[i].text = "LV." + heroInfo["LEV"] + " <color=#FFE1B9FF>" + (csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Hero, mStageInfo["HERO_KEY_" + i.ToString()], "name")).UILabelString() + "</color>";

                if (mStageInfo["HERO_VALUE_" + i.ToString()] == "DIE")
                {
                    mHeroDeadImage[i].gameObject.SetActive(true);
                    mHeroDeadImage[i].sprite = mHeroImage[i].sprite;
                }
                else
                {
                    mHeroDeadImage[i].gameObject.SetActive(false);
                }
            }
            else
            {
                mInCharObj[i].SetActive(false);
                mOutCharObj[i].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Saves the furthest progress in player storage. A stage record is overwritten when the stored
    /// value is less than or equal to the new stage, and a missing record counts as "1".
    /// </summary>
    void SetMaxMapStageKey(int _map, int _stage)
    {
        // Map levels of 100 and above update only the stage record of map level minus 100, so map
        // 101 writes the same stage key as map 1, and the map record is left unchanged.
        if(_map >= 100)
        {
            _map -= 100;

            string beforeStage = csPlayerSecure.GetInstance().GetString("MAX_STAGE_LEVEL_" + _map.ToString());
            if(beforeStage == string.Empty)
            {
                beforeStage = "1";
            }
            int beforeStageInt = int.Parse(beforeStage);

            if(beforeStageInt <= _stage)
            {
                csPlayerSecure.GetInstance().SetString("MAX_STAGE_LEVEL_" + _map.ToString(), _stage.ToString());
            }
        }
        else
        {
            //현재 맥스 Map 키
            string beforeMap = csPlayerSecure.GetInstance().GetString("MAX_MAP_LEVEL");
            if(beforeMap == string.Empty)
            {
                beforeMap = "1";
            }

            //현재 맥스 스테이지 키
            string beforeStage = csPlayerSecure.GetInstance().GetString("MAX_STAGE_LEVEL_" + _map.ToString());
            if(beforeStage == string.Empty)
            {
                beforeStage = "1";
            }

            // The map record and this map's stage record are updated independently of each other.
            int beforeMapInt = int.Parse(beforeMap);
            int beforeStageInt = int.Parse(beforeStage);

            if(beforeMapInt <= _map)
            {
                csPlayerSecure.GetInstance().SetString("MAX_MAP_LEVEL", _map.ToString());
            }
            if(beforeStageInt <= _stage)
            {
                csPlayerSecure.GetInstance().SetString("MAX_STAGE_LEVEL_" + _map.ToString(), _stage.ToString());   
            }   
        }
          
    }
}
