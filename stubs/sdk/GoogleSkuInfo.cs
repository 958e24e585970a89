// Stand-in for the Google Play billing plugin's product details (the list an inventory query returns;
// Shop.SetInventory copies them onto its products). This device's store answers with none.
public class GoogleSkuInfo
{
	public string productId;
	public string title;
	public string description;
	public string price;
}
