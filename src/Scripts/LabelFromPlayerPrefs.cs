/*
 * Fills the attached Text from the first available source each time the object is enabled: a
 * linked slider scaled by multiplier, a linked toggle's on state, or a PlayerPrefs entry read as a
 * string or an int.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

[Serializable]
public class LabelFromPlayerPrefs : MonoBehaviour {
	
	public bool isInt;
	public Slider slider;
	public Toggle toggle;
	public float multiplier = 1f;
	public string PrefsString = string.Empty;
	public string DefaultStringValue = string.Empty;
	public int DefaultIntValue;
	/// <summary>
	/// Looked up lazily on the first UpdateValue call and reused afterwards.
	/// </summary>
	protected Text _text;
	
	public virtual void OnEnable ()
	{
		UpdateValue();
	}
	
	
	
	
	public virtual void UpdateValue()
	{
		if (!_text)
			_text = (Text)this.GetComponent (typeof (Text));

        // Slider takes precedence over toggle, and both take precedence over PlayerPrefs.
        if (slider)
            _text.text = (slider.value * multiplier).ToString();
        else if(toggle)
            _text.text = toggle.isOn.ToString();
		else if (!isInt && !string.IsNullOrEmpty(PrefsString))
			_text.text = PlayerPrefs.GetString (PrefsString, DefaultStringValue);
		else if (isInt)
			_text.text = PlayerPrefs.GetInt(PrefsString, DefaultIntValue).ToString();

	}
	
}
