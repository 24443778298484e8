/*
 * Has a single member, Default, whose value 0 is also default(PageGroupType).
 */
namespace Garvanex.Shell.Views.DetailViews
{
    public enum PageGroupType
    {
        Default,
    }
}
