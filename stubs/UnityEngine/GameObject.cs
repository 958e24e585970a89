// Stands in for the Unity engine: GameObject (components, active state, tags, lookups, messages, the 3.x shortcuts).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_IsAsset;
		internal string m_Tag = "Untagged";
		Transform m_Transform;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			m_Name = name;
			m_Transform = (Transform)AddComponentInternal(typeof(Transform));
			Engine.s_Objects.Add(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components)
				AddComponent(t);
		}

		public Transform transform
		{
			get { return m_Transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public string tag
		{
			get { return m_Tag; }
			// Any string is stored here, unlike Unity, which throws a UnityException when the tag
			// is not defined in the tag manager.
			set { m_Tag = value; }
		}

		// ---------------------------------------------------------------- active state

		public bool activeSelf
		{
			get { return m_ActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (m_Destroyed || m_IsAsset)
					return false;
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
					if (!t.gameObject.m_ActiveSelf)
						return false;
				return true;
			}
		}

		// The 3.x property: reads the object's own flag, writes as SetActive.
		public bool active
		{
			get { return m_ActiveSelf; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value)
				return;
			ChangeHierarchy(this, () => m_ActiveSelf = value);
		}

		public void SetActiveRecursively(bool state)
		{
			ChangeHierarchy(this, () => SetSelfRecursively(this, state));
		}

		static void SetSelfRecursively(GameObject go, bool state)
		{
			go.m_ActiveSelf = state;
			foreach (Transform child in go.m_Transform.m_Children)
				SetSelfRecursively(child.gameObject, state);
		}

		// Runs change, then wakes (Awake, OnEnable) what became active and sends OnDisable to what went inactive.
		internal static void ChangeHierarchy(GameObject root, Action change)
		{
			List<GameObject> before = ActiveSubtree(root);
			change();
			if (Engine.s_Loading)
				return;
			List<GameObject> after = ActiveSubtree(root);
			foreach (GameObject go in before)
				if (!after.Contains(go))
					foreach (Component c in go.ComponentsSnapshot())
						Engine.RefreshEnabled(c);
			foreach (GameObject go in after)
				if (!before.Contains(go))
					foreach (Component c in go.ComponentsSnapshot())
						Engine.AwakeComponent(c);
			foreach (GameObject go in after)
				if (!before.Contains(go))
					foreach (Component c in go.ComponentsSnapshot())
						Engine.RefreshEnabled(c);
		}

		// The object and its descendants that are active in the hierarchy (empty if the object is not).
		internal static List<GameObject> ActiveSubtree(GameObject root)
		{
			List<GameObject> list = new List<GameObject>();
			if (root.activeInHierarchy)
				Collect(root, list);
			return list;
		}

		static void Collect(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go.m_Transform.m_Children)
				if (child.gameObject.m_ActiveSelf)
					Collect(child.gameObject, list);
		}

		internal void SetAssetRecursively()
		{
			m_IsAsset = true;
			Engine.s_Objects.Remove(this);
			foreach (Component c in m_Components)
				Engine.s_Components.Remove(c);
			foreach (Transform child in m_Transform.m_Children)
				child.gameObject.SetAssetRecursively();
		}

		// ---------------------------------------------------------------- components

		internal Component[] ComponentsSnapshot()
		{
			return m_Components.ToArray();
		}

		internal Component AddComponentInternal(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			if (!m_IsAsset)
				Engine.s_Components.Add(c);
			return c;
		}

		public Component AddComponent(Type componentType)
		{
			Component c = AddComponentInternal(componentType);
			if (!Engine.s_Loading && activeInHierarchy)
			{
				Engine.AwakeComponent(c);
				Engine.RefreshEnabled(c);
			}
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (type.IsInstanceOfType(c) && !c.m_Destroyed)
					return c;
			return null;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in m_Components)
				if (c is T && !c.m_Destroyed)
					list.Add((T)(object)c);
			return list.ToArray();
		}

		public Rigidbody rigidbody
		{
			get { return GetComponent<Rigidbody>(); }
		}

		public Collider collider
		{
			get { return GetComponent<Collider>(); }
		}

		public Camera camera
		{
			get { return GetComponent<Camera>(); }
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public AudioSource audio
		{
			get { return GetComponent<AudioSource>(); }
		}

		public Animation animation
		{
			get { return GetComponent<Animation>(); }
		}

		// ---------------------------------------------------------------- messages

		public void SendMessage(string methodName)
		{
			Messaging.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			Messaging.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			Messaging.Send(this, methodName, null, false, options);
		}

		public void BroadcastMessage(string methodName)
		{
			Messaging.Broadcast(this, methodName, null, false, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, object parameter)
		{
			Messaging.Broadcast(this, methodName, parameter, true, SendMessageOptions.RequireReceiver);
		}

		// ---------------------------------------------------------------- lookups (active objects only)

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
				foreach (GameObject root in Engine.s_Objects)
				{
					if (root.m_Transform.m_Parent != null || root.name != parts[0] || !root.activeInHierarchy)
						continue;
					Transform t = root.m_Transform;
					for (int i = 1; i < parts.Length && t != null; i++)
						t = t.Find(parts[i]);
					if (t != null && t.gameObject.activeInHierarchy)
						return t.gameObject;
				}
				return null;
			}
			foreach (GameObject go in Engine.s_Objects)
				if (go.name == name && go.activeInHierarchy)
					return go;
			return null;
		}

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws a
		/// UnityException.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Engine.s_Objects)
				if (go.m_Tag == tag && go.activeInHierarchy)
					return go;
			return null;
		}
	}
}
