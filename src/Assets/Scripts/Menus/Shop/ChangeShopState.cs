/*
 * Each frame, reads the active InControl device and pages the shop inventory left when Action3 is
 * pressed or right when Action4 is pressed.
 */
using System;
using InControl;
using UnityEngine;

[Serializable]
public class ChangeShopState : MonoBehaviour
{
	public ShopInventoryListGUIController ShopInventory;

	public virtual void Update()
	{
		var inputDevice = InputManager.ActiveDevice;
		if(inputDevice.GetControl(InputControlType.Action3).WasPressed)
			ShopInventory.SwitchLeft();
		if(inputDevice.GetControl(InputControlType.Action4).WasPressed)
			ShopInventory.SwitchRight();
	}
}
