// Stand-in for the Unity engine (not Unity): the frame loop that a host program drives.
// Each Frame(): pending Starts, trigger messages between overlapping box colliders, Update of
// enabled behaviours, coroutines, end-of-frame coroutines, deferred destroys, then time moves on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Engine
	{
		public static float DeltaTime = 0.02f;
		public static bool HasQuit;

		private static readonly List<Component> _all = new List<Component>();
		private static readonly List<Coroutine> _routines = new List<Coroutine>();
		private static readonly HashSet<GameObject> _toDestroy = new HashSet<GameObject>();
		private static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
		private static HashSet<(BoxCollider2D, BoxCollider2D)> _pairs = new HashSet<(BoxCollider2D, BoxCollider2D)>();
		private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
		internal static int FrameCount;
		internal static double Now;
		internal static event Action FrameEnded;

		public static void RegisterScene(string name, Action build) { _scenes[name] = build; }

		internal static bool BuildScene(string name)
		{
			Action build;
			if (!_scenes.TryGetValue(name, out build))
				return false;
			build();
			return true;
		}

		internal static void Register(Component c) { _all.Add(c); }

		internal static IEnumerable<T> All<T>() where T : Component
		{
			foreach (Component c in _all.ToArray())
				if (c is T t && !c._destroyed)
					yield return t;
		}

		// Awake once, then OnEnable each time the component comes to life on an active object.
		internal static void Awake(Component c)
		{
			if (c._destroyed)
				return;
			if (!c._awoken)
			{
				c._awoken = true;
				Call(c, "Awake");
			}
			if (c is Behaviour b && b.enabled)
				Call(c, "OnEnable");
		}

		// Coroutines stop when their object is deactivated, as in Unity.
		internal static void StopRoutines()
		{
			_routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);
		}

		internal static void AwakeHierarchy(GameObject go)
		{
			if (!go.activeSelf)
				return;
			foreach (Component c in go._components.ToArray())
				Awake(c);
			foreach (Transform child in go.transform._children.ToArray())
				AwakeHierarchy(child.gameObject);
		}

		/// <summary>Runs one frame of the game loop.</summary>
		public static void Frame()
		{
			RunStarts();
			RunTriggers();
			foreach (MonoBehaviour mb in All<MonoBehaviour>())
				if (mb._started && mb.enabled && mb.gameObject.activeInHierarchy)
					Call(mb, "Update");
			RunRoutines(false);
			while (_routines.Exists(r => r.endOfFrame))
			{
				RunStarts();
				RunRoutines(true);
			}
			foreach (GameObject go in new List<GameObject>(_toDestroy))
				DestroyNow(go);
			_toDestroy.Clear();
			if (FrameEnded != null)
				FrameEnded();
			Input.EndFrame();
			FrameCount++;
			Now += DeltaTime;
		}

		private static void RunStarts()
		{
			foreach (MonoBehaviour mb in All<MonoBehaviour>())
			{
				if (!mb._started && mb._awoken && mb.enabled && mb.gameObject.activeInHierarchy)
				{
					mb._started = true;
					Call(mb, "Start");
				}
			}
		}

		private static void RunTriggers()
		{
			List<BoxCollider2D> cols = new List<BoxCollider2D>();
			List<Vector3> mins = new List<Vector3>(), maxs = new List<Vector3>();
			foreach (BoxCollider2D c in All<BoxCollider2D>())
			{
				if (c.enabled && c.gameObject.activeInHierarchy)
				{
					Vector3 min, max;
					c.Bounds(out min, out max);
					cols.Add(c);
					mins.Add(min);
					maxs.Add(max);
				}
			}
			HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
			// Any two overlapping enabled box colliders on different objects get trigger messages
			// here, with no isTrigger or Rigidbody2D check, unlike Unity, which sends them only
			// when one of the pair is a trigger and one has a Rigidbody2D.
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
					if (mins[i].x < maxs[j].x && mins[j].x < maxs[i].x && mins[i].y < maxs[j].y && mins[j].y < maxs[i].y && cols[i].gameObject != cols[j].gameObject)
						now.Add((cols[i], cols[j]));
			HashSet<BoxCollider2D> alive = new HashSet<BoxCollider2D>(cols);
			foreach ((BoxCollider2D a, BoxCollider2D b) in _pairs)
			{
				// A collider that was switched off or destroyed leaves its pairs without a message.
				if (!now.Contains((a, b)) && alive.Contains(a) && alive.Contains(b))
					SendTrigger("OnTriggerExit2D", a, b);
			}
			foreach ((BoxCollider2D a, BoxCollider2D b) in now)
				if (!_pairs.Contains((a, b)))
					SendTrigger("OnTriggerEnter2D", a, b);
			_pairs = now;
		}

		// Trigger messages reach every script of both objects, enabled or not, as in Unity.
		private static void SendTrigger(string message, BoxCollider2D a, BoxCollider2D b)
		{
			foreach (Component c in a.gameObject._components.ToArray())
				if (c is MonoBehaviour && c._awoken && a.gameObject.activeInHierarchy)
					Call(c, message, b);
			foreach (Component c in b.gameObject._components.ToArray())
				if (c is MonoBehaviour && c._awoken && b.gameObject.activeInHierarchy)
					Call(c, message, a);
		}

		/// <summary>Sends OnApplicationFocus or OnApplicationPause to the active scripts.</summary>
		public static void SendToAll(string message, bool value)
		{
			foreach (MonoBehaviour mb in All<MonoBehaviour>())
				if (mb._awoken && mb.gameObject.activeInHierarchy)
					Call(mb, message, value);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			if (owner.gameObject.activeInHierarchy)
				Step(co);
			return co;
		}

		private static void Step(Coroutine co)
		{
			if (!co.routine.MoveNext())
				return;
			object y = co.routine.Current;
			co.endOfFrame = y is WaitForEndOfFrame || y is AsyncOperation;
			co.frame = FrameCount + 1;
			co.time = y is WaitForSeconds w ? Now + w.seconds : 0;
			_routines.Add(co);
		}

		private static void RunRoutines(bool endOfFrame)
		{
			foreach (Coroutine co in _routines.ToArray())
			{
				if (co.endOfFrame != endOfFrame || (!endOfFrame && (co.frame > FrameCount || co.time > Now + 1e-6)))
					continue;
				_routines.Remove(co);
				// Coroutines stop with their object, as in Unity.
				if (co.owner && co.owner.gameObject.activeInHierarchy)
					Step(co);
			}
		}

		internal static void Call(Component c, string method, params object[] args)
		{
			MethodInfo m = Find(c.GetType(), method);
			if (m == null)
				return;
			try
			{
				m.Invoke(c, args);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		private static MethodInfo Find(Type type, string name)
		{
			MethodInfo m;
			if (_methods.TryGetValue((type, name), out m))
				return m;
			for (Type t = type; m == null && t != null && t != typeof(Behaviour); t = t.BaseType)
				m = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return _methods[(type, name)] = m;
		}

		internal static GameObject Clone(GameObject source)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(source, map);
			clone.transform.position = source.transform.position;
			clone.transform.rotation = source.transform.rotation;
			foreach (Object o in map.Values)
				if (o is Component c && !(o is Transform))
					Remap(c, map);
			if (clone.activeInHierarchy)
				AwakeHierarchy(clone);
			return clone;
		}

		private static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			go._activeSelf = src._activeSelf;
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (Component c in src._components)
			{
				if (c is Transform)
					continue;
				// MemberwiseClone runs no field initialisers, so a list or array a script holds is
				// shared by the original and the copy, unlike Unity's Instantiate, where the clone
				// gets its own.
				Component copy = (Component)c.Copy();
				copy._awoken = false;
				if (copy is MonoBehaviour mb)
					mb._started = false;
				go.Attach(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform._children)
			{
				GameObject cg = CloneTree(child.gameObject, map);
				cg.transform.parent = go.transform;
				cg.transform.localPosition = child.localPosition;
				cg.transform.localRotation = child.localRotation;
				cg.transform.localScale = child.localScale;
			}
			go.transform.localScale = src.transform.localScale;
			return go;
		}

		// References into the copied hierarchy point at the copies, as Unity's Instantiate does.
		private static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					object v = f.GetValue(c);
					Object mapped;
					if (v is Object o && map.TryGetValue(o, out mapped))
						f.SetValue(c, mapped);
				}
			}
		}

		/// <summary>
		/// A component passed here throws an InvalidCastException, unlike Unity, which destroys
		/// just that component.
		/// </summary>
		internal static void Destroy(Object obj)
		{
			// The game destroys whole objects only; as in Unity, at the end of the frame.
			_toDestroy.Add((GameObject)obj);
		}

		private static void DestroyNow(GameObject go)
		{
			if (go._destroyed)
				return;
			foreach (Transform child in go.transform._children.ToArray())
				DestroyNow(child.gameObject);
			foreach (Component c in go._components)
			{
				// Only OnDestroy is sent; Unity also sends OnDisable to the enabled behaviours of
				// an active object first.
				if (c._awoken)
					Call(c, "OnDestroy");
				c._destroyed = true;
			}
			go._destroyed = true;
			go.transform.parent = null;
			_all.RemoveAll(c => c.gameObject == go);
		}

		/// <summary>
		/// Ends the running game as a closed app would: every object is destroyed and the static
		/// events of the game and of the SDK stand-ins are cleared, so a new scene starts as a new
		/// launch. PlayerPrefs stay in their file.
		/// </summary>
		public static void Reset()
		{
			foreach (Component c in _all.ToArray())
				if (c.gameObject.transform.parent == null)
					DestroyNow(c.gameObject);
			_all.Clear();
			_routines.Clear();
			_toDestroy.Clear();
			_pairs.Clear();
			_scenes.Clear();
			FrameCount = 0;
			Now = 0;
			HasQuit = false;
			Input.Clear();
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (a != typeof(Engine).Assembly && Array.FindIndex(a.GetReferencedAssemblies(), n => n.Name == "UnityEngine") < 0)
					continue;
				foreach (Type t in a.GetTypes())
				{
					if (t.ContainsGenericParameters)
						continue;
					foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
						if (typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.IsInitOnly)
							f.SetValue(null, null);
				}
			}
			AdMob.Reset();
			Chartboost.Reset();
			AdColony.Reset();
			PlayGameServices.Reset();
			Everyplay.Reset();
			Soomla.Store.SoomlaStore.Reset();
		}
	}
}
