/// <summary>
/// Building states in declared order: idle, being hacked, ending a hack, dead.
/// </summary>
public enum BuildingState {
	Idle, BeingHacked, EndingHack, Dead
}
