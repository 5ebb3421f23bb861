/// <summary>
/// With no members, any value of this type is an unnamed cast integer.
/// </summary>
public enum BuildingIndex {
	// Indexes PrefabContainer.Buildings; no building is named by the scripts.
}
