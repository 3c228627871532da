// Stand-in for UnityEngine (objects, components, scene hierarchy); not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

	public class Object
	{
		string _name;
		internal bool destroyed;
		public virtual string name { get { return _name; } set { _name = value; } }
		public HideFlags hideFlags { get; set; }
		static bool IsNull(Object o) => (object)o == null || o.destroyed;
		public static implicit operator bool(Object o) => !IsNull(o);
		public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : (object)a == (object)b;
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
		public override string ToString() => name + " (" + GetType().FullName + ")";
		internal Object Raw() => (Object)MemberwiseClone();
		public static Object Instantiate(Object original) => EngineLoop.Clone(original);
		public static T Instantiate<T>(T original) where T : Object => (T)EngineLoop.Clone(original);
		/// <summary>
		/// Destroy and DestroyImmediate make the same call here, while Unity defers Destroy until
		/// after the current update loop and destroys at once only in DestroyImmediate.
		/// </summary>
		public static void Destroy(Object obj) => EngineLoop.Kill(obj);
		public static void DestroyImmediate(Object obj) => EngineLoop.Kill(obj);
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object FindObjectOfType(Type type)
		{
			foreach (var g in EngineLoop.Active())
			{
				if (type.IsInstanceOfType(g)) return g;
				var c = g.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		internal virtual void Cloned() { }
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public override string name { get { return go.name; } set { go.name = value; } }
		public Rigidbody rigidbody => go.GetComponent<Rigidbody>();
		public Collider collider => go.GetComponent<Collider>();
		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(Type type) => go.GetComponent(type);
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
	}

	// No field initializers in the base classes: a component may be made without running any constructor.
	public class Behaviour : Component
	{
		bool off;
		internal bool awoken, started;
		public bool enabled
		{
			get { return !off; }
			set { if (off != value) return; off = !value; EngineLoop.Toggled(this, value); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal List<Coroutine> routines;
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine { e = routine, owner = this };
			(routines ?? (routines = new List<Coroutine>())).Add(c);
			EngineLoop.Step(c);
			return c;
		}
		public void StopCoroutine(Coroutine routine) { if (routine == null) return; routine.done = true; routines?.Remove(routine); }
		public void StopAllCoroutines() { if (routines == null) return; foreach (var c in routines) c.done = true; routines.Clear(); }
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator e; internal MonoBehaviour owner; internal bool done; internal float until; internal Coroutine wait; internal int frame = -1;
	}
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
		public static ScriptableObject CreateInstance(Type type)
		{
			var s = (ScriptableObject)EngineLoop.New(type);
			s.name = "";
			EngineLoop.Send(s, "Awake");
			EngineLoop.Send(s, "OnEnable");
			return s;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> comps = new List<Component>();
		internal Transform tr;
		internal bool inactive;
		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			tr = (Transform)EngineLoop.Make(typeof(Transform), this);
			EngineLoop.roots.Add(this);
		}
		public Transform transform => tr;
		public GameObject gameObject => this;
		public bool activeSelf => !inactive;
		public bool activeInHierarchy => !inactive && (tr.p == null || tr.p.go.activeInHierarchy);
		public void SetActive(bool value)
		{
			if (inactive != value) return;
			bool was = activeInHierarchy;
			inactive = !value;
			if (was != activeInHierarchy) EngineLoop.Activated(this, value);
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var t in r.types) if (t != null && GetComponent(t) == null) AddComponent(t);
			var c = EngineLoop.Make(componentType, this);
			if (c is Behaviour b) EngineLoop.Wake(b);
			return c;
		}
		public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
		public Component GetComponent(Type type) => comps.FirstOrDefault(type.IsInstanceOfType);
		public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>(false).FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var l = new List<GameObject>();
			if (includeInactive || activeInHierarchy) EngineLoop.Walk(this, l, includeInactive);
			return l.SelectMany(g => g.comps.OfType<T>()).ToArray();
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform p;
		internal List<Transform> kids = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		// World position is translation only (no rotation or scale).
		public Vector3 position
		{
			get { return p == null ? localPosition : p.position + localPosition; }
			set { localPosition = p == null ? value : value - p.position; }
		}
		public Transform parent { get { return p; } set { SetParent(value); } }
		public void SetParent(Transform parent) => SetParent(parent, true);
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			var w = position;
			bool was = EngineLoop.InScene(go), act = go.activeInHierarchy;
			if (p != null) p.kids.Remove(this); else EngineLoop.roots.Remove(go);
			p = parent;
			if (p != null) p.kids.Add(this); else if (was) EngineLoop.roots.Add(go);
			if (worldPositionStays) position = w;
			bool now = EngineLoop.InScene(go) && go.activeInHierarchy;
			if (now != (was && act)) EngineLoop.Activated(go, now);
		}
		public int childCount => kids.Count;
		public Transform GetChild(int index) => kids[index];
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (var part in name.Split('/')) if ((t = t.kids.FirstOrDefault(k => k.name == part)) == null) return null;
			return t;
		}
		public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type[] types;
		public RequireComponent(params Type[] types) => this.types = types;
	}
	public class PropertyAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : PropertyAttribute
	{
		public readonly float min, max;
		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}
