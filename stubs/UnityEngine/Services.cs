// Stand-in for UnityEngine's services: Time, Input, Screen, Application, Debug, PlayerPrefs and
// Resources. Written from the calls in src/, not from Unity's code. The host sets the input, the
// screen and the network state that a device would give.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get { return (float)Engine.d_time; } }
		public static float deltaTime { get { return Engine.step; } }
		public static float smoothDeltaTime { get { return Engine.step; } }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { Escape, Mouse0 }

	public struct Touch
	{
		public TouchPhase phase { get; set; }
		public Vector2 position { get; set; }
	}

	/// <summary>The state of this frame's input, as the host sets it.</summary>
	public static class Input
	{
		private static readonly HashSet<KeyCode> h_held = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> h_prevHeld = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> h_down = new HashSet<KeyCode>();

		public static Touch[] touches { get; set; } = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
		public static Vector3 mousePosition { get; set; }

		public static bool GetKey(KeyCode key) { return h_held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return h_down.Contains(key); }

		/// <summary>For the host: holds a key down from the next frame on, or lets it go.</summary>
		public static void SetKey(KeyCode key, bool held)
		{
			if (held) { h_held.Add(key); }
			else { h_held.Remove(key); }
		}

		internal static void NextFrame()
		{
			h_down.Clear();
			foreach (KeyCode k in h_held) { if (!h_prevHeld.Contains(k)) { h_down.Add(k); } }
			h_prevHeld.Clear();
			h_prevHeld.UnionWith(h_held);
		}
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
	}

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		/// <summary>A device build, never the editor.</summary>
		public static bool isEditor { get { return false; } }

		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static void LoadLevel(int index) { Engine.RequestLevel(index); }

		public static void Quit() { Engine.QuitRequested = true; }

		/// <summary>Logs the address; nothing is opened.</summary>
		public static void OpenURL(string url) { Debug.Log("[Application] open " + url); }
	}

	public static class Debug
	{
		public static bool isDebugBuild { get { return true; } }

		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	/// <summary>Saved values, kept in a plain text file beside the running program: a line a key,
	/// "key TAB i|s TAB value".</summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, object> d_values;

		private static string FilePath { get { return Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"); } }

		private static Dictionary<string, object> Values
		{
			get
			{
				if (d_values != null) { return d_values; }
				d_values = new Dictionary<string, object>();
				if (File.Exists(FilePath))
				{
					foreach (string line in File.ReadAllLines(FilePath))
					{
						string[] parts = line.Split('\t');
						if (parts.Length != 3) { continue; }
						d_values[parts[0]] = parts[1] == "i" ? (object)int.Parse(parts[2]) : parts[2];
					}
				}
				return d_values;
			}
		}

		private static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> kv in Values) { lines.Add(kv.Key + "\t" + (kv.Value is int ? "i" : "s") + "\t" + kv.Value); }
			File.WriteAllLines(FilePath, lines);
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static int GetInt(string key)
		{
			object value;
			return Values.TryGetValue(key, out value) && value is int ? (int)value : 0;
		}

		public static string GetString(string key)
		{
			object value;
			return Values.TryGetValue(key, out value) && value is string ? (string)value : string.Empty;
		}

		public static void SetInt(string key, int value) { Values[key] = value; Save(); }
		public static void SetString(string key, string value) { Values[key] = value; Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }

		/// <summary>For the host: every saved key and value.</summary>
		public static IDictionary<string, object> All { get { return Values; } }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		/// <summary>A TextAsset read from Resources/&lt;path&gt;.txt beside the running program, or null.</summary>
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			if (!File.Exists(file)) { return null; }
			TextAsset asset = new TextAsset { text = File.ReadAllText(file) };
			asset.name = Path.GetFileName(path);
			return asset;
		}
	}
}
