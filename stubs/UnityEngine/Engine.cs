// Stand-in for the Unity engine: the host side (levels, frames, keys, what is on screen) and the
// static services the scripts call (Time, Input, Application, Screen, Debug, Resources).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	/// <summary>What the host does in Unity's place: it registers level builders, runs frames with
	/// the keys that went down, and reads what is on screen.</summary>
	public static class Engine {
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<GameObject> pendingDestroy = new List<GameObject>();
		static List<(int frame, Animator animator, string method)> due = new List<(int frame, Animator animator, string method)>();
		static Dictionary<int, Action> builders = new Dictionary<int, Action>();
		internal static Dictionary<string, int> levelNames = new Dictionary<string, int>();
		static List<MonoBehaviour> toAwake;
		internal static int pendingLevel = -1;
		internal static int levelFrame;
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();

		/// <summary>Set by Application.Quit.</summary>
		public static bool quit;
		public static int loadedLevel;
		/// <summary>Where sounds, opened addresses and screenshots are told.</summary>
		public static Action<string> Report = Console.WriteLine;

		public static void AddLevel(int index, string name, Action build) {
			builders[index] = build;
			levelNames[name] = index;
		}

		public static void LoadLevel(string name) { LoadLevel(levelNames[name]); }

		/// <summary>Removes every object of the level, then builds the level; Awake runs once the
		/// builder has returned, as every object of a loaded scene exists first.</summary>
		public static void LoadLevel(int index) {
			foreach (GameObject go in objects) go.destroyed = true;
			objects.Clear();
			pendingDestroy.Clear();
			due.Clear();
			levelFrame = 0;
			loadedLevel = index;
			toAwake = new List<MonoBehaviour>();
			builders[loadedLevel]();
			List<MonoBehaviour> built = toAwake;
			toAwake = null;
			Awaken(built.FindAll(b => b.gameObject.inLevel));
		}

		/// <summary>Takes a tree out of the level: it is not found or updated, only copied.</summary>
		public static GameObject Prefab(GameObject root) {
			objects.Remove(root);
			root.inLevel = false;
			foreach (Transform child in root.transform.children) Prefab(child.gameObject);
			return root;
		}

		public static void AddEvent(Animator animator, string trigger, float seconds, string method) {
			animator.events.Add(new AnimationEvent { trigger = trigger, seconds = seconds, method = method });
		}

		/// <summary>One frame of 0.02 s with these keys down: Start where due, FixedUpdate, Update,
		/// due animation events, pending destroys, then a pending level load.</summary>
		public static void Step(params KeyCode[] down) {
			keys = new HashSet<KeyCode>(down);
			levelFrame++;
			var behaviours = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour) behaviours.Add((MonoBehaviour)c);
			// Objects are only removed at the end of the frame, so none of these is gone before then.
			foreach (MonoBehaviour b in behaviours)
				if (!b.started && b.enabled) { b.started = true; Call(b, "Start"); }
			foreach (MonoBehaviour b in behaviours) if (b.started && b.enabled) Call(b, "FixedUpdate");
			foreach (MonoBehaviour b in behaviours) if (b.started && b.enabled) Call(b, "Update");
			foreach (var e in due.FindAll(e => e.frame <= levelFrame)) {
				due.Remove(e);
				if (e.animator == null) continue;
				foreach (Component c in e.animator.gameObject.components.ToArray())
					if (c is MonoBehaviour) Call((MonoBehaviour)c, e.method);
			}
			foreach (GameObject go in pendingDestroy) Remove(go);
			pendingDestroy.Clear();
			if (pendingLevel >= 0) {
				int level = pendingLevel;
				pendingLevel = -1;
				LoadLevel(level);
			}
		}

		/// <summary>The texts on screen: a TextMesh whose renderer is enabled, whose text is not
		/// empty, and which lies in view of an enabled camera; tags left out.</summary>
		public static List<string> ScreenTexts() {
			var cameras = new List<Camera>();
			foreach (GameObject go in objects) if (go.camera != null && go.camera.enabled) cameras.Add(go.camera);
			var texts = new List<KeyValuePair<float, string>>();
			foreach (GameObject go in objects) {
				TextMesh text = go.GetComponent<TextMesh>();
				if (text == null || go.renderer == null || !go.renderer.enabled || text.plainText == string.Empty) continue;
				Camera seen = cameras.Find(c => c.Sees(go.transform.position));
				if (seen == null) continue;
				Vector3 v = seen.InView(go.transform.position);
				texts.Add(new KeyValuePair<float, string>(-v.y / v.z, text.plainText));
			}
			// From the top of the screen down.
			return texts.OrderBy(t => t.Key).Select(t => t.Value).ToList();
		}

		internal static void Awaken(List<MonoBehaviour> made) {
			if (toAwake != null) toAwake.AddRange(made);
			else foreach (MonoBehaviour b in made) Call(b, "Awake");
		}

		internal static void Trigger(Animator animator, string trigger) {
			foreach (AnimationEvent e in animator.events)
				if (e.trigger == trigger)
					due.Add((levelFrame + (int)Math.Round(e.seconds / Time.deltaTime), animator, e.method));
		}

		/// <summary>Calls a method by name, public or not; an exception is written to standard
		/// error and the frame goes on, as in Unity.</summary>
		static void Call(MonoBehaviour b, string method) {
			MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (m == null) return;
			try { m.Invoke(b, null); }
			catch (TargetInvocationException e) { Console.Error.WriteLine(b.GetType().Name + "." + method + ": " + e.InnerException); }
		}

		static void Remove(GameObject go) {
			go.destroyed = true;
			objects.Remove(go);
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			foreach (Transform child in go.transform.children.ToArray()) Remove(child.gameObject);
		}

	}

	public static class Time {
		public static float deltaTime { get { return 0.02f; } }
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static float timeSinceLevelLoad { get { return Engine.levelFrame * 0.02f; } }
	}

	public enum KeyCode {
		None, Backspace, Return, Escape, Space, Comma, Slash, Question,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Keypad0, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9, KeypadEnter,
		UpArrow, DownArrow, RightArrow, LeftArrow
	}

	/// <summary>A key is down, and held, in the one frame the host gives it.</summary>
	public static class Input {
		public static bool GetKeyDown(KeyCode key) { return Engine.keys.Contains(key); }
		public static bool GetKeyDown(string name) { return GetKeyDown((KeyCode)Enum.Parse(typeof(KeyCode), name, true)); }
		public static bool GetKey(KeyCode key) { return GetKeyDown(key); }
		public static bool GetKey(string name) { return GetKeyDown(name); }
		public static bool anyKeyDown { get { return Engine.keys.Count > 0; } }
		public static bool anyKey { get { return anyKeyDown; } }
		/// <summary>No mouse here.</summary>
		public static bool GetButtonDown(string button) { return false; }
	}

	public enum RuntimePlatform { LinuxPlayer, OSXWebPlayer, WindowsWebPlayer }

	public static class Application {
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadLevel(int index) { Engine.pendingLevel = index; }
		public static void LoadLevel(string name) { LoadLevel(Engine.levelNames[name]); }
		/// <summary>No browser here: the address is told.</summary>
		public static void OpenURL(string url) { Engine.Report("open: " + url); }
		public static void Quit() { Engine.quit = true; }

		/// <summary>No renderer here: writes a blank image of that name.</summary>
		public static void CaptureScreenshot(string filename, int superSize) {
			File.WriteAllBytes(filename, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR4nGNgYGD4DwABBAEAX+XDSwAAAABJRU5ErkJggg=="));
			Engine.Report("screenshot: " + Path.GetFullPath(filename));
		}
	}

	public static class Screen {
		public static bool lockCursor;
	}

	public static class Debug {
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
	}

	/// <summary>Loads the images of the Resources folder, found above the program's folder or the
	/// current one.</summary>
	public static class Resources {
		static string folder;

		public static Object Load(string name, Type type) {
			string file = Path.Combine(Folder(), name + ".png");
			if (!File.Exists(file)) return null;
			if (type == typeof(Sprite)) return new Sprite { name = name };
			return new Texture2D { name = name, colour = FirstPixel(File.ReadAllBytes(file)) };
		}

		static string Folder() {
			if (folder != null) return folder;
			foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
					if (Directory.Exists(Path.Combine(d.FullName, "Resources"))) return folder = Path.Combine(d.FullName, "Resources");
			return folder = "Resources";
		}

		/// <summary>The first pixel of an 8-bit RGBA PNG, as the placeholders are: whatever the row's
		/// filter, the first pixel of the first row is stored as it is.</summary>
		static Color FirstPixel(byte[] png) {
			var data = new MemoryStream();
			for (int at = 8; at + 8 <= png.Length;) {
				int length = png[at] << 24 | png[at + 1] << 16 | png[at + 2] << 8 | png[at + 3];
				if (System.Text.Encoding.ASCII.GetString(png, at + 4, 4) == "IDAT") data.Write(png, at + 8, length);
				at += 12 + length;
			}
			data.Position = 0;
			byte[] row = new byte[5];
			using (var z = new ZLibStream(data, CompressionMode.Decompress)) z.ReadExactly(row);
			return new Color(row[1] / 255f, row[2] / 255f, row[3] / 255f, row[4] / 255f);
		}
	}
}
