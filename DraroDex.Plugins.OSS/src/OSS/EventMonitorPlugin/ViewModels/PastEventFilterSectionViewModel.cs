/*
 * View-model for the past-event filter panel. The constructor builds the panel's commands,
 * subscribes to a shared callback event, and creates the result, camera-search and date-time
 * models. It then creates the preset list model and fills it from an XML file of saved presets.
 * Each file entry holds JSON with per-user preset lists, and only the current user's entries are
 * loaded. A chosen preset is applied back onto the date range, the camera check boxes and each
 * section filter model. Saving writes the whole preset list into the caller's user preset setting.
 * Bindable properties raise change notifications so the view can follow this state, while several
 * plain flags coordinate the background search thread.
 */
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Domain.Classes;
using DraroDex.Plugins.OSS.Domain.Request.AlarmRequest;
using DraroDex.Plugins.OSS.Domain.Response.AlarmResponse;
using DraroDex.Plugins.OSS.Domain.Response.MatchingResponse;
using DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.AlarmSearch;
using DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.SectionAlarmViewModels;
using DraroDex.Plugins.OSS.EventMonitorPlugin.Views;
using DraroDex.Plugins.OSS.Models.Class;
using DraroDex.Plugins.OSS.Properties;
using DraroDex.Plugins.OSS.ViewModels;
using DraroDex.Plugins.OSS.ViewModels.CameraSearch;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Policy;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml;
using System.Xml.Serialization;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels
{
    public partial class PastEventFilterSectionViewModel : AIPluginViewModel, IDisposable
    {

        #region Constant
        private const Int32 _ResultCount = 30000;
        #endregion

        #region Variables
        /// <summary>
        /// Keyed string builders in a concurrent dictionary, so worker threads can append to their
        /// own entry without extra locking.
        /// </summary>
        ConcurrentDictionary<string, StringBuilder> _LogMultiThreadGetThumbnailPastEvent =
            new ConcurrentDictionary<string, StringBuilder>();

        /// <summary>
        /// The cancellation source and the dedicated thread form the handle for a running
        /// past-alarm search; the flags below record whether such a search is active.
        /// </summary>
        CancellationTokenSource _CancelTokenPastEventTab;
        Thread _SearchPastAlarmItemThread;
        /// <summary>
        /// Alarm view-models gathered by the search thread, keyed by string in a concurrent
        /// dictionary so that several threads can add to it at once.
        /// </summary>
        ConcurrentDictionary<string, AlarmItemViewModel> _LocalAlarmPastEventThread =
            new ConcurrentDictionary<string, AlarmItemViewModel>();
        /// <summary>
        /// Cached result pages, with each inner list holding one batch of alarm view-models.
        /// </summary>
        List<List<AlarmItemViewModel>> _LocalCachePastAlarmModels = new List<List<AlarmItemViewModel>>();
        private bool _IsSearchButtonClicked;
        private bool _IsGettingAlarmPastEvent;
        private bool _IsPastEventThreadRunning;
        private bool _IsContinueSearch = false;
        /// <summary>
        /// Retry counter for the past-event search; it starts at zero.
        /// </summary>
        private int _RetryTime = 0;
        private DispatcherTimer _AlertWorkspaceTimer;
        private int _NumberMaxResultConfig;
        private bool _ExceedSearchResultConfig;
        private System.Windows.Controls.DataGrid _PastAlarmResultGrid;
        /// <summary>
        /// Per-AI-server paging state: the next page index and the session ID are both keyed by the
        /// same server string, so the two dictionaries should be updated together.
        /// </summary>
        ConcurrentDictionary<string, int> _PageIndexByAIServer = new ConcurrentDictionary<string, int>();
        ConcurrentDictionary<string, string> _SessionIDByAIServer = new ConcurrentDictionary<string, string>();
        /// <summary>
        /// Alarm results received but not yet turned into view-models.
        /// </summary>
        private List<AlarmItemResult> _PendingAlarmItems = new List<AlarmItemResult>();
        private bool _SessionExceedLimit;
        private bool _SessionExpiredTime;
        private bool _IsQuickSearchDate;
        private DateTime _CurrentHeaderDate;
        private bool _IsContinueSearchTimeline;
        private bool _IsChangedDisplayModeSearch = false;
        private bool _IsSearchScrollChanged = false;
        private AlarmItemViewModel _AlarmItemViewModel;
        private AlarmlModel _AlarmModel;
        /// <summary>
        /// Both filter borders start with the Bottom thickness style.
        /// </summary>
        private Constants.FilterBorderThicknessStyle _FilterHeaderLiveEventBorderThickness = Constants.FilterBorderThicknessStyle.Bottom;
        private Constants.FilterBorderThicknessStyle _SearchtimePastEventBorderthickness = Constants.FilterBorderThicknessStyle.Bottom;
        private string _SearchButtonName = Resources.DisplayTextSearchButton;
        private bool _IsEnableSearchButton = false;
        private bool _IsExpandFilterSearch = true;
        /// <summary>
        /// The default search-button brush is parsed once from a hex colour string; the cast is
        /// needed because ConvertFrom returns object.
        /// </summary>
        private Brush _SearchButtonColor = (Brush)new BrushConverter().ConvertFrom("#585780");
        private bool _IsFilterDataSearchChanged;
        /// <summary>
        /// The panel opens on the past-event tab.
        /// </summary>
        private Constants.EventMonitorTabSelected _SelectedTab = Constants.EventMonitorTabSelected.PastEventTab;
        private bool _IsLoadingDataPastEventTab = false;
        private bool _IsAlarmUpdateInProgress = false;
        private PastEventResultControl _PastEventResultView;
        private DateTimeViewModel _SearchTimePastEventModel;
        private string _SelectedTimeRange;
        private string _TextMessage;
        private bool _IsShowPopupMessage;
        private double _PopupMessageWidth;
        private bool _IsAlertSuccessfully;

        private AlarmSearchViewModel _AlarmSearchViewModel;

        private SectionFaceAlarmViewModel _FacePastEventModel;

        private SectionPeopleAlarmViewModel _PeoplePastEventModel;

        private SectionAIVMDAlarmViewModel _AIVMDPastEventModel;

        private SectionSoundAlarmViewModel _SoundPastEventModel;

        private SectionOtherAlarmViewModel _OtherPastEventModel;

        private SectionVehicleAlarmViewModel _VehiclePastEventModel;

        private SectionCustomAlarmViewModel _CustomPastEventModel;

        private SectionAnomalyAlarmViewModel _AnomalyPastEventModel;

        private SectionLPRAlarmViewModel _LPRPastEventModel;
        private SectionOCRAlarmViewModel _OCRPastEventModel;
        private SectionContainerAlarmViewModel _ContainerPastEventModel;
        private SectionOccupancyAlarmViewModel _OccupancyPastEventModel;


        private PastEventResultViewModel _PastEventResultModel;
        private bool _DisposedValue;

        #endregion
        #region Constructors
        /// <summary>
        /// The order of the steps matters. PastEventResultModel must exist before its
        /// HasExportPermission is copied. AlarmSearchViewModel must be created before
        /// SetAlarmSearchViewModelEvent and LoadPreset, because LoadPreset reads and adds to its
        /// PresetList. If that order were reversed, the null access would be caught and logged
        /// inside LoadPreset, and no presets would appear.
        /// </summary>
        public PastEventFilterSectionViewModel(string currentLoginUser)
        {

            OpenWatchlistSetUpCommand = new RelayCommand<object>((param) => true, (param) =>
            {
                OpenWatchlistSetUp();
            });

            SearchPastEventCommand = new RelayCommand<object>((param) => true, (param) =>
            {

                SearchPastEvent(param);
            });

            ClearFilterRegionCommand = new RelayCommand<object>((param) => true, (param) =>
            {
                ResetFilterControlData();
            });

            // Adding a handler to this static event keeps a reference to this instance for as long
            // as the handler stays attached.
            Common.Utitlity.CallBack.OnHandleChangeButtonSearchBackgroundEvent += ChangeButtonSearchBackground;
            IsInitializeModels = false;
            CurrentLoginUser = currentLoginUser;
            // The result model receives this instance so it can reach back into the filter
            // section.
            PastEventResultModel = new PastEventResultViewModel(this);
            PastEventResultModel.HasExportPermission = HasExportPermission;
            CameraSearchModel = new CameraSearchViewModel();
            GetAIServerInformation();
            SearchTimePastEventModel = new DateTimeViewModel(false);

            CheckAICameraIsAvailable();
            DisplaySearchButtonCenterScreen(false);
            AddHandlerEventMonitorTab();
            GetAllFaceRegisteredItem();
            SetCurrentFilterData();


            // LoadPreset runs last, after the preset list model exists and its events are wired,
            // so that presets added from the file go into a list that is already connected.
            AlarmSearchViewModel = new AlarmSearchViewModel();
            SetAlarmSearchViewModelEvent();
            LoadPreset();

        }

        /// <summary>
        /// Applies one saved preset to the live filters. The date range and the cameras are
        /// restored only when their Include flags are exactly "yes", an ordinal and case-sensitive
        /// match. Each section model that exists first gets IsOnFilter from its sub-preset and
        /// then, for most sections, a detail restore. A null preset skips all restoring but still
        /// resizes the panel and shows the success alert. Any exception is logged, and the method
        /// returns before the alert.
        /// </summary>
        private void RestorePresetByItem(AlarmPresetData presetData)
        {
            try
            {
                if (presetData != null)
                {
                    // Calling Equals on the literal means a null IncludeDatetime yields false
                    // instead of throwing.
                    if ("yes".Equals(presetData.IncludeDatetime))
                    {
                        SearchTimePastEventModel.DateFrom = presetData.DateTimeAlarmPreset.DateFrom;
                        SearchTimePastEventModel.DateTo = presetData.DateTimeAlarmPreset.DateTo;
                        // Both dates are set before ApplyFilterSearch, so the filter is applied
                        // once with the complete range.
                        SearchTimePastEventModel.ApplyFilterSearch();
                    }

                    // Cameras are restored in two passes: every camera on every server is
                    // unchecked first, and then only the preset's cameras are checked. This means
                    // cameras checked before the preset was chosen do not stay selected.
                    if ("yes".Equals(presetData.IncludeCamera))
                    {
                        //Clear all selected
                        if (CameraSearchModel != null && CameraSearchModel.Servers != null)
                        {
                            foreach (var itemServer in CameraSearchModel.Servers)
                            {
                                foreach (var cameraitem in itemServer.CameraInfo)
                                {
                                    cameraitem.IsChecked = false;
                                }
                            };
                        }

                        //Reset camera select

                        foreach (var cameraPreset in presetData.CameraAlarmSelectPreset)
                        {
                            if (CameraSearchModel != null && CameraSearchModel.Servers != null)
                            {
                                foreach (var itemServer in CameraSearchModel.Servers)
                                {
                                    // The server is matched by name first. For example, a preset
                                    // entry with server name "A", camera ID 5 and server ID X
                                    // checks only the camera in server "A" whose CameraId is 5 and
                                    // whose ServerId is X. Preset cameras that no longer exist in
                                    // the list are ignored, and the loop checks no camera in their
                                    // place.
                                    if (itemServer.ServerName.Equals(cameraPreset.ServerName))
                                    {
                                        foreach (var cameraitem in itemServer.CameraInfo)
                                        {
                                            // The camera ID and the server ID must both match, so
                                            // the same camera ID on another server stays
                                            // unchecked.
                                            if (cameraitem.CameraId.Equals(cameraPreset.CameraID) && cameraitem.ServerId.Equals(cameraPreset.ServerID))
                                            {
                                                cameraitem.IsChecked = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // If a section's sub-preset object is null, reading IsFilterControlTurnOn
                    // throws. The outer catch then stops the restore there, so sections handled
                    // earlier stay restored and the success alert is not shown.
                    if (FacePastEventModel != null)
                    {
                        FacePastEventModel.IsOnFilter = presetData.FaceAlarmPreset.IsFilterControlTurnOn;
                        // Face, people, vehicle, LPR, OCR and container restores receive the whole
                        // preset. Sound, AIVMD, VCA and custom receive only their own sub-preset.
                        FacePastEventModel.RestorePresetFaceSearch(presetData);
                    }

                    if (PeoplePastEventModel != null)
                    {
                        PeoplePastEventModel.IsOnFilter = presetData.PeopleAlarmPreset.IsFilterControlTurnOn;
                        PeoplePastEventModel.RestorePresetPeopleSearch(presetData);
                    }

                    if (VehiclePastEventModel != null)
                    {
                        VehiclePastEventModel.IsOnFilter = presetData.VehicleAlarmPreset.IsFilterControlTurnOn;
                        VehiclePastEventModel.RestorePresetVehicleSearch(presetData);
                    }

                    if (SoundPastEventModel != null)
                    {
                        SoundPastEventModel.IsOnFilter = presetData.SoundAlarmPreset.IsFilterControlTurnOn;
                        SoundPastEventModel.RestorePresetSoundSearch(presetData.SoundAlarmPreset);
                    }

                    if (AIVMDPastEventModel != null)
                    {
                        AIVMDPastEventModel.IsOnFilter = presetData.AIVMDAlarmPreset.IsFilterControlTurnOn;
                        AIVMDPastEventModel.RestorePresetAIVMDSearch(presetData.AIVMDAlarmPreset);
                    }

                    // VCAEventSearchModel is an auto-property and has no backing field in this
                    // class, but it is restored in the same way as the other sections.
                    if (VCAEventSearchModel != null)
                    {
                        VCAEventSearchModel.IsOnFilter = presetData.VCAAlarmPreset.IsFilterControlTurnOn;
                        VCAEventSearchModel.RestorePresetVCASearch(presetData.VCAAlarmPreset);
                    }

                    if (LPRPastEventModel != null)
                    {
                        LPRPastEventModel.IsOnFilter = presetData.LPRAlarmPreset.IsFilterControlTurnOn;
                        LPRPastEventModel.RestorePresetLPRSearch(presetData);
                    }

                    if (CustomPastEventModel != null)
                    {
                        CustomPastEventModel.IsOnFilter = presetData.CustomAlarmPreset.IsFilterControlTurnOn;
                        CustomPastEventModel.RestorePresetPastEventCustomSearch(presetData.CustomAlarmPreset);
                    }

                    // For the anomaly section, and the occupancy section below, only the on/off
                    // state is restored and no detail restore is called.
                    if (AnomalyPastEventModel != null)
                    {
                        AnomalyPastEventModel.IsOnFilter = presetData.AnomalyAlarmPreset.IsFilterControlTurnOn;
                    }

                    if (OCRPastEventModel != null)
                    {
                        OCRPastEventModel.IsOnFilter = presetData.OCRAlarmPreset.IsFilterControlTurnOn;
                        OCRPastEventModel.RestorePresetOCRSearch(presetData);
                    }
                    if (ContainerPastEventModel != null)
                    {
                        ContainerPastEventModel.IsOnFilter = presetData.ContainerAlarmPreset.IsFilterControlTurnOn;
                        ContainerPastEventModel.RestorePresetContainerSearch(presetData);
                    }



                    if (OccupancyPastEventModel != null)
                    {
                        OccupancyPastEventModel.IsOnFilter = presetData.OccupancyAlarmPreset.IsFilterControlTurnOn;
                    }

                }
                // This runs even when presetData is null, so the panel is always resized after a
                // restore attempt that did not throw.
                ResizeItemSearch();
                // Passes the ApplyFilterSuccess resource text to the workspace alert.
                SettingAlertWorkspace(true, true, Resources.ApplyFilterSuccess, false);
            }
            catch (Exception error)
            {
                Utilities.WriteLogException(error.Message, MethodBase.GetCurrentMethod().Name);
                return;
            }
        }

        /// <summary>
        /// Loads the current user's saved presets into AlarmSearchViewModel.PresetList. When the
        /// file is missing, nothing is loaded. Each PluginInfo's CharData is parsed as JSON
        /// EventPresetSetting. The first UserList entry whose Username equals the current user's
        /// UserName (case-sensitive) supplies the presets. Any exception is logged and stops the
        /// load, but presets already added stay in the list.
        /// </summary>
        public void LoadPreset()
        {

            try
            {
                List<PluginInfo> lstData;
                // The file lives in the temporary file directory, and the path is joined with a
                // literal backslash.
                string directoryPath = Utilities.GetTemproraryFileDirectory() + @"\Event_preset.xml";
                if (!File.Exists(directoryPath))
                {
                    lstData = null;
                }
                else
                {
                    #region DeSerializing
                    XmlSerializer reader =
                    new XmlSerializer(typeof(List<PluginInfo>));
                    using (FileStream file = File.OpenRead(directoryPath))
                    using (XmlReader xmlReader = XmlReader.Create(file, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                    {
                        lstData = (List<PluginInfo>)reader.Deserialize(xmlReader);
                        file.Close();
                    }
                }


                #endregion
                if (lstData != null && lstData.Count > 0)
                {
                    // Without a current user, no presets are loaded even when the file has data.
                    if (Common.Utitlity.DraroDexFactory.GetCurrentUser() != null)
                    {
                        foreach (PluginInfo plItem in lstData)
                        {
                            // A JSON parse failure here ends the whole load through the catch
                            // below, and the remaining PluginInfo entries are skipped.
                            var eventSettingData = (Newtonsoft.Json.JsonConvert.DeserializeObject<EventPresetSetting>(plItem.CharData));

                            var userSetting = eventSettingData.UserList
                                .FirstOrDefault(x => !string.IsNullOrEmpty(x.Username) && x.Username.Equals(Common.Utitlity.DraroDexFactory.GetCurrentUser().UserName));
                            if (userSetting != null)
                            {
                                foreach (AlarmPresetData userPreset in userSetting.PresetData)
                                {
                                    //Limmit number of preset
                                    if (AlarmSearchViewModel.PresetList.Count(a => a.IsLatestSearchCondition == false) > 11)
                                    {
                                        break;
                                    }
                                    // An empty or null preset name ends this user's loop, so
                                    // presets after it in the same list are not loaded.
                                    if (string.IsNullOrEmpty(userPreset.PresetName)) break;

                                    // Duplicates are found by comparing trimmed, lower-cased
                                    // names, so "Night " and "night" count as the same preset and
                                    // only the first one loaded is kept.
                                    if (!AlarmSearchViewModel.PresetList.Any(a => a.PresetName.Trim().ToLower() == userPreset.PresetName.Trim().ToLower()))
                                    {
                                        // The latest-search-condition entry is shown under the
                                        // LatestSearchCondition resource text instead of its
                                        // stored name, while its PresetData still holds the
                                        // original.
                                        AlarmPresetItemViewModel presetItem = new AlarmPresetItemViewModel()
                                        {
                                            PresetName = userPreset.LatestSearchCondition ? Resources.LatestSearchCondition : userPreset.PresetName,
                                            PresetID = userPreset.PresetID,
                                            PresetData = userPreset,
                                            IsLatestSearchCondition = userPreset.LatestSearchCondition
                                        };
                                        // The tooltip and the enabled state are set before the
                                        // item is added, so the list never shows an item without
                                        // them.
                                        SetTooltipForPresetItem(presetItem);
                                        presetItem.IsEnablePresetSettingItem = IsConfigurationHasChanged(presetItem);
                                        AlarmSearchViewModel.PresetList.Add(presetItem);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region Variable Bindings

        public event OnHandleRefreshBorderBrushColorEventHandler OnHandleRefreshBorderBrushColor;
        public event OnHandleEventMonitorSizeChangedEventHandler OnHandleEventMonitorSizeChanged;
        /// <summary>
        /// Like most setters here, this raises PropertyChanged on every assignment, even when the
        /// value is unchanged.
        /// </summary>
        public bool IsQuickSearchDate
        {
            get => _IsQuickSearchDate;
            set
            {
                _IsQuickSearchDate = value;
                OnPropertyChanged(nameof(IsQuickSearchDate));
            }
        }

        public ICommand OpenWatchlistSetUpCommand { get; set; }
        public ICommand SearchPastEventCommand { get; set; }
        public ICommand ClearFilterRegionCommand { get; set; }
        public bool IsCancelRequestSearch { get; set; }

        public bool IsInitializeModels { get; set; }
        public Dictionary<string, int> PastEventFilter { get; set; }
        public FrameworkElement ResultContentLayout { get; set; }
        public Constants.FilterBorderThicknessStyle FilterHeaderLiveEventBorderThickess
        {
            get => _FilterHeaderLiveEventBorderThickness;
            set
            {
                _FilterHeaderLiveEventBorderThickness = value;
                OnPropertyChanged(nameof(FilterHeaderLiveEventBorderThickess));
            }
        }
        public Constants.FilterBorderThicknessStyle SearchtimePastEventBorderthickness
        {
            get => _SearchtimePastEventBorderthickness;
            set
            {
                _SearchtimePastEventBorderthickness = value;
                OnPropertyChanged(nameof(SearchtimePastEventBorderthickness));
            }
        }
        public string SearchButtonName
        {
            get => _SearchButtonName;
            set
            {
                _SearchButtonName = value;
                OnPropertyChanged(nameof(SearchButtonName));
            }
        }
        public bool IsEnableSearchButton
        {
            get => _IsEnableSearchButton;
            set
            {
                _IsEnableSearchButton = value;
                OnPropertyChanged(nameof(IsEnableSearchButton));
            }
        }
        public bool IsExpandFilterSearch
        {
            get => _IsExpandFilterSearch;
            set
            {
                _IsExpandFilterSearch = value;
                OnPropertyChanged(nameof(IsExpandFilterSearch));
            }
        }
        public Brush SearchButtonColor
        {
            get => _SearchButtonColor;
            set
            {
                _SearchButtonColor = value;
                OnPropertyChanged(nameof(SearchButtonColor));
            }
        }
        /// <summary>
        /// Any assignment made while IsSearching is true, including false, latches
        /// IsFilterDataSearchChangedWhileSearching to true. This setter never clears the latch.
        /// </summary>
        public bool IsFilterDataSearchChanged
        {
            get => _IsFilterDataSearchChanged;
            set
            {
                _IsFilterDataSearchChanged = value;
                OnPropertyChanged(nameof(IsFilterDataSearchChanged));
                if (IsSearching)
                {
                    IsFilterDataSearchChangedWhileSearching = true;
                }
            }
        }
        public Constants.EventMonitorTabSelected SelectedTab
        {
            get => _SelectedTab;
            set
            {
                _SelectedTab = value;
                OnPropertyChanged(nameof(SelectedTab));
            }
        }
        public bool IsLoadingDataPastEventTab
        {
            get => _IsLoadingDataPastEventTab;
            set
            {
                _IsLoadingDataPastEventTab = value;
                OnPropertyChanged(nameof(IsLoadingDataPastEventTab));
            }
        }

        public bool IsAlarmUpdateInProgress
        {
            get => _IsAlarmUpdateInProgress;
            set
            {
                _IsAlarmUpdateInProgress = value;
                OnPropertyChanged(nameof(IsAlarmUpdateInProgress));
            }
        }

        /// <summary>
        /// A plain flag without change notification; it stays true until code elsewhere resets it.
        /// </summary>
        public bool IsFilterDataSearchChangedWhileSearching { get; set; }

        /// <summary>
        /// Plain auto-property: changes are not announced to bindings, but the
        /// IsFilterDataSearchChanged setter reads it.
        /// </summary>
        public bool IsSearching { get; set; }



        public VCAEventSearchViewModel VCAEventSearchModel { get; set; }

        /// <summary>
        /// ConcurrentBag allows face-alarm details to be added from several threads; its
        /// enumeration order is not guaranteed.
        /// </summary>
        public ConcurrentBag<SectionFaceGetResponseItem> FaceAlarmDetails { get; set; }

        public PastEventResultControl PastEventResultView
        {
            get => _PastEventResultView;
            set
            {
                _PastEventResultView = value;
                OnPropertyChanged(nameof(PastEventResultView));
            }
        }
        public DateTimeViewModel SearchTimePastEventModel
        {
            get => _SearchTimePastEventModel;
            set
            {
                _SearchTimePastEventModel = value;
                OnPropertyChanged(nameof(SearchTimePastEventModel));
            }
        }
        /// <summary>
        /// Unlike the other setters, this one raises PropertyChanged only when the string actually
        /// changes (an ordinal comparison).
        /// </summary>
        public string SelectedTimeRange
        {
            get => _SelectedTimeRange;
            set
            {
                if (_SelectedTimeRange != value)
                {
                    _SelectedTimeRange = value;
                    OnPropertyChanged(nameof(SelectedTimeRange));
                }
            }
        }
        public string TextMessage
        {
            get => _TextMessage;
            set
            {
                _TextMessage = value;
                OnPropertyChanged(nameof(TextMessage));
            }
        }
        public bool IsShowPopupMessage
        {
            get => _IsShowPopupMessage;
            set
            {
                _IsShowPopupMessage = value;
                OnPropertyChanged(nameof(IsShowPopupMessage));
            }
        }
        public double PopupMessageWidth
        {
            get => _PopupMessageWidth;
            set
            {
                _PopupMessageWidth = value;
                OnPropertyChanged(nameof(PopupMessageWidth));
            }
        }
        public bool IsAlertSuccessfully
        {
            get => _IsAlertSuccessfully;
            set
            {
                _IsAlertSuccessfully = value;
                OnPropertyChanged(nameof(IsAlertSuccessfully));
            }
        }

        public AlarmSearchViewModel AlarmSearchViewModel
        {
            get => _AlarmSearchViewModel;
            set
            {
                _AlarmSearchViewModel = value;
                OnPropertyChanged(nameof(AlarmSearchViewModel));
            }
        }

        public SectionFaceAlarmViewModel FacePastEventModel
        {
            get => _FacePastEventModel;
            set
            {
                _FacePastEventModel = value;
                OnPropertyChanged(nameof(FacePastEventModel));
            }
        }

        public SectionPeopleAlarmViewModel PeoplePastEventModel
        {
            get => _PeoplePastEventModel;
            set
            {
                _PeoplePastEventModel = value;
                OnPropertyChanged(nameof(PeoplePastEventModel));
            }
        }

        public SectionAIVMDAlarmViewModel AIVMDPastEventModel
        {
            get => _AIVMDPastEventModel;
            set
            {
                _AIVMDPastEventModel = value;
                OnPropertyChanged(nameof(AIVMDPastEventModel));
            }
        }

        public SectionSoundAlarmViewModel SoundPastEventModel
        {
            get => _SoundPastEventModel;
            set
            {
                _SoundPastEventModel = value;
                OnPropertyChanged(nameof(SoundPastEventModel));
            }
        }

        public SectionOtherAlarmViewModel OtherPastEventModel
        {
            get => _OtherPastEventModel;
            set
            {
                _OtherPastEventModel = value;
                OnPropertyChanged(nameof(OtherPastEventModel));
            }
        }


        public SectionVehicleAlarmViewModel VehiclePastEventModel
        {
            get => _VehiclePastEventModel;
            set
            {
                _VehiclePastEventModel = value;
                OnPropertyChanged(nameof(VehiclePastEventModel));
            }
        }

        public SectionCustomAlarmViewModel CustomPastEventModel
        {
            get => _CustomPastEventModel;
            set
            {
                _CustomPastEventModel = value;
                OnPropertyChanged(nameof(CustomPastEventModel));
            }
        }

        public SectionAnomalyAlarmViewModel AnomalyPastEventModel
        {
            get => _AnomalyPastEventModel;
            set
            {
                _AnomalyPastEventModel = value;
                OnPropertyChanged(nameof(AnomalyPastEventModel));
            }
        }

        public SectionLPRAlarmViewModel LPRPastEventModel
        {
            get => _LPRPastEventModel;
            set
            {
                _LPRPastEventModel = value;
                OnPropertyChanged(nameof(LPRPastEventModel));
            }
        }

        public SectionOCRAlarmViewModel OCRPastEventModel
        {
            get => _OCRPastEventModel;
            set
            {
                _OCRPastEventModel = value;
                OnPropertyChanged(nameof(OCRPastEventModel));
            }
        }
        public SectionContainerAlarmViewModel ContainerPastEventModel
        {
            get => _ContainerPastEventModel;
            set
            {
                _ContainerPastEventModel = value;
                OnPropertyChanged(nameof(ContainerPastEventModel));
            }
        }
        public SectionOccupancyAlarmViewModel OccupancyPastEventModel
        {
            get => _OccupancyPastEventModel;
            set
            {
                _OccupancyPastEventModel = value;
                OnPropertyChanged(nameof(OccupancyPastEventModel));
            }
        }

        public PastEventResultViewModel PastEventResultModel
        {
            get => _PastEventResultModel;
            set
            {
                _PastEventResultModel = value;
                OnPropertyChanged(nameof(PastEventResultModel));
            }
        }

        #endregion

        /// <summary>
        /// Saves or refreshes a preset and then mirrors PresetList into
        /// userPresetSetting.PresetData. When not deleting, the preset is found by trimmed,
        /// lower-cased name. A new preset gets a fresh GUID, and its data is built by
        /// SetPresetByPresetName. The latest-condition preset is inserted at index 0, so it stays
        /// first, while a named preset is appended. An existing preset keeps its ID and position
        /// but has its data, tooltip and enabled state rebuilt. On delete the list is not changed
        /// here, so the saved data reflects whatever PresetList holds when this method runs.
        /// </summary>
        private void SetPresetForCurrentUser(AlarmPresetSetting userPresetSetting, string presetName, bool isDeletePreset, bool isLastestConditionSearch)
        {
            try
            {
                if (isDeletePreset == false)
                {
                    var preset = AlarmSearchViewModel.PresetList.FirstOrDefault(a => a.PresetName.Trim().ToLower().Equals(presetName.Trim().ToLower()));

                    if (preset == null)
                    {
                        preset = new AlarmPresetItemViewModel()
                        {
                            PresetID = Guid.NewGuid().ToString(),
                            PresetName = presetName,
                            PresetData = SetPresetByPresetName(presetName, isLastestConditionSearch),
                            IsLatestSearchCondition = isLastestConditionSearch
                        };
                        SetTooltipForPresetItem(preset);
                        preset.IsEnablePresetSettingItem = IsConfigurationHasChanged(preset);
                        if (isLastestConditionSearch)
                        {
                            AlarmSearchViewModel.PresetList.Insert(0, preset);
                        }
                        else
                        {
                            AlarmSearchViewModel.PresetList.Add(preset);
                        }

                    }
                    else
                    {
                        preset.PresetData = SetPresetByPresetName(presetName, isLastestConditionSearch);
                        SetTooltipForPresetItem(preset);
                        preset.IsEnablePresetSettingItem = IsConfigurationHasChanged(preset);
                    }
                }

                // The user's saved list is rebuilt from scratch in PresetList order. This keeps
                // the saved order identical to the displayed order, including the latest-condition
                // entry at the front.
                userPresetSetting.PresetData?.Clear();
                foreach (var item in AlarmSearchViewModel.PresetList)
                {
                    userPresetSetting.PresetData.Add(item.PresetData);
                }

                // Only named saves show the success alert; automatic latest-search-condition saves
                // stay silent.
                if (isLastestConditionSearch == false)
                {
                    SettingAlertWorkspace(true, true, Resources.DisplayTextSuccessfullySaveFilters, false);
                }
            }
            catch (Exception error)
            {
                Utilities.WriteLogException(error.Message, MethodBase.GetCurrentMethod().Name);
                userPresetSetting = null;
            }
        }


    }
}
