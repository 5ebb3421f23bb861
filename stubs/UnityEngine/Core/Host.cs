// Stand-in only (no Unity counterpart): the host's handle on the stand-in engine — scenes, prefabs, frames, input, quit, log.
using System;

namespace UnityEngine
{
	public static class Host
	{
		/// Unscaled seconds per frame (Time.deltaTime = FrameTime × Time.timeScale).
		public static float FrameTime = 1f / 60f;

		public static void RegisterScene(string name, Action build) { Engine.scenes[name] = build; }
		/// Marks the tree as an inactive template (no messages, not found by Find*); Resources.Load and PhotonNetwork.Instantiate find it by name.
		public static void RegisterPrefab(string name, GameObject prefab) { Engine.MakeTemplate(prefab); Engine.prefabs[name] = prefab; }
		public static GameObject GetPrefab(string name)
		{
			if (name == null) return null;
			if (Engine.prefabs.TryGetValue(name, out var p)) return p;
			int slash = name.LastIndexOf('/');
			return slash >= 0 && Engine.prefabs.TryGetValue(name.Substring(slash + 1), out p) ? p : null;
		}

		public static void Step() { Engine.Step(FrameTime); }
		public static void Frames(int n) { for (int i = 0; i < n; i++) Step(); }

		public static void Press(string name) { Input.Press(name, true); }
		public static void Hold(string name) { Input.Press(name, false); }
		public static void Release(string name) { Input.Release(name); }
		public static void SetAxis(string axis, float value) { Input.axes[axis] = value; }

		public static bool QuitRequested { get; internal set; }
		/// The player closes the game: OnApplicationQuit to the scripts, PlayerPrefs saved.
		public static void Quit() { Engine.RequestQuit(); }

		public static event Action<string> Logged;
		internal static void Log(string text)
		{
			var h = Logged;
			if (h != null) h(text); else Console.WriteLine(text);
		}

		/// Destroys every scene object (without messages), clears pending loads/destroys, time, input, quit; registered scenes and prefabs stay.
		public static void Reset()
		{
			Engine.Reset();
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Reset();
			Screen.Reset();
			QuitRequested = false;
			PhotonNetwork.Reset();
		}
	}
}
