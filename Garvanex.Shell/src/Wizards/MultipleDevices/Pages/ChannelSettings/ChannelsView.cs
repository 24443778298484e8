namespace Garvanex.Shell.Views.Wizards.MultipleDevices.Pages.ChannelSettings
{
    /// <summary>
    /// Page view of <see cref="ChannelsViewModel"/>.
    /// </summary>
    public class ChannelsView : ChannelsPageView
    {
        public ChannelsView(ChannelsViewModel viewModel) : base(viewModel)
        {
        }
    }
}
