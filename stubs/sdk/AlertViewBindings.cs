// Stand-in for the native alert-box binding: the alert is logged. On a phone the pressed button comes
// back through ObjCDispatcher as a native event; here the host delivers that answer (`native NAME PARAM`).
using UnityEngine;

namespace DALTETEC.Norronor
{
	public static class AlertViewBindings
	{
		public static void AlertBox(string title, string message, string cancelButton, string[] otherButtons = null, bool flag = false)
		{
			Debug.Log("AlertBox(\"" + title + "\", \"" + message + "\", [" + cancelButton
				+ (otherButtons != null && otherButtons.Length > 0 ? ", " + string.Join(", ", otherButtons) : string.Empty) + "])");
		}
	}
}
