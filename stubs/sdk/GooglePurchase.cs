// Stand-in for the Google Play billing plugin's purchase record (payload of GoogleIABManager's events).
public class GooglePurchase
{
	public string productId;
}
