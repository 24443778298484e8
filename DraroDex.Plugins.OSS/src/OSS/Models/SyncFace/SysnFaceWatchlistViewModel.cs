/*
 * Loads face watchlist entries from one AI server, lets the operator narrow them with local
 * filters, and copies the ticked rows to a second server. A Get first checks the source with a
 * system/info request and then runs ConditionSearch, which raises an event for each row so that
 * SetFaceWatchListItemExport can add it to the visible list; the full result is kept separately in
 * ListFaceRegisteredFromServer, which seeds the filter lists and FilterFaceRegistered. A Copy
 * checks the target the same way, confirms that it has a face camera, and then CopyData starts one
 * task per ticked row that calls SaveMatchingDataAsync and counts the outcome.
 * CheckSeverAIComunicate reports failure through the shared _HasExceptionErrorRequest field, and
 * the Get and Copy paths each own a separate cancellation token source. The Get and Copy buttons
 * toggle between start and cancel, and the combined state of both buttons decides whether the row
 * checkboxes and filters are enabled.
 */
using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.Domain.Request;
using DraroDex.Plugins.OSS.Domain.Request.Common;
using DraroDex.Plugins.OSS.Domain.Request.MatchingRequest;
using DraroDex.Plugins.OSS.Domain.Response.MatchingResponse;
using DraroDex.Plugins.OSS.Properties;
using DraroDex.Plugins.OSS.ViewModels;
using DraroDex.Plugins.OSS.Views;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Cache;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace DraroDex.Plugins.OSS.Models.SyncFace
{
    /// <summary>
    /// The view binds to the UI state held here. The copy counters and several notifying properties
    /// are also written from worker threads inside Task.Run, so bound values can change off the
    /// dispatcher thread.
    /// </summary>
    public class SysnFaceWatchlistViewModel : ViewModelBase
    {
        /// <summary>
        /// Both selections start as empty models, not null. The same-server check in
        /// CopyFaceRegistered therefore always has an object to call Equals on, even before the
        /// operator picks anything.
        /// </summary>
        private ServerConnectionModel _ServerSourceSelected = new ServerConnectionModel();
        private ServerConnectionModel _ServerTargetSelected = new ServerConnectionModel();
        private string _ResultDisplay = string.Empty;
        private string _CopyResultString = string.Empty;

        public ICommand GetSyncFaceCommand { get; set; }
        public ICommand SyncFaceCopyCommand { get; set; }
        public ICommand OnSettingAllItemCanCopyCommand { get; set; }
        public ICommand OpenFilterPopupCommand { get; set; }
        public ICommand ClearFilterCommand { get; set; }
        public ICommand AgeFilterCommand { get; set; }
        /// <summary>
        /// These counters are plain auto-properties with no change notification. The UI sees them
        /// only through the text that CopyDataFaceData and CopyData write into CopyResultString.
        /// They are incremented inside the per-item copy tasks.
        /// </summary>
        public int CopySuccessCount { get; set; }
        public int NotCopiedCount { get; set; }
        public int NotCopiedOver1000Count { get; set; }
        /// <summary>
        /// Used only to build the zero-result text that GetMatchingFaceByServer compares against
        /// ResultDisplay.
        /// </summary>
        public const int NumberZero = 0;
        public const int NumberOne = 1;
        /// <summary>
        /// This is a public field, so setting it raises no change notification. When
        /// CheckSeverAIComunicate hits a WebException, this flag is the only sign the caller gets.
        /// </summary>
        public bool _HasExceptionErrorRequest = false;
        /// <summary>
        /// Holds the full, unfiltered result of the last search. FilterFaceRegistered always starts
        /// from this list, so a filter can widen the view again as well as narrow it, and the
        /// Get*FilterList methods build their choices from it.
        /// </summary>
        public ObservableCollection<FaceRegisteredItem> ListFaceRegisteredFromServer { get; set; }
        /// <summary>
        /// The copy token. CopyFaceRegistered replaces it on each run and cancels it from the
        /// Cancel branch. CopyData reads it between item starts.
        /// </summary>
        private CancellationTokenSource _CancelTokenSource;
        /// <summary>
        /// The load token. GetFaceRegistered replaces it on each Get and cancels it when the Get
        /// button is pressed again. It is separate from the copy token, so cancelling one never
        /// stops the other.
        /// </summary>
        private CancellationTokenSource _CancelGetFaceTokenSource;
        /// <summary>
        /// Separator placed between the three totals in the final copy summary.
        /// </summary>
        public const string Comma = ", ";
        /// <summary>
        /// The constructor fills the source and target lists with the same server objects, in the
        /// same order.
        /// </summary>
        public ObservableCollection<ServerConnectionModel> ListServerSource { get; set; }
        public ObservableCollection<ServerConnectionModel> ListServerTarget { get; set; }
        public ServerConnectionModel ServerSourceSelected
        {
            get => _ServerSourceSelected;
            set
            {
                _ServerSourceSelected = value;
                OnPropertyChanged(nameof(ServerSourceSelected));
            }
        }
        public ServerConnectionModel ServerTargetSelected
        {
            get => _ServerTargetSelected;
            set
            {
                _ServerTargetSelected = value;
                OnPropertyChanged(nameof(ServerTargetSelected));
                // Copy is enabled only when a target is chosen and at least one row is loaded.
                if (ServerTargetSelected != null && _ServerTargetSelected != null && ListFaceRegistered != null && ListFaceRegistered.Count > 0)
                {
                    IsActiveCopyButton = true;
                }
                else IsActiveCopyButton = false;
            }
        }

        /// <summary>
        /// The rows the grid shows. SetFaceWatchListItemExport fills it one row at a time during a
        /// load, and FilterFaceRegistered rebuilds it from the full list. Copy and select-all act
        /// on this list, not on the full one.
        /// </summary>
        private ObservableCollection<FaceRegisteredItem> _ListFaceRegistered;
        public ObservableCollection<FaceRegisteredItem> ListFaceRegistered
        {
            get => _ListFaceRegistered;
            set
            {
                _ListFaceRegistered = value;
                OnPropertyChanged(nameof(ListFaceRegistered));
            }
        }
        private ObservableCollection<string> _ListCategory;
        public ObservableCollection<string> ListCategory
        {
            get => _ListCategory;
            set
            {
                _ListCategory = value;
                OnPropertyChanged(nameof(ListCategory));
            }
        }
        /// <summary>
        /// Shows either the loaded-count text or the connection error text. GetMatchingFaceByServer
        /// also reads it back to decide whether Copy may be enabled, so changing its format affects
        /// that check.
        /// </summary>
        public string ResultDisplay
        {
            get => _ResultDisplay;
            set
            {
                _ResultDisplay = value;
                OnPropertyChanged(nameof(ResultDisplay));
            }
        }
        public string CopyResultString
        {
            get => _CopyResultString;
            set
            {
                _CopyResultString = value;
                OnPropertyChanged(nameof(CopyResultString));
            }
        }
        /// <summary>
        /// Holds the age bounds, the blank-age flag, the alarm threshold and the result text used
        /// by FilterFaceRegistered. InitItemSearch replaces the whole object on every Get.
        /// </summary>
        private FaceWatchlistSearch _SearchItem = new FaceWatchlistSearch();
        public FaceWatchlistSearch SearchItem
        {
            get => _SearchItem;
            set
            {
                _SearchItem = value;
                OnPropertyChanged(nameof(SearchItem));
            }
        }
        private bool _UIHasError;
        public bool UIHasError
        {
            get => _UIHasError;
            set
            {
                _UIHasError = value;
                OnPropertyChanged(nameof(UIHasError));
            }
        }

        /// <summary>
        /// Set once Dispose(bool) has run, so a second Dispose call does nothing.
        /// </summary>
        private bool _Dispose;
        private bool _IsOpenPopupNameFilter;
        private bool _IsOpenPopupAgeFilter;
        private bool _IsOpenPopupGenderFilter;
        private bool _IsOpenPopupCategoryFilter;
        private bool _IsOpenPopupMatchingFilter;
        private bool _IsOpenPopupAlarmThresholdFilter;
        private bool _IsOpenPopupValidityPeriodFilter;
        private bool _IsOpenPopupDeleteTypeFilter;
        private bool _IsOpenPopupResultFilter;
        private bool _IsSelectAll;
        /// <summary>
        /// Note the opposite meanings. IsShowProcessCopy is true while no copy is running and goes
        /// false when a copy starts, whereas IsShowProcessGet is true while a load or a filter pass
        /// is running.
        /// </summary>
        private bool _IsShowProcessCopy;
        private bool _IsShowProcessGet;
        public bool IsOpenPopupNameFilter
        {
            get => _IsOpenPopupNameFilter;
            set
            {
                _IsOpenPopupNameFilter = value;
                OnPropertyChanged(nameof(IsOpenPopupNameFilter));
            }
        }
        public bool IsOpenPopupAgeFilter
        {
            get => _IsOpenPopupAgeFilter;
            set
            {
                _IsOpenPopupAgeFilter = value;
                OnPropertyChanged(nameof(IsOpenPopupAgeFilter));
            }
        }
        public bool IsOpenPopupGenderFilter
        {
            get => _IsOpenPopupGenderFilter;
            set
            {
                _IsOpenPopupGenderFilter = value;
                OnPropertyChanged(nameof(IsOpenPopupGenderFilter));
            }
        }
        public bool IsOpenPopupCategoryFilter
        {
            get => _IsOpenPopupCategoryFilter;
            set
            {
                _IsOpenPopupCategoryFilter = value;
                OnPropertyChanged(nameof(IsOpenPopupCategoryFilter));
            }
        }
        public bool IsOpenPopupMatchingFilter
        {
            get => _IsOpenPopupMatchingFilter;
            set
            {
                _IsOpenPopupMatchingFilter = value;
                OnPropertyChanged(nameof(IsOpenPopupMatchingFilter));
            }
        }
        public bool IsOpenPopupAlarmThresholdFilter
        {
            get => _IsOpenPopupAlarmThresholdFilter;
            set
            {
                _IsOpenPopupAlarmThresholdFilter = value;
                OnPropertyChanged(nameof(IsOpenPopupAlarmThresholdFilter));
            }
        }
        public bool IsOpenPopupValidityPeriodFilter
        {
            get => _IsOpenPopupValidityPeriodFilter;
            set
            {
                _IsOpenPopupValidityPeriodFilter = value;
                OnPropertyChanged(nameof(IsOpenPopupValidityPeriodFilter));
            }
        }
        public bool IsOpenPopupDeleteTypeFilter
        {
            get => _IsOpenPopupDeleteTypeFilter;
            set
            {
                _IsOpenPopupDeleteTypeFilter = value;
                OnPropertyChanged(nameof(IsOpenPopupDeleteTypeFilter));
            }
        }
        public bool IsOpenPopupResultFilter
        {
            get => _IsOpenPopupResultFilter;
            set
            {
                _IsOpenPopupResultFilter = value;
                OnPropertyChanged(nameof(IsOpenPopupResultFilter));
            }
        }
        public bool IsSelectAll
        {
            get => _IsSelectAll;
            set
            {
                _IsSelectAll = value;
                OnPropertyChanged(nameof(IsSelectAll));
                // This runs on every assignment, even when the value has not changed. Setting
                // false again after a load therefore still clears every tick in the visible list.
                SettingAllItemCanCopy();
            }
        }

        public bool IsShowProcessCopy
        {
            get => _IsShowProcessCopy;
            set
            {
                _IsShowProcessCopy = value;
                OnPropertyChanged(nameof(IsShowProcessCopy));
            }
        }
        public bool IsShowProcessGet
        {
            get => _IsShowProcessGet;
            set
            {
                _IsShowProcessGet = value;
                OnPropertyChanged(nameof(IsShowProcessGet));
            }
        }
        /// <summary>
        /// True from the start of CopyData until its counters are final, then false again.
        /// </summary>
        private bool _IsChangeData = true;
        public bool IsChangeData
        {
            get => _IsChangeData;
            set
            {
                _IsChangeData = value;
                OnPropertyChanged(nameof(IsChangeData));
            }
        }

        /// <summary>
        /// Recomputed at the end of each CopyData run from the success count and the number of rows
        /// that were ticked when the copy began.
        /// </summary>
        private bool _IsCopiedSuccessAll = true;
        public bool IsCopiedSuccessAll
        {
            get => _IsCopiedSuccessAll;
            set
            {
                _IsCopiedSuccessAll = value;
                OnPropertyChanged(nameof(IsCopiedSuccessAll));
            }
        }
        /// <summary>
        /// The label doubles as the copy state. CopyFaceRegistered compares it with
        /// Resources.Cancel to choose between cancelling and starting, so every path that ends a
        /// copy has to set it back to Resources.Copy.
        /// </summary>
        private string _ButtonContent;
        public string ButtonContent
        {
            get => _ButtonContent;
            set
            {
                _ButtonContent = value;
                OnPropertyChanged(nameof(ButtonContent));
            }
        }
        /// <summary>
        /// Only the label. The Get toggle state itself is held by IsShowProcessGet.
        /// </summary>
        private string _ButtonGetContent;
        public string ButtonGetContent
        {
            get => _ButtonGetContent;
            set
            {
                _ButtonGetContent = value;
                OnPropertyChanged(nameof(ButtonGetContent));
            }
        }
        /// <summary>
        /// Besides its own setter, the IsActiveCopyButton and IsActiveGetButton setters write the
        /// backing field directly and then raise the notification. Its value therefore follows
        /// whichever of those setters ran last.
        /// </summary>
        private bool _IsActiveCheckboxSelectItems = true;
        public bool IsActiveCheckboxSelectItems
        {
            get => _IsActiveCheckboxSelectItems;
            set
            {
                _IsActiveCheckboxSelectItems = value;
                OnPropertyChanged(nameof(IsActiveCheckboxSelectItems));
            }
        }
        /// <summary>
        /// Starts true here, but the constructor sets it to false before the view can use it.
        /// </summary>
        private bool _IsActiveCopyButton = true;
        public bool IsActiveCopyButton
        {
            get => _IsActiveCopyButton;
            set
            {
                _IsActiveCopyButton = value;
                // The row checkboxes and the filters are enabled only while both the Copy and Get
                // buttons are active. The backing fields are set directly so the other setter is
                // not re-entered, and then each property is notified by hand.
                var state = _IsActiveCopyButton && _IsActiveGetButton;
                _IsActiveCheckboxSelectItems = state;
                _IsEnableFilter = state;
                OnPropertyChanged(nameof(IsActiveCopyButton));
                OnPropertyChanged(nameof(IsEnableFilter));
                OnPropertyChanged(nameof(IsActiveCheckboxSelectItems));
            }
        }
        private bool _IsActiveGetButton = true;
        public bool IsActiveGetButton
        {
            get => _IsActiveGetButton;
            set
            {
                _IsActiveGetButton = value;
                var state = _IsActiveCopyButton && _IsActiveGetButton;
                // This mirrors the IsActiveCopyButton setter. Both setters must combine the same
                // two flags, or the checkbox and filter state will depend on which button changed
                // last.
                _IsActiveCheckboxSelectItems = state;
                _IsEnableFilter = state;
                OnPropertyChanged(nameof(IsActiveGetButton));
                OnPropertyChanged(nameof(IsEnableFilter));
                OnPropertyChanged(nameof(IsActiveCheckboxSelectItems));
            }
        }
        /// <summary>
        /// Disabled while a copy or a load runs, so the source cannot change under a running
        /// request.
        /// </summary>
        private bool _IsEnabledServerSourceSelector = true;
        public bool IsEnabledServerSourceSelector
        {
            get => _IsEnabledServerSourceSelector;
            set
            {
                _IsEnabledServerSourceSelector = value;
                OnPropertyChanged(nameof(IsEnabledServerSourceSelector));

            }
        }
        private bool _IsEnabledServerTargetSelector = true;
        public bool IsEnabledServerTargetSelector
        {
            get => _IsEnabledServerTargetSelector;
            set
            {
                _IsEnabledServerTargetSelector = value;
                OnPropertyChanged(nameof(IsEnabledServerTargetSelector));

            }
        }

        /// <summary>
        /// Only OpenFilterPopup toggles this popup. OnClearFilter has no case that closes it.
        /// </summary>
        private bool _IsOpenPopupFaceFilter;
        public bool IsOpenPopupFaceFilter
        {
            get => _IsOpenPopupFaceFilter;
            set
            {
                _IsOpenPopupFaceFilter = value;
                OnPropertyChanged(nameof(IsOpenPopupFaceFilter));
            }
        }

        /// <summary>
        /// The name filters are copied into ConditionSearch when a load starts. A name typed after
        /// Get is pressed therefore takes effect only on the next Get.
        /// </summary>
        private string _FirstName;
        public string FirstName
        {
            get => _FirstName;
            set
            {
                // A name longer than 50 characters shows a warning and is then cut to its first 50
                // characters.
                if (!string.IsNullOrEmpty(value) && value.Length > 50)
                {
                    Utilities.ShowMessageBox(new MessageBoxView(string.Format(Resources.OwnerNameFilterExceedMessage, Resources.FirstName, "50"), string.Empty, Constants.MessageLayoutType.OKLayout));
                    value = value.Substring(0, 50);
                }
                _FirstName = value;
                OnPropertyChanged(nameof(FirstName));
            }
        }

        private string _LastName;

        public string LastName
        {
            get => _LastName;
            set
            {
                // Same 50-character rule as FirstName, with the last-name label in the warning.
                // For example, a 60-character entry shows the warning once and is stored as its
                // first 50 characters.
                if (!string.IsNullOrEmpty(value) && value.Length > 50)
                {
                    Utilities.ShowMessageBox(new MessageBoxView(string.Format(Resources.OwnerNameFilterExceedMessage, Resources.LastName, "50"), string.Empty, Constants.MessageLayoutType.OKLayout));
                    value = value.Substring(0, 50);
                }
                _LastName = value;
                OnPropertyChanged(nameof(LastName));
            }
        }
        /// <summary>
        /// Null until the first Get, because InitItemSearch builds it only when it is missing.
        /// </summary>
        private ObservableCollection<string> _AgeFromList;
        public ObservableCollection<string> AgeFromList
        {
            get => _AgeFromList;
            set
            {
                _AgeFromList = value;
                OnPropertyChanged(nameof(AgeFromList));
            }
        }
        private ObservableCollection<string> _AgeToList;
        public ObservableCollection<string> AgeToList
        {
            get => _AgeToList;
            set
            {
                _AgeToList = value;
                OnPropertyChanged(nameof(AgeToList));
            }
        }
        /// <summary>
        /// Replaced with an empty collection at the start of each CopyData run. Within this class
        /// only the catch block of CopyData adds to it, with one row for the exception.
        /// </summary>
        private ObservableCollection<MessageItem> _MessageDataResult;
        public ObservableCollection<MessageItem> MessageDataResult
        {
            get => _MessageDataResult;
            set
            {
                _MessageDataResult = value;
                OnPropertyChanged(nameof(MessageDataResult));
            }
        }

        /// <summary>
        /// The gender choices shown in the filter popup. Each Get*FilterList method rebuilds its
        /// list with every value ticked, and FilterFaceRegistered keeps only the rows whose value
        /// is ticked.
        /// </summary>
        private ObservableCollection<ItemFilter> _ListGenderToFilter;
        public ObservableCollection<ItemFilter> ListGenderToFilter
        {
            get => _ListGenderToFilter;
            set
            {
                _ListGenderToFilter = value;
                OnPropertyChanged(nameof(ListGenderToFilter));
            }
        }
        private ObservableCollection<ItemFilter> _ListCategoryToFilter;
        public ObservableCollection<ItemFilter> ListCategoryToFilter
        {
            get => _ListCategoryToFilter;
            set
            {
                _ListCategoryToFilter = value;
                OnPropertyChanged(nameof(ListCategoryToFilter));
            }
        }
        private ObservableCollection<ItemFilter> _ListMatchingToFilter;
        public ObservableCollection<ItemFilter> ListMatchingToFilter
        {
            get => _ListMatchingToFilter;
            set
            {
                _ListMatchingToFilter = value;
                OnPropertyChanged(nameof(ListMatchingToFilter));
            }
        }
        private ObservableCollection<ItemFilter> _ListDeleteTypeToFilter;
        public ObservableCollection<ItemFilter> ListDeleteTypeToFilter
        {
            get => _ListDeleteTypeToFilter;
            set
            {
                _ListDeleteTypeToFilter = value;
                OnPropertyChanged(nameof(ListDeleteTypeToFilter));
            }
        }
        private ObservableCollection<ItemFilter> _ListValidityPeriodToFilter;
        public ObservableCollection<ItemFilter> ListValidityPeriodToFilter
        {
            get => _ListValidityPeriodToFilter;
            set
            {
                _ListValidityPeriodToFilter = value;
                OnPropertyChanged(nameof(ListValidityPeriodToFilter));
            }
        }

        /// <summary>
        /// Runs the actual search against the source server and raises OnHandleSetWatchlistItem for
        /// each row found. It also carries TotalResult, the loading flags and the source client.
        /// </summary>
        private ConditionSearchViewModel _ConditionSearch;
        public ConditionSearchViewModel ConditionSearch
        {
            get => _ConditionSearch;
            set
            {
                _ConditionSearch = value;
                OnPropertyChanged(nameof(ConditionSearch));
            }
        }

        /// <summary>
        /// Order matters here: the attribute settings are read first, then the lists and commands
        /// are created, and the server lists and the row event are set up last inside the try.
        /// </summary>
        public SysnFaceWatchlistViewModel()
        {
            // This only sets IsVisibleAge and IsVisibleGender, so it can run before any collection
            // exists.
            GetFaceAttributeSetting();
            ListFaceRegistered = new ObservableCollection<FaceRegisteredItem>();
            ListServerSource = new ObservableCollection<ServerConnectionModel>();
            ListServerTarget = new ObservableCollection<ServerConnectionModel>();
            ListCategoryToFilter = new ObservableCollection<ItemFilter>();
            ListMatchingToFilter = new ObservableCollection<ItemFilter>();
            ListGenderToFilter = new ObservableCollection<ItemFilter>();
            ListDeleteTypeToFilter = new ObservableCollection<ItemFilter>();
            ListValidityPeriodToFilter = new ObservableCollection<ItemFilter>();
            ConditionSearch = new ConditionSearchViewModel();
            // ConditionSearch is given the name of every configured AI server.
            ConditionSearch.InitializeMultiAIServers((AIServerHelper.AIServerConnections.Select(x => x.ServerName)).ToList());
            UIHasError = false;
            // The initial state is no copy running, no load running, Get enabled and Copy disabled
            // until rows are loaded. Because IsActiveCopyButton is false, the combined state true
            // && false is false, which also disables the row checkboxes and the filters.
            IsShowProcessCopy = true;
            IsShowProcessGet = false;
            IsActiveGetButton = true;
            IsActiveCopyButton = false;
            ButtonContent = Resources.Copy;
            ButtonGetContent = Resources.BtnGet;
            // Every command can always execute. The handlers decide for themselves whether a press
            // starts work or cancels it.
            GetSyncFaceCommand = new RelayCommand<object>(p => true, p =>
            {
                GetFaceRegistered();
            });
            SyncFaceCopyCommand = new RelayCommand<object>(p => true, p =>
            {
                CopyFaceRegistered();
            });
            // The command parameters are the view's own controls: a CheckBox for opening a popup
            // and a Button for clearing a filter. The handlers switch on the control's Name.
            OpenFilterPopupCommand = new RelayCommand<object>(p => true, p => OpenFilterPopup(p));
            ClearFilterCommand = new RelayCommand<object>(p => true, p => OnClearFilter(p));
            AgeFilterCommand = new RelayCommand<object>(p => true, p => AgeFilter());
            try
            {
                // Null entries are skipped. The same object is added to both lists, so picking the
                // same entry on both sides yields the same instance for the same-server check in
                // CopyFaceRegistered.
                var serverConnectionModels = AIServerHelper.AIServerConnections;
                if (serverConnectionModels != null)
                {
                    foreach (var item in serverConnectionModels)
                    {
                        if (item != null) 
                        {
                            ListServerSource.Add(item);
                            ListServerTarget.Add(item);
                        }
                    }
                }
                //Setting item for export
                ConditionSearch.OnHandleSetWatchlistItem += SetFaceWatchListItemExport;
            }
            catch (Exception exception)
            {
                Utilities.WriteLogException(exception.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Read by CreateFaceRegisteredItemRequest to decide whether the age is sent. It is set
        /// only by GetFaceAttributeSetting and starts true.
        /// </summary>
        public bool IsVisibleAge
        {
            get => _IsVisibleAge;
            set
            {
                _IsVisibleAge = value;
                OnPropertyChanged(nameof(IsVisibleAge));
            }
        }
        private bool _IsVisibleAge = true;
        /// <summary>
        /// When this is false, CreateFaceRegisteredItemRequest sends "unknown" as the gender
        /// instead of the row's value.
        /// </summary>
        public bool IsVisibleGender
        {
            get => _IsVisibleGender;
            set
            {
                _IsVisibleGender = value;
                OnPropertyChanged(nameof(IsVisibleGender));
            }
        }
        private bool _IsVisibleGender = true;

        /// <summary>
        /// Checks the chosen age range before refiltering. For example, From 30 and To 19 gives 30
        /// &gt; 19, so the error is shown and the popup stays open. From 10 with To as a hyphen
        /// skips the comparison and refilters. A value that Int32.Parse rejects throws, and the
        /// exception is logged.
        /// </summary>
        private void AgeFilter()
        {
            try
            {
                if (SearchItem.AgeFromItem != null && SearchItem.AgeToItem != null)
                {
                    // A hyphen on either side, or 100+ as the From value, skips the numeric
                    // comparison. Otherwise From must not be greater than To.
                    if (!SearchItem.AgeFromItem.Equals(Constants.StringHyphenCharacter) && !SearchItem.AgeToItem.Equals(Constants.StringHyphenCharacter) && !SearchItem.AgeFromItem.Equals(Constants.AgeHundredPlus) && Int32.Parse(SearchItem.AgeFromItem) > Int32.Parse(SearchItem.AgeToItem))
                    {
                        // UIHasError stays true until a later filter pass or load resets it to
                        // false.
                        UIHasError = true;
                        Utilities.ShowMessageBox(new MessageBoxView(Resources.InvalidAgeRangeMessage, string.Empty, Constants.MessageLayoutType.OKLayout));
                        return;
                    }
                }
                // The popup closes only after a valid range has been filtered.
                FilterFaceRegistered();
                IsOpenPopupAgeFilter = false;
            }
            catch (Exception exception)
            {
                Utilities.WriteLogException(exception.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        private void OnClearFilter(object param)
        {
            try
            {
                // The command parameter must be the clear button itself. Its Name selects which
                // filter to reset, and the list is refiltered afterwards.
                var button = (Button)param;
                if (button != null)
                {
                    switch (button.Name)
                    {
                        case "btnValidityPeriodFilter":
                            // For list filters, clearing means rebuilding the list, which ticks
                            // every value again.
                            GetValidityPeriodFilterList();
                            IsOpenPopupValidityPeriodFilter = false;
                            break;
                        case "btnCategoryFilter":
                            GetCategoryFilterList();
                            IsOpenPopupCategoryFilter = false;
                            break;
                        case "btnAgeClearFilter":
                            // Clearing the age filter sets both bounds back to the hyphen, which
                            // means no age filter.
                            SearchItem.IsFilterByBlankAge = false;
                            SearchItem.AgeFromItem = Constants.StringHyphenCharacter;
                            SearchItem.AgeToItem = Constants.StringHyphenCharacter;
                            SearchItem.IsActiveAgeFromItem = true;
                            SearchItem.IsActiveAgeToItem = true;
                            IsOpenPopupAgeFilter = false;
                            break;
                        case "btnGenderClearFilter":
                            GetGenderFilterList();
                            IsOpenPopupGenderFilter = false;
                            break;
                        case "btnMatchingFilter":
                            GetMatchingFilterList();
                            IsOpenPopupMatchingFilter = false;
                            break;
                        // The alarm threshold and result filters are plain text, so clearing them
                        // sets them to empty, and FilterFaceRegistered skips empty text filters.
                        case "btnAlarmThresholdFilter":
                            SearchItem.AlarmThreshold = string.Empty;
                            IsOpenPopupAlarmThresholdFilter = false;
                            break;
                        case "btnDeleteTypeFilter":
                            GetDeleteTypeFilterList();
                            IsOpenPopupDeleteTypeFilter = false;
                            break;
                        case "btnResultFilter":
                            SearchItem.Result = string.Empty;
                            IsOpenPopupResultFilter = false;
                            break;
                    }
                    // The refilter runs for any button name, including one with no case above. In
                    // that case nothing is reset, but the list is still rebuilt.
                    FilterFaceRegistered();
                }
            }
            catch (Exception exception)
            {
                Utilities.WriteLogException(exception.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        private void OpenFilterPopup(object param)
        {
            try
            {
                // The parameter must be the header checkbox. Each click toggles the matching popup
                // open or closed.
                var checkbox = (CheckBox)param;
                if (checkbox != null)
                {
                    // Toggling only opens or closes a popup, and no filtering happens here. Note
                    // that the CheckboxFilterTrackingId name toggles the alarm threshold popup.
                    switch (checkbox.Name)
                    {
                        case "CheckboxFilterAge":
                            IsOpenPopupAgeFilter = !IsOpenPopupAgeFilter;
                            break;
                        case "CheckboxFilterGender":
                            IsOpenPopupGenderFilter = !IsOpenPopupGenderFilter;
                            break;
                        case "CheckboxFilterCategory":
                            IsOpenPopupCategoryFilter = !IsOpenPopupCategoryFilter;
                            break;
                        case "CheckboxFilterMatching":
                            IsOpenPopupMatchingFilter = !IsOpenPopupMatchingFilter;
                            break;
                        case "CheckboxFilterTrackingId":
                            IsOpenPopupAlarmThresholdFilter = !IsOpenPopupAlarmThresholdFilter;
                            break;
                        case "CheckboxFilterValidityPeriod":
                            IsOpenPopupValidityPeriodFilter = !IsOpenPopupValidityPeriodFilter;
                            break;
                        case "CheckboxFilterDeleteType":
                            IsOpenPopupDeleteTypeFilter = !IsOpenPopupDeleteTypeFilter;
                            break;
                        case "CheckboxFilterResult":
                            IsOpenPopupResultFilter = !IsOpenPopupResultFilter;
                            break;
                        case "CheckboxFilterFace":
                            IsOpenPopupFaceFilter = !IsOpenPopupFaceFilter;
                            break;
                    }
                }
            }
            catch (Exception exception)
            {
                Utilities.WriteLogException(exception.Message, MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// This affects only the rows currently shown, so rows hidden by a filter keep their own
        /// selection.
        /// </summary>
        private async void SettingAllItemCanCopy()
        {
            try
            {
                // A null ListFaceRegistered throws here, and the exception is caught and logged.
                if (ListFaceRegistered.Count == 0) return;
                // The ticks are changed on the dispatcher because each row's change notification
                // reaches the bound grid.
                await Application.Current.Dispatcher.InvokeAsync(() =>
                {
                    foreach (var item in ListFaceRegistered)
                    {
                        item.IsSelectToCopy = IsSelectAll;
                    }
                }
                );
            }
            catch (Exception exception)
            {
                Utilities.WriteLogException(exception.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        #region Copy Face process
        /// <summary>
        /// async void and entered from the command. Every exception is logged in the catch, and the
        /// finally block restores the controls in all cases.
        /// </summary>
        private async void CopyFaceRegistered()
        {
            try
            {
                // One command drives both Copy and Cancel. When the button reads Cancel, the copy
                // token is cancelled, so the running copy starts no further item, and the UI is
                // restored without starting a new copy.
                if (ButtonContent.Equals(Resources.Cancel))
                {
                    // The controls are restored at once, before the running copy actually stops.
                    // Items that have already started still finish in the background.
                    IsShowProcessCopy = true;
                    IsActiveGetButton = true;
                    ResizeModeSyncFace = ResizeMode.CanResize;
                    IsEnabledServerSourceSelector = true;
                    IsEnabledServerTargetSelector = true;
                    ButtonContent = Resources.Copy;
                    if (_CancelTokenSource != null)
                    {
                        _CancelTokenSource.Cancel();
                    }
                    return;
                }
                // Copying onto the same server that was loaded from is refused before any request
                // is sent.
                if (ServerTargetSelected.Equals(ServerSourceSelected))
                {
                    Utilities.ShowMessageBox(new MessageBoxView(Resources.SyncFacewatchlist_ErrorMessageSameServer, string.Empty, Constants.MessageLayoutType.OKLayout));
                    return;
                }
                // The selection check runs only when rows exist. With an empty list, the copy goes
                // ahead and copies nothing.
                if (ListFaceRegistered.Count > 0 && ListFaceRegistered.Where(x => x.IsSelectToCopy).Count() == 0)
                {
                    Utilities.ShowMessageBox(new MessageBoxView(Resources.SyncFacewatchlist_ErrorMessageNotSelecteFace, string.Empty, Constants.MessageLayoutType.OKLayout));
                    return;
                }
                // The selectors, resizing and the Get button are locked for the whole copy. Every
                // exit path below, including the finally block, has to unlock them again.
                ButtonContent = Resources.Cancel;
                IsShowProcessCopy = false;
                IsActiveGetButton = false;
                ResizeModeSyncFace = ResizeMode.NoResize;
                IsEnabledServerSourceSelector = false;
                IsEnabledServerTargetSelector = false;
                // A fresh token is created for each copy, so a cancel from an earlier run does not
                // affect this one. It also covers this connectivity check.
                _CancelTokenSource = new CancellationTokenSource();
                var copyToken = _CancelTokenSource.Token;
                // The connectivity check is made against the target server. A WebException makes
                // it return null and set _HasExceptionErrorRequest, which is tested a few lines
                // below.
                var resultCheck = await CheckSeverAIComunicate(ServerTargetSelected, copyToken);
                // Cancel pressed during the check ends the copy here, and the finally block
                // restores the controls.
                if (copyToken.IsCancellationRequested)
                {
                    return;
                }
                bool hasCodeS0001 = false;
                if (resultCheck != null && !string.IsNullOrEmpty(resultCheck.Result))
                {
                    // A detail code S0001 in the system/info response is treated the same as a
                    // failed connection.
                    hasCodeS0001 = JsonConvert.DeserializeObject<Domain.Response.Common.BaseResponse>(resultCheck.Result).StatusBody.Details.Where(a => "S0001".Equals(a.Code)).Any();
                }

                if (hasCodeS0001 || _HasExceptionErrorRequest)
                {
                    Utilities.ShowMessageBox(new MessageBoxView(ServerTargetSelected.ServerName, string.Empty, Constants.MessageLayoutType.OKLayout, Resources.ConnectToServerErrorMessage));
                    IsShowProcessCopy = true;
                    IsActiveGetButton = true;
                    ResizeModeSyncFace = ResizeMode.CanResize;
                    IsEnabledServerSourceSelector = true;
                    IsEnabledServerTargetSelector = true;
                    ButtonContent = Resources.Copy;
                    return;
                }

                // The target must have at least one camera with face capability, or the copy stops
                // before any face is sent.
                bool isServerSupportFace = CheckServerSupportFace();

                if (!isServerSupportFace)
                {
                    Utilities.ShowMessageBox(new MessageBoxView(Resources.NoFaceCamera, string.Empty, Constants.MessageLayoutType.OKLayout));
                    IsShowProcessCopy = true;
                    IsActiveGetButton = true;
                    ResizeModeSyncFace = ResizeMode.CanResize;
                    IsEnabledServerSourceSelector = true;
                    IsEnabledServerTargetSelector = true;
                    ButtonContent = Resources.Copy;
                    return;
                }

                // While this await runs, ButtonContent still reads Cancel, so pressing the button
                // again takes the cancel branch above.
                await CopyFaceData();
            }
            catch (Exception exception)
            {
                Utilities.WriteLogException(exception.Message, MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                // This runs on every exit, including the early returns and exceptions, so the
                // controls always end up unlocked and the button reads Copy again.
                IsShowProcessCopy = true;
                IsActiveGetButton = true;
                ResizeModeSyncFace = ResizeMode.CanResize;
                IsEnabledServerSourceSelector = true;
                IsEnabledServerTargetSelector = true;
                ButtonContent = Resources.Copy;
            }
        }

        /// <summary>
        /// Wraps the copy in Task.Run with the current copy token and then writes the totals. The
        /// task returned is the completed task itself, not its bool result.
        /// </summary>
        private async Task<Task> CopyFaceData()
        {
            try
            {
                // If the token is already cancelled before the task starts, awaiting it throws.
                // The exception is logged and the method returns null.
                var token = _CancelTokenSource.Token;
                Task runTask = Task.Run(async () =>
                {
                    // The ticked rows are counted once, before any copy starts, and the result
                    // becomes the denominator in the progress text. For example, 10 ticked rows
                    // give "n/10".
                    var copiedCount = ListFaceRegistered.Where(x => x.IsSelectToCopy).Count();
                    await CopyData(copiedCount, token);
                    // The final summary reads, for example, succeeded 8, not copied 1, error 1,
                    // separated by ", ".
                    CopyResultString = string.Format(Resources.SyncFacewatchlist_TotalSucceeded, CopySuccessCount) +
                                                                   Comma + string.Format(Resources.SyncFacewatchlist_TotalNotCopied, NotCopiedCount) +
                                                                   Comma + string.Format(Resources.SyncFacewatchlist_TotalError, NotCopiedOver1000Count);
                    // The controls are restored from the worker thread here. The finally block in
                    // CopyFaceRegistered then restores them again on the caller's side.
                    IsShowProcessCopy = true;
                    IsActiveGetButton = true;
                    ResizeModeSyncFace = ResizeMode.CanResize;
                    ButtonContent = Resources.Copy;
                    return true;
                }, token);
                await runTask;
                return runTask;
            }
            catch (Exception exception)
            {
                Utilities.WriteLogException(exception.Message, MethodBase.GetCurrentMethod().Name);
                return null;
            }
        }

        /// <summary>
        /// This overload reads the _CancelTokenSource field at each check instead of taking a
        /// token, so it sees whichever source is current at that moment.
        /// </summary>
        public async Task<MessageItem> CopyData(int itemCount)
        {
            try
            {
                // All counters and results are reset at the start of each run, so the summary
                // never carries numbers from an earlier copy.
                IsChangeData = true;
                CopySuccessCount = 0;
                NotCopiedCount = 0;
                NotCopiedOver1000Count = 0;
                CopyResultString = string.Empty;
                IsCopiedSuccessAll = false;
                MessageDataResult = new ObservableCollection<MessageItem>();
                // Starts at 1 so that the first completion reports "1/n" and not "0/n".
                int copiedCount = 1;
                var server = ServerTargetSelected;
                // The query is lazy. Each row is tested as the loop reaches it, so a row unticked
                // by an earlier task before the loop gets to it is not sent.
                var itemRequests = ListFaceRegistered.Where(x => x.IsSelectToCopy);
                List<Task> taskCopy = new List<Task>();
                TimeSpan timeWait = TimeSpan.FromMilliseconds(5000 * 6);
                if (itemRequests != null)
                {
                    foreach (var faceRegistered in itemRequests)
                    {
                        // Cancellation is checked only between item starts. Items that are already
                        // running are not interrupted.
                        if (_CancelTokenSource.IsCancellationRequested)
                        {
                            break;
                        }
                        Task taskRun = Task.Run(async () =>
                        {
                            var itemRequest = CreateFaceRegisteredItemRequest(faceRegistered);
                            if (itemRequest != null)
                            {
                                var messageResult = await SaveMatchingDataAsync(server, itemRequest);
                                // Each result falls into exactly one bucket. An id that already
                                // exists on the target counts as not copied, a success code counts
                                // as copied, and any other code, including generic errors and
                                // exceptions, adds to NotCopiedOver1000Count.
                                if (messageResult.Code.Equals(Resources.SyncFacewatchlist_ErrorNotCopied))
                                {
                                    NotCopiedCount++;
                                }
                                else if (messageResult.Code.Equals(Resources.ResponseAPIMessageSuccess))
                                {
                                    CopySuccessCount++;
                                }
                                else
                                {
                                    NotCopiedOver1000Count++;
                                }
                                faceRegistered.CopyResult = messageResult.Code;
                                // Rows that were attempted are unselected and tagged with their
                                // result code, so running Copy again sends only the rows that were
                                // left.
                                faceRegistered.IsSelectToCopy = false;
                            }
                            // Progress counts items as they finish, not in list order. With 10
                            // items selected, the third completion shows "3/10".
                            var countFaceCopied = copiedCount.ToString() + "/" + itemCount.ToString();
                            CopyResultString = string.Format(Resources.SyncFacewatchlist_Copying, countFaceCopied);
                            copiedCount++;
                        }, _CancelTokenSource.Token);
                        // Waits for the item to finish or for two seconds, whichever comes first,
                        // before starting the next one. Items that take longer than two seconds
                        // keep running alongside the later ones, and WhenAll below waits for all
                        // of them.
                        await Task.WhenAny(taskRun, Task.Delay(2000));
                        taskCopy.Add(taskRun);
                    }
                }
                await Task.WhenAll(taskCopy.ToArray());
            }
            catch (Exception e)
            {
                // The catch records one summary row, and the method then falls through to compute
                // IsCopiedSuccessAll from whatever counts were reached.
                MessageDataResult.Add(new MessageItem
                {
                    ServerID = "-",
                    Code = Resources.ErrorText,
                    Message = e.Message
                });
            }
            IsChangeData = false;
            // This is true only when every selected item was counted as a success. A cancel that
            // leaves items unstarted, or any skip or error, makes it false. With zero items
            // selected and nothing copied it is true.
            IsCopiedSuccessAll = CopySuccessCount == itemCount;
            return null;
        }
        #endregion

        #region Process GetFaceRegistered
        /// <summary>
        /// async void. The IsShowProcessGet flag decides whether this press starts a load or
        /// cancels the one already running.
        /// </summary>
        public async void GetFaceRegistered()
        {
            try
            {
                // The Get button toggles as well. While a load is running, pressing it again
                // cancels the load and restores the controls.
                if (!IsShowProcessGet)
                {
                    IsShowProcessGet = true;
                    // Filters are disabled for the whole load, because FilterFaceRegistered would
                    // otherwise rebuild the list while rows are still arriving.
                    IsEnableFilter = false;
                    ButtonGetContent = Resources.Cancel;
                    IsEnabledServerSourceSelector = false;
                    // Each Get resets the age, gender and other search inputs and clears the rows,
                    // so filters from an earlier load never apply to new data.
                    InitItemSearch();
                    CopyResultString = string.Empty;
                    // Setting this false also drives the combined checkbox and filter state to
                    // false through its setter.
                    IsActiveCopyButton = false;
                    IsEnabledServerTargetSelector = false;
                    ResultDisplay = string.Empty;
                    // Both lists are cleared in place, so views bound to them stay attached to the
                    // same collections.
                    ListFaceRegistered?.Clear();
                    ListFaceRegisteredFromServer?.Clear();
                    // The default view sorts rows by FaceName, so rows arriving one by one from
                    // the search are shown in name order.
                    var source = GetFaceRegisterdCollectionView(ListFaceRegistered);
                    if (source != null)
                    {
                        // Refreshing before the sort is replaced applies the cleared contents
                        // first, and the single FaceName sort is then installed on the same
                        // default view that the grid uses.
                        source.Refresh();
                        source.SortDescriptions?.Clear();
                        source.SortDescriptions.Add(new SortDescription("FaceName", ListSortDirection.Ascending));
                    }

                    _CancelGetFaceTokenSource = new CancellationTokenSource();
                    // A new load token is created for every Get, and the same token is passed to
                    // both the check and the search.
                    var result = await CheckSeverAIComunicate(ServerSourceSelected, _CancelGetFaceTokenSource.Token);
                    bool hasCodeS0001 = false;
                    if (result != null && !string.IsNullOrEmpty(result.Result))
                    {
                        // As in the copy path, an S0001 detail in the response means the source
                        // server cannot be used.
                        hasCodeS0001 = JsonConvert.DeserializeObject<Domain.Response.Common.BaseResponse>(result.Result).StatusBody.Details.Where(a => "S0001".Equals(a.Code)).Any();
                    }

                    if (hasCodeS0001 || _HasExceptionErrorRequest) 
                    {
                        IsShowProcessGet = false;
                        IsEnableFilter = true;
                        ResultDisplay = Resources.ConnectToServerErrorMessage;
                        ButtonGetContent = Resources.BtnGet;
                        IsEnabledServerSourceSelector = true;
                        // This resets the export-loading flag that GetMatchingFaceByServer sets to
                        // true, even though on this path the search never started.
                        ConditionSearch.IsLoadingDataFaceExport = false;
                        return;
                    }
                    // Rows are added through SetFaceWatchListItemExport while this await runs, so
                    // the grid fills before the call returns.
                    await GetMatchingFaceByServer(_CancelGetFaceTokenSource.Token);

                    // A server-side 500 recorded during the search ends the load with the
                    // connection error message.
                    if (Utilities.HasInternalServerError)
                    {
                        IsShowProcessGet = false;
                        IsEnableFilter = true;
                        ResultDisplay = Resources.ConnectToServerErrorMessage;
                        ButtonGetContent = Resources.BtnGet;
                        IsEnabledServerSourceSelector = true;
                        ConditionSearch.IsLoadingDataFaceExport = false;
                        return;
                    }

                    // The filter choices are rebuilt from the full loaded list, with every value
                    // preselected, so the first view shows every row.
                    GetGenderFilterList();
                    GetCategoryFilterList();
                    GetMatchingFilterList();
                    GetDeleteTypeFilterList();
                    GetValidityPeriodFilterList();

                    // After a cancel, the method returns without hiding the progress indicator.
                    // The cancel branch below has already hidden it.
                    if (_CancelGetFaceTokenSource.Token.IsCancellationRequested)
                    {
                        return;
                    }

                    GetGenderFilterList();
                    GetCategoryFilterList();
                    GetMatchingFilterList();
                    GetDeleteTypeFilterList();
                    GetValidityPeriodFilterList();

                    if (_CancelGetFaceTokenSource.Token.IsCancellationRequested)
                    {
                        return;
                    }

                    // Runs on the dispatcher as the last step of a successful load. The Get label
                    // and the selectors were already restored inside GetMatchingFaceByServer.
                    await Application.Current.Dispatcher.InvokeAsync(() =>
                    {
                        Task.Delay(2000);
                        IsShowProcessGet = false;
                        IsEnableFilter = true;
                    });
                }
                else
                {
                    // The null-conditional covers a press before any load has created a token.
                    // Cancelling stops the search inside ConditionSearch only through the token it
                    // was given.
                    _CancelGetFaceTokenSource?.Cancel();
                    IsShowProcessGet = false;
                    IsEnableFilter = true;
                    ButtonGetContent = Resources.BtnGet;
                    IsEnabledServerSourceSelector = true;
                }
            }
            catch (Exception exception)
            {
                Utilities.WriteLogException(exception.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Returns the default view that WPF keeps for this collection, which is the same view the
        /// grid sorts and displays. Sort changes made here therefore show up in the grid.
        /// </summary>
        public CollectionView GetFaceRegisterdCollectionView(ObservableCollection<FaceRegisteredItem> listFaceRegistered)
        {
            CollectionView collectionView = (CollectionView)CollectionViewSource.GetDefaultView(listFaceRegistered);
            return collectionView;
        }
        public async Task<Task> GetMatchingFaceByServer(CancellationToken token)
        {
            try
            {
                //Get list faceRegistered from server
                var client = Utilities.GetClientRequest(ServerSourceSelected);
                Task result = Task.Run(async () =>
                {
                    // ConditionSearch is set up here on a worker thread. It receives the source
                    // client and the name filters before the search starts.
                    if (ConditionSearch == null) ConditionSearch = new ConditionSearchViewModel();
                    if (ConditionSearch.CancelTokenSource == null) ConditionSearch.CancelTokenSource = new CancellationTokenSource();
                    ConditionSearch.FirstName = FirstName;
                    ConditionSearch.LastName = LastName;
                    ConditionSearch.IsLoadingDataFaceExport = true;
                    ConditionSearch.ClientToSysnFace = client;
                    ConditionSearch.IsLoadingDataFaceRegistered = false;

                    List<FaceRegisteredItem> faceRegisteredItems = new List<FaceRegisteredItem>();
                    // SearchFaceSync returns the full list at the end, while rows reach the grid
                    // earlier through the OnHandleSetWatchlistItem event.
                    faceRegisteredItems = await ConditionSearch.SearchFaceSync(ServerSourceSelected.ServerName, token);
                    // The full list is replaced wholesale, not merged, so each Get starts the
                    // filters from this load alone.
                    ListFaceRegisteredFromServer = new ObservableCollection<FaceRegisteredItem>(faceRegisteredItems);
                    // The second argument shows the rows loaded so far against the 1000 limit, for
                    // example "250/1000".
                    ConditionSearch.TotalResult = string.Format(Resources.SyncFacewatchlist_GetResult, ConditionSearch._TotalResponseSysnFace,
                        string.Format("{0}/1000", ListFaceRegistered.Count));
                    // ResultDisplay is written from the worker thread. SetFaceWatchListItemExport
                    // also writes it on the dispatcher each time a row is added.
                    ResultDisplay = ConditionSearch.TotalResult;
                }, token);
                // After this await the method continues on the caller's context, so the
                // assignments below run where GetFaceRegistered was called.
                await result;
                ButtonGetContent = Resources.BtnGet;
                IsEnabledServerSourceSelector = true;
                IsEnabledServerTargetSelector = true;
                // Copy stays disabled when nothing was loaded, detected by comparing against the
                // zero-result text "0/1000".
                string resultMsgOfZero = string.Format(Resources.SyncFacewatchlist_GetResult, NumberZero, string.Format("{0}/1000", NumberZero));
                // For example, with a total of 0 and no rows, ResultDisplay equals the text built
                // from 0 and "0/1000", so Copy stays disabled. With rows loaded but no target
                // chosen, neither branch runs and the Copy state is left unchanged.
                if (string.IsNullOrEmpty(ResultDisplay) || ResultDisplay.Equals(resultMsgOfZero))
                {
                    IsActiveCopyButton = false;
                }
                else if (ServerTargetSelected != null)
                {
                    IsActiveCopyButton = true;
                }
                // Clearing IsSelectAll runs SettingAllItemCanCopy, which unselects every loaded
                // row.
                IsSelectAll = false;
                // A successful load clears any earlier age-range error flag.
                UIHasError = false;
                return result;
            }
            catch (Exception exception)
            {
                Utilities.WriteLogException(exception.Message, MethodBase.GetCurrentMethod().Name);
                return null;
            }
        }
        public void InitItemSearch()
        {
            // A fresh search object, so every filter value from the previous load is discarded.
            // The age From and To values are whatever FaceWatchlistSearch gives by default.
            SearchItem = new FaceWatchlistSearch();
            SearchItem.IsActiveAgeFromItem = true;
            SearchItem.IsActiveAgeToItem = true;
            SearchItem.IsFilterByBlankAge = false;
            if (AgeFromList == null)
            {
                // The From bounds are 10, 20 and so on up to 100+, and the To bounds are 9, 19 and
                // so on up to 99. Together they form decade ranges such as 20 to 29. Each list is
                // built only once.
                AgeFromList = new ObservableCollection<string>
                {
                    Constants.StringHyphenCharacter,Constants.AgeTen,Constants.AgeTwenty,Constants.AgeThirty,Constants.AgeFourty,Constants.AgeFifty,
                    Constants.AgeSixty,Constants.AgeSeventy, Constants.AgeEighty,Constants.AgeNinety, Constants.AgeHundredPlus
                };
            }
            if (AgeToList == null)
            {
                AgeToList = new ObservableCollection<string>
                {
                    Constants.StringHyphenCharacter,Constants.AgeNine,Constants.AgeNineteen,Constants.AgeTwentyNine,Constants.AgeThirtyNine,Constants.AgeFortyNine,
                    Constants.AgeFiftyNine,Constants.AgeSixtyNine, Constants.AgeSeventyNine,Constants.AgeEightyNine, Constants.AgeNinetyNine
                };
            }
            // All three gender flags start ticked on every Get.
            SearchItem.IsGenderMale = true;
            SearchItem.IsGenderFemale = true;
            SearchItem.IsGenderArbitrary = true;
        }

        /// <summary>
        /// ConditionSearch raises this once per face found. The add is marshalled to the dispatcher
        /// because the collection is bound to the UI.
        /// </summary>
        private async void SetFaceWatchListItemExport(FaceRegisteredItem faceRegisteredItem)
        {
            try
            {
                await Application.Current.Dispatcher.InvokeAsync(() =>
                    {
                        // After Dispose both references are null, so a row event that arrives late
                        // is dropped instead of being added to a torn-down list.
                        if (ListFaceRegistered != null && ConditionSearch != null)
                        {
                            ListFaceRegistered.Add(faceRegisteredItem);
                            // The count is refreshed after each add, so the display grows with
                            // every row received.
                            ConditionSearch.TotalResult = string.Format(Resources.SyncFacewatchlist_GetResult, ConditionSearch._TotalResponseSysnFace,
                            string.Format("{0}/1000", ListFaceRegistered.Count));
                            ResultDisplay = ConditionSearch.TotalResult;
                        }
                    }
                );
            }
            catch (Exception exception)
            {
                Utilities.WriteLogException(exception.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        #region Get list filter item
        public void GetGenderFilterList()
        {
            ListGenderToFilter?.Clear();
            // With no loaded data the list is left empty. FilterFaceRegistered then finds nothing
            // ticked and returns an empty view.
            if (ListFaceRegisteredFromServer?.Count > 0)
            {
                // Each distinct display value becomes one preselected filter entry. The collection
                // is then replaced with a name-sorted copy, and that replacement raises the change
                // notification.
                var distinctNameList = ListFaceRegisteredFromServer.Select(x => x.GenderDisplay).Distinct().ToList();
                foreach (var item in distinctNameList)
                {
                    ListGenderToFilter.Add(new ItemFilter
                    {
                        Name = item,
                        IsSelected = true
                    });
                }
                ListGenderToFilter = new ObservableCollection<ItemFilter>(ListGenderToFilter.OrderBy(x => x.Name));
            }
        }
        public void GetCategoryFilterList()
        {
            ListCategoryToFilter?.Clear();
            if (ListFaceRegisteredFromServer?.Count > 0)
            {
                // Same pattern, keyed on Category. Each distinct category, including an empty or
                // null value, becomes its own ticked entry.
                var distinctNameList = ListFaceRegisteredFromServer.Select(x => x.Category).Distinct().ToList();
                foreach (var item in distinctNameList)
                {
                    ListCategoryToFilter.Add(new ItemFilter
                    {
                        Name = item,
                        IsSelected = true
                    });
                }
                ListCategoryToFilter = new ObservableCollection<ItemFilter>(ListCategoryToFilter.OrderBy(x => x.Name));
            }
        }
        public void GetMatchingFilterList()
        {
            ListMatchingToFilter?.Clear();
            if (ListFaceRegisteredFromServer?.Count > 0)
            {
                // Same pattern, keyed on the display text of the matching status, which is also
                // the text FilterFaceRegistered compares against.
                var distinctNameList = ListFaceRegisteredFromServer.Select(x => x.MatchingStatusDisplay).Distinct().ToList();
                foreach (var item in distinctNameList)
                {
                    ListMatchingToFilter.Add(new ItemFilter
                    {
                        Name = item,
                        IsSelected = true
                    });
                }
                ListMatchingToFilter = new ObservableCollection<ItemFilter>(ListMatchingToFilter.OrderBy(x => x.Name));
            }
        }
        public void GetDeleteTypeFilterList()
        {
            ListDeleteTypeToFilter?.Clear();
            if (ListFaceRegisteredFromServer?.Count > 0)
            {
                // Same pattern, keyed on the delete type display text.
                var distinctNameList = ListFaceRegisteredFromServer.Select(x => x.DeleteTypeDisplay).Distinct().ToList();
                foreach (var item in distinctNameList)
                {
                    ListDeleteTypeToFilter.Add(new ItemFilter
                    {
                        Name = item,
                        IsSelected = true
                    });
                }
                ListDeleteTypeToFilter = new ObservableCollection<ItemFilter>(ListDeleteTypeToFilter.OrderBy(x => x.Name));
            }
        }
        public void GetValidityPeriodFilterList()
        {
            ListValidityPeriodToFilter?.Clear();
            if (ListFaceRegisteredFromServer?.Count > 0)
            {
                // Same pattern, keyed on the expiry date display text. The sort is by string, so
                // dates are ordered as text, not as dates.
                var distinctNameList = ListFaceRegisteredFromServer.Select(x => x.ExpiredDateDisplay).Distinct().ToList();
                foreach (var item in distinctNameList)
                {
                    ListValidityPeriodToFilter.Add(new ItemFilter
                    {
                        Name = item,
                        IsSelected = true
                    });
                }
                ListValidityPeriodToFilter = new ObservableCollection<ItemFilter>(ListValidityPeriodToFilter.OrderBy(x => x.Name));
            }
        }
        
        /// <summary>
        /// The filters apply in order: age, gender, category, matching status, alarm threshold,
        /// validity period, delete type, then result. Each one narrows the output of the previous
        /// one.
        /// </summary>
        public async void FilterFaceRegistered()
        {
            try
            {
                // The Copy button state is saved before the buttons are locked and is restored
                // when filtering finishes.
                bool isActiveCopyButtonState = IsActiveCopyButton;
                // Locks the Get button, the Copy button and the filters on the dispatcher before
                // any filtering starts. Clearing both buttons drives the combined checkbox state
                // to false.
                await Application.Current.Dispatcher.InvokeAsync(() =>
                    {
                        IsShowProcessGet = true;
                        IsEnableFilter = false;
                        IsActiveCopyButton = false;
                        IsActiveGetButton = false;
                    }
                );
                // ContinueWith runs whether the filter task completes or faults, so the controls
                // are restored either way.
                await Task.Run(() =>
                {
                    bool hasFilterDataInvalid = false;
                    if (ListFaceRegisteredFromServer == null)
                    {
                        ListFaceRegisteredFromServer = new ObservableCollection<FaceRegisteredItem>();
                    }
                    // Every pass starts from the full server list, not from the rows currently
                    // shown.
                    var tempList = ListFaceRegisteredFromServer;
                    List<FaceRegisteredItem> resultData = new List<FaceRegisteredItem>();
                    if (SearchItem != null)
                    {
                        //Age filter 
                        if (SearchItem.IsFilterByBlankAge)
                        {
                            // Filtering by blank age keeps only rows with no age and ignores the
                            // From and To values.
                            resultData = tempList.Where(x => string.IsNullOrEmpty(x.Age)).ToList();
                        }
                        else if (SearchItem.AgeFromItem != null && SearchItem.AgeToItem != null)
                        {
                            // A hyphen means that side of the range is open. With both sides open,
                            // every row is kept.
                            bool hasAgeFrom = !SearchItem.AgeFromItem.Equals(Constants.StringHyphenCharacter);
                            bool hasAgeTo = !SearchItem.AgeToItem.Equals(Constants.StringHyphenCharacter);
                            bool isAgeHundredPlus = SearchItem.AgeFromItem.Equals(Constants.AgeHundredPlus);

                            // These are separate ifs, not else-ifs. When several match, the last
                            // one wins, and the 100+ check runs last so it overrides the others.
                            if (!hasAgeFrom && !hasAgeTo)
                            {
                                resultData = tempList.ToList();
                            }
                            if (!hasAgeFrom && hasAgeTo)
                            {
                                // A range such as 20 to 29 keeps ages 20 through 29 inclusive.
                                // Rows with no age are dropped whenever any bound is set.
                                resultData = tempList.Where(x => !string.IsNullOrEmpty(x.Age) && Convert.ToInt32(x.Age) <= Convert.ToInt32(SearchItem.AgeToItem)).ToList();
                            }
                            if (hasAgeFrom && !hasAgeTo && !isAgeHundredPlus)
                            {
                                // From 30 with To as a hyphen keeps ages of 30 and above. Rows
                                // with an empty age are dropped.
                                resultData = tempList.Where(x => !string.IsNullOrEmpty(x.Age) && Convert.ToInt32(x.Age) >= Convert.ToInt32(SearchItem.AgeFromItem)).ToList();
                            }
                            if (hasAgeFrom && hasAgeTo && !isAgeHundredPlus)
                            {
                                // For example, From 20 and To 29 keeps a row of age 25 and drops
                                // rows of age 19 or 30.
                                resultData = tempList.Where(x => !string.IsNullOrEmpty(x.Age) && Convert.ToInt32(x.Age) >= Convert.ToInt32(SearchItem.AgeFromItem) 
                                && Convert.ToInt32(x.Age) <= Convert.ToInt32(SearchItem.AgeToItem)).ToList();
                            }
                            // 100+ keeps ages of 100 and above and ignores the To value.
                            if (isAgeHundredPlus)
                            {
                                resultData = tempList.Where(x => !string.IsNullOrEmpty(x.Age) && Convert.ToInt32(x.Age) >= 100).ToList();
                            }
                        }
                        else
                        {
                            //CheckBoxFilterAgeBlank is not check.
                            resultData = tempList.ToList();
                        }
                        //Gender filter 
                        var genderList = new ObservableCollection<ItemFilter>();
                        // Only ticked entries count. The list of names is compared with the row's
                        // display text exactly, so the filter lists must be built from the same
                        // display property.
                        genderList = new ObservableCollection<ItemFilter>(ListGenderToFilter.Where(x => x.IsSelected));
                        var genderName = genderList.Select(x => x.Name).ToList();
                        // When no value is ticked in a list filter, the whole result becomes
                        // empty, not unfiltered.
                        if (genderName != null && genderName.Any())
                        {
                            resultData = resultData.Where(x => genderName.Contains(x.GenderDisplay)).ToList();
                        }
                        else hasFilterDataInvalid = true;
                        //Category filter
                        var catagoryList = new ObservableCollection<ItemFilter>();
                        catagoryList = new ObservableCollection<ItemFilter>(ListCategoryToFilter.Where(x => x.IsSelected));
                        var catagoryNames = catagoryList.Select(x => x.Name).ToList();
                        if (catagoryNames != null && catagoryNames.Any())
                        {
                            resultData = resultData.Where(x => catagoryNames.Contains(x.Category)).ToList();
                        }
                        else hasFilterDataInvalid = true;
                        //Matching status filter 
                        var matchingList = new ObservableCollection<ItemFilter>();
                        matchingList = new ObservableCollection<ItemFilter>(ListMatchingToFilter.Where(x => x.IsSelected));
                        var matchingNames = matchingList.Select(x => x.Name).ToList();
                        if (matchingNames != null && matchingNames.Any())
                        {
                            resultData = resultData.Where(x => matchingNames.Contains(x.MatchingStatusDisplay)).ToList();
                        }
                        else hasFilterDataInvalid = true;
                        //Alarm threshold filter
                        if (!string.IsNullOrEmpty(SearchItem.AlarmThreshold))
                        {
                            // The alarm threshold must match Similarity exactly as a string.
                            resultData = resultData.Where(x => x.Similarity == SearchItem.AlarmThreshold).ToList();
                        }
                        //Validity period filter
                        var dateList = new ObservableCollection<ItemFilter>();
                        dateList = new ObservableCollection<ItemFilter>(ListValidityPeriodToFilter.Where(x => x.IsSelected));
                        var dates = dateList.Select(x => x.Name).ToList();
                        if (dates != null && dates.Any())
                        {
                            resultData = resultData.Where(x => dates.Contains(x.ExpiredDateDisplay)).ToList();
                        }
                        else hasFilterDataInvalid = true;
                        //Delete type filter
                        var deleteTypeList = new ObservableCollection<ItemFilter>();
                        deleteTypeList = new ObservableCollection<ItemFilter>(ListDeleteTypeToFilter.Where(x => x.IsSelected));
                        var deleteTypeNames = deleteTypeList.Select(x => x.Name).ToList();
                        if (deleteTypeNames != null && deleteTypeNames.Any())
                        {
                            resultData = resultData.Where(x => deleteTypeNames.Contains(x.DeleteTypeDisplay)).ToList();
                        }
                        else hasFilterDataInvalid = true;
                        //Result filter
                        if (!string.IsNullOrEmpty(SearchItem.Result))
                        {
                            // The result filter is a case-insensitive substring match on
                            // CopyResult.
                            resultData = resultData.Where(x => x.CopyResult.ToLower().Contains(SearchItem.Result.ToLower())).ToList();
                        }

                        if (hasFilterDataInvalid) resultData = new List<FaceRegisteredItem>();
                        if(resultData != null)
                        {
                            // The rebuilt list is sorted by FaceName, matching the sort installed
                            // when a load starts.
                            var listSort = resultData.OrderBy(x => x.FaceName).ToList();
                            // ListFaceRegistered is bound to the UI, so it is rebuilt on the
                            // dispatcher thread.
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                ListFaceRegistered?.Clear();
                                foreach (var item in listSort)
                                {
                                    ListFaceRegistered.Add(item);
                                }
                            }));
                            
                        }
                    }
                    // Written from the worker thread after each pass.
                    UIHasError = false;
                }).ContinueWith(a => {
                    // Once filtering finishes, the buttons and filters are re-enabled and Copy
                    // returns to the state saved before filtering.
                    Application.Current.Dispatcher.InvokeAsync(() =>
                    {
                        IsShowProcessGet = false;
                        IsEnableFilter = true;
                        IsActiveGetButton = true;
                        // Get is re-enabled first and Copy is set last, so the combined checkbox
                        // and filter state ends up equal to the saved Copy state.
                        IsActiveCopyButton = isActiveCopyButtonState;
                    }
                );
                }
                );
            }
            catch (Exception exception)
            {
                Utilities.WriteLogException(exception.Message, MethodBase.GetCurrentMethod().Name);
            }
        }
                #endregion
        #endregion
        #region Copy face item
        /// <summary>
        /// Builds the request body for one row. The wrapper object is always returned, so CopyData
        /// always goes on to call SaveMatchingDataAsync.
        /// </summary>
        public SetMatchingRequests CreateFaceRegisteredItemRequest(FaceRegisteredItem faceRegistered)
        {
            SectionFaceSetRequest sectionFaceSet = new SectionFaceSetRequest();
            SetMatchingRequests setMatchingRequests = new SetMatchingRequests();
            try
            {
                // A null ImageIdList throws here, which leaves SectionFace null.
                // SaveMatchingDataAsync then throws inside its own try when it reads
                // MatchingListId, and the row comes back with the ErrorText code.
                foreach (var item in faceRegistered.ImageIdList)
                {
                    // Each image gets a new GUID as its id, so the target receives new image ids
                    // rather than the source's. The thumbnail's base64 data, the feature and the
                    // L2 norm are sent as they are.
                    ImageIDListRequest imageIDListItem = new ImageIDListRequest
                    {
                        Image = item.Base64ThumbnailResponse,
                        ImageRepresentive = item.ImageRepresentive,
                        Feature = item.Feature,
                        L2_norm = item.L2_norm,
                        ImageId = Guid.NewGuid().ToString()
                    };
                    sectionFaceSet.ImageIDList.Add(imageIDListItem);
                }
                // The source MatchingListId is copied, so SaveMatchingDataAsync can check for that
                // id on the target before sending.
                sectionFaceSet.MatchingListId = faceRegistered.MatchingListId;
                sectionFaceSet.ExpireDate = faceRegistered.ExpiredDate;
                sectionFaceSet.DeleteType = faceRegistered.DeleteType;
                sectionFaceSet.FirstName = faceRegistered.FirstName;
                sectionFaceSet.LastName = faceRegistered.LastName;
                // Age is sent only when the age attribute is enabled in the face settings. When
                // the gender attribute is disabled, gender is sent as lower-case "unknown" instead
                // of the source value.
                if (IsVisibleAge) sectionFaceSet.Age = faceRegistered.Age;
                if (IsVisibleGender)
                {
                    sectionFaceSet.Gender = faceRegistered.Gender;
                }
                else
                {
                    sectionFaceSet.Gender = Constants.GenderValue.Unknown.ToString().ToLower();
                }
                // MatchingStatus, Similarity, Remarks and Category are copied from the row without
                // change.
                sectionFaceSet.MatchingStatus = faceRegistered.MatchingStatus;
                sectionFaceSet.Similarity = faceRegistered.Similarity;
                sectionFaceSet.Remarks = faceRegistered.Remarks;
                sectionFaceSet.Category = faceRegistered.Category;
            }
            catch (Exception exception)
            {
                // When building the section fails, the wrapper is still returned, but SectionFace
                // is left null.
                sectionFaceSet = null;
                Utilities.WriteLogException(exception.Message, MethodBase.GetCurrentMethod().Name);
            }
            setMatchingRequests.SectionFace = sectionFaceSet;
            return setMatchingRequests;
        }

        /// <summary>
        /// The request goes to ServerTargetSelected, read at call time. The server argument only
        /// fills ServerID and IPAddress in the returned results, apart from the already-exists
        /// result, which uses the target selection for those too.
        /// </summary>
        private async Task<MessageItem> SaveMatchingDataAsync(ServerConnectionModel server, SetMatchingRequests itemRequest)
        {
            try
            {
                SetMatchingResponse result = null;
                // A face with no MatchingListId is sent as is. A face with an id is first checked
                // on the target, and an id already present there is never sent again and is
                // reported as not copied.
                if (string.IsNullOrEmpty(itemRequest.SectionFace.MatchingListId))
                {
                    result = await RequestApi.GetInstance().SetMatchingListAsync(itemRequest, ServerTargetSelected.ServerName);
                }
                else
                {
                    // This call returns a bool directly and is not awaited, so the existence check
                    // holds the worker task until it answers.
                    var isExist = RequestApi.GetInstance().IsMatchingListIdExistAsync(ServerTargetSelected.ServerName, itemRequest.SectionFace.MatchingListId);
                    if (isExist)
                    {
                        return new MessageItem
                        {
                            ServerID = ServerTargetSelected.ServerName,
                            IPAddress = ServerTargetSelected.IPAddress,
                            Code = Resources.SyncFacewatchlist_ErrorNotCopied,
                            Message = Common.Constants.StringHyphenCharacter,
                            MatchingListID = itemRequest.SectionFace.MatchingListId,
                            CategoryID = itemRequest.SectionFace.Category
                        };
                    }
                    result = await RequestApi.GetInstance().SetMatchingListAsync(itemRequest, ServerTargetSelected.ServerName);
                }
                if (result != null && result.StatusBody != null)
                {
                    // Only the exact lower-case string "true" counts as success. Any other status
                    // value goes to the detail codes.
                    if ("true".Equals(result.StatusBody.Status))
                    {
                        return new MessageItem
                        {
                            ServerID = server.ServerName,
                            IPAddress = server.IPAddress,
                            Code = Resources.ResponseAPIMessageSuccess,
                            Message = Common.Constants.StringHyphenCharacter,
                            MatchingListID = itemRequest.SectionFace.MatchingListId,
                            CategoryID = itemRequest.SectionFace.Category
                        };
                    }
                    else
                    {
                        if (result.StatusBody.Details != null)
                        {
                            foreach (var item in result.StatusBody.Details)
                            {
                                // The first detail whose code is recognised decides the result.
                                // Unrecognised codes, or a false status with no details, fall
                                // through to the generic unexpected error at the end of the
                                // method.
                                switch (item.Code)
                                {
                                    // The ErrorOverX code is neither the not-copied code nor the
                                    // success code, so CopyData counts this result in
                                    // NotCopiedOver1000Count.
                                    case "S0011":
                                        {
                                            return new MessageItem
                                            {
                                                ServerID = server.ServerName,
                                                IPAddress = server.IPAddress,
                                                Code = Resources.SyncFacewatchlist_ErrorOverX,
                                                Message = item.Message
                                            };
                                        }
                                    // X0001 and 00002 share one message, which tells the operator
                                    // the face data is invalid.
                                    case "X0001":
                                    case "00002":
                                        {
                                            return new MessageItem
                                            {
                                                ServerID = server.ServerName,
                                                IPAddress = server.IPAddress,
                                                Code = Resources.ErrorText,
                                                Message = string.Format("{0}{1}{2}", Resources.FaceRegisteredInvalidMessage1, Environment.NewLine, Resources.FaceRegisteredInvalidMessage2)
                                            };
                                        }
                                }
                            }
                        }
                    }
                }
                else
                {
                    return new MessageItem
                    {
                        ServerID = server.ServerName,
                        IPAddress = server.IPAddress,
                        Code = Resources.ErrorText,
                        Message = Resources.UnexpectedlyError
                    };
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
                return new MessageItem
                {
                    ServerID = server.ServerName,
                    IPAddress = server.IPAddress,
                    Code = Resources.ErrorText,
                    Message = ex.Message
                };
            }
            // Reached when the status is not "true" and no detail code matched.
            return new MessageItem
            {
                ServerID = server.ServerName,
                IPAddress = server.IPAddress,
                Code = Resources.ErrorText,
                Message = Resources.UnexpectedlyError
            };
        }

        /// <summary>
        /// This overload takes the token explicitly but otherwise follows the same start, wait and
        /// count rules as the overload above.
        /// </summary>
        public async Task<MessageItem> CopyData(int itemCount, CancellationToken token)
        {
            try
            {
                IsChangeData = true;
                CopySuccessCount = 0;
                NotCopiedCount = 0;
                NotCopiedOver1000Count = 0;
                CopyResultString = string.Empty;
                IsCopiedSuccessAll = false;
                MessageDataResult = new ObservableCollection<MessageItem>();
                int copiedCount = 1;
                var server = ServerTargetSelected;
                var itemRequests = ListFaceRegistered.Where(x => x.IsSelectToCopy);
                List<Task> taskCopy = new List<Task>();
                // Unlike the other overload, this one checks the token argument, so the copy
                // started by CopyFaceData stops on the token that CopyFaceRegistered cancels.
                TimeSpan timeWait = TimeSpan.FromMilliseconds(30000);
                if (itemRequests != null)
                {
                    foreach (var faceRegistered in itemRequests)
                    {
                        // Cancellation is checked only before each item starts. Running items
                        // finish, and WhenAll still waits for them.
                        if (token.IsCancellationRequested)
                        {
                            break;
                        }
                        Task taskRun = Task.Run(async () =>
                        {
                            var itemRequest = CreateFaceRegisteredItemRequest(faceRegistered);
                            if (itemRequest != null)
                            {
                                var messageResult = await SaveMatchingDataAsync(server, itemRequest);
                                if (messageResult.Code.Equals(Resources.SyncFacewatchlist_ErrorNotCopied))
                                {
                                    NotCopiedCount++;
                                }
                                else if (messageResult.Code.Equals(Resources.ResponseAPIMessageSuccess))
                                {
                                    CopySuccessCount++;
                                }
                                else
                                {
                                    NotCopiedOver1000Count++;
                                }
                                faceRegistered.CopyResult = messageResult.Code;
                                faceRegistered.IsSelectToCopy = false;
                            }
                            // Progress follows completion order. For example, if the second item
                            // finishes before the first, the first item to finish still shows
                            // "1/n".
                            var countFaceCopied = copiedCount.ToString() + "/" + itemCount.ToString();
                            CopyResultString = string.Format(Resources.SyncFacewatchlist_Copying, countFaceCopied);
                            copiedCount++;
                        }, token);
                        // For example, with three items each taking 5 seconds, the second starts
                        // about 2 seconds after the first and the third about 4 seconds after, so
                        // all three overlap.
                        await Task.WhenAny(taskRun, Task.Delay(2000));
                        taskCopy.Add(taskRun);
                    }
                }
                await Task.WhenAll(taskCopy.ToArray());
            }
            catch (Exception e)
            {
                MessageDataResult.Add(new MessageItem
                {
                    ServerID = Constants.StringHyphenCharacter,
                    Code = Resources.ErrorText,
                    Message = e.Message
                });
            }
            IsChangeData = false;
            // For example, with 10 rows ticked, 9 successes and 1 not copied give 9 == 10, which
            // is false.
            IsCopiedSuccessAll = CopySuccessCount == itemCount;
            return null;
        }
        #endregion

        #region Common
        /// <summary>
        /// Sets SecurityProtocol to TLS 1.2 alone, replacing the whole protocol set for the
        /// process.
        /// </summary>
        private void IgnoreSSL()
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
        }

        public async Task<TestServerResult> CheckSeverAIComunicate(ServerConnectionModel serverItem, CancellationToken token = default)
        {
            TestServerResult responseString = new TestServerResult();
            try
            {
                // The flag is reset on every call, so it always reflects the most recent check,
                // whether that was for the source or the target server.
                _HasExceptionErrorRequest = false;
                string serverHttp = serverItem.HttpCheck ? "http" : "https";
                string serverPort = serverItem.HttpCheck ? (serverItem.HttpPort ?? "8090") : (serverItem.HttpsPort ?? "8091");
                responseString.Url = new StringBuilder().Append(serverHttp)
                    .Append(":")
                    .Append("//")
                    .Append(serverItem.IPAddress)
                    .Append(":")
                    .Append(serverPort);
                responseString.Url.Append("/ai/");

                // The request goes to the base URL plus "system/info". The base URL stays in
                // responseString.Url for the caller.
                var request = (System.Net.HttpWebRequest)WebRequest.Create($"{responseString.Url.ToString()}system/info");
                request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
                request.KeepAlive = false;
                // This clears the process-wide default proxy, so every later WebRequest in the
                // process is sent without a proxy as well.
                WebRequest.DefaultWebProxy = null;
                request.Proxy = WebRequest.DefaultWebProxy;
                // These ServicePointManager settings are global and affect all connections the
                // process opens after this call, not just this check.
                ServicePointManager.UseNagleAlgorithm = false;
                ServicePointManager.Expect100Continue = false;
                ServicePointManager.SetTcpKeepAlive(false, 0, 0);
                ServicePointManager.DefaultConnectionLimit = 1000;
                request.ServicePoint.UseNagleAlgorithm = false;
                request.ServicePoint.Expect100Continue = false;
                request.ServicePoint.SetTcpKeepAlive(false, 0, 0);
                request.CachePolicy = new RequestCachePolicy(RequestCacheLevel.BypassCache);
                request.Method = "GET";
                request.ContentType = @"application/json;charset=UTF-8";
                // The check waits 20 seconds at most before it fails with a WebException.
                request.Timeout = 20000;
                // This forces TLS 1.2 for the whole process whenever an https server is checked.
                if (serverItem.HttpsCheck) IgnoreSSL();
                WebResponse response;
                if (!string.IsNullOrEmpty(serverItem.Username) && !string.IsNullOrEmpty(serverItem.Password))
                {
                    var passDecrypt = serverItem.Password;
                    request.Credentials = new NetworkCredential(serverItem.Username, passDecrypt);
                }
                else
                {
                    // Without both a username and a password, the current Windows user's
                    // credentials are sent.
                    request.Credentials = CredentialCache.DefaultCredentials;
                }
                // A non-success HTTP status, such as 401 for bad credentials, makes
                // GetResponseAsync throw a WebException, which lands in the catch below. The token
                // is not consulted here, and callers test their own token after this returns.
                response = await request.GetResponseAsync();
                using (var stream = response.GetResponseStream())
                {
                    using (var sr = new System.IO.StreamReader(stream))
                    {
                        // The whole body is read as one string. Callers deserialize it and look
                        // for the S0001 detail code.
                        responseString.Result = sr.ReadToEnd();
                    }
                }
                request.Abort();
                response.Close();
            }
            catch (WebException webex)
            {
                // Only a WebException is handled here. It returns null and sets
                // _HasExceptionErrorRequest, which callers check instead of the return value.
                // Other exceptions propagate to the caller's catch.
                Utilities.WriteLogException(webex.Message, MethodBase.GetCurrentMethod().Name);
                _HasExceptionErrorRequest = true;
                return null;
            }
            // On success, Result holds the raw body and Url the base address, and
            // _HasExceptionErrorRequest stays false.
            return responseString;
        }

        /// <summary>
        /// Asks the target server for its camera list and reports whether any camera lists face
        /// among its AI capabilities.
        /// </summary>
        public bool CheckServerSupportFace()
        {
            try
            {
                Domain.Request.Models.CameraInfoRequest cameraInfoRequest = new Domain.Request.Models.CameraInfoRequest();
                var serverLogin = ServerTargetSelected.ServerName;
                // The list is requested synchronously by the target server's name.
                var resultInfo = RequestApi.GetInstance().GetCameraList(cameraInfoRequest, serverLogin);
                // With no system types returned, face support is treated as absent.
                if (resultInfo == null || resultInfo.ResultBody == null || resultInfo.ResultBody.SystemTypes == null || resultInfo.ResultBody.SystemTypes.Count < 0)
                {
                    return false;
                }
                else
                {
                    foreach (var SystemTypesItem in resultInfo.ResultBody.SystemTypes)
                    {
                        // The first camera with the face capability ends the search with true. A
                        // null ServerItems or Cameras list throws, and the catch leads to false.
                        foreach (var serverItem in SystemTypesItem.ServerItems)
                        {
                            foreach (var cameraItem in serverItem.Cameras)
                            {
                                // At least one camera on the target has to list face among its AI
                                // capabilities.
                                if (cameraItem.AICapability.Contains(Constants.SystemType.Face.ToString().ToLower()))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Utilities.WriteLogException(exception.Message, MethodBase.GetCurrentMethod().Name);
            }
            // Reached when no camera matched or an exception was logged.
            return false;
        }

        /// <summary>
        /// Reads the face-type attribute settings shared through AIPluginViewModel. For example,
        /// face entries with age ticked and gender unticked give IsVisibleAge true and
        /// IsVisibleGender false. Settings that exist but contain no face entries turn both off.
        /// </summary>
        public void GetFaceAttributeSetting()
        {
            try
            {
                // Without any attribute settings, age and gender stay visible and are copied.
                if (AIPluginViewModel.AttributeSettings == null || (AIPluginViewModel.AttributeSettings != null && AIPluginViewModel.AttributeSettings.Count == 0))
                {
                    return;
                }
                var attributeSettingItems = AIPluginViewModel.AttributeSettings.Where(x => x.Type == (int)Constants.SystemType.Face).ToList();
                IsVisibleAge = attributeSettingItems.Any(x => x.IsChecked && "age".Equals(x.Name));
                IsVisibleGender = attributeSettingItems.Any(x => x.IsChecked && "gender".Equals(x.Name));
            }
            catch (Exception exception)
            {
                Utilities.WriteLogException(exception.Message, MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
        /// <summary>
        /// Besides its own setter, the two button setters write this backing field directly, so it
        /// follows whichever of them ran last.
        /// </summary>
        private bool _IsEnableFilter = true;
        public bool IsEnableFilter
        {
            get => _IsEnableFilter;
            set
            {
                _IsEnableFilter = value;
                OnPropertyChanged(nameof(IsEnableFilter));
            }
        }
        /// <summary>
        /// Switched to NoResize when a copy starts and back to CanResize on every exit path.
        /// </summary>
        private ResizeMode _ResizeModeSyncFace { get; set; } = ResizeMode.CanResize;
        public ResizeMode ResizeModeSyncFace
        {
            get => _ResizeModeSyncFace;
            set
            {
                _ResizeModeSyncFace = value;
                OnPropertyChanged(nameof(ResizeModeSyncFace));
            }
        }
        /// <summary>
        /// The event is unhooked before ConditionSearch is disposed, so no further rows are added
        /// while the lists are being torn down.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // The flag is set even when disposing is false, so a later Dispose(true) would skip
            // the managed cleanup.
            if (!_Dispose)
            {
                if (disposing)
                {
                    //export
                    ConditionSearch.OnHandleSetWatchlistItem -= SetFaceWatchListItemExport;
                    // ConditionSearch is disposed and then set to null, which also makes late row
                    // events stop in SetFaceWatchListItemExport.
                    ConditionSearch.Dispose();
                    ConditionSearch = null;
                    if (ListFaceRegistered != null)
                    {
                        foreach (var item in ListFaceRegistered)
                        {
                            // Each row is disposed before the list reference is dropped.
                            item.Dispose();
                        }
                        ListFaceRegistered = null;
                    }
                    if (ListFaceRegisteredFromServer != null)
                    {
                        foreach (var item in ListFaceRegisteredFromServer)
                        {
                            // Rows can sit in both lists, so an item may be disposed twice.
                            item.Dispose();
                        }
                        ListFaceRegisteredFromServer = null;
                    }
                    // The commands are auto-properties with no change notification, so bound
                    // controls keep their old command objects.
                    GetSyncFaceCommand = null;
                    SyncFaceCopyCommand = null;
                    OpenFilterPopupCommand = null;
                    ClearFilterCommand = null;
                    AgeFilterCommand = null;
                    if (ListServerSource != null)
                    {
                        ListServerSource?.Clear();
                        ListServerSource = null;
                    }
                    if (ListServerTarget != null)
                    {
                        ListServerTarget?.Clear();
                        ListServerTarget = null;
                    }
                    if (ListCategoryToFilter != null)
                    {
                        ListCategoryToFilter?.Clear();
                        ListCategoryToFilter = null;
                    }
                    if (ListMatchingToFilter != null)
                    {
                        ListMatchingToFilter?.Clear();
                        ListMatchingToFilter = null;
                    }
                    if (ListGenderToFilter != null)
                    {
                        ListGenderToFilter?.Clear();
                        ListGenderToFilter = null;
                    }
                    if (ListDeleteTypeToFilter != null)
                    {
                        ListDeleteTypeToFilter?.Clear();
                        ListDeleteTypeToFilter = null;
                    }
                    if (ListValidityPeriodToFilter != null)
                    {
                        ListValidityPeriodToFilter?.Clear();
                        ListValidityPeriodToFilter = null;
                    }
                    // Tokens are disposed without being cancelled first.
                    if (_CancelTokenSource != null)
                    {
                        _CancelTokenSource.Dispose();
                        _CancelTokenSource = null;
                    }
                    if (_CancelGetFaceTokenSource != null)
                    {
                        _CancelGetFaceTokenSource?.Dispose();
                        _CancelGetFaceTokenSource = null;
                    }
                }
                _Dispose = true;
            }
        }
        public void Dispose()
        {
            // Runs the managed cleanup and tells the garbage collector that no finalizer call is
            // needed for this object.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
