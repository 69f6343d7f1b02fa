// Stands in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour (messages by name, coroutines, print) and the attributes scripts carry.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using StandIn;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool m_destroyed;
		[NonSerialized] internal string m_name;

		public virtual string name { get { return m_name; } set { m_name = value; } }

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.m_destroyed; }
		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b)
		{
			if (!Alive(a) || !Alive(b)) return !Alive(a) && !Alive(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return this == (o as Object); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (Alive(obj)) Host.s_destroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go) go.transform.root.gameObject.m_keep = true;
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Host.Clone casts the original to GameObject, so passing a component throws
			// InvalidCastException here. Unity instead copies that component's GameObject and
			// returns the copied component.
			return Host.Clone(original, t => { t.position = position; t.rotation = rotation; });
		}
		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> res = new List<Object>();
			foreach (GameObject go in Host.Scene())
			{
				if (type.IsInstanceOfType(go)) res.Add(go);
				foreach (Component c in go.m_comps) if (type.IsInstanceOfType(c)) res.Add(c);
			}
			return (Object[])Host.Typed(type, res.ToArray());
		}
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> m_comps = new List<Component>();
		[NonSerialized] internal bool m_asset, m_keep;
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool asset)
		{
			m_name = name;
			m_asset = asset;
			if (!asset) Host.s_objects.Add(this);
			Host.Attach(this, new Transform());
		}

		public Transform transform { get { return (Transform)m_comps[0]; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className) { return AddComponent(Host.FindType(className)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			Host.Attach(this, c);
			return c;
		}

		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
		/// <summary>
		/// An unknown name makes Host.FindType return null, and GetComponent(Type) then throws.
		/// Unity returns null for a type name it does not know.
		/// </summary>
		public Component GetComponent(string type) { return GetComponent(Host.FindType(type)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in m_comps) if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
			return null;
		}
		public T[] GetComponents<T>() where T : class { return Collect<T>(false); }
		public T GetComponentInChildren<T>() where T : class { T[] a = Collect<T>(true); return a.Length > 0 ? a[0] : null; }
		public T[] GetComponentsInChildren<T>() where T : class { return Collect<T>(true); }
		T[] Collect<T>(bool deep) where T : class
		{
			List<T> res = new List<T>();
			foreach (Component c in m_comps) if (c is T && !c.m_destroyed) res.Add(c as T);
			if (deep) foreach (Transform t in transform.m_children) res.AddRange(t.gameObject.Collect<T>(true));
			return res.ToArray();
		}

		public void SendMessage(string methodName, object value)
		{
			foreach (Component c in m_comps.ToArray())
				if (c is MonoBehaviour) Host.Call(c, methodName, value == null ? null : new object[] { value });
		}
		public void BroadcastMessage(string methodName, object value)
		{
			SendMessage(methodName, value);
			foreach (Transform t in transform.m_children.ToArray()) t.gameObject.BroadcastMessage(methodName, value);
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Host.Scene())
			{
				if (go.transform.parent == null && name.Contains("/"))
				{
					string root = name.TrimStart('/'), rest = null;
					int i = root.IndexOf('/');
					if (i >= 0) { rest = root.Substring(i + 1); root = root.Substring(0, i); }
					if (go.name == root) { Transform t = rest == null ? go.transform : go.transform.Find(rest); if (t) return t.gameObject; }
				}
				else if (go.name == name) return go;
			}
			return null;
		}
		public static GameObject FindWithTag(string tag) { GameObject[] a = FindGameObjectsWithTag(tag); return a.Length > 0 ? a[0] : null; }
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> res = new List<GameObject>();
			foreach (GameObject go in Host.Scene()) if (go.tag == tag) res.Add(go);
			return res.ToArray();
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject m_go;

		/// <summary>
		/// Only the getter is overridden, so setting name on a component writes a field this getter
		/// never reads. In Unity, setting it renames the GameObject.
		/// </summary>
		public override string name { get { return m_go.name; } }
		public GameObject gameObject { get { return m_go; } }
		public Transform transform { get { return m_go.transform; } }
		public Rigidbody rigidbody { get { return m_go.rigidbody; } }
		public Renderer renderer { get { return m_go.renderer; } }
		public AudioSource audio { get { return m_go.audio; } }
		public GUITexture guiTexture { get { return m_go.guiTexture; } }

		public T GetComponent<T>() where T : class { return m_go.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : class { return m_go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : class { return m_go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return m_go.GetComponentsInChildren<T>(); }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// This is a plain field, so changing it sends no OnEnable or OnDisable, which Unity sends
		/// when a script is switched.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool m_started;
		[NonSerialized] internal List<Coroutine> m_routines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine(routine);
			m_routines.Add(co);
			co.Resume();
			return co;
		}
		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		IEnumerator m_it;
		internal bool m_done;
		int m_frame;
		bool m_started;
		internal Coroutine(IEnumerator it) { m_it = it; m_frame = Time.frameCount; }

		// Moves the routine on when what it last yielded is over; false once it has ended.
		internal void Resume()
		{
			if (m_done || (m_started && m_frame == Time.frameCount)) return;
			m_started = true;
			object cur = m_it.Current;
			if (cur is WWW && !((WWW)cur).isDone) return;
			if (cur is Coroutine && !((Coroutine)cur).m_done) return;
			try { m_done = !m_it.MoveNext(); }
			catch (Exception e) { m_done = true; Host.Log(e); }
		}
	}

	// Here the routine goes on at the next frame's coroutine pass, after that frame's drawing.
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}
