/*
 * Backs the first page of the multiple-device wizard, which asks how many devices of which model
 * to add to which server. It reads the model and server lookup lists from the current session's
 * data reader caches and sorts them by display text. Adding and removing are both handed to the
 * parent wizard view model. Add passes it the three chosen values. Remove passes the rows selected
 * in the parent's device grid. The page listens to that grid's selection changes, so Update runs
 * each time the selection that the remove command depends on moves.
 */
using System.ComponentModel;
using System.Linq;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Helpers;

namespace Garvanex.Shell.Views.Wizards.MultipleDevices.Pages.AddDevices
{
    /// <summary>
    /// First page of the multiple-device wizard: how many devices of which model on which server
    /// to add, and removal of the devices selected in the grid.
    /// </summary>
    public class AddDevicesViewModel : MultipleDevicesPageViewModel
    {
        private readonly MultipleDeviceViewModel _parentViewModel;
        /// <summary>
        /// The count starts at 1 so the add condition Count &gt; 0 already holds. ModelId and
        /// ServerId start at 0, which the add command treats as nothing chosen.
        /// </summary>
        private int _count = 1;
        private int _modelId;
        private int _serverId;

        public AddDevicesViewModel(MultipleDeviceViewModel parentViewModel)
        {
            _parentViewModel = parentViewModel;

            var reader = Globals.CurrentSession.DataReader;
            Models = new BindingList<ILookupEntry>(reader.GetCache<DeviceModelWrapper>().Values
                .Select(x => (ILookupEntry)new LookupEntry<int>(x.Id, x.GetDisplayTitle()))
                .OrderBy(x => x.DisplayText)
                .ToList());
            Servers = new BindingList<ILookupEntry>(reader.GetCache<Server>().Values
                .Select(x => (ILookupEntry)new LookupEntry<int>(x.Id, x.Title))
                .OrderBy(x => x.DisplayText)
                .ToList());
            // With a single server there is nothing to choose.
            if (Servers.Count == 1)
            {
                // This writes the field, not the ServerId setter. With two or more servers,
                // ServerId stays 0 and Add stays unavailable until a server is picked.
                _serverId = (int)Servers[0].Value;
            }

            // Add is available only when all three values are set. For example, Count 3, ModelId 7
            // and ServerId 0 gives false; once a server is chosen it gives true.
            AddCommand = new HardCommand(() => _parentViewModel.AddDevices(Count, ModelId, ServerId), () => Count > 0 && ModelId != 0 && ServerId != 0);
            // Remove reads the grid's selection when it runs, not when the command was built. Its
            // condition gives false when nothing is selected.
            RemoveCommand = new HardCommand(
                () => _parentViewModel.RemoveDevices(_parentViewModel.DevicesGridViewModel.GetSelectedItems()),
                () => _parentViewModel.DevicesGridViewModel?.GetSelectedItems().Count > 0);
            _parentViewModel.DevicesGridViewModel.SelectedItemsChanged += (s, e) => Update();
        }

        public override MultipleDeviceGridViewType GridViewType => MultipleDeviceGridViewType.Device;

        public BindingList<ILookupEntry> Models { get; }

        public BindingList<ILookupEntry> Servers { get; }

        public int Count
        {
            get => _count;
            set => SetField2(ref _count, value);
        }

        public int ModelId
        {
            get => _modelId;
            set => SetField2(ref _modelId, value);
        }

        public int ServerId
        {
            get => _serverId;
            set => SetField2(ref _serverId, value);
        }

        public ICommand AddCommand { get; }

        public ICommand RemoveCommand { get; }
    }
}
