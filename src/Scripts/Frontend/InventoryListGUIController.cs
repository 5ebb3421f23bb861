/*
 * Shows the inventory as a scrolling list through a fixed array of frames. _index is the first
 * visible item and _selectedSlot is the highlighted frame's offset from it. UpdateInventoryList
 * rebuilds _itemList from the non-null MainInventory entries, then UpdateFrames clamps both
 * counters, fills the frames, passes the selected item to ControllerInventoryGUI and refreshes the
 * highlighting. The show/hide and up/down methods, and TrySelectItem once it gets past its checks,
 * all end with UpdateInventoryList, so the counters are re-clamped against the current contents.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using InControl;

[Serializable]
public class InventoryListGUIController : MonoBehaviour {
	
	public ControllerInventoryGUI ControllerInventoryGUI;
	public ScrollableItemFrameController[] Frames;

	/// <summary>
	/// A compacted copy of the inventory, so its positions differ from MainInventory slots.
	/// GetSelectedItemIndex searches MainInventory to map a position back to its slot.
	/// </summary>
	protected List<Item> _itemList = new List<Item>();
	protected int _index = 0;
	
	protected int _selectedSlot = 0;
	
	protected bool _amBuyingItems;
	protected bool _showingSelection = false;
	public virtual void OnEnable() {
		this.UpdateInventoryList();
	}
	
	public virtual void UpdateInventoryList()
	{
		if (!GameStateMachine.instance) return;
		InventoryControl inventory = GameStateMachine.instance.GetInventory();
		if (!inventory) return;
		_itemList = new List<Item>();
		for (int i = 0; i < inventory.MainInventory.GetLength(0); i++)
		{
			if (inventory.MainInventory[i] != null)
				_itemList.Add(inventory.MainInventory[i]);
		}
		UpdateFrames();
	}
	
	protected virtual void ClampValues()
	{
		if (_itemList.Count <= 0)
		{
			_index = 0;
			_selectedSlot = 0;
		}
		else
		{
			_index = Mathf.Clamp(_index, 0, _itemList.Count-1);
			// Keeps _index + _selectedSlot at or below the last item. For example, with 7 items,
			// _index 4 and _selectedSlot 4, the slot clamps to 2 and points at item 6.
			_selectedSlot = Mathf.Clamp(_selectedSlot, 0, _itemList.Count-_index-1);
		}
	}
	
	protected virtual void UpdateFrames ()
	{
		ClampValues();
		for (int i = 0; i < Frames.Length; i++)
		{
			// Frames past the end of the list are cleared with null.
			if (_itemList.Count > 0 && i + _index < _itemList.Count)
				Frames[i].UpdateSelectedItem(_itemList[i+_index], _amBuyingItems);
			else
				Frames[i].UpdateSelectedItem(null, false);
		}
		CallbackIndexToInventoryGUI();
		UpdateSelectionFrames();
	}
	
	public virtual int GetSelectedItemIndex()
	{
		ClampValues();
		if (_itemList == null || _itemList.Count < 1)
			return -1;
		// Finds the first MainInventory slot holding this same item.
		Item item = _itemList[_index+_selectedSlot];
		InventoryControl inventory = GameStateMachine.instance.GetInventory();
		if (!inventory) return -1;
		for (int i = 0; i < inventory.MainInventory.GetLength(0); i++)
		{
			if (inventory.MainInventory[i] != null && inventory.MainInventory[i] == item)
			{
				return i; // We found our index
			}
		}
		return -1;
	}
	// Show the selection. Necessary for List types GUI.
	public virtual void ShowSelection() {
		_showingSelection = true;
		UpdateInventoryList();
	}
	// Hide the selection. Necessary for List types GUI.
	public virtual void HideSelection() {
		_showingSelection = false;
		UpdateInventoryList();
	}
	
	public virtual void UpdateSelectionFrames()
	{
		for (int i = 0; i < Frames.Length; i++)
		{
			// A frame is highlighted only while _showingSelection is true.
			if (_showingSelection && i == _selectedSlot && _itemList.Count > i && _itemList[i] != null) {
				Frames[i].SetSelected();
			}
			else {
				Frames[i].UnsetSelected();
			}
		}
	}
	
	protected virtual void CallbackIndexToInventoryGUI()
	{
		int controllerIndex = _index + _selectedSlot;
		Item item = null;
		if (_itemList.Count > 0 && controllerIndex != -1)
		{
			item = _itemList[controllerIndex];
		}
		this.ControllerInventoryGUI.UpdateSelectedCompareItem(item, false);
	}
	
	public virtual void TrySelectDown()
	{
		_selectedSlot+=1;
		this.ScrollListIfNecessary();
		UpdateInventoryList();
	}
	
	public virtual void TrySelectUp()
	{
		_selectedSlot-=1;
		this.ScrollListIfNecessary();
		UpdateInventoryList();
	}

	private void ScrollListIfNecessary() {
		// A step past the last item is undone.
		if (_index + _selectedSlot > _itemList.Count-1) {
			_selectedSlot -= 1;
		}
		// The limit of 5 means five visible frames. Moving below the bottom frame keeps the
		// highlight on frame 4 and scrolls one item if more remain. For example, with 8 items,
		// _index 2 and slot 4, moving down makes _index 3 and highlights item 7.
		if (_selectedSlot >= 5) {
			_selectedSlot = 4;
			if ((_index + 1 + _selectedSlot) < _itemList.Count)
				_index +=1;
		}
		else if (_selectedSlot <= -1) {
			_selectedSlot = 0;			
			if ((_index) >= 1)
				_index -=1;
		}
		// ClampValues, called next, resets this -1 to 0 on an empty list.
		if (_itemList.Count < 1)
			_selectedSlot = -1;
		this.ClampValues();
	}
	
	/// <summary>
	/// equipmentSlot is cast directly to EquipmentSlot. The item is taken out of the inventory
	/// first. If equipping fails, RestoreItem puts it back at its original position, so the item is
	/// not lost.
	/// </summary>
	public virtual bool TrySelectItem(int equipmentSlot)
	{
		if (!GameStateMachine.instance) return false;
		InventoryControl inventory = GameStateMachine.instance.GetInventory();
		if (!inventory) return false;
		int selectedIndex = GetSelectedItemIndex();
		if (selectedIndex < 0)
			return false;
		ItemPosition startPosition = new ItemPosition(ItemOrigin.Inventory, selectedIndex);
		Item temp = inventory.PickUpInventoryItem(selectedIndex);
		bool success = inventory.EquipItem(temp, (EquipmentSlot)equipmentSlot, startPosition);
		if (success) {
			temp = null;
			SoundManager.Play(PrefabContainer.instance.getInventoryMoveSound());
		}
		else {
			inventory.RestoreItem(temp, startPosition);
			SoundManager.Play(PrefabContainer.instance.getGUIErrorSound());
		}

		UpdateInventoryList();
		return success; 
    }
	
	public virtual void Main ()
	{
	
	}			


}
