/*
 * Page model that carries a channel's enabled flag and channel number between the stored channel
 * and the dialog. Load copies both fields in and then marks them unchanged. Save copies them into
 * the channel being saved, and only after an edit. A validation rule rejects any channel number
 * that is not above zero.
 */
using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Channel
{
    /// <summary>
    /// Page model for the general configuration of a channel: whether it is enabled and the number
    /// it is shown under.
    /// </summary>
    public class ChannelConfigurationViewModel : GarvanexPageViewModel, ICSObjectPageViewModel
    {
        private int _channelNumber;
        private bool _enabled;

        public ChannelConfigurationViewModel()
        {
            // For example, 0 and -3 fail this rule, while 1 passes.
            AddValidationRule(() => ChannelNumber, () => this,
                x => x.ChannelNumber > 0,
                x => Resources.ChannelConfigurationViewModel_ChannelNumber_MustBePositive);
        }

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public bool Enabled
        {
            get => _enabled;
            set => SetField2(ref _enabled, value);
        }

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public int ChannelNumber
        {
            get => _channelNumber;
            set => SetField2(ref _channelNumber, value);
        }

        public void Load(ICSObject resource, ObjectResult response)
        {
            var channel = (DeviceChannel)resource;
            Enabled = channel.Enabled;
            ChannelNumber = channel.ChannelNumber;
            // Setting the two properties counts as an edit, so the change tracking is reset here;
            // otherwise a plain load would already show the page as changed.
            ResetChanges();
            UpdateState();
        }

        public void Save(ICSObject resource, UpdateRequest request)
        {
            // When nothing was edited, the channel keeps the values it already holds.
            if (!IsChanged)
                return;

            var channel = (DeviceChannel)resource;
            channel.Enabled = Enabled;
            channel.ChannelNumber = ChannelNumber;
        }
    }
}
