// Stand-in for the maker's native utility binding (news board, device id, build flags). This device has
// no news service and no device id: each call is logged and answers plainly (no messages, empty id,
// not a test build).
using UnityEngine;

namespace DALTETEC.Norronor
{
	public static class MCUtilsBindings
	{
		public static void GetMessagesCount(ref int unread, ref int total)
		{
			Debug.Log("MCUtils.GetMessagesCount");
			unread = 0;
			total = 0;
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
