/*
 * Holds render settings passed down from a parent: a color, a blend mode number and an optional
 * clipping rectangle with its owning display object.
 */
using UnityEngine;
using pumpkin.display;

namespace pumpkin.displayInternal
{
	public struct SwfGraphicsRenderState
	{
		public bool parentHasClipRect;
		public Color colorTransform;
		public int blendMode;
		public DisplayObject clipRectParent;
		public Rect clipRect;
		public bool clipRectCached;
		public bool parentDirty;

		/// <summary>
		/// Resets to defaults, but leaves clipRect's old value in place, with clipRectCached
		/// cleared.
		/// </summary>
		public void clear()
		{
			blendMode     = 0;
			colorTransform.r = colorTransform.g = colorTransform.b = colorTransform.a = 1f;
			parentHasClipRect = false;
			clipRectParent = null;
			clipRectCached = false;
			parentDirty = false;
		}
	}
}
