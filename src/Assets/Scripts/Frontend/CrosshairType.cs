/// <summary>
/// Six crosshair kinds in declared order, Normal 0 to Hack 5.
/// </summary>
public enum CrosshairType {
	Normal, Friendly, Enemy, Store, Info, Hack
}
