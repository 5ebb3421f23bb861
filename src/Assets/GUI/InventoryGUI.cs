/*
 * Draws the inventory screen and a smaller equipped-items bar with Unity's immediate-mode GUI, and
 * moves items between slots by mouse drag and drop. OnGUI draws the deck, stats and shortcut
 * windows only in the Inventory state when no controller is in use. In the Running or Chat state
 * it draws just the equipped-items window. A mouse press over a slot takes the item out of the
 * inventory into PickedUpItem and records its origin in ItemLastPosition. A release over a slot
 * tries to place it there, and a failed placement, sort, mode change or screen exit puts it back
 * through RestorePickedUpItem.
 */
using UnityEngine;

[System.Serializable]
public class InventoryGUI : MonoBehaviour {
		
	/// <summary>
	/// Player and inventory are filled by SetupLinks, and OnGUI keeps retrying until Player is set,
	/// so the drawing code below expects both to be present.
	/// </summary>
	private Transform Player = null;
	private InventoryControl inventory = null;
	private GUISkin skin;
	
	/// <summary>
	/// Slots are drawn at _buttonWidth - 19 = 45 pixels square, so each grid column and row step is
	/// 45 pixels rather than 64.
	/// </summary>
	private int _buttonWidth = 64;
	private int _buttonHeight = 64;
	private string _toolTip = string.Empty;
	/// <summary>
	/// Holds the tooltip grabbed while Compare is held, and is filled only when empty, so the first
	/// slot hovered keeps its text until Update clears it on release.
	/// </summary>
	private string _compareToolTip = string.Empty;

	/// <summary>
	/// Window IDs go to GUI.Window and are compared with _focusedWindow in SetToolTip, so every
	/// window needs a distinct ID.
	/// </summary>
	private int INVENTORY_WINDOW_ID = 1;
	private Rect _inventoryWindowRect = new Rect(10, 10, 435, 410);
	private int _inventoryColumns = 9;
	private bool _delete = false;
	
	private int AFFIX_WINDOW_ID = 2;
	private Rect _affixWindowRect = new Rect(10 + 8*64, 10, 250, 100);
	private bool _maximizeAffixWindow = true;
	private Vector2 _affixScroll = Vector2.zero;
	
	private int ABILITY_WINDOW_ID = 3;
	private Rect _abilityWindowRect = new Rect(260, 1200, 435, 95);

	private int RETURN_WINDOW_ID = 10;
	/// <summary>
	/// Starts at 10x10 and relies on GUILayout.Window growing the rect to fit its buttons.
	/// </summary>
	private Rect _returnWindowRect = new Rect(10, 1200, 10, 10);
	
	/// <summary>
	/// While non-null, the held item has been removed from its slot, so it has to be placed,
	/// restored or dropped or it leaves the inventory.
	/// </summary>
	private Item PickedUpItem = null;
	private ItemPosition ItemLastPosition;
	
	private int _focusedWindow = -1;
	
	private bool _haveDisplayedPayloadHint = false;
	private bool _haveDisplayedIcebreakerHint = false;
	private bool _haveDisplayedMinionHint = false;
	private bool _haveDisplayedAbilityHint = false;
	
	
	virtual public void Start ()
	{
		SetupLinks();
	}
	
	virtual public void SetupLinks() {
		if (GameStateMachine.instance == null)
			return;
		Player = GameStateMachine.instance.GetPlayer();
		inventory = GameStateMachine.instance.GetInventory();
	}
	
	virtual public void Update() {
		// Clearing on release lets the next Compare press capture a fresh tooltip.
		if (ControlManager.instance.actions.Compare.IsPressed == false)
			_compareToolTip = string.Empty;
	}
	
