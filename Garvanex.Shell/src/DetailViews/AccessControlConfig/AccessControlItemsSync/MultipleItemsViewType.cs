/*
 * View kinds: None is explicitly 0 and Details is 1.
 */
namespace Garvanex.Shell.Views.DetailViews.AccessControlConfig.AccessControlItemsSync
{
    public enum MultipleItemsViewType
    {
        None = 0,
        Details
    }
}
