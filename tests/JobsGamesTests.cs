using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static HostRun;

// The slot machine, the hole and disco mini-games, the skills page, the popups with the not-enough-diamonds
// question, and the achievements.
public class JobsGamesTests
{
	// A slot session that was running when the player left, with that many tries and diamonds.
	static string SlotSave(int tries, int diamonds = 10)
	{
		return Save(("isInSlotMachine", "True"), ("howManyTriesLeft", tries), ("playerDiamonds", diamonds));
	}

	const string PULL = "drag mcLeverHandle 320 100\nframes 90\n";

	// The coins each spin paid, from the slot machine's log.
	static int[] Wins(HostRun run)
	{
		return Regex.Matches(run.Errors, "Slot machine: \\d \\d \\d wins (\\d+)").Select(m => int.Parse(m.Groups[1].Value)).ToArray();
	}

	// J14: a session resumed after a restart: the lever spins and pays, cash-in turns the tries left into coins.
	[Fact]
	public void SlotSpinPaysItsLineAndCashInPaysTheTriesLeft()
	{
		HostRun run = HostRun.Play("press btPlay\nframes 150\nscreen\n" + PULL + "screen\npress mcButtonCashIn\nframes 60\nscreen\nquit\n",
			prefs: SlotSave(3));
		string[] screens = Screens(run);
		Assert.Contains("mcLeverHandle", screens[0]);
		Assert.Contains("tfCounter \"3\"", screens[0]);
		Assert.Contains("tfLabelValue \"6x\"", screens[0]);
		Assert.DoesNotContain("mcShakeBar", screens[0]);
		int win = Assert.Single(Wins(run));
		Assert.Contains("tfCounter \"2\"", screens[1]);
		Assert.Contains("tfLabelValue \"4x\"", screens[1]);
		Assert.Contains("tfCoins \"" + (45 + win) + "\"", screens[1]);
		Assert.Contains("tfCoins \"" + (45 + win + 4) + "\"", screens[2]);
		Assert.DoesNotContain("mcLeverHandle", screens[2]);
		Assert.DoesNotContain("mcCounter", screens[2]);
		Assert.Contains("mcShakeBar", screens[2]);
		Assert.Equal("False", run.SavedValue("isInSlotMachine"));
		Assert.Equal("0", run.SavedValue("howManyTriesLeft"));
		Assert.Equal((45 + win + 4).ToString(), run.SavedValue("playerCoins"));
	}

	// J14: the lever spins only when pulled past 95% of its travel, and not while the paytable is open.
	[Fact]
	public void LeverSpinsOnlyPastItsTravelAndNotUnderThePaytable()
	{
		// The handle starts at the top of the screen (y 960); 450 pixels are its whole travel.
		HostRun run = HostRun.Play("press btPlay\nframes 150\ndrag mcLeverHandle 320 550\nframes 30\nscreen\n"
			+ "press btPaytableTemp\nframes 30\nscreen\n" + PULL + "screen\npress btExitPaytable\nframes 30\n" + PULL + "screen\n",
			prefs: SlotSave(3));
		string[] screens = Screens(run);
		Assert.Contains("tfCounter \"3\"", screens[0]);
		Assert.Contains("mcPaytableAnim", screens[1]);
		Assert.Contains("btExitPaytable", screens[1]);
		Assert.Contains("tfCounter \"3\"", screens[2]);
		Assert.DoesNotContain("mcPaytableAnim", screens[3]);
		Assert.Contains("tfCounter \"2\"", screens[3]);
		Assert.Single(Wins(run));
	}

