/*
 * Declares a parameterless void delegate type in the nmResult namespace.
 */
namespace nmResult
{
    public delegate void OnStarParametricRecalcProcessInvitedEventHandler();
}
