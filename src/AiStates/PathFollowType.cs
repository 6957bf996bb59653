namespace AiStates
{
	/// <summary>
	/// What a path follower does at the end of its path.
	/// </summary>
	public enum PathFollowType
	{
		Loop,
		PingPong,
		Once
	}
}
