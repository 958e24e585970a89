// Stand-in for the Google Play billing plugin's product details (the list an inventory query returns;
// Shop.SetInventory copies them onto its products), from the store's catalogue in GoogleIAB.
public class GoogleSkuInfo
{
	public string productId;
	public string title;
	public string description;
	public string price;
}
