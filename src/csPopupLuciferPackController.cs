/*
 * Runs a purchased pack whose six rewards unlock one at a time as the stored "Lucifer_Play_Time"
 * value reaches each threshold in mGetTimeList, with "LuciferPackGetIndex" holding the next
 * unclaimed slot. RefreshList runs on enable and after every claim, and sets each slot to show its
 * reward object (claimed), its button (claimable now) or neither. ButtonActionGetItem accepts only
 * the slot at the stored index. It grants that slot's reward, advances the stored index, redraws
 * and flushes saved data. Nothing is shown until "LuciferPackage_Buy_State" is "Y".
 */
using UnityEngine;
using System.Collections.Generic;

public class csPopupLuciferPackController : csPopupBase
{
    public List<GameObject> mGetRewardObj = null;
    public List<GameObject> mGetButton = null;
    /// <summary>
    /// Index of the next reward to claim, read from "LuciferPackGetIndex"; it reaches
    /// mGetTimeList.Count (6) once every reward is claimed.
    /// </summary>
    private int mGetIndex;

    /// <summary>
    /// Play-time threshold for each reward slot, by index: slot 1 unlocks once the stored play time
    /// is at least 1800.
    /// </summary>
    private List<int> mGetTimeList = new List<int> {300, 1800, 7200, 14400, 28800, 86400};

	public csPopupLuciferPackController()
    {
        mGetRewardObj = new List<GameObject>();
        mGetButton = new List<GameObject>();
    }

    public void ShowLuciferPack(csPopupController _popup)
    {
        SetPopup(_popup);
    }

    void OnEnable()
    {
        RefreshList();
    }

    private void RefreshList()
    {
        string _state = csPlayerSecure.GetInstance().GetString("LuciferPackage_Buy_State");
        
        if(_state == "Y")
        {
            string _getIndex = csPlayerSecure.GetInstance().GetString("LuciferPackGetIndex");
            // No stored index means nothing has been claimed yet, so slot 0 is next.
            if(_getIndex == string.Empty) _getIndex = "0";
            mGetIndex = int.Parse(_getIndex);

            // Below 6 at least one reward is left; otherwise every slot is drawn as claimed.
            if(mGetIndex<mGetTimeList.Count)
            {
                int _playTime = int.Parse(csPlayerSecure.GetInstance().GetString("Lucifer_Play_Time"));
                
                // Only the current slot can get a live button, for example index 2 with play time
                // 7200 or more. The loop below skips i == mGetIndex, so when the threshold isn't
                // met this slot keeps whatever active state it already had.
                if(_playTime>=mGetTimeList[mGetIndex])
                {
                    mGetRewardObj[mGetIndex].SetActive(false);
                    mGetButton[mGetIndex].SetActive(true);
                }

                // Indexes mGetButton with the same i, so both lists must be the same length and in
                // the same slot order.
                for(int i=0; i<mGetRewardObj.Count; i++)
                {
                    // Slots before the index are claimed (reward shown); slots after it are not
                    // reachable yet (both hidden).
                    if(mGetIndex>i)
                    {
                        mGetRewardObj[i].SetActive(true);
                        mGetButton[i].SetActive(false);
                    }
                    else if(mGetIndex<i)
                    {
                        mGetRewardObj[i].SetActive(false);
                        mGetButton[i].SetActive(false);
                    }
                }
            }
            else
            {
                for(int i=0; i<mGetRewardObj.Count; i++)
                {
                    mGetRewardObj[i].SetActive(true);
                    mGetButton[i].SetActive(false);
                }
            }
        }
        else
        {
            // Pack not bought: every slot is hidden.
            for(int i=0; i<mGetRewardObj.Count; i++)
            {
                mGetRewardObj[i].SetActive(false);
                mGetButton[i].SetActive(false);
            }
        }
    }

