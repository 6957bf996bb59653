/// <summary>
/// Kind of a mission objective, read from the "objectivetype" key of the location config files.
/// </summary>
public enum ObjectiveType
{
	None,
	ClearTheArea,
	ClearTheAreaWithSkill,
	DefeatTheWaves,
	DefeatTheBoss,
	BossHealth,
	RescueCivilians,
	RaceTheClock,
	Collect,
	Destruction,
	Protect
}
