/*
 * Enums for fade-out style and deactivation trigger; an unset value is None or Never.
 */
namespace Exploder
{
    public enum FadeoutOptions
    {
        None,
        FadeoutAlpha,
        ScaleDown
    }

    public enum DeactivateOptions
    {
        Never,
        OutsideOfCamera,
        Timeout
    }
}
