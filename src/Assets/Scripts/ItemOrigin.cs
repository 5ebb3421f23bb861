/// <summary>
/// Where an item sits: inventory, equipment, store or buyback.
/// </summary>
public enum ItemOrigin {
	Inventory, Equipment, Store, Buyback
}
