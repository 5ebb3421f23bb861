/*
 * Ties a Slider, Toggle or Text to one PlayerPrefs key, chosen by PrefsType. OnEnable loads the
 * stored value into the control, keeping the control's current value as the default when the key
 * is missing. UpdateValue writes the control's value back under the same key.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Add this component to any Slider in the GUI system. It will automatically add a listener method to call a separate component's UpdateValue method.
/// </summary>

public class UIPlayerPrefsLink : MonoBehaviour
{
	public string PrefsString;
	public ValueType PrefsType = ValueType.Float;
	/// <summary>
	/// Scales the stored value for display: a stored 0.5 with Multiplier 100 shows as 50, and
	/// saving divides it back.
	/// </summary>
	public float Multiplier = 1.0f;
	public string StringValue = string.Empty;

	private Slider _slider ;
	private Toggle _toggle;
	private Text _text;

	public  void  OnEnable (){
		if (PrefsType == ValueType.Float)
		{
			_slider = (Slider) GetComponent(typeof(Slider));
			if (!_slider) Debug.Log("Error: Couldn't find Slider!");
			else _slider.value = PlayerPrefs.GetFloat(PrefsString, _slider.value) * Multiplier;
		}
		else if (PrefsType == ValueType.Int)
		{
			_slider = (Slider) GetComponent(typeof(Slider));
			if (!_slider) Debug.Log("Error: Couldn't find Slider!");
			else _slider.value = PlayerPrefs.GetInt(PrefsString, (int) _slider.value) * Multiplier;
		}
		else if (PrefsType == ValueType.Bool)
		{
			_toggle = (Toggle) GetComponent(typeof(Toggle));
			if (!_toggle) Debug.Log("Error: Couldn't find Toggle!");
			else _toggle.isOn = PlayerPrefsX.GetBool(PrefsString, _toggle.isOn);
		}
		else if (PrefsType == ValueType.String)
		{
			_text = (Text) GetComponent(typeof(Text));
			// Without a Text component nothing is loaded here, and UpdateValue then saves
			// StringValue instead.
			if (!_text) return;
			_text.text = PlayerPrefs.GetString(PrefsString, _text.text);
		}
	}
	
	public  void  UpdateValue (){
		if (PrefsType == ValueType.Float)
		{
			if (!_slider) _slider = (Slider) GetComponent(typeof(Slider));
			PlayerPrefs.SetFloat(PrefsString, _slider.value / Multiplier);
		}
		else if (PrefsType == ValueType.Int)
		{
			if (!_slider) _slider = (Slider) GetComponent(typeof(Slider));
			// Int values are truncated after dividing, e.g. slider 37 with Multiplier 10 saves 3.
			PlayerPrefs.SetInt(PrefsString, (int) (_slider.value / Multiplier));
		}
		else if (PrefsType == ValueType.Bool)
		{
			if (!_toggle) _toggle = (Toggle) GetComponent(typeof(Toggle));
			PlayerPrefsX.SetBool(PrefsString, _toggle.isOn);
		}
		else if (PrefsType == ValueType.String)
		{
			if (!_text) _text = (Text) GetComponent(typeof(Text));
			if (_text) StringValue = _text.text;
			PlayerPrefs.SetString(PrefsString, StringValue);
		}
	}
}
