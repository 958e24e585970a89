/*
 * Sends scores to named leaderboards and achievements at full progress through Unity's Social API,
 * from one instance made on first use. Every report passes the same callback, which discards the
 * result.
 */
using UnityEngine;

/// <summary>
/// Leaderboards and achievements: reports go to the platform's social service (Game Center).
/// Achievements are reported complete under their type's name in lower case.
/// </summary>
public class SlotSocial
{
	public const string LEADERBOARD_EXP			= "most_exp";
	public const string LEADERBOARD_COINS		= "most_earned_coins";
	public const string LEADERBOARD_DIAMONDS	= "most_earned_diamonds";
	public const string LEADERBOARD_PRIZES		= "most_earned_prizes";
	public const string LEADERBOARD_PLAYTIME	= "most_playtime";

	protected static SlotSocial instance = null;
	public static SlotSocial Instance
	{
		get
		{
			// Created on the first read of Instance and reused after that.
			if (instance == null)
				instance = new SlotSocial();
			return instance;
		}
	}

	protected void OnReported(bool success)
	{
	}

	public void ReportAchievement(AchievementsBehaviour.AchievementType type)
	{
		// 100.0 is progress in percent, which marks the achievement as fully done.
		Social.ReportProgress(type.ToString().ToLower(), 100.0, OnReported);
	}

	public void ReportMostExp(int level)
	{
		// The level is the score on the experience leaderboard; the int widens to the long score
		// that ReportScore takes.
		Social.ReportScore(level, LEADERBOARD_EXP, OnReported);
	}

	public void ReportMostEarnedCoins(int count)
	{
		Social.ReportScore(count, LEADERBOARD_COINS, OnReported);
	}

	public void ReportMostEarnedDiamonds(int count)
	{
		Social.ReportScore(count, LEADERBOARD_DIAMONDS, OnReported);
	}

	public void ReportMostEarnedPrizes(int count)
	{
		Social.ReportScore(count, LEADERBOARD_PRIZES, OnReported);
	}

	public void ReportMostPlaytime(int seconds)
	{
		// The score here is a count of seconds.
		Social.ReportScore(seconds, LEADERBOARD_PLAYTIME, OnReported);
	}
}
