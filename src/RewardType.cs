/// <summary>
/// Kind of a mission reward, read from the "rewardtype" key of the location config files.
/// </summary>
public enum RewardType
{
	Skill,
	Shields
}
