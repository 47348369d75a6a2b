// Plain stand-in for the Unity engine: Application, Time, Screen, Debug, SystemInfo.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
		WiiPlayer = 6, WindowsEditor = 7, IPhonePlayer = 8, XBOX360 = 10, PS3 = 9, Android = 11, NaCl = 12, LinuxPlayer = 13, FlashPlayer = 15
	}
	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

	public static class Application
	{
		internal static string _loadedLevelName = "";
		internal static int _loadedLevel;
		public static string loadedLevelName { get { return _loadedLevelName; } }
		public static int loadedLevel { get { return _loadedLevel; } }
		public static int levelCount { get { return EngineHost.levelNames.Count; } }
		public static bool isLoadingLevel { get { return EngineHost._pendingLevel != null; } }
		// Inside a frame the level loads at the end of that frame (as Unity); outside a frame at once.
		public static void LoadLevel(string name) { EngineHost.LoadLevel(name); }
		public static void LoadLevel(int index) { EngineHost.LoadLevel(EngineHost.levelNames[index]); }
		// Sets EngineHost.quitRequested and sends OnApplicationQuit; the host ends its loop.
		public static void Quit() { EngineHost.Quit(); }
		public static bool isEditor { get { return EngineHost.isEditor; } }
		/// <summary>
		/// Always true in this stub. In Unity this is false in the editor outside play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		public static bool isWebPlayer { get { return EngineHost.platform == RuntimePlatform.OSXWebPlayer || EngineHost.platform == RuntimePlatform.WindowsWebPlayer; } }
		public static RuntimePlatform platform { get { return EngineHost.platform; } }
		public static NetworkReachability internetReachability { get { return EngineHost.internetReachability; } }
		// Recorded in EngineHost.openedURLs; nothing is opened.
		public static void OpenURL(string url) { EngineHost.openedURLs.Add(url); }
		// Recorded in EngineHost.externalEvals; no browser script runs.
		public static void ExternalEval(string script) { EngineHost.externalEvals.Add(script); }
		/// <summary>
		/// Gives the program's base directory here. In Unity this is the game's data folder.
		/// </summary>
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		/// <summary>
		/// Here this is a folder named persistent under the base directory. In Unity it is a
		/// per-user location on the device.
		/// </summary>
		public static string persistentDataPath { get { return Path.Combine(AppContext.BaseDirectory, "persistent"); } }
		public static string temporaryCachePath { get { return Path.GetTempPath(); } }
		/// <summary>
		/// A fixed string here, whatever engine the code runs on. In Unity this is the running
		/// engine's version.
		/// </summary>
		public static string unityVersion { get { return "3.5.7f6"; } }
		public static bool runInBackground;
		public static int targetFrameRate = -1;
	}

	// Advanced by EngineHost.RunFrame: time by frameTime * timeScale, realtimeSinceStartup by frameTime.
	public static class Time
	{
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float maximumDeltaTime = 0.333333343f;
		public static float time { get { return (float)EngineHost._time; } }
		public static float deltaTime { get { return EngineHost.frameTime * timeScale; } }
		/// <summary>
		/// Here this is the same as deltaTime. Unity smooths it over recent frames.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float fixedTime { get { return (float)(EngineHost._time - EngineHost._fixedTime); } }
		public static int frameCount { get { return EngineHost._frameCount; } }
		public static float realtimeSinceStartup { get { return (float)EngineHost._realtime; } }
		public static float timeSinceLevelLoad { get { return (float)(EngineHost._time - EngineHost._levelLoadTime); } }
	}

	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

	public static class Screen
	{
		internal static int _width = 1024, _height = 768;
		public static int width { get { return _width; } }
		public static int height { get { return _height; } }
		/// <summary>
		/// A fixed value in this stub. Unity reports the screen's own density, or 0 when that is
		/// unknown.
		/// </summary>
		public static float dpi { get { return 132f; } }
		public static bool fullScreen = true;
		public static bool showCursor = true;
		public static bool lockCursor;
		public static int sleepTimeout = -2;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToPortrait, autorotateToPortraitUpsideDown, autorotateToLandscapeLeft = true, autorotateToLandscapeRight = true;
		public static void SetResolution(int w, int h, bool full) { _width = w; _height = h; fullScreen = full; }
	}

	// Writes to EngineHost.log (warnings and errors prefixed).
	public static class Debug
	{
		/// <summary>
		/// Always true here. In Unity this is true only in the editor and in development builds.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }
		public static void Log(object message) { Write("", message); }
		/// <summary>
		/// The context object is ignored here. In Unity it picks out the object in the editor.
		/// </summary>
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogError(object message, Object context) { Write("Error: ", message); }
		public static void LogException(Exception e) { Write("Exception: ", e); }
		/// <summary>
		/// These draw nothing and Break does not pause. In Unity they draw in the Scene view and
		/// pause the editor.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void Break() { }
		static void Write(string prefix, object message)
		{
			if (EngineHost.log != null) EngineHost.log(prefix + (message == null ? "Null" : message.ToString()));
		}
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
		public static string processorType { get { return System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString(); } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
		public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
		public static string deviceName { get { return Environment.MachineName; } }
		public static string deviceModel { get { return "PC"; } }
		public static int graphicsMemorySize { get { return 0; } }
		public static string graphicsDeviceName { get { return "none"; } }
	}
}
