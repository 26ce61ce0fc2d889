/*
 * Declares the enumerations for screen size, brother behavior, and an internal fade state with in,
 * show, out and between phases.
 */
namespace AloneXmas
{
    public enum EScreenSize
    {
        Small,
        Medium,
        Large,
        XLarge
    }

    public enum EBrotherBehavior
    {
        StayPut,
        Wander,
        FindObject,
        FollowAndTalk,
        Read
    }

    /// <summary>
    /// Internal animation state variable
    /// </summary>
    enum EFadeState
    {
        In,
        Show,
        Out,
        Between
    }
}
