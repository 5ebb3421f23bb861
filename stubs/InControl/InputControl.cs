// Stand-in for InControl's InputControlBase, InputControl and InputDevice (InControl, not shipped here): per-frame control state read from the host's input.
using System;
using System.Collections.Generic;

namespace InControl
{
	public abstract class InputControlBase
	{
		internal const float Threshold = 0.5f;
		float _value;
		bool _state, _lastState;
		int _frame = -1;

		public float Value { get { Refresh(); return _value; } }
		public bool IsPressed { get { Refresh(); return _state; } }
		public bool WasPressed { get { Refresh(); return _state && !_lastState; } }
		public bool WasReleased { get { Refresh(); return !_state && _lastState; } }

		// Reads this frame's value from its source; called once a frame.
		internal abstract float ReadRaw();

		/// <summary>
		/// Controls update lazily on their first read in a frame, not in InControl's per-tick
		/// update, so WasPressed compares with the last frame the control was read.
		/// </summary>
		internal void Refresh()
		{
			int frame = InputManager.Frame;
			if (frame == _frame) return;
			_frame = frame;
			_lastState = _state;
			_value = ReadRaw();
			_state = Math.Abs(_value) >= Threshold;
		}
	}

	public class InputControl : InputControlBase
	{
		readonly InputDevice _device;
		public readonly InputControlType Target;

		internal InputControl(InputDevice device, InputControlType target) { _device = device; Target = target; }

		internal override float ReadRaw() { return _device.Raw(Target); }
	}

	public class InputDevice
	{
		public static readonly InputDevice Null = new InputDevice("None");

		// Axis controls and the direction controls they combine: (axis, negative, positive).
		static readonly InputControlType[,] Axes = {
			{ InputControlType.LeftStickX, InputControlType.LeftStickLeft, InputControlType.LeftStickRight },
			{ InputControlType.LeftStickY, InputControlType.LeftStickDown, InputControlType.LeftStickUp },
			{ InputControlType.RightStickX, InputControlType.RightStickLeft, InputControlType.RightStickRight },
			{ InputControlType.RightStickY, InputControlType.RightStickDown, InputControlType.RightStickUp },
			{ InputControlType.DPadX, InputControlType.DPadLeft, InputControlType.DPadRight },
			{ InputControlType.DPadY, InputControlType.DPadDown, InputControlType.DPadUp },
		};

		readonly Dictionary<InputControlType, InputControl> _controls = new Dictionary<InputControlType, InputControl>();
		internal readonly float[] RawValues = new float[Enum.GetValues(typeof(InputControlType)).Length];

		public string Name { get; internal set; }

		internal InputDevice(string name) { Name = name; }

		/// <summary>
		/// Any type gets a control, made on first request; InControl instead returns
		/// InputControl.Null for a control the device lacks.
		/// </summary>
		public InputControl GetControl(InputControlType controlType)
		{
			InputControl control;
			if (!_controls.TryGetValue(controlType, out control))
				_controls[controlType] = control = new InputControl(this, controlType);
			return control;
		}

		// The value the host set, with sticks and d-pad directions and axes derived from each other.
		internal float Raw(InputControlType type)
		{
			float own = RawValues[(int)type];
			if (own != 0) return own;
			if (type == InputControlType.Command)
				return Math.Max(Math.Max(Raw(InputControlType.Start), Raw(InputControlType.Back)),
					Math.Max(Raw(InputControlType.Select), Math.Max(Raw(InputControlType.Menu), Raw(InputControlType.Options))));
			for (int i = 0; i < Axes.GetLength(0); i++)
			{
				if (type == Axes[i, 0]) return RawValues[(int)Axes[i, 2]] - RawValues[(int)Axes[i, 1]];
				if (type == Axes[i, 1]) return Math.Max(0, -RawValues[(int)Axes[i, 0]]);
				if (type == Axes[i, 2]) return Math.Max(0, RawValues[(int)Axes[i, 0]]);
			}
			return 0;
		}

		internal static bool IsAxis(InputControlType type)
		{
			for (int i = 0; i < Axes.GetLength(0); i++) if (Axes[i, 0] == type) return true;
			return false;
		}
	}
}
