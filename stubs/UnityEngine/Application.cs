// Stand-in for UnityEngine.Application, Screen, Debug, Random and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Only two members here, numbered as in Unity, whose enum has many more.
	/// </summary>
	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }

	public static class Application
	{
		internal static string sPersistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GameStandIn");

		public static string persistentDataPath { get { return sPersistentDataPath; } }
		/// <summary>
		/// Fixed to Android here; Unity reports the running platform.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static int targetFrameRate { get; set; } = -1;
		/// <summary>
		/// Only prints the URL; Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }

		/// Saves PlayerPrefs, as the player does on quit, and asks the host to stop.
		public static void Quit()
		{
			PlayerPrefs.Save();
			World.sQuit = true;
		}
	}

	public static class Screen
	{
		internal static int sWidth = 1280, sHeight = 720;
		public static int width { get { return sWidth; } }
		public static int height { get { return sHeight; } }
		public static float dpi { get { return 0f; } }
		internal static bool sFullScreen = true;
		public static bool fullScreen { get { return sFullScreen; } }

		/// <summary>
		/// Only stores the values; the refresh rate is ignored.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
		{
			sWidth = width; sHeight = height; sFullScreen = fullscreen;
		}
	}

	/// Every message is one line on standard output.
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void Log(object message, Object context) { Console.WriteLine(message); }
		public static void LogFormat(string format, params object[] args) { Console.WriteLine(format, args); }
		public static void LogFormat(Object context, string format, params object[] args) { Console.WriteLine(format, args); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
		public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
	}

	public static class Random
	{
		/// <summary>
		/// Seeded with 0, so runs repeat until InitState; Unity seeds itself.
		/// </summary>
		static System.Random sRandom = new System.Random(0);
		public static void InitState(int seed) { sRandom = new System.Random(seed); }
		/// <summary>
		/// Never returns max; Unity's float Range can.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)sRandom.NextDouble() * (max - min); }
		public static int Range(int min, int max) { return min >= max ? min : sRandom.Next(min, max); }
	}

	/// Kept in one JSON file (PlayerPrefs.json) in Application.persistentDataPath, written on Save.
	public static class PlayerPrefs
	{
		internal static Dictionary<string, JsonElement> sPrefs;

		static Dictionary<string, JsonElement> prefs
		{
			get
			{
				if (sPrefs != null) return sPrefs;
				string path = file;
				sPrefs = File.Exists(path)
					? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path))
					: new Dictionary<string, JsonElement>();
				return sPrefs;
			}
		}

		static string file { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { prefs.Remove(key); }

		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue)
		{
			return prefs.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
		}
		public static void SetString(string key, string value) { prefs[key] = JsonSerializer.SerializeToElement(value); }

		public static void Save()
		{
			if (sPrefs == null) return;
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(file, JsonSerializer.Serialize(sPrefs));
		}
	}
}
