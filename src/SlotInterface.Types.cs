using DALTETEC.UI;

/// <summary>
/// Other names the scripts use for the page states. Each one equals the page constant it stands
/// for, so comparisons and assignments with State reach the registered handlers.
/// </summary>
public partial class SlotInterface : UIController, LoadDataInterface
{
	// Cast to int before use with State.
	public enum Pages
	{
		Upgrade			= StatsPage,
		Shop			= ShopPage,
		Options			= PausePage,
		SpecialPrizes	= TrophiesPage
	}

	// Cast to int and kept as prevPage, so Back returns to the page that was left.
	public enum CurrentPage
	{
		CREDITS_PAGE	= CreditsPage,
		TROPHIES_PAGE	= TrophiesPage
	}

	// Position indexes of ShowGlowButton: 1 glows the options button, 3 the skills button.
	public enum MAIN_HUD_BUTTON
	{
		BUTTON_SETTINGS	= 1,
		BUTTON_SKILLS	= 3
	}

	// Compared with State without a cast, so these are int constants.
	public static class States
	{
		public const int Game = IngamePage;
	}

	// Purchases are made from the shop page.
	public static class StateSlotInterfacce
	{
		public const int PURCHASE = ShopPage;
	}

	// The news button only exists on the start page.
	public static class STATE
	{
		public const int ENABLED = StartPage;
	}
}
