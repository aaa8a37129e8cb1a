// Stand-in for the game engine's scripting API: Application (levels, quit, URLs), Screen, SystemInfo, PlayerPrefs, Debug.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public static class Application
	{
		public static string persistentDataPath { get { Directory.CreateDirectory(EngineHost.DataPath); return EngineHost.DataPath; } }
		public static string dataPath => AppContext.BaseDirectory;
		/// <summary>A licence check the stand-in cannot pass.</summary>
		public static bool genuine => false;
		public static bool genuineCheckAvailable => false;

		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; } = "";
		public static bool isLoadingLevel => EngineHost.loading || EngineHost.asyncLoads.Count > 0;

		public static void LoadLevel(string name) { EngineHost.RequestLoad(name, -1, false); }
		public static void LoadLevel(int index) { EngineHost.RequestLoad(null, index, false); }
		public static void LoadLevelAdditive(string name) { EngineHost.RequestLoad(name, -1, true); }
		public static AsyncOperation LoadLevelAsync(string name) { return EngineHost.LoadAsync(name, -1, false); }
		public static AsyncOperation LoadLevelAsync(int index) { return EngineHost.LoadAsync(null, index, false); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return EngineHost.LoadAsync(name, -1, true); }

		/// <summary>
		/// Quit only sets QuitRequested and raises Quitting at once, and the process and its frames
		/// keep going, unlike Unity, which ends the player.
		/// </summary>
		public static void Quit() { EngineHost.QuitRequested = true; EngineHost.RaiseQuitting(); }
		/// <summary>
		/// The URL is only written to Output, unlike Unity, which opens it in the system browser.
		/// </summary>
		public static void OpenURL(string url) { EngineHost.Output("OpenURL: " + url); }
	}

	public static class Screen
	{
		/// <summary>
		/// Width and height are fixed at 1280 by 720, unlike Unity, which reports the current
		/// window or display size.
		/// </summary>
		public static int width => 1280;
		public static int height => 720;
	}

	public static class SystemInfo
	{
		static string id;
		/// <summary>32 hex characters, stable for this machine.</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (id != null) return id;
				string seed = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
				return id = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(seed))).ToLowerInvariant();
			}
		}
	}

	/// <summary>Key/value preferences kept in DataPath/PlayerPrefs.json.</summary>
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
		}

		static Store data;
		static string from;
		static string File_ => Path.Combine(EngineHost.DataPath, "PlayerPrefs.json");

		static Store D
		{
			get
			{
				if (data != null && from == EngineHost.DataPath) return data;
				from = EngineHost.DataPath;
				try { data = File.Exists(File_) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(File_)) : null; }
				catch (Exception e) { Debug.LogWarning("PlayerPrefs unreadable: " + e.Message); data = null; }
				return data ??= new Store();
			}
		}
		internal static void Forget() { data = null; }

		static void Set<T>(Dictionary<string, T> into, string key, T value)
		{
			DeleteKey(key, false);
			into[key] = value;
			// Each set writes the whole store to disk at once, unlike Unity, which keeps changes
			// in memory until Save or quit.
			Save();
		}

		public static void SetInt(string key, int value) { Set(D.Ints, key, value); }
		public static void SetFloat(string key, float value) { Set(D.Floats, key, value); }
		public static void SetString(string key, string value) { Set(D.Strings, key, value); }
		public static int GetInt(string key, int defaultValue = 0) { return D.Ints.TryGetValue(key, out int v) ? v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return D.Floats.TryGetValue(key, out float v) ? v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return D.Strings.TryGetValue(key, out string v) ? v : defaultValue; }
		public static bool HasKey(string key) { return D.Ints.ContainsKey(key) || D.Floats.ContainsKey(key) || D.Strings.ContainsKey(key); }
		public static void DeleteKey(string key) { DeleteKey(key, true); }
		static void DeleteKey(string key, bool save) { D.Ints.Remove(key); D.Floats.Remove(key); D.Strings.Remove(key); if (save) Save(); }
		public static void DeleteAll() { data = new Store(); from = EngineHost.DataPath; Save(); }
		public static void Save()
		{
			Directory.CreateDirectory(EngineHost.DataPath);
			File.WriteAllText(File_, JsonSerializer.Serialize(D));
		}
	}

	public static class Debug
	{
		public static void Log(object message) { EngineHost.Output(message?.ToString() ?? "Null"); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { EngineHost.Output("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { EngineHost.Output("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception) { EngineHost.Output("Exception: " + exception); }
		public static void LogException(Exception exception, Object context) { LogException(exception); }
	}
}
