// The stand-in engine's host side (not a Unity API): it plays the Unity player's part for the
// example and the tests — scenes, prefabs, screen and input state, the frame loop, what was drawn and printed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace StandIn
{
	public static partial class Host
	{
		/// <summary>
		/// Every frame lasts this fixed time, scaled by Time.timeScale, whereas a real Unity player
		/// measures each frame's length.
		/// </summary>
		public static float FrameTime = 0.02f;
		public static List<string> Drawn = new List<string>();
		public static List<string> Printed = new List<string>();
		public static List<string> OpenedUrls = new List<string>();
		public static int Vibrations;
		public static List<Touch> Touches = new List<Touch>();
		public static Vector3 Acceleration;
		public static HashSet<KeyCode> Keys = new HashSet<KeyCode>();
		public static int ScreenWidth = 1024, ScreenHeight = 768;
		public static string DeviceModel = "StandIn", GraphicsDeviceName = "StandIn", GraphicsDeviceVendor = "StandIn";
		public static string DeviceUniqueIdentifier = "StandIn";
		public static NetworkReachability Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		internal static List<GameObject> s_objects = new List<GameObject>();
		internal static List<KeyValuePair<UnityEngine.Object, float>> s_destroy = new List<KeyValuePair<UnityEngine.Object, float>>();
		internal static HashSet<KeyCode> s_prevKeys = new HashSet<KeyCode>();
		static Dictionary<string, KeyValuePair<int, Action>> s_scenes = new Dictionary<string, KeyValuePair<int, Action>>();
		internal static Dictionary<string, UnityEngine.Object> s_prefabs = new Dictionary<string, UnityEngine.Object>();
		static List<Component> s_awake;
		static float s_fixedAcc;

		public static void Reset()
		{
			foreach (GameObject go in s_objects.ToArray()) Kill(go, false);
			s_objects.Clear();
			s_destroy.Clear();
			s_scenes.Clear();
			s_prefabs.Clear();
			Drawn.Clear();
			Printed.Clear();
			OpenedUrls.Clear();
			Vibrations = 0;
			Touches.Clear();
			Keys.Clear();
			s_prevKeys.Clear();
			Acceleration = Vector3.zero;
			s_awake = null;
			s_fixedAcc = 0f;
			Time.time = 0f;
			Time.frameCount = 0;
			Time.timeScale = 1f;
			Time.fixedDeltaTime = 0.02f;
			FrameTime = 0.02f;
			Time.deltaTime = FrameTime;
			SetScreen(1024, 768);
			Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Application.loadedLevel = -1;
			Application.loadedLevelName = "";
			Physics.s_touching.Clear();
			RenderSettings.Reset();
		}

		public static void SetScreen(int w, int h) { ScreenWidth = w; ScreenHeight = h; }

		public static void RegisterScene(int index, string name, Action build) { s_scenes[name] = new KeyValuePair<int, Action>(index, build); }
		public static void RegisterPrefab(string path, UnityEngine.Object asset) { s_prefabs[path] = asset; }
		public static GameObject NewPrefab(string name) { return new GameObject(name, true); }

		public static void LoadScene(int index)
		{
			foreach (KeyValuePair<string, KeyValuePair<int, Action>> s in s_scenes)
				if (s.Value.Key == index) { LoadScene(s.Key); return; }
			Debug.Log("Level " + index + " is not registered");
		}

		// Everything not kept by DontDestroyOnLoad goes; the scene is built, then its components awake.
		public static void LoadScene(string name)
		{
			if (!s_scenes.ContainsKey(name)) { Debug.Log("Level '" + name + "' is not registered"); return; }
			foreach (GameObject go in s_objects.ToArray())
				if (go.transform.parent == null && !go.m_keep) Kill(go, true);
			Application.loadedLevel = s_scenes[name].Key;
			Application.loadedLevelName = name;
			List<Component> outer = s_awake;
			s_awake = new List<Component>();
			s_scenes[name].Value();
			List<Component> built = s_awake;
			s_awake = outer;
			foreach (Component c in built) if (!c.m_destroyed) Call(c, "Awake", null);
		}

		public static void Step(int frames = 1)
		{
			for (int f = 0; f < frames; f++)
			{
				Time.deltaTime = FrameTime * Time.timeScale;
				foreach (MonoBehaviour mb in Scripts()) if (mb.enabled && !mb.m_started && !mb.m_destroyed) { mb.m_started = true; Call(mb, "Start", null); }
				s_fixedAcc += Time.deltaTime;
				// There is no Time.maximumDeltaTime cap here, unlike Unity. With FrameTime 1 and
				// fixedDeltaTime 0.02, one Step runs FixedUpdate fifty times.
				while (s_fixedAcc >= Time.fixedDeltaTime - 1e-6f)
				{
					s_fixedAcc -= Time.fixedDeltaTime;
					Each("FixedUpdate");
					Physics.Simulate(Time.fixedDeltaTime);
				}
				Each("Update");
				foreach (MonoBehaviour mb in Scripts())
				{
					foreach (Coroutine co in mb.m_routines.ToArray()) if (!mb.m_destroyed) co.Resume();
					mb.m_routines.RemoveAll(co => co.m_done);
				}
				Each("LateUpdate");
				Drawn.Clear();
				// OnGUI runs once per frame here, so Drawn holds exactly that one pass. Unity
				// calls OnGUI at least twice a frame, for layout and repaint, and again for each
				// input event.
				Each("OnGUI");
				foreach (KeyValuePair<UnityEngine.Object, float> d in s_destroy.ToArray())
				{
					if (d.Value > Time.time + 1e-6f) continue;
					s_destroy.Remove(d);
					if (d.Key is GameObject) Kill((GameObject)d.Key, true);
					else if (d.Key is Component) { d.Key.m_destroyed = true; ((Component)d.Key).gameObject.m_comps.Remove((Component)d.Key); }
					else d.Key.m_destroyed = true;
				}
				s_prevKeys = new HashSet<KeyCode>(Keys);
				Time.time += Time.deltaTime;
				Time.frameCount++;
			}
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour mb in Scripts()) if (mb.enabled && mb.m_started && !mb.m_destroyed) Call(mb, message, null);
		}

		internal static List<MonoBehaviour> Scripts()
		{
			List<MonoBehaviour> res = new List<MonoBehaviour>();
			foreach (GameObject go in Scene()) foreach (Component c in go.m_comps) if (c is MonoBehaviour) res.Add((MonoBehaviour)c);
			return res;
		}

		internal static List<GameObject> Scene() { return s_objects.FindAll(go => !go.m_destroyed); }

		static void Kill(GameObject go, bool detach)
		{
			if (detach && go.transform.m_parent != null) go.transform.m_parent.m_children.Remove(go.transform);
			// The object and its components are only marked destroyed. No OnDestroy message is
			// sent, while Unity sends one to the scripts of an object it destroys.
			go.m_destroyed = true;
			foreach (Component c in go.m_comps) c.m_destroyed = true;
			s_objects.Remove(go);
			foreach (Transform t in go.transform.m_children.ToArray()) Kill(t.gameObject, false);
		}

		internal static void MakeAsset(GameObject go)
		{
			go.m_asset = true;
			s_objects.Remove(go);
			foreach (Transform t in go.transform.m_children) MakeAsset(t.gameObject);
		}

		// Adds a component (and what its RequireComponent names first); a script awakes now,
		// or after the scene's build when one is being built. Assets get no messages.
		internal static void Attach(GameObject go, Component c)
		{
			foreach (RequireComponent r in c.GetType().GetCustomAttributes(typeof(RequireComponent), true))
				if (go.GetComponent(r.m_Type0) == null) go.AddComponent(r.m_Type0);
			c.m_go = go;
			go.m_comps.Add(c);
			if (go.m_asset || !(c is MonoBehaviour)) return;
			if (s_awake != null) s_awake.Add(c);
			else Call(c, "Awake", null);
		}

		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
				if (t != null) return t;
			}
			return null;
		}

		internal static Array Typed<T>(Type type, T[] items)
		{
			Array arr = Array.CreateInstance(type, items.Length);
			for (int i = 0; i < items.Length; i++) arr.SetValue(items[i], i);
			return arr;
		}

		static Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();

		// Calls the script's method of that name (public or not, inherited too), as the engine's
		// messages do; an IEnumerator it returns runs as a coroutine. An exception is logged, as Unity does.
		internal static object Call(Component target, string name, object[] args)
		{
			Type type = target.GetType();
			string key = type.FullName + "." + name;
			MethodInfo m;
			if (!s_methods.TryGetValue(key, out m))
			{
				for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo mi in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
						if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; break; }
				s_methods[key] = m;
			}
			if (m == null) return null;
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 0) args = null;
			else if (args == null) args = new object[] { ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null };
			try
			{
				object r = m.Invoke(target, args);
				if (r is IEnumerator && target is MonoBehaviour) ((MonoBehaviour)target).StartCoroutine((IEnumerator)r);
				return r;
			}
			catch (TargetInvocationException e)
			{
				Log(e.InnerException);
				return null;
			}
		}

		internal static void Log(Exception e)
		{
			Console.Error.WriteLine(e);
			Printed.Add(e.GetType().Name + ": " + e.Message);
		}

		// Instantiate: copies the GameObject tree with its components; fields that point into the
		// original's tree point into the copy. The copy's scripts awake after the whole copy is made.
		internal static UnityEngine.Object Clone(UnityEngine.Object original, Action<Transform> place)
		{
			GameObject src = (GameObject)original;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> made = new List<Component>();
			GameObject copy = CopyTree(src, null, map, made);
			foreach (KeyValuePair<object, object> p in map)
				if (p.Key is Component) CopyFields(p.Key, p.Value, map);
			copy.m_name = src.name + "(Clone)";
			place(copy.transform);
			foreach (Component c in made)
			{
				if (!(c is MonoBehaviour)) continue;
				if (s_awake != null) s_awake.Add(c);
				else if (!c.m_destroyed) Call(c, "Awake", null);
			}
			return (UnityEngine.Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map, List<Component> made)
		{
			GameObject go = new GameObject(src.name, false);
			go.tag = src.tag;
			go.layer = src.layer;
			go.transform.m_parent = parent;
			if (parent != null) parent.m_children.Add(go.transform);
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (Component c in src.m_comps)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.m_go = go;
				go.m_comps.Add(n);
				map[c] = n;
				made.Add(n);
			}
			foreach (Transform t in src.transform.m_children) CopyTree(t.gameObject, go.transform, map, made);
			return go;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			bool engine = from.GetType().Assembly == typeof(Host).Assembly;
			for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (!engine && t.Assembly != typeof(Host).Assembly && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
		}

		static object Remap(object v, Dictionary<object, object> map)
		{
			object m;
			if (v == null) return null;
			if (v is UnityEngine.Object) return map.TryGetValue(v, out m) ? m : v;
			if (v is Array)
			{
				Array a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
				return a;
			}
			if (v is IList && v.GetType().IsGenericType)
			{
				IList l = (IList)Activator.CreateInstance(v.GetType());
				foreach (object i in (IList)v) l.Add(Remap(i, map));
				return l;
			}
			// Any other reference, such as an instance of a script's own serializable class or a
			// Dictionary, is shared by the original and the copy. Unity's Instantiate gives the
			// copy its own instances of serializable classes.
			return v;
		}
	}
}
