/*
 * Each test builds a fresh scene in the constructor and clears it in Dispose. Slot() and Run()
 * create the registries and the objects under test between Engine.BeginScene and Engine.EndScene,
 * so all of them wake in one scene load. The last four tests use JobsTableTests.Table, optionally
 * with saved key/value pairs, to set up the game, and then drive it frame by frame. The tests
 * cover the slot pay table and odds, the shop catalogue and its grants, save and load timing,
 * number parsing under another culture, and timers that must not leak from one run into the next.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The game's own classes: the slot machine's pay table, the shop's catalogue and grants, the registries; in a
// returning player's game, what the screen cannot show (skills saved, the hole game's end, lights, sounds).
public class GameRulesTests : IDisposable
{
	public GameRulesTests()
	{
		RulesScene.Fresh();
	}

	public void Dispose()
	{
		RulesScene.Clear();
	}

	static SlotMachineComponent Slot()
	{
		// The slot component is added in the same scene load as the registries it reads.
		Engine.BeginScene();
		RulesScene.Registries();
		SlotMachineComponent slot = RulesScene.Obj("MainLevel", "LevelTag").AddComponent<SlotMachineComponent>();
		Engine.EndScene();
		return slot;
	}

	[Fact]
	public void SlotPaysThreeEqualSymbolsFromItsTableDoubledByTheBoost()
	{
		SlotMachineComponent slot = Slot();
		Assert.Equal(slot.payTable[2], slot.GetWin(new[] { 2, 2, 2 }));
		// A mismatch in any reel position pays nothing.
		Assert.Equal(0, slot.GetWin(new[] { 2, 2, 3 }));
		Assert.Equal(0, slot.GetWin(new[] { 3, 2, 2 }));
		// One level of DOUBLE_SLOT_WIN doubles the pay: a line of 5s then pays 2 × payTable[5].
		PlayerAbilities.Instance.UpdateAbilityToNextLevel(PlayerAbilities.Abilities.DOUBLE_SLOT_WIN);
		Assert.Equal(2 * slot.payTable[5], slot.GetWin(new[] { 5, 5, 5 }));
	}

	[Fact]
	public void SlotSpinsWinAboutAsOftenAsTheAbilitySaysAndPayWhatTheyShow()
	{
		SlotMachineComponent slot = Slot();
		// A fixed seed makes the 300 spins repeat from run to run.
		Engine.Seed(7);
		// With 40 percent of spins losing, about 180 of 300 should win, and the check allows 30
		// either way.
		int wins = 0;
		for (int i = 0; i < 300; i++)
		{
			slot.Spin();
			int[] r = slot.lastResult;
			bool line = r[0] == r[1] && r[1] == r[2];
			Assert.Equal(line ? slot.payTable[r[0]] : 0, slot.lastWin);
			if (line)
				wins++;
		}
		// SLOT_PROBABILITY starts at 40: the percent of spins that lose.
		Assert.InRange(wins, 150, 210);
	}

	[Fact]
	public void SlotCoinDuringTheHoleGameWaitsForItsEnd()
	{
		SlotMachineComponent slot = Slot();
		HoleGameplay.holeGameplayActive = true;
		// The flag is cleared first, so the assert shows that this message set it.
		PlayerProfile.posticipateSlotMachine = false;
		slot.gameObject.BroadcastMessage("StartSlotMachineGameplay", 0);
		HoleGameplay.holeGameplayActive = false;
		Assert.False(SlotMachineComponent.slotMachineActive);
		Assert.True(PlayerProfile.posticipateSlotMachine);
	}

	[Fact]
	public void ShopCatalogueListsCoinsFromTheFreePackThenDiamondsThenBoosts()
	{
		Shop shop = new Shop();
		Assert.Equal(18, shop.ShopItems.Count);
		for (int i = 0; i < 18; i++)
			Assert.Equal((Shop.ShopCategory)(i / 6), shop.ShopItems[i].category);
		Shop.ShopItem free = shop.GetShopItemsByCategory(Shop.ShopCategory.Money)[0];
		Assert.Equal("purchase_coins_0", free.ProductName);
		Assert.Same(free, shop.GetShopItemByProductId(Shop.PRODUCT_PREFIX + "purchase_coins_0"));
		// A product id is found both with and without PRODUCT_PREFIX.
		Assert.Same(free, shop.GetShopItemByProductId("purchase_coins_0"));
	}

	[Fact]
	public void PurchaseGrantsDiamondsBoostsAndOnlyHigherCapsAndEndsTheAds()
	{
		Engine.BeginScene();
		// The Recorder on the registries' object logs the diamonds it receives;
		// purchase_diamonds_2 is the 60-diamond pack.
		Recorder player = RulesScene.Registries().AddComponent<Recorder>();
		Engine.EndScene();
		Shop shop = new Shop();
		shop.onPurchaseSuccessful("purchase_diamonds_2", false);
		shop.onPurchaseSuccessful(Shop.PRODUCT_PREFIX + "boost_double_xp", false);
		shop.onPurchaseSuccessful("boost_max_cap_2", false);
		// Buying cap 0 after cap 2 must not lower the cap, which stays at level 4 with a value of
		// 100.
		shop.onPurchaseSuccessful("boost_max_cap_0", false);
		Assert.Contains("AddDiamonds:60", player.log);
		Assert.True(PlayerAbilities.Instance.HasBoughtPermanentAbility(PlayerAbilities.Abilities.DOUBLE_XP));
		Assert.Equal(4, PlayerAbilities.Instance.GetAbilityLevel(PlayerAbilities.Abilities.MAX_PLAYER_COINS));
		Assert.Equal(100f, PlayerAbilities.Instance.GetAbility(PlayerAbilities.Abilities.MAX_PLAYER_COINS));
		// A fresh Shop sees ShowAds off, so ending the ads outlasts the Shop instance that made
		// the purchase.
		Assert.False(new Shop().ShowAds);
	}

	[Fact]
	public void SaveRegistryLoadsWithTheSecondsSinceTheLastSave()
	{
		// A unique temporary prefs file keeps runs apart, and the finally block deletes it.
		string prefs = Path.Combine(Path.GetTempPath(), "rules-" + Guid.NewGuid() + ".json");
		try
		{
			Recorder first = Run(prefs);
			Engine.Pause(true);
			Engine.Pause(false);
			Engine.Quit();
			// The first load finds no earlier save (-1); the pause saves, the resume refreshes
			// after 0 or 1 seconds, and quitting saves again.
			Assert.Matches("^init load:-1 save refresh:[01] save$", string.Join(" ", first.log));

			// Ten minutes later.
			PlayerPrefs.SetString("lastSaveTime", (long.Parse(PlayerPrefs.GetString("lastSaveTime")) - 600).ToString());
			PlayerPrefs.Save();
			// Moving lastSaveTime back 600 s should make the next load report 600, or 601 if a
			// second ticks over.
			Assert.Matches("^init load:60[01]$", string.Join(" ", Run(prefs).log));
		}
		finally
		{
			File.Delete(prefs);
		}
	}

	static Recorder Run(string prefs)
	{
		RulesScene.Fresh(prefs);
		Engine.BeginScene();
		Recorder data = RulesScene.Registries().AddComponent<Recorder>();
		Engine.EndScene();
		// One frame follows EndScene; the logs expect the load to have been delivered by then.
		Engine.Frame();
		return data;
	}

	[Fact]
	public void RegistriesInitialiseBeforeLoadingAlsoForLateRegistrants()
	{
		Engine.BeginScene();
		// Wakes before the registries do.
		Recorder early = RulesScene.Obj("early").AddComponent<Recorder>();
		RulesScene.Registries();
		Engine.EndScene();
		Engine.Frame();
		Recorder late = RulesScene.Obj("late").AddComponent<Recorder>();
		Assert.Equal(new[] { "init", "load:-1" }, early.log);
		// An object added after the registries have loaded must still get init and then load:-1.
		Assert.Equal(new[] { "init", "load:-1" }, late.log);
	}

	[Fact]
	public void SkillSavedUnderADecimalCommaLocaleReadsBack()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		// de-DE writes decimals with a comma, so "1.1,2,3" must still read 1.1 and not 11, and
		// must be saved back unchanged. The finally block puts the culture back for the other
		// tests.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			JobsTableTests.Table(("Ability_Dozer speed", "1.1,2,3"));
			Assert.Equal(1.1f, PlayerAbilities.Instance.GetAbility(PlayerAbilities.Abilities.DOZER_SPEED));
			PlayerAbilities.Instance.GetAbilityById(PlayerAbilities.Abilities.DOZER_SPEED).SaveAbility();
			Assert.Equal("1.1,2,3", EncryptedPlayerPrefs.GetString("Ability_Dozer speed", ""));
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
	}

	// Quitting to the menu stops a hole game at once; the 15 s end timer of that run must not end the next one.
	[Fact]
	public void HoleGameStoppedAtOnceIsNotEndedAgainByItsOldTimer()
	{
		JobsTableTests.Table();
		HoleGameplay hole = GameObject.FindGameObjectWithTag("LevelTag").GetComponent<HoleGameplay>();
		hole.StartHoleGameplayFast();
		Engine.Frames(90);
		hole.StopHoleGameplayFast();
		hole.StartHoleGameplayFast();
		// The restart comes 3 s (90 frames) into the first run, so that run's 15 s timer would end
		// at 360 frames after the restart. Running 435 frames passes that point but stays short of
		// the new run's own 15 s, which is 450 frames.
		Engine.Frames(435);
		Assert.True(HoleGameplay.holeGameplayActive);
	}

	// A slot session's lights end with a stop-all; the next session's neon blinks again.
	[Fact]
	public void SlotNeonBlinksAgainAfterAStopAll()
	{
		JobsTableTests.Table();
		GameObject neon = GameObject.Find("neonline019");
		SpecialEffectsManager.Instance.StartEffectsByEvent("slotmachine");
		Engine.Frames(10);
		SpecialEffectsManager.Instance.StopAllEffects();
		SpecialEffectsManager.Instance.StartEffectsByEvent("slotmachine");
		// After skipping 15 frames, the neon must show both on and off within the remaining 45
		// frames.
		bool[] seen = Enumerable.Range(0, 60).Select(i => { Engine.Frame(); return neon.active; }).Skip(15).Distinct().ToArray();
		Assert.Equal(2, seen.Length);
	}

	// Music muted while it fades in stays silent, also when the disco and low-coins loops start.
	[Fact]
	public void MutedMusicStaysSilentThroughItsFadeAndTheOtherLoops()
	{
		JobsTableTests.Table();
		SlotDozerSoundManager sounds = SlotDozerSoundManager.Instance;
		// The first AudioSource is the music, which is muted while it fades in.
		AudioSource music = sounds.gameObject.GetComponents<AudioSource>()[0];
		sounds.PlayInterfaceLoop();
		sounds.muteMusic();
		Engine.Frames(30);
		sounds.PlayDiscoLoop();
		sounds.PlayBlinkLoop();
		Assert.Equal(0f, music.volume);
	}
}
