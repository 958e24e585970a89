using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static HostRun;

// The pages and their navigation: start page, HUD, in-game menu, options, help, credits, back key, sound,
// scrolling lists, news badge and the rate-it prompt.
public class JobsUiTests
{
	// Where the first scrolled list on that screen stands (its container's y).
	static int ListY(string screen)
	{
		return int.Parse(Regex.Match(screen, "instance\\d+ at 320 (-?\\d+)").Groups[1].Value);
	}

	// J6: each start page button leads to its page or service; the hidden score and free-coins buttons stay hidden.
	[Fact]
	public void StartPageButtonsOpenTheirPages()
	{
		HostRun run = HostRun.Play("screen\npress btMoreGames\npress btOptions\nscreen\npress mcButtonBack\n"
			+ "press btShop\nscreen\npress btButtonBack\npress btPlay\nscreen\nquit\n");
		string[] screens = Screens(run);
		Assert.Contains("<mcStartpageClass>", screens[0]);
		Assert.DoesNotContain("btScore", screens[0]);
		Assert.DoesNotContain("btFreeCoins", screens[0]);
		Assert.Contains("Application.OpenURL: http://www.games.example", run.Errors);
		Assert.Contains("<mcPanelPageClass>", screens[1]);
		Assert.Contains("mcBuyCoins 3 dn", screens[2]);
		Assert.Contains("<mcIngameClass>", screens[3]);
		Assert.DoesNotContain("<mcStartpageClass>", screens[3]);
	}

	// J7, J22a: the HUD shows the wallet, the level bar and the coin timer; under 10 coins the coin
	// background blinks, the still one taking the animated one's place every 0.2 s.
	[Fact]
	public void HudShowsWalletLevelAndTimerAndBlinksOnLowCoins()
	{
		HostRun run = HostRun.Play(INTRO + "screen\nframes 90\nscreen\n" + Times(36, "tap 320 700\nframes 3\n")
			+ "screen\nframes 6\nscreen\nquit\n");
		string[] screens = Screens(run);
		Assert.Matches("tfDiamond \"10\"\\s+tfCoins \"44\"\\s+mcCoinsBackground", screens[0]);
		Assert.Matches("tfXPlevel \"1\"\\s+tfComplete \"0/25\"", screens[0]);
		int timer = int.Parse(Regex.Match(screens[0], "mcCoinTimer (\\d+)").Groups[1].Value);
		int later = int.Parse(Regex.Match(screens[1], "mcCoinTimer (\\d+)").Groups[1].Value);
		Assert.InRange(later - timer, 8, 12);
		Assert.Contains("tfCoins \"8\"", screens[2]);
		Assert.Equal(screens[2].Contains("mcBgStill"), screens[3].Contains("mcCoinsBackground"));
		Assert.NotEqual(screens[2].Contains("mcBgStill"), screens[3].Contains("mcBgStill"));
	}

	// J8: the side menu opens to frame 15, mutes the sound, closes on its button or on a tap beside it
	// (that tap drops a coin too), and goes home.
	[Fact]
	public void IngameMenuOpensMutesClosesAndGoesHome()
	{
		HostRun run = HostRun.Play(INTRO + "press btOptionsIngame\nscreen\npress btSoundOn\nscreen\n"
			+ "press btOptionsIngame\nframes 150\nscreen\npress btOptionsIngame\ntap 320 700\nframes 150\nscreen\n"
			+ "press btOptionsIngame\npress btHome\nscreen\nquit\n");
		string[] screens = Screens(run);
		Assert.Matches("mcMenuIngame 15\\s+mcMenuIngameSprite \\d+\\s+btHelp 1 up\\s+btStats 1 up\\s+btSoundOn 1 up\\s+btHome", screens[0]);
		Assert.Contains("btSoundOff 1 up", screens[1]);
		Assert.DoesNotContain("mcMenuIngame", screens[2]);
		Assert.DoesNotContain("mcMenuIngame", screens[3]);
		Assert.Contains("tfCoins \"43\"", screens[3]);
		Assert.Contains("<mcStartpageClass>", screens[4]);
	}

