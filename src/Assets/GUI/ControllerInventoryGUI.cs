using System;
using UnityEngine;

// The controller's inventory panel (and, through ShopUGUI, the controller's shop): the left stick scrolls the item list;
// Confirm takes the selected item to the equipment wheel, where the left stick picks a slot and Confirm equips it there (Back returns to the list).
// A panel with no wheel (the shop) hands Confirm straight to its list. The frames show the selected item and the item in the chosen slot.
[Serializable]
public class ControllerInventoryGUI : MonoBehaviour
{
	public InventoryListGUIController InventoryList;
	public ScrollWithLeftStick ListScroller;
	public SelectWithLeftStickAngle EquipmentSelector;
	public ItemFrameController SelectedItemFrame;
	public ItemFrameController CompareItemFrame;

	protected ControllerInventoryGUIState _state = ControllerInventoryGUIState.ItemSelect;
	protected bool _choosingSlot;
	protected int _selectedSlot;
	protected Item _selectedItem;

	public virtual void OnEnable()
	{
		SetState(ControllerInventoryGUIState.ItemSelect);
		UpdateInventoryList();
	}

	public virtual void Update()
	{
		if (!ControlManager.instance)
			return;
		BlackIceCharacterActions actions = ControlManager.instance.actions;
		if (actions.Confirm.WasPressed)
		{
			if (_choosingSlot || !EquipmentSelector)
			{
				InventoryList.TrySelectItem(_selectedSlot);
				SetState(ControllerInventoryGUIState.ItemSelect);
				UpdateInventoryList();
			}
			else if (_selectedItem != null)
				ChooseSlot();
		}
		else if (actions.Back.WasPressed && _choosingSlot)
			SetState(ControllerInventoryGUIState.ItemSelect);
		else if (actions.Back.WasPressed || actions.Inventory.WasPressed)
		{
			GUISelector.instance.CloseCurrent();
			GameStateMachine.instance.setstate_running();
		}
	}

	// Browse the item list; the wheel holds its last slot
	public virtual void SetState(ControllerInventoryGUIState state)
	{
		_state = state;
		_choosingSlot = false;
		if (ListScroller)
			ListScroller.UnpauseInput();
		if (EquipmentSelector)
			EquipmentSelector.ConfirmSelection();
		if (InventoryList)
			InventoryList.ShowSelection();
	}

	// Pick the slot for the selected item on the wheel
	public virtual void ChooseSlot()
	{
		_choosingSlot = true;
		if (ListScroller)
			ListScroller.PauseInput();
		EquipmentSelector.DefaultColors();
	}

	public virtual void UpdateInventoryList()
	{
		if (InventoryList)
			InventoryList.UpdateInventoryList();
		if (EquipmentSelector)
			EquipmentSelector.UpdateAllSlots();
		UpdateSelectedEquipmentSlot(_selectedSlot);
	}

	public virtual void UpdateSelectedEquipmentSlot(int slot)
	{
		_selectedSlot = slot;
		if (!CompareItemFrame || !GameStateMachine.instance)
			return;
		InventoryControl inventory = GameStateMachine.instance.GetInventory();
		if (inventory)
			CompareItemFrame.UpdateSelectedItem(inventory.Equipment[slot], false);
	}

	public virtual void UpdateSelectedCompareItem(Item item, bool justBrowsing)
	{
		_selectedItem = item;
		if (SelectedItemFrame)
			SelectedItemFrame.UpdateSelectedItem(item, justBrowsing);
	}
}
