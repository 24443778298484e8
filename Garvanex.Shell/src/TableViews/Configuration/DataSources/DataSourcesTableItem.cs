using CentralServer;

namespace Garvanex.Shell.Views.TableViews.Configuration.DataSources
{
    /// <summary>
    ///     A row of the data sources table: a data source, a data source profile or a time-series database.
    /// </summary>
    public class DataSourcesTableItem : ResourceTableItem
    {
        public DataSourcesTableItem(IResource resource)
            : base(resource)
        {
        }
    }
}
