// Stand-in for the Mixpanel analytics binding. No analytics service here: each call is logged.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace DALTETEC.Mixpanel
{
	public static class MixpanelBinding
	{
		public static void track(string eventName, Dictionary<string, string> properties)
		{
			StringBuilder sb = new StringBuilder("Mixpanel.track(" + eventName);
			foreach(KeyValuePair<string, string> kv in properties)
				sb.Append(", " + kv.Key + "=" + kv.Value);
			Debug.Log(sb.Append(")").ToString());
		}

		public static void people_identifyUser(string id)
		{
			Debug.Log("Mixpanel.people_identifyUser(" + id + ")");
		}
	}
}
