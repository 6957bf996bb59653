/// <summary>
/// Kind of a mission map hotspot, read from the "type" key of the location config files.
/// </summary>
public enum HotspotType
{
	StandardLocationHotspot,
	DeployHotspot,
	SocialHotspot,
	DangerZoneHotspot,
	StanGuestHotspot
}