	virtual public void OnGUI () {
		if (GameStateMachine.instance == null)
			return;
		// Waits until the state machine can supply the player, skipping drawing for this call.
		if (Player == null) {
			SetupLinks();
			return;
		}
		GameState state = GameStateMachine.instance.getstate();
		
		if ( (state == GameState.Inventory) && (InputSwitcher.UsingController == false) )
		{
			
			var device = InControl.InputManager.ActiveDevice;
			
			if (skin == null)
				skin = PrefabContainer.instance.getSolidSkin();
			if (skin != null)
				GUI.skin = skin;
			
			// Each state change returns at once, so no windows are drawn on the same pass after
			// leaving the screen.
			if ( (ControlManager.instance.actions.Back.WasPressed || (ControlManager.instance.actions.Inventory.WasPressed)) ) 
			{
				LeaveScreen();
				return;
			}
				
			if (ControlManager.instance.actions.Talents.WasPressed ) {
				GameStateMachine.instance.setstate_leveling();
				return;
			}

			if (ControlManager.instance.actions.Achievements.WasPressed ) {
				GameStateMachine.instance.setstate_achievements();
				return;
			}
			
			// A held item is drawn under the cursor in place of the tooltips.
			if (PickedUpItem != null)
				GUIHelper.DisplayPickedUpItem(PickedUpItem);
			else
				GUIHelper.DisplayToolTips(_toolTip, _compareToolTip);
		
			GUI.backgroundColor = Color.cyan;
			// Runs before the windows are drawn so that SetToolTip, inside each window callback,
			// can tell which window is under the mouse.
			SetFocusedWindow();
			GUI.BeginGroup(_inventoryWindowRect);
			// The rect that GUI.Window returns after dragging is clamped and stored, so the new
			// position carries into the next frame.
			_inventoryWindowRect = GUIHelper.ClampToScreen(GUI.Window(INVENTORY_WINDOW_ID, _inventoryWindowRect, InventoryWindow, "Deck (Equipped Ware)"));
			GUI.EndGroup();
		
			GUI.BeginGroup(_abilityWindowRect);
			_abilityWindowRect = GUIHelper.ClampToScreen(GUI.Window (ABILITY_WINDOW_ID, _abilityWindowRect, AbilityWindow, "Equipped Ware"));
			GUI.EndGroup();
			
			_affixWindowRect = GUIHelper.ClampToScreen(GUILayout.Window(AFFIX_WINDOW_ID, _affixWindowRect, AffixWindow, "Total Stats"));
			
			_returnWindowRect = GUIHelper.ClampToScreen(GUILayout.Window(RETURN_WINDOW_ID, _returnWindowRect, ReturnWindow, "Shortcuts"));
		}
		
		if (
			(state == GameState.Running) || (state == GameState.Chat))
		{
			// The "Display GUI" player preference can hide the in-game bar, and it defaults to
			// shown.
			if (PlayerPrefsX.GetBool("Display GUI", true) == false)
				return;
			
			if (skin == null)
				skin = PrefabContainer.instance.getSolidSkin();
			if (skin != null)
				GUI.skin = skin;

			GUI.BeginGroup(_abilityWindowRect);
			_abilityWindowRect = GUIHelper.ClampToScreen(GUI.Window(ABILITY_WINDOW_ID, _abilityWindowRect, AbilityWindow, "Equipped Ware"));
			GUI.EndGroup();
		}
	}
	
	virtual public void SetFocusedWindow () {
		_focusedWindow = -1; //Neither inventory nor ability window focused.
		// The inventory window is tested first, so it wins where the two rects overlap.
		if (_inventoryWindowRect.Contains(Event.current.mousePosition))
			_focusedWindow = INVENTORY_WINDOW_ID;
		else if (_abilityWindowRect.Contains(Event.current.mousePosition))
			_focusedWindow = ABILITY_WINDOW_ID;
	}
		
