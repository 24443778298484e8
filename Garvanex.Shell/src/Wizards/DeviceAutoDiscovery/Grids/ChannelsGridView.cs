using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.Wizards.DeviceAutoDiscovery.Grids
{
    /// <summary>
    /// Grid of the channels of the found devices; the first column picks the channels to add.
    /// </summary>
    public class ChannelsGridView : WizardGridView
    {
        public ChannelsGridView(ChannelsGridViewModel viewModel)
        {
            GridView.OptionsBehavior.Editable = true;
            GridViewBinder
                .AddColumn(c => c.NewColumn(Resources.DeviceAutoDiscoveryView_SelectedColumn, 40, (ChannelsGridItem x) => x.IsSelected))
                .AddColumn(c => c.NewColumn(Resources.DeviceAutoDiscoveryView_ChannelColumn, 180, (ChannelsGridItem x) => x.ChannelName))
                .AddColumn(c => c.NewColumn(Resources.DeviceAutoDiscoveryView_TitleColumn, 180, (ChannelsGridItem x) => x.DeviceTitle));
            ViewModel = viewModel;
        }
    }
}
