// Stand-in for the Google Play billing plugin's calls. This device has no store: a purchase fails, a
// consume fails, an inventory query finds nothing bought and no products; the answers arrive on the
// next frame through GoogleIABManager's events. Each call is logged.
using UnityEngine;

public static class GoogleIAB
{
	public static void queryInventory(string[] skus)
	{
		Debug.Log("GoogleIAB.queryInventory(" + string.Join(", ", skus) + ")");
		GoogleIABManager.AnswerQueryInventory();
	}

	public static void purchaseProduct(string sku)
	{
		Debug.Log("GoogleIAB.purchaseProduct(" + sku + ")");
		GoogleIABManager.AnswerPurchaseFailed("no store on this device");
	}

	public static void consumeProduct(string sku)
	{
		Debug.Log("GoogleIAB.consumeProduct(" + sku + ")");
		GoogleIABManager.AnswerConsumeFailed("no store on this device");
	}
}
