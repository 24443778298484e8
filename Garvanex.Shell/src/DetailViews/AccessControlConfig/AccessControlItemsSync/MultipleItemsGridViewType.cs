/*
 * Grid view kinds for multiple items: None is 0, AccessControlItem is 1.
 */
namespace Garvanex.Shell.Views.DetailViews.AccessControlConfig.AccessControlItemsSync
{
    public enum MultipleItemsGridViewType
    {
        None,
        AccessControlItem
    }
}
