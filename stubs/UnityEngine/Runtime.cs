// Stand-in for the Unity engine: Time, Input, KeyCode, Event, Screen, Application, Debug, Gizmos,
// Resources, LayerMask and QualitySettings. Time is deterministic (0.02 s a frame); input is what
// the host fed; files come from the project's Resources/ and ProjectSettings/ folders.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Time.Advance and Input.BeginFrame step the frame, and BeginFrame turns the keys fed since
	/// its last call into the held and pressed sets that Input and Event read; the Reset methods
	/// put the static state back.
	/// </summary>
	public class Time
	{
		internal const float step = 0.02f;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static int frameCount { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeScale { get; set; }

		static Time() { Reset(); }
		internal static void Reset() { time = 0f; deltaTime = 0f; frameCount = 0; realtimeSinceStartup = 0f; timeScale = 1f; }
		internal static void Advance()
		{
			frameCount++;
			// Unity reads the real clock for this, but the stub adds the fixed step, unscaled by
			// timeScale.
			realtimeSinceStartup += step;
			deltaTime = step * timeScale;
			time += deltaTime;
		}
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40,
		RightParen = 41, Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
		Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55,
		Alpha8 = 56, Alpha9 = 57, Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62,
		Question = 63, At = 64, LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94,
		Underscore = 95, BackQuote = 96,
		A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107,
		L = 108, M = 109, N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118,
		W = 119, X = 120, Y = 121, Z = 122, Delete = 127,
		Keypad0 = 256, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260, Keypad5 = 261,
		Keypad6 = 262, Keypad7 = 263, Keypad8 = 264, Keypad9 = 265, KeypadPeriod = 266, KeypadDivide = 267,
		KeypadMultiply = 268, KeypadMinus = 269, KeypadPlus = 270, KeypadEnter = 271, KeypadEquals = 272,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278,
		End = 279, PageUp = 280, PageDown = 281,
		F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290,
		F10 = 291, F11 = 292, F12 = 293,
		Numlock = 300, CapsLock = 301, ScrollLock = 302, RightShift = 303, LeftShift = 304,
		RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, Mouse3 = 326, Mouse4 = 327, Mouse5 = 328, Mouse6 = 329
	}

	public class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> once = new HashSet<KeyCode>();
		static readonly List<KeyValuePair<KeyCode, int>> fed = new List<KeyValuePair<KeyCode, int>>();
		internal static float mouseX, mouseY, scroll;
		static float axisX, axisY, axisScroll;
		internal static KeyCode firstDown;

		internal static void Reset()
		{
			held.Clear(); down.Clear(); once.Clear(); fed.Clear();
			mouseX = mouseY = scroll = axisX = axisY = axisScroll = 0f;
			firstDown = KeyCode.None;
		}
		// kind: 0 press for one frame, 1 hold, 2 release.
		internal static void Feed(KeyCode key, int kind) { fed.Add(new KeyValuePair<KeyCode, int>(key, kind)); }

		internal static void BeginFrame()
		{
			down.Clear();
			foreach (KeyCode k in once) held.Remove(k);
			once.Clear();
			firstDown = KeyCode.None;
			foreach (KeyValuePair<KeyCode, int> f in fed)
			{
				if (f.Value == 2) { held.Remove(f.Key); continue; }
				if (!held.Contains(f.Key)) down.Add(f.Key);
				held.Add(f.Key);
				if (f.Value == 0) once.Add(f.Key);
				if (firstDown == KeyCode.None && f.Key < KeyCode.Mouse0) firstDown = f.Key;
			}
			fed.Clear();
			axisX = mouseX; axisY = mouseY; axisScroll = scroll;
			mouseX = mouseY = scroll = 0f;
		}

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return down.Contains(KeyCode.Mouse0 + button); }
		public static bool anyKey { get { return held.Count > 0; } }
		public static bool anyKeyDown { get { return down.Count > 0; } }
		public static float GetAxis(string axisName)
		{
			switch (axisName)
			{
				case "Mouse X": return axisX;
				case "Mouse Y": return axisY;
				case "Mouse ScrollWheel": return axisScroll;
				// Unity also knows the axes set in the project's input settings, such as
				// Horizontal; here any name but these three throws.
				default: throw new ArgumentException("Input Axis " + axisName + " is not setup.");
			}
		}
	}

	public enum EventType { MouseDown = 0, KeyDown = 4, Repaint = 7 }

	public class Event
	{
		static readonly Event currentEvent = new Event();
		// OnGUI runs once a frame here: its event is the key pressed this frame (KeyDown), else the
		// mouse button pressed this frame (MouseDown), else Repaint.
		public static Event current { get { return currentEvent; } }
		public EventType type
		{
			get
			{
				if (Input.firstDown != KeyCode.None) return EventType.KeyDown;
				return Input.anyKeyDown ? EventType.MouseDown : EventType.Repaint;
			}
		}
		public KeyCode keyCode { get { return Input.firstDown; } }
		public int button
		{
			get
			{
				for (int i = 0; i < 7; i++) if (Input.GetMouseButtonDown(i)) return i;
				return 0;
			}
		}
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public sealed class Screen
	{
		static int screenWidth, screenHeight;
		public static int width { get { return screenWidth; } }
		public static int height { get { return screenHeight; } }
		public static bool fullScreen { get; set; }
		public static bool showCursor { get; set; }
		public static bool lockCursor { get; set; }
		// The stand-in's display: a short fixed list of modes.
		public static Resolution[] resolutions
		{
			get
			{
				return new[] {
					new Resolution { width = 800, height = 600 }, new Resolution { width = 1024, height = 768 },
					new Resolution { width = 1280, height = 720 }, new Resolution { width = 1920, height = 1080 } };
			}
		}
		public static Resolution currentResolution { get { return new Resolution { width = screenWidth, height = screenHeight }; } }
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			// The change takes effect at once here, while Unity applies it at the end of the
			// frame.
			screenWidth = width; screenHeight = height; fullScreen = fullscreen;
		}
		static Screen() { Reset(); }
		internal static void Reset() { screenWidth = 1280; screenHeight = 720; fullScreen = false; showCursor = true; lockCursor = false; }
	}

	public sealed class QualitySettings
	{
		public static int vSyncCount { get; set; }
	}

	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public sealed class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		static LogCallback callback;
		static string data;
		internal static int level;

		public static string dataPath
		{
			get { return data ?? Path.Combine(Directory.GetCurrentDirectory(), "Data"); }
			// Unity's dataPath is read-only; the stub lets it be set.
			set { data = value; }
		}
		/// <summary>
		/// Unity gives true when running inside the editor; this stub always gives false.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static int levelCount { get { return Host.Scenes.Count; } }
		public static int loadedLevel { get { return level; } }
		public static string loadedLevelName { get { return level >= 0 && level < Host.Scenes.Count ? Host.Scenes[level].Key : string.Empty; } }
		public static void LoadLevel(int index) { Host.LoadLevel(index); }
		public static void LoadLevel(string name)
		{
			Host.LoadLevel(Host.Scenes.FindIndex(s => s.Key == name));
		}
		public static void Quit() { Host.QuitRequested = true; }
		// One callback at a time; a new one replaces the old, null clears it.
		public static void RegisterLogCallback(LogCallback handler) { callback = handler; }
		internal static void Reset() { callback = null; level = 0; }
		internal static void Logged(string message, string stack, LogType type)
		{
			if (callback != null) callback(message, stack, type);
		}
	}

	public class Debug
	{
		internal static readonly List<string> lines = new List<string>();
		internal static void Write(string message, string stack, LogType type)
		{
			string line = (type == LogType.Log ? string.Empty : type + ": ") + message;
			Host.Log.Add(line);
			if (Host.EchoLog) Console.Error.WriteLine(line);
			Application.Logged(message, stack ?? string.Empty, type);
		}
		public static void Log(object message) { Write(message == null ? "Null" : message.ToString(), Environment.StackTrace, LogType.Log); }
		public static void LogWarning(object message) { Write(message == null ? "Null" : message.ToString(), Environment.StackTrace, LogType.Warning); }
		/// <summary>
		/// LogError is public in Unity; here only this assembly can call it.
		/// </summary>
		internal static void LogError(object message) { Write(message == null ? "Null" : message.ToString(), Environment.StackTrace, LogType.Error); }
		// Pauses the editor; a built player goes on.
		public static void Break() { }
		public static void DrawLine(Vector3 start, Vector3 end) { DrawLine(start, end, Color.white); }
		/// <summary>
		/// Nothing is drawn here, unlike Unity's Scene view line; the call only records a text
		/// line.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { lines.Add("line " + start + " " + end + " " + color); }
		public static void DrawRay(Vector3 start, Vector3 dir) { DrawLine(start, start + dir, Color.white); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { DrawLine(start, start + dir, color); }
	}

	public class Gizmos
	{
		public static Color color { get; set; }
		static Gizmos() { color = Color.white; }
		public static void DrawLine(Vector3 from, Vector3 to) { Debug.lines.Add("gizmo " + from + " " + to + " " + color); }
		public static void DrawWireSphere(Vector3 center, float radius) { Debug.lines.Add("sphere " + center + " " + radius + " " + color); }
		public static void DrawIcon(Vector3 center, string name) { Debug.lines.Add("icon " + center + " " + name); }
	}

	public struct LayerMask
	{
		internal static Dictionary<string, int> layers;
		// Reads ProjectSettings/Layers.txt, one "number name" a line.
		public static int NameToLayer(string layerName)
		{
			if (layers == null)
			{
				layers = new Dictionary<string, int>();
				string file = Path.Combine(Host.Root, "ProjectSettings", "Layers.txt");
				if (File.Exists(file))
					foreach (string line in File.ReadAllLines(file))
					{
						string[] parts = line.Trim().Split(new[] { ' ' }, 2);
						int n;
						if (parts.Length == 2 && int.TryParse(parts[0], out n)) layers[parts[1].Trim()] = n;
					}
			}
			int layer;
			return layers.TryGetValue(layerName, out layer) ? layer : -1;
		}
	}

	public sealed class Resources
	{
		static string Folder { get { return Path.Combine(Host.Root, "Resources"); } }

		static Object Asset(string file, Type type)
		{
			string name = Path.GetFileNameWithoutExtension(file);
			if (type == null || type == typeof(Object))
			{
				string ext = Path.GetExtension(file).ToLowerInvariant();
				type = ext == ".wav" || ext == ".ogg" || ext == ".mp3" ? typeof(AudioClip) : ext == ".png" || ext == ".jpg" ? typeof(Texture2D) : typeof(Object);
			}
			// Unity returns the stored asset data, or null if it is not of the asked type; here
			// each call makes a new, empty object of the asked or guessed type, named after the
			// file.
			Object o = type == typeof(GameObject) ? new GameObject(name, true) : (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}

		public static Object Load(string path) { return Load(path, null); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			string dir = Path.Combine(Folder, Path.GetDirectoryName(path) ?? string.Empty);
			if (!Directory.Exists(dir)) return null;
			foreach (string file in Directory.GetFiles(dir))
				if (Path.GetFileNameWithoutExtension(file) == Path.GetFileName(path)) return Asset(file, systemTypeInstance);
			return null;
		}
		public static Object[] LoadAll(string path) { return LoadAll(path, null); }
		// The folder's files in ordinal name order.
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			string dir = Path.Combine(Folder, path);
			if (!Directory.Exists(dir)) return new Object[0];
			string[] files = Directory.GetFiles(dir);
			Array.Sort(files, StringComparer.Ordinal);
			Object[] found = new Object[files.Length];
			for (int i = 0; i < files.Length; i++) found[i] = Asset(files[i], systemTypeInstance);
			return found;
		}
	}
}
