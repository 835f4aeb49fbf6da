/*
 * Drives the daily-quest popup, where each row of the quest table gets a progress label, a gauge
 * and a claim button styled by the quest's state from csQuestManager. RefreshList rebuilds two
 * private lists, mGetState and mXmlKey, indexed by row position, and ButtonActionGet reads them by
 * the index its button passes. RefreshList must therefore run, through ShowPopup, before any
 * claim. A claim grants the fixed reward for that row index, saves the quest as "End" through
 * csPlayerSecure and redraws. The currency header and shop buttons use the same cash manager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class csPopupDayQuestController : csPopupBase
{
    public Text mGoldText;

    public Text mGemText;

    public Text mHonorText;

    public Text mRubyText;

    /// <summary>
    /// Entries in mCountTextList, mGaugeList, mButtonImage and mButtonText are used by row
    /// position, so each list needs at least as many entries as the quest table has rows.
    /// </summary>
    public List<Text> mCountTextList = new List<Text>();

    public List<Image> mGaugeList = new List<Image>();

    public List<Image> mButtonImage = new List<Image>();

    public List<Text> mButtonText = new List<Text>();

    /// <summary>
    /// Only a "Y" row is stored as true, so this list marks exactly the rows that can be claimed
    /// now.
    /// </summary>
    private List<bool> mGetState = new List<bool>();

    /// <summary>
    /// Holds the table key of each row, so a row index can be turned back into the
    /// "&lt;key&gt;_State" entry written on claim.
    /// </summary>
    private List<string> mXmlKey = new List<string>();

    public void ShowPopup(csPopupController _popup)
    {
        SetPopup(_popup);
        RefreshList();
    }

    public void RefreshList()
    {
        csQuestManager.CheckQuestClearCount();
        // Row index that the quest keys are laid out by, in the order the table's Keys enumerate;
        // GetItem's reward switch uses the same index.
        int num = 0;
        // Both lists are cleared so that a refresh after a claim rebuilds them rather than
        // appending to the old rows.
        mGetState.Clear();
        mXmlKey.Clear();
        Dictionary<string, Dictionary<string, string>> tableDataDic = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Quest);
        foreach (string key in tableDataDic.Keys)
        {
            int questCount = csQuestManager.GetQuestCount(key);
            int gaugeCount = csQuestManager.GetGaugeCount(key);
            mCountTextList[num].text = questCount + " / " + gaugeCount;
            // Float division gives the gauge ratio, for example 3 of 5 gives 0.6. Image.fillAmount
            // clamps to 0–1, so 7 of 5 shows a full bar.
            float fillAmount = (float)questCount / (float)gaugeCount;
            mGaugeList[num].fillAmount = fillAmount;
            mXmlKey.Add(key);
            string text = csQuestManager.CheckQuestState(key);
            // "Y" is the only state that is claimable, and it gets the highlighted sprite.
            if (text == "Y")
            {
                mGetState.Add(true);
                mButtonImage[num].sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Button_10");
                mButtonText[num].text = LO.UILabelString("Text1003");
            }
            else if (text == "End")
            {
                mGetState.Add(false);
                mButtonImage[num].sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Button_14");
                mButtonText[num].text = LO.UILabelString("Text1799");
            }
            else if (text == "N")
            {
                mGetState.Add(false);
                mButtonImage[num].sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Button_14");
                mButtonText[num].text = LO.UILabelString("Text1003");
            }
            num++;
        }
        // The currency header is redrawn as well, so rewards granted just before show up at once.
        RefreshCash();
    }

    public void ButtonActionGet(int _index)
    {
        // Returns when RefreshList has not filled the state list yet. _index itself is not
        // range-checked.
        if (mGetState.Count <= 0)
        {
            return;
        }
        if (mGetState[_index])
        {
            // The reward is granted before the state is saved as "End". The RefreshList that
            // follows then reads the new state and greys out the button.
            GetItem(_index);
            csPlayerSecure.GetInstance().SetString(mXmlKey[_index] + "_State", "End");
            RefreshList();
            csQuestManager.CheckQuestClearCount();
        }
        else
        {
            // Unclaimable rows ("N" or "End") only get a system message, and nothing is granted.
            mPopupController.ShowSystemPopup("Text995");
        }
    }

    /// <summary>
    /// Maps a row index (0–7) to a fixed reward. list holds the item keys and list2 the matching
    /// counts as strings, as parallel lists for the receive popup. An index outside 0–7 grants
    /// nothing and shows nothing.
    /// </summary>
    private void GetItem(int _index)
    {
        List<string> list = new List<string>();
        List<string> list2 = new List<string>();
        switch (_index)
        {
            case 0:
                csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_SUPERSTONE, new BigInteger(10));
                list.Add("SuperStone");
                list2.Add("10");
                list.Add("SuperStone");
                list2.Add("10");
                break;
            case 1:
                // When IsEnableCashReceiverItem returns true, the same reward is sent as a local
                // mail with Key, Type and Count entries instead of being added directly. The
                // receive popup lists the item either way. Cases 2, 4 and 5 follow this same
                // pattern.
                if (!csEquipItemManager.IsEnableCashReceiverItem(csCashItemInfoManager.CashStateType.CashStateType_EXP_L))
                {
                    csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_EXP_L, new BigInteger(5));
                }
                else
                {
                    Dictionary<string, string> dictionary = new Dictionary<string, string>();
                    dictionary.Add("Key", "Exp_L");
                    dictionary.Add("Type", "Exp");
                    dictionary.Add("Count", "5");
                    csMailController.GetMailController().SendLocalMail(null, dictionary, "Text1134", "Text1098", "DayQuest_1");
                }
                list.Add("Exp_L");
                list2.Add("5");
                break;
            case 2:
                if (!csEquipItemManager.IsEnableCashReceiverItem(csCashItemInfoManager.CashStateType.CashStateType_GEM_S))
                {
                    csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM_S, new BigInteger(3));
                }
                else
                {
                    Dictionary<string, string> dictionary2 = new Dictionary<string, string>();
                    dictionary2.Add("Key", "Gem_S");
                    dictionary2.Add("Type", "Gem");
                    dictionary2.Add("Count", "3");
                    csMailController.GetMailController().SendLocalMail(null, dictionary2, "Text1134", "Text1098", "DayQuest_2");
                }
                list.Add("Gem_S");
                list2.Add("3");
                break;
            case 3:
                csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY, new BigInteger(15));
                list.Add("Key");
                list2.Add("15");
                list.Add("Key");
                list2.Add("15");
                break;
            case 4:
                if (!csEquipItemManager.IsEnableCashReceiverItem(csCashItemInfoManager.CashStateType.CashStateType_STAT_S))
                {
                    csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_STAT_S, new BigInteger(2));
                }
                else
                {
                    Dictionary<string, string> dictionary3 = new Dictionary<string, string>();
                    dictionary3.Add("Key", "Stat_S");
                    dictionary3.Add("Type", "Stat");
                    dictionary3.Add("Count", "2");
                    csMailController.GetMailController().SendLocalMail(null, dictionary3, "Text1134", "Text1098", "DayQuest_4");
                }
                list.Add("Stat_S");
                list2.Add("2");
                break;
            case 5:
                if (!csEquipItemManager.IsEnableCashReceiverItem(csCashItemInfoManager.CashStateType.CashStateType_SPELL_20))
                {
                    csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_SPELL_20, new BigInteger(3));
                }
                else
                {
                    Dictionary<string, string> dictionary4 = new Dictionary<string, string>();
                    dictionary4.Add("Key", "Spell_20");
                    dictionary4.Add("Type", "Spell");
                    dictionary4.Add("Count", "3");
                    csMailController.GetMailController().SendLocalMail(null, dictionary4, "Text1134", "Text1098", "DayQuest_5");
                }
                list.Add("Spell_20");
                list2.Add("3");
                break;
            case 6:
            {
                string[] _value2 = new string[4] { "0", "0", "90", "100" };
                // Draws a random equipment item from the EPIC and LEGEND grades with the
                // four-value array. It also passes IsEnableReceiveItem(1) and the "Accesary" type.
                string text = csEquipItemManager.GetRandomEquipItem(string.Empty, "EPIC", "LEGEND", _value2, csEquipItemManager.IsEnableReceiveItem(1), "Accesary");
                string item = string.Empty;
                // A result containing "Item_Type_" is shown as it is. Any other result is treated
                // as an item id, and its "KEY" field is looked up for display.
                if (text.Contains("Item_Type_"))
                {
                    item = text;
                }
                else
                {
                    Dictionary<string, string> itemInfo = csEquipItemManager.GetItemInfo(text, true);
                    item = itemInfo["KEY"];
                }
                list.Add(item);
                list2.Add("1");
                break;
            }
            case 7:
            {
                string[] _value = new string[5] { "0", "0", "90", "100", "0" };
                // Adds a random hero. Any result other than the string "NULL" is the hero shown in
                // the popup.
                string text2 = csHeroInfoManager.RandomHeroAdd("All", "EPIC", "LEGEND", _value);
                if (text2 != "NULL")
                {
                    list.Add(text2);
                    list2.Add("2");
                }
                else
                {
                    // When no hero is returned, box keys are granted instead, and that count is
                    // what the popup shows.
                    int num = 3;
                    if (text2.Contains("LEGEND"))
                    {
                        num = 5;
                    }
                    csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY, new BigInteger(num));
                    list.Add("Key");
                    list2.Add(num.ToString());
                }
                break;
            }
        }
        // The receive popup opens only when a case added something to show.
        if (list.Count > 0)
        {
            mPopupController.ShowItemReceviePopup(list, list2, "Text1299", "Text1300");
        }
    }

    public void RefreshCash()
    {
        mGoldText.text = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD).ToString();
        BigInteger BigIntValue = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM);
        BigInteger BigIntValue2 = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEMFREE);
        // int.Parse throws when the lab value is not an integer. The value is shown after a slash
        // beside the free-gem count.
        int num = int.Parse(csLabManager.GetLabItemValue("lab_item_10"));
        mGemText.text = BigIntValue.ToString();
        mRubyText.text = BigIntValue2.ToString() + "<color=#FFFFFFFF>/" + num + "</color>";
        mHonorText.text = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR).ToString();
    }

    public void ButtonActionShop(string _type)
    {
        // "Gold" and "Gem" open shop tab 2, and "Honor" and "Ruby" open tab 0. Any other string
        // does nothing.
        if (_type == "Gold" || _type == "Gem")
        {
            mPopupController.ShowShopPopup(2);
        }
        else if (_type == "Honor" || _type == "Ruby")
        {
            mPopupController.ShowShopPopup(0);
        }
    }
}
