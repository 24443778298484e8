using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.Domain.Request.Common;
using DraroDex.Plugins.OSS.Domain.Request.ThumbnailRequest;
using DraroDex.Plugins.OSS.Domain.Response.Common;
using DraroDex.Plugins.OSS.Domain.Response.Models;
using DraroDex.Plugins.OSS.Domain.Response.ThumbnailResponse;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.Models.Class;
using DraroDex.Plugins.OSS.Properties;
using DraroDex.Plugins.OSS.ViewModels.CameraSearch;
using DraroDex.Plugins.OSS.ViewModels.Container;
using DraroDex.Plugins.OSS.ViewModels.FaceSearch;
using DraroDex.Plugins.OSS.Views;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using static DraroDex.Plugins.OSS.Common.Constants;

namespace DraroDex.Plugins.OSS.ViewModels
{
    /// <summary>
    /// The state of the forensic (recorded thumbnail) search: the filter models of each section,
    /// the result model, the search sessions opened on the AI servers and the caches of result
    /// pages, and the commands that run, page, cancel and export a search.
    /// </summary>
    public partial class ThumbnailSearchViewModel : AIPluginViewModel, IDisposable
    {
        /// <summary>Status values of the server's status_body.</summary>
        private const string TRUE = "true";
        private const string FALSE = "false";

        /// <summary>The communication modes of Utilities.GetNetworkCommunicationMode (2: through the host).</summary>
        private static class NetworkCommunicationMode
        {
            public const int Direct = 1;
            public const int Server = 2;
        }

        /// <summary>Repeat patterns of a time slot (section_periodicity.pattern).</summary>
        private enum PeriodicityType { daily }

        #region Fields

        /// <summary>Search session id of each AI server, and how many of its results were read.</summary>
        private readonly ConcurrentDictionary<string, string> _SessionIDByAIServer = new ConcurrentDictionary<string, string>();
        private readonly ConcurrentDictionary<string, int> _SearchResultIndexByAIServer = new ConcurrentDictionary<string, int>();

        /// <summary>Result pages read ahead in the background, and the hits left over for the next page.</summary>
        private readonly List<List<BaseThumbnail>> _LocalCacheThumbnails = new List<List<BaseThumbnail>>();
        private readonly List<ThumbnailItemResult> _PendingThumbnails = new List<ThumbnailItemResult>();

        /// <summary>Thumbnails of one batch fetched on several threads (by position), and their request logs.</summary>
        private readonly ConcurrentDictionary<int, BaseThumbnail> _LocalMultiThreadThumbnails = new ConcurrentDictionary<int, BaseThumbnail>();
        private ConcurrentDictionary<string, StringBuilder> _LogGetThumbnailForMultiThread = new ConcurrentDictionary<string, StringBuilder>();

        private CancellationTokenSource _CancelTokenSource = new CancellationTokenSource();
        private CancellationTokenSource _CancellationGenetec;
        private Thread _ThreadGetThumbnail;
        private DispatcherTimer _AlertWorkspaceTimer;

        private volatile bool _IsGettingThumbnail;
        private volatile bool _IsGettingAdvancedThumbnail;
        private bool _IsContinueSearch;
        private bool _IsContinueSearchTimeline;
        private bool _ExceedSearchMaxConfig;
        private bool _IsChangedDisplayModeSearch;
        private bool _IsThumbnailDisplayOptionPlateImage;
        private bool _IsNoFaceRelevanceResult;
        private int _NumberMaxResultConfig;
        private int _RetryTime;

        /// <summary>What the servers reported about the last search (session limits, time-outs, camera apps).</summary>
        private bool _SessionExpiredTime;
        private bool _SessionHasExceedLitmit;
        private bool _ProcessTimeout;
        private bool _ExceedMaxConnection;
        private bool _IsCameraAppErrorCodeX0002;
        private bool _IsCameraAppErrorCodeX0003;
        private bool _IsTokenCountExceeded;
        private string _CameraAppErrorMessage;
        private string _SearchErrorMessage;

        private FilterSearchViewModel _FilterSearchModel;
        private InterestAreaSearchViewModel _InterestAreaSearchModel;
        private PeopleSearchViewModel _PeopleSearchModel;
        private VehicleSearchViewModel _VehicleSearchModel;
        private FaceSearchViewModel _FaceSearchModel;
        private LPRSearchViewModel _LPRSearchModel;
        private OCRSearchViewModel _OCRSearchModel;
        private ContainerSearchViewModel _ContainerSearchModel;
        private DateTimeViewModel _DateSearch;
        private ResultThumbnailSearchViewModel _ResultSearch;

