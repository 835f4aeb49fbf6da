/*
 * Shows the result of an equipment upgrade attempt: a success or failure flag, the item's name
 * with its +level, its grade and icon, the main stat projected to the current level, and up to
 * four sub-options that unlock at set levels. ShowUpgradePopup reads the static equipment table
 * row for the key and the owned item's info for the pid, and fills the whole popup in one pass.
 * ButtonActionClose hides the popup along with the controller's upgrade effect objects. Index 0 of
 * mItemOpName and mItemValue holds the main stat, and indices 1 to 4 hold the sub-options, which
 * pair with mNewList 0 to 3.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class csPopupItemUpgrade : MonoBehaviour
{
    public csPopupHeroInfoController mController;

    public Image mItemStateFlag;
    public Text mItemStateFlagText;
    public Text mItemGrade;
    public Image mItemImage;
    public Text mItemName;
    public List<Text> mItemOpName = new List<Text>();
    public List<Text> mItemValue = new List<Text>();
    public List<GameObject> mNewList = new List<GameObject>();

    private string mItemKey = string.Empty;
    private string mPid = string.Empty;

    public void ShowUpgradePopup(string _key, string _pid, bool _success)
    {
        // mController is used directly here and in ButtonActionClose, so it has to be assigned
        // before the popup is shown.
        mController.InfoEffState(false);
        gameObject.SetActive(true);

        mItemKey = _key;
        mPid = _pid;

        Dictionary<string, string> itemTableData =
            csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Equip, mItemKey);

        // itemInfo supplies the per-item values (LEV, base stats, sub-option keys and values).
        // itemTableData supplies the per-type growth rates and unlock levels.
        Dictionary<string, string> itemInfo = csEquipItemManager.GetItemInfo(mPid, true);


        if (_success)
        {
            mItemStateFlag.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Flag1");
            mItemStateFlagText.text = LO.UILabelString("Text1000");
        }
        else
        {
            mItemStateFlag.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Flag3");
            mItemStateFlagText.text = LO.UILabelString("Text1001");
        }

        // LEV is the upgrade count. It drives the stat projection, the "(+n)" suffix and which
        // sub-options are unlocked.
        int upgradeCount = int.Parse(itemInfo["LEV"]);


        mItemName.text = LO.UILabelString(itemTableData["name"]) + "<color=#FEAD07FF> (+" + upgradeCount + ")</color>";
        mItemGrade.text = csStringUtill.GradeConverterOne(itemTableData["grade"]);
        mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite(itemTableData["icon"]);

        string mainType = itemTableData["main_type"];
        Dictionary<string, List<Dictionary<string, string>>> tableInfo =
            csTableManager.GetInstance().GetTableInfo(csTableManager.TABLEKEY_ListType.TableKey_ListType_EquipStateType);

        mItemOpName[0].text = LO.UILabelString(tableInfo[mainType][0]["name"]);
        // A stat type of "NULL" is shown as a plain number. Any other type gets a "%" suffix.
        string valueType = tableInfo[mainType][0]["type"];
        if (valueType.Equals("NULL"))
        {
            valueType = string.Empty;
        }
        else
        {
            valueType = "%";
        }

        float min = 0;
        float max = 0;
        List<float> valuesList = new List<float>();

        int highCount = 0;
        // Levels up to 15 grow linearly by main_value_inc. Each level past 15 adds
        // main_high_value_inc multiplied by its position past 15. For LEV 18, highCount is 3 and
        // normalCount is 15, so the stat is base + 15 × inc + (1 + 2 + 3) × highInc.
        if (upgradeCount >= 16)
        {
            highCount = upgradeCount - 15;
        }
        int normalCount = upgradeCount - highCount;


        float inc, inc2;

        // Every type except equip_stat_att_base has a single value. The base attack type keeps a
        // min and max pair, and both of its increment columns are written as "min:max", split on
        // ':'.
        if (mainType != "equip_stat_att_base")
        {
            inc = (float.Parse(itemTableData["main_value_inc"]));
            min = (float.Parse(itemInfo["main_value"]) + (inc * (normalCount)));
            if (highCount > 0)
            {
                for (int n = 1; n <= highCount; n++)
                {
                    min += float.Parse(itemTableData["main_high_value_inc"]) * n;
                }
            }
            valuesList.Add(min);
        }
        else
        {
            inc = float.Parse(itemTableData["main_value_inc"].Split(':')[0]);
            inc2 = float.Parse(itemTableData["main_value_inc"].Split(':')[1]);

            min = (float.Parse(itemInfo["main_min_value"]) + (inc * normalCount));
            max = (float.Parse(itemInfo["main_max_value"]) + (inc2 * normalCount));

            if (highCount > 0)
            {
                float highInc = float.Parse(itemTableData["main_high_value_inc"].Split(':')[0]);
                float highInc2 = float.Parse(itemTableData["main_high_value_inc"].Split(':')[1]);
                for (int n = 1; n <= highCount; n++)
                {
                    min += highInc * n;
                    max += highInc2 * n;
                }
            }

            valuesList.Add(min);
            valuesList.Add(max);
        }
        mItemValue[0].text = string.Empty;


        // Values are formatted with N0, which rounds to whole numbers with group separators. They
        // are joined with " - ", giving "min - max" for the attack type and a single number
        // otherwise.
        for (int i = 0; i < valuesList.Count; i++)
        {
            mItemValue[0].text += valuesList[i].ToString("N0") + valueType;

            if (i + 1 < valuesList.Count)
            {
                mItemValue[0].text = mItemValue[0].text + " - ";
            }
        }

        {
            // sub_option_lv holds one unlock level per slot, separated by '-', for example
            // "3-6-9-12". Every slot that has a key reads its own part, so there must be a part
            // for each such slot.
            string[] subOpLvData = itemTableData["sub_option_lv"].Split('-');
            for (int i = 0; i < 4; i++)
            {
                // The item info names its slots SubOP_Key1 to SubOP_Key4, with matching
                // SubOP_Value entries. A missing or "NULL" key shows dashes instead.
                string subKeyIndex = "SubOP_Key" + (i + 1);

                if (itemInfo.ContainsKey(subKeyIndex))
                {
                    if (itemInfo[subKeyIndex] != "NULL")
                    {
                        string key = itemInfo[subKeyIndex];

                        string valueType2 =
                            csTableManager.GetInstance().GetTableInfo(
                                csTableManager.TABLEKEY_ListType.TableKey_ListType_EquipStateType)[key][0]["type"];
                        if (valueType2.Equals("NULL"))
                        {
                            valueType2 = string.Empty;
                        }
                        else
                        {
                            valueType2 = "%";
                        }

                        int subOpLvIndex = int.Parse(subOpLvData[i]);

                        string color = "<color=#FFFFFFFF>";
                        // A slot not yet unlocked at this level shows its name in another color
                        // and, in place of a value, the Text685 label with the unlock level filled
                        // in.
                        if (subOpLvIndex > upgradeCount)
                        {
                            color = "<color=#6A6866FF>";
                            mItemValue[i + 1].text = "<color=#FD4A08FF>( " +
                                                     LO.UILabelString("Text685").Replace("[VALUE]",
                                                         subOpLvIndex.ToString()) + " )</color>";
                            mNewList[i].SetActive(false);
                        }
                        else
                        {
                            // Only the integer part of the stored value, before the '.', is shown.
                            mItemValue[i + 1].text = "<color=#F89C07FF>" +
                                                     itemInfo["SubOP_Value" + (i + 1)].Split('.')[0] + valueType2 +
                                                     "</color>";

                            // The new marker appears only on a slot unlocked exactly at the
                            // current level, and only after a successful upgrade. For example,
                            // unlock level 6 at LEV 6 after a success shows it, but at LEV 7 it
                            // does not.
                            if (subOpLvIndex == upgradeCount)
                            {
                                if (_success)
                                {
                                    mNewList[i].SetActive(true);
                                }
                                else
                                {
                                    mNewList[i].SetActive(false);
                                }
                            }
                            else
                            {
                                mNewList[i].SetActive(false);
                            }
                        }

                        mItemOpName[i + 1].text = color +
                                                  LO.UILabelString(
                                                      csTableManager.GetInstance().GetTableInfo(
                                                          csTableManager.TABLEKEY_ListType.TableKey_ListType_EquipStateType)
                                                          [key][0]["name"]) + "</color>";
                    }
                    else
                    {
                        mItemOpName[i + 1].text = "<color=#6A6866FF>--</color>";
                        mItemValue[i + 1].text = "<color=#F89C07FF>--</color>";
                        mNewList[i].SetActive(false);
                    }
                }
                else
                {
                    mItemOpName[i + 1].text = "<color=#6A6866FF>--</color>";
                    mItemValue[i + 1].text = "<color=#F89C07FF>--</color>";
                    mNewList[i].SetActive(false);
                }
            }
        }
    }

    public void ButtonActionClose()
    {
        // Besides hiding itself, it turns off the upgrade effect objects on the hero controller
        // and on its inventory info popup.
        csBGMManager.PlayEffect("Sound_Button00");
        mController.mEffTeper.SetActive(false);
        mController.mInventoryInfoPopup.mEffTemper_Red.SetActive(false);
        gameObject.SetActive(false);
    }
}
