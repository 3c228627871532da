// Stand-in for the Unity player loop: the host and tests build a scene, then drive frames with it. Not part of Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class EngineLoop
	{
		public static List<string> lines = new List<string>();
		public static string lastBlit;          // "plain" or "material <shader>", set by Graphics.Blit
		internal static List<GameObject> roots = new List<GameObject>();
		internal static bool loaded;
		internal static int frame;
		internal static HashSet<string> clicks = new HashSet<string>();
		internal static Dictionary<string, string> typed = new Dictionary<string, string>();
		internal static string label;
		static HashSet<KeyCode> hold = new HashSet<KeyCode>();
		static List<string> drawn = new List<string>(), drawnBefore = new List<string>();
		static readonly Dictionary<(System.Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static RenderTexture src = new RenderTexture(Screen.width, Screen.height, 24), dst = new RenderTexture(Screen.width, Screen.height, 24);

		public static void Print(string line) { Console.Out.WriteLine(line); lines.Add(line); }

		public static void Reset()
		{
			roots.Clear(); lines.Clear(); clicks.Clear(); typed.Clear(); hold.Clear(); drawnBefore.Clear(); label = null;
			Input.now.Clear(); Input.before.Clear(); PlayerPrefs.DeleteAll();
			loaded = false; frame = 0; lastBlit = null;
			// Unity's default fixed timestep is 0.02 s; here it starts at one thirtieth of a
			// second, the same as an unscaled frame.
			Time.time = 0; Time.deltaTime = 0; Time.timeScale = 1; Time.fixedDeltaTime = 1f / 30f;
			Random.seed = 0; GUI.enabled = true; SystemInfo.supportsImageEffects = true; Animator.placeholderLength = 0.2f;
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}

		// Takes the object out of the scene: an asset that only Instantiate brings in.
		public static void Prefab(GameObject go)
		{
			if (go.tr.p != null) { go.tr.p.kids.Remove(go.tr); go.tr.p = null; }
			roots.Remove(go);
		}

		public static void Load() { loaded = true; foreach (var b in Behaviours()) Wake(b); }

		public static void Hold(KeyCode key) => hold.Add(key);
		// The label is matched without its surrounding spaces.
		public static void Type(string label, string text) => typed[label.Trim()] = text;

		// A Button's GameObject (active) by name: its onClick runs now. Else an OnGUI button label, answered next frame.
		public static void Click(string name)
		{
			var b = Active().Where(g => g.name == name).Select(g => g.GetComponent<Button>()).FirstOrDefault(x => x != null);
			if (b == null) clicks.Add(name);
			else if (b.enabled && b.interactable) try { b.onClick.Invoke(); } catch (Exception x) { Print("Exception: " + x); }
			else Print("Click " + name + ": disabled");
		}

		public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

		static void Frame()
		{
			frame++;
			// Every frame is a fixed thirtieth of a second times timeScale, while Unity measures
			// the real time each frame took.
			Time.deltaTime = 1f / 30f * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.before = Input.now; Input.now = hold; hold = new HashSet<KeyCode>();
			foreach (var b in Behaviours()) if (Live(b) && !b.started) { b.started = true; Send(b, "Start"); }
			// FixedUpdate runs exactly once per frame here, not as many times as fixedDeltaTime
			// fits into the elapsed time, as it does in Unity.
			Run("FixedUpdate");
			// Rigidbodies also step by the frame's deltaTime rather than by fixedDeltaTime.
			foreach (var r in Active().SelectMany(g => g.comps.OfType<Rigidbody>()).ToList()) if (!r.destroyed) r.Step(Time.deltaTime);
			Run("Update");
			foreach (var m in Behaviours().OfType<MonoBehaviour>())
				if (m.routines != null && !m.destroyed)
				{
					foreach (var c in m.routines.ToArray()) Step(c);
					m.routines?.RemoveAll(c => c.done);
				}
			foreach (var b in Behaviours()) if (Live(b)) { (b as Animator)?.Advance(Time.deltaTime); (b as AudioSource)?.Advance(1f / 30f); }
			Run("LateUpdate");
			foreach (var b in Behaviours()) if (Live(b) && b.started && b.go.GetComponent<Camera>() != null) Send(b, "OnRenderImage", src, dst);
			drawn = new List<string>();
			foreach (var b in Behaviours()) if (Live(b) && b.started) { GUI.enabled = true; label = null; Send(b, "OnGUI"); }
			if (!drawn.SequenceEqual(drawnBefore)) Print("GUI: " + (drawn.Count == 0 ? "(none)" : string.Join(" | ", drawn)));
			drawnBefore = drawn;
			foreach (var c in clicks) Print("Click " + c + ": nothing there");
			clicks.Clear();
		}

		static void Run(string message) { foreach (var b in Behaviours()) if (Live(b) && b.started) Send(b, message); }
		static bool Live(Behaviour b) => b.awoken && !b.destroyed && b.enabled && b.go.activeInHierarchy;
		internal static void Draw(string what) => drawn.Add(what);

		// Scene walks, in hierarchy order.
		internal static void Walk(GameObject g, List<GameObject> l, bool all)
		{
			l.Add(g);
			foreach (var t in g.tr.kids.ToArray()) if (all || !t.go.inactive) Walk(t.go, l, all);
		}
		internal static List<GameObject> Active()
		{
			var l = new List<GameObject>();
			foreach (var r in roots.ToArray()) if (!r.inactive) Walk(r, l, false);
			return l;
		}
		static List<Behaviour> Behaviours() => Active().SelectMany(g => g.comps.OfType<Behaviour>()).ToList();
		internal static bool InScene(GameObject g)
		{
			var t = g.tr;
			while (t.p != null) t = t.p;
			return roots.Contains(t.go);
		}

		// Unity's way: the parameterless constructor if there is one, else no constructor at all.
		internal static object New(System.Type t)
		{
			var ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
			return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
		}
		internal static Component Make(System.Type t, GameObject g)
		{
			var c = (Component)New(t);
			c.go = g; g.comps.Add(c);
			return c;
		}

		// Messages: the most-derived declaration, any visibility.
		internal static object Send(object o, string message, params object[] args)
		{
			var key = (o.GetType(), message);
			if (!methods.TryGetValue(key, out var mi))
			{
				for (var t = o.GetType(); t != null && mi == null; t = t.BaseType)
					mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
				methods[key] = mi;
			}
			if (mi == null) return null;
			try
			{
				var r = mi.Invoke(o, args);
				if (r is IEnumerator e && o is MonoBehaviour mb) mb.StartCoroutine(e);
				return r;
			}
			catch (TargetInvocationException x) { Print("Exception: " + x.InnerException); return null; }
		}

		internal static void Wake(Behaviour b)
		{
			if (!loaded || b.awoken || b.destroyed || !b.go.activeInHierarchy || !InScene(b.go)) return;
			b.awoken = true;
			Send(b, "Awake");
			if (b.enabled && !b.destroyed && b.go.activeInHierarchy) Send(b, "OnEnable");
		}

		internal static void Toggled(Behaviour b, bool on)
		{
			if (b is UI.Button && loaded && InScene(b.go)) Print("Button " + b.name + (on ? ": enabled" : ": disabled"));
			if (!b.awoken) { Wake(b); return; }
			if (b.destroyed || !b.go.activeInHierarchy || !InScene(b.go)) return;
			Send(b, on ? "OnEnable" : "OnDisable");
		}

		// The object's tree became active or inactive in the scene.
		internal static void Activated(GameObject g, bool on)
		{
			if (!loaded || !InScene(g)) return;
			var l = new List<GameObject>();
			Walk(g, l, false);
			foreach (var b in l.SelectMany(x => x.comps.OfType<Behaviour>()).ToList())
			{
				if (on && !b.awoken) Wake(b);
				else if (b.awoken && b.enabled && !b.destroyed) Send(b, on ? "OnEnable" : "OnDisable");
				if (!on) (b as MonoBehaviour)?.StopAllCoroutines();
			}
		}

		internal static void Step(Coroutine c)
		{
			if (c.done || c.frame == frame || Time.time + 1e-4f < c.until || (c.wait != null && !c.wait.done)) return;
			c.frame = frame; c.wait = null;
			bool more;
			try { more = c.e.MoveNext(); }
			catch (Exception x) { Print("Exception: " + x); more = false; }
			if (!more) { c.done = true; return; }
			if (c.e.Current is WaitForSeconds w) c.until = Time.time + w.seconds;
			else if (c.e.Current is Coroutine k) c.wait = k;
			else if (c.e.Current is IEnumerator n) c.wait = c.owner.StartCoroutine(n);
		}

		internal static void Kill(Object o)
		{
			if (o == null) return;
			if (o is GameObject g)
			{
				var l = new List<GameObject>();
				Walk(g, l, true);
				foreach (var x in l) { foreach (var c in x.comps.ToArray()) Drop(c); x.destroyed = true; }
				Prefab(g);
			}
			else if (o is Component c) { Drop(c); c.go.comps.Remove(c); }
			else o.destroyed = true;
		}
		static void Drop(Component c)
		{
			if (c is Behaviour b && b.awoken && !b.destroyed)
			{
				if (b.enabled && b.go.activeInHierarchy && InScene(b.go)) Send(b, "OnDisable");
				Send(b, "OnDestroy");
			}
			(c as MonoBehaviour)?.StopAllCoroutines();
			c.destroyed = true;
		}

		// Instantiate: a shallow copy of every field; references into the copied tree point at the copy.
		// List and array fields get their own copy.
		internal static Object Clone(Object o)
		{
			if (o is Component c) { var g = (GameObject)Clone(c.go); return g.comps[c.go.comps.IndexOf(c)]; }
			if (!(o is GameObject s))
			{
				var r = o.Raw();
				r.destroyed = false; r.name = o.name + "(Clone)";
				return r;
			}
			var map = new Dictionary<Object, Object>();
			var root = Copy(s, map, null);
			root.name = s.name + "(Clone)";
			foreach (var k in map.Values.OfType<Component>()) if (!(k is Transform)) Remap(k, map);
			roots.Add(root);
			Activated(root, true);
			return root;
		}
		static GameObject Copy(GameObject s, Dictionary<Object, Object> map, Transform parent)
		{
			var g = (GameObject)s.Raw();
			g.destroyed = false; g.comps = new List<Component>();
			map[s] = g;
			foreach (var c in s.comps)
			{
				var k = (Component)c.Raw();
				k.go = g; k.destroyed = false; g.comps.Add(k); map[c] = k;
				if (k is Behaviour b) b.awoken = b.started = false;
				if (k is MonoBehaviour m) m.routines = null;
				k.Cloned();
			}
			g.tr = (Transform)map[s.tr];
			g.tr.p = parent; g.tr.kids = new List<Transform>();
			foreach (var t in s.tr.kids) g.tr.kids.Add(Copy(t.go, map, g.tr).tr);
			return g;
		}
		static void Remap(Component k, Dictionary<Object, Object> map)
		{
			for (var t = k.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					var v = f.GetValue(k);
					if (v is Object u) { if (map.TryGetValue(u, out var n)) f.SetValue(k, n); }
					else if (v is Array a && a.Rank == 1) f.SetValue(k, Remapped((IList)a.Clone(), map));
					else if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
						f.SetValue(k, Remapped((IList)Activator.CreateInstance(v.GetType(), l), map));
				}
		}
		static IList Remapped(IList l, Dictionary<Object, Object> map)
		{
			for (int i = 0; i < l.Count; i++) if (l[i] is Object u && map.TryGetValue(u, out var n)) l[i] = n;
			return l;
		}
	}
}
