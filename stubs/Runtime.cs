// Stand-in for Unity's runtime services (UnityEngine): Time, Screen, Input, Application,
// PlayerPrefs (kept in memory and written to a file), Debug, SystemInfo, iPhoneKeyboard,
// AsyncOperation and the enums the game reads.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended }
	public enum KeyCode { Escape, Menu, Home }
	public enum RuntimePlatform { Android }
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float smoothDeltaTime { get { return deltaTime; } }
		internal static void advance(float dt) { deltaTime = dt; time += dt; }
	}

	public static class Screen
	{
		public static int width = 320;
		public static int height = 480;
	}

	public struct Touch
	{
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	/// <summary>Mouse button 0 and keys, set by the host for the next frame; no touches (the game
	/// emulates its touch from the mouse).</summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		static bool m_held, m_down, m_up;
		static readonly HashSet<KeyCode> m_keys_down = new HashSet<KeyCode>(), m_keys_up = new HashSet<KeyCode>();

		/// <summary>Moves the mouse to a screen point (bottom-left origin) and presses, holds or releases.</summary>
		public static void set_mouse(Vector3 position, bool held)
		{
			mousePosition = position;
			m_down = held && !m_held;
			m_up = !held && m_held;
			m_held = held;
		}

		public static void press_key(KeyCode key) { m_keys_down.Add(key); }
		public static void release_key(KeyCode key) { m_keys_up.Add(key); }

		internal static void end_frame()
		{
			m_down = m_up = false;
			m_keys_down.Clear();
			m_keys_up.Clear();
		}

		public static bool GetMouseButton(int button) { return button == 0 && m_held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && m_down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && m_up; }
		public static bool GetKeyDown(KeyCode key) { return m_keys_down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return m_keys_up.Contains(key); }
		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { throw new ArgumentOutOfRangeException(nameof(index), "no touches"); }
	}

	public class AsyncOperation
	{
		public bool isDone;
	}

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		/// <summary>Reachable unless a test takes the network away.</summary>
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		/// <summary>The scene is loaded after the current frame.</summary>
		public static AsyncOperation LoadLevelAsync(string level_name)
		{
			Engine.pending_level = level_name;
			return new AsyncOperation();
		}

		/// <summary>The run ends after the current frame, once OnApplicationQuit has been sent.</summary>
		public static void Quit() { Engine.quit_requested = true; }
	}

	/// <summary>Kept in memory and written to the file at path after every change.</summary>
	public static class PlayerPrefs
	{
		public static string path;
		static readonly Dictionary<string, object> m_values = new Dictionary<string, object>();

		/// <summary>Reads the values saved in a file (none if it does not exist) and writes changes there.</summary>
		public static void load(string file_path)
		{
			path = file_path;
			m_values.Clear();
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				string[] parts = line.Split('\t');
				string value = Uri.UnescapeDataString(parts[2]);
				m_values[Uri.UnescapeDataString(parts[0])] = parts[1] == "i" ? int.Parse(value, CultureInfo.InvariantCulture)
					: parts[1] == "f" ? float.Parse(value, CultureInfo.InvariantCulture) : (object)value;
			}
		}

		static void set(string key, object value)
		{
			m_values[key] = value;
			if (path == null) return;
			var lines = new List<string>();
			foreach (var pair in m_values)
			{
				string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
				lines.Add(Uri.EscapeDataString(pair.Key) + "\t" + type + "\t" + Uri.EscapeDataString(Convert.ToString(pair.Value, CultureInfo.InvariantCulture)));
			}
			File.WriteAllLines(path, lines);
		}

		static T get<T>(string key, T default_value)
		{
			object value;
			return m_values.TryGetValue(key, out value) && value is T ? (T)value : default_value;
		}

		public static void SetInt(string key, int value) { set(key, value); }
		public static void SetFloat(string key, float value) { set(key, value); }
		public static void SetString(string key, string value) { set(key, value); }
		public static int GetInt(string key) { return get(key, 0); }
		public static int GetInt(string key, int default_value) { return get(key, default_value); }
		public static float GetFloat(string key, float default_value) { return get(key, default_value); }
		public static string GetString(string key) { return get(key, string.Empty); }
		public static string GetString(string key, string default_value) { return get(key, default_value); }
	}

	/// <summary>Writes to standard error, so the host's frame printout stays apart.</summary>
	public static class Debug
	{
		public static bool quiet;
		public static void Log(object message) { if (!quiet) Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { if (!quiet) Console.Error.WriteLine("warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("error: " + message); }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
	}

	public class iPhoneKeyboard
	{
		public static bool autorotateToPortrait = true, autorotateToPortraitUpsideDown = true;
		public static bool autorotateToLandscapeLeft = true, autorotateToLandscapeRight = true;
	}
}
