/// <summary>
/// Declares no members, so only its default value exists.
/// </summary>
public enum ItemSlot {
	// Only a parameter of the unused Item(Dictionary<Affix,float>, ItemSlot) constructor.
}
