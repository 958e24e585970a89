/// <summary>
/// Only the option indexes are used. STORE is the sub-button index that makes ShowGlowButton glow
/// the stats button once the in-game menu is open.
/// </summary>
public class SettingsPopupBehaviour
{
	public enum SHOP_OPTIONS
	{
		STORE = 2
	}
}
