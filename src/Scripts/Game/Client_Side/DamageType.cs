/// <summary>
/// Two damage types: Normal 0 and Rainbow 1.
/// </summary>
public enum DamageType {
	Normal, Rainbow
}