	// J14, J27a, J28: with no tries left a try is offered for diamonds; without diamonds the question comes up:
	// "later" brings the offer back, "yes" opens the diamond shop; tapping away from the offer ends the session.
	[Fact]
	public void AnotherTryForDiamondsAndTheNotEnoughDiamondsQuestion()
	{
		HostRun run = HostRun.Play("press btPlay\nframes 150\n" + PULL + "screen\npress mcButtonAnotherTry\nframes 60\nscreen\n"
			+ Times(3, PULL) + "press mcButtonAnotherTry\nframes 30\nscreen\npress btNo\nframes 30\nscreen\n"
			+ "press mcButtonAnotherTry\nframes 30\npress btYes\nframes 30\nscreen\nquit\n", prefs: SlotSave(1, 1));
		string[] screens = Screens(run);
		Assert.Contains("tfLabel1 \"DIAMONDS: 1\"", screens[0]);
		Assert.Contains("tfLabel2 \"TRIES: 3\"", screens[0]);
		Assert.Contains("tfCounter \"3\"", screens[1]);
		Assert.Contains("tfDiamond \"0\"", screens[1]);
		Assert.Equal(4, Wins(run).Length);
		Assert.Contains("tfHelp1 \"You don't have enough diamonds. Do you want to get more?\"", screens[2]);
		Assert.DoesNotContain("mcButtonAnotherTry", screens[2]);
		Assert.DoesNotContain("<mcPopup", screens[3]);
		Assert.Contains("mcButtonAnotherTry", screens[3]);
		Assert.Contains("<mcShopPageClass>", screens[4]);
		Assert.Contains("mcBuyDiamonds 3 dn", screens[4]);
		Assert.Equal("0", run.SavedValue("playerDiamonds"));

		HostRun away = HostRun.Play("press btPlay\nframes 150\n" + PULL + "tap 100 900\nframes 30\nscreen\nquit\n", prefs: SlotSave(1, 1));
		Assert.DoesNotContain("mcButtonAnotherTry", away.After("screen"));
		Assert.Contains("mcShakeBar", away.After("screen"));
		Assert.Equal("False", away.SavedValue("isInSlotMachine"));
		Assert.Equal("1", away.SavedValue("playerDiamonds"));
	}

	// J17: 90 s into play the holes open; each coin pushed into one is a slot try; at the end the slot machine
	// starts with them; after that session the countdown runs again.
	[Fact]
	public void HoleGameTurnsCoinsInTheHolesIntoSlotTries()
	{
		HostRun run = HostRun.Play("press btPlay\nframes 2600\nscreen\nframes 150\nscreen\n" + Times(10, "fall\n") + "screen\n"
			+ "frames 600\nscreen\npress mcButtonCashIn\nframes 2750\nscreen\nquit\n", prefs: Save());
		string[] screens = Screens(run);
		Assert.DoesNotContain("mcCounter", screens[0]);
		Assert.Contains("<mcSvolMinigameClass>", screens[1]);
		Assert.Contains("tfCounter \"0\"", screens[1]);
		int won = Count(screens[2], "<mcSvolazGreatClass>");
		Assert.InRange(won, 1, 10);
		Assert.Contains("tfCounter \"" + won + "\"", screens[2]);
		Assert.Contains("mcLeverHandle", screens[3]);
		Assert.Contains("tfCounter \"" + won + "\"", screens[3]);
		Assert.Contains("tfLabelValue \"" + 2 * won + "x\"", screens[3]);
		// Once that slot session is cashed in, the countdown runs again: 90 s later the holes open again.
		Assert.Contains("<mcSvolMinigameClass>", screens[4]);
		Assert.Contains("tfCounter \"0\"", screens[4]);
	}

	// J25: a disco coin reaching the tray starts the disco (a long player's skills make special coins common).
	[Fact]
	public void DiscoCoinStartsTheDisco()
	{
		string batch = Times(5, "tap 300 690\nfall\n") + "screen\nframes 40\ntap 320 900\nframes 10\npress btNo\npress mcButtonCashIn\n"
			+ "screen\nframes 50\nscreen\n";
		HostRun run = HostRun.Play("press btPlay\nframes 100\n" + Times(30, batch) + "quit\n",
			prefs: Save(("Ability_Coins for transform", "28,10,0"), ("Ability_Coins for bonus", "12,10,0")));
		Assert.Contains("<mcSvolazDiscoClass>", run.Output);
		Assert.True(float.Parse(run.SavedValue("disco_moments_c")) >= 1f);
		Assert.DoesNotContain("Exception", run.Errors);
	}

	// J27a: a popup shown over another waits its turn: closing the newer one brings back the older one over
	// the still paused table; only closing the last one takes the blocker away and restarts the table.
	[Fact]
	public void PopupsQueueAndOnlyTheLastOneRestartsTheTable()
	{
		RulesScene.Fresh(Save());
		try
		{
			MainScene.Load();
			Engine.Frames(30);
			RulesScene.Run("press btPlay");
			Engine.Frames(100);
			SlotInterface ui = SlotInterface.Instance;
			Assert.Equal(1f, Time.timeScale);
			SlotInterface.PopupTwoButtons first = Question("first"), second = Question("second");
			first.Show();
			second.Show();
			Assert.Same(second, ui.currentPopup);
			Assert.Equal(0f, Time.timeScale);
			ui.DestroyCurrentPopup();
			Assert.Same(first, ui.currentPopup);
			Assert.Empty(ui.backupPopupList);
			Assert.Equal(0f, Time.timeScale);
			Assert.True(ui.IsAllScreenButtonVisible());
			ui.DestroyCurrentPopup();
			Assert.Null(ui.currentPopup);
			Assert.Equal(1f, Time.timeScale);
			Assert.False(ui.IsAllScreenButtonVisible());
		}
		finally
		{
			RulesScene.Clear();
		}
	}

