// Stand-in for UnityEngine.Input and KeyCode (Unity engine, not shipped here): keys, buttons, axes and the mouse as the host sets them (Host.Press/Hold/Release/SetAxis).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>(), autoRelease = new HashSet<string>();
		static readonly List<(string name, int kind)> queue = new List<(string, int)>(); // kind 0 press, 1 hold, 2 release
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static Vector3 mouse;
		// The Input Manager's buttons and the keys bound to them.
		static readonly Dictionary<string, string[]> buttons = new Dictionary<string, string[]>
		{
			{ "jump", new[] { "space" } }, { "fire1", new[] { "mouse0", "leftcontrol" } }, { "fire2", new[] { "mouse1", "leftalt" } },
			{ "submit", new[] { "return" } }, { "cancel", new[] { "escape" } }, { "menu", new[] { "escape" } }, { "inventory", new[] { "i", "e" } }, { "talents", new[] { "t", "c" } }, { "achievements", new[] { "j" } },
		};

		static string Norm(string name)
		{
			var n = name.Replace(" ", "").ToLowerInvariant();
			return n.Length == 1 && char.IsDigit(n[0]) ? "alpha" + n : n;
		}
		internal static void Press(string name, bool auto) { queue.Add((Norm(name), auto ? 0 : 1)); }
		internal static void Release(string name) { queue.Add((Norm(name), 2)); }
		internal static void NewFrame()
		{
			down.Clear(); up.Clear();
			foreach (var n in autoRelease) if (held.Remove(n)) up.Add(n);
			autoRelease.Clear();
			foreach (var (n, kind) in queue)
			{
				if (kind == 2) { if (held.Remove(n)) up.Add(n); continue; }
				if (held.Add(n)) down.Add(n);
				if (kind == 0) autoRelease.Add(n);
			}
			queue.Clear();
		}
		internal static void HostPoint(Vector3 at)
		{
			mouse = at;
			if (held.Add("mouse0")) { down.Add("mouse0"); autoRelease.Add("mouse0"); }
		}
		internal static void Reset() { held.Clear(); down.Clear(); up.Clear(); autoRelease.Clear(); queue.Clear(); axes.Clear(); mouse = default; }

		static bool In(HashSet<string> set, string name)
		{
			var n = Norm(name);
			if (set.Contains(n)) return true;
			if (buttons.TryGetValue(n, out var keys)) foreach (var k in keys) if (set.Contains(k)) return true;
			return false;
		}

		public static bool GetKey(KeyCode key) { return In(held, key.ToString()); }
		public static bool GetKeyDown(KeyCode key) { return In(down, key.ToString()); }
		public static bool GetKeyUp(KeyCode key) { return In(up, key.ToString()); }
		/// <summary>
		/// A name missing from the buttons table is looked up as a plain key name and otherwise
		/// gives false. Unity throws an ArgumentException for a button that is not set up in the
		/// Input Manager.
		/// </summary>
		public static bool GetButtonDown(string buttonName) { return In(down, buttonName); }
		public static bool GetMouseButton(int button) { return held.Contains("mouse" + button); }
		public static bool GetMouseButtonDown(int button) { return down.Contains("mouse" + button); }
		public static bool GetMouseButtonUp(int button) { return up.Contains("mouse" + button); }
		public static Vector3 mousePosition { get { return mouse; } }
		public static bool eatKeyPressOnTextFieldFocus { get; set; } = true;

		public static float GetAxis(string axisName)
		{
			// A host-set axis wins unless it is 0. Otherwise Horizontal and Vertical jump straight
			// to -1, 0 or 1 from held keys, with none of Unity's smoothing. An unknown axis gives
			// 0, whereas Unity throws.
			if (axes.TryGetValue(axisName, out var v) && v != 0) return v;
			switch (axisName)
			{
				case "Horizontal": return (held.Contains("d") || held.Contains("rightarrow") ? 1 : 0) - (held.Contains("a") || held.Contains("leftarrow") ? 1 : 0);
				case "Vertical": return (held.Contains("w") || held.Contains("uparrow") ? 1 : 0) - (held.Contains("s") || held.Contains("downarrow") ? 1 : 0);
			}
			return 0;
		}
		public static void ResetInputAxes() { axes.Clear(); down.Clear(); }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Exclaim = 33, Quote = 39, Comma = 44, Minus = 45, Period = 46, Slash = 47,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Semicolon = 59, Equals = 61, LeftBracket = 91, Backslash = 92, RightBracket = 93, BackQuote = 96,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadPeriod, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		CapsLock = 301, RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
	}
}
