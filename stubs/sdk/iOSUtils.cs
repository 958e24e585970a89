// Stand-in for the native device utility binding. No native app bundle here: the app version is empty.
using UnityEngine;

namespace DALTETEC.Norronor
{
	public static class iOSUtils
	{
		public static string GetAppVersion()
		{
			Debug.Log("iOSUtils.GetAppVersion");
			return string.Empty;
		}
	}
}
