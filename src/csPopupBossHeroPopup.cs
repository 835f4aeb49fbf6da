using UnityEngine;
using UnityEngine.UI;

/*
 *  파티 전투원 선택 팝업 ( 보스 던전 )
 */ 
public class csPopupBossHeroPopup : MonoBehaviour
{
	/// <summary>
	/// Empty Unity callbacks; the class has no behaviour.
	/// </summary>
	void Start()
	{
		
	}
	
	void Update()
	{
		
	}
	
	
	
}