	// J9: the options page names its buttons and shows the switch to the other state of sound and music.
	[Fact]
	public void OptionsPageSwitchesSoundAndMusic()
	{
		HostRun run = HostRun.Play("press btOptions\nscreen\npress btMusicOn\npress btPauseSoundOn\nscreen\n"
			+ "press btMusicOff\nscreen\nquit\n");
		string[] screens = Screens(run);
		Assert.Matches("btPauseSoundOn 1 up\\s+btMusicOn 1 up\\s+btCredits 1 up\\s+tfLabel \"CREDITS\"\\s+btHelp 1 up\\s+tfLabel \"HELP\"", screens[0]);
		Assert.Contains("tfLabel \"OPTIONS\"", screens[0]);
		Assert.Matches("btPauseSoundOff 1 up\\s+btMusicOff 1 up", screens[1]);
		Assert.Matches("btPauseSoundOff 1 up\\s+btMusicOn 1 up", screens[2]);
	}

	// J10: a swipe turns a help page and the dots follow; no page before the first or after the sixth.
	[Fact]
	public void HelpPagesTurnWithSwipesWithinTheSix()
	{
		const string LEFT = "drag 500 500 100 500\nframes 70\n";
		HostRun run = HostRun.Play("press btOptions\npress btHelp\nscreen\ndrag 100 500 500 500\nframes 70\nscreen\n"
			+ LEFT + LEFT + "screen\n" + Times(4, LEFT) + "screen\npress btButtonBack\nscreen\nquit\n");
		string[] screens = Screens(run);
		Assert.Contains("tfTitle1 \"DROP COINS\"", screens[0]);
		Assert.Contains("tfText1 \"Tap the table to drop a coin.\"", screens[0]);
		Assert.Contains("mcPageChecks 1", screens[1]);
		Assert.Contains("mcPageChecks 3", screens[2]);
		Assert.Contains("tfTitle3 \"SPECIAL COINS\"", screens[2]);
		Assert.Contains("mcPageChecks 6", screens[3]);
		Assert.Contains("tfTitle6 \"SHAKE\"", screens[3]);
		Assert.DoesNotContain("tfTitle1", screens[3]);
		Assert.Contains("<mcPanelPageClass>", screens[4]);
	}

	// J11: the credits page shows its texts and its back button returns to the options.
	[Fact]
	public void CreditsShowTheirTextsAndReturnToOptions()
	{
		HostRun run = HostRun.Play("press btOptions\npress btCredits\nscreen\npress btButtonBack\nscreen\nquit\n");
		string[] screens = Screens(run);
		Assert.Matches("tfTitle \"CREDITS\"\\s+tfCredits_1 \"Game design and programming\"\\s+tfCredits_2 \"Art and animation\"\\s+tfCredits_3 \"Music and sound\"", screens[0]);
		Assert.Contains("<mcPanelPageClass>", screens[1]);
	}

	// J12: the footer shortcut opens the coins shop, a tab switches it, back returns to the skills (not to the
	// shop's other tab), the category tab opens the trophies, whose back returns to play.
	[Fact]
	public void ShortcutsTabsAndBackButtonsNavigate()
	{
		HostRun run = HostRun.Play(INTRO + "press btSkills\npress mcCoinsBackground\nscreen\npress mcBuyDiamonds\nscreen\n"
			+ "press btButtonBack\nscreen\npress mcPrizesCategory\nscreen\ntap 320 500\nframes 10\npress btButtonBack\nscreen\nquit\n");
		string[] screens = Screens(run);
		Assert.Contains("mcBuyCoins 3 dn", screens[0]);
		Assert.Contains("btBuy_coins_5", screens[0]);
		Assert.Contains("mcBuyDiamonds 3 dn", screens[1]);
		Assert.Contains("btBuy_diamonds_5", screens[1]);
		Assert.Contains("mcSkillsCategory 3 dn", screens[2]);
		Assert.Contains("<mcStatsTabClass>", screens[2]);
		Assert.Contains("mcPrizesCategory 3 dn", screens[3]);
		Assert.Contains("<mcIngameClass>", screens[4]);
	}

