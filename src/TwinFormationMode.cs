/// <summary>
/// Where the trailing twin takes its place around the lead twin.
/// </summary>
public enum TwinFormationMode
{
	ClosestPoint,
	OriginalPoint
}
