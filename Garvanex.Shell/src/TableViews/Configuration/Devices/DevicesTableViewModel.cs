/*
 * Drives the device configuration table. It builds the list of device groups and devices from
 * server data, offers filters and create, edit and navigate actions over that list, and opens the
 * dialogs that create or edit devices. GetResourceData fetches the server objects; when the
 * snapshot in _lastResult still matches, it reuses the previous sorted list, and otherwise it
 * rebuilds and sorts the list. Before opening any dialog, each device-creating command asks
 * ValidateCanAddDevicesAsync whether a free channel remains, and shows a warning when none does.
 * With several rows selected, the shared edit action becomes a bulk edit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Extensions;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Data;
using Garvanex.Shell.Views.BulkEdit.Device;
using Garvanex.Shell.Views.Common;
using Garvanex.Shell.Views.DetailViews;
using Garvanex.Shell.Views.DetailViews.Device;
using Utils = Garvanex.Shell.Views.Common.Utils;

namespace Garvanex.Shell.Views.TableViews.Configuration.Devices
{
    [Id("{C50BDB7E-9BF6-45F1-BE9D-9B88C151A73F}")]
    public class DevicesTableViewModel : ConfigurationResourceTableViewModel<DevicesTableItem>
    {
        #region Constants

        /// <summary>
        /// Id of the device model that the create-from-URL command looks up in the configuration
        /// cache. The model is accepted only when its driver data equals
        /// GenericRtspDeviceDriverData.
        /// </summary>
        private const int GenericRtspDeviceModelId = 99980;

        private const string GenericRtspDeviceDriverData = "ManagedDevices\\Rtsp";

        #endregion

        #region Fields

        /// <summary>
        /// Assigned once in the constructor so that the selection handler can change this action's
        /// caption between single edit and bulk edit.
        /// </summary>
        private readonly UserAction _editAction;

        /// <summary>
        /// Holds the result of the last load. GetResourceData reads and writes it, and clears it
        /// when the server returns no data so that the next load rebuilds the list.
        /// </summary>
        private ItemsSnapshot _lastResult;

        #endregion

        #region Constructors

        public DevicesTableViewModel() : base(true, true)
        {
            // The first two filters are always present and split rows by item type. The
            // replication filter and the no-parent filter are added only when their features are
            // enabled, so the number of filters depends on the enabled features.
            Filters.Add(new TableFilter<DevicesTableItem>
            {
                GetIsVisible = (x) => x.ItemType == ResourceType.DeviceGroup,
                ComposeText = (count) => string.Format(Properties.Resources.DevicesTableViewModel_Filters_DeviceGroup_Format, count)
            });
            Filters.Add(new TableFilter<DevicesTableItem>
            {
                GetIsVisible = (x) => x.ItemType == ResourceType.Device,
                ComposeText = (count) => string.Format(Properties.Resources.DevicesTableViewModel_Filters_Device_Format, count)
            });

            if (Globals.Features.Contains(Feature.ManagedDevices))
            {
                Filters.Add(new TableFilter<DevicesTableItem>
                {
                    GetIsVisible = (x) => x.IsReplication,
                    ComposeText = (count) => string.Format(Properties.Resources.DevicesTableViewModel_Filters_IsReplication_Format, count)
                });
            }

            if (Globals.Features.Contains(Feature.MultiServer))
            {
                Filters.Add(new TableFilter<DevicesTableItem>
                {
                    GetIsVisible = (x) => x.ItemType == ResourceType.Device && ((Device)x.Resource).ParentId == 0,
                    ComposeText = (count) => string.Format(Properties.Resources.DevicesTableViewModel_Filters_DeviceNoParentId_Format, count)
                });
            }

            AddRootObjectsFilter(ResourceType.DeviceGroup);

            // Creating a device is the default action. Its restriction lists the Device and Server
            // object types, while group creation lists only DeviceGroup.
            Actions.Add(new UserAction(ExecuteCreateDeviceCommand) { Text = ServerModelHelpers.GetCsObjectInfo(CSObjectTypes.Device).NewItemCommandTitle, ActionType = UserActionType.Create, IsDefault = true, Restrictions = { new ObjectTypesRestriction(CSObjectTypes.Device, CSObjectTypes.Server) } });
            Actions.Add(new UserAction(ExecuteCreateGroupCommand) { Text = ServerModelHelpers.GetCsObjectInfo(CSObjectTypes.DeviceGroup).NewItemCommandTitle, ActionType = UserActionType.Create, Restrictions = { new ObjectTypesRestriction(CSObjectTypes.DeviceGroup) } });

            if (Globals.Features.Contains(Feature.ExtendedGE089SSpecialization))
            {
                Actions.Add(new UserAction(ExecuteCreateMultipleIpDevicesCommand) { Text = Properties.Resources.DevicesTableViewModel_Actions_CreateMultipleIpDevices_Text, ActionType = UserActionType.Create, Restrictions = { new ObjectTypesRestriction(CSObjectTypes.Device, CSObjectTypes.Server) } });
            }

            if (Globals.Features.Contains(Feature.ExtendedGE089SSpecialization))
            {
                Actions.Add(new UserAction(ExecuteCreateCopyDeviceCommand, CanExecuteCreateCopyDeviceCommand) { Text = Properties.Resources.DevicesTableViewModel_Actions_CreateCopyDevice_Text, ActionType = UserActionType.Create, Restrictions = { new ObjectTypesRestriction(CSObjectTypes.Device, CSObjectTypes.Server) } });
            }

            Actions.Add(new UserAction(ExecutePerformDeviceAutodiscoveryCommand) { Text = Properties.Resources.DevicesTableViewModel_Actions_DeviceAutodiscovery_Text, ActionType = UserActionType.Create, Restrictions = { new ObjectTypesRestriction(CSObjectTypes.Device, CSObjectTypes.Server) } });
            Actions.Add(new UserAction(ExecuteCreateDeviceFromUrlCommand) { Text = Properties.Resources.DevicesTableViewModel_Actions_CreateFromUrl_Text, ActionType = UserActionType.Create, Restrictions = { new ObjectTypesRestriction(CSObjectTypes.Device, CSObjectTypes.Server) } });
            AddDefaultCopyAction();
            // The reference is kept so that DevicesTableViewModel_SelectedItemsChanged can change
            // the action's caption.
            _editAction = AddDefaultEditAction();
            AddAssignGroupAction(ResourceType.Device);
            AddRemoveFromGroupAction();
            Actions.Add(new UserAction(ExecuteNavigateToChannelsCommand, CanExecuteNavigateToChannelsCommand) { Text = Properties.Resources.DevicesTableViewModel_Actions_NavigateToChannels_Text, ActionType = UserActionType.Navigation, Restrictions = { new UserPermissionsRestriction(AdminPermissions.Channels) } });

            AddDefaultDeleteAction();
            SelectedItemsChanged += DevicesTableViewModel_SelectedItemsChanged;
        }

        #endregion

        #region Protected and Forwarding Methods

        /// <summary>
        /// With no selection the edit is disabled, and with one selection the base rule decides.
        /// With several, every selected row must be a device whose own edit command can execute,
        /// because bulk edit handles only devices. For example, two devices plus one group gives
        /// false.
        /// </summary>
        protected override bool CanExecuteEditSelectedItemCommand()
        {
            if (SelectedCount == 0)
            {
                return false;
            }
            if (SelectedCount == 1)
            {
                return base.CanExecuteEditSelectedItemCommand();
            }
            return !GetSelectedItems().Any(x => x.ItemType != ResourceType.Device || !GetEditCommandForItem(x).CanExecute(x));
        }

        /// <summary>
        /// A single selection goes to the base editor. With several selected, all of the devices
        /// are loaded into one bulk-edit dialog, and the table refreshes only when that dialog
        /// reports success.
        /// </summary>
        protected override async void ExecuteEditSelectedItemCommand()
        {
            if (SelectedCount == 1)
            {
                base.ExecuteEditSelectedItemCommand();
                return;
            }

            var devices = GetSelectedItems().ToList().Select(x => x.Device).ToList();
            using (var view = new BulkEdit.Device.DeviceView())
            {
                var viewModel = new DevicesDialogViewModel();
                view.ViewModel = viewModel;
                viewModel.DeviceViewModel.Load(devices);

                var response = DialogUtils.ShowDialogView(view);
                if (response.IsSuccess)
                    await RefreshAsync();
            }
        }

        protected override async Task<GetDataResponse> GetResourceData(GetDataOptions options, CancellationToken cancellationToken)
        {
            var data = (await GetServerDataAsync(new List<CSObjectTypes> { CSObjectTypes.Device, CSObjectTypes.DeviceGroup, CSObjectTypes.ManagedGateway, CSObjectTypes.ManagedDeviceBase, CSObjectTypes.Server }, cancellationToken));
            // The field is copied to a local so that the match check and the returned items come
            // from the same snapshot.
            var lastResult = _lastResult;
            if (data == null)
            {
                _lastResult = null;
                return null;
            }
            // When the stored snapshot matches the new data, the cached list is returned.
            // HasChanges = false reports that nothing changed, so the rows need not be rebuilt.
            if (lastResult != null && lastResult.Match(data))
            {
                return new GetDataResponse(lastResult.Items) { IsSorted = true, HasChanges = false };
            }

            var devices = data.GetReadOnlyEntityMap<Device>();
            var groups = data.GetReadOnlyEntityMap<DeviceGroup>();

            var result = new List<DevicesTableItem>();
            // Groups are added before devices, but Sort then reorders the combined list, and
            // IsSorted reports that it is already ordered.
            result.AddRange(groups.Select(x => new DevicesTableItem(x.Value)));
            result.AddRange(devices.Select(x => new DevicesTableItem(x.Value)));
            Sort(ref result);

            // The snapshot is stored only after sorting, so a later match returns the sorted list.
            _lastResult = new ItemsSnapshot(data, result);
            return new GetDataResponse(result) { IsSorted = true };
        }

        #endregion

        #region Private Methods

        private bool CanExecuteAssignServerCommand()
        {
            return GetSelectedItems().Where(x => x.ItemType == ResourceType.Device && !x.Device.ConfigFlags.HasAnyFlag(DeviceModelCapabilities.DiagnosticDevice)).Any();
        }

        /// <summary>
        /// Returns true whatever the selection. When nothing is current,
        /// ExecuteCreateCopyDeviceCommand passes null through its null-conditional access.
        /// </summary>
        private bool CanExecuteCreateCopyDeviceCommand()
        {
            return true;
        }

        private bool CanExecuteNavigateToChannelsCommand()
        {
            // Counts only device rows, so one device plus any number of groups still enables
            // navigation, while two devices disable it.
            return GetSelectedItems().Where(x => x.ItemType == ResourceType.Device).Count() == 1;
        }

        private void DevicesTableViewModel_SelectedItemsChanged(object sender, EventArgs e)
        {
            // Zero or one selected rows give the single-edit caption, and two or more give the
            // bulk-edit caption. This matches the branch taken in ExecuteEditSelectedItemCommand.
            _editAction.Text = SelectedCount < 2 ? Properties.Resources.DevicesTableViewModel_SelectedItemsChanged_Edit : Properties.Resources.DevicesTableViewModel_SelectedItemsChanged_BulkEdit;
        }

        private async void ExecuteAssignServerCommand()
        {
            if (Utils.AssignServer(GetSelectedItems().Where(x => x.ItemType == ResourceType.Device && !x.Device.ConfigFlags.HasAnyFlag(DeviceModelCapabilities.DiagnosticDevice)).Select(x => (Device)x.Resource)))
                await RefreshAsync();
        }

        private async void ExecuteCreateCopyDeviceCommand()
        {
            if (!await ValidateCanAddDevicesAsync())
            {
                DialogUtils.ShowWarning(Properties.Resources.DevicesTableViewModel_ExecuteCreateDeviceCommand_TooManyDevices);
                return;
            }

            // If nothing is current, both Source and CopyFrom are null. The table refreshes only
            // when Utils reports that copies were created.
            if (Utils.CreateCopyDevices(new ResourceContext { Source = Current?.CsObject, CopyFrom = Current?.Resource }))
                await RefreshAsync();
        }

        private async void ExecuteCreateDeviceCommand()
        {
            if (!await ValidateCanAddDevicesAsync())
            {
                DialogUtils.ShowWarning(Properties.Resources.DevicesTableViewModel_ExecuteCreateDeviceCommand_TooManyDevices);
                return;
            }

            // The new device is placed in the parent group of the current context, and
            // ProcessResult handles the returned dialog result.
            var result = Utils.CreateResource<Device>(new ResourceContext { ParentGroup = Context.ParentGroup });
            ProcessResult(result);
        }

        private async void ExecuteCreateDeviceFromUrlCommand()
        {
            if (!await ValidateCanAddDevicesAsync())
            {
                DialogUtils.ShowWarning(Properties.Resources.DevicesTableViewModel_ExecuteCreateDeviceCommand_TooManyDevices);
                return;
            }

            // The model is checked before the URL dialog opens, so the user is not asked for a URL
            // that could not be used.
            var genericRtspModel = GetGenericRtspDeviceModel();
            if (genericRtspModel == null)
            {
                DialogUtils.ShowWarning(Properties.Resources.DevicesTableViewModel_GenericRtspModelUnavailable);
                return;
            }

            using (var inputView = new RtspUrlDialogView())
            {
                var inputViewModel = new RtspUrlDialogViewModel();
                inputView.ViewModel = inputViewModel;
                var inputResult = DialogUtils.ShowDialogView(inputView);
                // Cancelling the URL dialog ends the command without creating anything.
                if (!inputResult.IsSuccess)
                    return;

                using (var deviceView = new DetailViews.Device.DeviceView())
                {
                    // The device view supplies its own view model. The context and CreateObject
                    // must come before InitializeFromRtspUrl, which fills the new object from the
                    // parsed main and substream URLs. If initialization fails, the same warning as
                    // for a missing model is shown and the device dialog never opens.
                    var deviceViewModel = (DetailViews.Device.DeviceViewModel)deviceView.ViewModel;
                    deviceViewModel.Context = new ResourceContext { ParentGroup = Context.ParentGroup };
                    deviceViewModel.CreateObject();
                    if (!deviceViewModel.InitializeFromRtspUrl(inputViewModel.ParsedUrl, inputViewModel.ParsedSubstreamUrl, genericRtspModel))
                    {
                        DialogUtils.ShowWarning(Properties.Resources.DevicesTableViewModel_GenericRtspModelUnavailable);
                        return;
                    }

                    var result = (CsObjectViewDialogResult)DialogUtils.ShowDialogView(deviceView);
                    ProcessResult(result);
                }
            }
        }

        private static DeviceModelWrapper GetGenericRtspDeviceModel()
        {
            // GetValueOrDefault gives null when the id is absent. The null-conditional comparison
            // then returns null for that case and also for a model whose DriverData differs.
            var deviceModel = Globals.CurrentSession.DataReader.GetCache<DeviceModelWrapper>(DatabaseType.Configuration)
                .GetValueOrDefault(GenericRtspDeviceModelId);
            if (deviceModel?.DriverData != GenericRtspDeviceDriverData)
                return null;

            return deviceModel;
        }

        private void ExecuteCreateGroupCommand()
        {
            var result = Utils.CreateResource<DeviceGroup>(new ResourceContext { ParentGroup = Context.ParentGroup });
            ProcessResult(result);
        }

        private async void ExecuteCreateMultipleIpDevicesCommand()
        {
            if (!await ValidateCanAddDevicesAsync())
            {
                DialogUtils.ShowWarning(Properties.Resources.DevicesTableViewModel_ExecuteCreateDeviceCommand_TooManyDevices);
                return;
            }

            if (Utils.CreateMultipleIpDevices())
                await RefreshAsync();
        }

        private void ExecuteNavigateToChannelsCommand()
        {
            // Takes the first device row. The null check ends the command when no device is
            // selected.
            var item = GetSelectedItems().FirstOrDefault(x => x.ItemType == ResourceType.Device);
            if (item == null)
                return;

            ChangeView(ViewType.Channels, new[] { item });
        }

        private async void ExecutePerformDeviceAutodiscoveryCommand()
        {
            if (!await ValidateCanAddDevicesAsync())
            {
                DialogUtils.ShowWarning(Properties.Resources.DevicesTableViewModel_ExecuteCreateDeviceCommand_TooManyDevices);
                return;
            }

            // The autodiscovery result is converted to ViewDialogResult and used as the condition
            // for refreshing the table.
            if ((ViewDialogResult)Utils.PerformDeviceAutodiscovery())
                await RefreshAsync();
        }

        /// <summary>
        /// Compares the session's free channel count with the requested count. Every caller shown
        /// uses the default of 1, so 0 free channels gives false and the caller shows the
        /// too-many-devices warning. CancellationToken.None means this wait cannot be cancelled.
        /// </summary>
        private async Task<bool> ValidateCanAddDevicesAsync(int count = 1)
        {
            var valCount = await Globals.CurrentSession.GetFreeChannelCount(CancellationToken.None);

            return valCount >= count;
        }

        #endregion
    }
}
