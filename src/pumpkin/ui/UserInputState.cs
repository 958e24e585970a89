/*
 * Per-pointer press and hover record; as a struct, copies read from the dictionary must be stored
 * back.
 */
using UnityEngine;
using System.Collections.Generic;
using pumpkin.display;

namespace pumpkin.ui
{
	using DisplayObjectStack = List<DisplayObject>;

	public struct UserInputState
	{
		public bool lastWasDown;
		public DisplayObject lastMouseDown;
		public DisplayObjectStack lastMouseDownStack;
		public DisplayObject currentMouseOver;
	}
}
