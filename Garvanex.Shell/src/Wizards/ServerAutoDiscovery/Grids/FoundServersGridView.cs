using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.Wizards.ServerAutoDiscovery.Grids
{
    /// <summary>
    /// Grid of the found servers; the first column picks the servers to add.
    /// </summary>
    public class FoundServersGridView : WizardGridView
    {
        public FoundServersGridView(FoundServersGridViewModel viewModel)
        {
            GridView.OptionsBehavior.Editable = true;
            // Titles and ports are edited on the parameters page; the grid only picks the servers.
            GridViewBinder
                .AddColumn(c => c.NewColumn(Resources.FoundServersGridView_SelectedColumn, 40, (FoundServerGridItem x) => x.IsSelected))
                .AddColumn(c => c.NewColumn(Resources.FoundServersGridView_TitleColumn, 180, (FoundServerGridItem x) => x.Title))
                .AddColumn(c => c.NewColumn(Resources.FoundServersGridView_HostColumn, 120, (FoundServerGridItem x) => x.Host))
                .AddColumn(c => c.NewColumn(Resources.FoundServersGridView_PortColumn, 60, (FoundServerGridItem x) => x.Port))
                .AddColumn(c => c.NewColumn(Resources.FoundServersGridView_VersionColumn, 80, (FoundServerGridItem x) => x.Version));
            ViewModel = viewModel;
        }
    }
}
