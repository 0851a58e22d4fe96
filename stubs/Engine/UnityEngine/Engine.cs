// Stand-in for Unity's player loop (Unity engine is not available here): the entry that the host and the tests
// drive. It runs frames on simulated time, sends the script messages, destroys objects, loads the registered
// scenes, builds the registered prefabs and fills serialized references as the editor would have saved them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get { return (float)Engine.s_Time; } }
		public static float deltaTime { get; internal set; } = 1f / 30;
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float unscaledDeltaTime { get; internal set; } = 1f / 30;
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; internal set; }
	}

	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static int holdWake, buildingPrefab;
		internal static double s_Time;
		static readonly List<KeyValuePair<Object, double>> s_Destroy = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<string, Func<GameObject>> s_PrefabBuilders = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();
		static readonly List<KeyValuePair<string, Action>> s_Scenes = new List<KeyValuePair<string, Action>>();
		static readonly Dictionary<(Type, string), MethodInfo[]> s_Methods = new Dictionary<(Type, string), MethodInfo[]>();
		internal static string pendingScene, sceneName = "";
		internal static int sceneIndex = -1;

		/// <summary>Set by Application.Quit (which also sends OnApplicationQuit and saves PlayerPrefs).</summary>
		public static bool QuitRequested { get; private set; }
		/// <summary>URLs passed to Application.OpenURL.</summary>
		public static readonly List<string> OpenedUrls = new List<string>();
		/// <summary>Where Debug output goes (standard output; null = silent).</summary>
		public static TextWriter LogWriter = Console.Out;

		static Engine() { Reset(); }

		/// <summary>Runs one frame: time, Start, Update, coroutines, LateUpdate, physics, end of frame, destroys, scene load.</summary>
		public static void Frame()
		{
			// What a host command (tap, send) destroyed between frames is gone before this frame's scripts and coroutines run,
			// as on a device, where the touch is handled inside a frame and its destroys are done at that frame's end.
			DestroyDue();
			float dt = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
			Time.unscaledDeltaTime = dt;
			Time.deltaTime = dt * Time.timeScale;
			s_Time += Time.deltaTime;
			Time.realtimeSinceStartup += dt;
			Time.frameCount++;
			Input.NextFrame();
			foreach (Component c in LiveComponents()) if (c.m_Live && !c.m_Started) { c.m_Started = true; Invoke(c, "Start", null, false, false); }
			foreach (Component c in LiveComponents())
				if (c.m_Live)
				{
					if (!c.m_Started) { c.m_Started = true; Invoke(c, "Start", null, false, false); }
					if (c.m_Live) Invoke(c, "Update", null, false, false);
				}
			Coroutines.Step(false);
			foreach (Component c in LiveComponents()) if (c.m_Live && c.m_Started) Invoke(c, "LateUpdate", null, false, false);
			Physics2D.Step(Time.deltaTime);
			Coroutines.Step(true);
			DestroyDue();
			if (pendingScene != null) { string s = pendingScene; pendingScene = null; LoadSceneNow(s); }
			objects.RemoveAll(o => o.m_Destroyed);
		}

		static void DestroyDue()
		{
			for (int pass = 0; pass < 10; pass++)
			{
				List<KeyValuePair<Object, double>> due = s_Destroy.Where(p => p.Value <= s_Time + 1e-6).ToList();
				if (due.Count == 0) break;
				s_Destroy.RemoveAll(p => p.Value <= s_Time + 1e-6);
				foreach (KeyValuePair<Object, double> p in due) DestroyNow(p.Key);
			}
		}

		/// <summary>Runs as many frames as the given seconds last at the target frame rate.</summary>
		public static void Run(float seconds)
		{
			int n = (int)Math.Ceiling(seconds * (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30) - 1e-3);
			for (int i = 0; i < n; i++) Frame();
		}

		/// <summary>Drops every object, registration and engine state (between tests).</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.Concat(s_Prefabs.Values).ToArray()) MarkDestroyed(go);
			objects.Clear();
			s_Prefabs.Clear();
			s_PrefabBuilders.Clear();
			s_Scenes.Clear();
			s_Destroy.Clear();
			Coroutines.all.Clear();
			holdWake = buildingPrefab = 0;
			pendingScene = null; sceneName = ""; sceneIndex = -1;
			s_Time = 0;
			Time.deltaTime = Time.unscaledDeltaTime = 1f / 30;
			Time.realtimeSinceStartup = 0; Time.timeScale = 1; Time.frameCount = 0;
			QuitRequested = false;
			OpenedUrls.Clear();
			Application.Reset();
			Screen.width = 1280; Screen.height = 720; Screen.sleepTimeout = SleepTimeout.SystemSetting;
			Input.Reset();
			PlayerPrefs.Reset();
			Physics2D.Reset();
			Resources.Reset();
		}

		static void MarkDestroyed(GameObject go)
		{
			go.m_Destroyed = true;
			foreach (Component c in go.m_Components) c.m_Destroyed = true;
			foreach (Transform ch in go.m_Transform.m_Children) MarkDestroyed(ch.gameObject);
		}

		/// <summary>Registers a scene builder; its build index is the registration order.</summary>
		public static void RegisterScene(string name, Action builder) { s_Scenes.Add(new KeyValuePair<string, Action>(name, builder)); }

		/// <summary>Registers a prefab for Resources.Load and asset bundles; built on first load, outside the scene.</summary>
		public static void RegisterPrefab(string name, Func<GameObject> build) { s_PrefabBuilders[name] = build; s_Prefabs.Remove(name); }

		/// <summary>Registers an asset of the type under a Resources path (a blank placeholder), for Resources.LoadAll of its folder.</summary>
		public static void RegisterAsset(string path, Type type) { Resources.s_Assets.Add(new KeyValuePair<string, Type>(path, type)); }

		/// <summary>Presses a key: Input.GetKeyUp/GetKeyDown/GetKey report it during the next frame.</summary>
		public static void PressKey(KeyCode key) { Input.Press(key); }

		/// <summary>Sends a message (e.g. OnApplicationPause) to every active component.</summary>
		public static void SendToAll(string message, object arg = null)
		{
			foreach (Component c in LiveComponents()) if (c.m_Live) Invoke(c, message, arg, arg != null, false);
		}

		/// <summary>Builds an object carrying T with its serialized references filled; Awake/OnEnable follow.</summary>
		public static T Create<T>(string name, Transform parent = null) where T : Component
		{
			return Create(name, parent, typeof(T)).GetComponent<T>();
		}

		/// <summary>Builds an object carrying the components with their serialized references filled.</summary>
		public static GameObject Create(string name, Transform parent, params Type[] components)
		{
			GameObject go;
			holdWake++;
			try
			{
				go = new GameObject(name);
				if (parent != null) go.transform.SetParent(parent, false);
				foreach (Type t in components) go.AddComponent(t);
				foreach (Component c in go.m_Components.ToArray()) FillFields(c, 0, new List<Type> { c.GetType() });
			}
			finally { holdWake--; }
			SyncTree(go);
			return go;
		}

		/// <summary>Fills the null serialized references of a component added by hand.</summary>
		public static void Fill(Component c)
		{
			holdWake++;
			try { FillFields(c, 0, new List<Type> { c.GetType() }); }
			finally { holdWake--; }
			SyncTree(c.gameObject);
		}

		// Serialized fields: public or [SerializeField], not static, not [NonSerialized], not readonly.
		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly)
						yield return f;
		}

		// What the editor would have saved: a child object for component references, a blank asset, a new
		// [Serializable] instance, empty strings, arrays and lists.
		static void FillFields(object target, int depth, List<Type> path)
		{
			Component owner = target as Component;
			foreach (FieldInfo f in SerializedFields(target.GetType()))
			{
				object cur = f.GetValue(target);
				Type ft = f.FieldType;
				if (cur != null)
				{
					if (Object.IsSerializableClass(cur.GetType()) && !path.Contains(ft) && depth < 7) { path.Add(ft); FillFields(cur, depth + 1, path); path.RemoveAt(path.Count - 1); }
					continue;
				}
				bool shown = !f.IsDefined(typeof(HideInInspector), false), refs = owner != null && shown;
				object v = null;
				if (ft == typeof(string)) v = "";
				else if (ft.IsArray && ft.GetArrayRank() == 1) v = Array.CreateInstance(ft.GetElementType(), 0);
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
				else if (ft == typeof(GameObject)) { if (refs && depth < 3) v = NewChild(owner, f.Name); }
				else if (typeof(Component).IsAssignableFrom(ft))
				{
					if (refs && depth < 3 && !ft.IsAbstract && !path.Contains(ft) && ft != typeof(Component) && ft != typeof(Behaviour) && ft != typeof(MonoBehaviour))
					{
						GameObject child = NewChild(owner, f.Name);
						Component c = child.AddComponent(ft);
						f.SetValue(target, c);
						path.Add(ft);
						foreach (Component cc in child.m_Components.ToArray()) FillFields(cc, depth + 1, path);
						path.RemoveAt(path.Count - 1);
						continue;
					}
				}
				else if (typeof(Object).IsAssignableFrom(ft)) { if (shown && !ft.IsAbstract && ft.GetConstructor(Type.EmptyTypes) != null) { Object a = (Object)Activator.CreateInstance(ft); a.name = f.Name; v = a; } }
				else if (Object.IsSerializableClass(ft) && !path.Contains(ft) && depth < 7)
				{
					v = Object.NewInstance(ft);
					path.Add(ft);
					FillFields(v, depth + 1, path);
					path.RemoveAt(path.Count - 1);
				}
				if (v != null) f.SetValue(target, v);
			}
		}

		static GameObject NewChild(Component owner, string name)
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(owner.transform, false);
			return go;
		}

		// Registered prefab template (built on first use, outside the scene). Loose matching compares file names.
		internal static GameObject Prefab(string name, bool loose)
		{
			string key = s_PrefabBuilders.Keys.FirstOrDefault(k => k == name)
				?? s_PrefabBuilders.Keys.FirstOrDefault(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase));
			if (key == null && loose) key = s_PrefabBuilders.Keys.FirstOrDefault(k => string.Equals(Path.GetFileNameWithoutExtension(k), Path.GetFileNameWithoutExtension(name), StringComparison.OrdinalIgnoreCase));
			if (key == null) return null;
			GameObject go;
			if (s_Prefabs.TryGetValue(key, out go) && go) return go;
			buildingPrefab++;
			try { go = s_PrefabBuilders[key](); }
			catch (Exception e) { Debug.LogException(e); go = null; }
			finally { buildingPrefab--; }
			if (go == null) return null;
			MarkTemplate(go);
			s_Prefabs[key] = go;
			return go;
		}

		static void MarkTemplate(GameObject go)
		{
			go.m_Template = true;
			objects.Remove(go);
			foreach (Transform ch in go.m_Transform.m_Children) MarkTemplate(ch.gameObject);
		}

		internal static void LoadSceneNow(string name)
		{
			int index = s_Scenes.FindIndex(p => p.Key == name);
			if (index < 0) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered."); return; }
			foreach (GameObject go in objects.ToArray())
				if (!go.m_Destroyed && go.m_Transform.m_Parent == null && !go.m_Keep) DestroyNow(go);
			List<Component> survivors = LiveComponents();
			sceneName = name;
			sceneIndex = index;
			holdWake++;
			try { s_Scenes[index].Value(); }
			catch (Exception e) { Debug.LogException(e); }
			finally { holdWake--; }
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.m_Components.ToArray()) Sync(c);
			foreach (Component c in survivors) if (c.m_Live) Invoke(c, "OnLevelWasLoaded", index, true, false);
		}

		internal static void RequestQuit()
		{
			if (QuitRequested) return;
			QuitRequested = true;
			SendToAll("OnApplicationQuit");
			PlayerPrefs.Save();
		}

		internal static void Write(string s)
		{
			if (LogWriter != null) LogWriter.WriteLine(s);
		}

		static List<Component> LiveComponents()
		{
			List<Component> list = new List<Component>();
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy) list.AddRange(go.m_Components);
			return list;
		}

		// Awake when the object is active, OnEnable/OnDisable as the component's active-and-enabled state changes.
		internal static void Sync(Component c)
		{
			if (holdWake > 0 || c.m_Destroyed) return;
			GameObject go = c.m_GameObject;
			if (go.activeInHierarchy && !c.m_Awoken) { c.m_Awoken = true; Invoke(c, "Awake", null, false, false); }
			bool want = c.m_Awoken && !c.m_Destroyed && go.activeInHierarchy && c.IsEnabled;
			if (want && !c.m_Live) { c.m_Live = true; Invoke(c, "OnEnable", null, false, false); }
			else if (!want && c.m_Live) { c.m_Live = false; Invoke(c, "OnDisable", null, false, false); }
			if (!go.activeInHierarchy && c is MonoBehaviour) Coroutines.Stop((MonoBehaviour)c, x => true);
		}

		internal static void SyncTree(GameObject go)
		{
			if (holdWake > 0 || go.m_Destroyed) return;
			foreach (Component c in go.m_Components.ToArray()) Sync(c);
			foreach (Transform ch in go.m_Transform.m_Children.ToArray()) SyncTree(ch.gameObject);
		}

		internal static void SendToObject(GameObject go, string message, object arg)
		{
			foreach (Component c in go.m_Components.ToArray())
				if (!c.m_Destroyed) Invoke(c, message, arg, arg != null, false);
		}

		// The most derived declaration of a method by name, whatever its access.
		static MethodInfo[] Methods(Type type, string name)
		{
			(Type, string) key = (type, name);
			MethodInfo[] ms;
			if (s_Methods.TryGetValue(key, out ms)) return ms;
			ms = new MethodInfo[0];
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
			{
				ms = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1).ToArray();
				if (ms.Length > 0) break;
			}
			return s_Methods[key] = ms;
		}

		// Calls a message on a component; a returned IEnumerator is started as a coroutine unless raw.
		// Exceptions are logged, as Unity does, and the frame goes on.
		internal static object Invoke(Component c, string name, object arg, bool hasArg, bool raw)
		{
			MethodInfo[] ms = Methods(c.GetType(), name);
			if (ms.Length == 0) return null;
			MethodInfo m = null;
			object[] args = null;
			foreach (MethodInfo x in ms)
			{
				ParameterInfo[] ps = x.GetParameters();
				if (hasArg && ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(arg)) { m = x; args = new[] { arg }; break; }
				if (ps.Length == 0 && m == null) m = x;
			}
			if (m == null && !hasArg)
			{
				m = ms[0];
				Type pt = m.GetParameters()[0].ParameterType;
				args = new[] { pt.IsValueType ? Activator.CreateInstance(pt) : null };
			}
			if (m == null) { Debug.LogError("Failed to call function " + name + " of class " + c.GetType().Name + ": wrong argument"); return null; }
			object r;
			try { r = m.Invoke(c, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
			if (!raw && r is IEnumerator && c is MonoBehaviour) ((MonoBehaviour)c).StartCoroutine((IEnumerator)r);
			return r;
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			if (obj) s_Destroy.Add(new KeyValuePair<Object, double>(obj, s_Time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			GameObject go = obj as GameObject;
			if (go != null && go.m_Template || obj is Component && ((Component)obj).m_GameObject.m_Template)
			{
				Debug.LogError("Destroying assets is not permitted to avoid data loss.");
				return;
			}
			if (go != null)
			{
				List<GameObject> tree = new List<GameObject>();
				Collect(go, tree);
				foreach (GameObject g in tree)
					foreach (Component c in g.m_Components.ToArray())
						if (c.m_Live) { c.m_Live = false; Invoke(c, "OnDisable", null, false, false); }
				foreach (GameObject g in tree)
					foreach (Component c in g.m_Components.ToArray())
					{
						if (c is MonoBehaviour) Coroutines.Stop((MonoBehaviour)c, x => true);
						if (c.m_Awoken && !c.m_Destroyed) Invoke(c, "OnDestroy", null, false, false);
						c.m_Destroyed = true;
					}
				foreach (GameObject g in tree) g.m_Destroyed = true;
				Transform p = go.m_Transform.m_Parent;
				if (p != null) p.m_Children.Remove(go.m_Transform);
			}
			else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
			else if (obj is Component)
			{
				Component c = (Component)obj;
				if (c.m_Live) { c.m_Live = false; Invoke(c, "OnDisable", null, false, false); }
				if (c is MonoBehaviour) Coroutines.Stop((MonoBehaviour)c, x => true);
				if (c.m_Awoken) Invoke(c, "OnDestroy", null, false, false);
				c.m_Destroyed = true;
				c.m_GameObject.m_Components.Remove(c);
			}
			else obj.m_Destroyed = true;
		}

		static void Collect(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform ch in go.m_Transform.m_Children) Collect(ch.gameObject, list);
		}
	}
}
