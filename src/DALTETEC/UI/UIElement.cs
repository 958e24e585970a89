using UnityEngine;

namespace DALTETEC.UI
{
	/// <summary>
	/// One drawn element of a collection. It may be clipped to a named scissor rect in screen space.
	/// </summary>
	public class UIElement
	{
		protected string scissorName;
		protected Rect scissorRect;

		public void SetScissorRect(string name, Rect rect)
		{
			scissorName = name;
			scissorRect = rect;
		}

		public void RemoveScissorRect()
		{
			scissorName = null;
		}
	}
}
