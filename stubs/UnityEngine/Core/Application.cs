// Stand-in for UnityEngine.Application, Time, Debug, Gizmos, Resources, Screen, Cursor, QualitySettings (Unity engine, not shipped here).
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		/// <summary>
		/// Always LinuxPlayer in this stub, whatever the machine, while Unity reports the platform
		/// it runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static int targetFrameRate { get; set; } = -1;
		public static string loadedLevelName { get; internal set; } = "";
		/// <summary>
		/// This is the folder of the prefs file, not the game's data folder that Unity gives.
		/// </summary>
		public static string dataPath { get { return Path.GetDirectoryName(Path.GetFullPath(PlayerPrefs.FilePath)); } }
		public static void LoadLevel(string name) { Engine.RequestLoad(name, false); }
		public static void LoadLevelAdditive(string name) { Engine.RequestLoad(name, true); }
		public static void Quit() { Engine.RequestQuit(); }
		// Nothing is opened: the request is only logged.
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
		/// <summary>
		/// The script is only logged here, while Unity's web player runs it in the hosting page.
		/// </summary>
		public static void ExternalEval(string script) { Debug.Log("ExternalEval: " + script); }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public static class Time
	{
		internal static float frameDelta;
		internal static bool inFixed;
		public static float time { get; internal set; }
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : frameDelta; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float fixedTime { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static float unscaledDeltaTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
		internal static void Reset()
		{
			frameDelta = 0; inFixed = false; time = fixedTime = unscaledDeltaTime = unscaledTime = realtimeSinceStartup = 0;
			fixedDeltaTime = 0.02f; timeScale = 1f; frameCount = 0;
		}
	}

	public static class Debug
	{
		static string Text(object message) { return message == null ? "Null" : message.ToString(); }
		public static void Log(object message) { Host.Log(Text(message)); }
		/// <summary>
		/// Warnings and errors reach the same log as Log with no level mark, unlike Unity's
		/// console.
		/// </summary>
		public static void LogWarning(object message) { Host.Log(Text(message)); }
		public static void LogError(object message) { Host.Log(Text(message)); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f) { }
	}

	// Editor drawing: nothing is drawn here.
	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	// Resources.Load answers from the prefabs the host registered by name.
	public static class Resources
	{
		public static Object Load(string path, Type systemTypeInstance)
		{
			var p = Host.GetPrefab(path);
			if (p == null || systemTypeInstance.IsInstanceOfType(p)) return p;
			return typeof(Component).IsAssignableFrom(systemTypeInstance) ? p.GetComponent(systemTypeInstance) : null;
		}
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }
		public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;
		public static bool fullScreen { get; set; } = true;
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
		public static Resolution[] resolutions
		{
			get
			{
				// A fixed list here, while Unity returns the modes the display supports.
				var sizes = new[] { 800, 600, 1024, 768, 1280, 720, 1366, 768, 1600, 900, 1920, 1080 };
				var r = new Resolution[sizes.Length / 2];
				for (int i = 0; i < r.Length; i++) r[i] = new Resolution { width = sizes[2 * i], height = sizes[2 * i + 1], refreshRate = 60 };
				return r;
			}
		}
		public static void SetResolution(int width, int height, bool fullscreen) { SetResolution(width, height, fullscreen, 0); }
		// Like Unity's player, the window's size and mode are kept in the prefs and come back at the next start.
		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
		{
			Screen.width = width; Screen.height = height; fullScreen = fullscreen;
			PlayerPrefs.SetInt("Screenmanager Resolution Width", width); PlayerPrefs.SetInt("Screenmanager Resolution Height", height);
			PlayerPrefs.SetInt("Screenmanager Is Fullscreen mode", fullscreen ? 1 : 0);
		}
		// A new start: the kept window, the engine's default quality, vsync and frame rate.
		internal static void Reset()
		{
			width = PlayerPrefs.GetInt("Screenmanager Resolution Width", 1920); height = PlayerPrefs.GetInt("Screenmanager Resolution Height", 1080);
			fullScreen = PlayerPrefs.GetInt("Screenmanager Is Fullscreen mode", 1) == 1; Cursor.visible = true; Cursor.lockState = CursorLockMode.None;
			QualitySettings.SetQualityLevel(5); QualitySettings.vSyncCount = 1; Application.targetFrameRate = -1;
		}
	}

	public enum CursorLockMode { None = 0, Locked = 1, Confined = 2 }

	public static class Cursor
	{
		public static CursorLockMode lockState { get; set; }
		public static bool visible { get; set; } = true;
	}

	public enum QualityLevel { Fastest = 0, Fast = 1, Simple = 2, Good = 3, Beautiful = 4, Fantastic = 5 }

	public static class QualitySettings
	{
		static int level = 5;
		/// <summary>
		/// The enum's names here, while Unity lists the quality levels set up in the project.
		/// </summary>
		public static string[] names { get { return Enum.GetNames(typeof(QualityLevel)); } }
		public static QualityLevel currentLevel { get { return (QualityLevel)level; } set { level = (int)value; } }
		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index) { SetQualityLevel(index, true); }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = Math.Clamp(index, 0, 5); }
		public static int vSyncCount { get; set; } = 1;
	}
}
