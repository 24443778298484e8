/*
 * Two read-only flags reporting whether an item is created or updated.
 */
using CentralServer;

namespace Garvanex.Shell.Views.TableViews
{
    public interface IVersionableItem
    {
        bool IsCreated { get; }
        bool IsUpdated { get; }
    }
}
