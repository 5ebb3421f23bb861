/*
 * Drives a shop list with three tabs, Buying, Selling and Buyback, which the player cycles with
 * wraparound using the tab-left and tab-right actions. UpdateInventoryList rebuilds the displayed
 * list from the store, the player's main inventory, or the items sold while this controller lives,
 * skipping nulls. Because nulls are skipped, GetSelectedItemIndex maps a displayed slot back to
 * its index in the source collection. TrySelectItem sends the chosen item to the buy, sell or
 * buyback routine for the active tab, and each routine refreshes the list afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using InControl;

[Serializable]
public class ShopInventoryListGUIController : InventoryListGUIController {

	public Text TitleText;
	public Text CompareTitleText;
	
	private ShopState _state =  ShopState.Buying;
	private StoreBuilding _store;
	private List<Item> _storeInventory = new List<Item>();
	/// <summary>
	/// Sold items kept only in this controller; selling adds to it and buyback removes from it.
	/// </summary>
	private List<Item> _buybackItems = new List<Item>();
	
	/// <summary>
	/// Each time the shop opens it starts on the Buying tab.
	/// </summary>
	public override void OnEnable() {
		this.SetState((int)ShopState.Buying);
	}
	
	public virtual  void Update ()
	{
		if (ControlManager.instance.actions.TabLeft.WasPressed) {
			SwitchLeft();
		}
		if (ControlManager.instance.actions.TabRight.WasPressed) {
			SwitchRight();
		}
	}

	public override void UpdateInventoryList()
	{
		// The list is cleared first, so an early return leaves it empty and skips UpdateFrames.
		_itemList = new List<Item>();
		if (!GameStateMachine.instance) return;
		
		switch (_state)
		{
		case ShopState.Buying :
			_store = StoreBuilding.CurrentShop;
			if (!_store) return;
			_storeInventory = new List<Item>(_store.getInventory());
			for (int i = 0; i < _storeInventory.Count; i++)
			{
				if (_storeInventory[i] != null)
					_itemList.Add(_storeInventory[i]);
			}
			break;
		case ShopState.Selling :
			InventoryControl inventory = GameStateMachine.instance.GetInventory();
			if (!inventory) return;
			
			for (int i = 0; i < inventory.MainInventory.GetLength(0); i++)
			{
				if (inventory.MainInventory[i] != null)
					_itemList.Add(inventory.MainInventory[i]);
			}
			break;
		case ShopState.Buyback :
			for (int i = 0; i < _buybackItems.Count; i++)
			{
				if (_buybackItems[i] != null)
					_itemList.Add(_buybackItems[i]);
			}
			break;

		}
		UpdateFrames();
	}
	
	public virtual void SwitchLeft() {
		int stateInt = (int)_state;
		stateInt--;
		// Wraps from Buying (0) to Buyback (2).
		if (stateInt <= -1) stateInt = 2;
		
		SetState(stateInt);
	}
	public virtual void SwitchRight() {
		int stateInt = (int)_state;
		stateInt++;
		// Wraps from Buyback (2) back to Buying (0).
		if (stateInt >= 3) stateInt = 0;
		
		SetState(stateInt);
	}
	
	public virtual void SetState(int state) {
		_state = (ShopState)state;
		// Only the Buying tab sets the base flag to true.
		_amBuyingItems = false;
		switch (_state)
		{
		case ShopState.Buying :
			TitleText.text = "Shop Inventory (Buying)";
			_amBuyingItems = true;
			break;
		case ShopState.Selling :
			TitleText.text = "Inventory (Selling)";
			break;
		case ShopState.Buyback :
			TitleText.text = "Sold Items (Buyback)";
			break;
			}
		CompareTitleText.text = TitleText.text;
		UpdateInventoryList();
	}	
	protected override void CallbackIndexToInventoryGUI()
	{
		// The displayed position is scroll offset plus selected slot; with _index 4 and
		// _selectedSlot 2, item 6 is used.
		int controllerIndex = _index + _selectedSlot;
		Item item = null;
		if (_itemList.Count > 0 && controllerIndex != -1)
		{
			item = _itemList[controllerIndex];
		}
		bool justBrowsing = false;
		// In the Buying tab the compare view is told the player is only browsing.
		if (_state == ShopState.Buying)
			justBrowsing = true;
		this.ControllerInventoryGUI.UpdateSelectedCompareItem(item, justBrowsing);
	}
	
	public override int GetSelectedItemIndex()
	{
		if (_itemList == null || _itemList.Count < 1 || _selectedSlot == -1)
			return -1;
		Item item = _itemList[_index+_selectedSlot];
		switch (_state)
		{
		case ShopState.Buying :
			// Compares by reference and returns the first match; with a store of [A, null, B],
			// displayed B (slot 1) maps to index 2.
			for (int i = 0; i < _storeInventory.Count; i++)
			{
				if (_storeInventory[i] != null && _storeInventory[i] == item)
				{
					return i; // We found our index
				}
			}
			break;
		case ShopState.Selling :
			// Selling uses the base class's inventory index lookup.
			return base.GetSelectedItemIndex();
		case ShopState.Buyback :
			for (int i = 0; i < _buybackItems.Count; i++)
			{
				if (_buybackItems[i] != null && _buybackItems[i] == item)
				{
					return i; // We found our index
				}
			}
			break;
		}
		return -1;
	}
	
	
	public override bool TrySelectItem(int equipmentSlot)
	{
		switch (_state)
		{
		case ShopState.Buying :
			return TryBuyItem();
		case ShopState.Selling :
			return TrySellItem();
		case ShopState.Buyback :
			return TryBuybackItem();
		}
		return false;
	}
	protected virtual bool TrySellItem()
	{
		if (!GameStateMachine.instance) return false;
		InventoryControl inventory = GameStateMachine.instance.GetInventory();
		if (!inventory) return false;
		int selectedIndex = GetSelectedItemIndex();
		if (selectedIndex < 0)
			return false;
		ItemPosition startPosition = new ItemPosition(ItemOrigin.Inventory, selectedIndex);
		// Takes the item out of the inventory, credits its value, and moves it to the buyback
		// list.
		Item temp = inventory.PickUpInventoryItem(selectedIndex);
		inventory.AddCredits(temp.getValue());
		_buybackItems.Add(temp);
		// Sorting keeps the buyback list in item order, not sale order, so buyback indices shift
		// after every sale.
		_buybackItems.Sort(Item.ItemComparison);
		SoundManager.Play(PrefabContainer.instance.getCoinSound());
		this.UpdateInventoryList();
		
		return false; 
    }
	
	protected virtual bool TryBuyItem()
	{
		if (!GameStateMachine.instance) return false;
		InventoryControl inventory = GameStateMachine.instance.GetInventory();
		if (!inventory) return false;
		int index = GetSelectedItemIndex();
		if (index < 0) return false;
		// The item leaves the store before the add is tried; if the add fails it goes back to the
		// store with the same position.
		Item temp = _store.PickUpItem(index);
		ItemPosition startPosition = new ItemPosition(ItemOrigin.Store, index, _store);
		bool success = inventory.AddItem(temp, startPosition);
		if (success)
			SoundManager.Play(PrefabContainer.instance.getCoinSound());
		else {
			_store.AddItem(temp, startPosition);
			SoundManager.Play(PrefabContainer.instance.getGUIErrorSound());
		}
        temp = null;
		this.UpdateInventoryList();
		return false;         
	}
	
	protected virtual bool TryBuybackItem()
	{
		if (!GameStateMachine.instance) return false;
		InventoryControl inventory = GameStateMachine.instance.GetInventory();
		if (!inventory) return false;
		
		int selectedIndex = GetSelectedItemIndex();
		if (selectedIndex < 0) return false;
		Item temp = _buybackItems[selectedIndex];
		// Removed first, then reinserted at the same index if the inventory rejects it, which
		// keeps the sorted order.
		_buybackItems.RemoveAt(selectedIndex);
		ItemPosition startPosition = new ItemPosition(ItemOrigin.Buyback, selectedIndex, _store);
		bool success = inventory.AddItem(temp, startPosition);
		if (success)
			SoundManager.Play(PrefabContainer.instance.getCoinSound());
		else {
			_buybackItems.Insert(selectedIndex, temp);
            temp = null;
			SoundManager.Play(PrefabContainer.instance.getGUIErrorSound());
		}
        temp = null;
		this.UpdateInventoryList();
		return false;         
	}
				
	[Serializable]
	private enum ShopState {
		Buying,
		Selling,
		Buyback
	}
}
