/// <summary>
/// Outcome of a mission; NONE, value zero, is the default.
/// </summary>
public enum MissionResult
{
	NONE,
	Pending,
	Complete,
	Failed,
	Incomplete
}
