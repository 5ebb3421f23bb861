/// <summary>
/// The main menu's screens: main, options, achievements and about.
/// </summary>
public enum MainMenuGameState {
	Main, Options, Achievements, About
}
