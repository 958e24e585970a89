/*
 * Each test starts from RulesScene.Fresh() and ends with RulesScene.Clear(), and drives time with
 * Engine.Frames, which these tests treat as 30 frames a second (15 frames is half of a 1 s delay).
 * The tests check when page callbacks run, polygon hit tests, stable sorting and cloning of
 * ordered lists, translation of text fields, pausing and cancelling delayed actions, countdown
 * timers, and an empty scroller.
 */
using System;
using System.Collections.Generic;
using DALTETEC.UI;
using pumpkin.text;
using UnityEngine;
using Xunit;

// The maker's framework and helpers: the rules the pages, the tray, the coin lists, the texts and the timers rest on.
public class FrameworkRulesTests : IDisposable
{
	public FrameworkRulesTests()
	{
		RulesScene.Fresh();
	}

	public void Dispose()
	{
		RulesScene.Clear();
	}

	[Fact]
	public void PageSwitchLeavesTheOldPageBeforeEnteringTheNewOneAlsoForTheSamePage()
	{
		UIController pages = new UIController();
		List<string> seen = new List<string>();
		// Each lambda keeps its own value of page, because C# gives every foreach pass a new
		// variable; going by the expected strings, STATE_MENU is 0 and STATE_SHOP is 4.
		foreach (int page in new[] { UIController.STATE_MENU, UIController.STATE_SHOP })
			pages.AddState(page, (self, t) => seen.Add("enter" + page), (self, t) => { }, (self, t) => seen.Add("exit" + page));
		pages.State = UIController.STATE_MENU;
		pages.State = UIController.STATE_SHOP;
		// Setting the page that is already current still runs exit and then enter, which gives the
		// trailing "exit4", "enter4".
		pages.State = UIController.STATE_SHOP;
		Assert.Equal(new[] { "enter0", "exit0", "enter4", "exit4", "enter4" }, seen);
	}

	[Fact]
	public void TrayPolygonTellsInsideFromOutside()
	{
		// The tray in front of the pusher, as ColliderBehaviour draws it: a trapezoid wider at the back.
		Polygon tray = new Polygon();
		foreach (Vector2 v in new[] { new Vector2(-2.316015f, 5.073492f), new Vector2(2.316015f, 5.073492f), new Vector2(4.641091f, 9.756394f), new Vector2(-4.641091f, 9.756394f) })
			tray.AddVertex(v);
		Assert.True(tray.IsPointInPolygon(new Vector2(0f, 7f)));
		// At y = 9 the right edge is near x = 4.27 (2.316 + 0.4965 × 3.927), so x = 4 is just
		// inside; at y = 6 that edge is near x = 2.78, which puts (4, 6) outside.
		Assert.True(tray.IsPointInPolygon(new Vector2(4f, 9f)));
		// Inside the bounding box, outside the slanted side; and in front of the tray.
		Assert.False(tray.IsPointInPolygon(new Vector2(4f, 6f)));
		Assert.False(tray.IsPointInPolygon(new Vector2(0f, 4f)));
	}

	[Fact]
	public void CoinListSortsByWeightAndACloneLosesEntriesAlone()
	{
		OrderedDictionary coins = new OrderedDictionary(new[] { "coin_xp", "coin_slot", "coin_walls", "coin_rain" }, new[] { 3f, 1f, 3f, 2f });
		// The values 3, 1, 3, 2 sort upward to slot 1, rain 2, xp 3, walls 3, and the two 3s keep
		// their given order, xp before walls.
		coins.SortByValues();
		OrderedDictionary left = coins.clone();
		// Index 1 of the clone is coin_rain; the original still lists all four.
		left.deleteAt(1);
		Assert.Equal("coin_slot coin_rain coin_xp coin_walls", Keys(coins));
		Assert.Equal("coin_slot coin_xp coin_walls", Keys(left));
		Assert.Equal(new[] { 1f, 3f, 3f }, new[] { left.GetValueAt(0), left.GetValueAt(1), left.GetValueAt(2) });
	}

