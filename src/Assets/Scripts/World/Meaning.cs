/// <summary>
/// GenerateText casts Random.Range(0,6) to Meaning, so keep this order.
/// </summary>
public enum Meaning {
	// The first six are drawn with Random.Range(0,6); nothing stays last.
	bank, biology, country, space, tech, weapons, nothing
}
