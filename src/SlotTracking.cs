/*
 * Accumulates lifetime play statistics, restores them from encrypted preferences in Awake and
 * writes them back in save. When a social instance exists, save also reports coin and playtime
 * totals to it. Private Notify methods bump counters; public ones mark session start, money spent
 * and failed purchase validation; Report methods count collected items. Play time is measured
 * against the master time source, with sessionStartTime and lastLevelUpTimeInSession as in-session
 * reference points. Awake asserts that only one instance exists.
 */
using System;
using UnityEngine;
using DALTETEC.Mixpanel;
using DALTETEC.Core;
using DALTETEC.Norronor;

[AddComponentMenu("CoinDozer/SlotTracking")]
public class SlotTracking : MonoBehaviour
{
	static public SlotTracking instance = null;

	[NonSerialized]
	public float totalTime = 0.0f;
	[NonSerialized]
	public int coinsDropped = 0;
	[NonSerialized]
	public int coinsDroppedSession = 0;
	[NonSerialized]
	public int prizesCollected = 0;
	[NonSerialized]
	public int coinsCollected = 0;
	[NonSerialized]
	public int diamondsCollected = 0;
	[NonSerialized]
	public int shakesDone = 0;
	[NonSerialized]
	public int diamondsSpent = 0;
	[NonSerialized]
	public int diamondsBought = 0;
	[NonSerialized]
	public int coinsBought = 0;
	[NonSerialized]
	public int inAppsDone = 0;
	[NonSerialized]
	public PlayerType playerType;
	[NonSerialized]
	public int sessionsNumber;
	[NonSerialized]
	public float moneySpentInLifetime;
	[NonSerialized]
	public float lastLevelUpTimeInSession;
	[NonSerialized]
	public float timeSinceLastLevelUp;

	/// <summary>
	/// Reference point for GetSessionPlayTime and save; save moves it forward after adding the
	/// elapsed time to totalTime.
	/// </summary>
	protected float sessionStartTime = 0.0f;
	protected bool isHacker = false;
	
	
	
	public static SlotTracking Instance
	{
		get
		{		
			return instance;
		}
	}
	
	public bool IsHacker
	{
		get
		{
			return isHacker;
		}
	}

	private void NotifyDropCoin()
	{
		coinsDropped++;
		coinsDroppedSession++;
	}

	private void NotifyShake()
	{
		shakesDone++;
	}

	private void NotifyDiamondSpent(int amount)
	{
		diamondsSpent += amount;
	}

	private void NotifyDiamondBought(int amount)
	{
		diamondsBought += amount;
	}

	private void NotifyCoinsBought(int amount)
	{
		coinsBought += amount;
	}

	private void NotifyInAppDone()
	{
		// Only a first purchase by a player not flagged by failed validation switches to PAYING
		// and identifies the device id with the analytics people profile. Flagged players keep
		// their loaded type, though inAppsDone still counts every purchase.
		if (playerType != PlayerType.PAYING && !instance.IsHacker)
		{
			// just become a paying player, track that
			playerType = PlayerType.PAYING;
				
			string id = MCUtilsBindings.GetUniqueDeviceId();
			MixpanelBinding.people_identifyUser(id);
		}
		
		inAppsDone++;
	}

	public void NotifySessionStarted()
	{
		// Resets the play-time reference, so GetSessionPlayTime and the next save measure from
		// here.
		sessionStartTime = TimeManager.Instance.MasterSource.TotalTime;

		sessionsNumber++;
	}
	
	public void NotifyMoneySpent(float amount)
	{
		moneySpentInLifetime += amount;
	}

	public void NotifyInAppValidationFailed()
	{
		isHacker = true;
	}

	public void ReportMostEarnedPrizes()
	{
		prizesCollected++;
		if (SlotSocial.Instance != null)
		{
			SlotSocial.Instance.ReportMostEarnedPrizes(prizesCollected);
		}
	}

	public void ReportMostEarnedCoins()
	{
		// Only counted here; save reports the total.
		coinsCollected++;		
	}

	public void ReportMostEarnedDiamonds()
	{
		diamondsCollected++;
		if (SlotSocial.Instance != null)
		{
			SlotSocial.Instance.ReportMostEarnedDiamonds(diamondsCollected);
		}
	}

	public float GetTimeElapsedSinceLastLevelUp()
	{
		// Time carried over from earlier saves plus time since the last level-up or session start.
		// Example: 100 carried, reference at 50, now 80 gives 130.
		return timeSinceLastLevelUp + TimeManager.Instance.MasterSource.TotalTime - lastLevelUpTimeInSession;
	}

	public void ResetLevelUpTimeCounters()
	{
		lastLevelUpTimeInSession = TimeManager.Instance.MasterSource.TotalTime;
		// Zeroes the carry-over so elapsed time counts only from this moment.
		timeSinceLastLevelUp = 0;
	}

