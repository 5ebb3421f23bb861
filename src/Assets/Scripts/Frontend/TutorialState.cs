/// <summary>
/// Tutorial stages in declared order, from Loading 0 to Done 6.
/// </summary>
public enum TutorialState {
	Loading, State1, State2, State3, State4, JackIn, Done
}
