namespace Garvanex.Shell.Views.Wizards.CopyDevices.Pages.ChannelSettings
{
    /// <summary>
    /// Name of the channel selected in the copy-device wizard.
    /// </summary>
    public class ChannelsViewModel : ChannelsPageViewModel
    {
        public ChannelsViewModel(CopyMultipleDeviceViewModel parentViewModel)
            : base(parentViewModel.ChannelsGridViewModel, parentViewModel)
        {
        }
    }
}
