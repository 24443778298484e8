using Garvanex.Views.Grids;

namespace Garvanex.Shell.Views.DetailViews.AccessControlConfig.AccessControlItems
{
    /// <summary>
    /// The rows of the items page: a group row per object type and the controller's objects under it.
    /// </summary>
    public class ItemsTable : GridViewModel<Item>
    {
    }
}
