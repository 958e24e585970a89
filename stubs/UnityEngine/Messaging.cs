// Stands in for the Unity engine: message delivery by method name (SendMessage, BroadcastMessage, Unity's own
// messages such as Awake/Update/OnCollisionEnter, and animation events), found by reflection, public or not.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	internal static class Messaging
	{
		static readonly Dictionary<string, MethodInfo[]> s_Cache = new Dictionary<string, MethodInfo[]>();

		// Instance methods of that name with 0 or 1 parameter, from the type up to (not into) the engine's base classes.
		internal static MethodInfo[] FindMethods(Type type, string name)
		{
			string key = type.AssemblyQualifiedName + "|" + name;
			MethodInfo[] found;
			if (s_Cache.TryGetValue(key, out found))
				return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition || m.GetParameters().Length > 1)
						continue;
					bool hidden = false;
					foreach (MethodInfo known in list)
						if (known.GetParameters().Length == m.GetParameters().Length && SameParameters(known, m))
							hidden = true;
					if (!hidden)
						list.Add(m);
				}
			}
			found = list.ToArray();
			s_Cache[key] = found;
			return found;
		}

		static bool SameParameters(MethodInfo a, MethodInfo b)
		{
			ParameterInfo[] pa = a.GetParameters();
			ParameterInfo[] pb = b.GetParameters();
			for (int i = 0; i < pa.Length; i++)
				if (pa[i].ParameterType != pb[i].ParameterType)
					return false;
			return true;
		}

		internal static MethodInfo FindMethod(Type type, string name, int parameters)
		{
			foreach (MethodInfo m in FindMethods(type, name))
				if (m.GetParameters().Length == parameters)
					return m;
			return null;
		}

		static bool Fits(Type parameter, object value)
		{
			if (value == null)
				return !parameter.IsValueType || Nullable.GetUnderlyingType(parameter) != null;
			return parameter.IsInstanceOfType(value);
		}

		// Calls the receiver's method of that name. Returns false when the behaviour has no such method.
		internal static bool Deliver(MonoBehaviour target, string name, object value, bool hasValue)
		{
			MethodInfo[] methods = FindMethods(target.GetType(), name);
			if (methods.Length == 0)
				return false;
			MethodInfo chosen = null;
			object[] args = null;
			if (hasValue)
			{
				foreach (MethodInfo m in methods)
					if (m.GetParameters().Length == 1 && Fits(m.GetParameters()[0].ParameterType, value))
					{
						chosen = m;
						args = new object[] { value };
						break;
					}
			}
			if (chosen == null)
			{
				foreach (MethodInfo m in methods)
					if (m.GetParameters().Length == 0)
					{
						chosen = m;
						break;
					}
			}
			if (chosen == null)
			{
				Type p = methods[0].GetParameters()[0].ParameterType;
				if (hasValue)
					Debug.LogError("Failed to call function " + name + " of class " + target.GetType().Name + "\nCalling function " + name + " with an argument of type " + (value == null ? "null" : value.GetType().Name) + " but the function requires a " + p.Name + ".");
				else
					Debug.LogError("Failed to call function " + name + " of class " + target.GetType().Name + "\nCalling function " + name + " with no parameters but the function requires 1.");
				return true;
			}
			Invoke(target, chosen, args);
			return true;
		}

		// Calls the method; an IEnumerator result runs as a coroutine, an exception is logged and the frame goes on.
		internal static void Invoke(MonoBehaviour target, MethodInfo method, object[] args)
		{
			try
			{
				object r = method.Invoke(target, args);
				IEnumerator routine = r as IEnumerator;
				if (routine != null)
					target.StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
		}

		internal static void Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			if (go.activeInHierarchy)
				received = SendToObject(go, name, value, hasValue);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		internal static void Broadcast(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			if (go.activeInHierarchy)
				foreach (GameObject o in GameObject.ActiveSubtree(go))
					received |= SendToObject(o, name, value, hasValue);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + name + " has no receiver!");
		}

		static bool SendToObject(GameObject go, string name, object value, bool hasValue)
		{
			bool received = false;
			foreach (Component c in go.ComponentsSnapshot())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.m_Destroyed)
					received |= Deliver(b, name, value, hasValue);
			}
			return received;
		}
	}
}
