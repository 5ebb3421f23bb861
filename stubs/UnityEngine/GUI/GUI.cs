// Stand-in for UnityEngine.GUI, GUILayout and Event (Unity IMGUI, not shipped here): each OnGUI pass is recorded as lines of
// text (labels, boxes, buttons, toggles, sliders, window titles); the host reads the last pass and clicks a control by its text.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public enum EventType { Repaint = 7, Layout = 8 }

	public class Event
	{
		static readonly Event _current = new Event();
		public static Event current => _current;
		// One pass a frame, drawn at once: the stand-in's only event is Repaint.
		public EventType type => EventType.Repaint;
		// GUI space (y down), relative to the group or window being drawn.
		public Vector2 mousePosition
		{
			get { Vector3 m = Input.mousePosition; return new Vector2(m.x - GUI.OffsetX, Screen.height - m.y - GUI.OffsetY); }
		}
	}

	public class GUILayoutOption
	{
		internal readonly float value;
		internal GUILayoutOption(float value) { this.value = value; }
	}

	public class GUI
	{
		public delegate void WindowFunction(int id);

		class Click { public string label; public int skip; }

		static List<string> _lines = new List<string>(), _last = new List<string>();
		static List<Click> _queued = new List<Click>(), _clicks = new List<Click>();
		static Dictionary<string, string> _typedQueued = new Dictionary<string, string>(), _typed = new Dictionary<string, string>();
		static readonly Stack<Vector2> _offsets = new Stack<Vector2>();
		static GUISkin _skin;
		static string _lastLabel = "";
		static int _fieldIndex;
		static bool _inPass;
		internal static float OffsetX, OffsetY;

		public static Color color { get; set; } = Color.white;
		public static Color backgroundColor { get; set; } = Color.white;
		public static int depth { get; set; }
		public static string tooltip { get; set; } = "";
		public static GUISkin skin { get { return _skin ?? (_skin = new GUISkin()); } set { _skin = value; } }

		// ---- host side (stand-in only) ----
		// The text lines of the last finished pass, in drawing order.
		public static IReadOnlyList<string> ScreenLines => _last;

		// On the next pass, the first button/toggle whose text is `label` (after skipping `nth` earlier matches) is clicked.
		public static void HostClick(string label, int nth = 0) { _queued.Add(new Click { label = label, skip = nth }); }

		// On the next pass, the slider whose index among the pass's sliders is `fieldIndexOrLabel`, or which follows a label
		// starting with that text, returns the value `text`.
		public static void HostType(string fieldIndexOrLabel, string text) { _typedQueued[fieldIndexOrLabel] = text; }

		internal static void HostBeginPass()
		{
			_lines = new List<string>();
			_clicks = _queued; _queued = new List<Click>();
			_typed = _typedQueued; _typedQueued = new Dictionary<string, string>();
			_offsets.Clear(); OffsetX = OffsetY = 0;
			_fieldIndex = 0; _lastLabel = ""; tooltip = "";
			_inPass = true;
		}

		internal static void HostEndPass()
		{
			_last = _lines;
			_clicks.Clear(); _typed.Clear(); _offsets.Clear(); OffsetX = OffsetY = 0;
			_inPass = false;
		}

		// ---- recording ----
		internal static void Line(string line) { if (_inPass) _lines.Add(line); }

		internal static void Text(string prefix, string text)
		{
			if (string.IsNullOrEmpty(text)) return;
			Line(prefix + text);
			_lastLabel = text;
		}

		internal static bool Clicked(string text)
		{
			if (string.IsNullOrEmpty(text)) return false;
			for (int i = 0; i < _clicks.Count; i++)
			{
				var c = _clicks[i];
				if (c.label != text && c.label.Trim() != text.Trim()) continue;
				if (c.skip-- > 0) continue;
				_clicks.RemoveAt(i);
				return true;
			}
			return false;
		}

		internal static float Slider(float value, float left, float right)
		{
			string index = (_fieldIndex++).ToString(CultureInfo.InvariantCulture);
			foreach (var t in _typed)
			{
				if (t.Key != index && (t.Key.Length == 0 || !_lastLabel.StartsWith(t.Key, StringComparison.Ordinal))) continue;
				_typed.Remove(t.Key);
				if (float.TryParse(t.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out float v))
					value = Math.Max(Math.Min(left, right), Math.Min(Math.Max(left, right), v));
				break;
			}
			Line(string.Format(CultureInfo.InvariantCulture, "[slider] {0:0.###} ({1:0.###}..{2:0.###})", value, left, right));
			return value;
		}

		// A control with a GUIContent: its text is shown; an image-only one shows the first line of its tooltip as an icon.
		internal static string Show(string kind, GUIContent content)
		{
			if (content == null) return null;
			if (!string.IsNullOrEmpty(content.text)) { Text("[" + kind + "] ", content.text); return content.text; }
			if (string.IsNullOrEmpty(content.tooltip)) { if (!content.image) return null; Line("[icon " + kind + "] " + content.image.name); return content.image.name; }
			string tip = content.tooltip.Split('\n')[0];
			Line("[icon " + kind + "] " + tip);
			return tip;
		}

		static void Hover(Rect position, GUIContent content)
		{
			if (content != null && !string.IsNullOrEmpty(content.tooltip) && position.Contains(Event.current.mousePosition))
				tooltip = content.tooltip;
		}

		internal static void Push(Rect r)
		{
			_offsets.Push(new Vector2(OffsetX, OffsetY));
			OffsetX += r.x; OffsetY += r.y;
		}

		internal static void Pop()
		{
			if (_offsets.Count == 0) return;
			Vector2 o = _offsets.Pop();
			OffsetX = o.x; OffsetY = o.y;
		}

		internal static Rect RunWindow(int id, Rect rect, WindowFunction func, string text)
		{
			Text("[window] ", text);
			Push(rect);
			OffsetX = rect.x; OffsetY = rect.y; // a window is placed on the screen, not inside the group it is called in
			try { if (func != null) func(id); }
			finally { Pop(); }
			return rect;
		}

		// ---- GUI ----
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { return RunWindow(id, clientRect, func, text); }
		public static void DragWindow() { }
		public static void DragWindow(Rect position) { }
		public static void BeginGroup(Rect position) { Push(position); }
		public static void EndGroup() { Pop(); }

		public static void Label(Rect position, string text) { Text("", text); }
		public static void Label(Rect position, Texture image) { }
		public static void Label(Rect position, GUIContent content) { Hover(position, content); if (content != null) Text("", content.text); }
		public static void Box(Rect position, string text) { Text("[box] ", text); }
		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords) { }

		public static bool Button(Rect position, string text) { Text("[button] ", text); return Clicked(text); }
		// A host click on an image button also points the mouse at it and presses the left button (unless it is held: then it drags there).
		public static bool Button(Rect position, GUIContent content)
		{
			bool clicked = Clicked(Show("button", content));
			if (clicked) Input.HostPoint(new Vector3(OffsetX + position.center.x, Screen.height - OffsetY - position.center.y, 0));
			Hover(position, content);
			return clicked;
		}
	}

	public class GUILayout
	{
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(width); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(height); }

		public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options) { return GUI.RunWindow(id, screenRect, func, text); }
		public static void BeginArea(Rect screenRect) { GUI.Push(screenRect); }
		public static void EndArea() { GUI.Pop(); }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
		public static void FlexibleSpace() { }
		public static void Space(float pixels) { }

		public static void Label(string text, params GUILayoutOption[] options) { GUI.Text("", text); }
		public static void Box(string text, params GUILayoutOption[] options) { GUI.Text("[box] ", text); }
		public static void Box(Texture image, params GUILayoutOption[] options) { }
		public static bool Button(string text, params GUILayoutOption[] options) { GUI.Text("[button] ", text); return GUI.Clicked(text); }
		public static bool Button(GUIContent content, params GUILayoutOption[] options) { return GUI.Clicked(GUI.Show("button", content)); }

		public static bool Toggle(bool value, string text, params GUILayoutOption[] options)
		{
			GUI.Line((value ? "[toggle x] " : "[toggle ] ") + text);
			return GUI.Clicked(text) ? !value : value;
		}

		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) { return GUI.Slider(value, leftValue, rightValue); }
	}
}
