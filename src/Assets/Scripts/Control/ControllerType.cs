/// <summary>
/// Names the two controller kinds: XBox and PlayStation.
/// </summary>
public enum ControllerType {
	XBox, PlayStation
}
