using UnityEngine;

// IMPORTANT these should only be used with screens that are controllable
// (otherwise LT and RT will only switch tabs, powerful scripts, use caution)

// different screens, triggers to switch between them on LT and RT
public class TabControllerUGUI : MonoBehaviour
{
	public Animator ScreenToLeft;
	public Animator ScreenToRight;
	
	public PanelManager ThisPanelManager;

	public  void  Update (){

		// If both tabs are pressed in one frame, the right switch runs last.
		if (ControlManager.instance.actions.TabLeft.WasPressed)
			SwitchLeft();

		if (ControlManager.instance.actions.TabRight.WasPressed)
			SwitchRight();
	}

	public  void  SwitchLeft (){
		// Close the current panel before the neighbour opens.
		ThisPanelManager.CloseCurrent();
		ThisPanelManager.OpenPanel(ScreenToLeft);
	}

	public  void  SwitchRight (){
		ThisPanelManager.CloseCurrent();
		ThisPanelManager.OpenPanel(ScreenToRight);
	}
}
