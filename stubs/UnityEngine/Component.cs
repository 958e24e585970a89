// Stands in for the Unity engine: Component, Behaviour and MonoBehaviour (scripts: enabled, coroutines)
// and Transform (the hierarchy and the object's place).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;
		internal bool m_Awoken;

		public GameObject gameObject
		{
			get { return m_GameObject; }
		}

		public Transform transform
		{
			get { return m_GameObject.transform; }
		}

		public override string name
		{
			get { return m_GameObject.name; }
			set { m_GameObject.name = value; }
		}

		public Component GetComponent(Type type)
		{
			return m_GameObject.GetComponent(type);
		}

		public T GetComponent<T>()
		{
			return m_GameObject.GetComponent<T>();
		}

		public Rigidbody rigidbody
		{
			get { return m_GameObject.rigidbody; }
		}

		public Collider collider
		{
			get { return m_GameObject.collider; }
		}

		public Camera camera
		{
			get { return m_GameObject.camera; }
		}

		public Renderer renderer
		{
			get { return m_GameObject.renderer; }
		}

		// As in Unity: the object's first AudioSource, not necessarily this one.
		public AudioSource audio
		{
			get { return m_GameObject.audio; }
		}

		public Animation animation
		{
			get { return m_GameObject.animation; }
		}

		public void SendMessage(string methodName)
		{
			m_GameObject.SendMessage(methodName);
		}

		public void SendMessage(string methodName, object value)
		{
			m_GameObject.SendMessage(methodName, value);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			m_GameObject.SendMessage(methodName, options);
		}

		// The engine's hook when the component wakes (its object first active); scripts get Awake.
		internal virtual void EngineAwake()
		{
		}

		// Instantiate: copy what a scene file would keep.
		internal virtual void CopyFrom(Component source, Dictionary<Object, Object> map)
		{
			CopyFields(source, this, GetType(), null, map);
		}
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;
		internal bool m_EnableSent;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				Engine.RefreshEnabled(this);
			}
		}

		internal override void CopyFrom(Component source, Dictionary<Object, Object> map)
		{
			base.CopyFrom(source, map);
			m_Enabled = ((Behaviour)source).m_Enabled;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Started;

		internal override void EngineAwake()
		{
			Engine.CallLifecycle(this, "Awake");
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine);
			Engine.s_Routines.Add(c);
			c.Step();
			return c;
		}

		internal void StopAllCoroutines()
		{
			foreach (Coroutine c in Engine.s_Routines)
				if (c.m_Owner == this)
					c.m_Done = true;
		}
	}

	// Positions are kept in world space with the parent's offset (rotation and scale of parents are not composed).
	public class Transform : Component
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		Vector3 m_LocalPosition;
		Quaternion m_Rotation = Quaternion.identity;
		Vector3 m_LocalScale = new Vector3(1f, 1f, 1f);

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.position + m_LocalPosition; }
			set { m_LocalPosition = m_Parent == null ? value : value - m_Parent.position; }
		}

		public Quaternion rotation
		{
			get { return m_Rotation; }
			set { m_Rotation = value; }
		}

		public Vector3 localScale
		{
			get { return m_LocalScale; }
			set { m_LocalScale = value; }
		}

		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent(value); }
		}

		// Keeps the world position, as setting parent does in Unity.
		void SetParent(Transform parent)
		{
			if (parent == m_Parent)
				return;
			GameObject.ChangeHierarchy(gameObject, () =>
			{
				Vector3 world = position;
				SetParentInternal(parent);
				position = world;
			});
		}

		internal void SetParentInternal(Transform parent)
		{
			DetachFromParent();
			m_Parent = parent;
			if (parent != null)
			{
				parent.m_Children.Add(this);
				if (parent.gameObject.m_IsAsset && !gameObject.m_IsAsset)
					gameObject.SetAssetRecursively();
			}
		}

		internal void DetachFromParent()
		{
			if (m_Parent != null)
				m_Parent.m_Children.Remove(this);
			m_Parent = null;
		}

		// A child by name, or a path of names "a/b" below this transform (inactive children too).
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in t.m_Children)
					if (child.name == part)
					{
						next = child;
						break;
					}
				if (next == null)
					return null;
				t = next;
			}
			return t;
		}

		internal override void CopyFrom(Component source, Dictionary<Object, Object> map)
		{
			Transform t = (Transform)source;
			m_LocalPosition = t.m_LocalPosition;
			m_Rotation = t.m_Rotation;
			m_LocalScale = t.m_LocalScale;
		}
	}
}
