// Stands in for the Unity engine: coroutines (Coroutine, WaitForSeconds) as MonoBehaviour.StartCoroutine runs them.
// A routine runs to its first yield at once; then, after Update each frame: null or any other value waits a frame,
// WaitForSeconds waits game time, an IEnumerator runs nested, a Coroutine is waited for.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_Owner;
		readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal bool m_Done;
		internal float m_ResumeAt;
		internal Coroutine m_WaitFor;
		internal int m_LastFrame = -1;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_Owner = owner;
			m_Stack.Push(routine);
		}

		internal void Step()
		{
			m_LastFrame = Engine.s_FrameCount;
			m_WaitFor = null;
			while (!m_Done)
			{
				IEnumerator top = m_Stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (System.Exception e)
				{
					Debug.LogException(e);
					m_Done = true;
					return;
				}
				if (m_Done)
					return;
				if (!moved)
				{
					m_Stack.Pop();
					if (m_Stack.Count == 0)
					{
						m_Done = true;
						ResumeWaiters();
					}
					continue;
				}
				object current = top.Current;
				WaitForSeconds wait = current as WaitForSeconds;
				if (wait != null)
				{
					m_ResumeAt = Time.time + wait.m_Seconds;
					return;
				}
				IEnumerator nested = current as IEnumerator;
				if (nested != null)
				{
					m_Stack.Push(nested);
					continue;
				}
				Coroutine other = current as Coroutine;
				if (other != null && !other.m_Done)
				{
					m_WaitFor = other;
					return;
				}
				if (other != null)
					continue;
				return;
			}
		}

		// Routines that yielded this one go on at once, in the same frame.
		void ResumeWaiters()
		{
			foreach (Coroutine waiter in Engine.s_Routines.ToArray())
				if (waiter.m_WaitFor == this && !waiter.m_Done)
					waiter.Step();
		}
	}
}