    public void ButtonActionGetItem(int _index)
    {
        // Presses on any other slot are ignored, which forces rewards to be claimed in order.
        if(_index == mGetIndex)
        {
            csBGMManager.PlayEffect("Sound_Button00");
            
            List<string> _ketList = new List<string>();
            List<string> _valueList = new List<string>();
            // When this stays false the index is not advanced, so the same slot can be claimed
            // again later.
            bool _receiveState = true;

            if(mGetIndex == 0)
            {
                csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, (BigInteger)60);
                _ketList.Add("Gem");
                _valueList.Add("60");
            }
            else if(mGetIndex == 1)
            {
                // If IsEnableCashReceiverItem reports true for STAT, nothing is granted and the
                // system popup "Text1023" is shown instead of the receive list.
                if(csEquipItemManager.IsEnableCashReceiverItem(csCashItemInfoManager.CashStateType.CashStateType_STAT) == false)
                {
                    csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_STAT, (BigInteger)1);
                    _ketList.Add("Stat");
                    _valueList.Add("1");
                }
                else
                {
                    _receiveState = false;
                }
            }
            else if(mGetIndex == 2)
            {
                csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, (BigInteger)120);
                _ketList.Add("Gem");
                _valueList.Add("120");
            }
            else if(mGetIndex == 3)
            {
                // Rolls two EPIC "Accesary" items. A key containing "Item_Type_" is listed as is;
                // any other key is resolved to the "KEY" entry of its item info.
                for(int i=0; i<2; i++)
                {
                    string[] _temp = {"0", "0", "100", "0"};
                    string _key = csEquipItemManager.GetRandomEquipItem(string.Empty, "EPIC", "EPIC", _temp, csEquipItemManager.IsEnableReceiveItem(1), "Accesary");

                    string _getKey = string.Empty;

                    if(_key.Contains("Item_Type_") == true)
                    {
                        _getKey = _key;
                    }
                    else
                    {
                        Dictionary<string, string> _temp_2 = csEquipItemManager.GetItemInfo(_key, true);
                        _getKey = _temp_2["KEY"];
                    }

                    _ketList.Add(_getKey);
                    _valueList.Add("1");
                }
            }
            else if(mGetIndex == 4)
            {
                csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, (BigInteger)300);
                _ketList.Add("Gem");
                _valueList.Add("300");
            }
            else if(mGetIndex == 5)
            {
                string[] _temp = {"0", "0", "100", "0", "0"};
                // Rolls one EPIC hero; a key containing "NULL" leads to the box-key fallback
                // below.
                string _key = csHeroInfoManager.RandomHeroAdd("All", "EPIC", "EPIC", _temp);

                // A key containing "NULL" means no hero was granted, and three keys are given and
                // listed in the popup instead.
                if(_key.Contains("NULL") == true)
                {
                    _ketList.Add("Key");
                    _valueList.Add("3");
                    csCashItemInfoManager.GetInstance().AddItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_BOXKEY, (BigInteger)3);
                }
                else
                {
                    // In the hero case _ketList stays empty, so the receive popup at the end is
                    // skipped and only the hero popup shows, while the index still advances.
                    if(mPopupController == null) mPopupController = csPopupController.GetPopupController();
                    mPopupController.ShowHeroGetPopup(_key, 1);
                }
            }

            if(_receiveState == true)
            {
                if(_ketList.Count>0) csPopupController.GetPopupController().ShowItemReceviePopup(_ketList, _valueList, "Text1299", "Text1300");
                // Stores index + 1. After slot 5 is claimed it becomes 6, and RefreshList then
                // takes the all-claimed branch.
                csPlayerSecure.GetInstance().SetString("LuciferPackGetIndex", (mGetIndex+1).ToString());
            }
            else
            {
                csPopupController.GetPopupController().ShowSystemPopup("Text1023");
            }

            // Redraws from the newly stored index before the data is flushed.
            RefreshList();
            csDataReadWriteManager.GetInstance().FlushData();
        }
    }

    public override void ButtonActionClose(bool _popup = false)
    {
        // Refreshes the village's left pack icons, but only when a village controller exists.
        if(csVillageGameController.GetVillageContrller()) csVillageGameController.GetVillageContrller().LeftIconPackSetting();
        base.ButtonActionClose(_popup);
    }
}
