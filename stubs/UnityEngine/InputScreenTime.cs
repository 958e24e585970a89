// Stands in for the Unity engine: Input (touches, mouse, keys, accelerometer, all set by the host through Engine),
// Screen (640x960 unless the host says otherwise) and Time (advanced by the host's fixed step each frame).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	public struct Touch
	{
		int m_FingerId;
		Vector2 m_Position;
		TouchPhase m_Phase;

		internal Touch(int fingerId, Vector2 position, TouchPhase phase)
		{
			m_FingerId = fingerId;
			m_Position = position;
			m_Phase = phase;
		}

		public int fingerId
		{
			get { return m_FingerId; }
		}

		public Vector2 position
		{
			get { return m_Position; }
		}

		public TouchPhase phase
		{
			get { return m_Phase; }
		}
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}

	public static class Input
	{
		internal static Touch[] s_Touches = new Touch[0];
		internal static Vector3 s_MousePosition;
		internal static bool s_MouseHeld;
		static bool s_MouseHeldBefore;
		static bool s_MouseDown;
		internal static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
		internal static Vector3 s_Acceleration;

		internal static void BeginFrame()
		{
			s_MouseDown = s_MouseHeld && !s_MouseHeldBefore;
			s_MouseHeldBefore = s_MouseHeld;
		}

		internal static void EndFrame()
		{
			s_Touches = new Touch[0];
			s_KeysDown.Clear();
			s_MouseDown = false;
		}

		internal static void Reset()
		{
			EndFrame();
			s_MousePosition = Vector3.zero;
			s_MouseHeld = false;
			s_MouseHeldBefore = false;
			s_Acceleration = Vector3.zero;
		}

		public static int touchCount
		{
			get { return s_Touches.Length; }
		}

		public static Touch[] touches
		{
			get { return (Touch[])s_Touches.Clone(); }
		}

		public static Touch GetTouch(int index)
		{
			return s_Touches[index];
		}

		public static Vector3 mousePosition
		{
			get { return s_MousePosition; }
		}

		// Only the left button (0) is driven by the host.
		public static bool GetMouseButtonDown(int button)
		{
			// Other buttons always read false here, unlike Unity, which also reports the right and
			// middle buttons.
			return button == 0 && s_MouseDown;
		}

		// The default virtual button "Fire1" is the left mouse button.
		public static bool GetButton(string buttonName)
		{
			// Only "Fire1" exists here and it follows the mouse alone; Unity's default input
			// settings also bind it to left Ctrl and define other buttons such as "Jump".
			if (buttonName == "Fire1")
				return s_MouseHeld;
			throw new System.ArgumentException("Input Button " + buttonName + " is not setup.\n To change the input settings use: Edit -> Project Settings -> Input");
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return s_KeysDown.Contains(key);
		}

		public static Vector3 acceleration
		{
			get { return s_Acceleration; }
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Always 640 by 960 here; Unity reports the real screen or window size.
		/// </summary>
		public static int width
		{
			get { return 640; }
		}

		public static int height
		{
			get { return 960; }
		}
	}

	public static class Time
	{
		static double s_Time;
		static double s_UnscaledTime;
		static float s_DeltaTime;
		static float s_UnscaledDeltaTime;
		static float s_TimeScale = 1f;

		internal static void Advance(float step)
		{
			s_UnscaledDeltaTime = step;
			s_UnscaledTime += step;
			s_DeltaTime = step * s_TimeScale;
			s_Time += s_DeltaTime;
		}

		internal static void Reset()
		{
			s_Time = 0;
			s_UnscaledTime = 0;
			s_DeltaTime = 0f;
			s_UnscaledDeltaTime = 0f;
			s_TimeScale = 1f;
		}

		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value < 0f ? 0f : value; }
		}

		public static float time
		{
			get { return (float)s_Time; }
		}

		public static float deltaTime
		{
			get { return s_DeltaTime; }
		}

		public static float unscaledTime
		{
			get { return (float)s_UnscaledTime; }
		}

		public static float unscaledDeltaTime
		{
			get { return s_UnscaledDeltaTime; }
		}
	}
}
