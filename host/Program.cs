// The game's start on the engine stand-in: reads the commands of the README (under "Start the game"), one a line, from
// the file named as the argument or from standard input, builds the scene's objects, runs frames,
// hands in taps, keys and contacts, and prints the engine's log and what print, prefs and gui ask.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
	static readonly Assembly[] assemblies = { typeof(Start_CS).Assembly, typeof(GameObject).Assembly };
	/// <summary>
	/// Member walks BaseType itself with these flags, so a private field declared on a base class
	/// is still found.
	/// </summary>
	const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;

	public static int Main(string[] args)
	{
		// A named file that does not exist ends the run with exit code 1 before any state is
		// reset; with no argument the commands come from standard input.
		if (args.Length > 0 && !File.Exists(args[0])) { Console.WriteLine("cannot read " + args[0]); return 1; }
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		// Each run starts from an empty scene and cleared static state, so nothing is left from an
		// earlier run in the same process.
		Engine.Reset();
		int number = 0;
		for (string line = input.ReadLine(); line != null; line = input.ReadLine())
		{
			// Blank and comment-only lines are counted too, so the number in an error message is
			// the line's place in the input.
			number++;
			List<string> words = Split(line);
			if (words.Count == 0) continue;
			// Only HostError is caught: it prints the line number and message, and reading goes on
			// with the next line; any other exception is not caught here.
			try { Run(words); }
			catch (HostError e) { Console.WriteLine("line " + number + ": " + e.Message); }
		}
		return 0;
	}

	sealed class HostError : Exception { public HostError(string message) : base(message) { } }

	/// <summary>Words split on blanks; a quoted word may hold blanks; # starts a comment.</summary>
	static List<string> Split(string line)
	{
		var words = new List<string>();
		int i = 0;
		while (i < line.Length)
		{
			if (char.IsWhiteSpace(line[i])) { i++; continue; }
			// A # only starts a comment where a word would begin; in a#b it stays part of the
			// word.
			if (line[i] == '#') break;
			if (line[i] == '"')
			{
				// A quote with no closing quote takes the rest of the line, and i = end + 1 steps
				// past the closing quote; for example set A x "B  C" yields set, A, x and B  C
				// with both blanks kept.
				int end = line.IndexOf('"', i + 1);
				if (end < 0) end = line.Length;
				words.Add(line.Substring(i + 1, end - i - 1));
				i = end + 1;
				continue;
			}
			int start = i;
			while (i < line.Length && !char.IsWhiteSpace(line[i])) i++;
			words.Add(line.Substring(start, i - start));
		}
		return words;
	}

	static void Need(List<string> w, int count, string usage)
	{
		// count includes the command word itself, so Need(w, 2, ...) asks for one argument.
		if (w.Count < count) throw new HostError("usage: " + usage);
	}

	static void Run(List<string> w)
	{
		switch (w[0])
		{
			case "object":
			case "prefab":
				Need(w, 2, w[0] + " PATH [Type ...]");
				// An existing object at PATH is reused, so repeating the command adds the listed
				// components to it again.
				GameObject made = Create(w[1], w[0] == "prefab");
				foreach (string type in w.Skip(2)) made.AddComponent(ComponentType(type));
				break;
			case "set":
				Need(w, 4, "set PATH Type.member VALUE");
				// Words after the member are joined with single spaces, so blanks only survive
				// inside quotes.
				Set(w[1], w[2], string.Join(" ", w.Skip(3)));
				break;
			case "tag":
				Need(w, 3, "tag PATH TAG");
				Path(w[1]).tag = w[2];
				break;
			case "active":
				Need(w, 3, "active PATH true|false");
				Path(w[1]).SetActive(Bool(w[2]));
				break;
			case "level":
				Need(w, 2, "level NAME");
				Application.LoadLevel(w[1]);
				// Flush right away carries out the scene change and pending destroys without
				// running a frame.
				Engine.Flush();
				break;
			case "frames":
				Need(w, 2, "frames N [DT]");
				// N is truncated toward zero, so "2.9" runs 2 frames and a negative count runs
				// none; DT defaults to 1/60 s.
				int n = (int)Number(w[1]);
				float dt = w.Count > 2 ? Number(w[2]) : 1f / 60f;
				for (int i = 0; i < n; i++) Engine.Frame(dt);
				break;
			case "key":
			case "release":
				Need(w, 2, w[0] + " KEY");
				if (!Enum.TryParse(w[1], out KeyCode key)) throw new HostError("unknown key " + w[1]);
				// The key counts as held at once but as pressed down only during the next frame;
				// release lets it go.
				Input.SetKey(key, w[0] == "key");
				break;
			case "axis":
				Need(w, 3, "axis NAME VALUE");
				Input.SetAxis(w[1], Number(w[2]));
				break;
			case "mouse":
				Input.PressMouse();
				break;
			case "click":
				Need(w, 2, "click PATH");
				GameObject tapped = Path(w[1]);
				// hoveredObject is set before the messages, so handlers see the tapped object;
				// they get OnPress(true), OnPress(false), then OnClick.
				UICamera.hoveredObject = tapped;
				tapped.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
				tapped.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
				tapped.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
				break;
			case "press":
				Need(w, 3, "press PATH true|false");
				Path(w[1]).SendMessage("OnPress", Bool(w[2]), SendMessageOptions.DontRequireReceiver);
				break;
			case "button":
				Need(w, 2, "button TEXT");
				// The button's Button call returns true once, during the next frame's OnGUI.
				GUI.Press(string.Join(" ", w.Skip(1)));
				break;
			case "trigger":
				Need(w, 3, "trigger PATH OTHER [enter|stay|exit]");
				Physics.Trigger(Path(w[1]), Path(w[2]), Phase(w.Count > 3 ? w[3] : "enter"));
				break;
			case "collide":
				Need(w, 3, "collide PATH OTHER [x,y,z] [enter|stay|exit]");
				Vector3 force = Vector3.zero;
				string phase = "enter";
				// A word with a comma is the force and any other is the phase; a later word
				// replaces an earlier one of its kind.
				foreach (string extra in w.Skip(3))
					if (extra.Contains(',')) force = Vector(extra); else phase = extra;
				Physics.Contact(Path(w[1]), Path(w[2]), force, Phase(phase));
				break;
			case "send":
				Need(w, 3, "send PATH METHOD [VALUE]");
				// With no value word the message is sent with null.
				Path(w[1]).SendMessage(w[2], w.Count > 3 ? Loose(string.Join(" ", w.Skip(3))) : null);
				break;
			case "print":
				Need(w, 2, "print PATH [Type.member]");
				Console.WriteLine(w.Count > 2 ? Show(Get(w[1], w[2])) : Describe(Path(w[1])));
				break;
			case "prefs":
				foreach (var pair in PlayerPrefs.All()) Console.WriteLine(pair.Key + " = " + pair.Value);
				break;
			case "gui":
				foreach (string drawn in GUI.Drawn) Console.WriteLine(drawn);
				break;
			default:
				throw new HostError("unknown command " + w[0]);
		}
	}

	static ContactPhase Phase(string word)
	{
		// Case is ignored, so Exit and exit both work.
		if (!Enum.TryParse(word, true, out ContactPhase phase)) throw new HostError("unknown phase " + word);
		return phase;
	}

	static IEnumerable<GameObject> Roots(bool prefabs)
	{
		// Only objects without a parent, and either only scene objects or only prefab roots.
		return Engine.Objects().Where(go => go.transform.parent == null && Engine.IsPrefab(go) == prefabs);
	}

	static GameObject Child(GameObject parent, string name)
	{
		Transform child = parent.transform.FindChild(name);
		return child ? child.gameObject : null;
	}

	/// <summary>The object at PATH, among scene objects first, then prefabs; null when there is none.</summary>
	static GameObject Lookup(string path)
	{
		string[] names = path.Split('/');
		foreach (bool prefabs in new[] { false, true })
			foreach (GameObject root in Roots(prefabs).Where(r => r.name == names[0]))
			{
				GameObject go = root;
				// Each further name must be a direct child of the previous object; the walk stops
				// at the first missing one.
				for (int i = 1; go != null && i < names.Length; i++) go = Child(go, names[i]);
				// Several roots may share a name: each is tried in turn, so for Tank/Gear with two
				// Tank roots the first one that has a Gear child is used.
				if (go != null) return go;
			}
		return null;
	}

	static GameObject Path(string path)
	{
		return Lookup(path) ?? throw new HostError("unknown object " + path);
	}

	static GameObject Create(string path, bool prefab)
	{
		// An object already at PATH is returned as it is, even when its prefab state differs from
		// the command.
		GameObject found = Lookup(path);
		if (found != null) return found;
		string[] names = path.Split('/');
		GameObject parent = null;
		for (int i = 0; i < names.Length; i++)
		{
			// The first name is looked up as a root, scene first then prefab, and later names as
			// children of the previous object.
			GameObject next = parent == null ? Lookup(names[0]) : Child(parent, names[i]);
			if (next == null)
			{
				next = new GameObject(names[i]);
				// Only a newly made root is turned into a prefab; new children just join their
				// parent.
				if (parent == null && prefab) Engine.MakePrefab(next);
				if (parent != null) next.transform.parent = parent.transform;
			}
			parent = next;
		}
		return parent;
	}

	static Type FindType(string name)
	{
		return assemblies.SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == name)
			?? throw new HostError("unknown type " + name);
	}

	static Type ComponentType(string name)
	{
		Type t = FindType(name);
		// Transform is refused even though it is a Component.
		if (!typeof(Component).IsAssignableFrom(t) || t == typeof(Transform)) throw new HostError(name + " is not a component to add");
		return t;
	}

	static (object target, MemberInfo member) Member(string path, string typeMember)
	{
		int dot = typeMember.IndexOf('.');
		if (dot < 0) throw new HostError("expected Type.member, not " + typeMember);
		Type type = FindType(typeMember.Substring(0, dot));
		string name = typeMember.Substring(dot + 1);
		GameObject go = Path(path);
		// GameObject targets the object itself; other types take the component GetComponent
		// returns.
		object target = type == typeof(GameObject) ? go : (object)go.GetComponent(type) ?? throw new HostError("no " + type.Name + " on " + path);
		MemberInfo member = null;
		// At each class level a field is tried before a property, then the walk moves to the base
		// type.
		for (Type t = type; member == null && t != null; t = t.BaseType)
			member = (MemberInfo)t.GetField(name, Members) ?? t.GetProperty(name, Members);
		if (member == null) throw new HostError("unknown member " + typeMember);
		return (target, member);
	}

	static object Get(string path, string typeMember)
	{
		var (target, member) = Member(path, typeMember);
		return member is FieldInfo f ? f.GetValue(target) : ((PropertyInfo)member).GetValue(target);
	}

	static void Set(string path, string typeMember, string text)
	{
		var (target, member) = Member(path, typeMember);
		// A property is only set when it has a setter.
		if (member is FieldInfo f) f.SetValue(target, Value(text, f.FieldType));
		else if (member is PropertyInfo p && p.CanWrite) p.SetValue(target, Value(text, p.PropertyType));
		else throw new HostError(typeMember + " cannot be set");
	}

	static float Number(string text)
	{
		// Parsing is culture-independent: 0.5 is a number, 0,5 is not.
		if (!float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float v)) throw new HostError("not a number: " + text);
		return v;
	}

	static bool Bool(string text)
	{
		// Case is ignored, so True and false both parse.
		if (!bool.TryParse(text, out bool v)) throw new HostError("not true or false: " + text);
		return v;
	}

	static Vector3 Vector(string text)
	{
		string[] p = text.Split(',');
		if (p.Length != 3) throw new HostError("not x,y,z: " + text);
		return new Vector3(Number(p[0]), Number(p[1]), Number(p[2]));
	}

	/// <summary>A SendMessage value: a number, true/false, x,y,z, or else text.</summary>
	static object Loose(string text)
	{
		// The order decides: 1 becomes a float, not a bool; 1,2 with one comma stays text; a,b,c
		// with two commas goes to Vector.
		if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float v)) return v;
		if (bool.TryParse(text, out bool b)) return b;
		if (text.Count(c => c == ',') == 2) return Vector(text);
		return text;
	}

	static object Value(string text, Type type)
	{
		if (type == typeof(string)) return text;
		if (type == typeof(bool)) return Bool(text);
		// An int goes through float and is truncated, so 3.7 sets 3.
		if (type == typeof(int)) return (int)Number(text);
		if (type == typeof(float)) return Number(text);
		if (type == typeof(Vector3)) return Vector(text);
		// An enum value must match a constant's name with the same case.
		if (type.IsEnum) return Enum.Parse(type, text);
		if (type == typeof(AudioClip)) return new AudioClip(text);
		if (type.IsArray)
		{
			// Items are split on commas and each converted by the element type, so 1,2,3 for a
			// float[] gives three floats.
			string[] items = text.Split(',');
			Array array = Array.CreateInstance(type.GetElementType(), items.Length);
			for (int i = 0; i < items.Length; i++) array.SetValue(Value(items[i], type.GetElementType()), i);
			return array;
		}
		// Object and component references are given as paths, looked up like any other PATH.
		if (type == typeof(GameObject)) return Path(text);
		if (typeof(Component).IsAssignableFrom(type))
			return Path(text).GetComponent(type) ?? throw new HostError("no " + type.Name + " on " + text);
		throw new HostError("cannot set a value of type " + type.Name);
	}

	static string Show(object value)
	{
		// Floats print with up to three decimals: 0.12345 prints 0.123 and 2 prints 2.
		if (value is float f) return f.ToString("0.###", CultureInfo.InvariantCulture);
		// A destroyed engine object tests false and prints null.
		if (value is Object o) return o ? o.name : "null";
		// Arrays print item by item through Show, so nested arrays and object names print the same
		// way.
		if (value is Array a) return "[" + string.Join(", ", a.Cast<object>().Select(Show)) + "]";
		return value == null ? "null" : Convert.ToString(value, CultureInfo.InvariantCulture);
	}

	static string Describe(GameObject go)
	{
		Transform t = go.transform;
		var children = Engine.Children(t).Select(c => c.name);
		var components = Engine.ComponentsOf(go).Select(c => c.GetType().Name);
		// active reports activeSelf, so a child under an inactive parent can still print
		// active=true.
		return go.name + " active=" + go.activeSelf.ToString().ToLowerInvariant() + " tag=" + go.tag
			+ " position=" + t.position + " scale=" + t.localScale
			+ " components=[" + string.Join(", ", components) + "] children=[" + string.Join(", ", children) + "]";
	}
}
