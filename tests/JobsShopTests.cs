using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static HostRun;

// The shop, purchases, free coins, the no-coins popup, push offers, the share popup and the tutorial.
public class JobsShopTests
{
	// J29: the coins tab opens first, the header tabs switch to diamonds and boosts; the remove-ads alert once.
	[Fact]
	public void ShopPagesListTheCoinDiamondAndBoostPacks()
	{
		HostRun run = HostRun.Play("press btShop\nscreen\npress mcBuyDiamonds\nscreen\npress mcBuyExtras\nscreen\n"
			+ "press btButtonBack\npress btShop\nquit\n");
		string[] screens = Screens(run);
		Assert.Matches("btBuy_coins_0 1 up\\s+mcCoinDiamond 3\\s+instance\\d+ 1\\s+tfItemDescription \"25 free coins\"\\s+tfLabel \" \"", screens[0]);
		Assert.Matches("btBuy_coins_5 1 up\\s+mcCoinDiamond 3\\s+instance\\d+ 6\\s+tfItemDescription \"4000 coins\"\\s+tfLabel \"\\$19.99\"", screens[0]);
		Assert.Contains("mcBuyCoins 3 dn", screens[0]);
		Assert.DoesNotContain("mcSliderCursor", screens[0]);
		Assert.Matches("btBuy_diamonds_5 1 up\\s+mcCoinDiamond 1\\s+instance\\d+ 6\\s+tfItemDescription \"1000 diamonds\"", screens[1]);
		Assert.DoesNotContain("btBuy_coins_", screens[1]);
		Assert.Matches("btBuy_shop_5 1 up\\s+mcCoinDiamond 4\\s+tfCoinNumber \"100\"\\s+tfItemDescription \"Coin refill cap up to 100\"", screens[2]);
		Assert.Contains("mcSliderCursor", screens[2]);
		Assert.Equal(1, Count(run.Errors, "Any purchase will remove ads!"));
		Assert.Equal("0", run.SavedValue("showRemoveAds"));
	}

	// J30: the store reports billing and its prices by itself; a pack asks the phone's buy dialog; Google fails,
	// GetJar is cancelled, each with its popup and nothing given. A success (raised here only, in this process)
	// gives the coins, and the cancel GetJar sends after it shows no aborted popup.
	[Fact]
	public void StorePurchaseEndsFailedOrCancelledAndOnlyATestRaisesSuccess()
	{
		HostRun run = HostRun.Play("press btShop\npress btBuy_coins_1\nnative getJarBuyWithGoogle\nscreen\npress btInApp\n"
			+ "press btBuy_coins_1\nnative getJarBuyWithGetJar\nscreen\npress btInApp\nscreen\nquit\n");
		string[] screens = Screens(run);
		Assert.Equal(2, Count(run.Errors, "unityShowBuyDialog(100 coins, , $0.99)"));
		Assert.Contains("GoogleIAB.purchaseProduct(com.norronor.slotdozer.purchase_coins_1)", run.Errors);
		Assert.Matches("<mcPopupInAppPurchaseClass>.*\\s+mcPopupContent \\d+\\s+mcCoinDiamond 3\\s+instance\\d+ 2\\s+tfHelp1 \"The purchase failed. Please try again later.\"", screens[0]);
		Assert.Contains("GetJar.BuyProduct(purchase_coins_1, 100 coins, 100 coins)", run.Errors);
		Assert.Contains("tfHelp1 \"The purchase was cancelled.\"", screens[1]);
		Assert.DoesNotContain("<mcPopup", screens[2]);
		Assert.DoesNotContain("mcBtnAllScreen", screens[2]);
		Assert.Equal("45", run.SavedValue("playerCoins"));
		Assert.Equal("10", run.SavedValue("playerDiamonds"));

		RulesScene.Fresh(Path.Combine(Path.GetTempPath(), "shop-" + Guid.NewGuid().ToString("N") + ".json"));
		MainScene.Load();
		Engine.Frames(30);
		RulesScene.Run("press btShop", "press btBuy_coins_1");
		ObjCDispatcher.Instance.Dispatch("getJarBuyWithGetJar", "");
		GetJarAndroidManager.Instance.RaisePurchaseSucceeded("purchase_coins_1");
		string bought = RulesScene.Run("frames 60", "screen");
		Assert.Contains("tfHelp1 \"Thank you! Your purchase is complete.\"", bought);
		Assert.DoesNotContain("The purchase was cancelled.", bought);
		Assert.Contains("tfCoins \"145\"", bought);
	}