	/// <summary>
	/// Draws one slot per Equipment entry in a single row, with a label below that shows the slot
	/// name or the remaining cooldown. Both InventoryWindow and AbilityWindow call it, so equipment
	/// can be picked up and dropped from either window.
	/// </summary>
	private void DisplayDeckItems ()
	{
		GUI.backgroundColor = Color.cyan;
		for (int i = 0; i < inventory.Equipment.Length; i ++)
		{
			Item item = inventory.Equipment[i];
			Texture2D icon = null;
			string tooltip = string.Empty; 
			// The label defaults to the slot name and is replaced by the remaining seconds while
			// the item is cooling down.
			string cooldown = inventory.GetEquipmentSlotName((EquipmentSlot) i);;
			

			if (item != null)
			{
				GUI.backgroundColor = GUIHelper.TintByRarity(item);
				icon = item.getIcon();
				tooltip = item.ToolTip();
			}
			else
			{
				GUI.backgroundColor = Color.clear;
				icon = PrefabContainer.instance.getIcon(0);
			}
			
			// Slot i sits at x = 45 * i + 15, for example slot 2 at x = 105, y = 20.
			Rect rect = new Rect(((_buttonWidth - 19) * i) + 15, 20, (_buttonWidth - 19), (_buttonWidth - 19));
			bool pressed = GUI.Button (rect, new GUIContent(icon, tooltip));
			// Active items get an extra icon drawn over their slot, 4 pixels to the right.
			if ( (item != null) && (item.isActive() ))
				GUI.Label(new Rect((rect.xMin + 4), (rect.yMin), (_buttonWidth - 19), (_buttonWidth - 19)), new GUIContent(PrefabContainer.instance.getIcon(24)));
			
			if (rect.Contains(Event.current.mousePosition))
			{
				// Input.GetMouseButtonDown stays true for the whole frame while OnGUI may run
				// several times, and the null test stops a second pickup once an item is held.
				if (Input.GetMouseButtonDown(0) && PickedUpItem == null)
				{
					PickedUpItem = inventory.PickUpEquippedItem(i);
					ItemLastPosition = new ItemPosition(ItemOrigin.Equipment, i);
					SoundManager.Play(PrefabContainer.instance.getInventoryMoveSound());
				}
				if (Input.GetMouseButtonUp(0) && PickedUpItem != null)
				{
					// EquipItem gets the origin so it can handle the item's source; if it refuses,
					// the item goes back to where it came from and an error sound plays.
					if (inventory.EquipItem(PickedUpItem, (EquipmentSlot) i, ItemLastPosition))
					{
						PickedUpItem = null;
						SoundManager.Play(PrefabContainer.instance.getInventoryMoveSound());
					}
					else
					{
						RestorePickedUpItem();
						SoundManager.Play(PrefabContainer.instance.getGUIErrorSound());
					}
				}
				// A right click sends the equipped item straight to the main inventory, and it is
				// restored to its slot if AddItem refuses it.
				if (Input.GetMouseButtonDown(1) && PickedUpItem == null)
				{
					PickedUpItem = inventory.PickUpEquippedItem(i);
					if (inventory.AddItem(PickedUpItem))
					{
						PickedUpItem = null;
						SoundManager.Play(PrefabContainer.instance.getInventoryMoveSound());
					}
					else
					{
						RestorePickedUpItem();
						SoundManager.Play(PrefabContainer.instance.getGUIErrorSound());
					}
				}
			
				
				if (ControlManager.instance.actions.Compare.IsPressed && _compareToolTip == string.Empty)
					_compareToolTip = GUI.tooltip;
			
			}
			
			float ratio = 0;
			float remaining = 0;
			if (item != null)
			{
				// ratio is the unfinished fraction of the cooldown, and the overlay covers that
				// fraction at the bottom of the slot. For example, ratio 0.25 on a 45-pixel slot
				// gives a 11.25-pixel overlay starting 33.75 pixels down. Items with cooldowns of
				// 0.1 s or less get no overlay.
				ratio = 1 - (item.getCooldownRatio());
				remaining = item.getCooldownRemaining();
				if ( (ratio > 0) && (item.getCooldown() > 0.1f) )
				{
					// Rounds to one decimal place, so 2.345 becomes 23.45, then 23, then 2.3.
					remaining = Mathf.Round(remaining * 10) / 10;
					cooldown = remaining.ToString();
					GUI.DrawTextureWithTexCoords(new Rect(rect.xMin, rect.yMin + (rect.height * (1-ratio)), rect.width, rect.height * ratio),
						PrefabContainer.instance.getCooldownOverlayTexture(),
						new Rect(rect.xMin, rect.yMin, 1,1));
				}
			}
		
			// The label style is shared through GUI.skin, so its alignment is saved and restored
			// to leave other labels unchanged.
			TextAnchor tempAnchor = GUI.skin.label.alignment;
			GUI.skin.label.alignment = TextAnchor.MiddleCenter;
			GUI.Label(new Rect(((_buttonWidth - 19) * i) + 15, 45 + 18, (_buttonWidth - 19), 30), cooldown);
			GUI.skin.label.alignment = tempAnchor;
			
		
		}
	}
	
