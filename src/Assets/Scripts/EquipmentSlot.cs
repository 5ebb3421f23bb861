public enum EquipmentSlot {
	// Labels: L-Click, R-Click, 1, 2, 3, 4, 5, Shift, Space
	LeftClick = 0, RightClick, Slot1, Slot2, Slot3, Slot4, Slot5, Shift, Space
}
