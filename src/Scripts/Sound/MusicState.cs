/// <summary>
/// Music moods numbered by declaration order, Menu 0 to GameOver 6.
/// </summary>
public enum MusicState {
	Menu, Standard, JackingIn, Hacking, OutOfRange, Shark, GameOver
}
