using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// The in-app shop: the catalogue read from Resources/shop.txt in the order the shop pages read it
/// (six coin packs starting with the free one, six diamond packs, six boosts), the store products
/// behind it, and the granting of what was bought.
/// </summary>
public class Shop
{
	// Store ids are this prefix plus the item's product name.
	public const string PRODUCT_PREFIX = "com.norronor.slotdozer.";

	protected const string SHOW_ADS_KEY = "showAds";

	public enum ShopCategory
	{
		Money		= 0,
		Diamonds	= 1,
		Shop		= 2
	}

	public enum ShopType
	{
		NONE,
		Coins_free,
		Coins_0,
		Coins_1,
		Coins_2,
		Coins_3,
		Coins_4,
		Diamonds_0,
		Diamonds_1,
		Diamonds_2,
		Diamonds_3,
		Diamonds_4,
		Diamonds_5,
		Double_xp,
		Double_slot_win,
		Double_prizes,
		Max_Cap_0,
		Max_Cap_1,
		Max_Cap_2,
		Spins
	}

	public class ShopItem
	{
		public string id;
		public string name;
		public string description;
		// "-1" until the store reports a price.
		public string cost = "-1";
		public ShopCategory category;
		public ShopType type;
		// Coins or diamonds given, or the new coin cap of a Max_Cap item.
		public int amount;
		// Money counted as spent by tracking.
		public float value;

		public string ProductName { get; set; }
		public int NumOwn { get; set; }
	}

	public class inAppPurchProduct
	{
		public string id;
		public string title;
		public string description;
		public string price = "-1";
		public bool isConsumable;
	}

	protected static Shop instance = null;
	public static Shop Instance
	{
		get
		{
			if (instance == null)
				instance = new Shop();
			return instance;
		}
	}

	protected List<ShopItem> shopItems = new List<ShopItem>();
	protected List<inAppPurchProduct> products = new List<inAppPurchProduct>();
	protected bool showAds;

	public List<ShopItem> ShopItems
	{
		get { return shopItems; }
	}

	// True until the first purchase; saved.
	public bool ShowAds
	{
		get { return showAds; }
	}

	public Shop()
	{
		showAds = EncryptedPlayerPrefs.GetInt(SHOW_ADS_KEY, 1) == 1;

		TextAsset data = Resources.Load<TextAsset>("shop");
		foreach (string line in data.text.Split('\n'))
		{
			string row = line.Trim();
			if (row.Length == 0 || row.StartsWith("#"))
				continue;

			string[] fields = row.Split('|');
			ShopItem item = new ShopItem();
			item.category = (ShopCategory)System.Enum.Parse(typeof(ShopCategory), fields[0]);
			item.type = (ShopType)System.Enum.Parse(typeof(ShopType), fields[1]);
			item.id = fields[2];
			item.ProductName = fields[3];
			item.name = fields[4];
			item.description = fields[5];
			item.amount = int.Parse(fields[6], CultureInfo.InvariantCulture);
			item.value = float.Parse(fields[7], CultureInfo.InvariantCulture);
			shopItems.Add(item);

			// Coin and diamond packs are consumed on purchase; boosts are owned for ever.
			inAppPurchProduct product = new inAppPurchProduct();
			product.id = PRODUCT_PREFIX + item.ProductName;
			product.title = item.name;
			product.description = item.description;
			product.isConsumable = item.category != ShopCategory.Shop;
			products.Add(product);
		}
	}

	public List<ShopItem> GetShopItemsByCategory(ShopCategory category)
	{
		List<ShopItem> items = new List<ShopItem>();
		foreach (ShopItem item in shopItems)
		{
			if (item.category == category)
				items.Add(item);
		}
		return items;
	}

	public ShopItem GetShopItemById(string id)
	{
		foreach (ShopItem item in shopItems)
		{
			if (item.id == id)
				return item;
		}
		return null;
	}

	/// <summary>
	/// Takes the full store id or the bare product name.
	/// </summary>
	public ShopItem GetShopItemByProductId(string productId)
	{
		string productName = productId.Substring(productId.LastIndexOf('.') + 1);
		foreach (ShopItem item in shopItems)
		{
			if (item.ProductName == productName)
				return item;
		}
		return null;
	}

	public inAppPurchProduct GetProductFromName(string name)
	{
		foreach (inAppPurchProduct product in products)
		{
			if (product.id == PRODUCT_PREFIX + name)
				return product;
		}
		return null;
	}

