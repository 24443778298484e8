using Garvanex.Infrastructure.Bindings.Commands;

namespace Garvanex.Shell.Views.Wizards.CopyDevices.Pages.AddDevices
{
    /// <summary>
    /// First page of the copy-device wizard: how many copies of the source device to add, and
    /// removal of the copies selected in the grid.
    /// </summary>
    public class AddDevicesViewModel : MultipleDevicesPageViewModel
    {
        private readonly CopyMultipleDeviceViewModel _parentViewModel;
        private int _count = 1;

        public AddDevicesViewModel(CopyMultipleDeviceViewModel parentViewModel)
        {
            _parentViewModel = parentViewModel;
            AddCommand = new HardCommand(() => _parentViewModel.AddCopies(Count), () => Count > 0 && _parentViewModel.SourceDevice != null);
            RemoveCommand = new HardCommand(
                () => _parentViewModel.RemoveDevices(_parentViewModel.DevicesGridViewModel.GetSelectedItems()),
                () => _parentViewModel.DevicesGridViewModel?.GetSelectedItems().Count > 0);
            _parentViewModel.DevicesGridViewModel.SelectedItemsChanged += (s, e) => Update();
        }

        public override MultipleDeviceGridViewType GridViewType => MultipleDeviceGridViewType.Device;

        /// <summary>
        /// Title of the device copied.
        /// </summary>
        public string SourceName => _parentViewModel.SourceDevice?.Title;

        public int Count
        {
            get => _count;
            set => SetField2(ref _count, value);
        }

        public ICommand AddCommand { get; }

        public ICommand RemoveCommand { get; }
    }
}
