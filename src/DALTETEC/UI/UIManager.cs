using UnityEngine;

namespace DALTETEC.UI
{
	/// <summary>
	/// Holds the interface layers and the screen rect the interface is laid out in.
	/// </summary>
	public class UIManager
	{
		protected static UIManager instance = null;
		protected static Rect customScreenRect;

		protected UILayer overlaysLayer = new UILayer();

		public static UIManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new UIManager();
				}
				return instance;
			}
		}

		/// <summary>
		/// The interface is laid out in this rect, in stage units, instead of the whole screen.
		/// </summary>
		public static void SetCustomScreenRect(int x, int y, int width, int height)
		{
			customScreenRect = new Rect(x, y, width, height);
		}

		public UILayer GetOverlaysLayer()
		{
			return overlaysLayer;
		}
	}
}
