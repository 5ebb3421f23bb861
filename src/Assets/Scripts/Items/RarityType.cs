/// <summary>
/// Real rarities are 0 to 4; request-only values continue from 5.
/// </summary>
public enum RarityType {
	Common = 0, Uncommon = 1, Rare = 2, Epic = 3, Unique = 4,
	// Requests only (ItemGenerator)
	Any, UncommonOrBetter, RareOrBetter, EpicOrBetter, NotUnique
}