        private bool _IsShowFaceSearch;
        private bool _IsShowPeopleSearch;
        private bool _IsShowVehicleSearch;
        private bool _IsShowLPRSearch;
        private bool _IsShowOCRSearch;
        private bool _IsShowContainerSearch;
        private bool _IsShowInterestArea;
        private bool _IsEnableSearchButton;
        private bool _IsShowPopupMessage;
        private bool _IsAlertSuccessfully;
        private string _TextMessage;
        private bool _IsEnabledDisplayMode = true;
        private bool _ScrollToTop;
        private bool _DisposedValue;

        #endregion

        #region Events

        public delegate void OnHandleFilterItemSizeChangedEventHandler();
        public delegate void OnHandleRunSearchRecordingEventHandler();

        /// <summary>The view re-lays out the filter column.</summary>
        public event OnHandleFilterItemSizeChangedEventHandler OnHandleFilterItemSizeChanged;

        /// <summary>The view runs the search as if Search was clicked (after a re-search).</summary>
        public event OnHandleRunSearchRecordingEventHandler OnHandleRunSearchRecording;

        #endregion

        #region Commands

        public ICommand SearchCommand { get; set; }
        public ICommand CancelSearchCommand { get; set; }
        public ICommand ClearFilterCommand { get; set; }
        public ICommand LoadMoreCommand { get; set; }
        public ICommand ExportCommand { get; set; }

        #endregion

        #region Constructor

        public ThumbnailSearchViewModel()
        {
            _DateSearch = new DateTimeViewModel(true);
            _PeopleSearchModel = new PeopleSearchViewModel();
            _VehicleSearchModel = new VehicleSearchViewModel();
            _FaceSearchModel = new FaceSearchViewModel();
            _LPRSearchModel = new LPRSearchViewModel();
            _OCRSearchModel = new OCRSearchViewModel();
            _ContainerSearchModel = new ContainerSearchViewModel();
            _InterestAreaSearchModel = new InterestAreaSearchViewModel();
            _ResultSearch = new ResultThumbnailSearchViewModel();
            _NumberMaxResultConfig = Utilities.GetMaxSearhResult();
            _IsThumbnailDisplayOptionPlateImage = "plateimage".Equals(DraroDexFactory.CurrentUser?.ThumbnailDisplayOptions?.ToLower());

            SearchCommand = new RelayCommand<object>(param => IsEnableSearchButton, param => SearchRecording());
            CancelSearchCommand = new RelayCommand<object>(param => true, param => CancelSearch());
            ClearFilterCommand = new RelayCommand<object>(param => true, param => ClearFilter());
            LoadMoreCommand = new RelayCommand<object>(param => true, param => LoadMoreThumbnail());
            ExportCommand = new RelayCommand<object>(param => ResultSearch != null && ResultSearch.TotalExportResult > 0, param => ExportResult());

            // The sections the servers support are shown, the presets of the user are read, the
            // cameras are loaded and every filter reports its changes to this model.
            OnRequestGetServers(PluginWorkspaceType.RecordingSearch);
            // The camera popup offers the applications the cameras run, as after Clear.
            CameraSearchModel?.CreateCameraSupportedList(PluginWorkspaceType.RecordingSearch, SystemType.None, null);
            _InterestAreaSearchModel.CameraSearchModel = CameraSearchModel;
            _InterestAreaSearchModel.CameraVisibleChange();
            AddHandlerFilterSearch();
            LoadPreset();
            AddHandlerForFilterControl();
            _DateSearch.OnHandleFilterItemSelectionChanged += RecordingSearchSizeChanged;
            IsCheckEnableSearchButton();
            IsInitializeModel = true;
        }

        #endregion

        #region Properties

        /// <summary>The grid the result list lives in; popups and alerts are placed over it.</summary>
        public FrameworkElement ResultContentLayout { get; set; }

