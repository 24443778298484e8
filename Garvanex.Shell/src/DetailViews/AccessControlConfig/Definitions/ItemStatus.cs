/*
 * Item states: Unchanged 0, New 1, Updated 2, Orphan 3; Unchanged is the default value.
 */
namespace Garvanex.Shell.Views.DetailViews.AccessControlConfig.Definitions
{
    public enum ItemStatus
    {
        Unchanged,
        New,
        Updated,
        Orphan
    }
}
