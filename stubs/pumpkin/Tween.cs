// Stand-in for uniSWF's pumpkin.tweener.Tween: one running tween made by Tweener.addTween. After `delay`
// seconds it moves each named number of its target (a field or property, e.g. x, y) in a straight line
// from its value at that moment to the given value over `time` seconds, then calls the OnComplete
// callback with its parameter.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace pumpkin.tweener
{
	public class Tween
	{
		internal readonly object target;
		readonly float time;
		float delay;
		float elapsed;
		bool started;
		readonly Dictionary<string, float> to = new Dictionary<string, float>();
		readonly Dictionary<string, float> from = new Dictionary<string, float>();
		Action<object> onComplete;
		object onCompleteParam;

		internal Tween(object target, Hashtable args)
		{
			this.target = target;
			foreach(DictionaryEntry entry in args)
			{
				string key = (string)entry.Key;
				float value = Convert.ToSingle(entry.Value);
				if(key == "time")
					time = value;
				else if(key == "delay")
					delay = value;
				else
					to[key] = value;
			}
		}

		public Tween OnComplete(Action<object> callback, object param)
		{
			onComplete = callback;
			onCompleteParam = param;
			return this;
		}

		// advances by dt seconds; true when finished
		internal bool Advance(float dt)
		{
			if(delay > 0f)
			{
				delay -= dt;
				if(delay > 0f)
					return false;
				dt = -delay;
			}
			if(!started)
			{
				started = true;
				foreach(string key in to.Keys)
					from[key] = Get(key);
			}
			elapsed += dt;
			float t = time > 0f ? Math.Min(elapsed / time, 1f) : 1f;
			foreach(KeyValuePair<string, float> kv in to)
				Set(kv.Key, from[kv.Key] + (kv.Value - from[kv.Key]) * t);
			if(t < 1f)
				return false;
			if(onComplete != null)
				onComplete(onCompleteParam);
			return true;
		}

		float Get(string member)
		{
			PropertyInfo p = target.GetType().GetProperty(member);
			if(p != null)
				return Convert.ToSingle(p.GetValue(target, null));
			return Convert.ToSingle(target.GetType().GetField(member).GetValue(target));
		}

		void Set(string member, float value)
		{
			PropertyInfo p = target.GetType().GetProperty(member);
			if(p != null)
				p.SetValue(target, value, null);
			else
				target.GetType().GetField(member).SetValue(target, value);
		}
	}
}
