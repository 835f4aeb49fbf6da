/*
 * Spawns skill, buff and projectile visual effects by prefab name and places them in the scene.
 * Every method fetches an object through csGameObjectManager and then picks one of three parents:
 * the play field (the effect stays where it appeared), the target or owner (the effect follows
 * it), or the csFieldBUFF_DEBUFF instance. Projectile methods leave the object inactive and pass
 * it to the throw script on the prefab, which receives the owner's current position and the
 * caller's data. The other methods move the effect onto a position and return it so callers can
 * keep or remove it.
 */
using System.Collections.Generic;
using UnityEngine;

public class csSkillEffectManager
{
    /// <summary>
    /// Fires a projectile from the owner's current position; _targetTag and _isTuto are accepted
    /// but not read here, so the target filtering comes from the throw script and the data in
    /// _info.
    /// </summary>
    public static void ShotTheThown(GameObject _ownerObject, string _fileName, csThrowBase.Direction _direction, Dictionary<string, string> _info, string _targetTag = "Monster", bool _isTuto = false)
	{
		// "/fx/skill" is the folder passed by every effect here except the level-up effect, so a
		// new skill prefab must be reachable under that name.
		GameObject throwObject = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString(_fileName, "/fx/skill");
		// The object is deactivated before parenting and setup, and nothing in this method turns
		// it back on, so it only shows if InitAndShot or later code activates it.
		throwObject.SetActive(false);
		// Parenting to the field makes the projectile move in field space, independent of the
		// owner that launched it.
		throwObject.transform.parent = csPlayGameController.GetGameController().mGameFieldObject.transform;

		csThrowBase throwScript = throwObject.GetComponent<csThrowBase>();
		// The prefab must carry a csThrowBase (or subclass) component; without one GetComponent
		// returns null and this call throws.
		throwScript.InitAndShot(_ownerObject, _ownerObject.transform.position, 0.4f, _direction, _info);
	}

	/// <summary>
	/// Same inactive-then-initialise order as the projectile path, but the prefab needs a
	/// csAttackEffectBase, and the listener passed here is handed to it for its callbacks.
	/// </summary>
	public static void ShotTheEffectDefault(GameObject _targetObect, string _fileName, csAttackEffectBase.Direction _direction, csAttackEffectBase.Listener _listener)
	{
		GameObject attackObject = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString(_fileName, "/fx/skill");
		attackObject.SetActive(false);
		attackObject.transform.parent = csPlayGameController.GetGameController().mGameFieldObject.transform;

		csAttackEffectBase effectScript = attackObject.GetComponent<csAttackEffectBase>();
		effectScript.InitData(_targetObect, _direction, _listener);
    }

	/// <summary>
	/// Hit spark at the target's position, parented to the field so it stays put if the target
	/// moves or is destroyed.
	/// </summary>
	public static GameObject ShowSkill_01_04(GameObject _targetObject)
	{
		GameObject s01Object = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("Skill_SlashHit", "/fx/skill");
		// The parent is set first because assigning a parent keeps the world position; the
		// following line then sets the final position.
		s01Object.transform.parent = csPlayGameController.GetGameController().mGameFieldObject.transform;
		s01Object.transform.position = _targetObject.transform.position;
		return s01Object;
	}

	/// <summary>
	/// Same field-parented placement as the hit spark, with the first slash prefab.
	/// </summary>
	public static GameObject ShowSkill_01(GameObject _targetObject)
	{
		GameObject s01Object = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("Skill_Slash_01", "/fx/skill");
		s01Object.transform.parent = csPlayGameController.GetGameController().mGameFieldObject.transform;
		s01Object.transform.position = _targetObject.transform.position;
		return s01Object;
	}

	/// <summary>
	/// Same placement with the second slash prefab.
	/// </summary>
	public static GameObject ShowSkill_04(GameObject _targetObject)
	{
		GameObject s01Object = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("Skill_Slash_02", "/fx/skill");
		s01Object.transform.parent = csPlayGameController.GetGameController().mGameFieldObject.transform;
		s01Object.transform.position = _targetObject.transform.position;
		return s01Object;
	}

	/// <summary>
	/// Shield is parented to the target, so it moves with the target and is destroyed along with
	/// it.
	/// </summary>
	public static GameObject ShowSkill_02(GameObject _targetObject)
	{
		GameObject s01Object = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("Skill_Shield01", "/fx/skill");
		s01Object.transform.parent = _targetObject.transform;
		s01Object.transform.position = _targetObject.transform.position;
		return s01Object;
	}

