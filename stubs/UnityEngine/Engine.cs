// Stands in for the Unity engine: the player loop and the scene, the part of the engine that a host program drives.
//
// Host-facing API (internal; visible to Host and Tests):
//   Engine.BeginScene() / EndScene()   objects made in between stay asleep; EndScene wakes every active one
//                                      (Awake for all, then OnEnable), so each Awake sees the whole scene.
//   Engine.NewPrefab(name)             an object outside the scene (an asset for Instantiate); children parented
//                                      to it (before they get components) and its components are assets too.
//   Engine.FixedStep                   seconds a frame (default 1/30).
//   Engine.Frame() / Frames(n)         one frame: time, Start, Update, coroutines, animations, sounds,
//                                      LateUpdate, OnGUI, end-of-frame destroys; then the one-frame input is cleared.
//   Engine.Pause(bool) / Quit()        OnApplicationPause(bool) / OnApplicationQuit to every component; Quit then
//                                      destroys the scene and saves PlayerPrefs.
//   Engine.SetTouches(new Touch(id, pos, phase), ..)  touches for the next frame (pixels, origin bottom left);
//   Engine.SetMouse(pos, held)         the mouse (kept until changed; a press shows as GetMouseButtonDown once);
//   Engine.PressKey(key)               key down for the next frame;  SetAcceleration(v): accelerometer (kept);
//   Engine.Collide(hit, other)         OnCollisionEnter(Collision) to hit (collision.gameObject = other) and to other.
//   Engine.Trigger(trigger, other)     OnTriggerEnter(Collider) to both, while the trigger's collider is enabled.
//   Engine.PrefsPath                   the PlayerPrefs file; setting it loads the file (missing file: empty store).
//   Engine.ResourcesPath               the Resources folder (default: the Resources folder found above the
//                                      working or program folder).
//   Engine.Seed(n)                     fixes the random sequence.
//   Engine.Reset()                     forgets every object, time, input, prefs (in memory) and settings.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static float FixedStep = 1f / 30f;

		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		internal static readonly List<Component> s_Components = new List<Component>();
		internal static readonly List<Coroutine> s_Routines = new List<Coroutine>();
		internal static readonly List<Object> s_DestroyQueue = new List<Object>();
		internal static bool s_Loading;
		internal static int s_FrameCount;

		// ---------------------------------------------------------------- scene

		internal static void BeginScene()
		{
			s_Loading = true;
		}

		internal static void EndScene()
		{
			s_Loading = false;
			List<GameObject> woken = new List<GameObject>();
			foreach (GameObject go in s_Objects.ToArray())
				if (go.transform.parent == null)
					woken.AddRange(GameObject.ActiveSubtree(go));
			foreach (GameObject go in woken)
				foreach (Component c in go.ComponentsSnapshot())
					AwakeComponent(c);
			foreach (GameObject go in woken)
				foreach (Component c in go.ComponentsSnapshot())
					RefreshEnabled(c);
		}

		// An object outside the scene (an asset): never awake, found or updated; children parented to it and
		// components added to it are assets too. Instantiate makes scene copies of it.
		internal static GameObject NewPrefab(string name)
		{
			GameObject go = new GameObject(name);
			go.SetAssetRecursively();
			return go;
		}

		internal static void Seed(int seed)
		{
			Random.s_Random = new System.Random(seed);
		}

		internal static string PrefsPath
		{
			get { return PlayerPrefs.s_Path; }
			set { PlayerPrefs.LoadFrom(value); }
		}

		internal static string ResourcesPath
		{
			get { return Resources.Folder; }
			set { Resources.s_Folder = value; }
		}

		// ---------------------------------------------------------------- input for the next frame

		internal static void SetTouches(params Touch[] touches)
		{
			Input.s_Touches = touches ?? new Touch[0];
		}

		internal static void SetMouse(Vector3 position, bool held)
		{
			Input.s_MousePosition = position;
			Input.s_MouseHeld = held;
		}

		internal static void PressKey(KeyCode key)
		{
			Input.s_KeysDown.Add(key);
		}

		internal static void SetAcceleration(Vector3 acceleration)
		{
			Input.s_Acceleration = acceleration;
		}

		// ---------------------------------------------------------------- physics stand-in

		internal static void Collide(GameObject hit, GameObject other)
		{
			DeliverCollision(hit, new Collision(other));
			DeliverCollision(other, new Collision(hit));
		}

		// OnTriggerEnter(Collider) to both sides, each with the other's collider; only while the trigger's collider is enabled.
		internal static void Trigger(GameObject trigger, GameObject other)
		{
			Collider triggerCollider = trigger.GetComponent<Collider>();
			if (triggerCollider == null || !triggerCollider.enabled || !trigger.activeInHierarchy || !other.activeInHierarchy)
				return;
			foreach (Component c in other.ComponentsSnapshot())
				if (c is MonoBehaviour)
					Messaging.Deliver((MonoBehaviour)c, "OnTriggerEnter", triggerCollider, true);
			foreach (Component c in trigger.ComponentsSnapshot())
				if (c is MonoBehaviour)
					Messaging.Deliver((MonoBehaviour)c, "OnTriggerEnter", other.GetComponent<Collider>(), true);
		}

		static void DeliverCollision(GameObject target, Collision collision)
		{
			if (target == null || !target.activeInHierarchy)
				return;
			foreach (Component c in target.ComponentsSnapshot())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null)
					Messaging.Deliver(b, "OnCollisionEnter", collision, true);
			}
		}

		// ---------------------------------------------------------------- application events

		internal static void Pause(bool paused)
		{
			SendToAll("OnApplicationPause", paused, true);
		}

		internal static void Quit()
		{
			SendToAll("OnApplicationQuit", null, false);
			foreach (GameObject go in s_Objects.ToArray())
				if (go.transform.parent == null)
					Object.Destroy(go);
			ProcessDestroys();
			PlayerPrefs.Save();
		}

		static void SendToAll(string message, object value, bool hasValue)
		{
			foreach (Component c in s_Components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.m_Destroyed && b.gameObject.activeInHierarchy)
					Messaging.Deliver(b, message, value, hasValue);
			}
		}

		// ---------------------------------------------------------------- the frame

		internal static void Frames(int n)
		{
			for (int i = 0; i < n; i++)
				Frame();
		}

		internal static void Frame()
		{
			if (s_Loading)
				EndScene();
			s_FrameCount++;
			Time.Advance(FixedStep);
			Input.BeginFrame();

			foreach (Component c in s_Components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b.m_Awoken && !b.m_Started && IsRunning(b))
				{
					b.m_Started = true;
					CallLifecycle(b, "Start");
				}
			}
			CallAll("Update");
			RunCoroutines();
			foreach (Component c in s_Components.ToArray())
			{
				if (c.m_Destroyed || !c.gameObject.activeInHierarchy)
					continue;
				Animation a = c as Animation;
				if (a != null && a.enabled)
					a.Advance(Time.deltaTime);
				AudioSource s = c as AudioSource;
				if (s != null)
					s.Advance(Time.deltaTime);
			}
			CallAll("LateUpdate");
			CallAll("OnGUI");
			ProcessDestroys();
			Input.EndFrame();
		}

		static bool IsRunning(MonoBehaviour b)
		{
			return !b.m_Destroyed && b.enabled && b.gameObject.activeInHierarchy;
		}

		static void CallAll(string name)
		{
			foreach (Component c in s_Components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b.m_Started && IsRunning(b))
					CallLifecycle(b, name);
			}
		}

		// Calls a parameterless Unity message by name; an IEnumerator result runs as a coroutine.
		internal static void CallLifecycle(MonoBehaviour b, string name)
		{
			MethodInfo m = Messaging.FindMethod(b.GetType(), name, 0);
			if (m != null)
				Messaging.Invoke(b, m, null);
		}

		// ---------------------------------------------------------------- awake / enable

		internal static void AwakeComponent(Component c)
		{
			if (c.m_Awoken || c.m_Destroyed)
				return;
			c.m_Awoken = true;
			c.EngineAwake();
		}

		// Sends OnEnable/OnDisable when a behaviour's running state (awake, enabled, active) changed.
		internal static void RefreshEnabled(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null)
				return;
			bool on = b.m_Awoken && !b.m_Destroyed && b.m_Enabled && b.gameObject.activeInHierarchy;
			if (on == b.m_EnableSent)
				return;
			b.m_EnableSent = on;
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb != null)
			{
				if (!on)
					StopRoutinesIfInactive(mb);
				CallLifecycle(mb, on ? "OnEnable" : "OnDisable");
			}
		}

		static void StopRoutinesIfInactive(MonoBehaviour b)
		{
			if (b.m_Destroyed || !b.gameObject.activeInHierarchy)
				b.StopAllCoroutines();
		}

		// ---------------------------------------------------------------- invokes and coroutines

		static void RunCoroutines()
		{
			foreach (Coroutine r in s_Routines.ToArray())
			{
				if (r.m_Done)
				{
					s_Routines.Remove(r);
					continue;
				}
				if (r.m_Owner.m_Destroyed || !r.m_Owner.gameObject.activeInHierarchy)
				{
					r.m_Done = true;
					s_Routines.Remove(r);
					continue;
				}
				if (r.m_LastFrame == s_FrameCount)
					continue;
				if (r.m_WaitFor != null && !r.m_WaitFor.m_Done)
					continue;
				if (r.m_ResumeAt > Time.time + 1e-4f)
					continue;
				r.Step();
				if (r.m_Done)
					s_Routines.Remove(r);
			}
		}

		// ---------------------------------------------------------------- destroy

		internal static void ProcessDestroys()
		{
			while (s_DestroyQueue.Count > 0)
			{
				Object o = s_DestroyQueue[0];
				s_DestroyQueue.RemoveAt(0);
				DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object o)
		{
			if (o == null)
				return;
			GameObject go = o as GameObject;
			Component c = o as Component;
			if (go != null)
			{
				foreach (Transform child in go.transform.m_Children.ToArray())
					DestroyNow(child.gameObject);
				foreach (Component comp in go.ComponentsSnapshot())
					if (!(comp is Transform))
						DestroyComponent(comp);
				go.transform.DetachFromParent();
				DestroyComponent(go.transform);
				go.m_Destroyed = true;
				s_Objects.Remove(go);
			}
			else if (c != null)
			{
				if (c is Transform)
				{
					Debug.LogError("Can't destroy Transform component of '" + c.gameObject.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
					return;
				}
				DestroyComponent(c);
			}
			else
			{
				o.m_Destroyed = true;
			}
		}

		static void DestroyComponent(Component c)
		{
			Behaviour b = c as Behaviour;
			MonoBehaviour mb = c as MonoBehaviour;
			if (b != null && b.m_EnableSent)
			{
				b.m_EnableSent = false;
				if (mb != null)
					CallLifecycle(mb, "OnDisable");
			}
			if (mb != null && mb.m_Awoken)
				CallLifecycle(mb, "OnDestroy");
			if (mb != null)
				mb.StopAllCoroutines();
			c.m_Destroyed = true;
			c.m_GameObject.m_Components.Remove(c);
			s_Components.Remove(c);
		}

		// ---------------------------------------------------------------- reset (tests)

		internal static void Reset()
		{
			s_Objects.Clear();
			s_Components.Clear();
			s_Routines.Clear();
			s_DestroyQueue.Clear();
			s_Loading = false;
			s_FrameCount = 0;
			FixedStep = 1f / 30f;
			Time.Reset();
			Input.Reset();
			Application.s_Quitting = false;
			Random.s_Random = new System.Random();
			PlayerPrefs.Reset();
			Resources.s_Folder = null;
		}
	}
}