	void InventoryWindow(int id)
	{
		if (skin != null)
			GUI.skin = skin;
		GUI.backgroundColor = Color.cyan;
		// Sets the drawing order of this window relative to the others, which use 6 and 10.
		GUI.depth = 5;
		DisplayDeckItems();
		
		
		GUI.backgroundColor = Color.cyan;
		
		GUI.Label(new Rect(15, 85, 200, 25), "Bitcreds: " + inventory.GetCredits());
		
		GUI.Label(new Rect(15, 110, 100, 25), "Inventory");
		
		if (GUI.Button(new Rect(320, 110, 100, 20), "Sort Inventory"))
		{
			// The held item is put back first so it is in a slot before the sort runs.
			RestorePickedUpItem();
			inventory.SortInventory();
			SoundManager.Play(PrefabContainer.instance.getInventoryMoveSound());
		}
		
		// In delete mode a left press on an inventory slot destroys the item instead of picking it
		// up.
		if (_delete)
		{
			GUI.backgroundColor = Color.red;
			if (GUI.Button(new Rect(250, 360, 170, 20), "Deleting! Click to return"))			
			{
				RestorePickedUpItem();
				_delete = false;
				SoundManager.Play(PrefabContainer.instance.getInventoryMoveSound());
			}
			GUI.backgroundColor = Color.cyan;
		}
		else if (GUI.Button(new Rect(250, 360, 170, 20), "Delete Items"))			
		{
			RestorePickedUpItem();
			_delete = true;
			SoundManager.Play(PrefabContainer.instance.getDeleteSound(), 1, 0.5f);
		}
		
		GUI.Label(new Rect(15, 355, 170, 25), "Hold shift to grab a tooltip");
		
		
		DropButton();
		
		for (int i = 0; i < inventory.MainInventory.Length; i ++)
		{
			// Lays out the inventory in rows of _inventoryColumns. For example, i = 20 gives row
			// 2, column 2, drawn at (105, 220).
			float y = Mathf.Floor(i / _inventoryColumns);
			float x = (i - (y * _inventoryColumns));
		
			Item item = inventory.MainInventory[i];
			Texture2D icon = null;
			string tooltip = string.Empty;
			if (item != null)
			{
				GUI.backgroundColor = GUIHelper.TintByRarity(item);
				icon = item.getIcon();
				tooltip = item.ToolTip();
			}
			else
			{
				GUI.backgroundColor = Color.clear;
				icon = PrefabContainer.instance.getIcon(0);
			}


			Rect rect = new Rect((_buttonWidth - 19) * x + 15,(_buttonHeight - 19) * y + 130,(_buttonWidth - 19),(_buttonHeight - 19));
			bool pressed = GUI.Button(rect, new GUIContent(icon, tooltip));
			if (rect.Contains(Event.current.mousePosition))
			{
				if (_delete && Input.GetMouseButtonDown(0) && PickedUpItem == null)
				{
					// The item is taken out and the reference dropped, which removes it; no origin
					// is recorded because nothing will be restored.
					PickedUpItem = inventory.PickUpInventoryItem(i);
					PickedUpItem = null;
					SoundManager.Play(PrefabContainer.instance.getDeleteSound(), 1, 0.5f);
				}
				else if (Input.GetMouseButtonDown(0) && PickedUpItem == null)
				{
					PickedUpItem = inventory.PickUpInventoryItem(i);
					ItemLastPosition = new ItemPosition(ItemOrigin.Inventory, i);
					SoundManager.Play(PrefabContainer.instance.getInventoryMoveSound());
				}
				if (Input.GetMouseButtonUp(0) && PickedUpItem != null)
				{
					// Places the item at slot i given its origin, and restores it on failure.
					if (inventory.AddItem(PickedUpItem, i, ItemLastPosition))
					{
						PickedUpItem = null;
						SoundManager.Play(PrefabContainer.instance.getInventoryMoveSound());
					}
					else
					{
						SoundManager.Play(PrefabContainer.instance.getGUIErrorSound());
						RestorePickedUpItem();
					}
				}
				
				if (ControlManager.instance.actions.Compare.IsPressed && _compareToolTip == string.Empty)
					_compareToolTip = GUI.tooltip;
					
			}
		}
		
		SetToolTip(id);
		
		// Dragging by the 20-pixel title strip comes first, then the whole window is made
		// draggable.
		GUI.DragWindow(new Rect(0,0, 100000, 20));
		GUI.DragWindow();
	}
	
