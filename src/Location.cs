/// <summary>
/// Map locations; each name has its hotspot config file under Resources/ConfigFiles.
/// </summary>
public enum Location
{
	RussianMuseum,
	SwampLands,
	Circus
}
