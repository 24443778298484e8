namespace Garvanex.Shell.Views.Wizards.MultipleDevices.Pages.ChannelSettings
{
    /// <summary>
    /// Name of the channel selected in the multiple-device wizard.
    /// </summary>
    public class ChannelsViewModel : ChannelsPageViewModel
    {
        public ChannelsViewModel(MultipleDeviceViewModel parentViewModel)
            : base(parentViewModel.ChannelsGridViewModel, parentViewModel)
        {
        }
    }
}
