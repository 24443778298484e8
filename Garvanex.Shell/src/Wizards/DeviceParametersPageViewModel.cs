/*
 * Keeps one editable set of connection parameters for the devices selected in a grid. Whenever the
 * grid selection changes, the fields are reloaded from the first selected device. Apply copies
 * them onto every selected device and then updates the wizard. Cancel reloads the same way, so
 * unapplied edits are lost both on Cancel and on any selection change. Both commands are enabled
 * only while at least one device is selected.
 */
using System.Collections.Generic;
using System.Linq;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Views.Grids;

namespace Garvanex.Shell.Views.Wizards
{
    /// <summary>
    /// Connection parameters of the devices selected in a device wizard's grid: shown from the
    /// first of them, applied to all of them.
    /// </summary>
    public abstract class DeviceParametersPageViewModel<TItem> : MultipleDevicesPageViewModel where TItem : IDeviceConnectionItem
    {
        private readonly BaseGridViewModel<TItem> _devicesGridViewModel;
        private readonly ViewModel _wizardViewModel;
        private string _host;
        private int _port;
        private string _username;
        private string _password;

        protected DeviceParametersPageViewModel(BaseGridViewModel<TItem> devicesGridViewModel, ViewModel wizardViewModel)
        {
            _devicesGridViewModel = devicesGridViewModel;
            _wizardViewModel = wizardViewModel;
            ApplyCommand = new HardCommand(ExecuteApplyCommand, () => HasSelection);
            CancelCommand = new HardCommand(Load, () => HasSelection);
            // Subscribed for the page's lifetime, so every selection change replaces whatever is
            // in the fields.
            _devicesGridViewModel.SelectedItemsChanged += (s, e) => Load();
        }

        public override MultipleDeviceGridViewType GridViewType => MultipleDeviceGridViewType.Device;

        public string Host
        {
            get => _host;
            set => SetField2(ref _host, value);
        }

        public int Port
        {
            get => _port;
            set => SetField2(ref _port, value);
        }

        public string Username
        {
            get => _username;
            set => SetField2(ref _username, value);
        }

        public string Password
        {
            get => _password;
            set => SetField2(ref _password, value);
        }

        /// <summary>
        /// Has no field of its own: it reads the grid's selection on every call, so it always
        /// matches the current selection.
        /// </summary>
        public bool HasSelection => SelectedItems.Count > 0;

        public ICommand ApplyCommand { get; }

        /// <summary>
        /// Shows the selected devices' values again, dropping the edits.
        /// </summary>
        public ICommand CancelCommand { get; }

        private IList<TItem> SelectedItems => _devicesGridViewModel.GetSelectedItems();

        private void Load()
        {
            // With nothing selected, first is null: the three text fields become null and Port
            // becomes 0.
            var first = SelectedItems.FirstOrDefault();
            Host = first?.Host;
            Port = first?.Port ?? 0;
            Username = first?.Username;
            Password = first?.Password;
            Update();
        }

        private void ExecuteApplyCommand()
        {
            // Every selected device gets the same four values. For example, selecting three
            // devices and applying port 8080 sets 8080 on all three. Each item is updated on its
            // own before the wizard as a whole.
            foreach (var item in SelectedItems)
            {
                item.Host = Host;
                item.Port = Port;
                item.Username = Username;
                item.Password = Password;
                item.Update();
            }

            _wizardViewModel.Update();
        }
    }
}
