// Stands in for the Unity engine: UnityEngine.Object, the base of every engine object and asset
// (name, Destroy, Instantiate, FindObjectOfType, and "a destroyed object equals null").
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal string m_Name = "";
		internal bool m_Destroyed;

		public virtual string name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		public static void Destroy(Object obj)
		{
			if (obj == null)
				return;
			if (!Engine.s_DestroyQueue.Contains(obj))
				Engine.s_DestroyQueue.Add(obj);
		}

		// One scene only: nothing is unloaded, so there is nothing to keep.
		public static void DontDestroyOnLoad(Object target)
		{
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (Component c in Engine.s_Components)
				if (type.IsInstanceOfType(c) && !c.m_Destroyed && c.gameObject.activeInHierarchy)
					return c;
			if (type == typeof(GameObject) || type.IsSubclassOf(typeof(GameObject)))
				foreach (GameObject go in Engine.s_Objects)
					if (type.IsInstanceOfType(go) && go.activeInHierarchy)
						return go;
			return null;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Clone(original, go =>
			{
				go.transform.position = position;
				go.transform.rotation = rotation;
			});
			return copy;
		}

		static Object Clone(Object original, Action<GameObject> place)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject sourceObject = original as GameObject;
			Component sourceComponent = original as Component;
			if (sourceObject == null && sourceComponent == null)
			{
				Object asset = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, asset, original.GetType(), typeof(Object), null);
				asset.m_Name = original.m_Name + "(Clone)";
				return asset;
			}
			GameObject root = sourceObject ?? sourceComponent.gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			bool wasLoading = Engine.s_Loading;
			Engine.s_Loading = true;
			GameObject copy;
			try
			{
				copy = CloneTree(root, null, map);
				foreach (KeyValuePair<Object, Object> pair in map)
				{
					Component from = pair.Key as Component;
					if (from != null)
						((Component)pair.Value).CopyFrom(from, map);
				}
				copy.name = root.name + "(Clone)";
				if (place != null)
					place(copy);
			}
			finally
			{
				Engine.s_Loading = wasLoading;
			}
			if (!wasLoading)
			{
				List<GameObject> woken = GameObject.ActiveSubtree(copy);
				foreach (GameObject go in woken)
					foreach (Component c in go.ComponentsSnapshot())
						Engine.AwakeComponent(c);
				foreach (GameObject go in woken)
					foreach (Component c in go.ComponentsSnapshot())
						Engine.RefreshEnabled(c);
			}
			if (sourceComponent != null)
				return map[sourceComponent];
			return copy;
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name);
			go.m_Tag = source.m_Tag;
			go.m_ActiveSelf = source.m_ActiveSelf;
			map[source] = go;
			map[source.transform] = go.transform;
			if (parent != null)
				go.transform.SetParentInternal(parent);
			foreach (Component c in source.ComponentsSnapshot())
			{
				if (c is Transform)
					continue;
				Component nc = go.AddComponentInternal(c.GetType());
				map[c] = nc;
			}
			foreach (Transform child in source.transform.m_Children.ToArray())
				CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		// Copies the fields a scene file would keep: public (or [SerializeField]) ones of scripts, every field of
		// the engine's own components. References into the copied hierarchy point at the copies.
		internal static void CopyFields(Object from, Object to, Type type, Type stop, Dictionary<Object, Object> map)
		{
			bool engineType = type.Assembly == typeof(Object).Assembly;
			for (Type t = type; t != null && t != stop && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
						continue;
					if (!engineType && !f.IsPublic && f.GetCustomAttribute(typeof(SerializeField)) == null)
						continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value == null)
				return null;
			Object o = value as Object;
			if (o != null)
			{
				Object mapped;
				return map != null && map.TryGetValue(o, out mapped) ? mapped : value;
			}
			// Arrays and lists are values in a scene file: the copy gets its own.
			Array a = value as Array;
			if (a != null)
			{
				Array copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			Type type = value.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
					list.Add(Remap(item, map));
				return list;
			}
			// Any other reference value, such as an instance of a plain class or a Dictionary, is
			// handed back as is, so in this stub the copy shares it with the original. Unity
			// instead gives the copy its own deep copy of a [Serializable] class field. It also
			// never serializes a Dictionary, so there the clone keeps the value its own
			// initializer made.
			return value;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.m_Destroyed;
			bool bNull = ReferenceEquals(b, null) || b.m_Destroyed;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if (o == null && other != null)
				return false;
			return this == o;
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}
	}
}
