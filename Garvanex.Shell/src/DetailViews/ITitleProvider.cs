/*
 * Exposes a read-only string Title.
 */
namespace Garvanex.Shell.Views.DetailViews
{
    public interface ITitleProvider
    {
        string Title { get; }
    }
}
