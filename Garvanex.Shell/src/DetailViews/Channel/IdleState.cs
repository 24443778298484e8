/*
 * Open is explicitly 0, which makes it the default, and Closed is 1.
 */
namespace Garvanex.Shell.Views.DetailViews.Channel
{
    public enum IdleState
    {
        Open = 0,
        Closed = 1
    }
}
