/*
 * Pops up a skill banner in battle. The static entry point acts only for player characters: it
 * takes a pooled "CharaSkill" object, parents it under the in-game UI at the origin, and then has
 * that object's own component fill in the hero portrait, the skill icon and the localized skill
 * name.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class csBattleSkillInfo : MonoBehaviour
{
	public Image mCharImage;
	public Image mSkillIconImage;
	public Text mSkillNameText;

	public Transform mTargetTransform;

	#region Public Method

	/// <summary>
	/// Only the player's heroes show the skill banner; PVP enemies are ignored.
	/// </summary>
	public static void ShowBattleSkillInfo(string _hero, string _skill, Transform _target, csHPBase.CharacterType _charType)
	{
		if (_charType == csHPBase.CharacterType.CharacterType_Player)
		{
			GameObject _obj = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("CharaSkill", "/pooling");
			_obj.transform.parent = csPlayGameController.GetGameController().mInGameoUiObj.transform;
			_obj.transform.position = Vector3.zero;
			_obj.transform.localScale = Vector2.one;
			_obj.GetComponent<csBattleSkillInfo>().SettingHeroAndSkill(_hero, _skill);
		}
	}

	public void SettingHeroAndSkill(string _hero, string _skill)
	{
		// The skill key must be a row of the skill table. Its "icon" and "name" columns feed the
		// banner, and the portrait sprite is "Ui_Main_" plus the hero key.
		Dictionary<string, string> _data = csTableManager.GetInstance().GetTableDataDic(csTableManager.TABLEKEY.TABLEKEY_Skill)[_skill];
		string _icon = _data[ "icon" ];
		mCharImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Main_" + _hero);
		mSkillIconImage.sprite = csSpriteRESManager.GetInstance().GetSprite(_icon);
		mSkillNameText.text = LO.UILabelString(_data["name"]);
	}

	#endregion
	
}
