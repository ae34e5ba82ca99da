// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour, MonoBehaviour, Transform): plain, only what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		// As in Unity, a destroyed object equals null and is false as a bool.
		public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
		public static bool operator ==(Object a, Object b) => (bool)a || (bool)b ? ReferenceEquals(a, b) : true;
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object other ? this == other : o is null && !this;
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name;

		public static void Destroy(Object o) { if (o) Engine.destroyQueue.Add(o); }
		public static void DestroyImmediate(Object o) => Engine.Kill(o);
		/// <summary>
		/// Does nothing in this stub; in Unity it keeps the object alive across scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object o) { }
		public static T[] FindObjectsOfType<T>() => Engine.Live().OfType<T>().ToArray();
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
			=> (T)(Object)Engine.Clone(original as GameObject, position, rotation);
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		internal bool active = true, inScene = true;
		internal List<Component> components = new List<Component>();
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)Attach(new Transform());
			Engine.objects.Add(this);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (active == value) return;
			var tree = Engine.Subtree(this);
			var was = tree.Select(g => g.activeInHierarchy).ToList();
			active = value;
			for (int i = 0; i < tree.Count; i++)
				if (was[i] != tree[i].activeInHierarchy) Engine.Activated(tree[i], !was[i]);
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			var c = Attach((Component)Activator.CreateInstance(type));
			if (c is Transform t)
			{
				// A RectTransform takes the place of the plain Transform, as on Unity's UI objects.
				t.position = transform.position;
				t.parent = transform.parent;
				foreach (var child in transform.children.ToList()) child.parent = t;
				transform.parent = null;
				components.Remove(transform);
				transform = t;
			}
			if (c is Behaviour b && Engine.loaded && inScene && activeInHierarchy) Engine.Wake(new List<Behaviour> { b });
			return c;
		}

		internal Component Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		// Calls the named method on every script of this object, with the argument when given.
		public void SendMessage(string method, object arg = null)
		{
			foreach (var b in components.OfType<MonoBehaviour>().ToList())
				Engine.Call(b, method, arg == null ? new object[0] : new[] { arg });
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public bool CompareTag(string t) => gameObject.tag == t;
	}

	public class Behaviour : Component
	{
		internal bool isEnabled = true, awoken, started;
		public bool enabled
		{
			get => isEnabled;
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (awoken && gameObject.activeInHierarchy) Engine.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);
		public Coroutine StartCoroutine(string method) => StartCoroutine((IEnumerator)Engine.Call(this, method));
		public void StopAllCoroutines() => Engine.StopRoutines(this);
		public void Invoke(string method, float time) => Engine.invokes.Add((this, method, Engine.clock + time));
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator body;
		internal object wait;
		internal double until;
		internal int frame;
		internal bool dead;
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame { }

	public class Transform : Component
	{
		/// <summary>
		/// Plain fields in this stub: position is not derived from the parent and does not move
		/// children, and rotation and localRotation do not follow each other. In Unity's Transform
		/// they are linked through the hierarchy.
		/// </summary>
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Quaternion localRotation = Quaternion.identity;
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Transform parent
		{
			get => parentTransform;
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		/// <summary>
		/// Matches only a direct child's exact name; Unity's Transform.Find also follows a path of
		/// names separated by slashes.
		/// </summary>
		public Transform FindChild(string name) => children.FirstOrDefault(c => c.gameObject.name == name);
	}

	public class RectTransform : Transform { }

	public static class Time
	{
		public static float deltaTime;
		public static float timeScale = 1;
	}
}
