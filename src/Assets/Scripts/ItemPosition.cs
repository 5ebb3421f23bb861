/// <summary>
/// Serializable record locating an item by its origin and an index, optionally tied to a store
/// building.
/// </summary>
[System.Serializable]
public class ItemPosition
{
	public ItemOrigin Origin;

	public int Index;

	public StoreBuilding Store;

	public ItemPosition(ItemOrigin o, int index)
	{
		Origin = o;
		Index = index;
		// Left null when the constructor gets no store.
		Store = null;
	}

	public ItemPosition(ItemOrigin o, int index, StoreBuilding s)
	{
		Origin = o;
		Index = index;
		Store = s;
	}
}
