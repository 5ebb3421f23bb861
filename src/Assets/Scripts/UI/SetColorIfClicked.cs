/*
 * Switches a Button's normal color between two inspector colors.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetColorIfClicked : MonoBehaviour
{
	public Color ActiveColor;
	public Color InactiveColor;
	private Button _button;
	
	public  void  Awake (){
		_button = (Button) GetComponent(typeof(Button));
	}

    public void SetActiveColor (){
        // ColorBlock is a struct, so it is copied, changed and assigned back for the button to
        // pick up the new color.
        ColorBlock colorBlock = _button.colors;
        colorBlock.normalColor = ActiveColor;
        _button.colors = colorBlock;
    }

    public void SetInactiveColor()
    {
        ColorBlock colorBlock = _button.colors;
        colorBlock.normalColor = InactiveColor;
        _button.colors = colorBlock;
    }
}
