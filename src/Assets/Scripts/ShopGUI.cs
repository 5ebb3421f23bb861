/*
 * Runs the shop screen as Unity IMGUI windows: the player's equipped deck and inventory, the
 * store's stock or a buy-back list, a stats panel and a shortcuts panel. It draws only while the
 * game is in the Shopping state and no controller is in use. Mouse clicks move one item at a time
 * into PickedUpItem, and ItemLastPosition records where it came from. Releasing the button over a
 * slot equips, stores, buys or sells the item. RestorePickedUpItem returns the held item to its
 * origin before any state change or mode toggle, so an item is not lost in mid-drag. Sold items go
 * into a buy-back list that this component owns.
 */
#pragma warning disable 109
#pragma warning disable 168
#pragma warning disable 219
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityScript.Lang;
using InControl;
using Boo.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class ShopGUI : MonoBehaviour
{
	/// <summary>
	/// Set by Main to the scene's ShopGUI. Cleared on quit so the static does not hold the
	/// destroyed object.
	/// </summary>
	[NonSerialized]
	public static ShopGUI instance;

	private StoreBuilding store;

	private Item[] storeInventory;

	/// <summary>
	/// Items sold during shopping, in the order they were added, until LeaveWindow sorts them. The
	/// buy-back view trims this list to 24 entries.
	/// </summary>
	private UnityScript.Lang.Array _buybackItems;

	private Transform Player;

	private InventoryControl inventory;

	/// <summary>
	/// Id of the window under the mouse, or -1 when the mouse is over none. SetToolTip uses it so
	/// only the hovered window writes _toolTip.
	/// </summary>
	private int _focusedWindow;

	private int _buttonWidth;

	private int _buttonHeight;

	private string _toolTip;

	private string _compareToolTip;

	private GUISkin skin;

	private int INVENTORY_WINDOW_ID;

	private int _inventoryColumns;

	private Rect _inventoryWindowRect;

	private bool _delete;

	private int STORE_WINDOW_ID;

	private int _storeColumns;

	private Rect _storeWindowRect;

	private Vector2 scrollPosition;

	private bool _buyback;

	private Vector2 _buybackScroll;

	private int AFFIX_WINDOW_ID;

	private Rect _affixWindowRect;

	private bool _maximizeAffixWindow;

	private Vector2 _affixScroll;

	private int RETURN_WINDOW_ID;

	private Rect _returnWindowRect;

	/// <summary>
	/// The item currently held by the cursor. It has already been taken out of its container, so it
	/// must be placed, sold or restored.
	/// </summary>
	private Item PickedUpItem;

	/// <summary>
	/// The origin and index of PickedUpItem. RestorePickedUpItem and TrySellPickedUpItem use it to
	/// decide where the item goes back or whether it may be sold.
	/// </summary>
	private ItemPosition ItemLastPosition;

	/// <summary>
	/// The factor applied to an item's value for the store's displayed buy price. An item worth 10
	/// shows "Buy for: 40".
	/// </summary>
	private int BUY_MULTIPLIER;

	public ShopGUI()
	{
		_focusedWindow = -1;
		_buttonWidth = 45;
		_buttonHeight = 45;
		_toolTip = string.Empty;
		_compareToolTip = string.Empty;
		// The window ids 1, 3, 2 and 10 are distinct because IMGUI identifies each GUI.Window by
		// its id.
		INVENTORY_WINDOW_ID = 1;
		_inventoryColumns = 9;
		_inventoryWindowRect = new Rect(315, 10, 435, 370);
		STORE_WINDOW_ID = 3;
		_storeColumns = 6;
		_storeWindowRect = new Rect(10, 10, 300, 275);
		scrollPosition = Vector2.zero;
		_buybackScroll = Vector2.zero;
		AFFIX_WINDOW_ID = 2;
		_affixWindowRect = new Rect(750, 10, 250, 100);
		_maximizeAffixWindow = true;
		_affixScroll = Vector2.zero;
		RETURN_WINDOW_ID = 10;
		// This starts small, and GUILayout.Window resizes it to fit the buttons it lays out.
		_returnWindowRect = new Rect(10, 1200, 10, 10);
		BUY_MULTIPLIER = 4;
	}

	public virtual void OnApplicationQuit()
	{
		instance = null;
	}

	public virtual void Awake()
	{
		// Main must run before SetupLinks so the static instance exists. The buy-back list is
		// created here and not in the constructor.
		Main();
		SetupLinks();
		_buybackItems = new UnityScript.Lang.Array();
	}

	public virtual void SetupLinks()
	{
		// Returns quietly when the state machine is not up yet. OnGUI calls this again on every
		// frame until Player is set.
		if (!GameStateMachine.instance)
		{
			return;
		}
		Player = GameStateMachine.instance.GetPlayer();
		inventory = GameStateMachine.instance.GetInventory();
	}

	public virtual void setStore(StoreBuilding newStore)
	{
		store = newStore;
		// Caches the store's inventory array. StoreWindow reads this array, and it does not read
		// store directly for its slots.
		storeInventory = store.getInventory();
	}

	public virtual void Update()
	{
		// Clears the compare tooltip once the Compare action is released. Each window captures a
		// compare tooltip only while _compareToolTip is empty, so the next press takes a fresh
		// one.
		if (!ControlManager.instance.actions.Compare.IsPressed)
		{
			_compareToolTip = string.Empty;
		}
	}

	public virtual void OnGUI()
	{
		// Until the links resolve, a frame only retries them and draws nothing.
		if (!Player)
		{
			SetupLinks();
		}
		else if (GameStateMachine.instance.getstate() == GameState.Shopping && !InputSwitcher.UsingController)
		{
			skin = PrefabContainer.instance.getSolidSkin();
			if (skin)
			{
				GUI.skin = skin;
			}
			// The Back action leaves the shop through LeaveWindow, which restores any held item
			// and sorts the buy-back list.
			if (ControlManager.instance.actions.Back.WasPressed)
			{
				LeaveWindow();
			}
			if (ControlManager.instance.actions.Talents.WasPressed)
			{
				// The held item goes back before the state changes, so it is not left stranded off
				// any container.
				RestorePickedUpItem();
				GameStateMachine.instance.setstate_leveling();
			}
			else if (ControlManager.instance.actions.Inventory.WasPressed)
			{
				RestorePickedUpItem();
				GameStateMachine.instance.setstate_inventory();
			}
			// A held item shows at the cursor in place of the tooltip, so the two are never drawn
			// together.
			if (PickedUpItem != null)
			{
				GUIHelper.DisplayPickedUpItem(PickedUpItem);
			}
			else
			{
				GUIHelper.DisplayToolTips(_toolTip, _compareToolTip);
			}
			// Focus is computed before the windows draw, so each window's SetToolTip call sees
			// this frame's hovered window.
			SetFocusedWindow();
			GUI.backgroundColor = Color.cyan;
			GUI.BeginGroup(_inventoryWindowRect);
			// Each window rect is written back after the call, so drags persist to the next frame.
			_inventoryWindowRect = GUIHelper.ClampToScreen(GUI.Window(INVENTORY_WINDOW_ID, _inventoryWindowRect, InventoryWindow, "Deck (Equipped Ware)"));
			GUI.EndGroup();
			GUI.BeginGroup(_storeWindowRect);
			_storeWindowRect = GUIHelper.ClampToScreen(GUI.Window(STORE_WINDOW_ID, _storeWindowRect, StoreWindow, store.getName()));
			GUI.EndGroup();
			_affixWindowRect = GUIHelper.ClampToScreen(GUILayout.Window(AFFIX_WINDOW_ID, _affixWindowRect, AffixWindow, "Total Stats"));
			_returnWindowRect = GUIHelper.ClampToScreen(GUILayout.Window(RETURN_WINDOW_ID, _returnWindowRect, ReturnWindow, "Shortcuts"));
		}
	}

	public virtual void SetFocusedWindow()
	{
		// Mouse position is tested against the window rects in a fixed order: inventory, then
		// store, then shortcuts. The affix window is never picked, so it never sets _toolTip.
		_focusedWindow = -1;
		if (_inventoryWindowRect.Contains(Event.current.mousePosition))
		{
			_focusedWindow = INVENTORY_WINDOW_ID;
		}
		else if (_storeWindowRect.Contains(Event.current.mousePosition))
		{
			_focusedWindow = STORE_WINDOW_ID;
		}
		else if (_returnWindowRect.Contains(Event.current.mousePosition))
		{
			_focusedWindow = RETURN_WINDOW_ID;
		}
	}

	private void StoreWindow(int id)
	{
		// One button flips between the buy-back view and the store view. Only its label changes
		// with _buyback.
		if (!_buyback)
		{
			if (GUI.Button(new Rect(120f, 20f, 175f, 20f), "Click here to buy back"))
			{
				_buyback = true;
			}
		}
		else if (GUI.Button(new Rect(120f, 20f, 175f, 20f), "Click here to buy from store"))
		{
			_buyback = false;
		}
		if (_buyback)
		{
			GUI.Label(new Rect(10f, 35f, 100f, 20f), "Buy Back");
			GUI.backgroundColor = Color.cyan;
			// slotCount is read before trimming. So at least 24 slots are drawn, and all entries
			// past 24 are removed from the front, oldest first in unsorted order.
			int slotCount = Mathf.Max(_buybackItems.length, 24);
			while (_buybackItems.length > 24)
			{
				_buybackItems.RemoveAt(0);
			}
			for (int i = 0; i < slotCount; i++)
			{
				// Lays slots out row by row with _storeColumns (6) per row. With i = 7, row = 1
				// and column = 1, so the slot sits at x = 60 and y = 100.
				float row = Mathf.Floor(i / _storeColumns);
				float column = i - row * _storeColumns;
				Item item = null;
				if (i < _buybackItems.length)
				{
					object entry = _buybackItems[i];
					// Array holds untyped entries. Each entry is cast directly when it is an Item
					// and otherwise coerced through the Boo runtime.
					item = (((entry as Item) != null) ? ((Item)entry) : ((Item)RuntimeServices.Coerce(entry, typeof(Item))));
				}
				Texture2D icon = null;
				string tooltip = string.Empty;
				if (item != null)
				{
					GUI.backgroundColor = GUIHelper.TintByRarity(item);
					icon = item.getIcon();
					tooltip = item.ToolTip();
					// Cuts the item tooltip just before its "Sell Value" text and puts the buy
					// price in its place. For buy-back, that price is the item's plain value, the
					// same amount SellItem credited.
					tooltip = tooltip.Substring(0, tooltip.IndexOf("Sell Value") - 1);
					tooltip = (string)RuntimeServices.op_Addition(tooltip, RuntimeServices.op_Addition(RuntimeServices.op_Addition("\nBuy for: ", item.getValue()), " bitcreds"));
				}
				else
				{
					GUI.backgroundColor = Color.clear;
					icon = PrefabContainer.instance.getIcon(0);
				}
				Rect slotRect = new Rect(45f * column + 15f, 45f * row + 55f, 45f, 45f);
				GUI.Button(slotRect, new GUIContent(icon, tooltip));
				if (slotRect.Contains(Event.current.mousePosition))
				{
					// A right-click, or a left-click with Compare held, buys the item straight
					// into the inventory. If AddItem refuses it, the item is appended back to the
					// list, the list is re-sorted and the error sound plays.
					if ((Input.GetMouseButtonDown(1) || (Input.GetMouseButtonDown(0) && ControlManager.instance.actions.Compare.IsPressed)) && PickedUpItem == null && item != null)
					{
						PickedUpItem = item;
						_buybackItems.RemoveAt(i);
						ItemLastPosition = new ItemPosition(ItemOrigin.Buyback, i, store);
						if (inventory.AddItem(PickedUpItem, ItemLastPosition))
						{
							SoundManager.Play(PrefabContainer.instance.getCoinSound());
						}
						else
						{
							_buybackItems.Add(PickedUpItem);
							_buybackItems.Sort((a, b) => Item.ItemComparison((Item)a, (Item)b));
							PickedUpItem = null;
							SoundManager.Play(PrefabContainer.instance.getGUIErrorSound());
						}
						PickedUpItem = null;
						// Resets input so the same click is not seen again by another slot or
						// window in this frame.
						Input.ResetInputAxes();
					}
					else if (Input.GetMouseButtonDown(0) && PickedUpItem == null && item != null)
					{
						PickedUpItem = item;
						_buybackItems.RemoveAt(i);
						ItemLastPosition = new ItemPosition(ItemOrigin.Buyback, i, store);
						SoundManager.Play(PrefabContainer.instance.getInventoryMoveSound());
					}
					else if (Input.GetMouseButtonDown(0) && PickedUpItem == null)
					{
						SoundManager.Play(PrefabContainer.instance.getInventoryMoveSound());
					}
					// Dropping a held item onto a store or buy-back slot sells it only if it came
					// from equipment or the inventory. Store and buy-back items are sent back with
					// an error sound.
					if (Input.GetMouseButtonUp(0) && PickedUpItem != null)
					{
						TrySellPickedUpItem(true);
					}
					// With Compare held, the first tooltip seen while it is held is kept as the
					// comparison tooltip until Update clears it.
					if (ControlManager.instance.actions.Compare.IsPressed && _compareToolTip == string.Empty)
					{
						_compareToolTip = GUI.tooltip;
					}
				}
			}
		}
		else
		{
			GUI.Label(new Rect(10f, 35f, 100f, 20f), "Shop Inventory");
			GUI.backgroundColor = Color.cyan;
			for (int j = 0; j < storeInventory.Length; j++)
			{
				float row = Mathf.Floor((float)j / _storeColumns);
				float column = j - row * _storeColumns;
				Item item = storeInventory[j];
				Texture2D icon = null;
				string tooltip = string.Empty;
				if (item != null)
				{
					GUI.backgroundColor = GUIHelper.TintByRarity(item);
					icon = item.getIcon();
					tooltip = item.ToolTip();
					tooltip = tooltip.Substring(0, tooltip.IndexOf("Sell Value") - 1);
					// The store price shown is BUY_MULTIPLIER times the item's value, so an item
					// worth 25 shows "Buy for: 100".
					tooltip = (string)RuntimeServices.op_Addition(tooltip, RuntimeServices.op_Addition(RuntimeServices.op_Addition("\nBuy for: ", BUY_MULTIPLIER * item.getValue()), " bitcreds"));
				}
				else
				{
					GUI.backgroundColor = Color.clear;
					icon = PrefabContainer.instance.getIcon(0);
				}
				Rect slotRect = new Rect(45f * column + 15f, 45f * row + 55f, 45f, 45f);
				GUI.Button(slotRect, new GUIContent(icon, tooltip));
				if (slotRect.Contains(Event.current.mousePosition))
				{
					// The quick-buy path takes the item out of the store first. If the inventory
					// cannot accept it, the item is put back through store.AddItem at the same
					// position.
					if ((Input.GetMouseButtonDown(1) || (Input.GetMouseButtonDown(0) && ControlManager.instance.actions.Compare.IsPressed)) && PickedUpItem == null && item != null)
					{
						PickedUpItem = store.PickUpItem(j);
						ItemLastPosition = new ItemPosition(ItemOrigin.Store, j, store);
						if (inventory.AddItem(PickedUpItem, ItemLastPosition))
						{
							SoundManager.Play(PrefabContainer.instance.getCoinSound());
						}
						else
						{
							store.AddItem(PickedUpItem, ItemLastPosition);
							SoundManager.Play(PrefabContainer.instance.getGUIErrorSound());
						}
						PickedUpItem = null;
					}
					else if (Input.GetMouseButtonDown(0) && PickedUpItem == null && item != null)
					{
						PickedUpItem = store.PickUpItem(j);
						ItemLastPosition = new ItemPosition(ItemOrigin.Store, j, store);
						SoundManager.Play(PrefabContainer.instance.getInventoryMoveSound());
					}
					if (Input.GetMouseButtonUp(0) && PickedUpItem != null)
					{
						TrySellPickedUpItem(true);
					}
					if (ControlManager.instance.actions.Compare.IsPressed && _compareToolTip == string.Empty)
					{
						_compareToolTip = GUI.tooltip;
					}
				}
			}
		}
		GUI.backgroundColor = Color.red;
		// This button is drawn in both views, so selling all is available while buying back too.
		if (GUI.Button(new Rect(135f, 245f, 150f, 20f), "Sell All Inventory Items"))
		{
			SellAllItems();
		}
		GUI.backgroundColor = Color.cyan;
		SetToolTip(id);
		// Dragging works from the title strip, and the second DragWindow lets the whole window
		// body drag as well.
		GUI.DragWindow(new Rect(0f, 0f, 100000f, 20f));
		GUI.DragWindow();
	}

	private void SellAllItems()
	{
		// Any held item is offered for sale first, so it is not overwritten by the loop below.
		if (PickedUpItem != null)
		{
			TrySellPickedUpItem(false);
		}
		for (int i = 0; i < inventory.MainInventory.Length; i++)
		{
			// Each main inventory slot is lifted and sold in turn. Empty slots give nothing to
			// sell, and TrySellPickedUpItem returns false on a null item. The coin sound then
			// plays once for the whole batch.
			PickedUpItem = inventory.PickUpInventoryItem(i);
			ItemLastPosition = new ItemPosition(ItemOrigin.Inventory, i);
			TrySellPickedUpItem(false);
		}
		SoundManager.Play(PrefabContainer.instance.getCoinSound());
	}

	private void DisplayDeckItems()
	{
		for (int i = 0; i < inventory.Equipment.Length; i++)
		{
			Item item = inventory.Equipment[i];
			Texture2D icon = null;
			string tooltip = string.Empty;
			string slotLabel = inventory.GetEquipmentSlotName((EquipmentSlot)i);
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
			// Equipment slots lie in a single row starting at x = 15, 45 pixels apart. Slot 2 sits
			// at x = 105.
			Rect slotRect = new Rect(45f * i + 15f, 20f, 45f, 45f);
			GUI.Button(slotRect, new GUIContent(icon, tooltip));
			if (item != null && item.isActive())
			{
				Rect position = new Rect(slotRect.xMin + 4f, slotRect.yMin, 45f, 45f);
				GUI.Label(position, new GUIContent(PrefabContainer.instance.getIcon(24)));
			}
			if (slotRect.Contains(Event.current.mousePosition))
			{
				// A right-click, or a left-click with Compare held, unequips the item into the
				// first free inventory place. If no space exists, the item is restored to its
				// slot.
				if (Input.GetMouseButtonDown(1) || (Input.GetMouseButtonDown(0) && ControlManager.instance.actions.Compare.IsPressed))
				{
					if (PickedUpItem == null)
					{
						PickedUpItem = inventory.PickUpEquippedItem(i);
						ItemLastPosition = new ItemPosition(ItemOrigin.Equipment, i);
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
				}
				else if (Input.GetMouseButtonDown(0) && PickedUpItem == null)
				{
					PickedUpItem = inventory.PickUpEquippedItem(i);
					ItemLastPosition = new ItemPosition(ItemOrigin.Equipment, i);
					SoundManager.Play(PrefabContainer.instance.getInventoryMoveSound());
				}
				// Releasing over an equipment slot tries to equip the held item there. The origin
				// is passed along so the inventory can handle the source. A refusal sends the item
				// back to its origin.
				if (Input.GetMouseButtonUp(0) && PickedUpItem != null)
				{
					if (inventory.EquipItem(PickedUpItem, (EquipmentSlot)i, ItemLastPosition))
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
				{
					_compareToolTip = GUI.tooltip;
				}
			}
			float cooldownFraction = 0f;
			if (item != null)
			{
				// cooldownFraction is the part of the cooldown still left. The overlay and
				// countdown show only when it is above zero and the item's cooldown is over 0.1.
				cooldownFraction = 1f - item.getCooldownRatio();
				float cooldownRemaining = item.getCooldownRemaining();
				if (!(cooldownFraction <= 0f) && !(item.getCooldown() <= 0.1f))
				{
					// Rounds to tenths for the label, so 2.347 seconds shows as "2.3".
					cooldownRemaining = Mathf.Round(cooldownRemaining * 10f) / 10f;
					slotLabel = cooldownRemaining.ToString();
					// The overlay fills from the bottom up. With a fraction of 0.4, it starts 27
					// pixels down a 45-pixel slot and is 18 pixels tall.
					GUI.DrawTextureWithTexCoords(new Rect(slotRect.xMin, slotRect.yMin + slotRect.height * (1f - cooldownFraction), slotRect.width, slotRect.height * cooldownFraction), PrefabContainer.instance.getCooldownOverlayTexture(), new Rect(slotRect.xMin, slotRect.yMin, 1f, 1f));
				}
			}
			// The shared label style's alignment is saved and put back, because GUI.skin.label is
			// used by every other label drawn after this.
			TextAnchor alignment = GUI.skin.label.alignment;
			GUI.skin.label.alignment = TextAnchor.MiddleCenter;
			GUI.Label(new Rect(15 + 45 * i, 63f, 45f, 30f), slotLabel);
			GUI.skin.label.alignment = alignment;
		}
	}

	private void InventoryWindow(int id)
	{
		if (skin)
		{
			GUI.skin = skin;
		}
		GUI.backgroundColor = Color.cyan;
		// GUI.depth is set to 5 here, 6 in the affix window and 10 in the shortcuts window.
		GUI.depth = 5;
		DisplayDeckItems();
		GUI.backgroundColor = Color.cyan;
		GUI.Label(new Rect(15f, 85f, 200f, 25f), RuntimeServices.op_Addition("Bitcreds: ", inventory.GetCredits()));
		GUI.Label(new Rect(15f, 110f, 100f, 25f), "Inventory");
		if (GUI.Button(new Rect(150f, 110f, 100f, 20f), "Sort Inventory"))
		{
			// Sorting rearranges slots, so any held item is put back first to keep
			// ItemLastPosition pointing at a valid place.
			RestorePickedUpItem();
			inventory.SortInventory();
			SoundManager.Play(PrefabContainer.instance.getInventoryMoveSound());
		}
		if (_delete)
		{
			GUI.backgroundColor = Color.red;
			if (GUI.Button(new Rect(250f, 110f, 170f, 20f), "Deleting! Click to return"))
			{
				RestorePickedUpItem();
				_delete = false;
			}
			GUI.backgroundColor = Color.cyan;
		}
		else if (GUI.Button(new Rect(250f, 110f, 170f, 20f), "Delete Items"))
		{
			RestorePickedUpItem();
			_delete = true;
		}
		GUI.Label(new Rect(15f, 347f, 170f, 25f), "Hold shift to grab a tooltip");
		for (int i = 0; i < inventory.MainInventory.Length; i++)
		{
			// Inventory slots use 9 columns starting at y = 130. Slot 10 is at row 1 and column 1,
			// which puts it at x = 60 and y = 175.
			float row = Mathf.Floor((float)i / _inventoryColumns);
			float column = i - row * _inventoryColumns;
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
			Rect slotRect = new Rect(45f * column + 15f, 45f * row + 130f, 45f, 45f);
			GUI.Button(slotRect, new GUIContent(icon, tooltip));
			if (slotRect.Contains(Event.current.mousePosition))
			{
				// In delete mode a left-click lifts the item and drops the reference without
				// restoring it. The item is removed from the inventory, and no credits or buy-back
				// entry are added.
				if (_delete && Input.GetMouseButtonDown(0) && PickedUpItem == null)
				{
					PickedUpItem = inventory.PickUpInventoryItem(i);
					PickedUpItem = null;
					SoundManager.Play(PrefabContainer.instance.getDeleteSound(), 1f, 0.5f);
				}
				else if (Input.GetMouseButtonDown(1) || (Input.GetMouseButtonDown(0) && ControlManager.instance.actions.Compare.IsPressed))
				{
					if (PickedUpItem == null)
					{
						PickedUpItem = inventory.PickUpInventoryItem(i);
						ItemLastPosition = new ItemPosition(ItemOrigin.Inventory, i);
						// A right-click, or a left-click with Compare held, sells the inventory
						// item at once through the normal sell path.
						TrySellPickedUpItem(true);
					}
				}
				else if (Input.GetMouseButtonDown(0) && PickedUpItem == null)
				{
					PickedUpItem = inventory.PickUpInventoryItem(i);
					ItemLastPosition = new ItemPosition(ItemOrigin.Inventory, i);
					SoundManager.Play(PrefabContainer.instance.getInventoryMoveSound());
				}
				if (Input.GetMouseButtonUp(0) && PickedUpItem != null)
				{
					// Dropping onto an inventory slot places the held item at index i. The coin
					// sound marks the case where the item came from the store, which counts as a
					// purchase.
					if (inventory.AddItem(PickedUpItem, i, ItemLastPosition))
					{
						PickedUpItem = null;
						if (ItemLastPosition.Origin == ItemOrigin.Store)
						{
							SoundManager.Play(PrefabContainer.instance.getCoinSound());
						}
						else
						{
							SoundManager.Play(PrefabContainer.instance.getInventoryMoveSound());
						}
					}
					else
					{
						RestorePickedUpItem();
						SoundManager.Play(PrefabContainer.instance.getGUIErrorSound());
					}
				}
				if (ControlManager.instance.actions.Compare.IsPressed && _compareToolTip == string.Empty)
				{
					_compareToolTip = GUI.tooltip;
				}
			}
		}
		SetToolTip(id);
		GUI.DragWindow(new Rect(0f, 0f, 100000f, 20f));
		GUI.DragWindow();
	}

	private void AffixWindow(int id)
	{
		if (skin)
		{
			GUI.skin = skin;
		}
		GUI.backgroundColor = Color.cyan;
		GUI.depth = 6;
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		// Minimizing sets the height to 20 so GUILayout can shrink the window to its header.
		// Expanding only sets the flag, and the layout grows the window back.
		if (_maximizeAffixWindow)
		{
			if (GUILayout.Button(" - "))
			{
				_maximizeAffixWindow = false;
				_affixWindowRect.height = 20f;
			}
		}
		else if (GUILayout.Button("Expand"))
		{
			_maximizeAffixWindow = true;
		}
		GUILayout.EndHorizontal();
		string currentSave = PlayerPrefs.GetString("CurrentSave", string.Empty);
		// The handle is read from PlayerPrefs under the key formed by the current save's name
		// followed by "SaveName".
		string saveName = PlayerPrefs.GetString((string)RuntimeServices.op_Addition(currentSave, "SaveName"), string.Empty);
		GUILayout.Label((string)RuntimeServices.op_Addition("Handle: ", saveName));
		if (inventory.IsCheater())
		{
			GUILayout.Label("<color=red>[Cheater]</color>");
		}
		if (_maximizeAffixWindow)
		{
			GUILayout.Label(RuntimeServices.op_Addition("Level: ", inventory.GetLevel()));
			GUILayout.Label(RuntimeServices.op_Addition("Highest Server Hacked: ", inventory.GetHighestServerHacked()));
			// Equipment index 0 is the left-click item. When it is present, the stats below are
			// for that item, and otherwise they are totals from items and talents.
			Item item = inventory.Equipment[0];
			if (item != null)
			{
				float dpsFinal = item.getDPSFinal();
				if (!(dpsFinal <= 0f))
				{
					GUILayout.Label(RuntimeServices.op_Addition("Left Click DPS: ", dpsFinal));
					// The Impossible achievement is requested on every frame that shows a
					// left-click DPS above 9000.
					if (!(dpsFinal <= 9000f))
					{
						AchievementManager.instance.Achieve(AchievementIndex.Impossible);
					}
				}
			}
			else
			{
				GUILayout.Label("Equip an Item to Left Click to see stats here!");
			}
			GUILayout.Label(RuntimeServices.op_Addition("Max RAM: ", inventory.GetMaxRAM()));
			GUILayout.Label(RuntimeServices.op_Addition("RAM Regenerated Per Second: ", inventory.GetRAMPerSecond()));
			GUILayout.Label(RuntimeServices.op_Addition("Servers remaining: ", BuildingStatistics.instance.GetBuildingsRemaining()));
			if (GUILayout.Button("View Talents"))
			{
				RestorePickedUpItem();
				GameStateMachine.instance.setstate_leveling();
			}
			GUILayout.Space(12f);
			if (item != null)
			{
				GUILayout.Label("Left Click Item Stats:");
			}
			else
			{
				GUILayout.Label("Total Stats from Items & Talents:");
			}
			_affixScroll = GUILayout.BeginScrollView(_affixScroll, GUILayout.Width(250f), GUILayout.Height(360f));
			// Walks every Affix value and lists only those whose total is non-zero.
			System.Array values = Enum.GetValues(typeof(Affix));
			IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(values);
			while (enumerator.MoveNext())
			{
				object current = enumerator.Current;
				float total = 0f;
				if (item != null)
				{
					total = inventory.GetAffixTotal((Affix)current, item);
					UnityRuntimeServices.Update(enumerator, current);
				}
				else
				{
					total = inventory.GetAffixTotal((Affix)current);
					UnityRuntimeServices.Update(enumerator, current);
				}
				if (total != 0f)
				{
					GUILayout.Label(ItemGenerator.GetAffixTooltip((Affix)current, total));
					UnityRuntimeServices.Update(enumerator, current);
				}
			}
			GUILayout.EndScrollView();
		}
		GUI.DragWindow(new Rect(0f, 0f, 100000f, 20f));
	}

	public virtual bool TrySellPickedUpItem(bool playSound)
	{
		// Returns true only when a held item from equipment or the inventory was sold. Store and
		// buy-back items are restored, and a missing item or origin returns false.
		if (PickedUpItem == null || ItemLastPosition == null)
		{
			return false;
		}
		ItemOrigin origin = ItemLastPosition.Origin;
		if (origin == ItemOrigin.Equipment || origin == ItemOrigin.Inventory)
		{
			SellItem(PickedUpItem);
			PickedUpItem = null;
			if (playSound)
			{
				SoundManager.Play(PrefabContainer.instance.getCoinSound());
			}
			return true;
		}
		else if (origin == ItemOrigin.Store || origin == ItemOrigin.Buyback)
		{
			RestorePickedUpItem();
			if (playSound)
			{
				SoundManager.Play(PrefabContainer.instance.getGUIErrorSound());
			}
		}
		else
		{
			Debug.Log("Tried to sell item of unknown origin!");
		}
		return false;
	}

	public virtual void SellItem(Item item)
	{
		// Credits the item's plain value and appends the item to the buy-back list. The buy-back
		// view offers it back at that same value.
		inventory.AddCredits(item.getValue());
		_buybackItems.Add(item);
	}

	private void ReturnWindow(int id)
	{
		if (skin)
		{
			GUI.skin = skin;
		}
		GUI.backgroundColor = Color.cyan;
		GUI.depth = 10;
		GUILayout.BeginVertical();
		if (GUILayout.Button("Return"))
		{
			LeaveWindow();
		}
		if (GUILayout.Button("Inventory"))
		{
			RestorePickedUpItem();
			GameStateMachine.instance.setstate_inventory();
		}
		if (GUILayout.Button("Talents"))
		{
			RestorePickedUpItem();
			GameStateMachine.instance.setstate_leveling();
		}
		if (GUILayout.Button("Menu"))
		{
			RestorePickedUpItem();
			GameStateMachine.instance.setstate_escapemenu();
		}
		GUILayout.EndVertical();
		GUI.DragWindow(new Rect(0f, 0f, 100000f, 20f));
	}

	private void LeaveWindow()
	{
		RestorePickedUpItem();
		// The buy-back list is sorted with Item.ItemComparison when leaving. Items added later
		// stay at the end until the next sort.
		_buybackItems.Sort((a, b) => Item.ItemComparison((Item)a, (Item)b));
		GameStateMachine.instance.setstate_running();
	}

	private void RestorePickedUpItem()
	{
		// Without a held item this does nothing, so every UI action may call it freely. Buy-back
		// items go back to the end of the list, not to their recorded index.
		if (PickedUpItem != null)
		{
			ItemOrigin origin = ItemLastPosition.Origin;
			if (origin == ItemOrigin.Equipment || origin == ItemOrigin.Inventory)
			{
				inventory.RestoreItem(PickedUpItem, ItemLastPosition);
				PickedUpItem = null;
			}
			else if (origin == ItemOrigin.Store)
			{
				store.AddItem(PickedUpItem, ItemLastPosition);
				PickedUpItem = null;
			}
			else if (origin == ItemOrigin.Buyback)
			{
				_buybackItems.Add(PickedUpItem);
				PickedUpItem = null;
			}
			else
			{
				Debug.Log("error: wrong origin for item");
			}
		}
	}

	private void SetToolTip(object id)
	{
		// The boxed id is compared with _focusedWindow through the Boo runtime. Only the hovered
		// window may overwrite _toolTip, so a window drawn later does not clear it.
		if (RuntimeServices.EqualityOperator(id, _focusedWindow))
		{
			_toolTip = GUI.tooltip;
		}
	}

	public virtual void Main()
	{
		// Finds the scene's ShopGUI for the static instance, and logs a warning when none is
		// found.
		instance = (ShopGUI)UnityEngine.Object.FindObjectOfType(typeof(ShopGUI));
		if (instance == null)
		{
			Debug.Log((string)RuntimeServices.op_Addition("Could not locate a ShopGUI object. \n", "You have to have exactly one ShopGUI in the scene."));
		}
	}
}
