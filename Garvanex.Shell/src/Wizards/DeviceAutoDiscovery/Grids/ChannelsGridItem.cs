/*
 * Wraps one channel of a found device as a grid row. The name and recording group are read from
 * and written to the DeviceChannel itself through SetProperty, so edits in the grid change the
 * channel object. The selection flag lives only in the row. A single validator, built once in the
 * static constructor, is shared by all rows.
 */
using CentralServer;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Infrastructure.Validation;
using Garvanex.Infrastructure.Validation.Generic;
using Garvanex.Views.Grids;

namespace Garvanex.Shell.Views.Wizards.DeviceAutoDiscovery.Grids
{
    /// <summary>
    /// A channel of a found device; only selected channels of selected devices are created.
    /// </summary>
    public class ChannelsGridItem : ValidatableGridItem
    {
        private static readonly Validator<ChannelsGridItem> ChannelsGridItemValidator;
        /// <summary>
        /// Every channel starts selected.
        /// </summary>
        private bool _isSelected = true;

        static ChannelsGridItem()
        {
            ChannelsGridItemValidator = new Validator<ChannelsGridItem>();
            // The name is required only while the row is selected: a deselected channel with an
            // empty name passes, while a selected one is flagged as an error.
            ChannelsGridItemValidator.AddRule(
                x => x.ChannelName,
                x => !x.IsSelected || !string.IsNullOrWhiteSpace(x.ChannelName),
                x => Properties.Resources.ChannelsGridItem_ChannelName_Error,
                ValidationSeverity.Error);
        }

        public ChannelsGridItem(DeviceGridItem parent, DeviceChannel deviceChannel) : base(ChannelsGridItemValidator)
        {
            Parent = parent;
            DeviceChannel = deviceChannel;
        }

        public DeviceGridItem Parent { get; }

        public DeviceChannel DeviceChannel { get; }

        /// <summary>
        /// Read from the parent row on every access, so it follows changes to the device's title.
        /// </summary>
        public string DeviceTitle => Parent.DeviceTitle;

        public string ChannelName
        {
            get => DeviceChannel.Title;
            [UsedImplicitly]
            set => SetProperty(() => DeviceChannel.Title, x => DeviceChannel.Title = x, value);
        }

        public int RecordingGroupId
        {
            get => DeviceChannel.RecordingGroupId;
            set => SetProperty(() => DeviceChannel.RecordingGroupId, x => DeviceChannel.RecordingGroupId = x, value);
        }

        public bool IsSelected
        {
            get => _isSelected;
            [UsedImplicitly]
            set => SetField2(ref _isSelected, value);
        }
    }
}
