/*
 * Has a single member, Default, with value 0, which is also the type's default.
 */
namespace Garvanex.Shell.Views.DetailViews.AccessControlConfig.AccessControlItemsSync
{
    public enum MultipleItemsPageGroupType
    {
        Default,
    }
}
