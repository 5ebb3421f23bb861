/*
 * Shows a linked slider's scaled value on the attached Text, or a toggle's state; unlike its base,
 * it never reads PlayerPrefs.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

[Serializable]
public class LabelCitySize : LabelFromPlayerPrefs {

    public override void UpdateValue ()
    {
        if (!_text)
            _text = (Text)this.GetComponent(typeof(Text));
		
        if (slider)
        {
            float val = slider.value * multiplier;
			
            // A scaled value of exactly 25 (for example slider 5 with multiplier 5) displays
            // "Infinite" instead of the number.
            if (val == 25)
                _text.text = "Infinite";
            else
                _text.text = (slider.value * multiplier).ToString();
        }
        else if (toggle)
            _text.text = toggle.isOn.ToString();
    }
}
