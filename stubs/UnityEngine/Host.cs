// Stand-in for the Unity engine: the host, Unity's own part of running a game. It holds the scene
// list and the live objects, steps frames (messages, time, input, physics, GUI, destroys, level
// loads), takes the input that the start or a test feeds it, and keeps the frame's GUI lines,
// debug lines and log. It has no counterpart in Unity's scripting API.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly List<KeyValuePair<float, Object>> delayedDestroy = new List<KeyValuePair<float, Object>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static List<Behaviour> deferred;
		static int pendingLevel = -1;
		static string root;

		/// <summary>The build's scene list: a name and the method that creates its objects.</summary>
		public static readonly List<KeyValuePair<string, Action>> Scenes = new List<KeyValuePair<string, Action>>();
		/// <summary>Every log line of Debug.Log/LogWarning/LogError, in order.</summary>
		public static readonly List<string> Log = new List<string>();
		/// <summary>The last finished frame's numbered GUI lines.</summary>
		public static List<string> Screen { get; internal set; }
		/// <summary>The last finished frame's debug lines (or the gizmo lines of DrawGizmos).</summary>
		public static List<string> Lines { get; internal set; }
		/// <summary>Sounds started with PlayOneShot or PlayClipAtPoint: "object: clip".</summary>
		public static readonly List<string> Sounds = new List<string>();
		/// <summary>Set by Application.Quit.</summary>
		public static bool QuitRequested { get; internal set; }
		/// <summary>Echo log lines to standard error.</summary>
		public static bool EchoLog { get; set; }
		/// <summary>Rethrow a script's exception (tests) rather than log it and go on, as Unity does.</summary>
		public static bool RethrowExceptions { get; set; }

		static Host() { RethrowExceptions = true; Screen = new List<string>(); Lines = new List<string>(); }

		/// <summary>The folder that holds Resources/ and ProjectSettings/; found above the program when not set.</summary>
		public static string Root
		{
			get
			{
				if (root == null)
				{
					string dir = AppContext.BaseDirectory;
					while (dir != null && !File.Exists(Path.Combine(dir, "ProjectSettings", "Layers.txt"))) dir = Path.GetDirectoryName(dir);
					root = dir ?? Directory.GetCurrentDirectory();
				}
				return root;
			}
			set { root = value; LayerMask.layers = null; }
		}

		/// <summary>Drops every object and puts the engine's static state back to its start.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects) MarkDestroyed(go);
			objects.Clear(); pendingDestroy.Clear(); delayedDestroy.Clear(); Scenes.Clear();
			Log.Clear(); Sounds.Clear(); Screen = new List<string>(); Lines = new List<string>();
			deferred = null; pendingLevel = -1; QuitRequested = false;
			Time.Reset(); Input.Reset(); GUI.Reset(); Physics.Reset();
			UnityEngine.Screen.Reset(); Application.Reset(); QualitySettings.vSyncCount = 0;
			Random.rng = new System.Random(0);
		}

		/// <summary>Runs build (which creates a scene's objects) and then wakes them, as a scene load does.</summary>
		public static void Build(Action build)
		{
			List<Behaviour> outer = deferred;
			deferred = new List<Behaviour>();
			try { build(); }
			finally
			{
				List<Behaviour> woken = deferred;
				deferred = outer;
				foreach (Behaviour b in woken)
					if (!b.awoken && b.gameObject.activeInHierarchy && InScene(b.gameObject)) Wake(b);
			}
		}

		/// <summary>Loads a scene of the list at once.</summary>
		public static void LoadScene(int index)
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.keepOnLoad && !go.destroyed) DestroyNow(go);
			Application.level = index;
			Build(Scenes[index].Value);
		}

		/// <summary>Ends the game, as the player does on quit: every object gets OnDisable and OnDestroy.</summary>
		public static void Quit()
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.destroyed) DestroyNow(go);
		}

		/// <summary>An object that is not in the scene, for Instantiate (a prefab).</summary>
		public static GameObject Prefab(string name) { return new GameObject(name, true); }
		/// <summary>Keeps an object across level loads.</summary>
		public static void Keep(GameObject go) { Object.DontDestroyOnLoad(go); }

		public static void Press(KeyCode key) { Input.Feed(key, 0); }
		public static void Hold(KeyCode key) { Input.Feed(key, 1); }
		public static void Release(KeyCode key) { Input.Feed(key, 2); }
		public static void Mouse(float dx, float dy) { Input.mouseX += dx; Input.mouseY += dy; }
		public static void Scroll(float delta) { Input.scroll += delta; }
		/// <summary>Clicks a GUI control of the next frame, by its number in the last frame or its text.</summary>
		public static void Click(int number) { GUI.clickNumber = number; }
		public static void Click(string text) { GUI.clickText = text; }
		/// <summary>Sets the value that a text field or scrollbar of the next frame returns.</summary>
		public static void Set(int number, string value) { GUI.values[number] = value; }

		/// <summary>Steps n frames.</summary>
		public static void Frames(int n) { for (int i = 0; i < n && !QuitRequested; i++) Frame(); }

		/// <summary>One frame: FixedUpdate, physics messages, Update, LateUpdate, OnGUI, destroys, level load.</summary>
		public static void Frame()
		{
			Time.Advance();
			Input.BeginFrame();
			Debug.lines.Clear();
			RunStarts();
			if (Time.timeScale > 0f)
			{
				Broadcast("FixedUpdate");
				Physics.Step();
			}
			Broadcast("Update");
			Broadcast("LateUpdate");
			GUI.BeginFrame();
			Broadcast("OnGUI");
			Screen = GUI.EndFrame();
			Lines = new List<string>(Debug.lines);
			EndOfFrame();
		}

		/// <summary>The editor's gizmo pass: OnDrawGizmos of every object, OnDrawGizmosSelected of the selected one.</summary>
		public static List<string> DrawGizmos(GameObject selected)
		{
			Debug.lines.Clear();
			foreach (Behaviour b in LiveBehaviours()) Send(b, "OnDrawGizmos");
			if (selected != null)
				foreach (Component c in selected.components.ToArray())
					if (c is MonoBehaviour) Send(c, "OnDrawGizmosSelected");
			return Lines = new List<string>(Debug.lines);
		}

		/// <summary>The editor's context menu: runs the component's method marked [ContextMenu(menu)].</summary>
		public static void ContextMenu(Component component, string menu)
		{
			for (Type t = component.GetType(); t != null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					foreach (ContextMenu a in m.GetCustomAttributes(typeof(ContextMenu), false))
						if (a.menuItem == menu) { Invoke(m, m.IsStatic ? null : component, new object[0]); return; }
		}

		// ---- objects ----

		internal static void Register(GameObject go) { objects.Add(go); }
		internal static bool InScene(GameObject go) { return go != null && !go.destroyed && !go.transform.root.gameObject.asset; }
		internal static List<GameObject> SceneObjects()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in objects) if (InScene(go)) list.Add(go);
			return list;
		}

		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name, false) ?? a.GetType("UnityEngine." + name, false);
				if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
			}
			return null;
		}

		// Behaviours below go (itself included) whose objects are active in the hierarchy.
		internal static List<Behaviour> ActiveBehaviours(GameObject go)
		{
			List<Behaviour> list = new List<Behaviour>();
			if (go == null || !InScene(go)) return list;
			Collect(go.transform, list);
			return list;
		}
		static void Collect(Transform t, List<Behaviour> list)
		{
			if (!t.gameObject.activeInHierarchy) return;
			foreach (Component c in t.gameObject.components) if (c is Behaviour && !c.destroyed) list.Add((Behaviour)c);
			foreach (Transform child in t.children) Collect(child, list);
		}

		internal static void ActivationChanged(GameObject go, List<Behaviour> before)
		{
			List<Behaviour> after = ActiveBehaviours(go);
			HashSet<Behaviour> was = new HashSet<Behaviour>(before), now = new HashSet<Behaviour>(after);
			foreach (Behaviour b in before)
				if (!now.Contains(b) && b.awoken && b.enabled) Send(b, "OnDisable");
			foreach (Behaviour b in after)
				if (!was.Contains(b))
				{
					if (!b.awoken) { if (deferred != null) deferred.Add(b); else Wake(b); }
					else if (b.enabled) Send(b, "OnEnable");
				}
		}

		internal static void Added(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null || !InScene(c.gameObject) || !c.gameObject.activeInHierarchy) return;
			if (deferred != null) deferred.Add(b);
			else Wake(b);
		}

		internal static void Instantiated(GameObject root)
		{
			foreach (Behaviour b in ActiveBehaviours(root))
				if (!b.awoken) { if (deferred != null) deferred.Add(b); else Wake(b); }
		}

		static void Wake(Behaviour b)
		{
			b.awoken = true;
			Send(b, "Awake");
			if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
		}

		internal static void Destroy(Object obj, float t)
		{
			if (!obj) return;
			if (t > 0f) delayedDestroy.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
			else if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
		}

		static void EndOfFrame()
		{
			for (int i = 0; i < delayedDestroy.Count; i++)
				if (delayedDestroy[i].Key <= Time.time) { pendingDestroy.Add(delayedDestroy[i].Value); delayedDestroy.RemoveAt(i--); }
			while (pendingDestroy.Count > 0)
			{
				Object[] now = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in now) DestroyNow(o);
			}
			if (pendingLevel >= 0)
			{
				int level = pendingLevel;
				pendingLevel = -1;
				LoadScene(level);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Behaviour b in ActiveBehaviours(go)) if (b.awoken && b.enabled) Send(b, "OnDisable");
				DestroyTree(go.transform);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				return;
			}
			Component c = obj as Component;
			if (c != null && c.owner != null)
			{
				Behaviour b = c as Behaviour;
				if (b != null && b.awoken && b.enabled && c.gameObject.activeInHierarchy) Send(b, "OnDisable");
				if (b != null && b.awoken) Send(b, "OnDestroy");
				c.destroyed = true;
				c.owner.components.Remove(c);
				return;
			}
			obj.destroyed = true;
		}
		static void DestroyTree(Transform t)
		{
			foreach (Component c in t.gameObject.components.ToArray())
				if (c is Behaviour && ((Behaviour)c).awoken) Send(c, "OnDestroy");
			foreach (Transform child in t.children.ToArray()) DestroyTree(child);
			MarkDestroyed(t.gameObject);
			objects.Remove(t.gameObject);
		}
		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
		}

		internal static void LoadLevel(int index)
		{
			if (index >= 0 && index < Scenes.Count) pendingLevel = index;
			else Debug.LogError("Level " + index + " couldn't be loaded because it is not in the build settings.");
		}

		// ---- messages ----

		static List<Behaviour> LiveBehaviours()
		{
			List<Behaviour> list = new List<Behaviour>();
			foreach (GameObject go in objects.ToArray())
				if (InScene(go) && go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is MonoBehaviour && ((Behaviour)c).awoken) list.Add((Behaviour)c);
			return list;
		}

		static bool Live(Behaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy && InScene(b.gameObject); }

		static void RunStarts()
		{
			foreach (Behaviour b in LiveBehaviours())
				if (!b.started && Live(b)) { b.started = true; Send(b, "Start"); }
		}

		static void Broadcast(string message)
		{
			foreach (Behaviour b in LiveBehaviours())
			{
				if (!Live(b)) continue;
				if (!b.started) { b.started = true; Send(b, "Start"); if (!Live(b)) continue; }
				Send(b, message);
			}
		}

		/// <summary>Sends a physics message to every script of the object, disabled ones too, as Unity does.</summary>
		internal static void SendToObject(GameObject go, string message, object arg)
		{
			if (!go || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && ((Behaviour)c).awoken && !c.destroyed) Send(c, message, arg);
		}

		internal static void Send(Component c, string message, params object[] args)
		{
			MethodInfo m = Method(c.GetType(), message);
			if (m == null) return;
			Invoke(m, c, m.GetParameters().Length == 0 ? new object[0] : args);
		}

		static MethodInfo Method(Type type, string message)
		{
			string key = type.FullName + ":" + message;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == message && m.GetParameters().Length <= 1) { found = m; break; }
			methods[key] = found;
			return found;
		}

		static void Invoke(MethodInfo m, object target, object[] args)
		{
			try { m.Invoke(target, args); }
			catch (TargetInvocationException e)
			{
				if (RethrowExceptions) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				Debug.Write(e.InnerException.GetType().Name + ": " + e.InnerException.Message, e.InnerException.StackTrace, LogType.Exception);
			}
		}
	}
}
