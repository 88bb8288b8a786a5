// Stand-in for the Unity engine: Application, Time, Debug, PlayerPrefs, Screen, SystemInfo.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, BB10Player = 22 }
	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		internal static LogCallback logCallback;

		/// <summary>The device the game believes it runs on: a phone (the game is a mobile game).</summary>
		public static RuntimePlatform platform = RuntimePlatform.Android;
		/// <summary>
		/// Always reports a local-network connection, unlike Unity, which reports the device's
		/// actual connection, including NotReachable when it is offline.
		/// </summary>
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "unity-standin");
		public static string dataPath { get { return Engine.AssetRoot; } }
		public static string streamingAssetsPath { get { return Path.Combine(Engine.AssetRoot, "StreamingAssets"); } }
		public static string temporaryCachePath { get { return Path.GetTempPath(); } }
		public static int targetFrameRate { get; set; }
		public static bool runInBackground { get; set; }
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.WindowsEditor; } }
		public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
		public static string version { get { return "1.0"; } }
		public static string unityVersion { get { return "4.6.0"; } }
		public static string loadedLevelName { get; internal set; }
		public static bool isLoadingLevel { get { return false; } }

		public static void LoadLevel(string name) { Engine.RequestLevel(name); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestLevel(name); }
		public static void Quit() { PlayerPrefs.Save(); Engine.QuitRequested = true; }
		public static void RegisterLogCallback(LogCallback handler) { logCallback = handler; }
		public static void RegisterLogCallbackThreaded(LogCallback handler) { logCallback = handler; }
		/// <summary>
		/// Only logs the address, unlike Unity, which opens it in the device's browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
	}

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeSinceLevelLoad { get { return time; } }
		public static int frameCount { get; private set; }
		public static float fixedDeltaTime { get; set; }
		public static float timeScale = 1;

		internal static void Reset() { time = 0; deltaTime = 0; unscaledDeltaTime = 0; realtimeSinceStartup = 0; frameCount = 0; timeScale = 1; fixedDeltaTime = 0.02f; }
		internal static void Advance(float frame)
		{
			frameCount++;
			unscaledDeltaTime = frame;
			deltaTime = frame * timeScale;
			time += deltaTime;
			realtimeSinceStartup += frame;
		}
	}

	public static class Debug
	{
		/// <summary>Where the log goes (standard error by default, so that a host's answers on standard output stay clean).</summary>
		public static TextWriter Output = Console.Error;
		public static bool isDebugBuild { get { return true; } }

		static void Write(object message, LogType type, string stack)
		{
			string text = message == null ? "Null" : message.ToString();
			if (Output != null) Output.WriteLine((type == LogType.Log ? "" : type + ": ") + text);
			if (Application.logCallback != null) Application.logCallback(text, stack ?? "", type);
		}
		public static void Log(object message) { Write(message, LogType.Log, null); }
		public static void Log(object message, Object context) { Write(message, LogType.Log, null); }
		public static void LogWarning(object message) { Write(message, LogType.Warning, null); }
		public static void LogWarning(object message, Object context) { Write(message, LogType.Warning, null); }
		public static void LogError(object message) { Write(message, LogType.Error, null); }
		public static void LogError(object message, Object context) { Write(message, LogType.Error, null); }
		public static void LogException(Exception e) { Write(e.GetType().Name + ": " + e.Message, LogType.Exception, e.StackTrace); }
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
		public static void Break() { }
	}

	/// <summary>Kept in memory and saved as JSON to PlayerPrefs.json under Application.persistentDataPath at each change.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		internal static void Reload()
		{
			values = new Dictionary<string, object>();
			if (!File.Exists(FilePath)) return;
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
				foreach (JsonProperty p in doc.RootElement.EnumerateObject())
				{
					JsonElement v = p.Value;
					// A float saved with a whole value, such as 2f, is written as 2 and read back
					// here as an int, so GetFloat then returns its default, whereas in Unity the
					// value stays a float.
					values[p.Name] = v.ValueKind == JsonValueKind.String ? (object)v.GetString()
						: v.TryGetInt32(out int i) ? (object)i : (object)v.GetSingle();
				}
		}
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
		}
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { values.Remove(key); Save(); }
		public static void DeleteAll() { values.Clear(); Save(); }
		/// <summary>
		/// Each setter writes the whole file at once, unlike Unity, which writes PlayerPrefs to
		/// disk only on Save or when the application quits.
		/// </summary>
		public static void SetInt(string key, int value) { values[key] = value; Save(); }
		public static void SetFloat(string key, float value) { values[key] = value; Save(); }
		public static void SetString(string key, string value) { values[key] = value ?? ""; Save(); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0); }
		public static float GetFloat(string key, float defaultValue) { object v; return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed size, unlike Unity, which reports the real screen; the Camera's pixel mapping
		/// reads these values.
		/// </summary>
		public static int width = 960;
		public static int height = 640;
		public static float dpi { get { return 160; } }
		public static int sleepTimeout { get; set; }
		public static bool fullScreen { get; set; }
		public static ScreenOrientation orientation { get; set; }
	}
	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return "standin-device"; } }
		public static string deviceModel { get { return "Stand-in"; } }
		public static string deviceName { get { return "Stand-in"; } }
		public static string operatingSystem { get { return System.Environment.OSVersion.ToString(); } }
		public static int systemMemorySize { get { return 2048; } }
	}
}
