// Stands in for the Unity engine: legacy Animation with AnimationClip and AnimationEvent. Nothing moves: a clip
// plays for its length, and each event's function is sent to the animation's object (as SendMessage does, with the
// event's string parameter to a one-parameter receiver) when the clip passes the event's time.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AnimationEvent
	{
		public string functionName = "";
		public float time;
		public string stringParameter = "";
	}

	public sealed class AnimationClip : Object
	{
		readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();

		public float length { get; set; }

		public AnimationEvent[] events
		{
			get { return m_Events.ToArray(); }
		}

		public void AddEvent(AnimationEvent evt)
		{
			m_Events.Add(evt);
		}
	}

	public sealed class Animation : Behaviour
	{
		AnimationClip m_Playing;
		float m_Time;
		bool m_Fresh;

		public AnimationClip clip { get; set; }

		public bool playAutomatically { get; set; } = true;

		public bool isPlaying
		{
			get { return m_Playing != null; }
		}

		public bool Play()
		{
			return Begin(clip);
		}

		bool Begin(AnimationClip c)
		{
			if (c == null)
				return false;
			m_Playing = c;
			m_Time = 0f;
			m_Fresh = true;
			return true;
		}

		public void Stop()
		{
			m_Playing = null;
		}

		internal override void EngineAwake()
		{
			if (playAutomatically && clip != null)
				Play();
		}

		internal override void CopyFrom(Component source, Dictionary<Object, Object> map)
		{
			Animation a = (Animation)source;
			enabled = a.enabled;
			clip = a.clip;
			playAutomatically = a.playAutomatically;
		}

		// One frame of play: events in (previous time, new time] fire (an event at 0 fires on the first frame).
		internal void Advance(float delta)
		{
			AnimationClip playing = m_Playing;
			if (playing == null)
				return;
			float from = m_Time;
			float to = m_Time + delta;
			bool ends = to >= playing.length;
			if (ends)
				to = playing.length;
			foreach (AnimationEvent e in playing.events)
			{
				bool due = e.time <= to && (e.time > from || (m_Fresh && e.time >= from));
				if (due && m_Playing == playing)
					Fire(e);
			}
			m_Fresh = false;
			m_Time = to;
			if (ends && m_Playing == playing)
				m_Playing = null;
		}

		void Fire(AnimationEvent e)
		{
			bool received = false;
			foreach (Component c in gameObject.ComponentsSnapshot())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.m_Destroyed)
					continue;
				System.Reflection.MethodInfo one = Messaging.FindMethod(b.GetType(), e.functionName, 1);
				if (one != null && one.GetParameters()[0].ParameterType == typeof(AnimationEvent))
					received |= Messaging.Deliver(b, e.functionName, e, true);
				else
					received |= Messaging.Deliver(b, e.functionName, e.stringParameter, true);
			}
			if (!received)
				Debug.LogError("AnimationEvent '" + e.functionName + "' has no receiver! Are you missing a component?");
		}
	}
}
