namespace Garvanex.Shell.Views.TableViews.Configuration.Layouts
{
    /// <summary>
    ///     The layout templates of the system.
    /// </summary>
    public class LayoutsTableView : TableView<LayoutsTableItem, LayoutsTableViewModel>
    {
        public LayoutsTableView()
        {
            GridViewBinder.AddResourceColumns<LayoutsTableItem>();
        }
    }
}
