/// <summary>
/// Buff kinds; BuffManager keeps at most one running Buff per value.
/// </summary>
public enum BuffEnum {
	Colorized, Converted, Frozen, OnFire, Slowing, Sprinting, Stunned, TempSprinting
}
