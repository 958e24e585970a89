// Stand-in for uniSWF's pumpkin.display.DisplayObject (the Flash-style display list of the art library).
// Coordinates: the transform to the parent is scale, then rotation (degrees, clockwise with y down),
// then translation by (x, y). "Global" means screen pixels with y down: the chain of transforms up to
// and including the Stage's own (the Stage's scaleX/scaleY map stage units to pixels).
// Size: the art is missing, so an object has no art of its own (width/height 0) until the host or a
// test gives it art bounds (SetSize/SetBounds). width/height are the bounds of the own art and of all
// children, in the parent's space, as in Flash; setting width/height rescales content that has a size
// and does nothing on content without one.
// Hit tests (getObjectUnderPoint) find only objects with art bounds; see DisplayObjectContainer.
using System;
using pumpkin.events;
using pumpkin.text;
using UnityEngine;

namespace pumpkin.display
{
	public class DisplayObject : EventDispatcher
	{
		static int instanceCount;

		// Called for every placeholder the stand-in makes (a library symbol, or a child made on first
		// lookup), so the host or a test can give it art bounds or a timeline length.
		internal static Action<DisplayObject> placeholderMade;

		string _name;
		float _x;
		float _y;
		float _scaleX = 1f;
		float _scaleY = 1f;
		float _rotation;
		float _alpha = 1f;
		bool _visible = true;
		bool _mouseEnabled = true;
		object _userData;

		internal DisplayObjectContainer _parent;

		// art bounds in local units; blank art has none
		internal float artX, artY, artWidth, artHeight;

		internal DisplayObject()
		{
			instanceCount++;
			_name = "instance" + instanceCount;
		}

		public string name { get { return _name; } set { _name = value; } }
		public float x { get { return _x; } set { _x = value; } }
		public float y { get { return _y; } set { _y = value; } }
		public float scaleX { get { return _scaleX; } set { _scaleX = value; } }
		public float scaleY { get { return _scaleY; } set { _scaleY = value; } }
		public float rotation { get { return _rotation; } set { _rotation = value; } }
		public float alpha { get { return _alpha; } set { _alpha = value; } }
		public bool visible { get { return _visible; } set { _visible = value; } }
		// false: neither this object nor anything inside it is found by a hit test
		public bool mouseEnabled { get { return _mouseEnabled; } set { _mouseEnabled = value; } }
		public object userData { get { return _userData; } set { _userData = value; } }

		public DisplayObjectContainer parent
		{
			get { return _parent; }
		}

		public Stage stage
		{
			get
			{
				DisplayObject o = this;
				while(o._parent != null)
					o = o._parent;
				return o as Stage;
			}
		}

		internal void SetSize(float width, float height)
		{
			SetBounds(0f, 0f, width, height);
		}

		internal void SetBounds(float left, float top, float width, float height)
		{
			artX = left;
			artY = top;
			artWidth = width;
			artHeight = height;
		}

		internal bool HasArt
		{
			get { return artWidth != 0f || artHeight != 0f; }
		}

		public float width
		{
			get
			{
				float minX, minY, maxX, maxY;
				return GetParentBounds(out minX, out minY, out maxX, out maxY) ? maxX - minX : 0f;
			}
			set
			{
				float minX, minY, maxX, maxY;
				if(GetLocalBounds(out minX, out minY, out maxX, out maxY) && maxX > minX)
					_scaleX = value / (maxX - minX);
			}
		}

		public float height
		{
			get
			{
				float minX, minY, maxX, maxY;
				return GetParentBounds(out minX, out minY, out maxX, out maxY) ? maxY - minY : 0f;
			}
			set
			{
				float minX, minY, maxX, maxY;
				if(GetLocalBounds(out minX, out minY, out maxX, out maxY) && maxY > minY)
					_scaleY = value / (maxY - minY);
			}
		}

		public Vector2 localToGlobal(Vector2 pt)
		{
			Vector2 p = pt;
			for(DisplayObject o = this; o != null; o = o._parent)
				p = o.ToParent(p);
			return p;
		}

		internal Vector2 globalToLocal(Vector2 pt)
		{
			if(_parent != null)
				pt = _parent.globalToLocal(pt);
			return FromParent(pt);
		}

		// Fires the event at this object: its own listeners, then, for a bubbling event, those of each
		// parent up to the Stage; currentTarget is the object whose listeners run.
		public void fireEvent(CEvent e)
		{
			e.target = this;
			CallListeners(e);
			if(!e.bubbles)
				return;
			for(DisplayObject o = _parent; o != null; o = o._parent)
				o.CallListeners(e);
		}

		internal Vector2 ToParent(Vector2 p)
		{
			double r = _rotation * Math.PI / 180.0;
			float cos = (float)Math.Cos(r);
			float sin = (float)Math.Sin(r);
			float sx = p.x * _scaleX;
			float sy = p.y * _scaleY;
			return new Vector2(_x + cos * sx - sin * sy, _y + sin * sx + cos * sy);
		}

		internal Vector2 FromParent(Vector2 p)
		{
			double r = _rotation * Math.PI / 180.0;
			float cos = (float)Math.Cos(r);
			float sin = (float)Math.Sin(r);
			float dx = p.x - _x;
			float dy = p.y - _y;
			return new Vector2((cos * dx + sin * dy) / _scaleX, (-sin * dx + cos * dy) / _scaleY);
		}

		// Bounds of the own art and of all children, in local units; false when there is nothing with a size.
		internal virtual bool GetLocalBounds(out float minX, out float minY, out float maxX, out float maxY)
		{
			minX = minY = float.MaxValue;
			maxX = maxY = float.MinValue;
			if(!HasArt)
				return false;
			minX = artX;
			minY = artY;
			maxX = artX + artWidth;
			maxY = artY + artHeight;
			return true;
		}

		// Local bounds carried into the parent's space (the box around the four transformed corners).
		internal bool GetParentBounds(out float minX, out float minY, out float maxX, out float maxY)
		{
			float lx0, ly0, lx1, ly1;
			minX = minY = float.MaxValue;
			maxX = maxY = float.MinValue;
			if(!GetLocalBounds(out lx0, out ly0, out lx1, out ly1))
				return false;
			Vector2[] corners = { ToParent(new Vector2(lx0, ly0)), ToParent(new Vector2(lx1, ly0)),
				ToParent(new Vector2(lx0, ly1)), ToParent(new Vector2(lx1, ly1)) };
			foreach(Vector2 c in corners)
			{
				minX = Math.Min(minX, c.x);
				minY = Math.Min(minY, c.y);
				maxX = Math.Max(maxX, c.x);
				maxY = Math.Max(maxY, c.y);
			}
			return true;
		}

		// The deepest visible, mouse-enabled object at the global point whose art contains it, or null.
		internal virtual DisplayObject HitTest(Vector2 global)
		{
			if(!_visible || !_mouseEnabled || artWidth <= 0f || artHeight <= 0f)
				return null;
			Vector2 p = globalToLocal(global);
			if(p.x >= artX && p.x <= artX + artWidth && p.y >= artY && p.y <= artY + artHeight)
				return this;
			return null;
		}

		// A blank object for a child the art would hold: a TextField when asked for one, else a MovieClip.
		internal static DisplayObject MakePlaceholder(string name, bool textField)
		{
			DisplayObject o = textField ? (DisplayObject)new TextField() : new MovieClip();
			if(name != null)
				o._name = name;
			if(placeholderMade != null)
				placeholderMade(o);
			return o;
		}
	}
}
