// Stand-in for the Unity engine (a plain one, for this project's console host): Time, Screen, Application,
// PlayerPrefs (kept in a file the host chooses), Resources, Debug, a seeded Random, SystemInfo and Analytics.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; } = 0.02f;
		public static float unscaledDeltaTime { get; internal set; } = 0.02f;
		public static float timeScale { get; set; } = 1;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 480 x 800; Unity reports the real screen size.
		/// </summary>
		public static int width { get { return 480; } }
		public static int height { get { return 800; } }

		// Not applied: the screen stays 480 x 800.
		public static void SetResolution(int width, int height, bool fullscreen) { }
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static int targetFrameRate { get; set; } = -1;

		// Takes effect at the end of the frame.
		public static void LoadLevel(int index) { Engine.pendingLevel = index; }

		/// <summary>
		/// An unknown name gives index -1, which loads nothing and reports nothing; Unity logs an
		/// error for a level it cannot find.
		/// </summary>
		public static void LoadLevel(string name) { LoadLevel(Array.IndexOf(EngineHost.LevelNames, name)); }

		public static void OpenURL(string url) { EngineHost.OpenedUrls.Add(url); }
		public static void Quit() { EngineHost.QuitRequested = true; }
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		internal static string file;

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static string GetString(string key) { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : ""; }
		public static int GetInt(string key) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : 0; }
		public static void SetString(string key, string value) { values[key] = value ?? ""; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void DeleteKey(string key) { values.Remove(key); }
		public static void DeleteAll() { values.Clear(); }

		// One line a key: "s" or "i", the key in base64, the value (base64 for strings).
		public static void Save()
		{
			if (file == null) return;
			File.WriteAllLines(file, values.Select(p => p.Value is int
				? "i " + B64(p.Key) + " " + ((int)p.Value).ToString(CultureInfo.InvariantCulture)
				: "s " + B64(p.Key) + " " + B64((string)p.Value)));
		}

		internal static void Load(string path)
		{
			file = path;
			values.Clear();
			if (path == null || !File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				string[] parts = line.Split(' ');
				if (parts.Length != 3) continue;
				string key = Encoding.UTF8.GetString(Convert.FromBase64String(parts[1]));
				if (parts[0] == "i") values[key] = int.Parse(parts[2], CultureInfo.InvariantCulture);
				else values[key] = Encoding.UTF8.GetString(Convert.FromBase64String(parts[2]));
			}
		}

		static string B64(string s) { return Convert.ToBase64String(Encoding.UTF8.GetBytes(s)); }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		// The asset the host registered under the path, else a text file Resources/path.* next to the program.
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset;
			if (assets.TryGetValue(path, out asset))
				return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
			if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
			string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir)) return null;
			string found = Directory.GetFiles(dir, Path.GetFileName(full) + ".*").OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
			return found == null ? null : new TextAsset(Path.GetFileName(full), File.ReadAllText(found));
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message == null ? "Null" : message.ToString()); }
	}

	public static class Random
	{
		internal const int Seed = 12345;
		/// <summary>
		/// The seed is the same on every run, so the sequence repeats; Unity seeds its generator
		/// differently each run.
		/// </summary>
		internal static System.Random generator = new System.Random(Seed);

		public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }
		public static int Range(int min, int max) { return max > min ? generator.Next(min, max) : min; }
		public static float value { get { return (float)generator.NextDouble(); } }
	}

	public enum DeviceType { Desktop = 3 }

	public static class SystemInfo
	{
		public static DeviceType deviceType { get { return DeviceType.Desktop; } }
	}
}

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		// Writes "name {key=value, ...}" to standard error.
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			string data = eventData == null ? "" : string.Join(", ", eventData.Select(p => p.Key + "=" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
			Console.Error.WriteLine(customEventName + " {" + data + "}");
		}
	}
}