	public float GetSessionPlayTime()
	{
		return TimeManager.Instance.MasterSource.TotalTime - sessionStartTime;
	}

	private void Awake()
	{
		Asserts.Assert(null==instance);
		instance = this;

		sessionStartTime = TimeManager.Instance.MasterSource.TotalTime;
		// Level-up timing starts at session start, on top of the carry-over that load restores.
		lastLevelUpTimeInSession = sessionStartTime;

		load ();
	}

	public void reset()
	{
		// Clears only these two values in memory; stored values stay until the next save
		// overwrites them.
		totalTime = 0;
		coinsDropped = 0;
	}

	public void load()
	{
		totalTime = EncryptedPlayerPrefs.GetFloat("trk_totalTime", 0.0f);
		coinsDropped = EncryptedPlayerPrefs.GetInt("trk_coinsDropped", 0);
		prizesCollected = EncryptedPlayerPrefs.GetInt("trk_prizesCollected", 0);
		coinsCollected = EncryptedPlayerPrefs.GetInt("trk_coinsCollected", 0);
		diamondsCollected = EncryptedPlayerPrefs.GetInt("trk_diamondsCollected", 0);
		shakesDone = EncryptedPlayerPrefs.GetInt("trk_shakesDone", 0);
		diamondsSpent = EncryptedPlayerPrefs.GetInt("trk_diamondsSpent", 0);
		diamondsBought = EncryptedPlayerPrefs.GetInt("trk_diamondsBought", 0);
		coinsBought = EncryptedPlayerPrefs.GetInt("trk_coinsBought", 0);
		inAppsDone = EncryptedPlayerPrefs.GetInt("trk_inAppsDone", 0);
		// Stored as the enum's int value; an empty save gives 0, which is FREE.
		playerType = (PlayerType) EncryptedPlayerPrefs.GetInt("trk_playerType", 0);
		sessionsNumber = EncryptedPlayerPrefs.GetInt("trk_sessionsNumber", 0);
		moneySpentInLifetime = EncryptedPlayerPrefs.GetFloat("trk_moneySpentInLifetime", 0);
		timeSinceLastLevelUp = EncryptedPlayerPrefs.GetFloat("trk_timeSinceLastLevelUp", 0);
		isHacker = EncryptedPlayerPrefs.GetInt("trk_isHacker", 0) == 1? true : false;
	}

	public void save()
	{
		// Adds the time since the session start to the running total and moves that start, so a
		// second save in one session counts only the time since the first.
		totalTime += TimeManager.Instance.MasterSource.TotalTime - sessionStartTime;
		sessionStartTime = TimeManager.Instance.MasterSource.TotalTime;

		EncryptedPlayerPrefs.SetFloat("trk_totalTime", totalTime);
		EncryptedPlayerPrefs.SetInt("trk_coinsDropped", coinsDropped);
		EncryptedPlayerPrefs.SetInt("trk_prizesCollected", prizesCollected);
		EncryptedPlayerPrefs.SetInt("trk_coinsCollected", coinsCollected);
		EncryptedPlayerPrefs.SetInt("trk_diamondsCollected", diamondsCollected);
		EncryptedPlayerPrefs.SetInt("trk_shakesDone", shakesDone);
		EncryptedPlayerPrefs.SetInt("trk_diamondsSpent", diamondsSpent);
		EncryptedPlayerPrefs.SetInt("trk_diamondsBought", diamondsBought);
		EncryptedPlayerPrefs.SetInt("trk_coinsBought", coinsBought);
		EncryptedPlayerPrefs.SetInt("trk_inAppsDone", inAppsDone);
		EncryptedPlayerPrefs.SetInt("trk_playerType", (int) playerType);
		EncryptedPlayerPrefs.SetInt("trk_sessionsNumber", sessionsNumber);
		EncryptedPlayerPrefs.SetFloat("trk_moneySpentInLifetime", moneySpentInLifetime);
		// Saves the combined elapsed time so the next load continues from it; the in-memory timers
		// are left unchanged.
		EncryptedPlayerPrefs.SetFloat("trk_timeSinceLastLevelUp", GetTimeElapsedSinceLastLevelUp());
		EncryptedPlayerPrefs.SetInt("trk_isHacker", isHacker? 1 : 0);

		if (SlotSocial.Instance != null)
		{
			// Coins and playtime are reported only here, with playtime rounded to a whole number,
			// while prizes and diamonds are reported on each collection.
			SlotSocial.Instance.ReportMostEarnedCoins(coinsCollected);
			SlotSocial.Instance.ReportMostPlaytime(Mathf.RoundToInt(totalTime));
		}
	}

	private void Update()
	{
	}
	

	
	/// <summary>
	/// FREE is 0, matching load's default, and PAYING follows as 1.
	/// </summary>
	public enum PlayerType
	{
		FREE = 0,
		PAYING
	}
}
