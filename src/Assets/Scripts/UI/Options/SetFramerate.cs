using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Applies the slider value as the target frame rate.
/// </summary>
public class SetFramerate : MonoBehaviour
{
	private Slider _slider  ;
	
	public  void  OnEnable (){
		UpdateValue();
	}

	public  void  UpdateValue (){
		if (!_slider)
			_slider = (Slider) GetComponent(typeof(Slider));
		// The cast truncates, so 59.9 becomes 59. This also runs on enable.
		Application.targetFrameRate = (int) _slider.value;
	}
}
