/*
 * Holds the editable copy of a recording profile for its details page. Load copies the profile
 * into the backing fields without change notifications, splits each stored frame-rate limit into
 * an on/off flag and a value, and makes that state the baseline for change tracking. Save writes
 * the fields back onto the same profile object. A limit that is switched off is stored as 0, and
 * alert video or audio whose continuous stream is on is dropped. The constructor's rules check the
 * title, the two limits only while they are on, and a post-recording interval of at least 0.
 */
using CentralServer;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Validation;

namespace Garvanex.Shell.Views.DetailViews.RecordingProfile
{
    /// <summary>
    /// Details page of a recording profile: what is recorded all the time and what on an alert, the
    /// frame-rate limits of each, and how long recording goes on after an alert. Alert video and
    /// audio only matter while the continuous stream is off.
    /// </summary>
    public class RecordingProfileDetailViewModel : GarvanexPageViewModel, ICSObjectPageViewModel, ITitleProvider
    {
        /// <summary>
        /// Backing fields. Load writes them directly, so loading raises no property changes and
        /// marks nothing as changed.
        /// </summary>
        private string _title;
        private bool _isContinousVideoStreamRecordingEnabled;
        /// <summary>
        /// Has no counterpart on the profile. On load it is derived from the limit being above 0;
        /// on save it is applied by writing 0 when off.
        /// </summary>
        private bool _isContinousLimitFrameRateEnabled;
        private int _continousFrameRateLimit;
        private bool _isContinousAudioStreamRecordingEnabled;
        private bool _isContinousMotionSteamRecordingEnabled;
        private bool _isContinousEventStreamRecordingEnabled;
        private bool _isContinousVcaStreamRecordingEnabled;
        private bool _isAlertVideoStreamRecordingEnabled;
        private bool _isAlertLimitFrameRateEnabled;
        private int _alertFrameRateLimit;
        private bool _isAlertAudioStreamRecordingEnabled;
        private int _postRecordingInterval;
        private bool _isDetectedMotionTriggersAlertEnabled;

        public RecordingProfileDetailViewModel()
        {
            // The title may not be empty or white space only.
            AddValidationRule(() => Title, () => this, x => !string.IsNullOrWhiteSpace(x.Title),
                x => Properties.Resources.GenericValidation_FieldCannotBeEmptyOrSpaces_ErrorFormat, ValidationSeverity.Error);
            // The limit is checked only while limiting is on. Off with 0 passes; on with 0 fails
            // with the less-than-1 message.
            AddValidationRule(() => ContinousFrameRateLimit, () => this, x => !x.IsContinousLimitFrameRateEnabled || x.ContinousFrameRateLimit > 0,
                x => string.Format(Properties.Resources.GenericValidation_FieldCannotBeLessThan_ErrorFormat, 1), ValidationSeverity.Error);
            AddValidationRule(() => AlertFrameRateLimit, () => this, x => !x.IsAlertLimitFrameRateEnabled || x.AlertFrameRateLimit > 0,
                x => string.Format(Properties.Resources.GenericValidation_FieldCannotBeLessThan_ErrorFormat, 1), ValidationSeverity.Error);
            // 0 passes, meaning no post-recording; -1 fails with the less-than-0 message.
            AddValidationRule(() => PostRecordingInterval, () => this, x => x.PostRecordingInterval >= 0,
                x => string.Format(Properties.Resources.GenericValidation_FieldCannotBeLessThan_ErrorFormat, 0), ValidationSeverity.Error);
        }

        /// <summary>
        /// TrackChanges marks the property for the change tracking that Load resets through
        /// ResetChanges.
        /// </summary>
        [TrackChanges]
        public string Title { get => _title; [UsedImplicitly] set => SetProperty2(ref _title, value, nameof(Title)); }

        [TrackChanges]
        public bool IsContinousVideoStreamRecordingEnabled { get => _isContinousVideoStreamRecordingEnabled; set => SetProperty2(ref _isContinousVideoStreamRecordingEnabled, value, nameof(IsContinousVideoStreamRecordingEnabled)); }

        [TrackChanges]
        public bool IsContinousLimitFrameRateEnabled { get => _isContinousLimitFrameRateEnabled; set => SetProperty2(ref _isContinousLimitFrameRateEnabled, value, nameof(IsContinousLimitFrameRateEnabled)); }

        [TrackChanges]
        public int ContinousFrameRateLimit { get => _continousFrameRateLimit; set => SetProperty2(ref _continousFrameRateLimit, value, nameof(ContinousFrameRateLimit)); }

        [TrackChanges]
        public bool IsContinousAudioStreamRecordingEnabled { get => _isContinousAudioStreamRecordingEnabled; set => SetProperty2(ref _isContinousAudioStreamRecordingEnabled, value, nameof(IsContinousAudioStreamRecordingEnabled)); }

        [TrackChanges]
        public bool IsContinousMotionSteamRecordingEnabled { get => _isContinousMotionSteamRecordingEnabled; set => SetProperty2(ref _isContinousMotionSteamRecordingEnabled, value, nameof(IsContinousMotionSteamRecordingEnabled)); }

        [TrackChanges]
        public bool IsContinousEventStreamRecordingEnabled { get => _isContinousEventStreamRecordingEnabled; set => SetProperty2(ref _isContinousEventStreamRecordingEnabled, value, nameof(IsContinousEventStreamRecordingEnabled)); }

        [TrackChanges]
        public bool IsContinousVcaStreamRecordingEnabled { get => _isContinousVcaStreamRecordingEnabled; set => SetProperty2(ref _isContinousVcaStreamRecordingEnabled, value, nameof(IsContinousVcaStreamRecordingEnabled)); }