	// J31: GetJar is not logged in on this device: the free pack shows the no-connection alert and gives nothing.
	[Fact]
	public void FreeCoinsWithoutGetJarLoginShowTheNoConnectionAlert()
	{
		HostRun run = HostRun.Play("press btShop\npress btBuy_coins_0\nframes 30\nscreen\nquit\n");
		Assert.Contains("AlertBox(\"\", \"No internet connection detected!\", [OK])", run.Errors);
		Assert.DoesNotContain("GetJar.BuyProduct", run.Errors);
		Assert.DoesNotContain("<mcPopup", run.After("screen"));
		Assert.Equal("45", run.SavedValue("playerCoins"));
	}

	// J32: the second tap with no coins opens the coin packs with the store's prices; all unlock after 1.2 s (a paid
	// one asks the phone's buy dialog); the exit resumes play.
	[Fact]
	public void OutOfCoinsThePopupOffersTheCoinPacks()
	{
		HostRun run = HostRun.Play(INTRO + Times(26, "tap 320 680\n") + "frames 30\npress btNo\n" + Times(20, "tap 320 680\n")
			+ "frames 40\nscreen\npress btBuy_coins_1\npress btExitPaytable\nframes 30\nscreen\n");
		string[] screens = Screens(run);
		Assert.Contains("tfCoins \"0\"", screens[0]);
		Assert.Contains("<mcPaytableAnimClass>", screens[0]);
		Assert.Contains("You're out of coins!", screens[0]);
		Assert.Matches("btBuy_coins_5 1 up\\s+mcCoinDiamond 3\\s+mcBuyCoinsShop 6\\s+tfItemDescription \"4000 coins\"\\s+tfLabel \"\\$19.99\"", screens[0]);
		Assert.DoesNotContain("mcLoader", screens[0]);
		Assert.Contains("unityShowBuyDialog(100 coins, , $0.99)", run.Errors);
		Assert.DoesNotContain("<mcPaytableAnimClass>", screens[1]);
		Assert.Contains("<mcIngameClass>", screens[1]);
	}

	// J35: under 20 coins after a drop the coin offer shows; Shop opens the coin shop; no second offer within 15 minutes.
	[Fact]
	public void LowCoinsOfferLeadsToTheCoinShopOnce()
	{
		HostRun run = HostRun.Play(INTRO + Times(26, "tap 320 680\n") + "frames 30\nscreen\npress btYes\nframes 30\nscreen\n"
			+ "press btButtonBack\nframes 30\n" + Times(5, "tap 320 680\n") + "frames 60\nscreen\n");
		string[] screens = Screens(run);
		Assert.Contains("tfCoins \"18\"", screens[0]);
		Assert.Matches("btYes 1 up\\s+tfLabel \"SHOP\"\\s+btNo 1 up\\s+tfLabel \"LATER\"\\s+mcPopupContent \\d+\\s+tfHelp1 \"Running low on coins\\?\"", screens[0]);
		Assert.Contains("<mcShopPageClass>", screens[1]);
		Assert.Contains("mcBuyCoins 3 dn", screens[1]);
		Assert.Contains("tfCoins \"13\"", screens[2]);
		Assert.DoesNotContain("Running low on coins?", screens[2]);
		Assert.Equal(1, Count(run.Errors, "Push Shop Popup, type=COIN"));
	}

