// Stand-in for Unity 4's static services (Time, Input, KeyCode, Debug, Application,
// RuntimePlatform, Screen, PlayerPrefs, Resources): only the members the game's scripts call,
// with what the host says it holds (keys and controls held, joysticks connected).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public static class Time {
		public static float deltaTime {
			get { return 0.02f; }
		}
	}

	public enum KeyCode {
		P,
		Escape,
		UpArrow,
		DownArrow,
		LeftControl,
		RightControl
	}

	public static class Input {
		/// <summary>What the host holds this frame: key and control names.</summary>
		public static readonly HashSet<string> held = new HashSet<string>();

		/// <summary>Stick values the host holds this frame, by control name.</summary>
		public static readonly Dictionary<string, float> values = new Dictionary<string, float>();

		public static string[] joysticks = new string[0];

		static readonly HashSet<string> _before = new HashSet<string>();
		static readonly HashSet<string> _down = new HashSet<string>();

		internal static void Clear() {
			joysticks = new string[0];
			held.Clear();
			values.Clear();
			_before.Clear();
			_down.Clear();
		}

		internal static void BeginFrame() {
			_down.Clear();
			foreach (string k in held) {
				if (!_before.Contains(k)) {
					_down.Add(k);
				}
			}
			_before.Clear();
			_before.UnionWith(held);
		}

		public static bool GetKeyDown(KeyCode key) {
			return _down.Contains(key.ToString());
		}

		public static string[] GetJoystickNames() {
			return joysticks;
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}

		public static void LogWarning(object message) {
			Console.WriteLine("Warning: " + message);
		}

		public static void LogError(object message) {
			Console.WriteLine("Error: " + message);
		}
	}

	public enum RuntimePlatform {
		OSXEditor,
		OSXPlayer,
		WindowsPlayer,
		WindowsEditor,
		Android
	}

	public static class Application {
		/// <summary>The console is an Android device.</summary>
		public static RuntimePlatform platform {
			get { return RuntimePlatform.Android; }
		}

		public static string loadedLevelName { get; internal set; }

		/// <summary>The level is loaded at the end of the frame.</summary>
		public static void LoadLevel(string name) {
			EngineHost.pendingLevel = name;
		}

		public static void Quit() {
			EngineHost.quit = true;
		}
	}

	public static class Screen {
		public static bool showCursor = true;
		public static bool fullScreen = true;
		public static Resolution[] resolutions = { new Resolution { width = 1920 } };
	}

	/// <summary>Strings kept in a file, one "key=value" a line.</summary>
	public static class PlayerPrefs {
		public static string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

		static Dictionary<string, string> Read() {
			Dictionary<string, string> prefs = new Dictionary<string, string>();
			if (File.Exists(path)) {
				foreach (string line in File.ReadAllLines(path)) {
					int eq = line.IndexOf('=');
					if (eq > 0) {
						prefs[line.Substring(0, eq)] = line.Substring(eq + 1);
					}
				}
			}
			return prefs;
		}

		public static string GetString(string key) {
			string value;
			return Read().TryGetValue(key, out value) ? value : string.Empty;
		}

		public static void SetString(string key, string value) {
			Dictionary<string, string> prefs = Read();
			prefs[key] = value;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> p in prefs) {
				lines.Add(p.Key + "=" + p.Value);
			}
			File.WriteAllLines(path, lines);
		}
	}

	/// <summary>Loads Resources/name.txt as a TextAsset and Resources/name.wav as an AudioClip
	/// from beside the program.</summary>
	public static class Resources {
		public static Object Load(string name) {
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", name);
			if (File.Exists(file + ".txt")) {
				return new TextAsset { name = name, text = File.ReadAllText(file + ".txt") };
			}
			if (File.Exists(file + ".wav")) {
				return new AudioClip { name = name };
			}
			return null;
		}
	}
}
