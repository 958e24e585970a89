// Stands in for the Unity engine: the immediate-mode GUI. Nothing is drawn; GUI.Button answers true once for the
// label the host clicked for this frame (Engine.ClickGui).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		internal static readonly List<string> s_Clicks = new List<string>();

		public static bool Button(Rect position, string text)
		{
			return s_Clicks.Remove(text);
		}
	}
}