	/// <summary>
	/// Joins the keys with spaces in index order, taking Lenght as the count.
	/// </summary>
	static string Keys(OrderedDictionary d)
	{
		List<string> keys = new List<string>();
		for (int i = 0; i < d.Lenght; i++)
			keys.Add(d.GetKeyAt(i));
		return string.Join(" ", keys);
	}

	[Fact]
	public void TranslationFillsKeysKeepsPlainTextAndSkipsAMissingField()
	{
		LocalizationUtils texts = RulesScene.Obj("Localizations", "Localizations").AddComponent<LocalizationUtils>();
		TextField title = new TextField();
		TextField cap = new TextField();
		texts.AddTranslationText(title, "{shop_coins}");
		texts.AddTranslationText(cap, "60");
		// A null field must be skipped without throwing.
		texts.AddTranslationText(null, "{shop_coins}");
		Assert.Equal("COINS", title.text);
		Assert.Equal("60", cap.text);
	}

	[Fact]
	public void DelayedActionWaitsOutAPauseAndACancelledOneNeverRuns()
	{
		Recorder owner = RulesScene.Obj("owner").AddComponent<Recorder>();
		DelayedExecution.WaitController paused = DelayedExecution.DoSomethingLater(owner, () => owner.log.Add("paused"), 1f);
		DelayedExecution.WaitController cancelled = DelayedExecution.DoSomethingLater(owner, () => owner.log.Add("cancelled"), 1f);
		Engine.Frames(15);
		paused.pause = true;
		cancelled.cancel = true;
		// These 60 frames (2 s) run well past the 1 s delay, yet neither action may run: one is
		// paused and the other cancelled.
		Engine.Frames(60);
		Assert.Empty(owner.log);
		// Half the delay had gone by before the pause: the rest is half a second, not a whole one.
		paused.pause = false;
		Engine.Frames(20);
		Assert.Equal(new[] { "paused" }, owner.log);
	}

	[Fact]
	public void TimerSendsItsCallbackOnceAfterDelayAndDuration()
	{
		Recorder lights = RulesScene.Obj("lights").AddComponent<Recorder>();
		GameObject bulb = RulesScene.Obj("bulb_light1");
		// Each timer's times add up to 0.5 s (0.2 + 0.3 for the first, 0.5 for the second), which
		// is 15 frames, so 13 frames is too soon and 43 is well past.
		lights.gameObject.AddComponent<CountDownTimer>().Init(14, 0.2f, "SwitchBlink", bulb, -1, 0.3f);
		lights.gameObject.AddComponent<CountDownTimer>().Init(2, 0.5f, "StopEffect", bulb, 2);
		Engine.Frames(13);
		Assert.Empty(lights.log);
		Engine.Frames(30);
		Assert.Equal(new[] { "SwitchBlink:bulb_light1", "StopEffect:2" }, lights.log);
		// Once fired, the timers are gone from the object.
		Assert.Null(lights.GetComponent<CountDownTimer>());
	}

	[Fact]
	public void TimerOfMinusOneNeverFires()
	{
		Recorder lights = RulesScene.Obj("lights").AddComponent<Recorder>();
		// A time of -1 must stay silent for 300 frames, that is 10 s.
		lights.gameObject.AddComponent<CountDownTimer>().Init(1, -1, "StopEffect", RulesScene.Obj("BackRays"), 1);
		Engine.Frames(300);
		Assert.Empty(lights.log);
	}

	[Fact]
	public void EmptyScrollerStaysAtRestUntilItHoldsAnElement()
	{
		ScrollerSWF scroller = new ScrollerSWF(null, "list", new Rect(0f, 0f, 640f, 300f), 100f, 0f);
		// Updating while the scroller holds nothing must not move it.
		scroller.Update(1f / 30f);
		pumpkin.display.MovieClip row = new pumpkin.display.MovieClip("Flash/slotdozer.swf:row");
		row.SetSize(640f, 100f);
		scroller.AddElement("tab0", row);
		scroller.Update(1f / 30f);
		// A single 100-high row fits in the 300-high view, so the offset stays at zero.
		Assert.Equal(Vector2.zero, scroller.Offset);
	}
}
