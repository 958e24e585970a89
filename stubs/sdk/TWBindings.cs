// Stand-in for the native Twitter binding. No Twitter here: the tweet request is logged.
using UnityEngine;

namespace DALTETEC.Norronor
{
	public static class TWBindings
	{
		public static void SendTweet(string text, string url)
		{
			Debug.Log("Twitter.SendTweet(" + text + ", " + url + ")");
		}
	}
}
