/*
 * Labels the reflections slider: 0 shows Off, exactly 1 shows Simple, and any other value, e.g. 2,
 * shows Fancy.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Text update.
/// </summary>
public class ReflectionsLabel : MonoBehaviour
{
	public Slider slider  ;
	private Text _text ;
	
	public  void  OnEnable (){
		UpdateValue();
	}

	public  void  UpdateValue (){
		if (!_text)
			_text = (Text) GetComponent(typeof(Text));
		
		string textval = string.Empty;
		if (slider.value == 0)
			textval += "Off";
		else if (slider.value == 1.0f)
			textval += "Simple";
		else
			textval += "Fancy";
		_text.text = textval;
	}
}
