// Stand-in for UnityEngine's object model: Object, GameObject, Component, Transform, Behaviour and
// MonoBehaviour. Written from the calls in src/, not from Unity's code; the scene, the messages and
// the frame loop that drive these objects are in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		private string s_name = string.Empty;

		public virtual string name { get { return s_name; } set { s_name = value; } }

		public static void Destroy(Object obj) { Engine.Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }

		public static Object Instantiate(Object original) { return Engine.Instantiate(original, null); }
		/// <summary>
		/// The rotation argument is ignored in this stub, unlike Unity, where the copy takes that
		/// rotation.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Instantiate(original, position); }

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull) { return aNull && bNull; }
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return other is Object && this == (Object)other; }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		public override string ToString() { return name; }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool b_activeSelf = true;
		private readonly Transform tr_transform;

		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			tr_transform = new Transform();
			Engine.Attach(this, tr_transform);
			Engine.Register(this);
		}

		public Transform transform { get { return tr_transform; } }
		public bool activeSelf { get { return b_activeSelf; } }
		public bool activeInHierarchy { get { return b_activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public void SetActive(bool value) { Engine.SetActive(this, value); }

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			Engine.Attach(this, component);
			return component;
		}

		/// <summary>The first component that is a T, subclasses included.</summary>
		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components) { if (c is T) { return (T)c; } }
			return null;
		}

		public void SendMessage(string methodName) { Engine.SendMessage(this, methodName, null); }
		public void SendMessage(string methodName, object value) { Engine.SendMessage(this, methodName, new object[] { value }); }

		public static GameObject Find(string name)
		{
			// Only an exact name matches here; Unity also reads a name with slashes as a path down
			// the hierarchy.
			foreach (GameObject go in Engine.Objects) { if (go.name == name && go.activeInHierarchy) { return go; } }
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			// A tag that no object carries gives an empty array in this stub, while Unity throws
			// for a tag that is not defined.
			foreach (GameObject go in Engine.Objects) { if (go.tag == tag && go.activeInHierarchy) { found.Add(go); } }
			return found.ToArray();
		}
	}

	public class Component : Object
	{
		// What the engine knows of this component: Awake sent, Start sent, and enabled as far as
		// OnEnable and OnDisable were sent.
		internal bool b_awoken, b_started, b_enabledSent;
		internal int i_id;

		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	/// <summary>Places an object under its parent; children are neither rotated nor scaled.</summary>
	public sealed class Transform : Component, IEnumerable
	{
		internal Transform tr_parent;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localEulerAngles { get; set; }
		public Vector3 eulerAngles { get { return localEulerAngles; } set { localEulerAngles = value; } }
		public Vector3 localScale { get; set; } = Vector3.one;

		public Vector3 position
		{
			get { return tr_parent == null ? localPosition : tr_parent.position + localPosition; }
			set { localPosition = tr_parent == null ? value : value - tr_parent.position; }
		}

		/// <summary>Setting the parent keeps the world position.</summary>
		public Transform parent
		{
			get { return tr_parent; }
			set
			{
				Vector3 world = position;
				if (tr_parent != null) { tr_parent.children.Remove(this); }
				tr_parent = value;
				if (value != null) { value.children.Add(this); }
				position = world;
			}
		}

		/// <summary>
		/// Moves along the parent's axes, not along the object's own rotated axes as Unity's
		/// Translate does by default.
		/// </summary>
		public void Translate(Vector3 translation) { localPosition += translation; }
		public void Rotate(Vector3 eulers) { localEulerAngles += eulers; }

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}

	public class Behaviour : Component
	{
		internal bool b_enabled = true;

		public bool enabled { get { return b_enabled; } set { Engine.SetEnabled(this, value); } }
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
		public bool IsInvoking(string methodName) { return Engine.IsInvoking(this, methodName); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string methodName) { return Engine.StartCoroutine(this, (IEnumerator)Engine.Call(this, methodName, null)); }
	}

	public sealed class Coroutine
	{
	}

	public class WaitForSeconds
	{
		internal readonly float f_seconds;

		public WaitForSeconds(float seconds) { f_seconds = seconds; }
	}
}
