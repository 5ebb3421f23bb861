using System;
using UnityEngine;
using UnityEngine.UI;

// One slot of the controller's equipment wheel: which slot it stands for, and the icon and name of the item equipped there.
[Serializable]
public class EquipmentFrameController : MonoBehaviour
{
	public EquipmentSlot Slot = EquipmentSlot.LeftClick;
	public SetIconByInventorySlot IconSetter;
	public Text NameText;

	public virtual void OnEnable()
	{
		// Refreshes every time the frame is shown, so it reflects changes made while it was
		// hidden.
		LoadContent();
	}

	public virtual EquipmentSlot GetSelectedSlot()
	{
		return Slot;
	}

	public virtual void LoadContent()
	{
		// The icon is set up even when the name text cannot be filled in.
		if (IconSetter)
			IconSetter.SetEquipmentSlotToWatch((int)Slot);
		if (!NameText || !GameStateMachine.instance)
			return;
		InventoryControl inventory = GameStateMachine.instance.GetInventory();
		if (!inventory)
			return;
		// The slot's integer value indexes Equipment. An empty slot shows "Empty".
		Item item = inventory.Equipment[(int)Slot];
		NameText.text = inventory.GetEquipmentSlotName(Slot) + ": " + (item != null ? item.getName() : "Empty");
	}
}
