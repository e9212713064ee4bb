// Stand-in for the Unity 4 engine loop and its static services (Time, Input, Application,
// PlayerPrefs, Debug, GUI). Engine.Frame(dt) runs one frame; the host and the tests call it.
// Written from what the game's scripts call; see the README, "The stand-ins (stubs/)".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> pending_destroys = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static string pending_level;

		/// <summary>Every line the engine and the scripts logged since the last Reset.</summary>
		public static readonly List<string> log = new List<string>();
		/// <summary>Where log lines are echoed as they come; standard output unless set.</summary>
		public static TextWriter output = Console.Out;

		internal static void Write(string line)
		{
			log.Add(line);
			output?.WriteLine(line);
		}

		/// <summary>Empties the scene and every static state, for a new run or test.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects) go.destroyed = true;
			objects.Clear();
			pending_destroys.Clear();
			coroutines.Clear();
			log.Clear();
			pending_level = null;
			Time.Reset();
			Input.Reset();
			GUI.Reset();
			Physics.ignored.Clear();
			PlayerPrefs.Reset();
			Application.loadedLevelName = "";
			Application.loadedLevel = 0;
			UICamera.hoveredObject = null;
			Random.source = new System.Random(1);
			foreach (Type t in AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetName().Name == "Game").SelectMany(a => a.GetTypes()))
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsLiteral && !f.IsInitOnly && typeof(Object).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
		}

		/// <summary>Takes a root object and its children out of the scene, as a prefab that Instantiate copies.</summary>
		public static void MakePrefab(GameObject go) { go.transform.Root().gameObject.prefab = true; }

		/// <summary>What the host lists and looks up: every live object, its children and components.</summary>
		public static IEnumerable<GameObject> Objects() { return objects.ToArray(); }
		public static bool IsPrefab(GameObject go) { return go.transform.Root().gameObject.prefab; }
		public static IEnumerable<Transform> Children(Transform t) { return t.children.ToArray(); }
		public static IEnumerable<Component> ComponentsOf(GameObject go) { return go.components.ToArray(); }

		internal static bool InScene(GameObject go) { return !go.destroyed && !IsPrefab(go); }

		static IEnumerable<MonoBehaviour> Live()
		{
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour mb) yield return mb;
		}

		static bool Runs(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.enabled && InScene(mb.gameObject) && mb.gameObject.activeInHierarchy;
		}

		/// <summary>Runs one frame of dt seconds: Start, FixedUpdate and the rigidbody step, Update, coroutines, OnGUI, then destroys and the scene change.</summary>
		public static void Frame(float dt)
		{
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.BeginFrame();
			GUI.BeginFrame();
			foreach (MonoBehaviour mb in Live())
				if (Runs(mb) && !mb.started) { mb.started = true; Call(mb, "Start", null); }
			foreach (MonoBehaviour mb in Live())
				if (Runs(mb)) Call(mb, "FixedUpdate", null);
			Physics.Step(Time.deltaTime);
			foreach (MonoBehaviour mb in Live())
				if (Runs(mb) && mb.started) Call(mb, "Update", null);
			foreach (Coroutine c in coroutines.ToArray())
				if (Runs(c.owner) && !c.done) c.Step();
			coroutines.RemoveAll(c => c.done || c.owner.destroyed);
			GUI.drawn.Clear();
			foreach (MonoBehaviour mb in Live())
				if (Runs(mb)) Call(mb, "OnGUI", null);
			Flush();
			Input.EndFrame();
			GUI.EndFrame();
		}

		/// <summary>Carries out the pending destroys and scene change, as the end of a frame does.</summary>
		public static void Flush()
		{
			while (pending_destroys.Count > 0)
			{
				Object[] batch = pending_destroys.ToArray();
				pending_destroys.Clear();
				foreach (Object o in batch) DestroyNow(o);
			}
			if (pending_level == null) return;
			pending_level = null;
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.prefab && !go.keep_on_load) DestroyNow(go);
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject go)
			{
				go.transform.parent_transform?.children.Remove(go.transform);
				MarkDestroyed(go);
			}
			else if (o is Component c)
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else o.destroyed = true;
		}

		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			objects.Remove(go);
			foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
		}

		internal static void LoadLevel(string name)
		{
			Write("LoadLevel " + name);
			Application.loadedLevelName = name;
			pending_level = name;
		}

		internal static void AwakeTree(GameObject go)
		{
			if (!InScene(go) || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && !mb.awoken && !mb.destroyed) Awake(mb);
			foreach (Transform child in go.transform.children.ToArray()) AwakeTree(child.gameObject);
		}

		internal static void Awake(Component c)
		{
			if (c is MonoBehaviour mb && !mb.awoken) { mb.awoken = true; Call(mb, "Awake", null); }
		}

		static MethodInfo Find(Type type, string name, bool with_value)
		{
			if (methods.TryGetValue((type, name + with_value), out MethodInfo found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				var candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1)
					.OrderBy(m => m.GetParameters().Length == (with_value ? 1 : 0) ? 0 : 1);
				found = candidates.FirstOrDefault();
			}
			methods[(type, name + with_value)] = found;
			return found;
		}

		/// <summary>Calls the script's method of that name, with value when it takes one; an exception is logged, as the engine does.</summary>
		internal static bool Call(MonoBehaviour mb, string name, object value)
		{
			MethodInfo m = Find(mb.GetType(), name, value != null);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { Convert(value, ps[0].ParameterType) };
			Guard(mb, name, () => m.Invoke(mb, args));
			return true;
		}

		static object Convert(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value)) return value ?? (type.IsValueType ? Activator.CreateInstance(type) : null);
			return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}

		internal static bool Guard(MonoBehaviour mb, string what, Action action)
		{
			try { action(); return true; }
			catch (Exception e)
			{
				if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
				Write("Exception: " + e.GetType().Name + ": " + e.Message + " (" + mb.GetType().Name + "." + what + ")");
				return false;
			}
		}
	}

	public static class Time
	{
		public static float deltaTime;
		public static float time;
		public static float timeScale = 1f;

		internal static void Reset() { deltaTime = 0; time = 0; timeScale = 1f; }
	}

	public enum KeyCode { LeftArrow, RightArrow, UpArrow, Space, LeftControl, Alpha1, Alpha2, Alpha3, Z }

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static bool mouse_pressed, mouse_down;

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0f; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouse_down; }

		/// <summary>Holds a key (down on the next frame) or lets it go; for the host and tests.</summary>
		public static void SetKey(KeyCode key, bool hold)
		{
			if (hold && held.Add(key)) pressed.Add(key);
			if (!hold) held.Remove(key);
		}
		public static void SetAxis(string name, float value) { axes[name] = value; }
		public static void PressMouse() { mouse_pressed = true; }

		internal static void BeginFrame()
		{
			down.UnionWith(pressed);
			pressed.Clear();
			mouse_down = mouse_pressed;
			mouse_pressed = false;
		}
		internal static void EndFrame() { down.Clear(); mouse_down = false; }
		internal static void Reset() { held.Clear(); pressed.Clear(); down.Clear(); axes.Clear(); mouse_pressed = mouse_down = false; }
	}

	public static class Application
	{
		public static string loadedLevelName = "";
		public static int loadedLevel;
		public static int targetFrameRate = -1;
		public static bool isPlaying { get { return true; } }

		public static string persistentDataPath
		{
			get { return Path.GetFullPath(Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH") ?? "data"); }
		}

		/// <summary>The scene changes at the end of the frame; only objects kept by DontDestroyOnLoad live on.</summary>
		public static void LoadLevel(string name) { Engine.LoadLevel(name); }
		public static void LoadLevel(int index) { Engine.LoadLevel(index.ToString()); loadedLevel = index; }
		public static void OpenURL(string url) { Engine.Write("OpenURL " + url); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

		/// <summary>Read back from the saved file on first use; one line a key: key, type (i or s) and value, tab-separated.</summary>
		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						string[] parts = line.Split('\t');
						if (parts.Length == 3) values[parts[0]] = parts[1] == "i" ? int.Parse(parts[2], CultureInfo.InvariantCulture) : Unescape(parts[2]);
					}
				return values;
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\t", "\\t"); }
		static string Unescape(string s) { return s.Replace("\\t", "\t").Replace("\\n", "\n").Replace("\\\\", "\\"); }

		public static int GetInt(string key) { return Values.TryGetValue(key, out object v) && v is int i ? i : 0; }
		public static string GetString(string key) { return Values.TryGetValue(key, out object v) && v is string s ? s : ""; }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value; }

		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			File.WriteAllLines(FilePath, Values.OrderBy(p => p.Key, StringComparer.Ordinal).Select(p =>
				p.Key + "\t" + (p.Value is int i ? "i\t" + i.ToString(CultureInfo.InvariantCulture) : "s\t" + Escape((string)p.Value))));
		}

		/// <summary>Every key and value, sorted; for the host's prefs command and the tests.</summary>
		public static IEnumerable<KeyValuePair<string, object>> All() { return Values.OrderBy(p => p.Key, StringComparer.Ordinal); }

		internal static void Reset() { values = null; }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Write(message?.ToString() ?? "Null"); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public static class GUI
	{
		internal static readonly List<string> drawn = new List<string>();
		static readonly HashSet<string> pending = new HashSet<string>(), pressed = new HashSet<string>();

		public static void Label(Rect position, string text) { drawn.Add("Label " + text); }

		/// <summary>True once, in the frame after the host pressed a button with this text.</summary>
		public static bool Button(Rect position, string text)
		{
			drawn.Add("Button " + text);
			return pressed.Remove(text);
		}

		/// <summary>What the last OnGUI pass drew, a line a control.</summary>
		public static IReadOnlyList<string> Drawn { get { return drawn; } }
		public static void Press(string text) { pending.Add(text); }

		internal static void BeginFrame() { pressed.UnionWith(pending); pending.Clear(); }
		internal static void EndFrame() { pressed.Clear(); }
		internal static void Reset() { drawn.Clear(); pending.Clear(); pressed.Clear(); }
	}
}
