// Stand-in for the native (App Store) in-app purchase binding. No store here: the restore request is
// logged and nothing is restored.
using UnityEngine;

namespace DALTETEC.Norronor
{
	public static class InAppPurchaseBindings
	{
		public static void RestorePurchases()
		{
			Debug.Log("InAppPurchase.RestorePurchases");
		}
	}
}
