// Stand-in for the Google Play billing plugin's calls. This device's store is there but takes no money: an
// inventory query finds nothing bought and, of the products asked for, those of the store's catalogue (below)
// with their titles and prices; a purchase fails and a consume fails. The answers arrive on the next frame
// through GoogleIABManager's events. Each call is logged.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GoogleIAB
{
	// The store's catalogue: the products on sale, with their titles and prices.
	static readonly List<GoogleSkuInfo> catalogue = new List<GoogleSkuInfo> {
		new GoogleSkuInfo { productId = "com.norronor.slotdozer.purchase_coins_1", title = "100 coins", price = "$0.99" },
		new GoogleSkuInfo { productId = "com.norronor.slotdozer.purchase_coins_2", title = "250 coins", price = "$1.99" },
		new GoogleSkuInfo { productId = "com.norronor.slotdozer.purchase_coins_3", title = "600 coins", price = "$4.99" },
		new GoogleSkuInfo { productId = "com.norronor.slotdozer.purchase_coins_4", title = "1500 coins", price = "$9.99" },
		new GoogleSkuInfo { productId = "com.norronor.slotdozer.purchase_coins_5", title = "4000 coins", price = "$19.99" },
		new GoogleSkuInfo { productId = "com.norronor.slotdozer.purchase_diamonds_0", title = "10 diamonds", price = "$0.99" },
		new GoogleSkuInfo { productId = "com.norronor.slotdozer.purchase_diamonds_1", title = "25 diamonds", price = "$1.99" },
		new GoogleSkuInfo { productId = "com.norronor.slotdozer.purchase_diamonds_2", title = "60 diamonds", price = "$4.99" },
		new GoogleSkuInfo { productId = "com.norronor.slotdozer.purchase_diamonds_3", title = "150 diamonds", price = "$9.99" },
		new GoogleSkuInfo { productId = "com.norronor.slotdozer.purchase_diamonds_4", title = "400 diamonds", price = "$19.99" },
		new GoogleSkuInfo { productId = "com.norronor.slotdozer.purchase_diamonds_5", title = "1000 diamonds", price = "$49.99" },
		new GoogleSkuInfo { productId = "com.norronor.slotdozer.boost_double_xp", title = "Double XP", price = "$1.99" },
		new GoogleSkuInfo { productId = "com.norronor.slotdozer.boost_double_slot_win", title = "Double slot win", price = "$1.99" },
		new GoogleSkuInfo { productId = "com.norronor.slotdozer.boost_double_prizes", title = "Double prizes", price = "$1.99" },
		new GoogleSkuInfo { productId = "com.norronor.slotdozer.boost_max_cap_0", title = "60", price = "$0.99" },
		new GoogleSkuInfo { productId = "com.norronor.slotdozer.boost_max_cap_1", title = "80", price = "$1.99" },
		new GoogleSkuInfo { productId = "com.norronor.slotdozer.boost_max_cap_2", title = "100", price = "$2.99" },
	};

	public static void queryInventory(string[] skus)
	{
		Debug.Log("GoogleIAB.queryInventory(" + string.Join(", ", skus) + ")");
		GoogleIABManager.AnswerQueryInventory(catalogue.FindAll(product => Array.IndexOf(skus, product.productId) >= 0));
	}

	public static void purchaseProduct(string sku)
	{
		Debug.Log("GoogleIAB.purchaseProduct(" + sku + ")");
		GoogleIABManager.AnswerPurchaseFailed("the store takes no payment here");
	}

	public static void consumeProduct(string sku)
	{
		Debug.Log("GoogleIAB.consumeProduct(" + sku + ")");
		GoogleIABManager.AnswerConsumeFailed("the store takes no payment here");
	}
}
