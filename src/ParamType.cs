/// <summary>
/// The kind of saved value that an Achievement's data and onSuccessData name.
/// </summary>
public enum ParamType {
	Int,
	Float,
	String
}
