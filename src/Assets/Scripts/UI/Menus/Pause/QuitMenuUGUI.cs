/*
 * Handles the pause-menu quit panel. Back reopens PreviousState, and when AllowShortcuts is on,
 * the running, inventory and achievements actions close the panel and switch game state; the
 * talents action switches to leveling without closing it. QuitGame saves, disconnects from Photon
 * and exits the application.
 */
using UnityEngine;

/// <summary>
/// Quit menu.
/// </summary>
public class QuitMenuUGUI : MonoBehaviour
{
	public bool AllowShortcuts = false;
	public Animator PreviousState;

	public  void  Update (){
		if (ControlManager.instance.actions.Back.WasPressed)
		{
			GUISelector.instance.OpenPanel(PreviousState);
			return;
		}
		
		if(!AllowShortcuts)
			return;
		
		if (ControlManager.instance.actions.Menu.WasPressed) {
			GUISelector.instance.CloseCurrent();
			GameStateMachine.instance.setstate_running();
		}
		else if (ControlManager.instance.actions.Inventory.WasPressed) {
			GUISelector.instance.CloseCurrent();
			GameStateMachine.instance.setstate_inventory();
		}
		else if (ControlManager.instance.actions.Achievements.WasPressed) {
			GUISelector.instance.CloseCurrent();
			GameStateMachine.instance.setstate_achievements();
		}
		else if (ControlManager.instance.actions.Talents.WasPressed)
			GameStateMachine.instance.setstate_leveling();
	}

	public  void  QuitGame (){
		QuitGameCoroutine();
	}

	void  QuitGameCoroutine (){
		bool hardcore = PlayerPrefsX.GetBool("Hardcore");

		InventoryControl inventory = GameStateMachine.instance.GetInventory();
		bool isDead = false;
		if (inventory && inventory.IsDead())
			isDead = true;

		// Saving is skipped only when Hardcore is set and the inventory reports death; a missing
		// inventory counts as alive.
		if(!hardcore || !isDead) // if hardcore and dead, don't save
			PlayerSaveManager.instance.SaveGame();

		PhotonNetwork.Disconnect();
		Application.Quit();
	}
}
