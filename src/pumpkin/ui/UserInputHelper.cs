/*
 * Turns Unity touch input, plus a mouse path gated by enableMouse, into pumpkin MouseEvents fired
 * on the display object under each pointer. handleUserInput reads positions, flips y, and passes
 * each pointer's position, pressed flag and id to handleMouseInputState. That method compares the
 * reading with the id's UserInputState to fire LEAVE, ENTER, DOWN, UP and MOVE, then asks
 * _handleMouseReleaseClick whether a release is a CLICK. lastMousePos and stage.mouseOver are
 * shared by every id.
 */
using System.Collections.Generic;

using pumpkin.display;
using pumpkin.events;

using UnityEngine;

namespace pumpkin.ui
{
	using DisplayObjectStack = System.Collections.Generic.List<pumpkin.display.DisplayObject>;

	public class UserInputHelper
	{
		public bool enableMouseOver = true;
		public bool enableEventStack = true;
		public bool enabletouch = true;
		public bool multitouch = true;
		public bool enableMouse = true;

		public Stage stage;
		protected Dictionary<int, UserInputState> m_InputState = new Dictionary<int, UserInputState>();
		public bool debugInteraction;

		protected Vector2 lastMousePos;

		protected bool lastTouchWasDown;

		/// <summary>
		/// Ids 0 and 1 are seeded because handleMouseInputState reads m_InputState[id] unchecked,
		/// and the single-touch and mouse paths pass id 0 without adding it.
		/// </summary>
		public UserInputHelper(Stage stage)
		{
			this.stage = stage;
			// make sure we have a 0/1 state
			m_InputState[0] = new UserInputState();
			m_InputState[1] = new UserInputState();
		}

		public virtual void handleUserInput()
		{
			if(stage == null)
				return;

			// pc mouse:
			enableMouse = false;
			if(enableMouse && UnityEngine.Input.touchCount == 0)
				handleMouseInputState(new Vector2(
											UnityEngine.Input.mousePosition.x,
											UnityEngine.Screen.height - UnityEngine.Input.mousePosition.y),
											UnityEngine.Input.GetButton("Fire1"), 0);

			// touch states
			if(enabletouch)
			{
				if(multitouch)
				{
					// Each touch uses its array index as its id. Only Began and Ended or Canceled
					// are forwarded, so a moving finger updates hover only at those moments.
					for (int i = 0; i < Input.touches.Length; i++)
					{
						Touch touch = Input.touches[i];

						Vector2 pos = touch.position;
						// Unity's screen y grows upward; subtracting from Screen.height gives a
						// top-down y.
						pos.y = Screen.height - pos.y;

						if(!m_InputState.ContainsKey(i))
							m_InputState[i] = new UserInputState();

						if (touch.phase == TouchPhase.Began)
						{
							handleMouseInputState(pos, true, i);
						}
						else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
						{
							handleMouseInputState(pos, false, i);
							// Dropped after release or cancel so the next touch at this index starts
							// with no hover or press record.
							m_InputState.Remove(i);
						}
					}
				}
				else
				{
					// Only the first touch counts: each frame with a touch reports a press, and
					// lastTouchWasDown lets one release frame follow when all touches lift.
					int numTouches = Input.touchCount;
					if (numTouches > 0)
					{
						Touch touch = Input.GetTouch(0);

						Vector2 pos = touch.position;
						// invert the y axis
						pos.y = Screen.height - pos.y;

						handleMouseInputState(pos, true, 0);

						lastTouchWasDown = true;
					}
					else
					{
						// after last touch, always trigger mouse up
						if (lastTouchWasDown)
						{
							// No touch remains to read a position from, so the release uses the
							// last handled position.
							handleMouseInputState(lastMousePos, false, 0);
							lastTouchWasDown = false;
						}
					}
				}
			}
		}

