/*
 * Lazily created singleton that broadcasts a request to remove every thrown effect to whatever
 * subscribed to OnDeleteAllEffect.
 */
using UnityEngine;

public class csSkillEffectCenter : MonoBehaviour 
{
	//딜리게이트-------------------------------
	public delegate void DeleteAllEffect();
	public DeleteAllEffect OnDeleteAllEffect;

	//-----------------------------------------

	public static csSkillEffectCenter _instance;
	public static csSkillEffectCenter GetInstance()
	{
		// The first call builds a new SkillEffectCenter GameObject to host the instance.
		if( _instance == null )
		{
			// 게임씬 게임오브젝트 생성해서 ㄱㄱ. : csSkillEffectCenter  컴포넌트 넣자.
			GameObject effect_center_go = new GameObject( "SkillEffectCenter" );
			_instance = effect_center_go.AddComponent<csSkillEffectCenter>();
		}


		return _instance;
	}


	public void DeleteAllThrowEffect()
	{
		if( OnDeleteAllEffect != null )
		{
			OnDeleteAllEffect();
		}
	}
}
