// Stand-in for uniSWF's pumpkin.events.EventDispatcher: listeners by event type. A listener is added
// once (adding the same delegate again does nothing, as in Flash); listeners are called in the order
// they were added, on a copy of the list, so a listener may remove itself.
using System.Collections.Generic;

namespace pumpkin.events
{
	public class EventDispatcher
	{
		public delegate void EventCallback(CEvent e);

		internal Dictionary<string, List<EventCallback>> listeners = new Dictionary<string, List<EventCallback>>();

		public void addEventListener(string type, EventCallback listener)
		{
			List<EventCallback> list;
			if(!listeners.TryGetValue(type, out list))
			{
				list = new List<EventCallback>();
				listeners[type] = list;
			}
			if(!list.Contains(listener))
				list.Add(listener);
		}

		public void removeEventListener(string type, EventCallback listener)
		{
			List<EventCallback> list;
			if(listeners.TryGetValue(type, out list))
				list.Remove(listener);
		}

		public void removeAllEventListeners(string type)
		{
			listeners.Remove(type);
		}

		public bool hasEventListener(string type)
		{
			List<EventCallback> list;
			return listeners.TryGetValue(type, out list) && list.Count > 0;
		}

		// Calls this object's listeners of the event's type with this object as currentTarget.
		internal void CallListeners(CEvent e)
		{
			List<EventCallback> list;
			if(!listeners.TryGetValue(e.type, out list) || list.Count == 0)
				return;
			e._currentTarget = this;
			foreach(EventCallback listener in list.ToArray())
				listener(e);
		}
	}
}