	/// <summary>
	/// Releasing a held item over this slot spawns a networked powerup at the player's position and
	/// hands the item to its NetworkLootCubeManager. PickedUpItem is then cleared, so the item no
	/// longer belongs to the inventory.
	/// </summary>
	private void DropButton ()
	{
	
		GUI.Label(new Rect(15, 370, 170, 25), "Drag an item here to drop it: ");
		
		Rect rect = new Rect(175, 355, _buttonWidth - 19, _buttonHeight - 19);
		Texture2D icon = PrefabContainer.instance.getIcon(0);
		
		bool pressed = GUI.Button(rect, new GUIContent(icon, "Drag item here to drop it"));
		
		
		if (rect.Contains(Event.current.mousePosition) && Input.GetMouseButtonUp(0) && PickedUpItem != null)
		{
			GameObject powerup = SpawnManager.NetworkSpawn(PrefabContainer.instance.getPowerup(3), Player.transform.position, Quaternion.identity);
			NetworkLootCubeManager loot_cube = (NetworkLootCubeManager) powerup.GetComponent(typeof (NetworkLootCubeManager));
			loot_cube.setItem(PickedUpItem);
			PickedUpItem = null;
		}
		
	}
	
	/// <summary>
	/// Draws the same deck row as the inventory window, and is the only window shown during play.
	/// </summary>
	void AbilityWindow (int id) {
		if (skin != null)
			GUI.skin = skin;
		GUI.backgroundColor = Color.cyan;
		GUI.depth = 6;
		DisplayDeckItems();
		SetToolTip(id);
		GUI.DragWindow(new Rect(0,0, 100000, 20));
	}
	
