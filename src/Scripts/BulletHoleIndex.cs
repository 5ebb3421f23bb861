/// <summary>
/// One bullet hole index, Normal, with value 0.
/// </summary>
public enum BulletHoleIndex {
	Normal
}
