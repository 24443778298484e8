namespace Garvanex.Shell.Views.TableViews.Configuration.Maps
{
    /// <summary>
    ///     The image and geo maps of the system.
    /// </summary>
    public class MapsTableView : TableView<MapsTableItem, MapsTableViewModel>
    {
        public MapsTableView()
        {
            GridViewBinder.AddResourceColumns<MapsTableItem>();
        }
    }
}