	static SlotInterface.PopupTwoButtons Question(string text)
	{
		return new SlotInterface.PopupTwoButtons(SlotInterface.PopupType.TwoButtons, text, "", "YES", "LATER", new Vector2(320f, 480f));
	}

	// J24, J28: an upgrade fills the bar, takes the diamonds, raises the level and its price and shows the
	// ability-up popup; without enough diamonds the question comes up and "later" leaves everything as it was.
	// The first visit with a skill in progress explains the page in two tips.
	[Fact]
	public void SkillUpgradeSpendsDiamondsAndRaisesTheLevel()
	{
		HostRun run = HostRun.Play("press btPlay\nframes 100\npress btSkills\nframes 30\nscreen\npress btUpgrade1\nframes 160\nscreen\n"
			+ "press mcBonusCoins\nframes 10\npress btUpgrade2\nframes 30\nscreen\npress btNo\nframes 30\nscreen\nquit\n",
			prefs: Save(("playerDiamonds", 7)));
		string[] screens = Screens(run);
		Assert.Equal(7, Count(screens[0], "<mcStatsTabClass>"));
		Assert.Equal(7, Count(screens[0], "tfLabel2 \"FOR 5\""));
		Assert.Matches("btUpgrade1 1 up\\s+tfLabel1 \"UPGRADE\"\\s+tfLabel2 \"FOR 5\"", screens[0]);
		Assert.Contains("tfDiamond \"2\"", screens[1]);
		Assert.Matches("btUpgrade1 1 up\\s+tfLabel1 \"UPGRADE\"\\s+tfLabel2 \"FOR 7\"", screens[1]);
		Assert.Contains("<mcPopupAbilityClass>", screens[1]);
		Assert.Contains("upgraded this ability to level 2", screens[1]);
		Assert.Contains("The slot machine starts more often.", screens[1]);
		Assert.Contains("tfHelp1 \"You don't have enough diamonds. Do you want to get more?\"", screens[2]);
		Assert.DoesNotContain("<mcPopup", screens[3]);
		Assert.Contains("<mcStatsPageClass>", screens[3]);
		Assert.Equal("2", run.SavedValue("playerDiamonds"));
		Assert.Equal("39,2,0", run.SavedValue("Ability_Slot Probability"));
		Assert.Equal("30,1,0", run.SavedValue("Ability_Coins for bonus"));

		string[] tips = Screens(HostRun.Play("press btPlay\nframes 100\npress btSkills\nframes 60\nscreen\ntap 320 500\nframes 60\nscreen\nquit\n",
			prefs: Save(6, ("Ability_Coins for bonus", "30,1,2"))));
		Assert.Contains("tfHelp1 \"Collect special coins to fill your skills.\"", tips[0]);
		Assert.Contains("tfHelp1 \"Spend diamonds to upgrade a skill right away.\"", tips[1]);
	}

	// J34: all seven skills at level 2 complete the first abilities achievement, reported once and saved.
	[Fact]
	public void AbilitiesAchievementIsReportedOnce()
	{
		HostRun run = HostRun.Play("press btPlay\nframes 100\npress btSkills\nframes 30\n"
			+ Times(2, "press btUpgrade0\nframes 160\npress mcBonusCoins\nframes 10\n") + "quit\n",
			prefs: Save(("playerDiamonds", 20), ("Ability_Slot Probability", "39,2,0"), ("Ability_Coins for bonus", "28,2,0"),
				("Ability_Coins for transform", "12,2,0"), ("Ability_Coins for prize", "12,2,0"), ("Ability_Dozer speed", "1.1,2,0"),
				("Ability_Coins for tilt level", "11,2,0")));
		Assert.Equal("14,3,0", run.SavedValue("Ability_Walls Timer"));
		Assert.Equal(1, Count(run.Errors, "Social.ReportProgress abilities_easy 100"));
		Assert.DoesNotContain("abilities_medium", run.Errors);
		Assert.Equal("1", run.SavedValue("ability_level_easy_d"));
		Assert.Equal("1", run.SavedValue("ability_level_easy_c"));
		Assert.Equal("0", run.SavedValue("ability_level_medium_c"));
	}
}
