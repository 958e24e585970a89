// Stand-in for the maker's native utility binding (news board, device id, build flags). This device has
// no device id: each call is logged and answers plainly (empty id, not a test build); its news service
// holds no messages until the host's news event says otherwise.
using UnityEngine;

namespace DALTETEC.Norronor
{
	public static class MCUtilsBindings
	{
		// Set by the host with the news event.
		internal static int s_Unread;
		internal static int s_Total;

		public static void GetMessagesCount(ref int unread, ref int total)
		{
			Debug.Log("MCUtils.GetMessagesCount");
			unread = s_Unread;
			total = s_Total;
		}

		public static string GetUniqueDeviceId()
		{
			Debug.Log("MCUtils.GetUniqueDeviceId");
			return string.Empty;
		}

		public static bool isMassiveTestBuild()
		{
			return false;
		}

		public static void ShowBoard()
		{
			Debug.Log("MCUtils.ShowBoard");
		}
	}
}
