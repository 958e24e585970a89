// Stand-in for uniSWF's pumpkin.events.MouseEvent: the touch/mouse event that pumpkin.ui.UserInputHelper
// builds and fires on the display object under the finger.
using UnityEngine;

namespace pumpkin.events
{
	public class MouseEvent : CEvent
	{
		public const string CLICK = "click";
		public const string MOUSE_DOWN = "mouseDown";
		public const string MOUSE_UP = "mouseUp";
		public const string MOUSE_ENTER = "mouseEnter";
		public const string MOUSE_LEAVE = "mouseLeave";
		public const string MOUSE_MOVE = "mouseMove";

		public float stageX;
		public float stageY;
		public int touchId;
		public Touch touch;

		public MouseEvent(string type, bool bubbles, bool cancelable) : base(type, bubbles, cancelable)
		{
		}
	}
}
