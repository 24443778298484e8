/*
 * Backs the channel settings page of the auto-discovery wizard. It follows the channel grid's
 * selection: when the selected channels change, Items is replaced and the name and
 * recording-config aggregated properties re-read their values from the new items. Edits go into
 * those properties first. They reach the channel rows only when Apply saves each changed property
 * into every item. Cancel re-reads the properties from the items and drops the edits. After Apply,
 * the parent wizard is updated and the page is refreshed.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using CentralServer;
using Garvanex.Infrastructure.Bindings.AggregatedProperties;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common;
using Garvanex.Shell.Views.Wizards.DeviceAutoDiscovery.Grids;

namespace Garvanex.Shell.Views.Wizards.DeviceAutoDiscovery.Pages.ChannelSettings
{
    /// <summary>
    /// Name and recording configuration of the channels selected in the channel grid; the name is
    /// edited for one channel at a time, the recording configuration for all of them.
    /// </summary>
    public class ChannelsViewModel : DeviceAutoDiscoveryPageViewModel
    {
        public ChannelsViewModel(DeviceAutoDiscoveryViewModel parentViewModel) : base(parentViewModel)
        {
            parentViewModel.ChannelsGridViewModel.SelectedItemsChanged += (s, e) =>
            {
                var newItems = parentViewModel.ChannelsGridViewModel.GetSelectedItems().ToList();
                // A selection event that leaves the same channels selected is ignored, so no
                // Refresh runs and pending edits are kept.
                if (CollectionHelpers.ContainSameElements(newItems, Items))
                {
                    return;
                }

                Items.Clear();
                Items.AddRange(newItems);
                // Items is a list changed in place, so its change has to be announced by hand.
                OnPropertyChanged(nameof(Items));
                Refresh();
            };

            // Apply is enabled only when some property has changed and at least one channel is
            // selected to receive it.
            ApplyCommand = new HardCommand(ExecuteApplyCommand, () => AggregatedProperties.Any(x => x.IsChanged) && Items.Count > 0);
            // Cancel is just Refresh: re-reading the properties from the items drops any changes
            // not yet applied.
            CancelCommand = new HardCommand(Refresh);
            ChangeRecordingConfigCommand = new HardCommand(ExecuteChangeRecordingConfigCommand, () => Items.Count > 0);

            AggregatedProperties.Add(
                ChannelNameProperty = new SimpleAggregatedProperty<string>(
                    PropertyWrapperFactory.CreatePropertyWrapper((ChannelsGridItem x) => x.ChannelName, false), null)
                {
                    DisplayName = Resources.ChannelsView_ChannelName_Caption
                });
            // The recording config shows the title from GetRecordingConfigTitle and no image,
            // because the image function always returns null.
            AggregatedProperties.Add(
                RecordingConfigProperty = new ImageTextAggregatedProperty<int>(
                    PropertyWrapperFactory.CreatePropertyWrapper((ChannelsGridItem x) => x.RecordingGroupId, false),
                    GetRecordingConfigTitle,
                    x => null,
                    DraftRecordNewValue.None)
                {
                    DisplayName = Resources.ChannelsViewModel_RecordingConfig_DisplayName
                });

            // The aggregated properties' change events are passed on as changes to the page's own
            // properties.
            ChannelNameProperty.PropertyChanged += (o, e) => OnPropertyChanged(nameof(ChannelName));
            RecordingConfigProperty.PropertyChanged += (o, e) =>
            {
                OnPropertyChanged(nameof(RecordingConfigName));
                OnPropertyChanged(nameof(RecordingConfigImage));
            };

            // Items is still empty at this point, so the first read covers no channels.
            Refresh();
        }

        public override DeviceAutoDiscoveryGridViewType MultipleDeviceGridViewType => DeviceAutoDiscoveryGridViewType.Channels;

        public List<ChannelsGridItem> Items { get; } = new List<ChannelsGridItem>();

        public bool IsMultiple => Items.Count > 1;

        public string ChannelName
        {
            get => ChannelNameProperty.Value;
            set => ChannelNameProperty.Value = value;
        }

        public string RecordingConfigName => RecordingConfigProperty.Text;

        public Image RecordingConfigImage => RecordingConfigProperty.Image;

        public SimpleAggregatedProperty<string> ChannelNameProperty { get; }

        public ImageTextAggregatedProperty<int> RecordingConfigProperty { get; }

        public ICommand ApplyCommand { get; }

        public ICommand CancelCommand { get; }

        public ICommand ChangeRecordingConfigCommand { get; }

        private static string GetRecordingConfigTitle(int recordingConfigId)
        {
            // Id 0 shows the None text instead of being looked up in the cache.
            return recordingConfigId == 0
                ? Resources.None
                : CsObjectHelpers.GetDisplayTitle(Globals.CurrentSession.DataReader.GetCachedItem<RecordingConfig>(recordingConfigId));
        }

        private void ExecuteChangeRecordingConfigCommand()
        {
            // The picker starts from the current aggregated value, and the value changes only when
            // the picker returns true. Even then, Apply must still be run to write it to the
            // channels.
            IResource recordingConfig = Globals.CurrentSession.DataReader.GetCachedItem<RecordingConfig>(RecordingConfigProperty.Value);
            if (Common.Utils.SelectRecordingConfig(ref recordingConfig))
            {
                RecordingConfigProperty.Value = recordingConfig.Id;
            }
        }

        private void ExecuteApplyCommand()
        {
            // Only changed properties are saved. For example, applying a new recording config to
            // three channels leaves each channel's own name unchanged.
            var updatedProperties = AggregatedProperties.Where(x => x.IsChanged).ToList();
            foreach (var item in Items)
            {
                foreach (var property in updatedProperties)
                {
                    property.Save(item);
                }

                // A row's Update runs after all of that row's saves.
                item.Update();
            }

            // The parent is updated after every item has been saved, and then Refresh reads the
            // saved values back into the properties.
            ParentViewModel.Update();
            Refresh();
        }

        private void Refresh()
        {
            foreach (var property in AggregatedProperties)
            {
                property.Read(Items);
            }

            UpdateState();
        }
    }
}
