using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Channel
{
    /// <summary>
    /// Page model for a channel's motion detector: the mode, and for detection on the server the
    /// least frame interval, the sensitivity and the stream it looks at.
    /// </summary>
    public class MotionDetectorDetailViewModel : GarvanexPageViewModel, ICSObjectPageViewModel
    {
        private int _minimalFrameInterval;
        private MotionDetectorModes _mode;
        private int _sensitivity;
        private bool _useLowResolutionStream;

        public MotionDetectorDetailViewModel()
        {
            // The server settings are checked only while the server detects motion; with the
            // detector off or on the device they are neither shown nor used.
            AddValidationRule(() => MinimalFrameInterval, () => this,
                x => x.Mode != MotionDetectorModes.Server || x.MinimalFrameInterval.IsInRange(0, 10000),
                x => string.Format(Resources.Validation_FieldValueMustBeInRangeFormat, 0, 10000));
            AddValidationRule(() => Sensitivity, () => this,
                x => x.Mode != MotionDetectorModes.Server || x.Sensitivity.IsInRange(0, 100),
                x => string.Format(Resources.Validation_FieldValueMustBeInRangeFormat, 0, 100));
        }

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public MotionDetectorModes Mode
        {
            get => _mode;
            set => SetField2(ref _mode, value);
        }

        /// <summary>
        /// Milliseconds.
        /// </summary>
        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public int MinimalFrameInterval
        {
            get => _minimalFrameInterval;
            set => SetField2(ref _minimalFrameInterval, value);
        }

        /// <summary>
        /// Percent.
        /// </summary>
        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public int Sensitivity
        {
            get => _sensitivity;
            set => SetField2(ref _sensitivity, value);
        }

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public bool UseLowResolutionStream
        {
            get => _useLowResolutionStream;
            set => SetField2(ref _useLowResolutionStream, value);
        }

        /// <summary>
        /// The interval, sensitivity and stream apply only to detection on the server.
        /// </summary>
        public bool AreServerSettingsVisible => Mode == MotionDetectorModes.Server;

        public void Load(ICSObject resource, ObjectResult response)
        {
            var channel = (DeviceChannel)resource;
            Mode = channel.MDMode;
            MinimalFrameInterval = channel.MDMinimalFrameInterval;
            Sensitivity = channel.MDSensitivity;
            UseLowResolutionStream = channel.MDUseLowResolutionStream;
            // Must follow all setters, so the loaded values are not tracked as user edits.
            ResetChanges();
            UpdateState();
        }

        public void Save(ICSObject resource, UpdateRequest request)
        {
            if (!IsChanged)
                return;

            var channel = (DeviceChannel)resource;
            channel.MDMode = Mode;
            channel.MDMinimalFrameInterval = MinimalFrameInterval;
            channel.MDSensitivity = Sensitivity;
            channel.MDUseLowResolutionStream = UseLowResolutionStream;
        }
    }
}
