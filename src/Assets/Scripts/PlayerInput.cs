using System;
using UnityEngine;
using InControl;

// The local player's hands while jacked in: from Running the menus open by their actions, the equipped items work by
// their slot's key (L-Click, R-Click, 1-5, Shift, Space), Q, H or X hacks, and a click on a store or an info terminal in reach opens it.
[Serializable]
public class PlayerInput : Photon.MonoBehaviour
{
	public float ClickDistance = 5; // as MouseoverGUI's store and info crosshairs
	private static KeyCode[] SlotKeys = { KeyCode.Mouse0, KeyCode.Mouse1, KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3, KeyCode.Alpha4, KeyCode.Alpha5, KeyCode.LeftShift, KeyCode.Space };
	private InventoryControl _inventory;
	private bool _escapeMenuOpen; // as last seen: a confirmation's Back reopens the escape menu in the same frame

	public virtual void Awake()
	{
		_inventory = (InventoryControl)GetComponent(typeof(InventoryControl));
		enabled = photonView.isMine;
	}

	public virtual void Update()
	{
		GameStateMachine game = GameStateMachine.instance;
		BlackIceCharacterActions actions = ControlManager.instance.actions;
		bool escapeMenuWasOpen = _escapeMenuOpen;
		_escapeMenuOpen = GUISelector.instance.EscapeMenuGUI.gameObject.activeSelf;
		if (escapeMenuWasOpen && game.getstate() == GameState.EscapeMenu && (actions.Menu.WasPressed || actions.Back.WasPressed))
		{
			GUISelector.instance.CloseCurrent();
			game.setstate_running();
		}
		if (game.getstate() == GameState.PlayerList && !Input.GetKey(KeyCode.Tab))
			game.setstate_running();
		if (game.getstate() != GameState.Running || Time.time < game.NextInputTime)
			return;

		if (actions.Menu.WasPressed)
			game.setstate_escapemenu();
		else if (Input.GetKey(KeyCode.Tab))
			game.setstate_playerlist();
		else if (actions.Inventory.WasPressed)
			game.setstate_inventory();
		else if (actions.Talents.WasPressed)
			game.setstate_leveling();
		else if (actions.Achievements.WasPressed)
			game.setstate_achievements();
		else if (!(Input.GetKeyDown(KeyCode.Mouse0) && OpenUnderCrosshair()))
		{
			if (Input.GetKeyDown(KeyCode.Q) || Input.GetKeyDown(KeyCode.H) || InputManager.ActiveDevice.GetControl(InputControlType.Action3).WasPressed)
				_inventory.TryHack();
			for (int i = 0; i < SlotKeys.Length; i++)
				if (Input.GetKey(SlotKeys[i]))
					_inventory.TryItemAbility((EquipmentSlot)i);
				else if (Input.GetKeyUp(SlotKeys[i]))
					_inventory.TryButtonUp((EquipmentSlot)i);
		}
	}

	// while Tab is held: the players (PlayerListManager holds them as its children)
	public virtual void OnGUI()
	{
		if (GameStateMachine.instance.getstate() != GameState.PlayerList)
			return;
		float y = 100;
		GUI.Box(new Rect(Screen.width / 2 - 150, y, 300, 30), "Players");
		foreach (Transform player in PlayerListManager.instance.transform)
			GUI.Label(new Rect(Screen.width / 2 - 140, y += 25, 280, 20), player.name);
	}

	// "Left click to shop!": the store, or the info terminal, the crosshair rests on
	protected virtual bool OpenUnderCrosshair()
	{
		RaycastHit hit;
		if (!Physics.Raycast(_inventory.GetAim(), out hit, ClickDistance) || !hit.transform.CompareTag("Hackable") || !hit.transform.parent)
			return false;
		InfoTerminalManager terminal = (InfoTerminalManager)hit.transform.GetComponent(typeof(InfoTerminalManager));
		BuildingManager building = (BuildingManager)hit.transform.parent.GetComponent(typeof(BuildingManager));
		if (terminal)
			terminal.OpenInfo();
		else if (building is StoreBuilding)
			building.OpenStore();
		else
			return false;
		return true;
	}
}
