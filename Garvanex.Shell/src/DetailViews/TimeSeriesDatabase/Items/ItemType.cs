
/*
 * Item kinds are numbered from 1, so the default value 0 matches no member.
 */
namespace Garvanex.Shell.Views.DetailViews.TimeSeriesDatabase.Items
{
    public enum ItemType
    {
        Table = 1,
        Field = 2,
    }
}