	/// <summary>
	/// Copies the store's titles, descriptions and prices onto the products it knows.
	/// </summary>
	public void SetInventory(List<GoogleSkuInfo> infos)
	{
		foreach (GoogleSkuInfo info in infos)
		{
			inAppPurchProduct product = GetProductFromName(info.productId.Substring(info.productId.LastIndexOf('.') + 1));
			if (product == null)
				continue;
			product.title = info.title;
			product.description = info.description;
			product.price = info.price;
		}
	}

	/// <summary>
	/// A purchase went through (store id or bare product name): gives the item, tracks the
	/// purchase and shows the result.
	/// </summary>
	public void provideContent(string productId)
	{
		ShopItem item = GetShopItemByProductId(productId);
		if (item == null)
		{
			SlotInterface.Instance.ShowPurchaseFailedPopup();
			return;
		}

		GiveContent(item);

		GameObject gameplay = GameObject.FindGameObjectWithTag("GameplayTag");
		if (item.category == ShopCategory.Money)
			gameplay.SendMessage("NotifyCoinsBought", item.amount);
		else if (item.category == ShopCategory.Diamonds)
			gameplay.SendMessage("NotifyDiamondBought", item.amount);
		gameplay.SendMessage("NotifyInAppDone");
		SlotTracking.Instance.NotifyMoneySpent(item.value);

		SlotInterface.Instance.onPurchaseSuccessfulHUDUpdate(item.category);
		SlotInterface.Instance.ShowPurchaseSuccessfulPopup(productId);
	}

	/// <summary>
	/// An owned item reported by the store again (restore): given silently.
	/// </summary>
	public void onPurchaseSuccessful(string productId, bool restored)
	{
		ShopItem item = GetShopItemByProductId(productId);
		if (item != null)
			GiveContent(item);
	}

	/// <summary>
	/// The store's purchase record arrives before the purchase result: the waiting popup shows
	/// until the result. A record that names none of the products or has no signature fails
	/// validation; the purchase is then reported aborted.
	/// </summary>
	public void validateInAppPurchase(string purchaseData, string signature)
	{
		ShopItem found = null;
		foreach (ShopItem item in shopItems)
		{
			if (purchaseData.Contains("\"" + PRODUCT_PREFIX + item.ProductName + "\""))
				found = item;
		}

		if (found == null)
		{
			SlotTracking.Instance.NotifyInAppValidationFailed();
			return;
		}

		string productId = PRODUCT_PREFIX + found.ProductName;
		SlotInterface.Instance.OnProcessing(productId);
		if (string.IsNullOrEmpty(signature))
		{
			SlotTracking.Instance.NotifyInAppValidationFailed();
			SlotInterface.Instance.OnEndProcessing(productId);
		}
	}

	/// <summary>
	/// Coins arrive through the HUD counter (added when the count ends), diamonds at once, boosts
	/// as the matching ability's next level. A coin cap is only ever raised.
	/// </summary>
	protected void GiveContent(ShopItem item)
	{
		switch (item.type)
		{
		case ShopType.Double_xp:
			PlayerAbilities.Instance.UpdateAbilityToNextLevel(PlayerAbilities.Abilities.DOUBLE_XP);
			break;
		case ShopType.Double_slot_win:
			PlayerAbilities.Instance.UpdateAbilityToNextLevel(PlayerAbilities.Abilities.DOUBLE_SLOT_WIN);
			break;
		case ShopType.Double_prizes:
			PlayerAbilities.Instance.UpdateAbilityToNextLevel(PlayerAbilities.Abilities.DOUBLE_PRIZES);
			break;
		case ShopType.Max_Cap_0:
		case ShopType.Max_Cap_1:
		case ShopType.Max_Cap_2:
			// Max_Cap_0..2 are the cap levels 2..4 that the shop's owned marks test.
			int capLevel = (int)item.type - (int)ShopType.Max_Cap_0 + 2;
			if (PlayerAbilities.Instance.GetAbilityLevel(PlayerAbilities.Abilities.MAX_PLAYER_COINS) < capLevel)
				PlayerAbilities.Instance.UpdateMaxCoins(capLevel, item.amount);
			break;
		default:
			if (item.category == ShopCategory.Money)
				SlotInterface.Instance.StartCoinCountAnimation(item.amount);
			else
				GameObject.FindGameObjectWithTag("GameplayTag").SendMessage("AddDiamonds", item.amount);
			break;
		}

		item.NumOwn++;

		// Any purchase removes the ads.
		showAds = false;
		EncryptedPlayerPrefs.SetInt(SHOW_ADS_KEY, 0);
		EncryptedPlayerPrefs.Save();
	}
}
