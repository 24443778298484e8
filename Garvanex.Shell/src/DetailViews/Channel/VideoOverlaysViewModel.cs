/*
 * Copies a channel's date and time overlay flag, title overlay flag and overlay text into three
 * change-tracked properties, and writes them back to the channel on save. Load must run first: it
 * fills the properties from the channel and then resets the change state. Save leaves the channel
 * untouched unless a property differs from what was loaded.
 */
using CentralServer;
using Garvanex.Infrastructure.Bindings;

namespace Garvanex.Shell.Views.DetailViews.Channel
{
    /// <summary>
    /// Page model for what is drawn over a channel's video: the date and time, the channel title
    /// and a free text.
    /// </summary>
    public class VideoOverlaysViewModel : GarvanexPageViewModel, ICSObjectPageViewModel
    {
        private bool _isDateTimeOverlayEnabled;
        private bool _isTitleOverlayEnabled;
        private string _overlayText;

        /// <summary>
        /// Shown in the page header.
        /// </summary>
        public string Title { get; set; }

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public bool IsDateTimeOverlayEnabled
        {
            get => _isDateTimeOverlayEnabled;
            set => SetField2(ref _isDateTimeOverlayEnabled, value);
        }

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public bool IsTitleOverlayEnabled
        {
            get => _isTitleOverlayEnabled;
            set => SetField2(ref _isTitleOverlayEnabled, value);
        }

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public string OverlayText
        {
            get => _overlayText;
            set => SetField2(ref _overlayText, value);
        }

        /// <summary>
        /// The cast assumes a DeviceChannel; any other resource type throws InvalidCastException.
        /// </summary>
        public void Load(ICSObject resource, ObjectResult response)
        {
            var channel = (DeviceChannel)resource;
            IsDateTimeOverlayEnabled = channel.IsDateTimeOverlayEnabled;
            IsTitleOverlayEnabled = channel.IsTitleOverlayEnabled;
            OverlayText = channel.OverlayText;
            // Resetting after the assignments makes the loaded values the baseline, so a freshly
            // loaded page reports no change.
            ResetChanges();
            UpdateState();
        }

        public void Save(ICSObject resource, UpdateRequest request)
        {
            // An unchanged page leaves the channel as stored, even a stored empty text that a save
            // would turn into null.
            if (!IsChanged)
                return;

            var channel = (DeviceChannel)resource;
            channel.IsDateTimeOverlayEnabled = IsDateTimeOverlayEnabled;
            channel.IsTitleOverlayEnabled = IsTitleOverlayEnabled;
            // An empty box stores no text.
            channel.OverlayText = string.IsNullOrEmpty(OverlayText) ? null : OverlayText;
        }
    }
}
