/*
 * Turns each Log call into one Mixpanel event through Track, which gathers the call's alternating
 * key and value strings into the event's properties. The single instance is created on first use
 * of Instance. Numeric values are sent as their ToString text, and calls with no values send an
 * event with an empty property set.
 */
using System.Collections.Generic;
using DALTETEC.Mixpanel;

/// <summary>
/// Game analytics: every Log call becomes one tracked event with its values as properties.
/// </summary>
public class SlotLogger
{
	protected static SlotLogger instance = null;
	public static SlotLogger Instance
	{
		get
		{
			// Created on the first read of Instance and reused for every later call.
			if (instance == null)
				instance = new SlotLogger();
			return instance;
		}
	}

	protected void Track(string eventName, params string[] keysAndValues)
	{
		Dictionary<string, string> properties = new Dictionary<string, string>();
		// Strings are paired by position, key then value. With five strings, i takes 0 and 2, then
		// stops at 4 because 4 + 1 < 5 is false, so the lone fifth string is dropped.
		for (int i = 0; i + 1 < keysAndValues.Length; i += 2)
		{
			// Dictionary.Add throws on a repeated key, so each key may appear only once per call.
			properties.Add(keysAndValues[i], keysAndValues[i + 1]);
		}
		MixpanelBinding.track(eventName, properties);
	}

	public void LogPage(string page)
	{
		Track("Page", "page", page);
	}

	public void LogClick(string what)
	{
		Track("Click", "button", what);
	}

	public void LogShakePhone()
	{
		Track("Shake Phone");
	}

	public void LogSocialPopup(string notificationType, string network)
	{
		Track("Social Popup", "type", notificationType, "network", network);
	}

	public void LogDiamondsAnotherTry()
	{
		Track("Diamonds Another Try");
	}

	public void LogDiamondsFillShake()
	{
		Track("Diamonds Fill Shake");
	}

	public void LogDiamondsPurchaseAbility(string ability, int level)
	{
		Track("Diamonds Purchase Ability", "ability", ability, "level", level.ToString());
	}

	public void LogMixpanelDiamondSpent(string reason)
	{
		Track("Diamond Spent", "reason", reason);
	}

	public void LogMixpanelDiamondSpent(PlayerAbilities.Abilities ability)
	{
		// Sends the same event and property as the string overload, with the enum member's name as
		// the reason.
		Track("Diamond Spent", "reason", ability.ToString());
	}

	public void LogDiamondsCap(int cap)
	{
		Track("Diamonds Cap", "cap", cap.ToString());
	}

	public void LogExpIncreased(int level)
	{
		Track("Exp Increased", "level", level.ToString());
	}

	public void LogMixpanelLevelUpTime(int minutes)
	{
		Track("Level Up Time", "minutes", minutes.ToString());
	}

	public void LogMinigameCoins()
	{
		Track("Minigame Coins");
	}

	public void LogMonumentCollected(string monument, int count)
	{
		Track("Monument Collected", "monument", monument, "count", count.ToString());
	}

	public void LogBonusFromMonument(string trophy, string bonusType, int quantity)
	{
		Track("Bonus From Monument", "trophy", trophy, "bonus", bonusType, "quantity", quantity.ToString());
	}

	public void LogPushShopPopup(string type)
	{
		Track("Push Shop Popup", "type", type);
	}
}