	/// <summary>
	/// Projectile variant that needs a csSkill_Throw_02_Custom component instead of csThrowBase and
	/// forwards speed and scale; by default speed is 8 and scale 1.4. Unlike ShotTheThown it
	/// returns the projectile.
	/// </summary>
	public static GameObject ShowSkill_03(GameObject _ownerObject, string _fileName, csThrowBase.Direction _direction, Dictionary<string, string> _info, string _targetTag = "Monster", float _defaultSpd = 8f, float _scale = 1.4f)
	{
		GameObject throwObject = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString(_fileName, "/fx/skill");
		throwObject.SetActive(false);
		throwObject.transform.parent = csPlayGameController.GetGameController().mGameFieldObject.transform;

		csSkill_Throw_02_Custom throwScript = throwObject.GetComponent<csSkill_Throw_02_Custom>();
		throwScript.InitAndShotCustom(_ownerObject, _ownerObject.transform.position, 0.4f, _direction, _info, _defaultSpd, _scale);

        return throwObject;
	}

	/// <summary>
	/// Plays a charge effect on the owner and one explosion at each listed monster's current
	/// position; with an empty list only the charge effect appears, and nothing is returned.
	/// </summary>
	public static void ShowSkill_05(GameObject _ownerObject, List<GameObject> _monsterList)
	{
		GameObject fireChargeObject = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("Skill_Charm", "/fx/skill");
		fireChargeObject.transform.parent = _ownerObject.transform;
		fireChargeObject.transform.position = _ownerObject.transform.position;

		for (int i = 0; i < _monsterList.Count; i++)
		{
			GameObject target = _monsterList[i];

			// A separate explosion object is fetched per monster, so three monsters give three
			// explosions plus the one charge effect.
			GameObject fireObject = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("Skill_Fireboom", "/fx/skill");
			// Explosions go under the field, not the monster, so they stay where the monster was
			// when the skill fired.
			fireObject.transform.parent = csPlayGameController.GetGameController().mGameFieldObject.transform;
			fireObject.transform.position = target.transform.position;	
		}
	}

	/// <summary>
	/// Spawns a charge and a buff effect on the owner but returns only the buff, so a caller
	/// holding the return value cannot reach the charge object through it.
	/// </summary>
	public static GameObject ShowSkill_06(GameObject _ownerObject)
	{
		GameObject chargeObject = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("Skill_Charm", "/fx/skill");
		chargeObject.transform.parent = _ownerObject.transform;
		chargeObject.transform.position = _ownerObject.transform.position;

		GameObject skillObject = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("Skill_Buff01", "/fx/skill");
		skillObject.transform.parent = _ownerObject.transform;
		skillObject.transform.position = _ownerObject.transform.position;
		return skillObject;
	}

	/// <summary>
	/// Needs no target: the curse effect is parented to the field and placed at the field's own
	/// origin.
	/// </summary>
	public static GameObject ShowSkill_07()
	{
		GameObject skillObject = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("Skill_Curse", "/fx/skill");
		Transform groundTrans = csPlayGameController.GetGameController().mGameFieldObject.transform;
		skillObject.transform.parent = groundTrans;
		skillObject.transform.position = groundTrans.position;
		return skillObject;
	}

	/// <summary>
	/// Effect parented to the owner so it follows it.
	/// </summary>
	public static GameObject ShowSkill_08(GameObject _ownerObject)
	{
		GameObject skillObject = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("Skill_blood", "/fx/skill");
		skillObject.transform.parent = _ownerObject.transform;
		skillObject.transform.position = _ownerObject.transform.position;
		return skillObject;
	}

	/// <summary>
	/// Parented to the csFieldBUFF_DEBUFF instance, not the field or owner, but placed at the
	/// owner's position at the moment of the call.
	/// </summary>
	public static GameObject ShowSkill_09(GameObject _ownerObject)
	{
		GameObject skill13Object = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("Skill_HellBoom", "/fx/skill");
		skill13Object.transform.parent = csFieldBUFF_DEBUFF.GetInstance().gameObject.transform;
		skill13Object.transform.position = _ownerObject.transform.position;
		return skill13Object;
	}

	public static GameObject ShowSkill_10(GameObject _ownerObject)
	{
		// Same placement as the previous method with the arrow-shower prefab.
		GameObject skill13Object = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("Skill_ArrowShawer", "/fx/skill");
		skill13Object.transform.parent = csFieldBUFF_DEBUFF.GetInstance().gameObject.transform;
		skill13Object.transform.position = _ownerObject.transform.position;
		return skill13Object;
	}

	/// <summary>
	/// Identical to ShotTheThown except that the projectile object is returned.
	/// </summary>
	public static GameObject ShowSkill_11(GameObject _ownerObject, string _fileName, csThrowBase.Direction _direction, Dictionary<string, string> _info)
	{
		GameObject throwObject = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString(_fileName, "/fx/skill");
		throwObject.SetActive(false);
		throwObject.transform.parent = csPlayGameController.GetGameController().mGameFieldObject.transform;

		csThrowBase throwScript = throwObject.GetComponent<csThrowBase>();
		throwScript.InitAndShot(_ownerObject, _ownerObject.transform.position, 0.4f, _direction, _info);

        return throwObject;
	}

