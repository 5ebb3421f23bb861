// Stand-in for InControl's PlayerAction, PlayerTwoAxisAction and PlayerActionSet (InControl, not shipped here): named actions with bindings, rebinding by listening, bindings saved as a string.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using UnityEngine;

namespace InControl
{
	public class PlayerAction : InputControlBase
	{
		readonly List<BindingSource> _bindings = new List<BindingSource>();
		readonly List<BindingSource> _defaults = new List<BindingSource>();
		internal bool Suppressed;

		public string Name { get; private set; }
		public PlayerActionSet Owner { get; private set; }
		public BindingListenOptions ListenOptions;
		public ReadOnlyCollection<BindingSource> Bindings { get { return _bindings.AsReadOnly(); } }

		public PlayerAction(string name, PlayerActionSet owner)
		{
			Name = name;
			Owner = owner;
			owner.Add(this);
		}

		public void AddDefaultBinding(params Key[] keys) { AddDefaultBinding(new KeyBindingSource(keys)); }
		public void AddDefaultBinding(Mouse control) { AddDefaultBinding(new MouseBindingSource(control)); }
		public void AddDefaultBinding(InputControlType control) { AddDefaultBinding(new DeviceBindingSource(control)); }
		public void AddDefaultBinding(BindingSource binding)
		{
			if (!_defaults.Contains(binding)) _defaults.Add(binding);
			AddBinding(binding);
		}

		public bool HasBinding(BindingSource binding) { return _bindings.Contains(binding); }

		public bool AddBinding(BindingSource binding)
		{
			if (binding == null || HasBinding(binding)) return false;
			_bindings.Add(binding);
			return true;
		}

		public bool RemoveBinding(BindingSource binding) { return _bindings.Remove(binding); }
		public void ClearBindings() { _bindings.Clear(); }
		public void ResetBindings() { _bindings.Clear(); _bindings.AddRange(_defaults); }

		public void ListenForBinding() { Owner.Listening = this; Owner.ListenFrame = InputManager.Frame; }

		public void StopListeningForBinding()
		{
			if (Owner.Listening == this) Owner.StopListening();
		}

		internal override float ReadRaw()
		{
			Owner.Refresh();
			if (!Owner.Enabled || Owner.Listening != null) return 0;
			InputDevice device = Owner.Device ?? InputManager.ActiveDevice;
			float value = 0;
			BindingSource strongest = null;
			foreach (BindingSource binding in _bindings)
			{
				float v = binding.GetValue(device);
				if (Math.Abs(v) > Math.Abs(value)) { value = v; strongest = binding; }
			}
			if (Suppressed)
			{
				if (Math.Abs(value) >= Threshold) return 0;
				Suppressed = false;
			}
			if (strongest != null && Math.Abs(value) >= Threshold && Math.Abs(LastValueRaw) < Threshold)
				Owner.LastInputType = strongest.BindingSourceType;
			LastValueRaw = value;
			return value;
		}

		float LastValueRaw;
	}

	public class PlayerTwoAxisAction
	{
		readonly PlayerAction _negX, _posX, _negY, _posY;

		internal PlayerTwoAxisAction(PlayerAction negativeX, PlayerAction positiveX, PlayerAction negativeY, PlayerAction positiveY)
		{
			_negX = negativeX; _posX = positiveX; _negY = negativeY; _posY = positiveY;
		}

		public float X { get { return _posX.Value - _negX.Value; } }
		public float Y { get { return _posY.Value - _negY.Value; } }
	}

	public abstract class PlayerActionSet
	{
		readonly List<PlayerAction> _actions = new List<PlayerAction>();
		int _frame = -1;
		internal PlayerAction Listening;
		internal int ListenFrame;

		public InputDevice Device;
		public bool Enabled = true;
		public BindingListenOptions ListenOptions = new BindingListenOptions();
		public BindingSourceType LastInputType { get; internal set; }
		public ReadOnlyCollection<PlayerAction> Actions { get { return _actions.AsReadOnly(); } }

		protected PlayerActionSet() { InputManager.Register(this); }

		protected PlayerAction CreatePlayerAction(string name) { return new PlayerAction(name, this); }

		protected PlayerTwoAxisAction CreateTwoAxisPlayerAction(PlayerAction negativeXAction, PlayerAction positiveXAction, PlayerAction negativeYAction, PlayerAction positiveYAction)
		{
			return new PlayerTwoAxisAction(negativeXAction, positiveXAction, negativeYAction, positiveYAction);
		}

		internal void Add(PlayerAction action) { _actions.Add(action); }

		public PlayerAction this[string actionName] { get { return _actions.FirstOrDefault(a => a.Name == actionName); } }

		public void Reset() { foreach (PlayerAction action in _actions) action.ResetBindings(); }

		// One line per action: its name, then its bindings, separated by tabs.
		public string Save()
		{
			// This stub writes readable text, one tab-separated line per action; InControl's Save
			// returns a Base64-encoded binary string, so data saved by one does not load in the
			// other.
			var text = new StringBuilder();
			foreach (PlayerAction action in _actions)
				text.Append(action.Name).Append(string.Concat(action.Bindings.Select(b => "\t" + b.Save()))).Append('\n');
			return text.ToString();
		}

		public void Load(string data)
		{
			// Reads only the tab format that Save writes here, not InControl's Base64 data.
			if (string.IsNullOrEmpty(data)) return;
			foreach (string line in data.Split('\n'))
			{
				string[] parts = line.Split('\t');
				PlayerAction action = this[parts[0]];
				if (action == null) continue;
				action.ClearBindings();
				foreach (string part in parts.Skip(1))
				{
					try { action.AddBinding(BindingSource.Load(part)); }
					catch (ArgumentException) { }
				}
			}
		}

		internal void StopListening()
		{
			Listening = null;
			foreach (PlayerAction action in _actions) action.Suppressed = true; // the key that ended it doesn't also fire an action
		}

		// Once a frame: take a new binding if listening, then update every action.
		internal void Refresh()
		{
			int frame = InputManager.Frame;
			if (frame == _frame) return;
			_frame = frame;
			if (Listening != null && frame > ListenFrame) Listen(Listening); // not the input that started it
			foreach (PlayerAction action in _actions) action.Refresh();
		}

		void Listen(PlayerAction action)
		{
			BindingListenOptions options = action.ListenOptions ?? ListenOptions;
			BindingSource found = InputManager.DetectNewInput(options, Device ?? InputManager.ActiveDevice);
			if (found == null) return;
			if (options.OnBindingFound != null && !options.OnBindingFound(action, found)) return;
			if (Listening != action || (found.BindingSourceType == BindingSourceType.KeyBindingSource && !options.IncludeKeys)) return;
			if (action.HasBinding(found))
			{
				if (options.OnBindingRejected != null) options.OnBindingRejected(action, found, BindingSourceRejectionType.DuplicateBindingOnAction);
				return;
			}
			foreach (PlayerAction other in _actions.Where(a => a != action && a.HasBinding(found)).ToList())
			{
				if (options.UnsetDuplicateBindingsOnSet) other.RemoveBinding(found);
				else if (!options.AllowDuplicateBindingsPerSet)
				{
					if (options.OnBindingRejected != null) options.OnBindingRejected(action, found, BindingSourceRejectionType.DuplicateBindingOnActionSet);
					return;
				}
			}
			if (options.MaxAllowedBindings > 0)
				while (action.Bindings.Count >= options.MaxAllowedBindings) action.RemoveBinding(action.Bindings[0]);
			action.AddBinding(found);
			StopListening();
			if (options.OnBindingAdded != null) options.OnBindingAdded(action, found);
		}
	}
}
