/// <summary>
/// Mode of ControllerInventoryGUI; choosing a slot is tracked by its _choosingSlot flag instead.
/// </summary>
public enum ControllerInventoryGUIState {
	ItemSelect
}
