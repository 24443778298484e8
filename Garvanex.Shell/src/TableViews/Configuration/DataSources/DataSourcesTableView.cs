namespace Garvanex.Shell.Views.TableViews.Configuration.DataSources
{
    /// <summary>
    ///     The data sources, data source profiles and time-series databases of the system.
    /// </summary>
    public class DataSourcesTableView : TableView<DataSourcesTableItem, DataSourcesTableViewModel>
    {
        public DataSourcesTableView()
        {
            GridViewBinder.AddResourceColumns<DataSourcesTableItem>();
        }
    }
}
