// Stand-in for the native Facebook binding. No Facebook here: the dialog request is logged.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace DALTETEC.Norronor
{
	public static class FBBindings
	{
		public static void OpenDialog(string method, Dictionary<string, string> parameters)
		{
			StringBuilder sb = new StringBuilder("Facebook.OpenDialog(" + method);
			foreach(KeyValuePair<string, string> kv in parameters)
				sb.Append(", " + kv.Key + "=" + kv.Value);
			Debug.Log(sb.Append(")").ToString());
		}
	}
}