        public PeopleSearchViewModel PeopleSearchModel { get => _PeopleSearchModel; set { _PeopleSearchModel = value; OnPropertyChanged(); } }
        public VehicleSearchViewModel VehicleSearchModel { get => _VehicleSearchModel; set { _VehicleSearchModel = value; OnPropertyChanged(); } }
        public FaceSearchViewModel FaceSearchModel { get => _FaceSearchModel; set { _FaceSearchModel = value; OnPropertyChanged(); } }
        public LPRSearchViewModel LPRSearchModel { get => _LPRSearchModel; set { _LPRSearchModel = value; OnPropertyChanged(); } }
        public OCRSearchViewModel OCRSearchModel { get => _OCRSearchModel; set { _OCRSearchModel = value; OnPropertyChanged(); } }
        public ContainerSearchViewModel ContainerSearchModel { get => _ContainerSearchModel; set { _ContainerSearchModel = value; OnPropertyChanged(); } }
        public FilterSearchViewModel FilterSearchModel { get => _FilterSearchModel; set { _FilterSearchModel = value; OnPropertyChanged(); } }
        public InterestAreaSearchViewModel InterestAreaSearchModel { get => _InterestAreaSearchModel; set { _InterestAreaSearchModel = value; OnPropertyChanged(); } }
        public DateTimeViewModel DateSearch { get => _DateSearch; set { _DateSearch = value; OnPropertyChanged(); } }
        public ResultThumbnailSearchViewModel ResultSearch { get => _ResultSearch; set { _ResultSearch = value; OnPropertyChanged(); } }

        public bool IsShowFaceSearch { get => _IsShowFaceSearch; set { _IsShowFaceSearch = value; OnPropertyChanged(); } }
        public bool IsShowPeopleSearch { get => _IsShowPeopleSearch; set { _IsShowPeopleSearch = value; OnPropertyChanged(); } }
        public bool IsShowVehicleSearch { get => _IsShowVehicleSearch; set { _IsShowVehicleSearch = value; OnPropertyChanged(); } }
        public bool IsShowLPRSearch { get => _IsShowLPRSearch; set { _IsShowLPRSearch = value; OnPropertyChanged(); } }
        public bool IsShowOCRSearch { get => _IsShowOCRSearch; set { _IsShowOCRSearch = value; OnPropertyChanged(); } }
        public bool IsShowContainerSearch { get => _IsShowContainerSearch; set { _IsShowContainerSearch = value; OnPropertyChanged(); } }
        public bool IsShowInterestArea { get => _IsShowInterestArea; set { _IsShowInterestArea = value; OnPropertyChanged(); } }

        public bool IsEnableSearchButton { get => _IsEnableSearchButton; set { _IsEnableSearchButton = value; OnPropertyChanged(); } }

        /// <summary>The alert over the workspace (success or failure of a save, export ...).</summary>
        public bool IsShowPopupMessage { get => _IsShowPopupMessage; set { _IsShowPopupMessage = value; OnPropertyChanged(); } }
        public bool IsAlertSuccessfully { get => _IsAlertSuccessfully; set { _IsAlertSuccessfully = value; OnPropertyChanged(); } }
        public string TextMessage { get => _TextMessage; set { _TextMessage = value; OnPropertyChanged(); } }

        /// <summary>False while a search runs, so the list/timeline switch waits for it.</summary>
        public bool IsEnabledDisplayMode { get => _IsEnabledDisplayMode; set { _IsEnabledDisplayMode = value; OnPropertyChanged(); } }

        /// <summary>Set when the result list must scroll back to its top.</summary>
        public bool ScrollToTop { get => _ScrollToTop; set { _ScrollToTop = value; OnPropertyChanged(); } }

        /// <summary>True while the search was started from a result or an alarm (re-search).</summary>
        public bool IsResearch { get; set; }

        public bool IsCancelSearchRequest { get; set; }

        /// <summary>False while the sort changes, so the change starts no new search of its own.</summary>
        public bool IsChangeSort { get; set; } = true;

        /// <summary>True once the filter models are built; filter changes count from then on.</summary>
        public bool IsInitializeModel { get; set; }

        /// <summary>Set by any filter change after the last search.</summary>
        public bool IsFilterDataChanged { get; set; }

        /// <summary>The filter summary written at the top of the HTML export.</summary>
        public string ExportHtmlFilter { get; set; }

        /// <summary>Result page (100 hits) shown in local mode.</summary>
        public int PageNumber { get; set; } = 1;

