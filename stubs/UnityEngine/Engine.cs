// Stand-in for the Unity engine (UnityEngine): the player loop. Keeps every live object, sends the
// messages (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy), runs
// coroutines, loads scenes by name and gives the host its controls (frames, keys, focus, paths).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		private static readonly List<GameObject> s_objects = new List<GameObject>();
		private static readonly List<Behaviour> s_behaviours = new List<Behaviour>();
		private static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		private static readonly List<Action> s_nextFrame = new List<Action>();
		private static readonly List<Object> s_toDestroy = new List<Object>();
		private static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		private static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
		private static string s_pendingScene;
		private static int s_building;
		private static bool s_inFrame;
		private static float s_fixedAccumulator;

		public static float FrameTime = 1f / 30f;
		public static readonly List<Exception> Exceptions = new List<Exception>();
		public static bool QuitRequested { get; internal set; }
		public static string loadedScene { get; private set; }

		public static IEnumerable<GameObject> Roots
		{
			get
			{
				foreach (GameObject go in s_objects.ToArray())
				{
					if (!go.m_destroyed && go.transform.parent == null && !go.m_prefab)
						yield return go;
				}
			}
		}

		// ---- host controls ----

		public static void RegisterScene(string name, Action build)
		{
			s_scenes[name] = build;
		}

		public static void LoadScene(string name)
		{
			// An unregistered scene name throws here, unlike Unity, which logs an error and loads
			// nothing.
			if (!s_scenes.TryGetValue(name, out Action build))
				throw new ArgumentException("No scene named " + name);
			foreach (GameObject go in s_objects.ToArray())
			{
				if (!go.m_destroyed && go.transform.parent == null && !go.m_dontDestroy)
					DestroyNow(go);
			}
			loadedScene = name;
			Build(build);
		}

		/// <summary>Runs code that creates objects the way a scene load does: Awake after it returns.</summary>
		public static void Build(Action build)
		{
			int first = s_objects.Count;
			s_building++;
			try { build(); }
			finally { s_building--; }
			if (s_building > 0)
				return;
			HashSet<GameObject> created = new HashSet<GameObject>();
			for (int i = first; i < s_objects.Count; i++)
				created.Add(s_objects[i]);
			foreach (GameObject go in created)
			{
				if (go.transform.parent == null || !created.Contains(go.transform.parent.gameObject))
					Refresh(go);
			}
		}

		public static void Frame()
		{
			s_inFrame = true;
			try
			{
				Time.frameCount++;
				float scaled = FrameTime * Time.timeScale;
				Time.time += scaled;
				Time.deltaTime = scaled;
				Input.BeginFrame();

				Action[] actions = s_nextFrame.ToArray();
				s_nextFrame.Clear();
				foreach (Action a in actions)
					Guard(a);

				foreach (Behaviour b in s_behaviours.ToArray())
				{
					if (!b.m_started && Runs(b))
					{
						b.m_started = true;
						object r = Send(b, "Start");
						if (r is IEnumerator e && b is MonoBehaviour mb)
							StartCoroutine(mb, e, "Start");
					}
				}

				s_fixedAccumulator += scaled;
				// Nothing caps how many fixed steps one long frame can run here, unlike Unity,
				// which limits catch-up steps through Time.maximumDeltaTime.
				while (s_fixedAccumulator >= Time.fixedDeltaTime && Time.timeScale > 0)
				{
					s_fixedAccumulator -= Time.fixedDeltaTime;
					Time.deltaTime = Time.fixedDeltaTime;
					SendAll("FixedUpdate");
				}
				Time.deltaTime = scaled;

				// LateUpdate is never sent by this loop, unlike Unity, which calls it on every
				// running behaviour after Update and the coroutines that wait a frame.
				SendAll("Update");
				RunCoroutines(false);
				// OnRenderImage goes to every started, running behaviour that declares it, each
				// time with two new textures the size of the screen, unlike Unity, which calls it
				// only for scripts on a rendering camera.
				foreach (Behaviour b in s_behaviours.ToArray())
				{
					if (b.m_started && Runs(b) && FindMethod(b.GetType(), "OnRenderImage", new[] { typeof(RenderTexture), typeof(RenderTexture) }) != null)
						Send(b, "OnRenderImage", new RenderTexture(Screen.width, Screen.height, 24), new RenderTexture(Screen.width, Screen.height, 24));
				}
				RunCoroutines(true);

				Object[] dead = s_toDestroy.ToArray();
				s_toDestroy.Clear();
				foreach (Object o in dead)
					DestroyNow(o);

				Input.EndFrame();
			}
			finally { s_inFrame = false; }

			if (s_pendingScene != null)
			{
				string scene = s_pendingScene;
				s_pendingScene = null;
				LoadScene(scene);
			}
		}

		public static void Advance(float seconds)
		{
			for (float t = 0; t < seconds - 1e-5f && !QuitRequested; t += FrameTime)
				Frame();
		}

		public static void NextFrame(Action action)
		{
			s_nextFrame.Add(action);
		}

		public static void PressKey(KeyCode key)
		{
			Input.Press(key);
		}

		public static void SetFocus(bool focus)
		{
			foreach (Behaviour b in s_behaviours.ToArray())
			{
				if (Runs(b))
					Send(b, "OnApplicationFocus", focus);
			}
		}

		public static void Reset()
		{
			foreach (GameObject go in s_objects.ToArray())
			{
				if (!go.m_destroyed && go.transform.parent == null)
					DestroyNow(go);
			}
			// As in a new process, no handler of the last run stays on a static event or callback.
			foreach (Type type in typeof(Engine).Assembly.GetTypes())
			{
				if (type.ContainsGenericParameters || type.IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute)))
					continue;
				foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (typeof(Delegate).IsAssignableFrom(field.FieldType) && !field.IsInitOnly)
						field.SetValue(null, null);
				}
			}
			s_objects.Clear();
			s_behaviours.Clear();
			s_coroutines.Clear();
			s_nextFrame.Clear();
			s_toDestroy.Clear();
			s_pendingScene = null;
			s_fixedAccumulator = 0;
			loadedScene = null;
			QuitRequested = false;
			Exceptions.Clear();
			Time.Reset();
			Input.EndFrame();
			PlayerPrefs.Reload();
		}

		public static GameObject Find(string path)
		{
			string[] parts = path.Split('/');
			Transform t = null;
			foreach (GameObject go in Roots)
			{
				if (go.name == parts[0])
				{
					t = go.transform;
					break;
				}
			}
			for (int i = 1; i < parts.Length && t != null; i++)
			{
				string p = parts[i];
				if (p.StartsWith("#") && int.TryParse(p.Substring(1), out int idx))
					t = idx < t.childCount ? t.GetChild(idx) : null;
				else
					t = t.Find(p);
			}
			return t == null ? null : t.gameObject;
		}

		public static void MarkPrefab(GameObject go)
		{
			go.m_prefab = true;
		}

		/// <summary>Application.LoadLevel: the scene loads at the end of the frame.</summary>
		internal static void RequestScene(string name)
		{
			s_pendingScene = name;
		}

		// ---- registry and messages ----

		internal static void Register(GameObject go)
		{
			s_objects.Add(go);
		}

		internal static void Register(Component c)
		{
			if (c is Behaviour b)
				s_behaviours.Add(b);
		}

		internal static IEnumerable<Object> FindLive(Type type)
		{
			foreach (GameObject go in s_objects.ToArray())
			{
				if (go.m_destroyed || go.isPrefab || !go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					yield return go;
				foreach (Component c in go.m_components.ToArray())
				{
					if (!c.m_destroyed && type.IsInstanceOfType(c))
						yield return c;
				}
			}
		}

		private static bool Runs(Behaviour b)
		{
			return !b.m_destroyed && b.m_enabled && b.m_awoken && b.m_gameObject.activeInHierarchy && !b.m_gameObject.isPrefab;
		}

		/// <summary>Sends Awake/OnEnable/OnDisable to the components under go as their activity changed.</summary>
		internal static void Refresh(GameObject go)
		{
			if (s_building > 0 || go.m_destroyed)
				return;
			bool active = go.activeInHierarchy && !go.isPrefab;
			foreach (Component c in go.m_components.ToArray())
			{
				if (c is Behaviour b)
					Refresh(b, active);
			}
			foreach (Transform child in go.transform.m_children.ToArray())
				Refresh(child.gameObject);
			if (!active)
			{
				foreach (Coroutine co in s_coroutines)
				{
					if (co.m_owner.m_gameObject == go)
						co.m_done = true;
				}
			}
		}

		internal static void Refresh(Behaviour b)
		{
			if (s_building > 0 || b.m_destroyed)
				return;
			Refresh(b, b.m_gameObject.activeInHierarchy && !b.m_gameObject.isPrefab);
		}

		private static void Refresh(Behaviour b, bool active)
		{
			if (b.m_destroyed)
				return;
			if (active && !b.m_awoken)
			{
				b.m_awoken = true;
				Send(b, "Awake");
			}
			bool on = active && b.m_enabled && b.m_awoken && !b.m_destroyed;
			if (on && !b.m_enabledState)
			{
				b.m_enabledState = true;
				Send(b, "OnEnable");
			}
			else if (!on && b.m_enabledState)
			{
				b.m_enabledState = false;
				Send(b, "OnDisable");
			}
		}

		private static void SendAll(string message)
		{
			foreach (Behaviour b in s_behaviours.ToArray())
			{
				if (b.m_started && Runs(b))
					Send(b, message);
			}
		}

		private static object Send(Behaviour b, string message, params object[] args)
		{
			Type[] types = args.Length == 0 ? Type.EmptyTypes : Array.ConvertAll(args, a => a.GetType());
			MethodInfo m = FindMethod(b.GetType(), message, types);
			return m == null ? null : Invoke(b, m, args.Length == 0 ? null : args);
		}

		internal static object Invoke(object target, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Exceptions.Add(e.InnerException);
				Debug.LogError(e.InnerException.ToString());
				return null;
			}
		}

		private static void Guard(Action a)
		{
			try { a(); }
			catch (Exception e)
			{
				Exceptions.Add(e);
				Debug.LogError(e.ToString());
			}
		}

		/// <summary>Finds an instance method by name in the type or its base types, private ones included.</summary>
		public static MethodInfo FindMethod(Type type, string name, Type[] args)
		{
			string key = type.FullName + ":" + name + ":" + args.Length;
			if (s_methods.TryGetValue(key, out MethodInfo found))
				return found;
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
				if (found != null)
					break;
			}
			s_methods[key] = found;
			return found;
		}

		// ---- destruction ----

		internal static void DestroyDeferred(Object obj)
		{
			if (!Object.IsNull(obj) && !s_toDestroy.Contains(obj))
				s_toDestroy.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj))
				return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.m_children.ToArray())
					DestroyNow(child.gameObject);
				foreach (Component c in go.m_components.ToArray())
					DestroyComponent(c);
				go.m_destroyed = true;
				if (go.transform.m_parent != null)
					go.transform.m_parent.m_children.Remove(go.transform);
				s_objects.Remove(go);
			}
			else if (obj is Transform t)
				DestroyNow(t.gameObject);
			else if (obj is Component c)
			{
				DestroyComponent(c);
				c.m_gameObject.m_components.Remove(c);
			}
			else
				obj.m_destroyed = true;
		}

		private static void DestroyComponent(Component c)
		{
			if (c is Behaviour b)
			{
				if (b.m_enabledState)
				{
					b.m_enabledState = false;
					Send(b, "OnDisable");
				}
				if (b.m_awoken)
					Send(b, "OnDestroy");
				s_behaviours.Remove(b);
				foreach (Coroutine co in s_coroutines)
				{
					if (co.m_owner == b)
						co.m_done = true;
				}
			}
			c.m_destroyed = true;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null)
				return null;
			if (!owner.m_gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { m_owner = owner, m_routine = routine, m_name = name };
			s_coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Coroutine co in s_coroutines)
			{
				if (co.m_owner == owner && co.m_name == name)
					co.m_done = true;
			}
		}

		private static void Step(Coroutine co)
		{
			bool more;
			try
			{
				more = co.m_routine.MoveNext();
			}
			catch (Exception e)
			{
				Exceptions.Add(e);
				Debug.LogError(e.ToString());
				more = false;
			}
			if (!more)
			{
				co.m_done = true;
				return;
			}
			object wait = co.m_routine.Current;
			if (wait is IEnumerator nested)
				wait = StartCoroutine(co.m_owner, nested, null);
			co.m_wait = wait;
			co.m_frame = Time.frameCount;
			co.m_since = Time.time;
		}

		private static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (co.m_done)
					continue;
				if (co.m_owner.m_destroyed || !co.m_owner.m_gameObject.activeInHierarchy)
				{
					co.m_done = true;
					continue;
				}
				object w = co.m_wait;
				bool ready;
				if (w is WaitForEndOfFrame)
					ready = endOfFrame;
				else if (endOfFrame)
					ready = false;
				else if (w is WaitForSeconds s)
					ready = Time.time - co.m_since >= s.m_seconds - 1e-5f;
				else if (w is Coroutine other)
					ready = other.m_done;
				else if (w is WWW www)
				{
					www.Finish();
					ready = true;
				}
				else
					ready = co.m_frame < Time.frameCount;
				if (ready)
					Step(co);
			}
			s_coroutines.RemoveAll(c => c.m_done);
		}
	}
}
