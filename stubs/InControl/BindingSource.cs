// Stand-in for InControl's binding sources and listen options (InControl, not shipped here): keys, mouse and controller controls an action reads.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace InControl
{
	public abstract class BindingSource : IEquatable<BindingSource>
	{
		public abstract string Name { get; }
		public abstract string DeviceName { get; }
		public abstract BindingSourceType BindingSourceType { get; }
		internal abstract float GetValue(InputDevice device);
		/// <summary>
		/// This stub saves each source as a short prefixed text string, whereas InControl writes
		/// binding sources through a BinaryWriter and reads them back with a BinaryReader.
		/// </summary>
		internal abstract string Save();

		public abstract bool Equals(BindingSource other);
		public override bool Equals(object obj) { return Equals(obj as BindingSource); }
		public override int GetHashCode() { return Save().GetHashCode(); }

		public static bool operator ==(BindingSource a, BindingSource b)
		{
			if (ReferenceEquals(a, b)) return true;
			if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return false;
			return a.Equals(b);
		}
		public static bool operator !=(BindingSource a, BindingSource b) { return !(a == b); }

		// "K:A+LeftShift", "M:LeftButton", "D:Action1" (the form Save/Load keep).
		internal static BindingSource Load(string text)
		{
			string body = text.Substring(2);
			switch (text[0])
			{
				case 'K': return new KeyBindingSource(body.Split('+').Select(k => (Key)Enum.Parse(typeof(Key), k)).ToArray());
				case 'M': return new MouseBindingSource((Mouse)Enum.Parse(typeof(Mouse), body));
				case 'D': return new DeviceBindingSource((InputControlType)Enum.Parse(typeof(InputControlType), body));
			}
			return null;
		}
	}

	public class KeyBindingSource : BindingSource
	{
		static Dictionary<Key, KeyCode[]> _codes;
		readonly Key[] _keys;

		public KeyBindingSource(params Key[] keys) { _keys = keys.Distinct().OrderBy(k => k).ToArray(); }

		public override string Name { get { return string.Join(" + ", _keys.Select(k => k.ToString())); } }
		public override string DeviceName { get { return "Keyboard"; } }
		public override BindingSourceType BindingSourceType { get { return BindingSourceType.KeyBindingSource; } }

		internal override float GetValue(InputDevice device)
		{
			if (_keys.Length == 0) return 0;
			foreach (Key key in _keys)
				if (!Codes(key).Any(Input.GetKey)) return 0;
			return 1;
		}

		internal override string Save() { return "K:" + string.Join("+", _keys.Select(k => k.ToString())); }

		public override bool Equals(BindingSource other)
		{
			var k = other as KeyBindingSource;
			return !ReferenceEquals(k, null) && k._keys.SequenceEqual(_keys);
		}

		// The engine's key codes for a key: most share the name, modifiers cover both sides.
		internal static KeyCode[] Codes(Key key)
		{
			if (_codes == null)
			{
				var map = new Dictionary<Key, KeyCode[]>();
				foreach (Key k in Enum.GetValues(typeof(Key)))
				{
					string n = k.ToString();
					string[] names;
					if (k == Key.Shift || k == Key.Alt || k == Key.Control || k == Key.Command) names = new[] { "Left" + n, "Right" + n };
					else if (n.StartsWith("Key")) names = new[] { "Alpha" + n.Substring(3) };
					else if (n.StartsWith("Pad")) names = new[] { "Keypad" + n.Substring(3) };
					else names = new[] { n };
					var codes = new List<KeyCode>();
					foreach (string name in names)
					{
						KeyCode code;
						if (k != Key.None && Enum.TryParse(name, true, out code)) codes.Add(code);
					}
					map[k] = codes.ToArray();
				}
				_codes = map;
			}
			return _codes[key];
		}
	}

	public class MouseBindingSource : BindingSource
	{
		public readonly Mouse Control;

		public MouseBindingSource(Mouse mouseControl) { Control = mouseControl; }

		public override string Name
		{
			get
			{
				switch (Control)
				{
					case Mouse.LeftButton: return "Left Mouse Button";
					case Mouse.RightButton: return "Right Mouse Button";
					case Mouse.MiddleButton: return "Middle Mouse Button";
				}
				return "Mouse " + Control;
			}
		}
		public override string DeviceName { get { return "Mouse"; } }
		public override BindingSourceType BindingSourceType { get { return BindingSourceType.MouseBindingSource; } }

		internal override float GetValue(InputDevice device)
		{
			switch (Control)
			{
				case Mouse.LeftButton: return Input.GetMouseButton(0) ? 1 : 0;
				case Mouse.RightButton: return Input.GetMouseButton(1) ? 1 : 0;
				case Mouse.MiddleButton: return Input.GetMouseButton(2) ? 1 : 0;
				case Mouse.NegativeX: return Math.Max(0, -Input.GetAxis("Mouse X"));
				case Mouse.PositiveX: return Math.Max(0, Input.GetAxis("Mouse X"));
				case Mouse.NegativeY: return Math.Max(0, -Input.GetAxis("Mouse Y"));
				case Mouse.PositiveY: return Math.Max(0, Input.GetAxis("Mouse Y"));
				case Mouse.PositiveScrollWheel: return Math.Max(0, Input.GetAxis("Mouse ScrollWheel"));
				case Mouse.NegativeScrollWheel: return Math.Max(0, -Input.GetAxis("Mouse ScrollWheel"));
			}
			return 0;
		}

		internal override string Save() { return "M:" + Control; }

		public override bool Equals(BindingSource other)
		{
			var m = other as MouseBindingSource;
			return !ReferenceEquals(m, null) && m.Control == Control;
		}
	}

	public class DeviceBindingSource : BindingSource
	{
		public readonly InputControlType Control;

		public DeviceBindingSource(InputControlType control) { Control = control; }

		public override string Name { get { return Control.ToString(); } }
		public override string DeviceName { get { return "Controller"; } }
		public override BindingSourceType BindingSourceType { get { return BindingSourceType.DeviceBindingSource; } }

		internal override float GetValue(InputDevice device) { return device.GetControl(Control).Value; }

		internal override string Save() { return "D:" + Control; }

		public override bool Equals(BindingSource other)
		{
			var d = other as DeviceBindingSource;
			return !ReferenceEquals(d, null) && d.Control == Control;
		}
	}

	public class BindingListenOptions
	{
		public bool IncludeControllers = true;
		public bool IncludeKeys = true;
		public bool IncludeMouseButtons;
		public uint MaxAllowedBindings;
		public bool AllowDuplicateBindingsPerSet;
		public bool UnsetDuplicateBindingsOnSet;
		public Func<PlayerAction, BindingSource, bool> OnBindingFound;
		public Action<PlayerAction, BindingSource> OnBindingAdded;
		public Action<PlayerAction, BindingSource, BindingSourceRejectionType> OnBindingRejected;
	}
}
