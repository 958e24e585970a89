using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands named events from native code (dialogs, store, news) to the handler registered for
/// that name. The native side delivers an event with one string through Dispatch.
/// </summary>
public class ObjCDispatcher
{
	protected static ObjCDispatcher instance = null;

	protected Dictionary<string, Action<string>> events = new Dictionary<string, Action<string>>();

	public static ObjCDispatcher Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new ObjCDispatcher();
			}
			return instance;
		}
	}

	/// <summary>
	/// Registering a name again replaces its handler.
	/// </summary>
	public void RegisterEvent(string eventName, Action<string> handler)
	{
		events[eventName] = handler;
	}

	public void RemoveEvent(string eventName)
	{
		events.Remove(eventName);
	}

	/// <summary>
	/// Calls the handler of eventName with param. An event nobody registered is logged and
	/// dropped.
	/// </summary>
	public void Dispatch(string eventName, string param)
	{
		Action<string> handler;
		if (events.TryGetValue(eventName, out handler))
		{
			handler(param);
		}
		else
		{
			Debug.Log("ObjCDispatcher: no handler for " + eventName);
		}
	}
}