	void AffixWindow (int id) {
		if (skin != null)
			GUI.skin = skin;
		GUI.backgroundColor = Color.cyan;
		GUI.depth = 6;
		
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (_maximizeAffixWindow)
		{
			if (GUILayout.Button(" - "))
			{
				_maximizeAffixWindow = false;
				// Shrinks the stored rect to title height, and GUILayout.Window grows it to fit
				// the content again once expanded.
				_affixWindowRect.height = 20;
			}
		}
		else if (GUILayout.Button("Expand"))
			_maximizeAffixWindow = true;
		GUILayout.EndHorizontal();
		
		GUILayout.Label("Handle: " + inventory.GetName());
		if (inventory.IsCheater())
			GUILayout.Label("<color=red>[Cheater]</color>");

		if (_maximizeAffixWindow)
		{
			GUILayout.Label("Level: " + inventory.GetLevel());
			GUILayout.Label("Highest Server Hacked: " + inventory.GetHighestServerHacked());

			// Equipment slot 0 is treated as the left-click item, and its stats take the place of
			// the overall totals.
			Item left_click = inventory.Equipment[0];
			if (left_click != null)
			{
				float dps = left_click.getDPSFinal();
				if (dps > 0)
				{
					GUILayout.Label("Left Click DPS: " + dps);
					// The achievement check runs on every draw of the stats while the DPS is above
					// 9000.
					if (dps > 9000)
						AchievementManager.instance.Achieve(AchievementIndex.Impossible);
				}
			}
			else
			{
				GUILayout.Label("Equip an Item to Left Click to see stats here!");
			}
						
			GUILayout.Label("Max RAM: " + inventory.GetMaxRAM());
			GUILayout.Label("RAM Regenerated Per Second: " + inventory.GetRAMPerSecond());
			GUILayout.Label("Servers remaining: " + BuildingStatistics.instance.GetBuildingsRemaining() );
			
			if (GUILayout.Button("View Talents"))
			{
				RestorePickedUpItem();
				_delete = false;
				GameStateMachine.instance.setstate_leveling();
			}
			
			GUILayout.Space(12);
			
			if (left_click != null)
				GUILayout.Label("Left Click Item Stats:");
			else
				GUILayout.Label("Total Stats from Items & Talents:");
			
			_affixScroll = GUILayout.BeginScrollView(_affixScroll, GUILayout.Width(250), GUILayout.Height(360));
			
			
		    // Every Affix value is totalled, for the left-click item if there is one or else
		    // overall, and zero totals are skipped.
		    System.Array affixes = System.Enum.GetValues(typeof(Affix));	
			foreach (Affix affix in affixes)
			{
				float affix_value = 0;
				if (left_click != null)
					affix_value = inventory.GetAffixTotal(affix, left_click);
				else
					affix_value = inventory.GetAffixTotal(affix);
				
				if (affix_value != 0)
					GUILayout.Label(ItemGenerator.GetAffixTooltip(affix, affix_value));
			}
			
			GUILayout.EndScrollView();
		}
		
		GUI.DragWindow(new Rect(0,0, 100000, 20));
	}
	
	void ReturnWindow (int id) {
		if (skin != null)
			GUI.skin = skin;
		GUI.backgroundColor = Color.cyan;
		GUI.depth = 10;
		
		GUILayout.BeginVertical();
		
		if (GUILayout.Button("Return"))
			LeaveScreen();
		
		if (GUILayout.Button("Talents"))
		{
			RestorePickedUpItem();
			_delete = false;
			GameStateMachine.instance.setstate_leveling();
		}
		
		if (GUILayout.Button("Menu"))
		{
			RestorePickedUpItem();
			_delete = false;
			GameStateMachine.instance.setstate_escapemenu();
		}
		
		GUILayout.EndVertical();
		GUI.DragWindow(new Rect(0,0, 100000, 20));
	}
	
	/// <summary>
	/// Returns any held item and leaves delete mode before switching to the Running state, so no
	/// item is lost when the screen closes.
	/// </summary>
	private void LeaveScreen ()
	{
		RestorePickedUpItem();
		_delete = false;
		GameStateMachine.instance.setstate_running();
	}
	
	/// <summary>
	/// Puts the held item back at ItemLastPosition; does nothing when no item is held.
	/// </summary>
	private void RestorePickedUpItem()
	{
		if (PickedUpItem != null)
		{
			inventory.RestoreItem(PickedUpItem, ItemLastPosition);
			PickedUpItem = null;
		}
	}
	

	
	
	/// <summary>
	/// Only the window under the mouse writes _toolTip, so the other window's empty tooltip cannot
	/// overwrite it on the same pass. The first time the ability window has focus, a one-off hint
	/// is shown.
	/// </summary>
	private void SetToolTip(int id)
	{
		if (id == _focusedWindow)
		{
			_toolTip = GUI.tooltip;
			if ( (_haveDisplayedAbilityHint == false) && (_focusedWindow == ABILITY_WINDOW_ID))
			{
				_haveDisplayedAbilityHint = true;
				HintGUI.instance.NewHint("Protip:\nSoftware is how you interact with cyberspace.  Drag a piece of software you find into your deck slots to equip it.");
			}
		}
	}
}
