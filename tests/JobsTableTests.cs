using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static HostRun;

// The table: coin drops, the pusher, coins over the front, XP and levels, the coin refill, the tilt bar and the
// shake, special coins and prizes, monuments and the trophy room, and the save across a restart.
public class JobsTableTests : IDisposable
{
	// Into the game of a returning player (the start flyer plays first).
	const string PLAY = "press btPlay\nframes 150\n";

	public void Dispose()
	{
		RulesScene.Clear();
	}

	// The save's time stamp moved back, as if the player had been away that many seconds.
	static void Away(string prefs, long seconds)
	{
		JsonNode save = JsonNode.Parse(File.ReadAllText(prefs));
		save["strings"]["lastSaveTime"] = (long.Parse((string)save["strings"]["lastSaveTime"]) - seconds).ToString();
		File.WriteAllText(prefs, save.ToJsonString());
	}

	static long Now()
	{
		return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	// A number the screen shows: tfCoins, tfDiamond, tfXPlevel, or the experience before the slash of tfComplete.
	static int Shown(string screen, string field)
	{
		return int.Parse(Regex.Match(screen, field + " \"(\\d+)").Groups[1].Value);
	}

	// The tilt bar: its plus button's frame and label, and the bar's frame ("1 up 3").
	static string Bar(string screen)
	{
		Match bar = Regex.Match(screen, "btPlus (\\d \\w+)\n(?:        .*\n)*      mcShakeBarLevel (\\d+)\n");
		return bar.Groups[1].Value + " " + bar.Groups[2].Value;
	}

	// In this process, for what the screen cannot show (the pusher, the items): a returning player in the game.
	internal static void Table(params (string key, object value)[] values)
	{
		RulesScene.Fresh(Save(values.Prepend(("levelsThreshold", 100)).ToArray()));
		MainScene.Load();
		Engine.Frames(30);
		RulesScene.Run("press btPlay", "frames 150");
	}

	// The oldest item on the table, made of that type, is pushed over the middle of the tray.
	static void Collect(ItemBehaviour.ItemType type)
	{
		GameObject item = Program.ItemsOnTable()[0];
		item.GetComponent<ItemBehaviour>().type = type;
		item.transform.position = new Vector3(0f, 0f, item.transform.position.z);
		RulesScene.Run("fall");
	}

	// The pusher's far and near ends over that many frames.
	static (float far, float near) Stroke(int frames)
	{
		Transform dozer = GameObject.Find("dozer").transform;
		float far = 0f, near = -10f;
		for (int i = 0; i < frames; i++)
		{
			Engine.Frame();
			far = Mathf.Min(far, dozer.position.z);
			near = Mathf.Max(near, dozer.position.z);
		}
		return (far, near);
	}

	// J13: a tap on the table drops a coin from the wallet; taps below the table's band or in the top strip drop none.
	[Fact]
	public void TapDropsACoinOnlyOnTheTable()
	{
		HostRun run = HostRun.Play(INTRO + "screen\ntap 100 700\ntap 500 600\ntap 320 400\ntap 320 900\nscreen\nquit\n");
		string[] screens = Screens(run);
		Assert.Contains("tfCoins \"44\"", screens[0]);
		Assert.Contains("tfCoins \"42\"", screens[1]);
		Assert.Equal("42", run.SavedValue("playerCoins"));
		Assert.Equal("3", run.SavedValue("trk_coinsDropped"));
	}

	// J13, J32: an empty wallet drops nothing; every second empty tap offers coins.
	[Fact]
	public void EmptyWalletDropsNothingAndOffersCoins()
	{
		HostRun run = HostRun.Play(PLAY + "tap 320 700\nframes 30\nscreen\ntap 320 700\nframes 30\nscreen\nquit\n", prefs: Save(("playerCoins", 0)));
		string[] screens = Screens(run);
		Assert.Contains("tfCoins \"0\"", screens[0]);
		Assert.DoesNotContain("btBuy_coins_0", screens[0]);
		Assert.Contains("Get more coins or wait for free ones.", screens[1]);
	}

	// J16: a coin pushed over the tray pays a coin and a point of experience; one pushed off a side is lost.
	[Fact]
	public void CoinOverTheTrayPaysAndCoinOffTheSideIsLost()
	{
		HostRun run = HostRun.Play(PLAY + Times(30, "fall\n") + "screen\ntap 10 700\nfall\nscreen\ntap 320 700\nfall\nscreen\nquit\n",
			prefs: Save(("levelsThreshold", 100)));
		string[] screens = Screens(run);
		int coins = Shown(screens[0], "tfCoins"), xp = Shown(screens[0], "tfComplete");
		Assert.Equal(coins - 45, xp);
		Assert.InRange(xp, 20, 29);
		Assert.Equal(xp, Shown(screens[1], "tfComplete"));
		Assert.Equal(coins - 1, Shown(screens[1], "tfCoins"));
		Assert.Equal(xp + 1, Shown(screens[2], "tfComplete"));
		Assert.Equal(coins - 1, Shown(screens[2], "tfCoins"));
	}

	// J18: the experience that fills the bar raises the level: the bar starts again, the player is asked to share.
	[Fact]
	public void FullExperienceBarRaisesTheLevel()
	{
		HostRun run = HostRun.Play(PLAY + "screen\nfall\nframes 30\nscreen\npress btNo\nframes 30\nscreen\nquit\n", prefs: Save(("playerLevelProgress", 24f)));
		string[] screens = Screens(run);
		Assert.Contains("tfComplete \"24/25\"", screens[0]);
		Assert.Contains("tfXPlevel \"2\"", screens[1]);
		Assert.Contains("tfComplete \"0/25\"", screens[1]);
		Assert.Contains("You reached level 2 !", screens[1]);
		Assert.DoesNotContain("<mcPopupShareAnimClass>", screens[2]);
		Assert.Contains("Exp Increased, level=2", run.Errors);
		Assert.Equal("2", run.SavedValue("playerLevel"));
		Assert.Equal("0", run.SavedValue("playerLevelProgress"));
	}

	// J18: the experience a level needs is set again every fifth level (25 more each five), up to 150.
	[Fact]
	public void LevelThresholdRisesEveryFifthLevelUpToItsCap()
	{
		foreach ((int level, int threshold, string shown) in new[] { (4, 25, "0/45"), (5, 45, "0/45"), (29, 145, "0/150") })
		{
			HostRun run = HostRun.Play(PLAY + "fall\nframes 30\nscreen\nquit\n",
				prefs: Save(("playerLevel", level), ("levelsThreshold", threshold), ("playerLevelProgress", threshold - 1f)));
			Assert.Equal(level + 1, Shown(run.After("screen"), "tfXPlevel"));
			Assert.Contains("tfComplete \"" + shown + "\"", run.After("screen"));
		}
	}

	// J22a: below the cap the wallet gains a coin every 30 s of play; at the cap the timer stands still.
	[Fact]
	public void CoinsRefillWhilePlayingUpToTheCap()
	{
		HostRun run = HostRun.Play(PLAY + "screen\nframes 900\nscreen\nframes 900\nscreen\nquit\n", prefs: Save(("playerCoins", 44)));
		string[] screens = Screens(run);
		Assert.Contains("tfCoins \"44\"", screens[0]);
		Assert.Contains("tfCoins \"45\"", screens[1]);
		Assert.Contains("mcCoinTimer 1\n", screens[2]);
		Assert.Equal("45", run.SavedValue("playerCoins"));
	}

	// J22a, J4: going to the background saves the game; a resume at once adds nothing; an hour away adds a coin
	// for every 9 minutes.
	[Fact]
	public void HourAwayAddsACoinEveryNineMinutes()
	{
		string prefs = Save(("playerCoins", 30));
		HostRun first = HostRun.Play(PLAY + "pause\nresume\nscreen\npause\n", prefs: prefs);
		Assert.Contains("tfCoins \"30\"", first.After("screen"));
		Assert.InRange(long.Parse(first.SavedValue("lastSaveTime")), Now() - 60, Now());
		Away(prefs, 3600);
		HostRun second = HostRun.Play(PLAY + "screen\nquit\n", prefs: prefs);
		Assert.Contains("tfCoins \"36\"", second.After("screen"));
	}

	// J22a: time away fills the wallet up to the cap only, and never takes coins above it.
	[Fact]
	public void TimeAwayRefillsUpToTheCapOnly()
	{
		foreach ((int coins, int shown) in new[] { (30, 45), (60, 60) })
		{
			HostRun run = HostRun.Play(PLAY + "screen\nquit\n", prefs: Save(("playerCoins", coins), ("lastSaveTime", (Now() - 36000).ToString())));
			Assert.Equal(shown, Shown(run.After("screen"), "tfCoins"));
		}
	}

	// J21: each coin in the tray fills the tilt bar by a tenth; the full bar greys its plus button and its tutorial
	// asks for a shake; a tap on the bar shakes and empties it; a shake with an empty bar does nothing.
	[Fact]
	public void FullTiltBarShakesOnceAndEmpties()
	{
		HostRun run = HostRun.Play(PLAY + Times(12, "fall\nscreen\n") + "frames 60\npress mcShakeBar\nframes 30\nscreen\nshake\nscreen\nquit\n",
			prefs: Save(4, ("levelsThreshold", 100)));
		string[] screens = Screens(run);
		string nine = screens.First(x => x.Contains("tfComplete \"9/100\"")), ten = screens.First(x => x.Contains("tfComplete \"10/100\""));
		Assert.Equal("1 up 3", Bar(nine));
		Assert.Equal("4 gh 4", Bar(ten));
		Assert.Contains("tfHelp1 \"The shake bar is full: shake your phone to move the coins!\"", ten);
		Assert.Equal("1 up 1", Bar(screens[12]));
		Assert.DoesNotContain("tfHelp1", screens[12]);
		Assert.Equal("1 up 1", Bar(screens[13]));
		Assert.Equal(1, Count(run.Errors, "Mixpanel.track(Shake Phone)"));
	}

	// J21: a shake before the tilt tutorial offers "tap to continue" closes it and leaves the table taking taps.
	[Fact]
	public void ShakeThatClosesTheTiltTutorialLeavesTheTableTakingTaps()
	{
		HostRun run = HostRun.Play(PLAY + Times(12, "fall\n") + "screen\nshake\ntap 320 700\nscreen\nquit\n", prefs: Save(4, ("levelsThreshold", 100)));
		string[] screens = Screens(run);
		Assert.Contains("shake your phone", screens[0]);
		Assert.DoesNotContain("tfHelp1", screens[1]);
		Assert.Equal(Shown(screens[0], "tfCoins") - 1, Shown(screens[1], "tfCoins"));
	}

	// J33: the plus button fills the tilt bar for 3 diamonds ("later" leaves all as it was); without 3 diamonds
	// the player is asked to get more.
	[Fact]
	public void DiamondsFillTheTiltBarAndTooFewAskForMore()
	{
		HostRun run = HostRun.Play(PLAY + "press btPlus\nframes 30\nscreen\npress btNo\nframes 30\nscreen\npress btPlus\nframes 30\npress btYes\n"
			+ "frames 30\nscreen\nshake\npress btPlus\nframes 30\npress btYes\nframes 30\nscreen\nquit\n", prefs: Save(("playerDiamonds", 4)));
		string[] screens = Screens(run);
		Assert.Contains("tfHelp1 \"Fill the shake bar for 3 diamonds?\"", screens[0]);
		Assert.DoesNotContain("tfHelp1", screens[1]);
		Assert.Contains("tfDiamond \"4\"", screens[1]);
		Assert.Equal("1 up 1", Bar(screens[1]));
		Assert.Contains("tfDiamond \"1\"", screens[2]);
		Assert.Equal("4 gh 4", Bar(screens[2]));
		Assert.Contains("tfHelp1 \"You don't have enough diamonds. Do you want to get more?\"", screens[3]);
		Assert.Equal("1 up 1", Bar(screens[3]));
		Assert.Equal("1", run.SavedValue("playerDiamonds"));
	}

	// J15: the pusher strokes between its two ends; a dozer coin in the tray lengthens its stroke for 12 s; it
	// stands still while the game is paused (the shop).
	[Fact]
	public void PusherStrokesDoublesOnADozerCoinAndStandsStillWhilePaused()
	{
		Table();
		(float far, float near) = Stroke(150);
		Assert.InRange(far, -8.05f, -7.85f);
		Assert.InRange(near, -4.15f, -4.0f);
		Collect(ItemBehaviour.ItemType.COIN_DOZER);
		(far, near) = Stroke(150);
		Assert.InRange(far, -8.05f, -7.85f);
		Assert.InRange(near, -2.9f, -2.75f);
		Engine.Frames(12 * 30);
		Assert.InRange(Stroke(150).near, -4.15f, -4.0f);
		RulesScene.Run("press btShop");
		Assert.Equal(Stroke(60).far, Stroke(60).near);
	}

	// J23: special coins in the tray: the XP coin gives 10 more experience, the rain coin 10 coins on the table,
	// the tilt coin a full tilt bar, the slot coin starts the slot machine, also after a session cashed in.
	[Fact]
	public void SpecialCoinsTakeTheirEffects()
	{
		Table();
		Collect(ItemBehaviour.ItemType.COIN_XP);
		Assert.Contains("tfComplete \"11/100\"", RulesScene.Run("screen"));
		int items = Program.ItemsOnTable().Count;
		Collect(ItemBehaviour.ItemType.COIN_RAIN);
		Assert.Equal(items + 9, Program.ItemsOnTable().Count);
		Collect(ItemBehaviour.ItemType.COIN_TILT);
		Assert.Equal("4 gh 4", Bar(RulesScene.Run("screen")));
		Collect(ItemBehaviour.ItemType.COIN_SLOT);
		Assert.Contains("<mcSvolSlotMachineClass>", RulesScene.Run("frames 60", "screen"));
		RulesScene.Run("frames 150", "press mcButtonCashIn", "frames 90");
		Collect(ItemBehaviour.ItemType.COIN_SLOT);
		Assert.Contains("<mcSvolSlotMachineClass>", RulesScene.Run("frames 60", "screen"));
	}

	// J19, J20: a monument falls when its countdown ends; in the tray it becomes a trophy, ready in the trophy room
	// the tutorial leads to; back in the game the player is asked to share it.
	[Fact]
	public void CaughtMonumentBecomesATrophy()
	{
		HostRun run = HostRun.Play(PLAY + "tap 320 700\n" + Times(32, "fall\n") + "frames 90\nscreen\npress btOptionsIngame\nframes 30\nscreen\n"
			+ "press btStats\nframes 30\nscreen\nframes 60\ntap 320 700\nframes 30\npress btButtonBack\nframes 30\nscreen\nquit\n",
			prefs: Save(9, ("levelsThreshold", 100), ("nextBuildingCounter", 1)));
		string[] screens = Screens(run);
		Assert.Contains("tfHelp1 \"You caught a monument! See it in the trophy room.\"", screens[0]);
		Assert.Contains("tfHelp1 \"Open the trophy room.\"", screens[1]);
		MatchCollection ready = Regex.Matches(screens[2], "(\\w+) 2\n(?:.*mcButtonTrophyClass.*\n)?\\s+mcTimer 2\n");
		Assert.Single(ready);
		Assert.Contains("tfHelp1 \"Your trophies give you coins and diamonds from time to time.\"", screens[2]);
		Assert.Contains("You collected a new trophy!", screens[3]);
		Assert.Equal("True", run.SavedValue(ready[0].Groups[1].Value + "_used"));
		Assert.Equal(1, Count(run.Errors, "Monument Collected"));
		Assert.InRange(int.Parse(run.SavedValue("nextBuildingCounter")), 60, 99);
	}

	// J19: the ninth monument completes the set: a banner and a share question, and no monument falls any more.
	[Fact]
	public void NinthMonumentCompletesTheSet()
	{
		string[] caught = { "bigbeng", "colosseo", "japtemple", "kremlin", "libertystatue", "pyramid", "tajmahal", "temple" };
		HostRun run = HostRun.Play(PLAY + "tap 320 700\n" + Times(32, "fall\n") + "frames 30\nscreen\nframes 200\nscreen\npress btNo\n"
			+ Times(3, "tap 320 700\n") + "quit\n", prefs: Save(caught.Select(id => (id + "_used", (object)"True"))
			.Append(("levelsThreshold", 100)).Append(("nextBuildingCounter", 1)).ToArray()));
		string[] screens = Screens(run);
		Assert.Contains("<mcSvolazAllPrizesClass>", screens[0]);
		Assert.Contains("You collected all the trophies!", screens[1]);
		Assert.Equal("True", run.SavedValue("toureiffel_used"));
		Assert.Equal("0", run.SavedValue("nextBuildingCounter"));
		Assert.Equal("1", run.SavedValue("all_monument_c"));
	}

	// A trophy's saved state: collected monument, seconds left, seconds between bonuses, coins (0) or diamonds (1), bonus.
	static (string, object)[] Trophy(string id, int n, float left, float wait, int type, int bonus)
	{
		return new (string, object)[] { (id + "_used", "True"), ("TROPHY" + n + "ti", left), ("TROPHY" + n + "wt", wait), ("TROPHY" + n + "bt", type), ("TROPHY" + n + "bq", bonus) };
	}

	// A trophy's clip: its frame, its timer's frame, the time it shows ("2 1 0h 5m"; "2 2" ready; "1" not caught).
	static string Slot(string screen, string id)
	{
		Match slot = Regex.Match(screen, id + " (\\d)\n(?:.*mcButtonTrophyClass.*\n)?(?:\\s+mcTimer (\\d)\n)?(?:(?:.*\n){0,2}?.*tfTimer \"(.*)\")?");
		string timer = slot.Groups[2].Value;
		return (slot.Groups[1].Value + " " + timer + (timer == "1" ? " " + slot.Groups[3].Value : "")).Trim();
	}

	// J20: trophies whose timers ran out while the player was away are ready: a click pays their coins or
	// diamonds and starts the timer again; a trophy not ready pays nothing, nor a second click.
	[Fact]
	public void ReadyTrophyPaysAndStartsItsTimerAgain()
	{
		HostRun run = HostRun.Play(PLAY + "press btOptionsIngame\npress btStats\nscreen\npress bigbeng\nframes 30\nscreen\n"
			+ "press bigbeng\npress tajmahal\npress toureiffel\nframes 30\nscreen\nquit\n", prefs: Save(Trophy("bigbeng", 1, 100f, 300f, 0, 10)
			.Concat(Trophy("tajmahal", 7, 100f, 3600f, 1, 1)).Concat(Trophy("toureiffel", 9, 5000f, 7200f, 1, 3))
			.Append(("lastSaveTime", (Now() - 200).ToString())).ToArray()));
		string[] screens = Screens(run);
		Assert.Equal("2 2", Slot(screens[0], "bigbeng"));
		Assert.Equal("2 2", Slot(screens[0], "tajmahal"));
		Assert.Equal("2 1 1h 20m", Slot(screens[0], "toureiffel"));
		Assert.Contains("tfCoins \"55\"", screens[1]);
		Assert.Equal("2 1 0h 5m", Slot(screens[1], "bigbeng"));
		Assert.Contains("tfCoins \"55\"", screens[2]);
		Assert.Contains("tfDiamond \"11\"", screens[2]);
		Assert.Equal("2 1 1h 0m", Slot(screens[2], "tajmahal"));
		Assert.InRange(float.Parse(run.SavedValue("TROPHY1ti")), 250f, 300f);
	}

	// J20: trophy timers run down while playing (here from a save with no time stamp: no time away).
	[Fact]
	public void TrophyTimerRunsDownWhilePlaying()
	{
		HostRun run = HostRun.Play(PLAY + "press btOptionsIngame\npress btStats\nscreen\nframes 3000\nscreen\nquit\n",
			prefs: Save(Trophy("bigbeng", 1, 100f, 300f, 0, 10)));
		string[] screens = Screens(run);
		Assert.Equal("2 1 0h 2m", Slot(screens[0], "bigbeng"));
		Assert.Equal("2 2", Slot(screens[1], "bigbeng"));
	}

	// J23: a prize in the tray pays 15 coins and 5 experience and points the player to the skills.
	[Fact]
	public void PrizePaysCoinsAndExperience()
	{
		HostRun run = HostRun.Play(PLAY + "tap 320 700\n" + Times(31, "fall\n") + "screen\nfall\nframes 120\nscreen\nquit\n",
			prefs: Save(5, ("levelsThreshold", 100), ("Ability_Coins for prize", "1000,1,0")));
		string[] screens = Screens(run);
		Assert.Equal(Shown(screens[0], "tfCoins") + 15, Shown(screens[1], "tfCoins"));
		Assert.Equal(Shown(screens[0], "tfComplete") + 5, Shown(screens[1], "tfComplete"));
		Assert.Contains("tfHelp1 \"You won your first prize! Spend it on skills.\"", screens[1]);
		Assert.Equal("1", run.SavedValue("trk_prizesCollected"));
		Assert.Equal("1000,1,1", run.SavedValue("Ability_Coins for prize"));
	}

	// J4: after a restart the wallet, the level and the experience are as they were left, the monument left on
	// the table is back on it, and the play time is counted once.
	[Fact]
	public void ProgressAndTheMonumentOnTheTableSurviveARestart()
	{
		string prefs = Save(("levelsThreshold", 100), ("nextBuildingCounter", 1), ("playerLevel", 3), ("playerDiamonds", 7));
		HostRun first = HostRun.Play(PLAY + "tap 320 700\n" + Times(5, "fall\n") + "screen\nframes 300\npause\nquit\n", prefs: prefs);
		string left = first.After("screen");
		string monument = Regex.Match(File.ReadAllText(prefs), "\"(\\w+)_spawn\":\\s*\"True\"").Groups[1].Value;
		Assert.NotEqual("", monument);
		// The play time is saved on the pause and again on the quit, and counted once.
		Assert.InRange(float.Parse(first.SavedValue("trk_totalTime")), 15f, 18f);
		HostRun second = HostRun.Play(PLAY + "screen\n" + Times(31, "fall\n") + "quit\n", 2, prefs);
		string back = Screens(second)[0];
		foreach (string field in new[] { "tfCoins", "tfDiamond", "tfXPlevel", "tfComplete" })
			Assert.Equal(Shown(left, field), Shown(back, field));
		Assert.Contains("tfDiamond \"7\"", back);
		Assert.Contains("tfXPlevel \"3\"", back);
		Assert.Equal("True", second.SavedValue(monument + "_used"));
		Assert.Equal("False", second.SavedValue(monument + "_spawn"));
	}
}