        /// <summary>The quick range as the text GetStartDateByTimeRange knows; null for the other ranges.</summary>
        public string SelectedTimeRange
        {
            get
            {
                if (DateSearch == null || !DateSearch.IsQuickSearchDate)
                {
                    return null;
                }
                var range = DateTimeViewModel.QuickRanges[DateSearch.SelectedTimeRangeIndex];
                if (range == TimeSpan.FromHours(24))
                {
                    return Resources.Past24Hours;
                }
                return range == TimeSpan.FromDays(7) ? Resources.PastWeek : null;
            }
        }

        /// <summary>
        /// A quick range the request can state relative to now; the other quick ranges are sent
        /// as the dates the time model computed for them.
        /// </summary>
        public bool IsQuickSearchDate => SelectedTimeRange != null;

        /// <summary>The vehicle and people filters may show the OCR and container hits as well.</summary>
        public bool OCR_ThumbnailDisplayOptions => "plateimage".Equals(DraroDexFactory.CurrentUser?.OCR_ThumbnailDisplayOptions?.ToLower());
        public bool Container_ThumbnailDisplayOptions => "plateimage".Equals(DraroDexFactory.CurrentUser?.Container_ThumbnailDisplayOptions?.ToLower());

        #endregion

        #region Search run

        /// <summary>
        /// Runs a search: the filters are checked, the previous search is stopped, a search session
        /// is opened on every AI server with a checked camera, the first page of each is read and
        /// shown, and the later pages are read ahead on a background thread.
        /// </summary>
        public void SearchRecording(bool isChangeSortSearch = false, bool isChangeDisplayModeSearch = false)
        {
            try
            {
                if (!isChangeSortSearch && !isChangeDisplayModeSearch && (!ValidFilterSearchRequest() || !IsValidCameraSearchRequest()))
                {
                    return;
                }
                CancelSearch();
                ClearDataRecordingSearch();
                ResetSearchState();
                _IsChangedDisplayModeSearch = isChangeDisplayModeSearch;
                DateSearch.ApplyFilterSearch();
                // The filters of this search are kept as the re-search preset or as the user's
                // "latest search condition"; the export header is written from that preset.
                if (IsResearch)
                {
                    FilterSearchModel.SetPresetForResearch();
                }
                else if (!isChangeSortSearch && !isChangeDisplayModeSearch)
                {
                    _ = FilterSearchModel.SaveLastestConditionSearch();
                }
                CreateExportFilter();
                GetCameraSearchByTimeLine();
                DisplaySearchButtonCenterScreen(false);
                ResultSearch.IsLoadingSearchData = true;
                IsEnabledDisplayMode = false;
                _CancelTokenSource = new CancellationTokenSource();
                var token = _CancelTokenSource.Token;
                Task.Factory.StartNew(() => RunSearch(token, isChangeSortSearch, isChangeDisplayModeSearch), token)
                    .ContinueWith(t => Application.Current.Dispatcher.Invoke(() =>
                    {
                        ResultSearch.IsLoadingSearchData = false;
                        IsEnabledDisplayMode = true;
                        IsResearch = false;
                        IsFilterDataChanged = false;
                        ShowSearchErrors();
                    }));
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        private void ResetSearchState()
        {
            IsCancelSearchRequest = false;
            _IsContinueSearch = false;
            _IsContinueSearchTimeline = false;
            _ExceedSearchMaxConfig = false;
            _SessionExpiredTime = false;
            _SessionHasExceedLitmit = false;
            _ProcessTimeout = false;
            _ExceedMaxConnection = false;
            _IsCameraAppErrorCodeX0002 = false;
            _IsCameraAppErrorCodeX0003 = false;
            _IsTokenCountExceeded = false;
            _CameraAppErrorMessage = string.Empty;
            _SearchErrorMessage = string.Empty;
            _RetryTime = 0;
            _NumberMaxResultConfig = Utilities.GetMaxSearhResult();
            _SessionIDByAIServer.Clear();
            _SearchResultIndexByAIServer.Clear();
            _PendingThumbnails.Clear();
            ResultSearch.AIThumbnailResultCount = 0;
        }

        private void RunSearch(CancellationToken token, bool isChangeSortSearch, bool isChangeDisplayModeSearch)
        {
            var results = new List<ThumbnailItemResult>();
            if (DraroDexFactory.IsLocalMode)
            {
                var request = new ThumbnailSearchRequest();
                CreateThumbnailSearchRequest(ref request, LocalServerName, isChangeSortSearch, isChangeDisplayModeSearch);
                results = SearchThumbnailLocalMode(request) ?? new List<ThumbnailItemResult>();
                ResultSearch.AIThumbnailResultCount = results.Count;
            }
            else
            {
                var servers = RequestApi.GetInstance().ClientAPIByServer.Keys.Where(HasCameraChecked).ToList();
                var firstPages = new ConcurrentBag<ThumbnailItemResult>();
                Parallel.ForEach(servers, serverName =>
                {
                    if (token.IsCancellationRequested)
                    {
                        return;
                    }
                    var request = new ThumbnailSearchRequest();
                    CreateThumbnailSearchRequest(ref request, serverName, isChangeSortSearch, isChangeDisplayModeSearch);
                    var sessionId = OpenSearchSession(request, serverName);
                    if (string.IsNullOrEmpty(sessionId))
                    {
                        return;
                    }
                    _SessionIDByAIServer[serverName] = sessionId;
                    var page = SearchResultThumbnailRequest(token, new SearchThumbnailResultRequest(), serverName, sessionId);
                    if (page != null && page.StatusBody != null && TRUE.Equals(page.StatusBody.Status) && page.ResultBody != null)
                    {
                        foreach (var item in page.ResultBody.SearchResult)
                        {
                            item.MultiAIServerName = serverName;
                            firstPages.Add(item);
                        }
                    }
                });
                results = firstPages.ToList();
            }
            if (token.IsCancellationRequested)
            {
                return;
            }
            ResultSearch.TotalDataResult = ResultSearch.AIThumbnailResultCount;
            FillThumbnailFromSearchResult(token, results);
            Application.Current.Dispatcher.Invoke(ResultSearch.BuildTimeline);
            if (!DraroDexFactory.IsLocalMode && _SessionIDByAIServer.Count > 0 && ResultSearch.ResultCount < ResultSearch.TotalDataResult)
            {
                StartReadAhead();
            }
        }

        /// <summary>POST thumbnail/search on one server (or through the host); returns the session id.</summary>
        private string OpenSearchSession(ThumbnailSearchRequest request, string serverName)
        {
            ThumbnailSearchResponse response = null;
            if (Utilities.GetNetworkCommunicationMode() == NetworkCommunicationMode.Server)
            {
                response = Utilities.CreateAndSendMessageTo3rdServer<ThumbnailSearchResponse>(new iAGMessage
                {
                    ApiName = nameof(RequestApi.GetThumbnailSearchSession),
                    Request = request,
                    ServerName = serverName
                });
            }
            else
            {
                response = RequestApi.GetInstance().GetThumbnailSearchSession(request, serverName);
            }
            if (response?.StatusBody == null)
            {
                return null;
            }
            if (!TRUE.Equals(response.StatusBody.Status))
            {
                foreach (var detail in response.StatusBody.Details ?? new List<ItemDetails>())
                {
                    _SessionHasExceedLitmit |= "S0001".Equals(detail.Code);
                    _ExceedMaxConnection |= "S0012".Equals(detail.Code);
                    if ("C0009".Equals(detail.Code))
                    {
                        _IsTokenCountExceeded = true;
                        _SearchErrorMessage = detail.Message;
                    }
                }
                return null;
            }
            return response.ResultBody?.SessionId;
        }

        /// <summary>Reads the next pages of every session on a background thread into the page cache.</summary>
        private void StartReadAhead()
        {
            _CancellationGenetec = new CancellationTokenSource();
            var token = _CancellationGenetec.Token;
            _ThreadGetThumbnail = new Thread(() => GetThumbnailFromAnotherThread(token)) { IsBackground = true };
            _ThreadGetThumbnail.Start();
        }

        /// <summary>
        /// Shows the pages read ahead, then reads the next ones. Refused while loading, after a
        /// cancel, when everything is shown or when the user stopped at the result limit.
        /// </summary>
        public void LoadMoreThumbnail()
        {
            if (!ValidLoadMoreThumbnailItem() || CheckResultDataExceedMaxConfig())
            {
                return;
            }
            var token = _CancelTokenSource.Token;
            ResultSearch.IsLoadingSearchData = true;
            Task.Factory.StartNew(() =>
            {
                FillThumbnailFromCache(token);
                _LocalCacheThumbnails.Clear();
                Application.Current.Dispatcher.Invoke(ResultSearch.BuildTimeline);
                if (!token.IsCancellationRequested && ResultSearch.ResultCount < ResultSearch.TotalDataResult)
                {
                    StartReadAhead();
                }
            }, token).ContinueWith(t => Application.Current.Dispatcher.Invoke(() => ResultSearch.IsLoadingSearchData = false));
        }

        /// <summary>Stops the running search and closes its sessions on the servers.</summary>
        public void CancelSearch()
        {
            IsCancelSearchRequest = true;
            _CancelTokenSource?.Cancel();
            StopThreadGetThumbnailBackground();
            foreach (var session in _SessionIDByAIServer)
            {
                var serverName = session.Key;
                var request = new CancelSearchThumbnailRequest { search_session_id = session.Value };
                Task.Factory.StartNew(() => RequestApi.GetInstance().CancelThumbnailSearchResult(request, serverName));
            }
            _SessionIDByAIServer.Clear();
            if (ResultSearch != null)
            {
                ResultSearch.IsLoadingSearchData = false;
            }
        }

        private void ShowSearchErrors()
        {
            string message = null;
            if (_SessionHasExceedLitmit || _ExceedMaxConnection)
            {
                message = Resources.ConnectToServerErrorMessage;
            }
            else if (_ProcessTimeout)
            {
                message = Resources.SearchSessionTimeOut;
            }
            else if (_IsCameraAppErrorCodeX0002 || _IsCameraAppErrorCodeX0003)
            {
                message = _CameraAppErrorMessage;
            }
            else if (_IsTokenCountExceeded)
            {
                message = _SearchErrorMessage;
            }
            if (!string.IsNullOrEmpty(message))
            {
                Utilities.ShowDialog(new MessageBoxView(message, string.Empty, MessageLayoutType.OKLayout));
            }
        }

        private async void ExportResult()
        {
            var dialog = new Microsoft.Win32.SaveFileDialog { Filter = "HTML (*.html)|*.html", FileName = "ThumbnailSearch.html" };
            if (dialog.ShowDialog() == true)
            {
                await ExportHTML(dialog.FileName);
            }
        }

        /// <summary>The search button sits in the middle of the empty result area until results come.</summary>
        private void DisplaySearchButtonCenterScreen(bool isDisplay)
        {
            if (ResultSearch != null)
            {
                ResultSearch.IsShowSearchButtonCenter = isDisplay;
            }
        }

        /// <summary>
        /// Keeps the sort to what the filters allow: relevance needs a face photo or a free-text
        /// filter, similarity a face or photo filter; otherwise the sort goes back to newest.
        /// </summary>
        private void DisplaySortData()
        {
            if (ResultSearch == null)
            {
                return;
            }
            bool isFreeText = (PeopleSearchModel != null && PeopleSearchModel.IsOnFilterItem && PeopleSearchModel.SelectedTab == SelectedTabPeopleSearch.FreeText)
                || (VehicleSearchModel != null && VehicleSearchModel.IsOnFilterItem && VehicleSearchModel.SelectedTab == SelectedTabVehicleSearch.FreeText);
            bool isFace = FaceSearchModel != null && FaceSearchModel.IsOnFilterItem;
            bool isPeoplePhoto = PeopleSearchModel != null && PeopleSearchModel.IsOnFilterItem && PeopleSearchModel.SelectedTab == SelectedTabPeopleSearch.PeoplePhoto;
            IsChangeSort = false;
            ResultSearch.SetAvailableSorts(isFreeText || isFace, isFace || isPeoplePhoto);
            IsChangeSort = true;
        }

        #endregion

        #region Filters

        /// <summary>Resets every filter section, the time and the cameras to their start values.</summary>
        public void ClearFilter()
        {
            try
            {
                ResetFilterItem();
                DateSearch.SelectedTimeRangeIndex = 1;
                DateSearch.IsCheckedTimeSlot = false;
                CameraSearchModel?.CreateCameraSupportedList(PluginWorkspaceType.RecordingSearch, SystemType.None, null);
                IsResearch = false;
                ResizeItemSearch();
                IsCheckEnableSearchButton();
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>True when some filter section is switched on (a search by time and camera alone is refused).</summary>
        private bool ValidSearchOnlyFilter()
        {
            return (PeopleSearchModel != null && PeopleSearchModel.IsOnFilterItem)
                || (VehicleSearchModel != null && VehicleSearchModel.IsOnFilterItem)
                || (FaceSearchModel != null && FaceSearchModel.IsOnFilterItem)
                || (LPRSearchModel != null && LPRSearchModel.IsOnFilterItem)
                || (OCRSearchModel != null && OCRSearchModel.IsOnFilterItem)
                || (ContainerSearchModel != null && ContainerSearchModel.IsOnFilterItem);
        }

        /// <summary>
        /// A free-text search needs a prompt to match, and both prompts may have at most 256
        /// characters. The flags of the section (IsInvalidFreeTextMatching, and
        /// IsValidFreeTextExclude, which the callers read as "the exclude text is invalid") tell
        /// the view which box to mark.
        /// </summary>
        private bool ValidWordAndPhrase(SystemType systemType)
        {
            const int maxLength = 256;
            string matching, without;
            if (systemType == SystemType.People)
            {
                matching = PeopleSearchModel.FreeTextMatching;
                without = PeopleSearchModel.FreeTextWithout;
            }
            else
            {
                matching = VehicleSearchModel.FreeTextMatching;
                without = VehicleSearchModel.FreeTextWithout;
            }
            bool matchingValid = !string.IsNullOrWhiteSpace(matching) && matching.Length <= maxLength;
            bool withoutValid = string.IsNullOrEmpty(without) || without.Length <= maxLength;
            if (systemType == SystemType.People)
            {
                PeopleSearchModel.IsInvalidFreeTextMatching = !matchingValid;
                PeopleSearchModel.IsValidFreeTextExclude = !withoutValid;
            }
            else
            {
                VehicleSearchModel.IsInvalidFreeTextMatching = !matchingValid;
                VehicleSearchModel.IsValidFreeTextExclude = !withoutValid;
            }
            return matchingValid && withoutValid;
        }

        /// <summary>A copy of the camera tree (servers and their cameras), for the watchlist registration windows.</summary>
        public List<ServerViewModel> GetAllCameraItem()
        {
            return (CameraSearchModel?.Servers ?? new ObservableCollection<ServerViewModel>())
                .Select(s => (ServerViewModel)Utilities.DeepCopy(s))
                .ToList();
        }

        /// <summary>The AI servers with at least one face-capable camera.</summary>
        public List<string> GetMultiAIServerSupportFace()
        {
            var face = SystemType.Face.ToString().ToLower();
            return (CameraSearchModel?.Servers ?? new ObservableCollection<ServerViewModel>())
                .Where(s => s.CameraInfo.Any(c => c.SupportedApps.Contains(face)))
                .Select(s => s.ServerName)
                .ToList();
        }

        /// <summary>The cameras the timeline lists: every camera that supports one of the shown sections.</summary>
        private ObservableCollection<AICameraInfo> GetSupportedCamera()
        {
            var shown = new List<string>();
            if (IsShowFaceSearch) shown.Add(SystemType.Face.ToString().ToLower());
            if (IsShowPeopleSearch) shown.Add(SystemType.People.ToString().ToLower());
            if (IsShowVehicleSearch) shown.Add(SystemType.Vehicle.ToString().ToLower());
            if (IsShowLPRSearch) shown.Add(SystemType.LPR.ToString().ToLower());
            if (IsShowOCRSearch) shown.Add(SystemType.Genesis.ToString().ToLower());
            if (IsShowContainerSearch) shown.Add(SystemType.Container.ToString().ToLower());
            var cameras = new ObservableCollection<AICameraInfo>();
            foreach (var server in CameraSearchModel?.Servers ?? new ObservableCollection<ServerViewModel>())
            {
                foreach (var camera in server.CameraInfo.Where(c => c.IsChecked == true && c.SupportedApps.Any(shown.Contains)))
                {
                    cameras.Add(new AICameraInfo { CameraID = camera.CameraId, CameraName = camera.CameraName, ServerID = camera.ServerId, AIServerName = server.ServerName });
                }
            }
            return cameras;
        }

        #endregion

        #region Re-search

        /// <summary>Starts a new OCR code search from a hit or an alarm; every other filter is reset.</summary>
        public void ResearchOCR(ThumbnailResponse thumbnailResponse, string dayNight = "")
        {
            try
            {
                IsResearch = true;
                ResetFilterItem();
                if (OCRSearchModel != null)
                {
                    var plate = thumbnailResponse?.ResultBody?.LicensePlateNumber?.PlateNumber;
                    if (!string.IsNullOrEmpty(plate))
                    {
                        OCRSearchModel.OCRCode = plate;
                    }
                    OCRSearchModel.IsColorImageOnly = dayNight.Equals(ColorImageOnlyParameter.color.ToString());
                    OCRSearchModel.IsOnFilterItem = true;
                }
                CameraSearchModel?.CreateCameraSupportedList(PluginWorkspaceType.RecordingSearch, SystemType.Genesis, null);
                ResizeItemSearch(true);
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
                IsResearch = false;
            }
        }

        /// <summary>Starts a new container code search from a hit or an alarm; every other filter is reset.</summary>
        public void ResearchContainer(ThumbnailResponse thumbnailResponse)
        {
            try
            {
                IsResearch = true;
                ResetFilterItem();
                if (ContainerSearchModel != null)
                {
                    var code = thumbnailResponse?.ResultBody?.LicensePlateNumber?.PlateNumber;
                    if (!string.IsNullOrEmpty(code))
                    {
                        ContainerSearchModel.ContainerParam.ContainerCode = code;
                    }
                    ContainerSearchModel.IsOnFilterItem = true;
                }
                CameraSearchModel?.CreateCameraSupportedList(PluginWorkspaceType.RecordingSearch, SystemType.Container, null);
                ResizeItemSearch(true);
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
                IsResearch = false;
            }
        }

        /// <summary>
        /// Puts the attributes of a hit into the people or vehicle filter: each high-score
        /// attribute selects the filter item with the same value, and similarity is set low when
        /// asked. dayNight "color" keeps the search to colour images.
        /// </summary>
        private void ParseAttributeToResearch(List<HighScoreAttribute> attributes, SystemType objectType, bool isSetSimilarityToLow, string dayNight)
        {
            if (attributes == null)
            {
                return;
            }
            if (objectType == SystemType.Vehicle)
            {
                VehicleSearchModel.SelectedTab = SelectedTabVehicleSearch.Filter;
                VehicleSearchModel.SetAttributesToFilter(attributes, isSetSimilarityToLow, dayNight);
                VehicleSearchModel.IsOnFilterItem = true;
            }
            else
            {
                // The people filter takes the attributes in the shape of an attribute reply.
                string Value(string name) => attributes.FirstOrDefault(a => name.Equals(a.AttributeItem))?.AttributeValue;
                var reply = new PeopleAttributeResponseItem
                {
                    Gender = Value("gender"),
                    Age = Value("age"),
                    HairStyle = Value("hair_style"),
                    HairColor = Value("hair_color"),
                    HatType = Value("hat"),
                    UpperGarment = Value("upper_garment"),
                    UpperColor = Value("upper_color"),
                    LowerGarment = Value("lower_garment"),
                    LowerColor = Value("lower_color"),
                    Bag = Value("bag"),
                    BagColor = Value("bag_color"),
                    ShoesColor = Value("shoes_color"),
                    Sunglasses = Value("sunglasses"),
                    FaceMask = Value("face_mask"),
                    Beard = Value("beard")
                };
                PeopleSearchModel.SelectedTab = SelectedTabPeopleSearch.PeopleAttribute;
                PeopleSearchModel.ParseAttributeThumbnailItem(reply);
                if (isSetSimilarityToLow)
                {
                    PeopleSearchModel.ApplyToAllThresholdFilters(0, SystemType.People);
                }
                PeopleSearchModel.IsOnFilterItem = true;
            }
        }

        #endregion

        #region IDisposable

        protected virtual void Dispose(bool disposing)
        {
            if (_DisposedValue)
            {
                return;
            }
            if (disposing)
            {
                CancelSearch();
                RemoveHandlerForFilterControl();
                _DateSearch.OnHandleFilterItemSelectionChanged -= RecordingSearchSizeChanged;
                _AlertWorkspaceTimer?.Stop();
                PeopleSearchModel?.Dispose();
                FaceSearchModel?.Dispose();
                _CancelTokenSource?.Dispose();
                _LocalCacheThumbnails.Clear();
                _LocalMultiThreadThumbnails.Clear();
            }
            _DisposedValue = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
