// Stand-in for InControl's InputManager and InControlInputModule (InControl, not shipped here): one controller whose controls the host sets, keyboard and mouse from UnityEngine.Input.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace InControl
{
	public static class InputManager
	{
		static readonly List<PlayerActionSet> _sets = new List<PlayerActionSet>();
		static readonly InputDevice _controller = new InputDevice("XBox Controller");
		static readonly Dictionary<InputControlType, int> _pulses = new Dictionary<InputControlType, int>();
		static InputDevice _active = InputDevice.Null;
		static GameObject _updater;
		static int _frame, _engineFrame = -1;

		// The controller once the host has used it, else InputDevice.Null (no device).
		public static InputDevice ActiveDevice { get { return _active; } }

		public static bool AnyKeyIsPressed
		{
			get { return Enum.GetValues(typeof(Key)).Cast<Key>().Any(k => KeyBindingSource.Codes(k).Any(Input.GetKey)); }
		}

		// Host side (stand-in only) ------------------------------------------------------------

		// Sets a control of the stand-in controller (buttons 0..1, axes -1..1) until set again.
		// A press makes the controller the active device and the last input of every action set.
		public static void HostSetControl(InputControlType control, float value)
		{
			_pulses.Remove(control);
			_controller.RawValues[(int)control] = value;
			if (Math.Abs(value) < InputControlBase.Threshold) return;
			_active = _controller;
			foreach (PlayerActionSet set in _sets) set.LastInputType = BindingSourceType.DeviceBindingSource;
		}

		// Presses a controller button for one frame (released on the frame after the next).
		public static void HostPressControl(InputControlType control)
		{
			HostSetControl(control, 1);
			_pulses[control] = -1;
		}


		// Unplugs the controller: its controls go to rest and ActiveDevice is InputDevice.Null again.
		public static void HostDetachController()
		{
			Array.Clear(_controller.RawValues, 0, _controller.RawValues.Length);
			_pulses.Clear();
			_active = InputDevice.Null;
		}

		// Internals --------------------------------------------------------------------------------

		// Counts the engine's frames (on across Host.Reset); the first read in a frame ends the one-frame presses of the last.
		internal static int Frame
		{
			get
			{
				if (Time.frameCount != _engineFrame)
				{
					_engineFrame = Time.frameCount;
					_frame++;
					foreach (InputControlType control in _pulses.Keys.ToList())
					{
						if (_pulses[control] == -1) _pulses[control] = _frame;
						else { _controller.RawValues[(int)control] = 0; _pulses.Remove(control); }
					}
				}
				return _frame;
			}
		}

		internal static void Register(PlayerActionSet set)
		{
			if (!_updater)
			{
				// First use, or the host reset the world: start afresh with an updater kept across scenes.
				_sets.Clear();
				HostDetachController();
				_updater = new GameObject("InControl");
				_updater.AddComponent<InControlUpdater>();
				UnityEngine.Object.DontDestroyOnLoad(_updater);
			}
			_sets.Add(set);
		}

		internal static void UpdateSets()
		{
			foreach (InputControlType control in Enum.GetValues(typeof(InputControlType))) _controller.GetControl(control).Refresh();
			foreach (PlayerActionSet set in _sets.ToList()) set.Refresh();
		}

		// The first key, mouse button or controller control pressed this frame that the options allow.
		internal static BindingSource DetectNewInput(BindingListenOptions options, InputDevice device)
		{
			if (options.IncludeKeys)
				foreach (Key key in Enum.GetValues(typeof(Key)))
					if (key > Key.Control && KeyBindingSource.Codes(key).Any(Input.GetKeyDown))
						return new KeyBindingSource(key);
			if (options.IncludeMouseButtons)
				for (int button = 0; button < 3; button++)
					if (Input.GetMouseButtonDown(button))
						return new MouseBindingSource(Mouse.LeftButton + button);
			if (options.IncludeControllers && device != InputDevice.Null)
				foreach (InputControlType control in Enum.GetValues(typeof(InputControlType)))
					if (control != InputControlType.None && !InputDevice.IsAxis(control) && device.GetControl(control).WasPressed)
						return new DeviceBindingSource(control);
			// Escape always reaches OnBindingFound, so a controller rebind can be cancelled too.
			if (!options.IncludeKeys && KeyBindingSource.Codes(Key.Escape).Any(Input.GetKeyDown))
				return new KeyBindingSource(Key.Escape);
			return null;
		}
	}

	// Hidden updater: advances every action set once a frame even when no script reads it.
	public class InControlUpdater : MonoBehaviour
	{
		public void Update() { InputManager.UpdateSets(); }
	}

	// Stand-in for InControl's uGUI input module: the flags that turn the mouse off in controller mode.
	public class InControlInputModule : MonoBehaviour
	{
		public bool allowMouseInput = true;
		public bool focusOnMouseHover = true;
	}
}
