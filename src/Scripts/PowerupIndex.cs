/// <summary>
/// Explicit values pin Health and FullHeal to slots 1 and 2.
/// </summary>
public enum PowerupIndex {
	// PrefabContainer.Powerups: [0] the loot cube, [3] the networked loot cube.
	Health = 1, FullHeal = 2
}