	public static GameObject ShowSkill_12(GameObject _ownerObject)
	{
		// Placed under the csFieldBUFF_DEBUFF instance at the owner's position, like the two
		// methods above.
		GameObject skill13Object = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("Skill_Reinforce01", "/fx/skill");
		skill13Object.transform.parent = csFieldBUFF_DEBUFF.GetInstance().gameObject.transform;
		skill13Object.transform.position = _ownerObject.transform.position;
        
        return skill13Object;
	}

    /// <summary>
    /// Same body as ShowSkill_11; both return the csThrowBase projectile built from the caller's
    /// file name.
    /// </summary>
    public static GameObject ShowSkill_13(GameObject _ownerObject, string _fileName, csThrowBase.Direction _direction, Dictionary<string, string> _info)
    {
        GameObject throwObject = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString(_fileName, "/fx/skill");
        throwObject.SetActive(false);
        throwObject.transform.parent = csPlayGameController.GetGameController().mGameFieldObject.transform;

        csThrowBase throwScript = throwObject.GetComponent<csThrowBase>();
        throwScript.InitAndShot(_ownerObject, _ownerObject.transform.position, 0.4f, _direction, _info);

        return throwObject;
    }

    /// <summary>
    /// Slow effect attached to the owner; ShowSkill_15_1 builds the same prefab in the same way.
    /// </summary>
    public static GameObject ShowSkill_13_1(GameObject _ownerObject)
    {
        GameObject skill13Object = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("Skill_Slow", "/fx/skill");
        skill13Object.transform.parent = _ownerObject.transform;
        skill13Object.transform.position = _ownerObject.transform.position;
        return skill13Object;
    }

    /// <summary>
    /// Heal prefab by default; callers can pass another file name to reuse the same
    /// follow-the-target placement.
    /// </summary>
    public static GameObject ShowSkill_14(GameObject _targetObject, string _fileName = "Skill_Heal")
	{
		GameObject skill13Object = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString(_fileName, "/fx/skill");
		skill13Object.transform.parent = _targetObject.transform;
		skill13Object.transform.position = _targetObject.transform.position;
		return skill13Object;
	}

	/// <summary>
	/// Blizzard ignores the owner's position and sits at the origin of the csFieldBUFF_DEBUFF
	/// object.
	/// </summary>
	public static GameObject ShowSkill_15(GameObject _ownerObject)
	{
		GameObject skill13Object = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("Skill_Blizzard", "/fx/skill");
		skill13Object.transform.parent = csFieldBUFF_DEBUFF.GetInstance().gameObject.transform;
		// localPosition is set after parenting, so zero means the parent's origin; the Vector2
		// widens to a Vector3 with z of 0.
		skill13Object.transform.localPosition = Vector2.zero;
        return skill13Object;
	}

    /// <summary>
    /// Same slow prefab and owner parenting as ShowSkill_13_1.
    /// </summary>
    public static GameObject ShowSkill_15_1(GameObject _ownerObject)
    {
        GameObject skill13Object = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("Skill_Slow", "/fx/skill");
        skill13Object.transform.parent = _ownerObject.transform;
        skill13Object.transform.position = _ownerObject.transform.position;
        return skill13Object;
    }

	public static GameObject ShowSkill_17(GameObject _targetObject)
	{
		// Second shield prefab, attached to the target like ShowSkill_02.
		GameObject s01Object = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("Skill_Shield02", "/fx/skill");
		s01Object.transform.parent = _targetObject.transform;
		s01Object.transform.position = _targetObject.transform.position;
		return s01Object;
	}

	public static GameObject ShowSkill_20(GameObject _targetObject)
	{
		// Reflect effect, attached to the target so it moves with it.
		GameObject s01Object = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("Skill_Reflect01", "/fx/skill");
		s01Object.transform.parent = _targetObject.transform;
		s01Object.transform.position = _targetObject.transform.position;
		return s01Object;
	}

	public static GameObject ShowSkill_21(GameObject _targetObject)
	{
		// Thunder strike at the target's position, parented to the field so it does not follow the
		// target.
		GameObject s01Object = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("Skill_Thunder01", "/fx/skill");
		s01Object.transform.parent = csPlayGameController.GetGameController().mGameFieldObject.transform;
		s01Object.transform.position = _targetObject.transform.position;
		return s01Object;
	}

	public static GameObject ShowSkill_52(GameObject _targetObject)
	{
		// Revive effect, attached to the target.
		GameObject s01Object = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("Skill_Revive", "/fx/skill");
		s01Object.transform.parent = _targetObject.transform;
		s01Object.transform.position = _targetObject.transform.position;
		return s01Object;
	}

	public static GameObject PlayerLevelUPEffect(GameObject _targetObject)
	{
		// Only effect here that is loaded from "/new_etc" instead of "/fx/skill"; it is attached
		// to the target.
		GameObject effectObject = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("Lvup", "/new_etc");
		effectObject.transform.parent = _targetObject.transform;
		effectObject.transform.position = _targetObject.transform.position;
		return effectObject;
	}

    private static void DefaultShowRendererEffect(Vector2 _position)
	{

	}
}
