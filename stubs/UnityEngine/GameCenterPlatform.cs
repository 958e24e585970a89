// Stands in for the Unity engine: the Game Center social platform. There is no Game Center here: a request is
// logged and answered as failed.
using System;

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public class GameCenterPlatform
	{
		public static void ResetAllAchievements(Action<bool> callback)
		{
			Debug.Log("GameCenterPlatform.ResetAllAchievements");
			if (callback != null)
				callback(false);
		}
	}
}
