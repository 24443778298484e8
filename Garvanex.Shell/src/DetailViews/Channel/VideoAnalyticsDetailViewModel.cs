/*
 * Edits the video analytics settings of one device channel: the analytics engine and detector
 * choice, the detector's tuning values, the metadata sources and the region and size settings that
 * the analytics editors share. Load reads the channel's flag set and its JSON configuration. It
 * takes the detector catalog from a cache of the session's default query and, for a channel on
 * another site, from that site. Save turns the properties back into a VcaConfiguration JSON string
 * and a flag set. The fields _detectorOptions, AvailableDetectors, _vcaConfiguration and _options
 * are shared by all of these steps. OnParent runs before Load so its cancellation token can be
 * used, and Load must run before Save, the maximum-size command or the overlay interface.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using CentralServer;
using Garvanex.Controls.UserControls;
using Garvanex.D2D;
using Garvanex.D2D.VideoOverlay;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Extensions;
using Garvanex.Infrastructure.Serialization;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Infrastructure.Utililities.Controls;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Data.VideoAnalytics;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common;
using Utils = Garvanex.Shell.Views.Common.Utils;
using Roi = Garvanex.Shell.Data.VideoAnalytics.Roi;
using Garvanex.Shell.Views.Common.GenericEditor;
using Garvanex.Shell.Views.DetailViews.Channel.Editors;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Garvanex.Shell.Views.DetailViews.Channel
{
    public partial class VideoAnalyticsDetailViewModel : GarvanexPageViewModel, ICSObjectPageViewModel,
        VideoAnalyticsViewModel.IVideoOverlaysSource
    {
        /// <summary>
        /// The "None" choice: it is always first in Detectors, and a Detector equal to its key
        /// means no detector is selected.
        /// </summary>
        private static readonly LookupEntry<string> NoneLookupEntry = new LookupEntry<string>(string.Empty, Resources.None);

        /// <summary>
        /// Starts as an empty array, so Classes.Select in GenerateVcaConfiguration has a sequence
        /// to read even before Load assigns the property.
        /// </summary>
        private TokenItem[] _classes = Array.Empty<TokenItem>();
        private int? _confidenceThreshold;
        /// <summary>
        /// Options of the catalog's first detector. It supplies the ObjectLossTimeout default when
        /// the selected detector has no options.
        /// </summary>
        private DetectorOptions _defaultDetectorOptions;
        private int? _detectionInterval;
        private string _detector;
        /// <summary>
        /// Options of the detector named by Detector, or null when the name is not in the catalog.
        /// Most validation rules pass while this is null.
        /// </summary>
        private DetectorOptions _detectorOptions;
        private bool _isCameraMetadataEnabled;
        private bool _isExternalMetadataEnabled;
        private bool _isExternalServiceMetadataEnabled;
        private bool _isVideoAnalyticsEngineEnabled;
        private int? _maxObjectHeight;
        private int? _maxObjectWidth;
        private int? _objectLossTimeout;
        private int? _objectSimilarityThreshold;
        /// <summary>
        /// Option values keyed by option group name, each holding a name-to-value dictionary. It is
        /// written into the saved configuration as it stands.
        /// </summary>
        private Dictionary<string, object> _options;
        /// <summary>
        /// JSON copy of _options that change tracking watches. It is rewritten each time _options
        /// is replaced or edited in place.
        /// </summary>
        [TrackChanges] private string _optionsJson;
        private ChannelViewModel _parent;
        private DeviceChannel _resource;
        /// <summary>
        /// Catalog returned for the channel's own site. It stays null while that query is pending,
        /// so GetResponse falls back to the default catalog.
        /// </summary>
        private Response _response;
        private int? _sceneDynamics;
        private bool _useSubstream;
        /// <summary>
        /// Last loaded configuration, or the one changed by the overlay editor. It carries UiCache,
        /// ROI and zone counter data that no property holds.
        /// </summary>
        private VcaConfiguration _vcaConfiguration;
        /// <summary>
        /// JSON copy of _vcaConfiguration that change tracking watches. Load and the overlay Save
        /// rewrite it.
        /// </summary>
        [TrackChanges] private string _vcaJson;

        public VideoAnalyticsDetailViewModel()
        {
            EditDetectorOptionsCommand = new HardCommand(ExecuteEditDetectorOptionsCommand, CanExecuteEditDetectorOptionsCommand);
            ConfigureCommand = new HardCommand(ExecuteConfigureCommand, CanExecuteConfigureCommand);
            SelectMaximumSizeCommand = new HardCommand(ExecuteSelectMaximumSizeCommand, CanExecuteSelectMaximumSizeCommand);
            // Passes while no catalog has been loaded (AvailableDetectors null), while the engine
            // is off, or when Detector is one of the listed entries.
            AddValidationRule(x => Detector, () => this, x => AvailableDetectors == null || !IsVideoAnalyticsEngineEnabled || Detectors.Any(p => p.Key == Detector), x => string.Format(Resources.GenericValidation_FieldValueNotInList_ErrorFormat));
            AddValidationRule(x => Detector, () => this, x => !IsVideoAnalyticsEngineEnabled || Detector != NoneLookupEntry.Key, x => string.Format(Resources.GenericValidation_FieldValueIsNotSelected_ErrorFormat));
            // The message is built with the same ComposeUnsupportedMessage call that sets Warning.
            AddValidationRule(x => Detector, () => this, x => _detectorOptions == null || !IsVideoAnalyticsEngineEnabled || _detectorOptions.IsSupported, x => string.Format(ComposeUnsupportedMessage(GetResponse(), Detector)));
            AddValidationRule(x => Classes, () => this, x => _detectorOptions == null || (Classes != null && Classes.Any()), x => string.Format(Resources.GenericValidation_ChoseAtLeastOneItem_ErrorFormat), ValidationSeverity.Warning);
            AddValidationRule(x => Classes, () => this, x => _detectorOptions == null || (Classes != null && Classes.All(c => AvailableClasses.Contains(c))), x => string.Format(Resources.GenericValidation_FieldValueNotInList_ErrorFormat));
            // DetectionInterval must be in 1..8000. Like the rules below it, this check applies
            // only once a detector with options is selected.
            AddValidationRule(x => DetectionInterval, () => this, x => _detectorOptions == null || (DetectionInterval.HasValue && DetectionInterval.Value.IsInRange(1, 8000)), x => string.Format(Resources.Validation_FieldValueMustBeInRangeFormat, 1, 8000));
            // The range comes from the detector, and the message divides it by 1000.0. A min of
            // 5000 and a max of 60000 are shown as 5 and 60.
            AddValidationRule(x => ObjectLossTimeout, () => this, x => _detectorOptions == null || (ObjectLossTimeout.HasValue && ObjectLossTimeout.Value.IsInRange(_detectorOptions.ObjectLossTimeoutMin, _detectorOptions.ObjectLossTimeoutMax)), x => string.Format(Resources.Validation_FieldValueMustBeInRangeFormat, _detectorOptions.ObjectLossTimeoutMin / 1000.0, _detectorOptions.ObjectLossTimeoutMax / 1000.0));
            AddValidationRule(x => MaximumObjectWidth, () => this, x => _detectorOptions == null || (MaximumObjectWidth.HasValue && MaximumObjectWidth.Value.IsInRange(1, 100)), x => string.Format(Resources.Validation_FieldValueMustBeInRangeFormat, 1, 100));
            AddValidationRule(x => MaximumObjectHeight, () => this, x => _detectorOptions == null || (MaximumObjectHeight.HasValue && MaximumObjectHeight.Value.IsInRange(1, 100)), x => string.Format(Resources.Validation_FieldValueMustBeInRangeFormat, 1, 100));
            // Warning is set by UpdateSelectedDetector. It is reported, as a warning only, while
            // the engine is enabled.
            AddValidationRule(() => this, x => x.Warning == null || !IsVideoAnalyticsEngineEnabled, x => x.Warning, ValidationSeverity.Warning);
            // Warns when the selected catalog entry has Legacy equal to 1. With no catalog or no
            // match, the lookup yields null, which is not 1, so the rule passes.
            AddValidationRule(x => Detector, () => this, x => x.AvailableDetectors?.FirstOrDefault(d => d.DetectorName == Detector)?.Legacy != 1, x => Resources.VideoAnalyticsDetailViewModel_LegacyDetectorWarning, ValidationSeverity.Warning);

            // Until SetDetectorOptions resets it, the list holds only the None entry.
            Detectors = new BindingList<LookupEntry<string>> { NoneLookupEntry };
            AvailableClasses = new BindingList<TokenItem>();
        }

        /// <summary>
        /// Name of the first catalog detector; null when there is no catalog or it is empty.
        /// </summary>
        private string DefaultDetectorName => AvailableDetectors?.FirstOrDefault()?.DetectorName;
        public BindingList<TokenItem> AvailableClasses { get; }

        [NotifyPropertyChanged(false)]
        [TrackChanges(typeof(EqualityComparer))]
        public TokenItem[] Classes
        {
            get => _classes;
            set => SetField2(ref _classes, value);
        }

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public int? ConfidenceThreshold
        {
            get => _confidenceThreshold;
            set => SetField2(ref _confidenceThreshold, value);
        }

        [NotifyPropertyChanged(false)]
        public ICommand ConfigureCommand { get; }

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public int? DetectionInterval
        {
            get => _detectionInterval;
            set => SetField2(ref _detectionInterval, value);
        }

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public string Detector
        {
            get => _detector;
            // Only a real change of value reruns UpdateSelectedDetector, which refreshes
            // _detectorOptions, Warning and AvailableClasses, and then Update.
            set
            {
                if (PropertyChangedNotifier.SetField(ref _detector, value))
                {
                    UpdateSelectedDetector();
                    Update();
                }
            }
        }

        public BindingList<LookupEntry<string>> Detectors { get; set; }

        [NotifyPropertyChanged(false)]
        public bool HasOptions => _detectorOptions != null;

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public bool IsVideoAnalyticsEngineEnabled
        {
            get => _isVideoAnalyticsEngineEnabled;
            set
            {
                // Setting the same value again stops here, so no detector is picked automatically.
                if (!SetField2(ref _isVideoAnalyticsEngineEnabled, value))
                {
                    return;
                }

                // Turning the engine on after loading, with no detector chosen, selects the first
                // catalog detector. Setting Detector then runs UpdateSelectedDetector through its
                // setter.
                if (value && IsLoaded && Detector == NoneLookupEntry.Key && DefaultDetectorName != null)
                {
                    // The name match finds the first catalog entry itself, because
                    // DefaultDetectorName is that entry's name.
                    Detector = AvailableDetectors?.FirstOrDefault(x => string.Equals(x.DetectorName, DefaultDetectorName))?.DetectorName ?? NoneLookupEntry.Key;
                }
            }
        }

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public bool IsCameraMetadataEnabled
        {
            get => _isCameraMetadataEnabled;
            set => SetField2(ref _isCameraMetadataEnabled, value);
        }

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public bool IsExtenalMetadataEnabled
        {
            get => _isExternalMetadataEnabled;
            set => SetField2(ref _isExternalMetadataEnabled, value);
        }

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public bool IsExternalServiceMetadataEnabled
        {
            get => _isExternalServiceMetadataEnabled;
            set => SetField2(ref _isExternalServiceMetadataEnabled, value);
        }

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public int? MaximumObjectHeight
        {
            get => _maxObjectHeight;
            set => SetField2(ref _maxObjectHeight, value);
        }

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public int? MaximumObjectWidth
        {
            get => _maxObjectWidth;
            set => SetField2(ref _maxObjectWidth, value);
        }

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public int? ObjectLossTimeout
        {
            get => _objectLossTimeout;
            set => SetField2(ref _objectLossTimeout, value);
        }

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public int? ObjectSimilarityThreshold
        {
            get => _objectSimilarityThreshold;
            set => SetField2(ref _objectSimilarityThreshold, value);
        }

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public int? SceneDynamics
        {
            get => _sceneDynamics;
            set => SetField2(ref _sceneDynamics, value);
        }

        [NotifyPropertyChanged(false)]
        public ICommand SelectMaximumSizeCommand { get; }

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public bool UseSubstream
        {
            get => _useSubstream;
            set => SetField2(ref _useSubstream, value);
        }

        /// <summary>
        /// Text from ComposeUnsupportedMessage for the current detector; null when nothing blocks
        /// it.
        /// </summary>
        [NotifyPropertyChanged(false)]
        public string Warning { get; private set; }

        /// <summary>
        /// Detector catalog set by SetDetectorOptions; null until the first catalog arrives.
        /// </summary>
        private DetectorOptions[] AvailableDetectors { get; set; }
        public ICommand EditDetectorOptionsCommand { get; }

        /// <summary>
        /// The cast requires the parent to be a ChannelViewModel. Load takes its CancellationToken
        /// for the per-site catalog query.
        /// </summary>
        protected override void OnParent(IGarvanexObjectViewModel viewModel)
        {
            _parent = (ChannelViewModel)viewModel;
        }

        private bool CanExecuteConfigureCommand()
        {
            return true;
        }

        private bool CanExecuteEditDetectorOptionsCommand()
        {
            // Editing is offered only when the selected detector declares option groups.
            return _detectorOptions?.Options != null;
        }

        private bool CanExecuteSelectMaximumSizeCommand()
        {
            return true;
        }

        /// <summary>
        /// Maps a value linearly from [min, max] to [newMin, newMax]. For example, 4 in 1..7 gives
        /// scale 0.5, and in 0..100 that is 50.
        /// </summary>
        private double ChangeScale(double value, double min, double max, double newMin, double newMax)
        {
            var scale = (value - min) / (max - min);
            return newMin + (scale * (newMax - newMin));
        }

        private void ExecuteEditDetectorOptionsCommand()
        {
            // The guard covers a detector without option groups. The command's CanExecute makes
            // the same check.
            var optionsList = _detectorOptions.Options;
            if (optionsList == null)
            {
                return;
            }

            var optionsDictionary = new Dictionary<string, Dictionary<string, object>>();
            foreach (var options in optionsList)
            {
                // Stored values for the group, or an empty dictionary when nothing is stored yet.
                var optionsValues = _options?.GetValueOrDefault(options.Name) ?? new Dictionary<string, object>();
                // A JSON round trip gives the dialog a separate dictionary, so a cancelled edit
                // leaves _options unchanged.
                var originalValues = JsonConvert.DeserializeObject<Dictionary<string, object>>(JsonConvert.SerializeObject(optionsValues));
                foreach (var property in options.Items)
                {
                    // Properties with no stored value get the detector's declared default, so the
                    // editor shows every item.
                    if (!originalValues.ContainsKey(property.Name))
                    {
                        originalValues[property.Name] = property.Default;
                    }
                }

                optionsDictionary[options.Name] = originalValues;
            }

            var optionsEditor = new OptionsEditor();
            // Changes are kept only when EditOptions returns true. Every group of the detector is
            // then written back, replacing its earlier stored value.
            if (optionsEditor.EditOptions(optionsList, optionsDictionary))
            {
                if (_options == null)
                {
                    _options = new Dictionary<string, object>();
                }

                foreach (var options in optionsList)
                {
                    _options[options.Name] = optionsDictionary[options.Name];
                }

                // The JSON copy is rewritten so change tracking sees the in-place edit of
                // _options.
                _optionsJson = JsonConvert.SerializeObject(_options);
                Update();
            }
        }

        /// <summary>
        /// Shows live video with a rectangle the user can resize. The accepted size becomes
        /// MaximumObjectWidth and MaximumObjectHeight, as percentages of the frame.
        /// </summary>
        private void ExecuteSelectMaximumSizeCommand()
        {
            if (!Utils.ValidateVideoRenderer())
                return;

            using (var videoSource = new VideoSource())
            {
                var connectionArgs = Globals.CurrentSession.Connection.GetConnectionArgs();
                // The stream is chosen from the UseSubstream setting.
                var substreamMode = _useSubstream ? Clt.SubstreamMode.Sub : Clt.SubstreamMode.Main;
                int result = videoSource.Connect(_resource.Id, substreamMode, connectionArgs);
                // A failed connect shows only a warning. The dialog still opens.
                if (result != 0)
                {
                    DialogUtils.ShowWarning(CSException.GetErrorMessage(result));
                }

                using (var view = new VideoOverlaySimpleView())
                {
                    // Percentages become relative sizes: 30 and 40 give 0.3 by 0.4, and an unset
                    // value counts as 50, or 0.5.
                    var objectSize = new SharpDX.Size2F((MaximumObjectWidth ?? 50) / 100f, (MaximumObjectHeight ?? 50) / 100f);
                    // Without a cached rectangle the location is half the size, for example (0.15,
                    // 0.2) for a 0.3 by 0.4 rectangle.
                    var location = new SharpDX.Vector2(objectSize.Width / 2, objectSize.Height / 2);

                    // _vcaConfiguration is read without a null check. Load always leaves it set,
                    // so Load must have run first.
                    var rectangle = _vcaConfiguration.UiCache.MaxObjectRectangle;
                    if (rectangle.HasValue)
                    {
                        location = new SharpDX.Vector2((float)rectangle.Value.X, (float)rectangle.Value.Y);
                    }

                    var sceneData = new VideoOverlayData();
                    var item = new GarvanexMaximumObjectSizeRectangle
                    {
                        SceneData = sceneData,
                        IsRemovable = false,
                        RelativeLocation = location,
                        RelativeSize = objectSize,
                    };
                    sceneData.Items.Add(item);

                    // The overlay model gets a new, empty DeviceChannel. The picture comes from
                    // videoSource.
                    var viewModel = new VideoOverlayViewModel(new DeviceChannel(), videoSource, null, () => true) { VideoOverlayData = sceneData };
                    view.ViewModel =
                        new VideoOverlayWrappedViewModel(viewModel)
                        {
                            Caption = Resources.VideoAnalyticsDetailViewModel_MaximumObjectSize,
                            IconBitmap = Images.icon_16_vca,
                        };

                    // Only an accepted dialog stores anything. The position is kept only in
                    // UiCache, and the size also goes to the two properties.
                    if (DialogUtils.ShowDialogView(view) == true)
                    {
                        _vcaConfiguration.UiCache.MaxObjectRectangle = new Garvanex.Shell.Data.VideoAnalytics.Rectangle
                        {
                            X = item.RelativeLocation.X,
                            Y = item.RelativeLocation.Y,
                            Width = item.RelativeSize.Width,
                            Height = item.RelativeSize.Height,
                        };

                        // Relative sizes are rounded back to whole percentages: 0.337 becomes 34.
                        MaximumObjectWidth = (int)Math.Round(item.RelativeSize.Width * 100);
                        MaximumObjectHeight = (int)Math.Round(item.RelativeSize.Height * 100);
                    }
                }
            }
        }

        private Dictionary<string, object> GenerateOptions()
        {
            // Returns the _options instance itself, so the generated configuration and this view
            // model share one dictionary.
            return _options;
        }

        /// <summary>
        /// Builds a configuration from the current properties. UiCache, ROI and a deep copy of the
        /// zone counter data are carried over from _vcaConfiguration, so Load, Save and the overlay
        /// editor all see the same non-property data.
        /// </summary>
        private VcaConfiguration GenerateVcaConfiguration()
        {
            var detectorOptions = _detectorOptions?.Clone();
            var uiCache = _vcaConfiguration?.UiCache ?? new UiCache();
            if (detectorOptions != null)
            {
                // The copy's own class list is cleared. The selected classes are written
                // separately from the Classes property.
                detectorOptions.Classes = null;
            }

            var zoneCounterConfig = _vcaConfiguration?.ZoneCounterConfig?.DeepClone();
            // Maps the 1..7 SceneDynamics slider, inverted, onto the detector's speed range,
            // rounding by adding .5. With a slider value of 2 and a range of 0..60, the inversion
            // gives 6, the scale gives 50, and 50.5 truncates to 50. A higher slider value
            // therefore gives a lower threshold.
            var objectSpeedThreshold = detectorOptions != null
                ? (int)(ChangeScale(Invert(SceneDynamics ?? 4, 1, 7), 1, 7, detectorOptions.ObjectSpeedThresholdMin, detectorOptions.ObjectSpeedThresholdMax) + .5)
                : (int?)null;

            var roi = GetRoi(_vcaConfiguration);
            return new VcaConfiguration
            {
                DetectorName = Detector,
                UseSubstream = UseSubstream,
                DetectionInterval = DetectionInterval,
                Classes = Classes.Select(x => new Garvanex.Shell.Data.VideoAnalytics.Class
                {
                    Id = (string)x.Id,
                    Title = x.Title,
                }).ToArray(),
                ObjectLossTimeout = ObjectLossTimeout,
                ObjectSpeedThreshold = objectSpeedThreshold,
                ObjectSimilarityThreshold = ObjectSimilarityThreshold,
                ConfidenceThreshold = ConfidenceThreshold,
                MaxObjectWidth = MaximumObjectWidth,
                MaxObjectHeight = MaximumObjectHeight,
                DetectorOptions = detectorOptions,
                ZoneCounterConfig = zoneCounterConfig,
                Options = GenerateOptions(),
                UiCache = uiCache,
                Roi = roi,
            };
        }

        /// <summary>
        /// Returns the stored regions, or, when there are none, one region covering the whole frame
        /// in relative 0..1 coordinates.
        /// </summary>
        private Roi[] GetRoi(VcaConfiguration vcaConfiguration)
        {
            var roi = vcaConfiguration?.Roi;
            if (roi == null || roi.Length == 0)
            {
                roi = new[]
                {
                    new Roi
                    {
                        Points = new[]
                        {
                            new Point { X = 0, Y = 0 },
                            new Point { X = 1, Y = 0 },
                            new Point { X = 1, Y = 1 },
                            new Point { X = 0, Y = 1 },
                        },
                    },
                };
            }

            return roi;
        }

        private Response GetResponse()
        {
            // Prefers the site's catalog, then the default catalog, as long as either holds
            // detectors.
            if (_response?.DetectorOptions != null)
            {
                return _response;
            }

            if (_defaultResponse?.DetectorOptions != null)
            {
                return _defaultResponse;
            }

            // When neither catalog holds detectors, the site's response is tried first and then
            // the default one, so an error Message can still be shown.
            return _response ?? _defaultResponse;
        }

        /// <summary>
        /// Mirrors a value inside [min, max]: 2 in 1..7 becomes 6.
        /// </summary>
        private double Invert(double value, double min, double max)
        {
            return min + max - value;
        }

        /// <summary>
        /// Static, so every instance shares one cached default catalog. It is queried again only
        /// when the session's DataManager is a different object.
        /// </summary>
        private static DataManager _dataManager;
        private static Response _defaultResponse;

        /// <summary>
        /// Sets up the detector list from the cached default catalog before the per-site query, so
        /// Load can resolve Detector right away.
        /// </summary>
        private void ReadDefaultVcaOptions()
        {
            var globalDataManager = Globals.CurrentSession.DataManager;
            if (!ReferenceEquals(_dataManager, globalDataManager))
            {
                _defaultResponse = GetAvailableVideoAnalyticsConfigurations(globalDataManager);
                _dataManager = globalDataManager;
            }

            // The cached response is cloned so the changes below never reach _defaultResponse.
            var defaultResponse = _defaultResponse != null ? JsonHelper.CloneBySerialization(_defaultResponse) : null;
            if (defaultResponse?.DetectorOptions != null)
            {
                // Trick to show all analytics by default instead of meta ones only (if analytics are not supported).
                foreach (var options in defaultResponse.DetectorOptions)
                {
                    options.IsSupported = true;
                    options.Required = 0;
                }

                SetDetectorOptions(defaultResponse.DetectorOptions);
            }

            UpdateSelectedDetector();
        }

        /// <summary>
        /// Picks the catalog for the channel's site. A site id of 0 uses the default catalog with
        /// every detector forced to supported, and the current server's id uses the default catalog
        /// unchanged. Any other site is queried. Because the method is async void, only that remote
        /// branch finishes after Load has returned. The other branches complete before Load
        /// continues.
        /// </summary>
        private async void ReadVcaOptions(CancellationToken cancellationToken)
        {
            _response = null;
            var siteId = _resource.ServerId;
            var serverId = Globals.CurrentSession.Server.Id;
            Response response;
            if (siteId == 0)
            {
                response = _defaultResponse != null ? JsonHelper.CloneBySerialization(_defaultResponse) : null;
                if (response?.DetectorOptions != null)
                {
                    // Trick for cam to show all analytics by default instead of meta ones only (if analytics are not supported).
                    foreach (var options in response.DetectorOptions)
                    {
                        options.IsSupported = true;
                        options.Required = 0;
                    }
                }
            }
            else if (siteId == serverId)
            {
                response = _defaultResponse != null ? JsonHelper.CloneBySerialization(_defaultResponse) : null;
            }
            else
            {
                // Errors and exceptions come back as a Response without detectors, so the catalog
                // set up by ReadDefaultVcaOptions is kept.
                response = await GetAvailableVideoAnalyticsConfigurations(siteId, cancellationToken);
            }

            // Once the catalog is stored, the detector is reselected so _detectorOptions, Warning
            // and the classes match this site's catalog.
            _response = response;
            if (response?.DetectorOptions != null)
            {
                SetDetectorOptions(response.DetectorOptions);
            }

            UpdateSelectedDetector();
            Update();
        }

        private void SetDetectorOptions(DetectorOptions[] detectorOptions)
        {
            // Assigned first, so DefaultDetectorName below refers to the new list. An empty list
            // leaves _defaultDetectorOptions as it was.
            AvailableDetectors = detectorOptions;
            foreach (var detectorOption in detectorOptions)
            {
                // Every entry whose name matches is assigned, so with duplicate names the last
                // match wins.
                if (DefaultDetectorName != null && string.Equals(detectorOption.DetectorName, DefaultDetectorName))
                {
                    _defaultDetectorOptions = detectorOption;
                }
            }

            // Each entry shows its title, or its name when the title is blank, after the None
            // entry.
            var concat = new[] { NoneLookupEntry }.Concat(AvailableDetectors.EmptyIfNull().Select(x => new LookupEntry<string>(x.DetectorName, !string.IsNullOrWhiteSpace(x.DetectorTitle) ? x.DetectorTitle : x.DetectorName)));
            // List-change events stay suspended while Reset replaces the whole list.
            using (Detectors.SuspendListChangedEvents(true))
            {
                Detectors.Reset(concat);
            }
        }

        private void UpdateSelectedDetector()
        {
            // Null when Detector is None or absent from the catalog. Class lists, the validation
            // rules and the saved engine flag all read this.
            _detectorOptions = AvailableDetectors?.FirstOrDefault(x => x.DetectorName == Detector);
            Warning = ComposeUnsupportedMessage(GetResponse(), Detector);
            using (AvailableClasses.SuspendListChangedEvents(true))
            {
                AvailableClasses.Clear();
                if (_detectorOptions?.Classes != null)
                {
                    foreach (var c in _detectorOptions.Classes)
                    {
                        // Each class becomes a token whose id is the class key and whose title is
                        // its value.
                        var newItem = new TokenItem(c.Key, c.Value, null);
                        AvailableClasses.Add(newItem);
                    }
                }
            }
            // Fills numeric settings that are still null. ObjectLossTimeout, for example, may now
            // take the newly selected detector's default.
            ApplyDefaults();
        }

        public void Load(ICSObject resource, ObjectResult response)
        {
            // Clears the site catalog so GetResponse uses the default one until ReadVcaOptions
            // stores a new value.
            _resource = (DeviceChannel)resource;
            _response = null;
            ReadDefaultVcaOptions();
            ReadVcaOptions(_parent?.CancellationToken ?? default);
            // The engine counts as enabled when any engine flag is set.
            IsVideoAnalyticsEngineEnabled = _resource.VideoAnalyticsEnabled.HasAnyFlag(DeviceChannel.VideoAnalyticsFlags.AnyEngine);

            IsCameraMetadataEnabled = _resource.VideoAnalyticsEnabled.HasFlag(DeviceChannel.VideoAnalyticsFlags.CameraMetadata);
            IsExtenalMetadataEnabled = _resource.VideoAnalyticsEnabled.HasFlag(DeviceChannel.VideoAnalyticsFlags.ExternalMetadata);
            IsExternalServiceMetadataEnabled = _resource.VideoAnalyticsEnabled.HasFlag(DeviceChannel.VideoAnalyticsFlags.OPMSMetadata);

            try
            {
                // SafeDeserialize skips members that fail to parse. Any exception still thrown
                // leaves the configuration null, the same as an empty string.
                _vcaConfiguration = !string.IsNullOrWhiteSpace(_resource.VideoAnalyticsConfig) ? SafeDeserialize<VcaConfiguration>(_resource.VideoAnalyticsConfig) : null;
            }
            catch
            {
                _vcaConfiguration = null;
            }

            // Detector is set before the other fields so _detectorOptions is ready for the
            // ObjectLossTimeout default and the SceneDynamics conversion below.
            Detector = _vcaConfiguration?.DetectorName ?? NoneLookupEntry.Key;
            // With no stored configuration, defaults are set and a configuration is generated from
            // them, so the copy below reads non-null values.
            if (_vcaConfiguration == null)
            {
                UseSubstream = true;
                DetectionInterval = 500;
                ObjectLossTimeout = _detectorOptions?.ObjectLossTimeoutDefault ?? _defaultDetectorOptions?.ObjectLossTimeoutDefault;
                ObjectSimilarityThreshold = 85;
                ConfidenceThreshold = 70;
                SceneDynamics = 4;
                Classes = Array.Empty<TokenItem>();
                MaximumObjectWidth = 50;
                MaximumObjectHeight = 50;
                _vcaConfiguration = GenerateVcaConfiguration();
            }

            // A stored configuration without UseSubstream means the main stream. A generated one
            // keeps the true set above.
            UseSubstream = _vcaConfiguration.UseSubstream ?? false;
            DetectionInterval = _vcaConfiguration.DetectionInterval;
            ObjectLossTimeout = _vcaConfiguration.ObjectLossTimeout;
            ObjectSimilarityThreshold = _vcaConfiguration.ObjectSimilarityThreshold;
            ConfidenceThreshold = _vcaConfiguration.ConfidenceThreshold;
            // Converts the stored speed threshold back to the 1..7 slider: scale from the
            // detector's speed range to 1..7, invert, then round by adding .5. With a range of
            // 0..100 and a stored 50, the scale gives 4.0, the inversion gives 4 and the slider
            // shows 4. When no detector options are loaded, there is no speed range, so the
            // slider falls back to 4.
            SceneDynamics = _vcaConfiguration.ObjectSpeedThreshold != null && _detectorOptions != null
                ? (int)(Invert(
                    ChangeScale(_vcaConfiguration.ObjectSpeedThreshold.GetValueOrDefault(),
                        _detectorOptions?.ObjectSpeedThresholdMin ?? 0,
                        _detectorOptions?.ObjectSpeedThresholdMax ?? 0,
                        1, 7), 1, 7) + .5)
                : 4;
            // Stored classes become tokens. A missing list gives no selected classes.
            Classes = (_vcaConfiguration.Classes ?? Array.Empty<Garvanex.Shell.Data.VideoAnalytics.Class>()).Select(item => new TokenItem(item.Id, item.Title)).ToArray();
            MaximumObjectWidth = _vcaConfiguration.MaxObjectWidth;
            MaximumObjectHeight = _vcaConfiguration.MaxObjectHeight;

            // Fills settings missing from the stored configuration.
            ApplyDefaults();

            _options = _vcaConfiguration?.Options;
            // The JSON copies are taken and then ResetChanges runs, so the loaded state counts as
            // unchanged.
            _optionsJson = JsonConvert.SerializeObject(_options);
            _vcaJson = JsonConvert.SerializeObject(_vcaConfiguration);
            ResetChanges();
            Update();
        }

        /// <summary>
        /// Assigns a default only to a value that is null. ObjectLossTimeout stays null when
        /// neither set of detector options is known.
        /// </summary>
        private void ApplyDefaults()
        {
            if (DetectionInterval == null)
            {
                DetectionInterval = 500;
            }

            if (ObjectLossTimeout == null)
            {
                ObjectLossTimeout = _detectorOptions?.ObjectLossTimeoutDefault ?? _defaultDetectorOptions?.ObjectLossTimeoutDefault;
            }

            if (ObjectSimilarityThreshold == null)
            {
                ObjectSimilarityThreshold = 85;
            }

            if (ConfidenceThreshold == null)
            {
                ConfidenceThreshold = 70;
            }

            if (SceneDynamics == null)
            {
                SceneDynamics = 4;
            }

            if (MaximumObjectWidth == null)
            {
                MaximumObjectWidth = 50;
            }

            if (MaximumObjectHeight == null)
            {
                MaximumObjectHeight = 50;
            }
        }

        public void Save(ICSObject resource, UpdateRequest request)
        {
            // Nothing is written when no tracked value has changed.
            if (!IsChanged)
            {
                return;
            }

            var channel = (DeviceChannel)resource;

            var vcaConfiguration = GenerateVcaConfiguration();
            if (vcaConfiguration != null)
            {
                var config = JsonConvert.SerializeObject(vcaConfiguration, Formatting.None);
                channel.VideoAnalyticsConfig = config;
            }

            // Engine flag of the selected detector; 0 when no detector is selected.
            var engineFlag = (DeviceChannel.VideoAnalyticsFlags)(_detectorOptions?.EngineFlag ?? 0);

            var videoAnalyticsFlags = DeviceChannel.VideoAnalyticsFlags.None;
            // The engine flag is added only while the engine is enabled.
            // SelectedVideoAnalyticsEngines below still receives it either way.
            if (IsVideoAnalyticsEngineEnabled)
            {
                videoAnalyticsFlags |= engineFlag;
            }

            if (IsCameraMetadataEnabled)
            {
                videoAnalyticsFlags |= DeviceChannel.VideoAnalyticsFlags.CameraMetadata;
            }

            if (IsExtenalMetadataEnabled)
            {
                videoAnalyticsFlags |= DeviceChannel.VideoAnalyticsFlags.ExternalMetadata;
            }

            if (IsExternalServiceMetadataEnabled)
            {
                videoAnalyticsFlags |= DeviceChannel.VideoAnalyticsFlags.OPMSMetadata;
            }
            
            channel.VideoAnalyticsEnabled = videoAnalyticsFlags;
            channel.SelectedVideoAnalyticsEngines = engineFlag;
            // Registers a SynchronizeEvents call with the channel's id, to run when the parent's
            // OnApply actions run.
            ParentViewModel.OnApply.Add(() => SynchronizeEvents(resource.Id));
        }

        void VideoAnalyticsViewModel.IVideoOverlaysSource.Save(VideoAnalyticsViewModel model)
        {
            // The overlay editor writes its changes into _vcaConfiguration. Refreshing _vcaJson
            // lets change tracking report them.
            model.UpdateVcaConfiguration(_vcaConfiguration);
            _vcaJson = JsonConvert.SerializeObject(_vcaConfiguration);
            Update();
        }

        bool VideoAnalyticsViewModel.IVideoOverlaysSource.Load(VideoAnalyticsViewModel model)
        {
            // Returns false before Load has produced a configuration.
            if (_vcaConfiguration == null)
            {
                return false;
            }

            // The editor receives a configuration built from the current, possibly unsaved,
            // property values rather than the stored one.
            var vcaConfiguration = GenerateVcaConfiguration();
            model.NewItemTypes.Add(VideoOverlayItemType.GenericRectangle);
            model.NewItemTypes.Add(VideoOverlayItemType.ObjectFilteringRectangle);
            model.LoadVcaConfiguration(vcaConfiguration, _detectorOptions);
            return true;
        }

        /// <summary>
        /// Queries the catalog through the given DataManager. A negative code or an exception
        /// becomes a Response with Result and Message and no detectors, which
        /// ComposeUnsupportedMessage then shows.
        /// </summary>
        private Response GetAvailableVideoAnalyticsConfigurations(DataManager dataManager)
        {
            try
            {
                string resourceString = null;
                var error = dataManager.Do(x => x.GetAvailableVideoAnalyticsConfigurations(null, out resourceString));
                if (error < 0)
                {
                    return new Response { Result = error, Message = CSException.GetErrorMessage(error) };
                }

                return SafeDeserialize<Response>(resourceString);
            }
            catch (Exception exception)
            {
                return new Response { Message = exception.Message, Result = exception.HResult };
            }
        }

        /// <summary>
        /// Same as the DataManager overload, but the query is run asynchronously for the given
        /// server id and can be cancelled.
        /// </summary>
        private async Task<Response> GetAvailableVideoAnalyticsConfigurations(int serverId, CancellationToken cancellationToken)
        {
            try
            {
                string resourceString = null;
                var error = await serverId.ExecuteAsync(x => x.GetAvailableVideoAnalyticsConfigurations(null, out resourceString), cancellationToken);
                if (error < 0)
                {
                    return new Response { Result = error, Message = CSException.GetErrorMessage(error) };
                }

                return SafeDeserialize<Response>(resourceString);
            }
            catch (Exception exception)
            {
                return new Response { Message = exception.Message, Result = exception.HResult };
            }
        }

        /// <summary>
        /// Deserializes with every member error marked as handled, so the result can be partly
        /// filled.
        /// </summary>
        private static T SafeDeserialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, new JsonSerializerSettings
            {
                Error = (sender, args) =>
                {
                    // if error is handled, the deserializer will continue with the nexts properties...
                    args.ErrorContext.Handled = true;
                },
            });
        }

        /// <summary>
        /// Returns null when there is nothing to warn about. A detector missing from the response
        /// gives "cannot be enabled" with the response's Message, except when None is selected and
        /// the catalog lists detectors. An unsupported detector lists the x64 requirement and any
        /// other missing features.
        /// </summary>
        private static string ComposeUnsupportedMessage(Response response, string detectorName)
        {
            var detector = response?.DetectorOptions?.FirstOrDefault(x => x.DetectorName == detectorName);
            if (detector == null)
            {
                if (detectorName == NoneLookupEntry.Key &&
                    response != null)
                {
                    if (response.DetectorOptions?.Length > 0)
                    {
                        return null;
                    }
                }

                return string.Format(Resources.VcaDetailViewModel_VideoAnalyticsCannotBeEnabled_Format, response?.Message);
            }

            if (detector.IsSupported)
            {
                return null;
            }

            var messages = new List<string>();
            if (GetUnsupportedRequirements(detector).Any(x => x == DetectorRequirements.X64))
            {
                messages.Add(Resources.VcaDetailViewModel_VideoAnalyticsx64Required_Format);
            }

            var unsupportedOptions = string.Join(", ", GetUnsupportedOptions(detector));
            if (!string.IsNullOrWhiteSpace(unsupportedOptions))
            {
                // The leading space separates the feature list from the format text; for example,
                // a missing AVX gives " AVX".
                unsupportedOptions = " " + unsupportedOptions;
                messages.Add(string.Format(Resources.VcaDetailViewModel_VideoAnalyticsUnsupportedFeatures_Format, unsupportedOptions));
            }

            return string.Format(Resources.VcaDetailViewModel_VideoAnalyticsCannotBeEnabled_Format, string.Join(" ", messages));
        }

        private static IEnumerable<string> GetUnsupportedOptions(DetectorOptions detectorOptions)
        {
            foreach (var requirement in GetUnsupportedRequirements(detectorOptions))
            {
                if (requirement != DetectorRequirements.X64)
                {
                    yield return ToString(requirement);
                }
            }
        }

        /// <summary>
        /// Yields every nonzero requirement value whose bits are not all set in the detector's
        /// Supported value.
        /// </summary>
        private static IEnumerable<DetectorRequirements> GetUnsupportedRequirements(DetectorOptions detectorOptions)
        {
            foreach (var requirement in Enum.GetValues(typeof(DetectorRequirements)).OfType<DetectorRequirements>())
            {
                if (requirement != 0 && !detectorOptions.Supported.HasFlag(requirement))
                {
                    yield return requirement;
                }
            }
        }

        /// <summary>
        /// AVX and X64 get fixed names. Any other requirement uses its enum name.
        /// </summary>
        private static string ToString(DetectorRequirements requirement)
        {
            switch (requirement)
            {
                case DetectorRequirements.Avx:
                    return "AVX";

                case DetectorRequirements.X64:
                    return "X64";

                default:
                    return requirement.ToString();
            }
        }

        /// <summary>
        /// Pairs an event with the rule data decoded from it. EncodeParameters writes VcaRuleData,
        /// including any changes made to it, back into the same event.
        /// </summary>
        private class VcaEventWrapper
        {
            public VcaEventWrapper(CentralServer.Event @event)
            {
                Event = @event;
                VcaRuleData = ParameterHelper.DecodeAsVcaRuleData(@event);
            }

            public CentralServer.Event Event { get; }

            public VcaRuleData VcaRuleData { get; }

            public void EncodeParameters()
            {
                ParameterHelper.Encode(VcaRuleData, Event);
            }
        }
    }
}
