using UnityEngine;

/// <summary>
/// In-app purchases through the store (StoreStandIn). A paid product is granted by
/// csInappItemController.InappItemReward.
/// </summary>
public class csSolrofenInAppManager : MonoBehaviour
{
	public static csSolrofenInAppManager _instance = null;

	private void Awake()
	{
		DontDestroyOnLoad(base.transform.gameObject);
	}

	public static csSolrofenInAppManager GetInstance()
	{
		if (_instance == null)
		{
			GameObject gameObject = new GameObject("SolrofenInAppManager");
			_instance = gameObject.AddComponent<csSolrofenInAppManager>();
		}
		return _instance;
	}

	public string GetPriceInfo(string _productId)
	{
		return StoreStandIn.PriceText(_productId);
	}

	/// <summary>
	/// An unpaid or cancelled purchase grants nothing and is only logged.
	/// </summary>
	public void PurchaseItem(string _productId)
	{
		if (StoreStandIn.Purchase(_productId))
		{
			csInappItemController.GetGameController().InappItemReward(_productId);
		}
		else
		{
			Debug.Log("PurchaseItem failed : " + _productId);
		}
	}
}
