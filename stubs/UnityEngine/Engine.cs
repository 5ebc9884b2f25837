// Stand-in for the Unity player itself: the scene's objects, the messages Unity sends to scripts by
// name (Awake, OnEnable, Start, Update, OnDisable, OnTriggerEnter, OnMouseDown), Invoke, coroutines,
// Instantiate, Destroy, level loading and the frame loop. Not part of Unity's API: the host calls
// RegisterLevel, LoadLevel, Frame and Unload to do what the Unity player does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		private class Invocation { public MonoBehaviour owner; public string name; public double due; public float rate; }
		private class Routine { public MonoBehaviour owner; public IEnumerator it; public double due; public int frame; }

		/// <summary>The fixed time of one frame.</summary>
		public static float step = 1f / 60f;

		internal static double d_time;
		private static int i_frame;
		private static int i_building;
		private static int i_pendingLevel = -1;
		private static int i_nextID;

		private static readonly List<GameObject> l_objects = new List<GameObject>();
		private static readonly List<Component> l_components = new List<Component>();
		private static readonly Dictionary<int, Action> d_levels = new Dictionary<int, Action>();
		private static readonly List<Invocation> l_invokes = new List<Invocation>();
		private static readonly List<Routine> l_routines = new List<Routine>();
		private static readonly List<KeyValuePair<Object, double>> l_destroys = new List<KeyValuePair<Object, double>>();
		private static HashSet<long> h_touching = new HashSet<long>();
		private static readonly Dictionary<(Type, string, int), MethodInfo> d_methods = new Dictionary<(Type, string, int), MethodInfo>();

		/// <summary>Every object of the scene, in the order they were made.</summary>
		public static IList<GameObject> Objects { get { return l_objects; } }

		/// <summary>Set by Application.Quit; the host clears it when it starts.</summary>
		public static bool QuitRequested { get; set; }

		public static void RegisterLevel(int index, Action builder) { d_levels[index] = builder; }

		/// <summary>Disables and destroys the current scene, has the level's builder make the next, then
		/// sends Awake and OnEnable to every component of each object that is active in the hierarchy.</summary>
		public static void LoadLevel(int index)
		{
			Unload();
			i_building++;
			// A level index with no builder throws KeyNotFoundException here, and the old scene
			// has already been unloaded by then; Unity instead logs an error and keeps the current
			// scene.
			try { d_levels[index](); }
			finally { i_building--; }
			foreach (GameObject go in l_objects.ToArray()) { if (go.transform.parent == null) { WakeTree(go); } }
		}

		/// <summary>Sends OnDisable to the whole scene and destroys it, as Unity does when the game closes.</summary>
		public static void Unload()
		{
			foreach (GameObject go in l_objects.ToArray()) { if (go.transform.parent == null) { SleepTree(go); } }
			foreach (GameObject go in l_objects.ToArray()) { if (!go.destroyed && go.transform.parent == null) { Unlink(go); } }
			l_destroys.Clear();
			l_invokes.Clear();
			l_routines.Clear();
			h_touching.Clear();
		}

		public static void Frame()
		{
			d_time += step;
			i_frame++;
			Input.NextFrame();

			foreach (Component c in l_components.ToArray())
			{
				if (c is MonoBehaviour && c.b_enabledSent && !c.b_started && !c.destroyed) { c.b_started = true; Call(c, "Start", null); }
			}
			foreach (Component c in l_components.ToArray())
			{
				if (c is MonoBehaviour && c.b_enabledSent && c.b_started && !c.destroyed) { Call(c, "Update", null); }
			}

			RunInvokes();
			RunRoutines();
			// Unity sends OnTriggerEnter in its physics step and OnMouseDown with its input
			// events, both before Update; here they come after Update, the invokes and the
			// coroutines of the same frame.
			RunTriggers();
			if (Input.GetKeyDown(KeyCode.Mouse0)) { MouseDown(); }

			foreach (KeyValuePair<Object, double> d in l_destroys.ToArray())
			{
				if (d.Value <= d_time + 1e-6) { l_destroys.Remove(d); DestroyNow(d.Key); }
			}

			if (i_pendingLevel >= 0)
			{
				int level = i_pendingLevel;
				i_pendingLevel = -1;
				LoadLevel(level);
			}
		}

		internal static void RequestLevel(int index) { i_pendingLevel = index; }

		#region objects

		internal static void Register(GameObject go) { l_objects.Add(go); }

		internal static void Attach(GameObject go, Component c)
		{
			c.gameObject = go;
			c.i_id = ++i_nextID;
			go.components.Add(c);
			l_components.Add(c);
			if (i_building == 0 && !(c is Transform)) { Wake(c); }
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go.b_activeSelf == value) { return; }
			bool was = go.activeInHierarchy;
			go.b_activeSelf = value;
			if (i_building > 0 || go.destroyed) { return; }
			if (was && !value) { SleepTree(go); }
			else if (!was && go.activeInHierarchy) { WakeTree(go); }
		}

		internal static void SetEnabled(Behaviour b, bool value)
		{
			if (b.b_enabled == value) { return; }
			b.b_enabled = value;
			if (i_building > 0 || b.destroyed) { return; }
			if (!value) { Sleep(b); }
			else if (b.b_awoken) { Wake(b); }
		}

		private static bool IsEnabled(Component c) { return !(c is Behaviour) || ((Behaviour)c).b_enabled; }

		private static void Wake(Component c)
		{
			if (c.destroyed || !c.gameObject.activeInHierarchy) { return; }
			if (!c.b_awoken) { c.b_awoken = true; Call(c, "Awake", null); }
			if (!c.b_enabledSent && IsEnabled(c) && !c.destroyed && c.gameObject.activeInHierarchy)
			{
				c.b_enabledSent = true;
				Call(c, "OnEnable", null);
			}
		}

		private static void WakeTree(GameObject go)
		{
			if (go.destroyed || !go.activeInHierarchy) { return; }
			foreach (Component c in go.components.ToArray()) { Wake(c); }
			foreach (Transform child in go.transform.children.ToArray()) { WakeTree(child.gameObject); }
		}

		private static void Sleep(Component c)
		{
			if (!c.b_enabledSent) { return; }
			c.b_enabledSent = false;
			Call(c, "OnDisable", null);
		}

		/// <summary>OnDisable down the hierarchy; the coroutines of a deactivated object stop.</summary>
		private static void SleepTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				Sleep(c);
				l_routines.RemoveAll(r => ReferenceEquals(r.owner, c));
			}
			foreach (Transform child in go.transform.children.ToArray()) { SleepTree(child.gameObject); }
		}

		internal static void Destroy(Object obj, float delay)
		{
			if (ReferenceEquals(obj, null)) { return; }
			l_destroys.Add(new KeyValuePair<Object, double>(obj, d_time + delay));
		}

		/// <summary>
		/// Unity sends OnDestroy to each script of a destroyed object that had been awoken, and so
		/// does a scene unload; no OnDestroy message is sent here or in Unload.
		/// </summary>
		private static void DestroyNow(Object obj)
		{
			if (obj.destroyed) { return; }
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			if (go != null)
			{
				SleepTree(go);
				if (go.transform.parent != null) { go.transform.parent.children.Remove(go.transform); }
				Unlink(go);
			}
			else if (c != null)
			{
				Sleep(c);
				c.gameObject.components.Remove(c);
				Drop(c);
			}
			else { obj.destroyed = true; }
		}

		private static void Unlink(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToArray()) { Unlink(child.gameObject); }
			foreach (Component c in go.components.ToArray()) { Drop(c); }
			go.destroyed = true;
			l_objects.Remove(go);
		}

		private static void Drop(Component c)
		{
			c.destroyed = true;
			l_components.Remove(c);
			l_invokes.RemoveAll(i => ReferenceEquals(i.owner, c));
			l_routines.RemoveAll(r => ReferenceEquals(r.owner, c));
		}

		/// <summary>Copies the hierarchy, with public fields and enabled flags; references into the
		/// copied hierarchy point at the copies. The copy is a root object and gets Awake and OnEnable.</summary>
		internal static Object Instantiate(Object original, Vector3? position)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy;

			i_building++;
			try
			{
				copy = CopyTree(source, map);
				copy.name = source.name + "(Clone)";
				copy.transform.localPosition = position ?? source.transform.position;
				foreach (KeyValuePair<Object, Object> pair in map)
				{
					Component from = pair.Key as Component;
					if (from == null || from is Transform) { continue; }
					// Unity copies by serialization, so private fields marked SerializeField are
					// copied too, and lists and serializable class instances become new copies;
					// here only public fields are copied, and any value that is neither an engine
					// Object nor an array is shared with the original.
					foreach (FieldInfo f in from.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
					{
						f.SetValue(pair.Value, MapValue(f.GetValue(from), map));
					}
					if (from is Behaviour) { ((Behaviour)pair.Value).b_enabled = ((Behaviour)from).b_enabled; }
				}
			}
			finally { i_building--; }

			WakeTree(copy);
			return map[original];
		}

		private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name);
			go.tag = source.tag;
			go.b_activeSelf = source.b_activeSelf;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localEulerAngles = source.transform.localEulerAngles;
			go.transform.localScale = source.transform.localScale;
			map[source] = go;
			map[source.transform] = go.transform;

			foreach (Component c in source.components)
			{
				if (c is Transform) { continue; }
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				Attach(go, copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject childCopy = CopyTree(child.gameObject, map);
				childCopy.transform.tr_parent = go.transform;
				go.transform.children.Add(childCopy.transform);
			}
			return go;
		}

		private static object MapValue(object value, Dictionary<Object, Object> map)
		{
			Object obj = value as Object;
			Object mapped;
			if (!ReferenceEquals(obj, null)) { return map.TryGetValue(obj, out mapped) ? mapped : value; }

			Array array = value as Array;
			if (array == null) { return value; }
			Array copy = (Array)array.Clone();
			for (int i = 0; i < copy.Length; i++) { copy.SetValue(MapValue(array.GetValue(i), map), i); }
			return copy;
		}

		#endregion

		#region messages

		private static MethodInfo FindMethod(Type type, string name, int argc)
		{
			(Type, string, int) key = (type, name, argc);
			MethodInfo found;
			if (d_methods.TryGetValue(key, out found)) { return found; }

			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length == argc) { found = m; break; }
				}
			}
			d_methods[key] = found;
			return found;
		}

		private static object Run(Component c, MethodInfo m, object[] args)
		{
			try { return m.Invoke(c, args); }
			catch (TargetInvocationException e)
			{
				Debug.LogError(c.GetType().Name + "." + m.Name + ": " + e.InnerException);
				return null;
			}
		}

		internal static object Call(Component c, string name, object[] args)
		{
			MethodInfo m = FindMethod(c.GetType(), name, args == null ? 0 : args.Length);
			return m == null ? null : Run(c, m, args);
		}

		/// <summary>Calls the method on every script of the object, private ones included.</summary>
		internal static void SendMessage(GameObject go, string name, object[] args)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour)) { continue; }
				MethodInfo m = (args == null ? null : FindMethod(c.GetType(), name, 1)) ?? FindMethod(c.GetType(), name, 0);
				if (m == null) { continue; }
				received = true;
				Run(c, m, m.GetParameters().Length == 0 ? null : args);
			}
			if (!received) { Debug.LogError("SendMessage " + name + " has no receiver on " + go.name + "!"); }
		}

		private static void SendToObject(GameObject go, string name, object arg)
		{
			if (go.destroyed || !go.activeInHierarchy) { return; }
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour && !c.destroyed) { Call(c, name, arg == null ? null : new object[] { arg }); }
			}
		}

		#endregion

		#region invokes and coroutines

		internal static void AddInvoke(MonoBehaviour owner, string name, float time, float rate)
		{
			l_invokes.Add(new Invocation { owner = owner, name = name, due = d_time + time, rate = rate });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string name)
		{
			l_invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && i.name == name);
		}

		internal static bool IsInvoking(MonoBehaviour owner, string name)
		{
			return l_invokes.Exists(i => ReferenceEquals(i.owner, owner) && i.name == name);
		}

		private static void RunInvokes()
		{
			for (;;)
			{
				Invocation next = null;
				foreach (Invocation i in l_invokes)
				{
					if (i.due <= d_time + 1e-6 && (next == null || i.due < next.due)) { next = i; }
				}
				if (next == null) { return; }

				if (next.rate >= 0f) { next.due += Math.Max(next.rate, 1e-4); }
				else { l_invokes.Remove(next); }
				Call(next.owner, next.name, null);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator it)
		{
			if (it == null) { return null; }
			Routine r = new Routine { owner = owner, it = it };
			if (Advance(r)) { l_routines.Add(r); }
			return new Coroutine();
		}

		/// <summary>Runs the coroutine to its next yield and says whether it goes on.</summary>
		private static bool Advance(Routine r)
		{
			try
			{
				if (!r.it.MoveNext()) { return false; }
			}
			catch (Exception e)
			{
				Debug.LogError(r.owner.GetType().Name + " coroutine: " + e);
				return false;
			}
			// Only WaitForSeconds waits by time; any other yielded value, including a Coroutine
			// that Unity would wait on until it ends, resumes on the next frame.
			WaitForSeconds wait = r.it.Current as WaitForSeconds;
			r.frame = i_frame + 1;
			r.due = wait == null ? 0.0 : d_time + wait.f_seconds;
			return true;
		}

		private static void RunRoutines()
		{
			foreach (Routine r in l_routines.ToArray())
			{
				if (!l_routines.Contains(r) || i_frame < r.frame || d_time + 1e-6 < r.due) { continue; }
				if (!Advance(r)) { l_routines.Remove(r); }
			}
		}

		#endregion

		#region physics

		internal static List<Collider> LiveColliders()
		{
			List<Collider> live = new List<Collider>();
			foreach (Component c in l_components)
			{
				Collider col = c as Collider;
				if (col != null && col.enabled && !col.destroyed && col.gameObject.activeInHierarchy) { live.Add(col); }
			}
			return live;
		}

		private static bool Overlap(Collider a, Collider b)
		{
			Vector3 d = a.transform.position - b.transform.position;
			Vector3 s = (a.size + b.size) * 0.5f;
			return Math.Abs(d.x) < s.x && Math.Abs(d.y) < s.y && Math.Abs(d.z) < s.z;
		}

		/// <summary>OnTriggerEnter to both objects when two colliders begin to overlap.</summary>
		private static void RunTriggers()
		{
			List<Collider> live = LiveColliders();
			HashSet<long> touching = new HashSet<long>();
			List<Collider[]> entered = new List<Collider[]>();

			for (int i = 0; i < live.Count; i++)
			{
				for (int j = i + 1; j < live.Count; j++)
				{
					// Unlike Unity, which needs one of the two colliders to be a trigger and a
					// Rigidbody on one of the objects, any overlapping pair of enabled colliders
					// counts here.
					if (!Overlap(live[i], live[j])) { continue; }
					long key = ((long)Math.Min(live[i].i_id, live[j].i_id) << 32) | (long)Math.Max(live[i].i_id, live[j].i_id);
					touching.Add(key);
					if (!h_touching.Contains(key)) { entered.Add(new Collider[] { live[i], live[j] }); }
				}
			}
			h_touching = touching;

			foreach (Collider[] pair in entered)
			{
				SendToObject(pair[0].gameObject, "OnTriggerEnter", pair[1]);
				SendToObject(pair[1].gameObject, "OnTriggerEnter", pair[0]);
			}
		}

		private static void MouseDown()
		{
			foreach (Component c in l_components.ToArray())
			{
				Camera cam = c as Camera;
				if (cam == null || !cam.enabled || !cam.gameObject.activeInHierarchy) { continue; }
				RaycastHit hit;
				if (Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit)) { SendToObject(hit.transform.gameObject, "OnMouseDown", null); }
				return;
			}
		}

		#endregion
	}
}
