/*
 * Shows a popup listing the equipment pids that qualify for one collection entry, shows the chosen
 * item's stats, and hands that item to csCollectionManager.SetCollectionLev. ShowPopup filters the
 * given pids by the level the collection table requires. RefreshList then builds a pooled scroll
 * list whose rows (csPopupItemCollectionSetList) read mItemPid, mPlay and mSelectIndex from this
 * object. Tapping a row calls ShowItemInfo, which works out the main stat from table increments
 * and fills the sub-option labels. Registering goes through a confirmation popup that answers in
 * Listener with the tag "SetItem"; on success the item is removed, the parent controller refreshes
 * and the popup closes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class csPopupItemCollectionSet : csEventListener {

    public csPopupItemCollection mController;

    public OneP.InfinityScrollView.InfinityScrollView mScrollView;

    /// <summary>
    /// Set to true by RefreshList before rows are set up; rows fill their labels in Reload only
    /// while it is true.
    /// </summary>
    public bool mPlay;

    /// <summary>
    /// Index into mItemPid of the item shown in the detail panel; rows compare their own index to
    /// it to choose the highlighted or the faded look.
    /// </summary>
    public int mSelectIndex;

    /// <summary>
    /// Pids of the candidate items. CheckItemLev replaces it with the level-filtered list, and both
    /// this popup and its rows index into it.
    /// </summary>
    public List<string> mItemPid = new List<string>();

    public Text mAbility_Name;

    public Text mAbility_Value;

    public List<Text> mOption_Name = new List<Text>();

    public List<Text> mOption_Value = new List<Text>();

    /// <summary>
    /// Number of filtered pids, used as the scroll view's total item count.
    /// </summary>
    int mItemCount;

    /// <summary>
    /// Row currently highlighted, kept so the next selection can remove its highlight.
    /// </summary>
    GameObject mSelectObj;

    /// <summary>
    /// Collection table key; it is joined with the item key to build the name of the persisted
    /// "_SetState" flag.
    /// </summary>
    string mCollectionKey = string.Empty;

    /// <summary>
    /// Filtering runs before the popup is shown. If no pid passes, the popup stays hidden and a
    /// system message appears instead. _pid must hold at least one entry, because CheckItemLev
    /// reads its first element.
    /// </summary>
    public void ShowPopup(List<string> _pid, string _collectionKey)
    {
        mItemPid = _pid;

        if (CheckItemLev(_collectionKey))
        {
            gameObject.SetActive(true);
            
            mItemCount = mItemPid.Count;
            
            mCollectionKey = _collectionKey;

            mSelectIndex = 0;

            RefreshList();
        }
        else
        {
            //等級が不足しています
            mController.mPopupController.ShowSystemPopup("Text1543");
        }


    }

    /// <summary>
    /// Finds the required level for the item kind of the first pid, keeps only the pids at or above
    /// it, and returns whether any remain. The row's "temp_lv" holds dash-separated levels matched
    /// by position to "item_key1".."item_key4": with "10-12-14-15" and the item matching item_key3,
    /// the required level is 14. If no slot matches, the required level stays 0 and every pid that
    /// has item info passes.
    /// </summary>
    bool CheckItemLev(string _key)
    {
        Dictionary<string, string> tempDic = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Collection, _key);

        string tempItemKey = csEquipItemManager.GetItemInfo(mItemPid[0], true)["KEY"];

        string[] tempArr = tempDic["temp_lv"].Split('-');

        int tempLevIndex = 0;
        int tempLev = 0;

        for (int i = 1; i <= 4; i++)
        {
            string tempKey = tempDic["item_key" + i.ToString()];

            if (tempKey == tempItemKey)
            {
                tempLev = int.Parse(tempArr[i - 1]);

                tempLevIndex = i;

                break;
            }
        }

        List<string> tempList = new List<string>();

        // Pids whose item info is null are dropped.
        for (int i = 0; i < mItemPid.Count; i++)
        {
            Dictionary<string, string> tempEquipInfo = csEquipItemManager.GetItemInfo(mItemPid[i], true);

            if (tempEquipInfo != null)
            {
                int tempItemLev = int.Parse(tempEquipInfo["LEV"]);

                if (tempItemLev >= tempLev)
                {
                    tempList.Add(mItemPid[i]);
                }
            }
        }

        mItemPid = new List<string>(tempList);

        if (mItemPid.Count > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    void RefreshList()
    {
        mScrollView.ResetList();

        mScrollView.totalNumberItem = mItemCount;

        mPlay = true;

        // At most 8 row objects are built, and the infinity scroll view reuses them for the
        // remaining entries: 5 items build 5 rows, 20 items build 8.
        if (mItemCount < 8)
        {
            mScrollView.Setup(mItemCount);
        }
        else
        {
            mScrollView.Setup(8);
        }

        // The first pooled row is highlighted on open, which matches mSelectIndex being reset to 0
        // in ShowPopup.
        ShowItemInfo(mSelectIndex, mScrollView.PumbaGetItemList()[0]);
    }

    /// <summary>
    /// Moves the highlight from the previous row to _select, then fills the ability and option
    /// labels for mItemPid[_index] from the item's saved values and the equip table.
    /// </summary>
    public void ShowItemInfo(int _index, GameObject _select)
    {
        //이전 선택한 카드 장비창 취소
        if (mSelectObj != null)
        {
            mSelectObj.GetComponent<csPopupItemCollectionSetList>().UnSelectItem();
        }

        mSelectObj = _select;

        mSelectObj.GetComponent<csPopupItemCollectionSetList>().SelectItem();

        //새로 누른 카드정보
        mSelectIndex = _index;

        string tempPid = mItemPid[mSelectIndex];

        Dictionary<string, string> equipInfo = csEquipItemManager.GetItemInfo(tempPid, true);

        if(equipInfo != null)
        {
            string itemKey = equipInfo["KEY"];

            int itemLev = int.Parse(equipInfo["LEV"]);

            Dictionary<string, string> equipData = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Equip, itemKey);

            string tempMainName = equipData["main_type"];

            Dictionary<string, List<Dictionary<string, string>>> stateBaseInfo2 = (Dictionary<string, List<Dictionary<string, string>>>)csTableManager.GetInstance().GetTableInfo(csTableManager.TABLEKEY_ListType.TableKey_ListType_EquipStateType);

            mAbility_Name.text = LO.UILabelString(stateBaseInfo2[tempMainName][0]["name"]);

            // A stat type of "NULL" shows the number alone; any other type adds "%".
            string typeStr = stateBaseInfo2[tempMainName][0]["type"];

            if (typeStr.Equals("NULL"))
            {
                typeStr = string.Empty;
            }
            else
            {
                typeStr = "%";
            }

            float addValue = 0;
            float addMaxValue = 0;

            List<float> tempList = new List<float>();

            // Levels above 15 are handled apart. Each level up to 15 adds main_value_inc, and each
            // level past 15 adds main_high_value_inc times its rank. For level 18, tempAddLev is 3
            // and tempBaseLev is 15, so the value is main_value + 15 × inc + (1+2+3) × high_inc.
            int tempAddLev = 0;

            if(itemLev >= 16)
            {
                tempAddLev = (itemLev - 15);
            }

            int tempBaseLev = itemLev - tempAddLev;

            if (tempMainName != "equip_stat_att_base")
            {
                addValue = float.Parse(equipData["main_value_inc"]);
               
                float tempMainValue = float.Parse(equipInfo["main_value"]) + (addValue * tempBaseLev);

                if(tempAddLev > 0)
                {
                    for (int i = 1; i <= tempAddLev; i++)
                    {
                        tempMainValue += float.Parse(equipData["main_high_value_inc"]) * i;
                    }
                }

                tempList.Add(tempMainValue);
            }
            else
            {
                // For "equip_stat_att_base" the stat is a min-max range. Both increment fields
                // hold "min:max" pairs split on ':', and min and max grow separately under the
                // same level rules.
                addValue = float.Parse(equipData["main_value_inc"].Split(':')[0]);

                addMaxValue = float.Parse(equipData["main_value_inc"].Split(':')[1]);

                float tempMinValue = float.Parse(equipInfo["main_min_value"]) + (addValue * tempBaseLev);
                float tempMaxValue = float.Parse(equipInfo["main_max_value"]) + (addMaxValue * tempBaseLev);

                if (tempAddLev > 0)
                {
                    float tempAddMinValue = float.Parse(equipData["main_high_value_inc"].Split(':')[0]);
                    float tempAddMaxValue = float.Parse(equipData["main_high_value_inc"].Split(':')[1]);

                    for (int i = 1; i <= tempAddLev; i++)
                    {
                        tempMinValue += tempAddMinValue * i;
                        tempMaxValue += tempAddMaxValue * i;
                    }
                }

                tempList.Add(tempMinValue);
                tempList.Add(tempMaxValue);
            }


            //기본 능력치는 고정 값 계산으로 계산하도록 처리
            if (tempList.Count == 0 && tempMainName != "equip_stat_att_base")
            {
                addValue = float.Parse(equipData["main_value_inc"]);

                //강화레벨 적용
                tempList.Add((float.Parse(equipInfo["main_value"]) + (addValue * itemLev)));
            }
            else if (tempList.Count == 0)
            {
                addValue = float.Parse(equipData["main_value_inc"].Split(':')[0]);

                addMaxValue = float.Parse(equipData["main_value_inc"].Split(':')[1]);

                //최소
                tempList.Add((float.Parse(equipInfo["main_min_value"]) + (addValue * itemLev)));

                //최대
                tempList.Add((float.Parse(equipInfo["main_max_value"]) + (addMaxValue * itemLev)));
            }


            mAbility_Value.text = string.Empty;

            // Values are rounded to whole numbers with "N0", and a range prints as "min - max".
            for (int i = 0; i < tempList.Count; i++)
            {
                mAbility_Value.text += tempList[i].ToString("N0") + typeStr;

                if (i + 1 < tempList.Count)
                {
                    mAbility_Value.text += " - ";
                }
            }
            
            // "sub_option_lv" gives the dash-separated unlock level for each of the four
            // sub-option slots, read by slot position.
            string[] tempSubLevArr = equipData["sub_option_lv"].Split('-');

            for (int i = 0; i < 4; i++)
            {
                string tempKey = "SubOP_Key" + (i + 1).ToString();

                // A slot that is absent or holds "NULL" shows dashes for both its name and its
                // value.
                if (equipInfo.ContainsKey(tempKey))
                {
                    if (equipInfo[tempKey] != "NULL")
                    {
                        string key = equipInfo[tempKey];
                        string tempStrValue = stateBaseInfo2[key][0]["type"];

                        if (tempStrValue.Equals("NULL"))
                        {
                            tempStrValue = string.Empty;
                        }
                        else
                        {
                            tempStrValue = "%";
                        }

                        int subLevel = int.Parse(tempSubLevArr[i]);

                        string tempColor = "<color=#FFFFFFFF>";

                        // When a slot's unlock level is above the item level, its name is greyed
                        // and its value shows Text685 with [VALUE] replaced by that level.
                        if (subLevel > itemLev)
                        {
                            tempColor = "<color=#6A6866FF>";
                            mOption_Value[i].text = "<color=#FD4A08FF>( " + LO.UILabelString("Text685").Replace("[VALUE]", subLevel.ToString()) + " )</color>";
                        }
                        else
                        {
                            // Only the part of the stored value before the first '.' is shown,
                            // which drops any fraction.
                            mOption_Value[i].text = "<color=#F89C07FF>" + equipInfo["SubOP_Value" + (i + 1).ToString()].Split('.')[0] + tempStrValue + "</color>";
                           
                        }

                        mOption_Name[i].text = tempColor + LO.UILabelString(stateBaseInfo2[key][0]["name"]) + "</color>";
                    }
                    else
                    {
                        mOption_Name[i].text = "<color=#6A6866FF>--</color>";
                        mOption_Value[i].text = "<color=#F89C07FF>--</color>";
                    }
                }
                else
                {
                    mOption_Name[i].text = "<color=#6A6866FF>--</color>";
                    mOption_Value[i].text = "<color=#F89C07FF>--</color>";
                }
            }
        }
    }




    /// <summary>
    /// Opens a confirmation popup with this object and the tag "SetItem", which Listener handles.
    /// </summary>
    public void ButtonActionSetItem()
    {
        mController.mPopupController.ShowNoticePopup("Text1526","Text1527",this,"SetItem",string.Empty,false);
    }


    /// <summary>
    /// Registers the selected item only when its persisted flag is not yet "Y" and SetCollectionLev
    /// returns true; in any other case nothing changes.
    /// </summary>
    public override void Listener(string _tag, Dictionary<string, string> _info = null)
    {
        if (_tag == "SetItem")
        {
            string tempPid = mItemPid[mSelectIndex];

            string tempKey = csEquipItemManager.GetItemInfo(tempPid, true)["KEY"];

            string state = csPlayerSecure.GetInstance().GetString(mCollectionKey + "_" + tempKey + "_SetState");

            if (state != "Y")
            {
                bool tempBool = csCollectionManager.SetCollectionLev(mCollectionKey, tempKey);

                // The flag is written before the item is removed, so a second confirmation for the
                // same collection and item key is skipped. After that the parent rebuilds its pid
                // list and refreshes before this popup closes.
                if (tempBool)
                {
                    //수집처리 성공시
                    csPlayerSecure.GetInstance().SetString(mCollectionKey + "_" + tempKey + "_SetState", "Y");

                    //아이템 제거
                    csEquipItemManager.RemoveItem(tempPid);

                    mController.ItemPidListSetting();

                    mController.RefreshList(true);

                    ButtonActionClose();
                }
            }
        }
    }




    //창 닫기
    public void ButtonActionClose()
    {
        gameObject.SetActive(false);
    }
}
