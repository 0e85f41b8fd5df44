// Stand-in for the Unity engine's player loop and its static services (Time, Screen, Input,
// Application, PlayerPrefs, Debug, Resources, GUI). The host (start/ or a test) calls
// Engine.Step to run a frame; Device holds the settings the stand-in reads and records what a
// device would do (sounds, animator triggers, movies, URLs, intents, log lines).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Settings read from the environment, and the record of what the device was asked to do.</summary>
	public static class Device
	{
		public static int ScreenWidth = 1280, ScreenHeight = 720, Seed;
		public static bool Online = true;
		public static List<string> InstalledApps = new List<string>();
		public static string DataPath;
		public static Action<string> OnRecord;

		/// <summary>GAME_SCREEN (WxH), GAME_SEED, GAME_ONLINE (0 or 1), GAME_APPS (package ids), GAME_DATA (save folder).</summary>
		public static void ReadSettings()
		{
			string s = Environment.GetEnvironmentVariable("GAME_SCREEN");
			if (!string.IsNullOrEmpty(s)) { string[] p = s.Split('x'); ScreenWidth = int.Parse(p[0]); ScreenHeight = int.Parse(p[1]); }
			s = Environment.GetEnvironmentVariable("GAME_SEED");
			Seed = string.IsNullOrEmpty(s) ? Environment.TickCount : int.Parse(s);
			Online = Environment.GetEnvironmentVariable("GAME_ONLINE") != "0";
			s = Environment.GetEnvironmentVariable("GAME_APPS");
			InstalledApps = string.IsNullOrEmpty(s) ? new List<string>() : s.Split(',').ToList();
			s = Environment.GetEnvironmentVariable("GAME_DATA");
			DataPath = string.IsNullOrEmpty(s) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "lettergame") : s;
			Directory.CreateDirectory(DataPath);
			Random.rng = new System.Random(Seed);
		}

		public static void Record(string line)
		{
			if (OnRecord != null) OnRecord(line);
		}
	}

	/// <summary>The player loop: the scene's roots, the tracked scripts, and one frame at a time.</summary>
	public static class Engine
	{
		static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<Behaviour> behaviours = new List<Behaviour>();
		static readonly HashSet<Behaviour> tracked = new HashSet<Behaviour>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		internal static void AddRoot(GameObject g) { if (!g.isAsset && !roots.Contains(g)) roots.Add(g); }
		internal static void RemoveRoot(GameObject g) { roots.Remove(g); }
		internal static bool IsRoot(GameObject g) { return roots.Contains(g); }
		internal static void Track(Behaviour b) { if (tracked.Add(b)) behaviours.Add(b); }

		internal static IEnumerable<GameObject> Subtree(GameObject g)
		{
			yield return g;
			foreach (Transform c in g.transform.children.ToArray())
				foreach (GameObject d in Subtree(c.go))
					yield return d;
		}
		public static IEnumerable<GameObject> SceneObjects() { return roots.ToArray().SelectMany(Subtree).Where(g => !g.destroyed); }
		public static IEnumerable<GameObject> Roots { get { return roots; } }

		internal static GameObject Find(string path)
		{
			bool rootOnly = path.StartsWith("/");
			string[] parts = path.TrimStart('/').Split('/');
			foreach (GameObject g in SceneObjects())
			{
				if (!g.activeInHierarchy || g.name != parts[0] || (rootOnly && g.transform.parent != null)) continue;
				Transform t = parts.Length == 1 ? g.transform : g.transform.Find(string.Join("/", parts.Skip(1)));
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		internal static MethodInfo FindMethod(Type type, string name, int args)
		{
			string key = type.FullName + "." + name + "/" + args;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
			return methods[key] = m;
		}

		/// <summary>Calls a script's method by name, as the engine sends a message; an exception is logged and the frame goes on.</summary>
		internal static bool Call(Object target, string name, object arg)
		{
			MethodInfo m = FindMethod(target.GetType(), name, 1);
			if (m == null || arg == null) m = FindMethod(target.GetType(), name, 0) ?? m;
			if (m == null) return false;
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { Convert(arg, m.GetParameters()[0].ParameterType) };
			object result = Invoke(target, m, args);
			if (result is IEnumerator && target is MonoBehaviour) StartCoroutine((MonoBehaviour)target, (IEnumerator)result, null);
			return true;
		}
		internal static void Send(Behaviour b, string name) { if (!b.destroyed) Call(b, name, null); }
		static object Convert(object arg, Type t)
		{
			if (arg == null || t.IsInstanceOfType(arg)) return arg;
			if (t == typeof(string)) return arg.ToString();
			return System.Convert.ChangeType(arg, t, System.Globalization.CultureInfo.InvariantCulture);
		}
		internal static object Invoke(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			return null;
		}

		internal static void Wake(Behaviour b)
		{
			if (b.awoken || b.destroyed) return;
			b.awoken = true;
			Send(b, "Awake");
			if (b.isActiveAndEnabled) Send(b, "OnEnable");
		}

		/// <summary>Runs a change of parent or active flag, then sends Awake, OnEnable and OnDisable where the change calls for them.</summary>
		internal static void ChangeActivation(GameObject root, Action change)
		{
			List<Behaviour> list = Subtree(root).SelectMany(g => g.components.OfType<Behaviour>()).ToList();
			List<bool> enabledBefore = list.Select(b => b.isActiveAndEnabled).ToList();
			List<bool> activeBefore = list.Select(b => b.gameObject.activeInHierarchy).ToList();
			change();
			for (int i = 0; i < list.Count; i++)
			{
				Behaviour b = list[i];
				if (b.destroyed) continue;
				bool active = b.gameObject.activeInHierarchy;
				if (active && !b.awoken) { Wake(b); continue; }
				if (activeBefore[i] && !active && b is MonoBehaviour) ((MonoBehaviour)b).StopAllCoroutines();
				if (!b.awoken) continue;
				if (enabledBefore[i] && !b.isActiveAndEnabled) Send(b, "OnDisable");
				else if (!enabledBefore[i] && b.isActiveAndEnabled) Send(b, "OnEnable");
			}
		}

		internal static Object Instantiate(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			// Only prefabs loaded through Resources can be copied in this stub. Any other object,
			// such as one already in the scene, throws here, unlike Unity, whose Instantiate
			// copies any object or component.
			if (source.assetPath == null) throw new NotSupportedException("Instantiate: only prefabs loaded from Resources can be copied");
			GameObject copy = Layout.Build(source.assetPath, false);
			copy.name = source.name + "(Clone)";
			ChangeActivation(copy, () => AddRoot(copy));
			return original is GameObject ? (Object)copy : copy.GetComponent(original.GetType());
		}

		internal static void ScheduleDestroy(Object o, float when) { destroyQueue.Add(new KeyValuePair<Object, float>(o, when)); }
		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject)
			{
				GameObject g = (GameObject)o;
				List<GameObject> all = Subtree(g).ToList();
				List<Behaviour> list = all.SelectMany(x => x.components.OfType<Behaviour>()).ToList();
				foreach (Behaviour b in list) if (b.awoken && b.isActiveAndEnabled) Send(b, "OnDisable");
				foreach (Behaviour b in list) if (b.awoken) Send(b, "OnDestroy");
				if (g.transform.parentT != null) g.transform.parentT.children.Remove(g.transform);
				roots.Remove(g);
				foreach (GameObject x in all) { x.destroyed = true; foreach (Component c in x.components) c.destroyed = true; }
				foreach (MonoBehaviour m in list.OfType<MonoBehaviour>()) m.coroutines.Clear();
			}
			else if (o is Component && !(o is Transform))
			{
				Component c = (Component)o;
				Behaviour b = c as Behaviour;
				if (b != null && b.awoken && b.isActiveAndEnabled) Send(b, "OnDisable");
				if (b != null && b.awoken) Send(b, "OnDestroy");
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else o.destroyed = true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, methodName = name };
			c.stack.Push(routine);
			owner.coroutines.Add(c);
			Track(owner);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			c.endOfFrame = false;
			while (!c.done)
			{
				if (c.stack.Count == 0) { c.done = true; break; }
				IEnumerator e = c.stack.Peek();
				bool moved;
				try { moved = e.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); c.done = true; break; }
				if (!moved) { c.stack.Pop(); continue; }
				object y = e.Current;
				if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
				if (y is Coroutine) { c.waitingFor = (Coroutine)y; return; }
				if (y is WaitForSeconds) { c.waitUntil = Time.time + ((WaitForSeconds)y).seconds; return; }
				if (y is WaitForEndOfFrame) { c.endOfFrame = true; return; }
				return;
			}
			c.owner.coroutines.Remove(c);
		}

		static void RunCoroutines(List<Behaviour> snapshot, bool endOfFrame)
		{
			foreach (MonoBehaviour m in snapshot.OfType<MonoBehaviour>())
				foreach (Coroutine c in m.coroutines.ToArray())
				{
					if (c.done || c.endOfFrame != endOfFrame || m.destroyed) continue;
					if (c.waitingFor != null && !c.waitingFor.done) continue;
					if (Time.time < c.waitUntil) continue;
					c.waitingFor = null;
					Advance(c);
				}
		}

		/// <summary>Forgets the whole scene and starts the clock again (a new run of the player).</summary>
		public static void Reset()
		{
			roots.Clear(); behaviours.Clear(); tracked.Clear(); destroyQueue.Clear();
			Time.Reset();
			Input.EndFrame();
			Device.ReadSettings();
			PlayerPrefs.Load();
		}

		/// <summary>One frame of the player loop, delta seconds long.</summary>
		public static void Step(float delta)
		{
			Time.Advance(delta);
			UnityEngine.EventSystems.EventSystem.Process();
			List<Behaviour> snapshot = behaviours.Where(b => !b.destroyed).ToList();
			foreach (Behaviour b in snapshot)
				if (!b.started && b.awoken && b.isActiveAndEnabled)
				{
					b.started = true;
					Send(b, "Start");
				}
			foreach (Behaviour b in snapshot) if (b.started && b.isActiveAndEnabled) Send(b, "Update");
			foreach (MonoBehaviour m in snapshot.OfType<MonoBehaviour>())
				foreach (KeyValuePair<string, float> i in m.invokes.ToArray())
					if (i.Value <= Time.time && !m.destroyed && m.invokes.Remove(i)) Call(m, i.Key, null);
			RunCoroutines(snapshot, false);
			foreach (Behaviour b in snapshot) if (b.started && b.isActiveAndEnabled) Send(b, "LateUpdate");
			// Coroutines waiting on WaitForEndOfFrame resume here, before OnGUI. Unity resumes
			// them only after OnGUI and the frame's rendering.
			RunCoroutines(snapshot, true);
			// OnGUI runs once a frame in this stub. Unity calls it once per GUI event, so often
			// several times a frame.
			foreach (Behaviour b in snapshot) if (b.started && b.isActiveAndEnabled) Send(b, "OnGUI");
			GUI.pressed = null;
			foreach (KeyValuePair<Object, float> d in destroyQueue.ToArray())
				if (d.Value <= Time.time && destroyQueue.Remove(d)) DestroyNow(d.Key);
			behaviours.RemoveAll(b => b.destroyed);
			tracked.RemoveWhere(b => b.destroyed);
			Input.EndFrame();
		}

		/// <summary>Sends a message to every active script, as the player does for pause and focus.</summary>
		public static void Broadcast(string message, object arg)
		{
			foreach (Behaviour b in behaviours.ToArray())
				if (!b.destroyed && b.isActiveAndEnabled && b is MonoBehaviour) Call(b, message, arg);
		}
	}

	public static class Time
	{
		public static float time, deltaTime, unscaledDeltaTime, realtimeSinceStartup, timeSinceLevelLoad, timeScale = 1f;
		public static float maximumDeltaTime = 0.3333333f;
		internal static void Reset() { time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = timeSinceLevelLoad = 0; timeScale = 1; }
		internal static void Advance(float delta)
		{
			// deltaTime is the host's step as given, not clamped to maximumDeltaTime as Unity
			// clamps it. realtimeSinceStartup follows the steps, not the wall clock.
			unscaledDeltaTime = delta;
			deltaTime = delta * timeScale;
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
			realtimeSinceStartup += delta;
		}
	}

	public static class SleepTimeout { public const int SystemSetting = -2; }

	public static class Screen
	{
		public static int width { get { return Device.ScreenWidth; } }
		public static int height { get { return Device.ScreenHeight; } }
		public static int sleepTimeout;
		public static bool autorotateToLandscapeLeft, autorotateToLandscapeRight;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None, Escape }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public float deltaTime;
		public TouchPhase phase;
	}

	/// <summary>The host sets the touches and keys of the coming frame; they last one frame. A touch also drives the mouse, as on a device.</summary>
	public static class Input
	{
		static Touch[] current = new Touch[0];
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static Vector3 mousePosition;
		public static Touch[] touches { get { return current; } }
		public static int touchCount { get { return current.Length; } }
		public static bool GetKeyDown(KeyCode k) { return keysDown.Contains(k); }
		/// <summary>
		/// The button number is ignored in this stub: any touch that began counts as a press. In
		/// Unity, only button 0 follows touches.
		/// </summary>
		public static bool GetMouseButtonDown(int b) { return current.Any(t => t.phase == TouchPhase.Began); }
		public static bool GetMouseButtonUp(int b) { return current.Any(t => t.phase == TouchPhase.Ended); }

		public static void SetTouch(TouchPhase phase, Vector2 screenPosition)
		{
			Vector2 last = current.Length > 0 ? current[0].position : screenPosition;
			// Only one finger is kept, and each call replaces the last touch. Unity reports every
			// finger on the screen.
			current = new[] { new Touch { fingerId = 0, phase = phase, position = screenPosition, deltaPosition = screenPosition - last, deltaTime = Time.deltaTime } };
			mousePosition = screenPosition;
		}
		public static void PressKey(KeyCode k) { keysDown.Add(k); }
		internal static void EndFrame()
		{
			keysDown.Clear();
			if (current.Length > 0 && (current[0].phase == TouchPhase.Ended || current[0].phase == TouchPhase.Canceled)) current = new Touch[0];
			else if (current.Length > 0) current[0].phase = TouchPhase.Stationary;
		}
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static bool isQuitting;
		/// <summary>
		/// Online reads as a local network and offline as unreachable. The carrier data network
		/// that Unity can report never occurs here.
		/// </summary>
		public static NetworkReachability internetReachability { get { return Device.Online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; } }
		public static string persistentDataPath { get { return Device.DataPath; } }
		/// <summary>
		/// Only a flag is set and a record made; the frames go on. Unity closes the player.
		/// </summary>
		public static void Quit() { isQuitting = true; Device.Record("quit"); }
		/// <summary>
		/// The address is only recorded. Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) { Device.Record("url " + url); }
	}

	/// <summary>Kept in prefs.txt under the save folder, one key a line.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values = new Dictionary<string, string>();
		static string File { get { return Path.Combine(Device.DataPath, "prefs.txt"); } }
		internal static void Load()
		{
			values = new Dictionary<string, string>();
			if (!System.IO.File.Exists(File)) return;
			foreach (string line in System.IO.File.ReadAllLines(File))
			{
				int tab = line.IndexOf('\t');
				if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
			}
		}
		public static void Save() { System.IO.File.WriteAllLines(File, values.Select(v => v.Key + "\t" + v.Value)); }
		/// <summary>
		/// Every set is written to prefs.txt at once. Unity keeps changes in memory until
		/// PlayerPrefs.Save or quitting.
		/// </summary>
		static void Set(string key, string value) { values[key] = value; Save(); }
		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key, int def) { int v; return values.ContainsKey(key) && int.TryParse(values[key], out v) ? v : def; }
		public static string GetString(string key, string def) { return values.ContainsKey(key) ? values[key] : def; }
	}

	public static class Debug
	{
		public static void Log(object message) { Device.Record("log " + message); }
		public static void LogError(object message) { Device.Record("log error " + message); }
		public static void LogException(Exception e) { Device.Record("exception " + e.GetType().Name + ": " + e.Message + " at " + (e.StackTrace ?? "").Split('\n').FirstOrDefault()?.Trim()); }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
		public override string ToString() { return text; }
	}

	public class AsyncOperation { }

	/// <summary>Loads src/Resources beside the build: prefabs from layout files, text files as TextAsset, and blank placeholders for art and sound.</summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly Type[] placeholders = { typeof(Sprite), typeof(AudioClip), typeof(Texture), typeof(Texture2D), typeof(Material), typeof(RuntimeAnimatorController), typeof(Shader) };
		public static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type)
		{
			string file = Path.Combine(Root, path);
			if ((type == typeof(Object) || type == typeof(GameObject)) && System.IO.File.Exists(file + ".prefab"))
			{
				Object o;
				if (!cache.TryGetValue(path, out o)) cache[path] = o = Layout.Build(path, true);
				return o;
			}
			if (type == typeof(Object) || type == typeof(TextAsset))
				foreach (string ext in new[] { ".txt", ".xml", ".json", ".bytes" })
					if (System.IO.File.Exists(file + ext)) return new TextAsset { name = Path.GetFileName(path), text = System.IO.File.ReadAllText(file + ext) };
			// Art and sound types give a blank object even when no such asset exists. Unity's
			// Resources.Load gives null for a path it cannot find.
			if (placeholders.Contains(type))
			{
				Object o = (Object)Activator.CreateInstance(type, true);
				o.name = path.Substring(path.LastIndexOf('/') + 1);
				return o;
			}
			return null;
		}
		/// <summary>
		/// Nothing is unloaded in this stub.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public static class GUI
	{
		internal static string pressed;
		/// <summary>The host presses a button by its label; it answers true in the next OnGUI pass.</summary>
		public static void Press(string label) { pressed = label; }
		/// <summary>
		/// The rectangle is ignored in this stub. The button answers true only on the OnGUI pass
		/// after the host pressed its label, whereas Unity tests the click against the rectangle.
		/// </summary>
		public static bool Button(Rect position, string text) { if (pressed != text) return false; Device.Record("gui button " + text); return true; }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager { }
}
