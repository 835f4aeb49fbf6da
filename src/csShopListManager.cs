/// <summary>
/// Shop tab states. The values are the tab indexes of csPopupShopController (0 package, 2 cash),
/// the numbers the int overload of csPopupController.ShowShopPopup is called with.
/// </summary>
public class csShopListManager
{
	public enum POPUPSTATE
	{
		GOODS = 0,
		DIAMOND = 2
	}
}
