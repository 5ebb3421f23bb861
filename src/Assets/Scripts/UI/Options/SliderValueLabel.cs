/*
 * Copies the watched slider's value into this object's Text, and does nothing until Start has
 * cached that Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderValueLabel : MonoBehaviour
{
	private Text _text ;
	public Slider SliderToWatch  ;
	
	public  void  Start (){
		_text = (Text) GetComponent(typeof(Text));
    }

	public  void  UpdateSliderLabel (){
		if (_text)
		    _text.text = SliderToWatch.value.ToString();
	}
}