	// J43: in play the back key asks to quit; yes leads to the start page, where the back key quits the app
	// and saves (no command after it runs).
	[Fact]
	public void BackKeyAsksToQuitThenQuitsFromTheStartPage()
	{
		HostRun run = HostRun.Play(INTRO + "back\nframes 30\nscreen\npress btYes\nscreen\nback\nscreen\nquit\n");
		string[] screens = Screens(run);
		Assert.Matches("btYes 1 up\\s+tfLabel \"YES\"\\s+btNo 1 up\\s+tfLabel \"NO\"\\s+mcPopupContent \\d+\\s+tfHelp1 \"Are you sure you want to quit the game\\?\"", screens[0]);
		Assert.Contains("<mcStartpageClass>", screens[1]);
		Assert.Equal(2, screens.Length);
		Assert.Contains("Application.Quit", run.Errors);
		Assert.Equal("44", run.SavedValue("playerCoins"));
	}

	// J43: the back key closes the quit question, and elsewhere goes back as the page's back button does:
	// credits to options, options to the start page, the shop to where it was opened from.
	[Fact]
	public void BackKeyClosesTheQuestionAndGoesBackAPage()
	{
		HostRun run = HostRun.Play("press btOptions\npress btCredits\nback\nscreen\nback\nscreen\n"
			+ "press btShop\npress mcBuyDiamonds\nback\nscreen\n" + INTRO + "back\nframes 30\nback\nframes 30\nscreen\nquit\n");
		string[] screens = Screens(run);
		Assert.Contains("<mcPanelPageClass>", screens[0]);
		Assert.Contains("<mcStartpageClass>", screens[1]);
		Assert.Contains("<mcStartpageClass>", screens[2]);
		Assert.Contains("<mcIngameClass>", screens[3]);
		Assert.DoesNotContain("quit the game", screens[3]);
	}

	// J44: the mute set on the options page is what the in-game menu shows, and unmuting there shows on the
	// options page.
	[Fact]
	public void SoundSwitchIsSharedByTheOptionsAndTheIngameMenu()
	{
		HostRun run = HostRun.Play("press btOptions\npress btPauseSoundOn\npress mcButtonBack\n" + INTRO
			+ "press btOptionsIngame\nscreen\npress btSoundOff\npress btHome\npress btOptions\nscreen\nquit\n");
		string[] screens = Screens(run);
		Assert.Contains("btSoundOff 1 up", screens[0]);
		Assert.Contains("btPauseSoundOn 1 up", screens[1]);
	}

	// J37: the skills list follows a drag up to its last row, springs back from past it, and returns to its top.
	[Fact]
	public void SkillsListScrollsWithinItsRows()
	{
		HostRun run = HostRun.Play(INTRO + "press btSkills\nscreen\ndrag 320 500 320 700\nframes 60\nscreen\n"
			+ "drag 320 500 320 900\nframes 3\nscreen\nframes 90\nscreen\ndrag 320 300 320 0\nframes 90\nscreen\nquit\n");
		string[] screens = Screens(run);
		Assert.Equal(0, ListY(screens[0]));
		int end = ListY(screens[1]);
		Assert.InRange(end, -600, -570);
		Assert.True(ListY(screens[2]) < end - 100);
		Assert.Equal(end, ListY(screens[3]));
		Assert.InRange(ListY(screens[4]), 0, 5);
	}

	// J37: the boosts list springs back to its end after an overscroll; the coin packs do not scroll.
	[Fact]
	public void ShopListsScrollOnlyOnTheBoostsWithinTheirEnds()
	{
		HostRun run = HostRun.Play("press btShop\ndrag 320 300 320 600\nframes 60\nscreen\npress mcBuyExtras\n"
			+ "drag 320 300 320 600\nframes 60\nscreen\ndrag 320 300 320 700\nframes 2\ndrag 320 300 320 700\nframes 2\nscreen\n"
			+ "frames 90\nscreen\nquit\n");
		string[] screens = Screens(run);
		Assert.Equal(0, ListY(screens[0]));
		int end = ListY(screens[1]);
		Assert.True(end < -300);
		Assert.True(ListY(screens[2]) < end - 100);
		Assert.Equal(end, ListY(screens[3]));
	}

