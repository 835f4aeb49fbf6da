/*
 * Plays the button sound and forwards mTag to the village controller, but only when a village
 * controller exists.
 */
using UnityEngine;

public class csBoxColliderButton : MonoBehaviour
{
	public string mTag = string.Empty;

	#region Button Method

	public void ButtonActionClick()
	{
		if (csVillageGameController.GetVillageContrller() != null)
		{
			csBGMManager.PlayEffect("Sound_Button00");
			csVillageGameController.GetVillageContrller().VillageButtonClick(mTag);
		}
	}

	#endregion

}
