/*
 * Lists channels and channel groups with count filters and create, edit, group and delete actions.
 * Editing switches from the single editor to a bulk channel editor once two or more rows are
 * selected. Each read fetches channels, groups, devices and resources from the server. It returns
 * the previous rows unchanged when the data matches the last snapshot and the context is the same
 * object; otherwise it builds, sorts and stores new rows. _lastResult and _lastContext are set
 * together so the reuse check compares rows with the context they were built for.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CentralServer;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Views.BulkEdit.MultipleChannel;

namespace Garvanex.Shell.Views.TableViews.Configuration.Channels
{
    /// <summary>
    ///     The channels and channel groups of the system. Opened from the devices table for some devices
    ///     (<see cref="TableViewContext.Resources" />), it lists only the channels of those devices.
    /// </summary>
    [Id("{5B8C6E0D-3F2A-4C71-9E58-2D7A4B1C9F60}")]
    public class ChannelsTableViewModel : ConfigurationResourceTableViewModel<ChannelsTableItem>
    {
        /// <summary>
        /// Kept so its caption can follow the selection count.
        /// </summary>
        private readonly UserAction _editAction;

        /// <summary>
        /// The rows last built and the data they came from; dropped when the server returns no
        /// data.
        /// </summary>
        private ItemsSnapshot _lastResult;

        /// <summary>
        ///     The context <see cref="_lastResult" /> was built for.
        /// </summary>
        private TableViewContext _lastContext;

        public ChannelsTableViewModel() : base(true, true)
        {
            // The three filters count groups, channels and replicated rows, each formatting its
            // count into its own caption.
            Filters.Add(new TableFilter<ChannelsTableItem>
            {
                GetIsVisible = x => x.ItemType == ResourceType.DeviceChannelGroup,
                ComposeText = count => string.Format(Properties.Resources.ChannelsTableViewModel_Filters_ChannelGroup_Format, count)
            });
            Filters.Add(new TableFilter<ChannelsTableItem>
            {
                GetIsVisible = x => x.ItemType == ResourceType.Channel,
                ComposeText = count => string.Format(Properties.Resources.ChannelsTableViewModel_Filters_Channel_Format, count)
            });
            Filters.Add(new TableFilter<ChannelsTableItem>
            {
                GetIsVisible = x => x.IsReplication,
                ComposeText = count => string.Format(Properties.Resources.ChannelsTableViewModel_Filters_IsReplication_Format, count)
            });
            AddRootObjectsFilter(ResourceType.DeviceChannelGroup);

            AddCreateAction<DeviceChannelGroup>(CSObjectTypes.DeviceChannelGroup, true);
            _editAction = AddDefaultEditAction();
            AddAssignGroupAction(ResourceType.Channel);
            AddRemoveFromGroupAction();
            AddDefaultDeleteAction();
            // With zero or one row selected the caption reads Edit; with two or more it reads Bulk
            // Edit.
            SelectedItemsChanged += (sender, e) => _editAction.Text = SelectedCount < 2
                ? Properties.Resources.DevicesTableViewModel_SelectedItemsChanged_Edit
                : Properties.Resources.DevicesTableViewModel_SelectedItemsChanged_BulkEdit;
        }

        /// <summary>
        ///     The devices whose channels are listed; empty when every channel is.
        /// </summary>
        private HashSet<int> ContextDeviceIds => new HashSet<int>(Context?.Resources?.OfType<Device>().Select(x => x.Id) ?? Enumerable.Empty<int>());

        /// <summary>
        ///     The path of the table that opened this one, then the devices whose channels are listed.
        /// </summary>
        public override IList<string> GetPath()
        {
            // With two devices in the context, their two titles follow the base path in context
            // order; with no context the base path is returned as it is.
            var path = new List<string>(base.GetPath());
            path.AddRange(Context?.Resources?.OfType<Device>().Select(x => x.Title) ?? Enumerable.Empty<string>());
            return path;
        }

        protected override bool CanExecuteEditSelectedItemCommand()
        {
            if (SelectedCount == 0)
            {
                return false;
            }
            // A single row goes to the editor the base class picks for it.
            if (SelectedCount == 1)
            {
                return base.CanExecuteEditSelectedItemCommand();
            }
            // Several rows are edited together only when every one is a channel its own editor allows.
            return !GetSelectedItems().Any(x => x.DeviceChannel == null || !GetEditCommandForItem(x).CanExecute(x));
        }

        protected override async void ExecuteEditSelectedItemCommand()
        {
            if (SelectedCount == 1)
            {
                base.ExecuteEditSelectedItemCommand();
                return;
            }

            // The bulk editor loads the DeviceChannel of each selected row; the check above only
            // allows several rows when each one has a channel.
            using (var view = new MultipleChannelView())
            {
                view.ViewModel.Load(GetSelectedItems().Select(x => x.DeviceChannel).ToList());
                // The table is read again only when the dialog reports success.
                if (DialogUtils.ShowDialogView(view).IsSuccess)
                {
                    await RefreshAsync();
                }
            }
        }

        protected override async Task<GetDataResponse> GetResourceData(GetDataOptions options, CancellationToken cancellationToken)
        {
            var data = await GetServerDataAsync(new List<CSObjectTypes> { CSObjectTypes.DeviceChannel, CSObjectTypes.DeviceChannelGroup, CSObjectTypes.Device, CSObjectTypes.Resource }, cancellationToken);
            var lastResult = _lastResult;
            // With no data the snapshot is cleared, so the next read always rebuilds.
            if (data == null)
            {
                _lastResult = null;
                return null;
            }

            // The rows are kept while neither the data nor the devices they are listed for changed.
            if (lastResult != null && ReferenceEquals(_lastContext, Context) && lastResult.Match(data))
            {
                // Returns the same item objects, with HasChanges false.
                return new GetDataResponse(lastResult.Items) { IsSorted = true, HasChanges = false };
            }

            // Taken once here, since the property builds a new set on each read.
            var deviceIds = ContextDeviceIds;
            var devices = data.GetReadOnlyEntityMap<Device>();
            var result = new List<ChannelsTableItem>();
            // Groups appear only when no devices restrict the table. For example, opened for
            // device 7, only channels whose ParentId is 7 are listed and no groups.
            if (deviceIds.Count == 0)
            {
                result.AddRange(data.GetReadOnlyEntityMap<DeviceChannelGroup>().Select(x => new ChannelsTableItem(x.Value)));
            }
            result.AddRange(data.GetReadOnlyEntityMap<DeviceChannel>().Values
                .Where(x => deviceIds.Count == 0 || deviceIds.Contains(x.ParentId))
                .Select(x => new ChannelsTableItem(x, devices.TryGetValue(x.ParentId, out var device) ? device : null)));
            // Sorted before the snapshot is stored, so reused rows keep this order and can be
            // returned with IsSorted.
            Sort(ref result);

            // The context is compared by reference later, so a new context object rebuilds the
            // rows even if it names the same devices.
            _lastResult = new ItemsSnapshot(data, result);
            _lastContext = Context;
            return new GetDataResponse(result) { IsSorted = true };
        }    }
}
