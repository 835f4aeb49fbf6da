/*
 * Shows a detail panel for one equipment table entry in the shop: the name coloured by grade,
 * grade text, icon, required level, category symbol and main ability name, with the ability value
 * and every sub-option shown as RANDOM. Sub-option rows are filled by grade, 1 for NORMAL, 2 for
 * RARE, 3 for EPIC and 4 for LEGEND, and the rest show --. It refreshes its own currency texts and
 * sends shortage buttons to a tab of the shop controller in mController.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class csPopupShopEquipInfo : MonoBehaviour
{
    public csPopupShopController mController = null;

    public Text mGoldText = null;
    public Text mGemText = null;
    public Text mHonorText = null;
    public Text mRubyText = null;

    public Text mItemName = null;
    public Text mItemGrade = null;
    public Image mItemImage = null;
    public Text mItemNeedLevel = null;
    public Image mEquipType = null;
    public Text mAbility_Name = null;
    public Text mAbility_Value = null;

    public List<Text> mOption_Name = new List<Text>();
    public List<Text> mOption_Value = new List<Text>();

    public void ShowEquipInfo(string _key)
    {
        gameObject.SetActive(true);

        // _key must exist in the equipment table, because indexing a missing key throws.
        Dictionary<string, string> info = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Equip)[_key];

        mItemName.text = "<color=" + csStringUtill.GradeTextColor(info["grade"]) + ">" + LO.UILabelString(info["name"]) + "</color>";
        mItemGrade.text = csStringUtill.GradeConverterOne(info["grade"]);
        mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite(info["icon"]);
        mItemNeedLevel.text = LO.UILabelString("Text682").Replace("[VALUE]", info["level"]);
        mEquipType.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Symbol_" + info["category"]);

        string _smType = info["main_type"];
        Dictionary<string, List<Dictionary<string, string>>> equipSubDic = csTableManager.GetInstance().GetTableInfo(csTableManager.TABLEKEY_ListType.TableKey_ListType_EquipStateType);
        // The ability name comes from the first row listed under main_type in the equipment
        // state-type table.
        mAbility_Name.text = LO.UILabelString(equipSubDic[_smType][0]["name"]);
        mAbility_Value.text = "RANDOM";
        
        // Stays 1 for any grade not named below.
        int maxCount = 1;
        if (info["grade"] == "NORMAL")
        {
            maxCount = 1;
        }
        else if (info["grade"] == "RARE")
        {
            maxCount = 2;
        }
        else if (info["grade"] == "EPIC")
        {
            maxCount = 3;
        }
        else if (info["grade"] == "LEGEND")
        {
            maxCount = 4;
        }

        // sub_option_lv is a dash-separated list that must hold at least maxCount numbers that
        // parse as int; a LEGEND entry needs four, such as 1-2-3-4.
        string[] subOpt = info["sub_option_lv"].Split('-');

        // Four rows are always written, so mOption_Name and mOption_Value each need at least four
        // entries.
        for (int i = 0; i < 4; i++)
        {
            if (maxCount > i)
            {
                int _valueLevel = int.Parse(subOpt[i]);
                mOption_Name[i].text = "<color=#6A6866FF>RANDOM</color>";
                mOption_Value[i].text = "<color=#FD4A08FF>( " + LO.UILabelString("Text685").Replace("[VALUE]", _valueLevel.ToString() ) + " )</color>";
                mOption_Value[i].text = "<color=#F89C07FF>RANDOM</color>";
            }
            else
            {
                mOption_Name[i].text = "<color=#6A6866FF>--</color>";
                mOption_Value[i].text = "<color=#F89C07FF>--</color>";
            }
        }

        RefreshCash();
    }

    public void ButtonActionClose()
    {
        csBGMManager.PlayEffect("Sound_Button00");
        gameObject.SetActive(false);
    }

    public void RefreshCash()
    {
        mGoldText.text = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD).ToString();

        BigInteger _gmCount = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM);
        BigInteger _rbCount = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEMFREE);
        // Free gems are shown as count/max, the same way the shop controller shows them.
        int _rbMaxCount = int.Parse(csLabManager.GetLabItemValue("lab_item_10"));
        mGemText.text = _gmCount.ToString();
        mRubyText.text = _rbCount.ToString() + "<color=#FFFFFFFF>/" + _rbMaxCount.ToString() + "</color>";

        mHonorText.text = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR).ToString();
    }

    /// <summary>
    /// 재화 부족시 탭으로 유도해주는 버튼
    /// </summary>
    public void ButtonActionShop(string _type)
    {
        // Gold or Gem opens shop tab 2 and Honor or Ruby opens tab 0 through mController, which
        // must be assigned.
        if (_type == "Gold" || _type == "Gem")
        {
            mController.ButtonActionTap(2);
        }
        else if (_type == "Honor" || _type == "Ruby")
        {
            mController.ButtonActionTap(0);
        }
    }
}
