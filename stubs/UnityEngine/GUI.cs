// Stands in for the Unity engine: the immediate-mode GUI. Nothing is drawn and nothing can be clicked: GUI.Button
// answers false.
namespace UnityEngine
{
	public static class GUI
	{
		public static bool Button(Rect position, string text)
		{
			return false;
		}
	}
}