		// handle the state of a button
		public virtual void handleMouseInputState(Vector2 mousePos, bool leftDown, int id)
		{
			Vector2 mouseStagePos = mousePos;
			if(stage == null)
				return;

			// UserInputState is a struct, so this is a copy; the write back at the end stores the
			// changes.
			UserInputState state = m_InputState[id];

			stage.stageMouseX = mouseStagePos.x;
			stage.stageMouseY = mouseStagePos.y;

			DisplayObject releaseTarget = null;

			DisplayObject objUnderMouse = stage.getObjectUnderPoint(mouseStagePos);

			if(objUnderMouse != null)
			{
				if(debugInteraction)
					Debug.Log("objUnderMouse=" + objUnderMouse + ", name: " + objUnderMouse.name + ", currentMouseOver=" + state.currentMouseOver);

				bool mouseEnterPending = false;
				if(enableMouseOver)
				{
					// Example: hovering A and now over B fires LEAVE on A then ENTER on B; staying
					// over A fires neither.
					if(state.currentMouseOver != objUnderMouse && state.currentMouseOver != null)
					{
						state.currentMouseOver.fireEvent(createMouseEvent(state.currentMouseOver, MouseEvent.MOUSE_LEAVE, mousePos, id));
						mouseEnterPending = true;
					}
					else if(state.currentMouseOver == null)
					{
						// if we just started over on an object
						mouseEnterPending = true;
					}
				}

				state.currentMouseOver = objUnderMouse;

				// do not early out, release is handled below too
				if(enableMouseOver)
				{
					if(mouseEnterPending)
						state.currentMouseOver.fireEvent(createMouseEvent(state.currentMouseOver, MouseEvent.MOUSE_ENTER, mousePos, id));
				}

				// A press edge records the pressed object and its parent chain so a later release
				// can be matched for CLICK.
				if(!state.lastWasDown && leftDown)
				{
					state.currentMouseOver.fireEvent(createMouseEvent(state.currentMouseOver, MouseEvent.MOUSE_DOWN, mousePos, id));
					state.lastMouseDown = state.currentMouseOver;
					state.lastMouseDownStack = _getParentStack(state.currentMouseOver);
				}
				else if(!leftDown && state.lastWasDown)
				{
					state.currentMouseOver.fireEvent(createMouseEvent(state.currentMouseOver, MouseEvent.MOUSE_UP, mousePos, id));
					_handleMouseReleaseClick(state.lastMouseDown, state.currentMouseOver, mousePos, state.lastMouseDownStack, id);

					// Remembered so the up handling below does not send UP to this object twice.
					releaseTarget = state.currentMouseOver;

					state.lastMouseDown = null;
					state.lastMouseDownStack = null;
				}
			}
			else
			{
				// off screen
				if(enableMouseOver && state.currentMouseOver != null)
					state.currentMouseOver.fireEvent(createMouseEvent(state.currentMouseOver, MouseEvent.MOUSE_LEAVE, mousePos, id));
				state.currentMouseOver = null;
			}

			// Compared against lastMousePos, which every id shares.
			if(lastMousePos != mousePos && state.currentMouseOver != null)
			{
				state.currentMouseOver.fireEvent(createMouseEvent(state.currentMouseOver, MouseEvent.MOUSE_MOVE, mousePos, id));
			}

			if(!leftDown)
			{
				if(state.currentMouseOver != null)
				{
					if(state.lastWasDown && releaseTarget != state.currentMouseOver)
					{
						state.currentMouseOver.fireEvent(createMouseEvent(state.currentMouseOver, MouseEvent.MOUSE_UP, mousePos, id));
					}
				}
				// Any unpressed frame drops the press record, even a release over empty space, so
				// no later click pairs with it.
				state.lastMouseDown = null;
				state.lastMouseDownStack = null;
			}

			state.lastWasDown = leftDown;
			lastMousePos = mousePos;

			m_InputState[id] = state;
			stage.mouseOver = state.currentMouseOver;
		}

		/// <summary>
		/// CLICK needs release on the pressed object, or, with enableEventStack, any shared entry
		/// in both parent chains. Example: press A, release B, both inside C whose parent is not
		/// null: chains [A, C] and [B, C] share C, so B gets CLICK.
		/// </summary>
		protected virtual void _handleMouseReleaseClick(DisplayObject lastMouseDown, DisplayObject currentMouseOver, Vector2 mousePos, DisplayObjectStack lastMouseDownStack, int touchId)
		{
			if(lastMouseDown == currentMouseOver)
				currentMouseOver.fireEvent(createMouseEvent(currentMouseOver, MouseEvent.CLICK, mousePos, touchId));
			else if(enableEventStack)
			{
				DisplayObjectStack parentStack = _getParentStack(currentMouseOver);
				if(parentStack != null && lastMouseDownStack != null)
				{
					for(int i = 0; i < parentStack.Count; i++)
					{
						for(int j = 0; j < lastMouseDownStack.Count; j++)
						{
							if(parentStack[i] == lastMouseDownStack[j])
							{
								currentMouseOver.fireEvent(createMouseEvent(currentMouseOver, MouseEvent.CLICK, mousePos, touchId));
								return;
							}
						}
					}
				}
			}

		}

		/// <summary>
		/// Lists obj and its ancestors, excluding the first with no parent; sanityLimit caps it at
		/// 1024 entries.
		/// </summary>
		protected DisplayObjectStack _getParentStack(DisplayObject obj)
		{
			DisplayObjectStack stack = new DisplayObjectStack();
			int sanityLimit = 1024;
			while(obj.parent != null && sanityLimit-- > 0)
			{
				stack.Add(obj);
				obj = obj.parent;
			}
			return stack;
		}

		/// <summary>
		/// touch is filled only when the id indexes a current touch, else a default Touch; the
		/// Vector2 arrives with z zero.
		/// </summary>
		protected virtual MouseEvent createMouseEvent(DisplayObject targetSpace, string type, Vector3 mouseStagePos, int touchId)
		{
			return new pumpkin.events.MouseEvent(type,true,false)
			{
				stageX=mouseStagePos.x,
				stageY=mouseStagePos.y,
				touchId=touchId,
				touch=(touchId >= 0 && touchId < Input.touchCount) ? Input.touches[touchId] : default(Touch),
			};
		}

	}
}
