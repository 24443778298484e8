using System.Linq;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Views.Grids;

namespace Garvanex.Shell.Views.Wizards
{
    /// <summary>
    /// Name of the channel selected in a device wizard's channel grid; a name is given to one
    /// channel at a time.
    /// </summary>
    public abstract class ChannelsPageViewModel : MultipleDevicesPageViewModel
    {
        private readonly BaseGridViewModel<ChannelGridItem> _channelsGridViewModel;
        private readonly ViewModel _wizardViewModel;
        private string _channelName;

        protected ChannelsPageViewModel(BaseGridViewModel<ChannelGridItem> channelsGridViewModel, ViewModel wizardViewModel)
        {
            _channelsGridViewModel = channelsGridViewModel;
            _wizardViewModel = wizardViewModel;
            ApplyCommand = new HardCommand(ExecuteApplyCommand, () => IsSingle);
            CancelCommand = new HardCommand(Load, () => IsSingle);
            _channelsGridViewModel.SelectedItemsChanged += (s, e) => Load();
        }

        public override MultipleDeviceGridViewType GridViewType => MultipleDeviceGridViewType.Channel;

        public string ChannelName
        {
            get => _channelName;
            set => SetField2(ref _channelName, value);
        }

        /// <summary>
        /// Exactly one channel is selected.
        /// </summary>
        public bool IsSingle => _channelsGridViewModel.GetSelectedItems().Count == 1;

        public ICommand ApplyCommand { get; }

        /// <summary>
        /// Shows the selected channel's name again, dropping the edit.
        /// </summary>
        public ICommand CancelCommand { get; }

        private void Load()
        {
            ChannelName = IsSingle ? _channelsGridViewModel.GetSelectedItems().First().ChannelName : null;
            Update();
        }

        private void ExecuteApplyCommand()
        {
            var item = _channelsGridViewModel.GetSelectedItems().First();
            item.ChannelName = ChannelName;
            item.Update();
            _wizardViewModel.Update();
        }
    }
}
