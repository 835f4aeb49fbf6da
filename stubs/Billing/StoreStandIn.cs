// Stand-in for the app store's billing service: answers prices and purchases; unpaid unless a test sets pays.
using System.Globalization;

public static class StoreStandIn
{
	public static bool pays;

	/// <summary>
	/// Products named with a won amount at the end ("..._3300") show it; others show no amount.
	/// </summary>
	public static string PriceText(string productId)
	{
		long won;
		string last = productId.Substring(productId.LastIndexOf('_') + 1);
		return long.TryParse(last, out won) ? "₩" + won.ToString("N0", CultureInfo.InvariantCulture) : "₩ -";
	}

	public static bool Purchase(string productId) => pays;
}
