/// <summary>
/// Four value kinds: Float 0, Int 1, Bool 2, String 3.
/// </summary>
public enum ValueType {
	Float, Int, Bool, String
}
