// Stand-in for UnityEngine.UI (Unity UI, not shipped here): the widgets keep their values and raise their events when the host
// (or a script) changes them; nothing is drawn. The host drives them through onClick.Invoke(), text, value and isOn.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public struct ColorBlock
	{
		public Color normalColor { get; set; }
		public Color highlightedColor { get; set; }
		public Color pressedColor { get; set; }
		public Color disabledColor { get; set; }
		/// <summary>
		/// All four colours are white here, while Unity's default block uses grey shades for the
		/// highlighted, pressed and disabled states.
		/// </summary>
		public static ColorBlock defaultColorBlock => new ColorBlock { normalColor = Color.white, highlightedColor = Color.white, pressedColor = Color.white, disabledColor = Color.white };
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;
		public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;

		// Interactable unless a CanvasGroup above says otherwise.
		public virtual bool IsInteractable()
		{
			if (!interactable) return false;
			for (Transform t = transform; t != null; t = t.parent)
			{
				var g = t.GetComponent(typeof(CanvasGroup)) as CanvasGroup;
				// Every CanvasGroup up to the root counts here, while Unity stops climbing at a
				// group that has ignoreParentGroups set.
				if (g && !g.interactable) return false;
			}
			return true;
		}
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

		// A player's click: only an active, interactable button answers (stand-in only).
		public bool HostPress()
		{
			if (!IsActive() || !IsInteractable()) return false;
			onClick.Invoke();
			return true;
		}
	}

	public class InputField : Selectable
	{
		public class SubmitEvent : UnityEvent<string> { }
		public class OnChangeEvent : UnityEvent<string> { }
		string _text = "";

		public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
		public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
		public string text
		{
			get { return _text; }
			set { value = value ?? ""; if (value == _text) return; _text = value; onValueChanged.Invoke(value); }
		}
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }
		float _value;

		public float minValue { get; set; } = 0f;
		public float maxValue { get; set; } = 1f;
		public SliderEvent onValueChanged { get; set; } = new SliderEvent();
		public float value
		{
			get { return _value; }
			set
			{
				value = System.Math.Max(System.Math.Min(minValue, maxValue), System.Math.Min(System.Math.Max(minValue, maxValue), value));
				if (value == _value) return;
				_value = value; onValueChanged.Invoke(value);
			}
		}
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }
		bool _isOn = true;

		public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
		public bool isOn
		{
			get { return _isOn; }
			set { if (value == _isOn) return; _isOn = value; onValueChanged.Invoke(value); }
		}
	}

	public abstract class Graphic : UIBehaviour
	{
		public Color color { get; set; } = Color.white;
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		public Sprite sprite { get; set; }
	}

	public class Text : MaskableGraphic
	{
		public string text { get; set; } = "";
	}
}
