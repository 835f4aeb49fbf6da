/*
 * Builds the set of sprite names by merging the fixed list, the names the csStringUtill converters
 * return for a few grade and currency strings, and cell values read from the XML tables under the
 * resource root. A HashSet collects them, so a name that comes from several sources is kept once.
 * The tables are read again on every call to Names, so the result follows whatever XML files exist
 * at that moment.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using UnityEngine;

/// <summary>
/// The art is not in the repo, so the sprite sheets hold a blank sprite of each name the code asks
/// csSpriteRESManager for: the names it spells out, its converters' icon names, and its tables' icon
/// names, weapon-type symbols and animation frames.
/// </summary>
public static class SpriteSheet
{
    /// <summary>
    /// Names written out directly; they seed the set before any derived names are added.
    /// </summary>
    static readonly string[] Spelled =
    {
        "Icon_Item_Box", "Icon_Item_Dia", "Icon_Item_Dia2", "Icon_Item_Dia3", "Icon_Item_Dia4", "Icon_Item_ExpBook", "Icon_Item_ExpBook1", "Icon_Item_ExpBook2",
        "Icon_Item_ExpBook3", "Icon_Item_ExpUp", "Icon_Item_Gold", "Icon_Item_GoldUp", "Icon_Item_Honor", "Icon_Item_Inapp", "Icon_Item_Key", "Icon_Item_Panalty",
        "Icon_Item_Prisedown", "Icon_Item_PvpPoint", "Icon_Item_Random_Chara", "Icon_Item_Random_Equip", "Icon_Item_Ruby", "Icon_Item_Sheet2", "Icon_Item_SkillBook",
        "Icon_Item_SkillBook1", "Icon_Item_SkillBook2", "Icon_Item_SpeedUp", "Icon_Item_Statbook", "Icon_Item_Statbook2", "Icon_Item_UpgradeStone", "Ui_Bg",
        "Ui_Blur_Map3", "Ui_Blur_Map7", "Ui_Blur_Mine", "Ui_Blur_Town", "Ui_Box_A_1", "Ui_Box_A_2", "Ui_Box_B_1", "Ui_Box_B_2", "Ui_Box_E_1", "Ui_Box_E_2", "Ui_Box_l_1",
        "Ui_Button_09", "Ui_Button_10", "Ui_Button_14", "Ui_Flag1", "Ui_Flag3", "Ui_Icon_Chara", "Ui_Icon_Check", "Ui_Icon_Equip", "Ui_Icon_Equip1",
        "Ui_Icon_Equip3", "Ui_Icon_Equip4", "Ui_Icon_Lock1", "Ui_Icon_Lock2", "Ui_Icon_Lock3", "Ui_Icon_Shop_Diamond_01", "Ui_Icon_Shop_Gold_01",
        "Ui_Icon_UpgradeStone", "Ui_Icon_X", "Ui_Item_Event1", "Ui_Item_Event2", "Ui_Item_Event3", "Ui_Item_Event4", "Ui_Item_Event5", "Ui_Item_Event6", "Ui_Item_Event7",
        "Ui_Item_Event8", "Ui_Item_Event9", "Ui_Item_Event10", "Ui_Mine_wagon_1", "Ui_Mine_wagon_2", "Ui_Mine_wagon_3", "Ui_Shop_Coin1", "Ui_Shop_Dia2", "Ui_Shop_Dia3",
        "Ui_Shop_Dia4", "Ui_Shop_Key", "Ui_Text_Draw", "Ui_Text_Lose", "Ui_Text_Victory", "box_A_1", "box_A_2", "box_B_1", "box_B_2", "box_C_1", "box_C_2", "box_D_1", "box_D_2",
    };

    public static IEnumerable<string> Names()
    {
        HashSet<string> names = new HashSet<string>(Spelled);
        // Each grade adds two names, the plain grade icon and the ribbon icon, as the converters
        // return them.
        foreach (string grade in new[] { "NORMAL", "RARE", "EPIC", "LEGEND", "EX" })
        {
            names.Add(csStringUtill.GradeConverterIcon(grade));
            names.Add(csStringUtill.GradeConverterRibonIcon(grade));
        }
        foreach (string cash in new[] { "Gold", "Honor", "GemRuby", "Gem", "Ruby", "Pvp" })
        {
            names.Add(csStringUtill.CashTypeConverterIcon(cash));
        }
        // Only *.xml files directly in the XML folder are read, not subfolders; GetFiles throws if
        // that folder does not exist.
        foreach (string file in Directory.GetFiles(Path.Combine(Resources.rootPath, "XML"), "*.xml"))
        {
            if (Path.GetFileName(file) == "local_text.xml")
            {
                continue;
            }
            // Each child of the root is taken as a row, and each child of a row as a cell whose
            // element name is its column.
            foreach (XElement row in XDocument.Load(file).Root.Elements())
            {
                foreach (XElement cell in row.Elements())
                {
                    string column = cell.Name.LocalName;
                    if (column == "icon" || column == "icon_sprite" || column == "icon_name")
                    {
                        names.Add(cell.Value);
                    }
                    else if (column == "equip_type")
                    {
                        // For example, an equip_type cell holding "Sword" adds
                        // Ui_Icon_Symbol_Sword.
                        names.Add("Ui_Icon_Symbol_" + cell.Value);
                    }
                    else if (column.EndsWith("_sprite_tag"))
                    {
                        // "Hero_01_walk_[VALUE]" with a count of 4 is Hero_01_walk_01 to Hero_01_walk_04.
                        int count = int.Parse(row.Element(column.Replace("_tag", "_cnt")).Value);
                        // The count comes from the sibling column named with "_tag" replaced by
                        // "_cnt", so walk_sprite_tag pairs with walk_sprite_cnt. A missing sibling
                        // or a non-numeric count throws, and a count of zero or less adds no
                        // frames.
                        for (int i = 1; i <= count; i++)
                        {
                            // "00" pads to two digits, so frame 7 becomes 07, while frame 100
                            // stays 100.
                            names.Add(cell.Value.Replace("[VALUE]", i.ToString("00")));
                        }
                    }
                }
            }
        }
        // The set is returned as it is, so the order of the names is not defined.
        return names;
    }
}
