using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.Wizards
{
    /// <summary>
    /// Grid of the channels of the devices a device wizard adds.
    /// </summary>
    public abstract class WizardChannelsGridView : WizardGridView
    {
        protected WizardChannelsGridView()
        {
            GridViewBinder
                .AddColumn(c => c.NewColumn(Resources.MultipleDeviceView_ChannelNameColumn, 200, (ChannelGridItem x) => x.ChannelName))
                .AddColumn(c => c.NewColumn(Resources.MultipleDeviceView_DeviceNameColumn, 150, (ChannelGridItem x) => x.DeviceName));
        }
    }
}
