// Stands in for the Unity engine: the Social API (scores and achievements). There is no social service here: each
// report is logged and answered as failed.
using System;

namespace UnityEngine
{
	public static class Social
	{
		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Debug.Log("Social.ReportScore " + board + " " + score);
			if (callback != null)
				callback(false);
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Debug.Log("Social.ReportProgress " + achievementID + " " + progress.ToString(System.Globalization.CultureInfo.InvariantCulture));
			if (callback != null)
				callback(false);
		}
	}
}
