/// <summary>
/// One sound index, Jetpack, with value 0.
/// </summary>
public enum SoundIndex {
	Jetpack
}