        [TrackChanges]
        public bool IsAlertVideoStreamRecordingEnabled { get => _isAlertVideoStreamRecordingEnabled; set => SetProperty2(ref _isAlertVideoStreamRecordingEnabled, value, nameof(IsAlertVideoStreamRecordingEnabled)); }

        [TrackChanges]
        public bool IsAlertLimitFrameRateEnabled { get => _isAlertLimitFrameRateEnabled; set => SetProperty2(ref _isAlertLimitFrameRateEnabled, value, nameof(IsAlertLimitFrameRateEnabled)); }

        /// <summary>
        /// The alert frame-rate limit applies to alert video, which is recorded only while
        /// continuous video is off.
        /// </summary>
        [NotifyPropertyChanged(false)]
        public bool CanAlertLimitFrameRateBeEnabled => IsAlertVideoStreamRecordingEnabled && !IsContinousVideoStreamRecordingEnabled;

        /// <summary>
        /// Validated only while IsAlertLimitFrameRateEnabled is true. The value is kept when
        /// limiting is switched off, but it is saved as 0.
        /// </summary>
        [TrackChanges]
        public int AlertFrameRateLimit { get => _alertFrameRateLimit; set => SetProperty2(ref _alertFrameRateLimit, value, nameof(AlertFrameRateLimit)); }

        [TrackChanges]
        public bool IsAlertAudioStreamRecordingEnabled { get => _isAlertAudioStreamRecordingEnabled; set => SetProperty2(ref _isAlertAudioStreamRecordingEnabled, value, nameof(IsAlertAudioStreamRecordingEnabled)); }

        /// <summary>
        /// Stored and saved as is, with no conversion here.
        /// </summary>
        [TrackChanges]
        public int PostRecordingInterval { get => _postRecordingInterval; set => SetProperty2(ref _postRecordingInterval, value, nameof(PostRecordingInterval)); }

        [TrackChanges]
        public bool IsDetectedMotionTriggersAlertEnabled { get => _isDetectedMotionTriggersAlertEnabled; set => SetProperty2(ref _isDetectedMotionTriggersAlertEnabled, value, nameof(IsDetectedMotionTriggersAlertEnabled)); }

        public void Load(ICSObject resource, ObjectResult response)
        {
            // The cast throws if the object is not a RecordingProfile.
            var profile = (CentralServer.RecordingProfile)resource;
            _title = profile.Title;
            _isContinousVideoStreamRecordingEnabled = profile.RecordVideoContinuously;
            // Example: a stored limit of 15 loads as limiting on with 15. A stored 0 loads as off
            // with 0. If the user then switches limiting on, the field still holds 0, and the rule
            // rejects it until a value of 1 or more is entered.
            _isContinousLimitFrameRateEnabled = profile.ContinuousFrameRateLimit > 0;
            _continousFrameRateLimit = profile.ContinuousFrameRateLimit;
            _isContinousAudioStreamRecordingEnabled = profile.RecordAudioContinuously;
            _isContinousMotionSteamRecordingEnabled = profile.RecordMotionContinuously;
            _isContinousEventStreamRecordingEnabled = profile.RecordEventsContinuously;
            _isContinousVcaStreamRecordingEnabled = profile.RecordVcaContinuously;
            _isAlertVideoStreamRecordingEnabled = profile.RecordVideoOnAlert;
            _isAlertLimitFrameRateEnabled = profile.AlertFrameRateLimit > 0;
            _alertFrameRateLimit = profile.AlertFrameRateLimit;
            _isAlertAudioStreamRecordingEnabled = profile.RecordAudioOnAlert;
            _postRecordingInterval = profile.PostRecordingInterval;
            _isDetectedMotionTriggersAlertEnabled = profile.AlertOnMotion;
            // Order matters. The fields are set first. The baseline is taken next, so the loaded
            // values count as unchanged. UpdateState then runs on the loaded values.
            ResetChanges();
            UpdateState();
        }

        /// <summary>
        /// Changes the profile object in place, field by field, from the backing fields rather than
        /// the properties.
        /// </summary>
        public void Save(ICSObject resource, UpdateRequest request)
        {
            var profile = (CentralServer.RecordingProfile)resource;
            profile.Title = _title;
            profile.RecordVideoContinuously = _isContinousVideoStreamRecordingEnabled;
            // Example: limiting off with a typed value of 10 saves 0, which loads back as off with
            // 0.
            profile.ContinuousFrameRateLimit = _isContinousLimitFrameRateEnabled ? _continousFrameRateLimit : 0;
            profile.RecordAudioContinuously = _isContinousAudioStreamRecordingEnabled;
            profile.RecordMotionContinuously = _isContinousMotionSteamRecordingEnabled;
            profile.RecordEventsContinuously = _isContinousEventStreamRecordingEnabled;
            profile.RecordVcaContinuously = _isContinousVcaStreamRecordingEnabled;
            // Alert video and audio are recorded only while their continuous stream is off.
            profile.RecordVideoOnAlert = _isAlertVideoStreamRecordingEnabled && !_isContinousVideoStreamRecordingEnabled;
            // Same rule as the continuous limit: when switched off, it saves 0.
            profile.AlertFrameRateLimit = _isAlertLimitFrameRateEnabled ? _alertFrameRateLimit : 0;
            // Example: alert audio on together with continuous audio on saves false, so after a
            // reload the alert audio box shows off.
            profile.RecordAudioOnAlert = _isAlertAudioStreamRecordingEnabled && !_isContinousAudioStreamRecordingEnabled;
            profile.PostRecordingInterval = _postRecordingInterval;
            profile.AlertOnMotion = _isDetectedMotionTriggersAlertEnabled;
        }
    }
}
