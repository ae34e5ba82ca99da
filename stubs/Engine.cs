// Stand-in for the Unity engine's player loop and scene: the host (the example or a test) calls Load once the scene is built, then Frame for each frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static bool loaded;
		internal static double clock;
		static int frame;
		static bool inFrame;

		/// <summary>Scene load: every field is set by now; Awake, then OnEnable, on the active objects.</summary>
		public static void Load()
		{
			loaded = true;
			Wake(Behaviours());
		}

		/// <summary>Takes a template object out of the scene, as a prefab asset: only its copies live.</summary>
		public static void Prefab(GameObject template)
		{
			foreach (var g in Subtree(template)) { g.inScene = false; objects.Remove(g); }
		}

		/// <summary>One frame of seconds of real time: Start, Update, physics, coroutines, invokes, end of frame, destroys.</summary>
		public static void Frame(float seconds)
		{
			frame++;
			inFrame = true;
			Time.deltaTime = seconds * Time.timeScale;
			clock += Time.deltaTime;
			foreach (var b in Behaviours())
				if (!b.started && Running(b)) { b.started = true; Call(b, "Start"); }
			foreach (var b in Behaviours())
				if (b.started && Running(b)) Call(b, "Update");
			foreach (var rb in Live().OfType<Rigidbody>())
				if (!rb.isKinematic) rb.transform.position += rb.velocity * Time.deltaTime;
			Resume(false);
			foreach (var i in invokes.Where(i => i.at <= clock + 1e-6).ToList())
			{
				invokes.Remove(i);
				if (i.owner) Call(i.owner, i.method);
			}
			Resume(true);
			inFrame = false;
			foreach (var o in destroyQueue.ToList()) Kill(o);
			destroyQueue.Clear();
		}

		/// <summary>Destroys the whole scene and puts the engine's clock and queues back to their start.</summary>
		public static void Clear()
		{
			foreach (var g in objects.Where(g => g.transform.parent == null).ToList()) Kill(g);
			objects.Clear(); routines.Clear(); invokes.Clear(); destroyQueue.Clear();
			loaded = false; clock = 0; frame = 0; Time.timeScale = 1;
		}

		static bool Running(Behaviour b) => b && b.enabled && b.gameObject.activeInHierarchy && b.gameObject.inScene;

		internal static List<Component> Live() =>
			objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToList();

		static List<Behaviour> Behaviours() => Live().OfType<Behaviour>().ToList();

		internal static List<GameObject> Subtree(GameObject g)
		{
			var list = new List<GameObject> { g };
			foreach (var c in g.transform.children.ToList()) list.AddRange(Subtree(c.gameObject));
			return list;
		}

		internal static void Wake(List<Behaviour> list)
		{
			foreach (var b in list) if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
			foreach (var b in list) if (b.enabled) Call(b, "OnEnable");
		}

		internal static void Activated(GameObject g, bool on)
		{
			if (!loaded || !g.inScene) return;
			var list = g.components.OfType<Behaviour>().ToList();
			if (on) { Wake(list); return; }
			foreach (var b in list)
			{
				if (b.enabled && b.awoken) Call(b, "OnDisable");
				if (b is MonoBehaviour m) StopRoutines(m);
			}
		}

		/// <summary>Calls a script's method by name, public or not, as Unity sends its messages.</summary>
		internal static object Call(Behaviour b, string method, params object[] args)
		{
			for (var t = b.GetType(); t != null; t = t.BaseType)
			{
				var m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
				if (m == null) continue;
				try { return m.Invoke(b, args); }
				catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
			}
			return null;
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator body)
		{
			var r = new Coroutine { owner = owner, body = body };
			routines.Add(r);
			Advance(r);
			return r;
		}

		internal static void StopRoutines(MonoBehaviour owner)
		{
			foreach (var r in routines.Where(r => r.owner == (object)owner)) r.dead = true;
			routines.RemoveAll(r => r.dead);
		}

		static void Advance(Coroutine r)
		{
			if (!r.body.MoveNext()) { r.dead = true; routines.Remove(r); return; }
			r.wait = r.body.Current;
			// End of frame comes later in this frame when asked for during it; anything else waits for a later frame.
			r.frame = r.wait is WaitForEndOfFrame && inFrame ? frame : frame + 1;
			if (r.wait is WaitForSeconds w) r.until = clock + w.seconds;
		}

		static void Resume(bool endOfFrame)
		{
			foreach (var r in routines.ToList())
				if (!r.dead && r.frame <= frame && (r.wait is WaitForEndOfFrame) == endOfFrame
					&& (!(r.wait is WaitForSeconds) || clock >= r.until - 1e-6))
					Advance(r);
		}

		internal static void Kill(Object o)
		{
			if (!o) return;
			if (o is GameObject g)
			{
				var tree = Subtree(g);
				tree.Reverse();
				foreach (var sub in tree)
				{
					foreach (var c in sub.components.ToList()) KillComponent(c);
					sub.destroyed = true;
					objects.Remove(sub);
				}
				g.transform.parent = null;
				return;
			}
			var comp = (Component)o;
			KillComponent(comp);
			comp.gameObject.components.Remove(comp);
		}

		static void KillComponent(Component c)
		{
			if (c is Behaviour b && b.awoken)
			{
				if (b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnDisable");
				Call(b, "OnDestroy");
			}
			if (c is MonoBehaviour m) { StopRoutines(m); invokes.RemoveAll(i => i.owner == (object)m); }
			c.destroyed = true;
		}

		// The copy stands at its place before it wakes, as in Unity.
		internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object>();
			var copy = CopyTree(original, null, map);
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (var pair in map)
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
			if (loaded && copy.activeInHierarchy)
				Wake(Subtree(copy).SelectMany(g => g.components).OfType<Behaviour>().ToList());
			return copy;
		}

		static GameObject CopyTree(GameObject o, Transform parent, Dictionary<Object, Object> map)
		{
			var g = new GameObject(o.name) { tag = o.tag, active = o.active };
			map[o] = g;
			map[o.transform] = g.transform;
			g.transform.position = o.transform.position;
			g.transform.rotation = o.transform.rotation;
			g.transform.localRotation = o.transform.localRotation;
			g.transform.parent = parent;
			foreach (var c in o.components.Where(c => !(c is Transform)))
				map[c] = g.Attach((Component)Activator.CreateInstance(c.GetType()));
			foreach (var child in o.transform.children) CopyTree(child.gameObject, g.transform, map);
			return g;
		}

		// Copies a script's own fields; references into the copied object point at their copies.
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour b) ((Behaviour)to).isEnabled = b.isEnabled;
			for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					var value = f.GetValue(from);
					if (value is Object ob && map.TryGetValue(ob, out var mapped)) value = mapped;
					f.SetValue(to, value);
				}
		}
	}
}
