/*
 * Enums for playback direction and for enable or disable conditions around playback.
 */
namespace AnimationOrTween
{
    public enum Direction
    {
        Reverse = -1,
        /// <summary>
        /// Toggle is 0 and Forward is 1.
        /// </summary>
        Toggle,
        Forward
    }

    public enum EnableCondition
    {
        DoNothing = 0,
        EnableThenPlay = 1
    }

    public enum DisableCondition
    {
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1
    }
}
