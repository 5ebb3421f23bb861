/*
 * Handles input on the options panel. Back closes the panel and returns to running or to the main
 * menu, while the inventory, achievements and talents keys close it and switch game state. Every
 * exit saves PlayerPrefs first.
 */
using UnityEngine;
using InControl;

/// OPTIONS GUI
public class OptionsUGUI : MonoBehaviour
{
	public  void  Update (){
		if (ControlManager.instance.actions.Back.WasPressed) {
			ReturnToRunning();
		}
		else if (ControlManager.instance.actions.Inventory.WasPressed) {
			if (GameStateMachine.instance) {
				ExitGracefully();
				GameStateMachine.instance.setstate_inventory();
			}
		}
		else if (ControlManager.instance.actions.Achievements.WasPressed) {
			if (GameStateMachine.instance) {
				ExitGracefully();
				GameStateMachine.instance.setstate_achievements();
			}
		}
		else if (ControlManager.instance.actions.Talents.WasPressed) {
			if (GameStateMachine.instance) {
				ExitGracefully();
				GameStateMachine.instance.setstate_leveling();
			}
		}
	}

	private  void  ExitGracefully (){
		PlayerPrefs.Save();
		if (GUISelector.instance)
			GUISelector.instance.CloseCurrent();
	}

	public void  ReturnToRunning (){
		ExitGracefully();
		if (GameStateMachine.instance)
			GameStateMachine.instance.setstate_running();
		if (MainMenuGUISelector.instance)
			MainMenuGUISelector.instance.setstate_main();
	}
}
