namespace Garvanex.Shell.Views.TableViews.Configuration.ExternalServices
{
    /// <summary>
    ///     The external services of the system and their groups.
    /// </summary>
    public class ExternalServicesTableView : TableView<ExternalServicesTableItem, ExternalServicesTableViewModel>
    {
        public ExternalServicesTableView()
        {
            GridViewBinder.AddResourceColumns<ExternalServicesTableItem>();
        }
    }
}
