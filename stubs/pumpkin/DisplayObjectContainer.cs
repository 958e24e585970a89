// Stand-in for uniSWF's pumpkin.display.DisplayObjectContainer: an ordered child list (index 0 at the
// bottom). Indexes past the end mean "on top" and are clamped; removing an object that is not a child
// does nothing.
// Missing art: a container made from a library symbol (a MovieClip) holds, in the real art, children
// the code looks up by name or index. Here such a child is made blank on its first lookup (a TextField
// when a TextField is asked for, or, for an untyped lookup, when the name starts with "tf"; else a
// MovieClip) and added on top, so every later lookup finds the same object. Containers the code builds
// itself (Sprite, Stage) hold only what was added and answer null for a missing name.
using System.Collections.Generic;
using pumpkin.text;
using UnityEngine;

namespace pumpkin.display
{
	public class DisplayObjectContainer : DisplayObject
	{
		// the children, bottom first (the host reads it to print the display tree)
		internal readonly List<DisplayObject> children = new List<DisplayObject>();

		internal DisplayObjectContainer()
		{
		}

		// true where the missing art would hold the children looked up (library symbols)
		internal virtual bool MakesMissingChildren
		{
			get { return false; }
		}

		public int numChildren
		{
			get { return children.Count; }
		}

		public DisplayObject addChild(DisplayObject child)
		{
			return addChildAt(child, children.Count);
		}

		public DisplayObject addChildAt(DisplayObject child, int index)
		{
			if(child._parent != null)
				child._parent.children.Remove(child);
			child._parent = this;
			children.Insert(System.Math.Clamp(index, 0, children.Count), child);
			return child;
		}

		public DisplayObject removeChild(DisplayObject child)
		{
			if(child != null && child._parent == this)
			{
				children.Remove(child);
				child._parent = null;
			}
			return child;
		}

		public int getChildIndex(DisplayObject child)
		{
			return children.IndexOf(child);
		}

		public void setChildIndex(DisplayObject child, int index)
		{
			if(child._parent != this)
				return;
			children.Remove(child);
			children.Insert(System.Math.Clamp(index, 0, children.Count), child);
		}

		public DisplayObject getChildAt(int index)
		{
			if(MakesMissingChildren)
				while(children.Count <= index)
					addChild(MakePlaceholder(null, false));
			return children[index];
		}

		public T getChildAt<T>(int index) where T : DisplayObject
		{
			return getChildAt(index) as T;
		}

		public DisplayObject getChildByName(string name)
		{
			return FindOrMakeChild(name, name != null && name.StartsWith("tf"));
		}

		public T getChildByName<T>(string name) where T : DisplayObject
		{
			bool textField = typeof(T) == typeof(TextField)
				|| (typeof(T) == typeof(DisplayObject) && name != null && name.StartsWith("tf"));
			return FindOrMakeChild(name, textField) as T;
		}

		DisplayObject FindOrMakeChild(string name, bool textField)
		{
			foreach(DisplayObject child in children)
				if(child.name == name)
					return child;
			if(!MakesMissingChildren)
				return null;
			return addChild(MakePlaceholder(name, textField));
		}

		// The point is global (screen pixels, y down); the answer is the deepest visible, mouse-enabled
		// object with art under it, the topmost child first; null when nothing there has a size.
		public DisplayObject getObjectUnderPoint(Vector2 pt)
		{
			return HitTest(pt);
		}

		internal override DisplayObject HitTest(Vector2 global)
		{
			if(!visible || !mouseEnabled)
				return null;
			for(int i = children.Count - 1; i >= 0; i--)
			{
				DisplayObject hit = children[i].HitTest(global);
				if(hit != null)
					return hit;
			}
			return base.HitTest(global);
		}

		internal override bool GetLocalBounds(out float minX, out float minY, out float maxX, out float maxY)
		{
			bool any = base.GetLocalBounds(out minX, out minY, out maxX, out maxY);
			foreach(DisplayObject child in children)
			{
				float cx0, cy0, cx1, cy1;
				if(!child.GetParentBounds(out cx0, out cy0, out cx1, out cy1))
					continue;
				minX = System.Math.Min(minX, cx0);
				minY = System.Math.Min(minY, cy0);
				maxX = System.Math.Max(maxX, cx1);
				maxY = System.Math.Max(maxY, cy1);
				any = true;
			}
			return any;
		}
	}
}
