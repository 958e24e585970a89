// Stand-in for uniSWF's pumpkin.display.Stage: the root of the display list. Its scaleX/scaleY map
// stage units to screen pixels. Each engine frame (MovieClipOverlayCameraBehaviour.Update) it advances
// every MovieClip on it one frame and then sends CEvent.ENTER_FRAME to every object on it that listens.
using System.Collections.Generic;
using pumpkin.events;

namespace pumpkin.display
{
	public class Stage : DisplayObjectContainer
	{
		float _stageMouseX;
		float _stageMouseY;
		DisplayObject _mouseOver;

		internal Stage()
		{
			name = "stage";
		}

		public float stageMouseX { get { return _stageMouseX; } set { _stageMouseX = value; } }
		public float stageMouseY { get { return _stageMouseY; } set { _stageMouseY = value; } }
		public DisplayObject mouseOver { get { return _mouseOver; } set { _mouseOver = value; } }

		// One frame of the display list. The objects are taken top-down (parent before children, bottom
		// child first) before anything runs; one that a frame script or listener takes off the stage
		// meanwhile is skipped.
		internal void AdvanceFrame()
		{
			List<DisplayObject> all = new List<DisplayObject>();
			Collect(this, all);
			foreach(DisplayObject o in all)
			{
				MovieClip mc = o as MovieClip;
				if(mc != null && mc.stage == this)
					mc.AdvancePlayhead();
			}
			foreach(DisplayObject o in all)
			{
				if(o.stage == this && o.hasEventListener(CEvent.ENTER_FRAME))
				{
					CEvent e = new CEvent(CEvent.ENTER_FRAME, false, false);
					e.target = o;
					o.CallListeners(e);
				}
			}
		}

		static void Collect(DisplayObject o, List<DisplayObject> into)
		{
			into.Add(o);
			DisplayObjectContainer c = o as DisplayObjectContainer;
			if(c == null)
				return;
			foreach(DisplayObject child in c.children)
				Collect(child, into);
		}
	}
}
