/// <summary>
/// Outcome of one mission objective; Incomplete is the default value.
/// </summary>
public enum ObjectiveResult
{
	Incomplete,
	Complete,
	Failed
}