	// J36: the level-up share question: Facebook and Twitter each share once, then Continue closes it.
	[Fact]
	public void LevelUpShareGoesToFacebookAndTwitterOnce()
	{
		HostRun run = HostRun.Play(INTRO + Times(14, "tap 320 680\nfall\nfall\n") + "shake\nframes 30\n"
			+ Times(10, "tap 320 680\nfall\nfall\n") + "frames 30\nscreen\npress btFacebook\npress btFacebook\npress btTwitter\nscreen\n"
			+ "press btNo\nframes 10\nscreen\n");
		string[] screens = Screens(run);
		Assert.Contains("tfXPlevel \"2\"", screens[0]);
		Assert.Contains("tfHelp1 \"You reached level 2 !  Share it with your friends?\"", screens[0]);
		Assert.Equal(1, Count(run.Errors, "Facebook.OpenDialog(feed,"));
		Assert.Contains("description=I just reached level 2 pushing coins!", run.Errors);
		Assert.Equal(1, Count(run.Errors, "Twitter.SendTweet(I just reached level 2 pushing coins!"));
		Assert.Matches("btFacebook 1 up\\s+mcCheck", screens[1]);
		Assert.Matches("btTwitter 1 up\\s+mcCheck", screens[1]);
		Assert.DoesNotContain("<mcPopupShareAnimClass>", screens[2]);
	}

	// J42: "tap here" with the HUD hidden, its tap drops the first coin, then the welcome; saved, so a restart skips them.
	[Fact]
	public void TutorialFirstPopupsShowOnceAcrossARestart()
	{
		HostRun run = HostRun.Play("press btPlay\nframes 150\nscreen\ntap 320 700\nframes 60\nscreen\ntap 320 700\nframes 30\nscreen\nquit\n");
		string[] screens = Screens(run);
		Assert.Contains("tfHelp1 \"Tap here to drop a coin!\"", screens[0]);
		Assert.DoesNotContain("mcHeaderScores", screens[0]);
		Assert.Contains("tfCoins \"44\"", screens[1]);
		Assert.Contains("tfHelp1 \"Welcome! Tap the table to drop a coin.\"", screens[1]);
		Assert.DoesNotContain("tfHelp1", screens[2]);
		Assert.Equal("popupTapHere", run.SavedValue("popupShown0"));
		Assert.Equal("initPopup1", run.SavedValue("popupShown1"));

		string prefs = Path.Combine(Path.GetTempPath(), "shop-tutorial-" + Guid.NewGuid().ToString("N") + ".json");
		File.WriteAllText(prefs, run.Saved.GetRawText());
		HostRun again = HostRun.Play("press btPlay\nframes 150\nscreen\nquit\n", prefs: prefs);
		Assert.Contains("mcHeaderScores", again.After("screen"));
		Assert.DoesNotContain("tfHelp1", again.After("screen"));
	}

	// J38: while a tutorial waits for the shake bar, every other button is ignored; the shake bar goes through.
	[Fact]
	public void TutorialWaitingForTheShakeBarIgnoresOtherButtons()
	{
		HostRun run = HostRun.Play(INTRO + Times(6, "tap 320 680\nfall\nfall\n") + "frames 30\npress btShop\npress btSkills\nscreen\n"
			+ "press mcShakeBar\nframes 30\nscreen\n");
		string[] screens = Screens(run);
		Assert.Contains("<mcIngameClass>", screens[0]);
		Assert.Contains("tfHelp1 \"The shake bar is full: shake your phone to move the coins!\"", screens[0]);
		Assert.DoesNotContain("page=SHOPPAGE", run.Errors);
		Assert.DoesNotContain("page=SKILLSPAGE", run.Errors);
		Assert.Contains("Mixpanel.track(Shake Phone)", run.Errors);
		Assert.DoesNotContain("tfHelp1", screens[1]);
	}
}