	// J40: with no news the button is greyed and does nothing; news from the board's service shows the
	// unread count, and the button opens the board.
	[Fact]
	public void NewsBadgeShowsUnreadAndOpensTheBoard()
	{
		HostRun run = HostRun.Play("screen\npress btNews\nnative MCUtilsNewMessages 3 5\nscreen\npress btNews\nquit\n");
		string[] screens = Screens(run);
		Assert.Matches("btNews 4 gh\\s+mcNewsCounter 11 invisible", screens[0]);
		Assert.Matches("btNews 1 up\\s+mcNewsCounter 3", screens[1]);
		Assert.Single(Regex.Matches(run.Errors, "MCUtils.ShowBoard"));
	}

	// J40: the badge counts to 10 at most, news that comes in play shows back on the start page, and no news
	// greys the button again.
	[Fact]
	public void NewsBadgeCapsAtTenCatchesUpAndGreysWhenEmpty()
	{
		HostRun run = HostRun.Play("native MCUtilsNewMessages 14 20\nscreen\n" + INTRO + "native MCUtilsNewMessages 2 2\n"
			+ "press btOptionsIngame\npress btHome\nscreen\nnative MCUtilsNewMessages 0 0\nscreen\nquit\n");
		string[] screens = Screens(run);
		Assert.Contains("mcNewsCounter 10", screens[0]);
		Assert.Matches("btNews 1 up\\s+mcNewsCounter 2", screens[1]);
		Assert.Matches("btNews 4 gh\\s+mcNewsCounter 11 invisible", screens[2]);
	}

	// A player's save after the given sessions with 40 coins dropped in all, and coins enough not to run low.
	static string RateItSave(int sessions)
	{
		string prefs = Path.Combine(Path.GetTempPath(), "ui-rate-" + System.Guid.NewGuid().ToString("N") + ".json");
		File.WriteAllText(prefs, "{\"ints\": {\"rip_coinsCounter_\": 40, \"rip_sessionCounter_\": " + sessions + ", \"playerCoins\": 100}}");
		return prefs;
	}

	// J39: in a later session, at 70 coins in all and 30 in it, the rate prompt pauses the table; "Rate" opens
	// the store page and the prompt is never asked again.
	[Fact]
	public void RatePromptAsksInALaterSessionAndRateEndsIt()
	{
		HostRun run = HostRun.Play(INTRO + Times(30, "tap 320 700\nframes 3\n") + "fall\nnative alertButtonClicked Rate\nfall\nquit\n",
			prefs: RateItSave(1));
		Assert.Contains("Please rate it on the Play Store!\", [Later, Rate]", run.Errors);
		Assert.Contains("error: the table stands still", run.Output);
		Assert.Contains("Application.OpenURL: https://play.google.com/store/apps/details?id=", run.Errors);
		Assert.Single(Regex.Matches(run.Output, "error: the table stands still"));
		Assert.Equal("3", run.SavedValue("rip_shownCounter_"));
	}

	// J39: the first session never asks, however many coins; a dismissed prompt lets play go on and waits
	// for 70 more coins.
	[Fact]
	public void RatePromptWaitsForASecondSessionAndADismissalPostponesIt()
	{
		string coins = INTRO + Times(30, "tap 320 700\nframes 3\n");
		HostRun first = HostRun.Play(coins + "quit\n", prefs: RateItSave(0));
		Assert.DoesNotContain("Please rate it", first.Errors);
		Assert.Equal("0", first.SavedValue("rip_shownCounter_"));
		HostRun later = HostRun.Play(coins + "native alertPopupDismissed\nfall\nquit\n", prefs: RateItSave(1));
		Assert.Contains("Please rate it", later.Errors);
		Assert.DoesNotContain("error: the table stands still", later.Output);
		Assert.Equal("1", later.SavedValue("rip_shownCounter_"));
		Assert.Equal("140", later.SavedValue("rip_coinsThreshold_"));
	}
}
