/// <summary>
/// The modes GameStateMachine.getstate reports, such as Running and Chat.
/// </summary>
public enum GameState
{
	Loading,
	Running,
	Paused,
	EscapeMenu,
	Inventory,
	Shopping,
	Achievements,
	Options,
	Leveling,
	Info,
	Chat,
	PlayerList,
	Readme,
	GameOver,
	GameWon
}
