/*
 * Backs an OCR watchlist editor. Watchlists are loaded from every connected AI server in parallel
 * into two per-server caches: a working copy and a snapshot of the last saved state. The view
 * model shows the selected server's list and mirrors the selected item into bindable form fields,
 * and every field setter writes its value back into that item. The order of calls matters:
 * GetOCRMatchingFromServer must fill the caches before a server is chosen through
 * AIServerSelectedItem or OpenDefaultAIServerSelected, and that choice copies the cached list into
 * OCRWatchListItems and rebuilds the camera picker. Save sends creates and updates, then queued
 * deletes, and refreshes both caches; Cancel reloads from the snapshot. Each server call goes
 * either through a proxy message round trip or directly through RequestApi.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Threading.Tasks;
using System.Windows.Input;
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Domain.Request.Common;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.Models.Class;
using DraroDex.Plugins.OSS.Models.Class.OCR;
using DraroDex.Plugins.OSS.Models.Parameter;
using DraroDex.Plugins.OSS.ViewModels.CameraSearch;
using DraroDex.Plugins.OSS.ViewModels.FeatureParam;
using DraroDex.Plugins.OSS.Views;
using DraroDex.Plugins.OSS.Views.UserControls;
using Newtonsoft.Json;
using CultureInfo = System.Globalization.CultureInfo;
using DraroDex.Plugins.OSS.Domain.Response.MatchingResponse;
using DraroDex.Plugins.OSS.Domain.Request.Models;
using DraroDex.Plugins.OSS.Domain.Response.ThumbnailResponse;
using DraroDex.Plugins.OSS.Domain.Request.MatchingRequest;
using DraroDex.Plugins.OSS.Properties;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.ViewModels
{
    public class OCRWatchlistViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Set to true only by CancelDataChanged and passed on to OnServerItemSelectionChanged,
        /// which reloads from the saved snapshot instead of the working cache and then resets the
        /// flag to false.
        /// </summary>
        private bool _IsClickCancel;
        public bool StopParentScrollMapContainer { get; set; } = true;
        public bool StopParentScrollCameraList { get; set; } = true;
        public bool StopParentScrollMapList { get; set; } = true;
        /// <summary>
        /// Signature of EventOCRGroupChanged: the refreshed group list plus the name of the server
        /// it belongs to, so subscribers can ignore updates for other servers.
        /// </summary>
        public delegate void NotifyGetGroups(ObservableCollection<OCRGroupItem> data, string serverName);
        /// <summary>
        /// The handler fills in the caller's variable through the ref parameter. Callers start from
        /// null and must handle null when no handler is attached or the host has no model.
        /// </summary>
        public delegate void OnHandleGetCameraSearchViewModelEventHandler(ref CameraSearchViewModel cameraSearchModel);
        /// <summary>
        /// Raised by GetOCRMatchingFromServer and OnServerItemSelectionChanged to borrow the host's
        /// camera search model, which is used to filter cameras and to build the camera picker.
        /// </summary>
        public event OnHandleGetCameraSearchViewModelEventHandler OnHandleGetCameraSearchViewModel;
        public delegate void OnHandleUpdateCameraSearchDataContextEventHandler
            ();
        /// <summary>
        /// Raised at the end of OnServerItemSelectionChanged, after CameraOCRWatchlistModel has
        /// been rebuilt for the new server, so the host can rebind to the new instance.
        /// </summary>
        public event OnHandleUpdateCameraSearchDataContextEventHandler OnHandleUpdateCameraSearchDataContext;
        /// <summary>
        /// The _is changed check status
        /// </summary>
        bool _IsCheckedChangeData = true;
        /// <summary>
        /// The _o csr watchlist by server
        /// </summary>
        ConcurrentDictionary<string, List<OCRWatchListItem>> _OCRWatchlistByServer = new ConcurrentDictionary<string, List<OCRWatchListItem>>();
        /// <summary>
        /// The _saved o csr watchlist by server
        /// </summary>
        ConcurrentDictionary<string, List<OCRWatchListItem>> _SavedOCRWatchlistByServer = new ConcurrentDictionary<string, List<OCRWatchListItem>>();
        /// <summary>
        /// The _delete l o C r watch list data items
        /// </summary>
        List<OCRWatchListItem> _DeleteLOCRWatchListDataItems;
        /// <summary>
        /// The ocr watch list items
        /// </summary>
        public ObservableCollection<OCRWatchListItem> OCRWatchListItems
        {
            get => _OCRWatchListItems;
            // Only replacing the whole collection raises this notification; the adds, removes and
            // clears done elsewhere rely on the ObservableCollection's own change events.
            set
            {
                _OCRWatchListItems = value;
                OnPropertyChanged("OCRWatchListItems");
            }
        }
        /// <summary>
        /// The _ocr watch list item selected
        /// </summary>
        public OCRWatchListItem OCRWatchListItemSelected
        {
            get => _OCRWatchListItemSelected;
            set
            {
                _OCRWatchListItemSelected = value;
                OnPropertyChanged("OCRWatchListItemSelected");
                // The new item is stored and announced before SelectedChangeItem copies its values
                // into the form fields. Assigning null resets the form and sets IsChangedData to
                // true.
                SelectedChangeItem(_OCRWatchListItemSelected);
            }
        }
        /// <summary>
        /// Gets or sets the lpr param.
        /// </summary>
        /// <value>
        /// The lpr param.
        /// </value>
        public LPRParam LPRParam
        {
            get =>_LPRParam;
            set
            {
                _LPRParam = value;
                OnPropertyChanged("LPRParam");
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is enable matching.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is enable matching; otherwise, <c>false</c>.
        /// </value>
        public bool IsEnableMatching
        {
            get => _IsEnableMatching;
            set
            {
                _IsEnableMatching = value;
                OnPropertyChanged("IsEnableMatching");
                // Like the other form-field setters, this one passes a key to
                // SetPropertiesChangeForItemSelected, which copies the field into the selected
                // item. The key must match a case in that switch; an unknown key copies nothing
                // but still sets the change flag.
                SetPropertiesChangeForItemSelected("EnableMatching");
            }
        }
        /// <summary>
        /// The _watchlist name
        /// </summary>
        public string WatchlistName
        {
            get => _WatchlistName;
            set
            {
                _WatchlistName = value;
                OnPropertyChanged("WatchlistName");
                SetPropertiesChangeForItemSelected("MatchingListName");
            }
        }
        /// <summary>
        /// The _is checked expired date
        /// </summary>
        public bool IsCheckedExpiredDate
        {
            get => _IsCheckedExpiredDate;
            set
            {
                _IsCheckedExpiredDate = value;
                // Turning the expiry option on supplies a default date one month ahead, in server
                // time, only when none is set. Going through the ExpiredDate setter writes the
                // date string into the item before IsExpiredDateItem is written below.
                if (_IsCheckedExpiredDate)
                {
                    if (!ExpiredDate.HasValue)
                    {
                        ExpiredDate = Utilities.ConvertLocalTimeToServerTime(DateTime.Now.AddMonths(1));
                    }
                }
                OnPropertyChanged("IsCheckedExpiredDate");
                SetPropertiesChangeForItemSelected("IsExpiredItem");
            }
        }
        /// <summary>
        /// The _expired date
        /// </summary>
        public DateTime? ExpiredDate
        {
            get => _ExpiredDate;
            set
            {
                _ExpiredDate = value;
                OnPropertyChanged("ExpiredDate");
                // Stores the date on the selected item as a string in the default date format, or
                // null, which SelectedChangeItem and CreateBodyContentRequest later parse back.
                SetPropertiesChangeForItemSelected("ExpiredDateValue");
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is disable matching.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is disable matching; otherwise, <c>false</c>.
        /// </value>
        public bool IsDisableMatching
        {
            get => _IsDisableMatching;
            set
            {
                _IsDisableMatching = value;
                OnPropertyChanged("IsDisableMatching");
                SetPropertiesChangeForItemSelected("DisableMatching");
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is delete registration.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is delete registration; otherwise, <c>false</c>.
        /// </value>
        public bool IsDeleteRegistration
        {
            get => _IsDeleteRegistration;
            set
            {
                _IsDeleteRegistration = value;
                OnPropertyChanged("IsDeleteRegistration");
                SetPropertiesChangeForItemSelected("DeleteRegistration");
            }
        }
        /// <summary>
        /// The _remarks
        /// </summary>
        public string Remarks
        {
            get => _Remarks;
            set
            {
                _Remarks = value;
                OnPropertyChanged("Remarks");
                SetPropertiesChangeForItemSelected("Remarks");
            }
        }
        /// <summary>
        /// Gets or sets the camera o csr watchlist model.
        /// </summary>
        /// <value>
        /// The camera o csr watchlist model.
        /// </value>
        public CameraSearchViewModel CameraOCRWatchlistModel
        {
            get => _CameraOCRWatchlistModel;
            set
            {
                _CameraOCRWatchlistModel = value;
                OnPropertyChanged("CameraOCRWatchlistModel");
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is hit test server.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is hit test server; otherwise, <c>false</c>.
        /// </value>
        public bool IsHitTestServer
        {
            get => _IsHitTestServer;
            set
            {
                _IsHitTestServer = value;
                OnPropertyChanged("IsHitTestServer");
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is changed data.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is changed data; otherwise, <c>false</c>.
        /// </value>
        public bool IsChangedData
        {
            get => _IsChangedData;
            set
            {
                _IsChangedData = value;
                // IsHitTestServer always holds the opposite of IsChangedData, and the
                // AIServerSelectedItem setter refuses to switch servers while edits are pending.
                IsHitTestServer = !value;
                // Only items that already exist on the server, that is with a MatchingListID, are
                // marked "Edit". New items keep "AddNew", so Save still creates them instead of
                // updating them.
                if (OCRWatchListItemSelected != null && _IsChangedData && !string.IsNullOrEmpty(OCRWatchListItemSelected.MatchingListID))
                {
                    OCRWatchListItemSelected.ModifiedTextType = "Edit";
                }
                OnPropertyChanged("IsChangedData");
                // The input form is shown or hidden together with the change flag. After a save,
                // SaveDataChanged shows it again when an item is still selected.
                IsVisibleInputForm = value;
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is visible input form.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is visible input form; otherwise, <c>false</c>.
        /// </value>
        public bool IsVisibleInputForm
        {
            get => _IsVisibleInputForm;
            set
            {
                _IsVisibleInputForm = value;
                OnPropertyChanged("IsVisibleInputForm");
            }
        }
        /// <summary>
        /// Gets or sets the multi ai server list.
        /// </summary>
        /// <value>
        /// The multi ai server list.
        /// </value>
        public ObservableCollection<string> MultiAIServerList
        {
            get => _MultiAIServerList;

            set
            {
                _MultiAIServerList = value;
                OnPropertyChanged("MultiAIServerList");
            }
        }
        /// <summary>
        /// Gets or sets the ai server selected item.
        /// </summary>
        /// <value>
        /// The ai server selected item.
        /// </value>
        public string AIServerSelectedItem
        {
            get => _AIServerSelectedItem;
            set
            {
                // While unsaved edits exist the assignment is ignored entirely: no field change,
                // no notification, and no reload.
                if (!IsChangedData)
                {
                    _AIServerSelectedItem = value;
                    OnPropertyChanged("AIServerSelectedItem");
                    // The order matters: clear the form fields first so nothing is written into
                    // the old selection, then load the server's cached list and camera picker,
                    // fetch its groups, and last create a group view model for that server and
                    // subscribe to its change event.
                    DeselectAllFeatureItem(OCRWatchListItemSelected, true);
                    OnServerItemSelectionChanged(_AIServerSelectedItem);
                    GetGroups();
                    GroupViewModel = new OCRGroupViewModel(AIServerSelectedItem, Constants.SystemType.Genesis.ToString(), false);
                    // Raises a notification for LPRParam so bindings re-read it after the server
                    // changes; the value itself is not touched here.
                    OnPropertyChanged("LPRParam");
                    GroupViewModel.OCRGroupsChanged += OCRGroups_DataChanged;
                }
            }
        }
        /// <summary>
        /// Gets or sets the ocr attributes.
        /// </summary>
        /// <value>
        /// The ocr attributes.
        /// </value>
        public ObservableCollection<AttributeItem> OCRAttributeS
        {
            get => _OCRAttributeS;
            set
            {
                _OCRAttributeS = value;
                OnPropertyChanged("OCRAttributeS");
            }
        }
        /// <summary>
        /// Gets or sets the save command.
        /// </summary>
        /// <value>
        /// The save command.
        /// </value>
        public ICommand SaveCommand { get; set; }
        /// <summary>
        /// Gets or sets the cancel command.
        /// </summary>
        /// <value>
        /// The cancel command.
        /// </value>
        public ICommand CancelCommand { get; set; }
        /// <summary>
        /// Gets or sets the add new command.
        /// </summary>
        /// <value>
        /// The add new command.
        /// </value>
        public ICommand AddNewCommand { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is has ocr attribute.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is has ocr attribute; otherwise, <c>false</c>.
        /// </value>
        public bool IsHasOCRAttribute
        {
            get => _IsHasOCRAttribute;

            set
            {
                _IsHasOCRAttribute = value;
                OnPropertyChanged("IsHasOCRAttribute");
            }
        }
        public ICommand AIServerItemPreviewMouseUpCommand { get; set; }
        public ICommand WatchlistNamePreviewKeyDownCommand { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is disable button.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is disable button; otherwise, <c>false</c>.
        /// </value>
        public bool IsDisableButton
        {
            get => _IsDisableButton;

            set
            {
                _IsDisableButton = value;
                OnPropertyChanged("IsDisableButton");
            }
        }
        /// <summary>
        /// Gets or sets the search watchlist text.
        /// </summary>
        /// <value>
        /// The search watchlist text.
        /// </value>
        public string SearchWatchlistText
        {
            get => _SearchWatchlistText;

            set
            {
                _SearchWatchlistText = value;
                OnPropertyChanged("SearchWatchlistText");
                // Filtering runs on every keystroke and changes only each item's IsVisibled flag,
                // never the collection itself. A null text leaves visibility as it is.
                SearchWatchListFilter(_SearchWatchlistText);
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is o CSR watchlist panel.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is o CSR watchlist panel; otherwise, <c>false</c>.
        /// </value>
        public bool IsOCRWatchlistPanel
        {
            get => _IsOCRWatchlistPanel;
            set
            {
                _IsOCRWatchlistPanel = value;
                OnPropertyChanged("IsOCRWatchlistPanel");
            }
        }
        /// <summary>
        /// Gets or sets the selected group.
        /// </summary>
        /// <value>
        /// The selected group.
        /// </value>
        public OCRItem SelectedGroup
        {
            get => _SelectedGroup;

            set
            {
                _SelectedGroup = value;
                OnPropertyChanged("SelectedGroup");
                // Writes the group's display text, not its value text, into the selected item's
                // GroupName. A null group stores null.
                SetPropertiesChangeForItemSelected("Group");
            }
        }
        /// <summary>
        /// Gets or sets the groups.
        /// </summary>
        /// <value>
        /// The groups.
        /// </value>
        public ObservableCollection<OCRItem> Groups
        {
            get => _Groups;
            set
            {
                _Groups = value;
                OnPropertyChanged("Groups");
            }
        }
        /// <summary>
        /// Gets or sets the clear all command.
        /// </summary>
        /// <value>
        /// The clear all command.
        /// </value>
        public ICommand ClearAllCommand { get; set; }
        /// <summary>
        /// Gets or sets the delete watch list item command.
        /// </summary>
        /// <value>
        /// The delete watch list item command.
        /// </value>
        public ICommand DeleteWatchListItemCommand { get; set; }
        /// <summary>
        /// Gets or sets the copy watch list item command.
        /// </summary>
        /// <value>
        /// The copy watch list item command.
        /// </value>
        public ICommand CopyWatchListItemCommand { get; set; }
        #region Notify Public Member
        /// <summary>
        /// Gets or sets a value indicating whether this instance is trigger license plate.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is trigger license plate; otherwise, <c>false</c>.
        /// </value>
        public bool TriggerLicensePlate
        {
            get { return _TriggerLicensePlate; }
            set
            {
                _TriggerLicensePlate = value;
                OnPropertyChanged("TriggerLicensePlate");
                // Stored on the item as a flag. CreateBodyContentRequest turns it into the
                // matching rule "registered-plate" when true and "unregistered-plate" when false.
                SetPropertiesChangeForItemSelected("TriggerLicensePlate");
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is enable feature item.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is enable feature item; otherwise, <c>false</c>.
        /// </value>
        public bool IsEnableFeatureItem
        {
            get { return _IsEnableFeatureItem; }
            set
            {
                _IsEnableFeatureItem = value;
                OnPropertyChanged("IsEnableFeatureItem");
                // Enabling or disabling the feature item also shows or hides the input form, the
                // same as IsChangedData does.
                IsVisibleInputForm = value;
            }
        }
        /// <summary>
        /// Gets or sets the manage text display.
        /// </summary>
        /// <value>
        /// The manage text display.
        /// </value>
        public string ManageTextDisplay
        {
            get => _ManageTextDisplay;
            set
            {
                _ManageTextDisplay = value;
                OnPropertyChanged("ManageTextDisplay");
            }
        }
        /// <summary>
        /// Gets or sets the ocr group selected title.
        /// </summary>
        /// <value>
        /// The ocr group selected title.
        /// </value>
        public string OCRGroupSelectedTitle
        {
            get => _OCRGroupSelectedTitle;
            set
            {
                _OCRGroupSelectedTitle = value;
                OnPropertyChanged("OCRGroupSelectedTitle");
            }
        }
        /// <summary>
        /// Gets or sets the other ocr group selected title.
        /// </summary>
        /// <value>
        /// The other ocr group selected title.
        /// </value>
        public string OtherOCRGroupSelectedTitle
        {
            get => _OtherOCRGroupSelectedTitle;
            set
            {
                _OtherOCRGroupSelectedTitle = value;
                OnPropertyChanged("OtherOCRGroupSelectedTitle");
            }
        }
        /// <summary>
        /// Gets or sets the registered ocr watchlist footer.
        /// </summary>
        /// <value>
        /// The registered ocr watchlist footer.
        /// </value>
        public string RegisteredOCRWatchlistFooter
        {
            get => _RegisteredOCRWatchlistFooter;
            set
            {
                _RegisteredOCRWatchlistFooter = value;
                OnPropertyChanged("RegisteredOCRWatchlistFooter");
            }
        }
        /// <summary>
        /// The _title maximum length
        /// </summary>
        private const int _TitleMaxLength = 64;
        /// <summary>
        /// The _remark maximum length
        /// </summary>
        private const int _RemarkMaxLength = 250;
        /// <summary>
        /// The _group
        /// </summary>
        public OCRGroupViewModel GroupViewModel;
        private bool _IsEnableMatching;
        private string _WatchlistName;
        private bool _IsCheckedExpiredDate;
        private DateTime? _ExpiredDate;
        private bool _IsDisableMatching;
        private bool _IsDeleteRegistration;
        private string _Remarks;
        #endregion;
        /// <summary>
        /// The _camera ocr watchlist model
        /// </summary>
        private CameraSearchViewModel _CameraOCRWatchlistModel;
        /// <summary>
        /// Starts true to match IsChangedData starting false, keeping the inverse relation that the
        /// IsChangedData setter maintains.
        /// </summary>
        private bool _IsHitTestServer = true;
        private bool _IsChangedData;
        private bool _IsDisableButton = true;
        private bool _IsVisibleInputForm;
        private ObservableCollection<string> _MultiAIServerList;
        private string _AIServerSelectedItem;
        private ObservableCollection<AttributeItem> _OCRAttributeS;
        private ObservableCollection<OCRWatchListItem> _OCRWatchListItems;
        private OCRWatchListItem _OCRWatchListItemSelected;
        private LPRParam _LPRParam;
        private bool _IsHasOCRAttribute;
        private bool _IsOCRWatchlistPanel = true;
        private string _SearchWatchlistText;
        /// <summary>
        /// The _selected group
        /// </summary>
        private OCRItem _SelectedGroup;
        /// <summary>
        /// The _groups
        /// </summary>
        private ObservableCollection<OCRItem> _Groups = new ObservableCollection<OCRItem>();
        /// <summary>
        /// The _ocr attribute items
        /// </summary>
        private ConcurrentDictionary<string, List<AttributeItem>> _OCRAttributeItems = new ConcurrentDictionary<string, List<AttributeItem>>();
        /// <summary>
        /// The _trigger license plate
        /// </summary>
        private bool _TriggerLicensePlate;
        /// <summary>
        /// The _is enable feature item
        /// </summary>
        private bool _IsEnableFeatureItem;
        /// <summary>
        /// The _manage text display
        /// </summary>
        private string _ManageTextDisplay;
        /// <summary>
        /// The _ocr group selected title
        /// </summary>
        private string _OCRGroupSelectedTitle;
        /// <summary>
        /// The _other ocr group selected title
        /// </summary>
        private string _OtherOCRGroupSelectedTitle;
        /// <summary>
        /// The _registered ocr watchlist footer
        /// </summary>
        private string _RegisteredOCRWatchlistFooter;
        /// <summary>
        /// Initializes a new instance of the <see cref="OCRWatchlistViewModel"/> class.
        /// </summary>
        /// <param name="serverList">The server list.</param>
        public OCRWatchlistViewModel(List<string> serverList)
        {
            // None of these fields has an initializer, so a fresh instance always starts with an
            // empty visible list and an empty queue of pending deletes.
            if (_OCRWatchListItems == null)
            {
                _OCRWatchListItems = new ObservableCollection<OCRWatchListItem>();
            }
            if (_DeleteLOCRWatchListDataItems == null)
            {
                _DeleteLOCRWatchListDataItems = new List<OCRWatchListItem>();
            }
            _DeleteLOCRWatchListDataItems.Clear();
            // Going through the setter also sets IsHitTestServer to true and hides the input form.
            IsChangedData = false;
            // Written to the backing field directly, so nothing is copied into an item; no item is
            // selected yet anyway.
            _ExpiredDate = Utilities.ConvertLocalTimeToServerTime(DateTime.Now.AddMonths(1));
            // Defaults to disabling matching, so a deletion starts as the "stop-matching" kind in
            // SetDeleteTypeForItemSelected.
            _IsDisableMatching = true;
            if (_MultiAIServerList == null)
            {
                _MultiAIServerList = new ObservableCollection<string>();
            }
            // A null list leaves an empty server list. Otherwise the entries are copied into a new
            // collection, so later changes to the caller's list are not seen here.
            if (serverList != null)
            {
                _MultiAIServerList = new ObservableCollection<string>(serverList);
            }
            // Each display string is a resource format string filled with the current user's OCR
            // code display name.
            ManageTextDisplay = string.Format(Resources.ManageTextDisplay, DraroDexFactory.CurrentUser.OCRCodeDisplayName);
            OCRGroupSelectedTitle = string.Format(Resources.OCRGroupSelectedTitle, DraroDexFactory.CurrentUser.OCRCodeDisplayName);
            OtherOCRGroupSelectedTitle = string.Format(Resources.OtherOCRGroupSelectedTitle, DraroDexFactory.CurrentUser.OCRCodeDisplayName);
            RegisteredOCRWatchlistFooter = string.Format(Resources.RegisteredOCRWatchlistFooter, DraroDexFactory.CurrentUser.OCRCodeDisplayName);
            // command
            SaveCommand = new RelayCommand<object>(param => true, param => { SaveDataChanged(); });
            CancelCommand = new RelayCommand<object>(param => true, param => { CancelDataChanged(); });
            AddNewCommand = new RelayCommand<object>(param => true, param => { AddOrCopyWatchListItem(); });
            // The command parameter is expected to be an ObjectEventParameter whose Param is the
            // name TextBox.
            WatchlistNamePreviewKeyDownCommand = new RelayCommand<object>(param => true, param => { WatchlistName_PreviewKeyDown(param); });
            ClearAllCommand = new RelayCommand<object>(param => true, param => { ClearAllFilter(); });
            DeleteWatchListItemCommand = new RelayCommand<object>(param => true, param => { DeleteWatchlistItem(param); });
            CopyWatchListItemCommand = new RelayCommand<object>(param => true, param => { CopyWatchlistItem(param); });
        }
        /// <summary>
        /// Ocrs the groups data changed.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="serverName">Name of the server.</param>
        public void OCRGroups_DataChanged(
                                         ObservableCollection<OCRGroupItem> data,
                                         string serverName)
        {
            // The current group, change flag and modified type are saved first. Replacing Groups
            // and re-selecting a group below go through setters that rewrite the item's GroupName
            // and set IsChangedData to true, and restoring these values afterwards keeps a refresh
            // from the server from looking like a user edit.
            OCRItem preGroupSelected;
            bool isChangeData;
            string modifiedTextType;
            preGroupSelected = SelectedGroup;
            isChangeData = IsChangedData;
            modifiedTextType = "None";
            if (OCRWatchListItemSelected != null)
            {
                modifiedTextType = OCRWatchListItemSelected.ModifiedTextType;
            }
            // Updates from another server, or null data, leave Groups untouched, but the event is
            // still forwarded to subscribers at the end.
            if (AIServerSelectedItem.Equals(serverName) && data != null)
            {
                List<OCRItem> lstGroup = new List<OCRItem>();
                foreach (var item in data)
                {
                    // Here ValueText holds the group id, whereas GetGroups fills ValueText with
                    // the group name; the lookup below matches either one.
                    lstGroup.Add(new OCRItem()
                    {
                        DisplayText = item.GroupName,
                        ValueText = item.GroupId
                    });
                }
                // Sorted by name, so the order shown does not depend on the order the server
                // returns.
                lstGroup = lstGroup.OrderBy(x => x.DisplayText).ToList();
                Groups = new ObservableCollection<OCRItem>(lstGroup.ToList());
                if (preGroupSelected != null)
                {
                    // The group objects are recreated, so the previous choice is matched by value
                    // or display text rather than by reference. With no match, SelectedGroup is
                    // not assigned.
                    var watchGroup = Groups.FirstOrDefault(x => x.ValueText.Equals(preGroupSelected.ValueText) || x.DisplayText.Equals(preGroupSelected.DisplayText));
                    if (watchGroup != null)
                    {
                        SelectedGroup = watchGroup;
                    }
                }
            }
            // Undoes any change flag or "Edit" marking caused by re-selecting the group above.
            IsChangedData = isChangeData;
            if (OCRWatchListItemSelected != null)
            {
                OCRWatchListItemSelected.ModifiedTextType = modifiedTextType;
            }
            // Always forwarded, even when the data was ignored because it came from another
            // server.
            this.EventOCRGroupChanged?.Invoke(data, serverName);
        }
        public event NotifyGetGroups EventOCRGroupChanged;
        /// <summary>
        /// Opens the default ai server selected.
        /// </summary>
        public void OpenDefaultAIServerSelected()
        {
            // Choosing the first server runs the whole load path in the AIServerSelectedItem
            // setter. With an empty or null list nothing happens.
            if (MultiAIServerList != null && MultiAIServerList.Count > 0)
            {
                AIServerSelectedItem = MultiAIServerList[0];
            }
        }
        /// <summary>
        /// Initializes the LPR camera search.
        /// </summary>
        private void InitializeCameraSearchSupportLPR(CameraSearchViewModel cameraSearchModel, string serverName)
        {
            // With no model from the host, the camera picker is not rebuilt and
            // CameraOCRWatchlistModel keeps whatever it held before.
            if (cameraSearchModel == null)
            {
                return;
            }
            // Works on the result of Utilities.DeepCopy rather than on the host's instance, and
            // the commands below are assigned so that they call methods on CameraOCRWatchlistModel
            // itself.
            CameraOCRWatchlistModel = (CameraSearchViewModel)Utilities.DeepCopy(cameraSearchModel);
            CameraOCRWatchlistModel.OpenCameraPopupCommand
                                            = new RelayCommand<object>(param => true,
                                                    param => { CameraOCRWatchlistModel.OpenCameraPopup(); });
            CameraOCRWatchlistModel.ClosePopupCommand
                                      = new RelayCommand<object>(param => true,
                                           param => { CameraOCRWatchlistModel.ClosePopup(param); });

            CameraOCRWatchlistModel.CameraPopupKeyDownCommand =
                                     new RelayCommand<object>(param => true,
                                                param => { CameraOCRWatchlistModel.CameraPopup_KeyDown(param); });

            CameraOCRWatchlistModel.OpenMapLocationCommand = new RelayCommand<object>(param => true, param => { CameraOCRWatchlistModel.OpenMapLocation(param); });
            CameraOCRWatchlistModel.CloseMapContainerCommand = new RelayCommand<object>(param => true, param => { CameraOCRWatchlistModel.CloseMapContainer(); });
            CameraOCRWatchlistModel.IsExpandMapContainer = false;
            // Set border
            CameraOCRWatchlistModel.CameraBorderthickness = Constants.FilterBorderThicknessStyle.Both;
            // Builds the camera list for the OCR watchlist workspace, limited to the given server.
            CameraOCRWatchlistModel.CreateCameraSupportedList(Constants.PluginWorkspaceType.OCRWatchlistMenu, Constants.SystemType.Genesis, serverName);
            CameraOCRWatchlistModel.TotalCameraSelected = 0;
            //default load  
            List<CameraViewModel> lstCameraInfo = new List<CameraViewModel>();
            // Each camera's checkbox is hooked to CheckedMapCameraItemWatchList, so ticking a box
            // edits the selected item's GroupRuleCameras. RemoveHandleFeatureItem removes these
            // hooks in the same way.
            foreach (var ServerItem in CameraOCRWatchlistModel.Servers)
            {
                foreach (var CameraItem in ServerItem.CameraInfo)
                {
                    //Add event
                    CameraItem.OnHandleCheckedMapCameraItemWatchlist += CheckedMapCameraItemWatchList;
                    lstCameraInfo.Add(CameraItem);
                }
            }
            // The count covers all cameras of all servers in the model. For example, two servers
            // with 3 and 4 cameras give "(7)".
            CameraOCRWatchlistModel.AvailableCameraText = string.Format("{0} ({1})", Resources.AvailableCameras, lstCameraInfo.Count);
            foreach (var SupportedCameraItem in _CameraOCRWatchlistModel.SupportedCameraList)
            {
                // Any change to a supported camera only marks the data as changed through
                // SupportedCameraItemChanged.
                SupportedCameraItem.OnHandleSupportedCameraChange += SupportedCameraItemChanged;
            }
            // Prunes the map list to maps that contain at least one of the cameras collected
            // above.
            LoadMapItemByCamera(lstCameraInfo);
            GetGroups();
            _CameraOCRWatchlistModel.DisplaySelectedCamera(true);
        }
        /// <summary>
        /// Keeps each map once, in its original order, if any of its cameras appears in
        /// lstCameraInfo. For example, map A has cameras 1 and 9, map B has camera 5, and the list
        /// holds cameras 1 and 2: only A is kept. A null map list is left as it is.
        /// </summary>
        private void LoadMapItemByCamera(List<CameraViewModel> lstCameraInfo)
        {
            if (_CameraOCRWatchlistModel.MaplocationItemList != null)
            {
                List<MapItemViewModel> lstMap = new List<MapItemViewModel>();
                foreach (MapItemViewModel item in _CameraOCRWatchlistModel.MaplocationItemList)
                {
                    foreach (var mapCameraItem in item.CameraItems)
                    {
                        // Once a map has been added, its remaining cameras are skipped by this id
                        // check, so the map cannot appear twice.
                        if (lstMap.Any(a => a.MapItemID.Equals(item.MapItemID)) == false)
                        {
                            if (lstCameraInfo.FirstOrDefault(a => a.CameraId.Equals(mapCameraItem.CameraId)) != null)
                            {
                                lstMap.Add(item);
                            }
                        }
                    }
                }
                _CameraOCRWatchlistModel.MaplocationItemList = new ObservableCollection<MapItemViewModel>(lstMap);
            }
        }
        /// <summary>
        /// Removes the handle feature item.
        /// </summary>
        private void RemoveHandleFeatureItem()
        {
            // Undoes the handler hooks made in InitializeCameraSearchSupportLPR, then disposes the
            // model and clears the backing field. Errors are logged and not rethrown, so Dispose
            // goes on even if this step fails.
            try
            {
                if (_CameraOCRWatchlistModel != null)
                {
                    if (_CameraOCRWatchlistModel.Servers != null)
                    {
                        foreach (var ServerItem in _CameraOCRWatchlistModel.Servers)
                        {
                            foreach (var CameraItem in ServerItem.CameraInfo)
                            {
                                CameraItem.OnHandleCheckedMapCameraItemWatchlist -= CheckedMapCameraItemWatchList;
                            }
                        }
                    }
                    foreach (var SupportedCameraItem in _CameraOCRWatchlistModel.SupportedCameraList)
                    {
                        SupportedCameraItem.OnHandleSupportedCameraChange -= SupportedCameraItemChanged;
                    }
                    _CameraOCRWatchlistModel.Dispose();
                    _CameraOCRWatchlistModel = null;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Changes the data for item selected.
        /// </summary>
        private void ChangeDataForItemSelected()
        {
            // Copies _IsCheckedChangeData into IsChangedData, and only when an item is selected.
            if (OCRWatchListItemSelected != null)
            {
                IsChangedData = _IsCheckedChangeData;
            }
        }
        /// <summary>
        /// Sets the properties changed for item selected.
        /// </summary>
        /// <param name="properties">The properties.</param>
        private void SetPropertiesChangeForItemSelected(string properties)
        {
            // With no selected item, edits to the form fields are not recorded anywhere and the
            // change flag is left alone.
            if (OCRWatchListItemSelected != null)
            {
                var isSetDeleteTypeForItemSelected = false;
                switch (properties)
                {
                    case "MatchingListName":
                        OCRWatchListItemSelected.MatchingListName = _WatchlistName;
                        break;
                    case "EnableMatching":
                        OCRWatchListItemSelected.IsEnableNotification = _IsEnableMatching;
                        break;
                    case "IsExpiredItem":
                        OCRWatchListItemSelected.IsExpiredDateItem = _IsCheckedExpiredDate;
                        // Expiry, disable-matching and delete-registration edits all recompute
                        // DeleteType once the switch has finished.
                        isSetDeleteTypeForItemSelected = true;
                        break;
                    case "ExpiredDateValue":
                        // The date is formatted with the default date format in the invariant
                        // culture, so that TryParseExact with the same format in
                        // SelectedChangeItem and CreateBodyContentRequest can read it back.
                        if (_ExpiredDate.HasValue)
                        {
                            string defaultDateFormat = Utilities.GetDefaultDateFormat();
                            string strDate = _ExpiredDate.Value.ToString(defaultDateFormat, CultureInfo.InvariantCulture);
                            OCRWatchListItemSelected.ExpireDate = strDate;
                        }
                        else
                        {
                            OCRWatchListItemSelected.ExpireDate = null;
                        }
                        isSetDeleteTypeForItemSelected = true;
                        break;
                    case "DisableMatching":
                        OCRWatchListItemSelected.IsDisableMatchingItem = _IsDisableMatching;
                        isSetDeleteTypeForItemSelected = true;
                        break;
                    case "DeleteRegistration":
                        OCRWatchListItemSelected.IsDeleteRegistrationItem = _IsDeleteRegistration;
                        isSetDeleteTypeForItemSelected = true;
                        break;
                    case "Remarks":
                        OCRWatchListItemSelected.Remarks = _Remarks;
                        break;
                    case "Group":
                        OCRWatchListItemSelected.GroupName = _SelectedGroup != null ? _SelectedGroup.DisplayText : null;
                        break;
                    case "TriggerLicensePlate":
                        // Writes through the backing field instead of the property; both refer to
                        // the same selected item.
                        _OCRWatchListItemSelected.TriggerLicensePlate = _TriggerLicensePlate;
                        break;
                }
                if (isSetDeleteTypeForItemSelected)
                {
                    SetDeleteTypeForItemSelected();
                }
                // _IsCheckedChangeData is false while SelectedChangeItem or AddOrCopyWatchListItem
                // loads an item into the form, so those programmatic writes do not count as user
                // edits.
                if (_IsCheckedChangeData)
                {
                    IsChangedData = true;
                }
            }
        }
        /// <summary>
        /// Sets the delete type for item selected.
        /// </summary>
        private void SetDeleteTypeForItemSelected()
        {
            // Disable matching takes priority: "stop-matching" when IsDisableMatchingItem is set,
            // otherwise "physical", whatever IsDeleteRegistrationItem holds.
            if (OCRWatchListItemSelected != null)
            {
                if (OCRWatchListItemSelected.IsDisableMatchingItem)
                {
                    OCRWatchListItemSelected.DeleteType = "stop-matching";
                    return;
                }
                OCRWatchListItemSelected.DeleteType = "physical";
            }
        }
        /// <summary>
        /// Checkeds the map camera item watch list.
        /// </summary>
        /// <param name="cameraId">The camera identifier.</param>
        /// <param name="srvID">The SRV identifier.</param>
        /// <param name="value">if set to <c>true</c> [value].</param>
        private void CheckedMapCameraItemWatchList(string cameraId, string srvID, bool value, string multiAIserverName)
        {
            // Ticking a box adds a camera entry keyed by camera id, server id and AI server name;
            // unticking removes it. The lookup prevents duplicates, and IsChangedData is set only
            // when the list really changes. Exceptions are logged.
            try
            {
                if (OCRWatchListItemSelected != null)
                {
                    var item = FindWatchListCameraItem(cameraId, srvID, multiAIserverName);
                    if (value == false)
                    {
                        if (item != null)
                        {
                            OCRWatchListItemSelected.GroupRuleCameras.Remove(item);
                            IsChangedData = true;
                        }
                    }
                    else
                    {
                        if (item == null)
                        {
                            item = new WatchlistCameraItem();
                            item.CameraId = cameraId;
                            item.ServerId = srvID;
                            item.MultiAIServerName = multiAIserverName;
                            OCRWatchListItemSelected.GroupRuleCameras.Add(item);
                            IsChangedData = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Sets the attribute watchlist.
        /// </summary>
        /// <param name="attributeResponseItem">The attribute response item.</param>
        private void SetAttributeWatchlist(VehicleAttributeResponseItem attributeResponseItem)
        {
            // Adds a vehicle color row whose color swatch is built by BrushConverter from the
            // color string, then caches the whole attribute list for the selected item. A color
            // string the converter cannot read throws; the error is caught and logged, and neither
            // the row nor the cache is updated.
            try
            {
                IsHasOCRAttribute = true;
                // set Vehicle color
                if (!string.IsNullOrEmpty(attributeResponseItem?.VehicleColor))
                {
                    var elementStackPanel = new WrapPanel
                    {
                        Orientation = System.Windows.Controls.Orientation.Horizontal
                    };
                    var colorSelection = new ColorSelection
                    {
                        BG = (Brush)new BrushConverter().ConvertFrom(attributeResponseItem.VehicleColor)
                    };
                    elementStackPanel.Children.Add(colorSelection);
                    var attributeItem = new AttributeItem
                    {
                        FeatureItemTitle = string.Format("{0}:", Resources.VehicleColor),
                        FeatureItemText = attributeResponseItem.VehicleColor,
                        FeatureItemColor = new System.Windows.Controls.ContentControl
                        {
                            Content = elementStackPanel
                        }
                    };
                    OCRAttributeS.Add(attributeItem);
                }
                // Runs even when no color row was added, so the cache always reflects the current
                // OCRAttributeS.
                VehicleAttributeChangedItems(OCRAttributeS);
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Vehicles the attribute changed items.
        /// </summary>
        /// <param name="ocrAttributes">The ocr attributes.</param>
        private void VehicleAttributeChangedItems(ObservableCollection<AttributeItem> ocrAttributes)
        {
            try
            {
                if (_OCRAttributeItems != null)
                {
                    // The cache is keyed by the selected item's MatchingListID and stores a
                    // separate list built from the current attributes. TryUpdate replaces the
                    // value only if it still equals the one just read.
                    if (_OCRAttributeItems.ContainsKey(OCRWatchListItemSelected.MatchingListID))
                    {
                        List<AttributeItem> currentItemAttribute = null;
                        _OCRAttributeItems.TryGetValue(OCRWatchListItemSelected.MatchingListID, out currentItemAttribute);
                        _OCRAttributeItems.TryUpdate(OCRWatchListItemSelected.MatchingListID, ocrAttributes.ToList(), currentItemAttribute);
                        return;
                    }
                    _OCRAttributeItems.TryAdd(OCRWatchListItemSelected.MatchingListID, ocrAttributes.ToList());
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Finds the watch list camera item.
        /// </summary>
        /// <param name="cameraID">The camera identifier.</param>
        /// <param name="srvId">The SRV identifier.</param>
        private WatchlistCameraItem FindWatchListCameraItem(string cameraID, string srvId, string multiAIServerName)
        {
            // A camera entry matches only when camera id, server id and AI server name are all
            // equal. The caller must make sure an item is selected.
            return OCRWatchListItemSelected.GroupRuleCameras.FirstOrDefault(a => a.CameraId.Equals(cameraID) && a.ServerId.Equals(srvId) && a.MultiAIServerName.Equals(multiAIServerName));
        }
        /// <summary>
        /// Supports the ed camera item changed.
        /// </summary>
        public void SupportedCameraItemChanged()
        {
            // Called through each supported camera's change event and only sets the change flag.
            IsChangedData = true;
        }
        /// <summary>
        /// Updates the apperance by selected item.
        /// </summary>
        /// <param name="itemSelected">The item selected.</param>
        /// <param name="isDeselectAll">if set to <c>true</c> [is deselect all].</param>
        private void UpdateApperanceBySelectedItem(OCRWatchListItem itemSelected, bool isDeselectAll)
        {
            // Finds the item's group by display text, ignoring case. If no group matches,
            // SelectedGroup becomes null, and its setter then clears GroupName on the selected
            // item as well. With isDeselectAll, or no group name, the group is cleared.
            try
            {
                if (itemSelected == null)
                {
                    return;
                }
                if (Groups != null && itemSelected.GroupName != null && !isDeselectAll)
                {
                    SelectedGroup = Groups.FirstOrDefault(x => x.DisplayText.ToLower().Equals(itemSelected.GroupName.ToLower()));
                }
                else
                {
                    SelectedGroup = null;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Clears all three caches, then starts one task per API client whose key matches a
        /// configured server name, trimmed and ignoring case, and blocks until every task finishes.
        /// A task's exception surfaces from WaitAll, is logged, and leaves the caches partly
        /// filled.
        /// </summary>
        public void GetOCRMatchingFromServer()
        {
            try
            {
                _SavedOCRWatchlistByServer.Clear();
                _OCRWatchlistByServer.Clear();
                _OCRAttributeItems.Clear();
                CameraSearchViewModel cameraSearchModel = null;
                // One camera search model from the host is shared by all tasks; they use it to
                // drop cameras the host does not know.
                OnHandleGetCameraSearchViewModel?.Invoke(ref cameraSearchModel);
                if (RequestApi.GetInstance().ClientAPIByServer != null)
                {
                    var taskList = new List<Task>();
                    foreach (var ClientAPIItem in RequestApi.GetInstance().ClientAPIByServer)
                    {
                        var serverName = ClientAPIItem.Key;

                        var currentClientAPIItem = MultiAIServerList.Where(a => a.Trim().ToLower().Equals(serverName.Trim().ToLower()));
                        if (currentClientAPIItem.Any())
                        {
                            taskList.Add(Task.Factory.StartNew(() =>
                            {
                                SearchOCRWatchingListByServer(cameraSearchModel, serverName);
                            }));
                        }
                    }
                    Task.WaitAll(taskList.ToArray());
                }
                // In local mode every configured server gets empty lists. TryAdd never overwrites
                // lists a task has already stored.
                if (DraroDexFactory.IsLocalMode)
                {
                    foreach (var serverName in MultiAIServerList)
                    {
                        _OCRWatchlistByServer.TryAdd(serverName, new List<OCRWatchListItem>());
                        _SavedOCRWatchlistByServer.TryAdd(serverName, new List<OCRWatchListItem>());
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// In proxy mode the request is registered as a pending message, sent, and waited on with
        /// an argument of 30, and the reply is then read by message id. The pending message is
        /// removed only when a reply arrived. Otherwise RequestApi is called directly. With no
        /// result, empty lists are still stored for the server.
        /// </summary>
        private void SearchOCRWatchingListByServer(CameraSearchViewModel cameraSearchModel, string serverName)
        {
            GetMatchingRequests matchingRequest = new GetMatchingRequests();
            SectionOCRGetResponse result = null;
            Guid msgId = Guid.NewGuid();
            if (Utilities.GetNetworkCommunicationMode() == (int)Constants.NetworkCommunicationMode.Proxy)
            {
                iAGMessage message = new iAGMessage
                {
                    MessageId = msgId,
                    ApiName = "GetOCRWatchlist",
                    Request = matchingRequest,
                    ServerName = serverName
                };
                DraroDexFactory.DraroDexMessage.Add(message);
                DraroDexFactory.SendRequestTo3rdServerCB(message);
                Utilities.WaitForReceiveRespone(message, 30);
                var reponseMessage = Utilities.GetProgressingMessage(msgId);
                if (reponseMessage != null && reponseMessage.Response != null)
                {
                    result = JsonConvert.DeserializeObject<SectionOCRGetResponse>(reponseMessage.Response.ToString());
                    DraroDexFactory.DraroDexMessage.Remove(message);
                }
            }
            else
            {
                result = RequestApi.GetInstance().GetOCRWatchlist(matchingRequest, serverName);
            }
            var ocrWatchlistItems = new List<OCRWatchListItem>();
            if (result != null)
            {
                foreach (var wachlistItem in result.ResultBody.MatchingList)
                {
                    OCRWatchListItem watchListItem = new OCRWatchListItem()
                    {
                        MatchingListName = (!string.IsNullOrEmpty(wachlistItem.MatchingName)) ? wachlistItem.MatchingName : string.Empty,
                        MatchingListID = wachlistItem.matchingListId
                    };
                    if (wachlistItem.Cameras != null)
                    {
                        foreach (var cameraSectionItem in wachlistItem.Cameras)
                        {
                            // Only cameras the host's camera model knows, matched by camera id,
                            // are kept. Each kept camera is tagged with the server this request
                            // went to.
                            if (cameraSearchModel.CameraModels.Any(a => a.CameraId.Equals(cameraSectionItem.CameraId)))
                            {
                                var watchListCameraItem = new WatchlistCameraItem()
                                {
                                    CameraId = cameraSectionItem.CameraId,
                                    ServerId = cameraSectionItem.ServerId,
                                    MultiAIServerName = serverName
                                };
                                watchListItem.GroupRuleCameras.Add(watchListCameraItem);
                            }
                        }
                    }
                    watchListItem.DeleteType = wachlistItem.DeleteType;
                    if (wachlistItem.TargetGroups != null && wachlistItem.TargetGroups.Count > 0)
                    {
                        // Only the first target group is kept, which matches
                        // CreateBodyContentRequest sending a list with a single group.
                        watchListItem.GroupName = wachlistItem.TargetGroups[0];
                    }

                    // Only the exact strings "enable" and "registered-plate" set these flags; any
                    // other value leaves them false.
                    watchListItem.IsEnableNotification = ("enable").Equals(wachlistItem.MatchingStatus);
                    watchListItem.TriggerLicensePlate = ("registered-plate").Equals(wachlistItem.MatchingRule);

                    DateTime outValDateTime;
                    // The server's date is read in the invariant culture, converted from UTC to
                    // server time, and rewritten in the default date format that the form uses.
                    // IsExpiredDateItem is true only if this parse succeeded.
                    if (!string.IsNullOrEmpty(wachlistItem.ExpireDate) && DateTime.TryParse(wachlistItem.ExpireDate, CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out outValDateTime))
                    {
                        DateTime dt = Utilities.ConvertUTCTimeToServerTime(outValDateTime);
                        watchListItem.ExpireDate = dt.ToString(Utilities.GetDefaultDateFormat(), CultureInfo.InvariantCulture);
                    }
                    watchListItem.IsExpiredDateItem = (watchListItem.ExpireDate != null);
                    // Delete types other than these two leave both flags unchanged.
                    switch (watchListItem.DeleteType)
                    {
                        case "physical":
                            watchListItem.IsDeleteRegistrationItem = true;
                            watchListItem.IsDisableMatchingItem = false;
                            break;
                        case "stop-matching":
                            watchListItem.IsDisableMatchingItem = true;
                            watchListItem.IsDeleteRegistrationItem = false;
                            break;
                    }

                    watchListItem.Remarks = wachlistItem.Remarks;
                    watchListItem.MultiAIServerName = serverName;
                    ocrWatchlistItems.Add(watchListItem);
                }
            }

            // TryAdd keeps the first list stored for a server, so a server key that appears twice
            // is not overwritten.
            _OCRWatchlistByServer.TryAdd(serverName, ocrWatchlistItems);
            // OCR Saved items
            var savedOCRList = new List<OCRWatchListItem>();
            foreach (var item in ocrWatchlistItems)
            {
                OCRWatchListItem itemClone = (OCRWatchListItem)Utilities.DeepCopy(item);
                savedOCRList.Add(itemClone);
            }
            _SavedOCRWatchlistByServer.TryAdd(serverName, savedOCRList);
        }

        /// <summary>
        /// Maps an item onto the set and update request: match type "platelist", status, a
        /// single-element group list, the matching rule, cameras (only when there are any, and only
        /// their camera and server ids), remarks, expiry and delete type. Any exception makes it
        /// return null, and SaveDataChanged then skips that item without counting it as a failure.
        /// </summary>
        private SetMatchingRequests CreateBodyContentRequest(OCRWatchListItem item)
        {
            SetMatchingRequests setMatchingRequests = null;
            try
            {
                setMatchingRequests = new SetMatchingRequests();
                setMatchingRequests.SectionOCR = new SectionOCRSetRequest();
                setMatchingRequests.SectionOCR.MatchingListName = item.MatchingListName.TrimStart().TrimEnd() ?? "";
                setMatchingRequests.SectionOCR.MatchingType = "platelist";
                setMatchingRequests.SectionOCR.MatchingStatus = item.IsEnableNotification ? "enable" : "disable";
                setMatchingRequests.SectionOCR.TargetGroupList = new List<string>() { item.GroupName };
                setMatchingRequests.SectionOCR.MatchingRule = item.TriggerLicensePlate ? "registered-plate" : "unregistered-plate";
                if (item.GroupRuleCameras != null && item.GroupRuleCameras.Count > 0)
                {
                    setMatchingRequests.SectionOCR.Cameras = new List<CameraSectionItem>();
                    foreach (WatchlistCameraItem cam in item.GroupRuleCameras)
                    {
                        CameraSectionItem camItem = new CameraSectionItem()
                        {
                            CameraId = cam.CameraId,
                            ServerId = cam.ServerId,
                        };
                        setMatchingRequests.SectionOCR.Cameras.Add(camItem);
                    }
                }

                setMatchingRequests.SectionOCR.Remarks = item.Remarks;
                if (item.IsExpiredDateItem)
                {
                    DateTime outDateTime;
                    outDateTime = DateTime.Now;
                    var defaultDateFormat = Utilities.GetDefaultDateFormat();
                    // The expiry is parsed with the same default format that
                    // SetPropertiesChangeForItemSelected writes. If parsing fails, no expiry is
                    // sent; on success it is converted to UTC and sent as "yyyy-MM-dd HH:mm".
                    bool checkValid = DateTime.TryParseExact(item.ExpireDate, defaultDateFormat, CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out outDateTime);
                    if (checkValid)
                    {
                        setMatchingRequests.SectionOCR.ExpireDate = Utilities.ConvertServerTimeToUTCTime(outDateTime).ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
                    }

                }
                // Recomputed from the disable flag instead of copying the item's DeleteType, with
                // the same result as SetDeleteTypeForItemSelected.
                setMatchingRequests.SectionOCR.DeleteType = item.IsDisableMatchingItem ? "stop-matching" : "physical";
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, System.Reflection.MethodInfo.GetCurrentMethod().Name);
                setMatchingRequests = null;
            }
            return (setMatchingRequests);
        }

        /// <summary>
        /// Deletes the lpr watch list items.
        /// </summary>
        private void DeleteItemWatchListlist(ref int intDeleteSuccess, ref int intDeleteFailure)
        {
            // Every queued delete goes to the currently selected server with the LPR system type
            // in lower case. Items that were never saved, having no MatchingListID, are skipped
            // without being counted. A delete counts as a success only when the status string is
            // "true". The queue is cleared afterwards whatever the outcome.
            if (_DeleteLOCRWatchListDataItems != null)
            {
                foreach (OCRWatchListItem item in _DeleteLOCRWatchListDataItems)
                {
                    if (!string.IsNullOrEmpty(item.MatchingListID))
                    {
                        DeleteMatchingResponse result = null;
                        Guid msgId = Guid.NewGuid();
                        if (Utilities.GetNetworkCommunicationMode() == (int)Constants.NetworkCommunicationMode.Proxy)
                        {
                            iAGMessage message = new iAGMessage
                            {
                                MessageId = msgId,
                                ApiName = "DeleteMatchingList",
                                SessionId = Constants.SystemType.LPR.ToString().ToLower(),
                                MatchingListId = item.MatchingListID,
                                ServerName = AIServerSelectedItem
                            };
                            DraroDexFactory.DraroDexMessage.Add(message);
                            DraroDexFactory.SendRequestTo3rdServerCB(message);
                            Utilities.WaitForReceiveRespone(message, 30);
                            var reponseMessage = Utilities.GetProgressingMessage(msgId);
                            if (reponseMessage != null && reponseMessage.Response != null)
                            {
                                result = JsonConvert.DeserializeObject<DeleteMatchingResponse>(reponseMessage.Response.ToString());
                                DraroDexFactory.DraroDexMessage.Remove(message);
                            }
                        }
                        else
                        {
                            result = RequestApi.GetInstance().DeleteMatchingList(Constants.SystemType.LPR.ToString().ToLower(),
                                                                                                 item.MatchingListID, AIServerSelectedItem);
                        }
                        if (result != null && result.StatusBody != null && "true".Equals(result.StatusBody.Status))
                        {
                            intDeleteSuccess++;
                        }
                        else
                        {
                            intDeleteFailure++;
                        }
                    }
                }
                _DeleteLOCRWatchListDataItems.Clear();
            }
        }

        /// <summary>
        /// Deselects all feature item.
        /// </summary>
        /// <param name="itemSelected">The item selected.</param>
        /// <param name="isDeleteItem">if set to <c>true</c> [is delete item].</param>
        public void DeselectAllFeatureItem(OCRWatchListItem itemSelected, bool isDeleteItem = false)
        {
            // A null argument creates a temporary item and changes nothing else. Otherwise every
            // form field is reset to its default (matching off, no expiry, a date one month ahead,
            // disable matching on, no remarks, trigger on, no group), and each setter copies that
            // default into the currently selected item. Only isDeleteItem also clears the name.
            try
            {
                if (itemSelected == null)
                {
                    itemSelected = new OCRWatchListItem();
                }
                else
                {
                    if (isDeleteItem)
                    {
                        WatchlistName = string.Empty;
                    }
                    IsEnableMatching = false;
                    IsCheckedExpiredDate = false;
                    ExpiredDate = Utilities.ConvertLocalTimeToServerTime(DateTime.Now.AddMonths(1));
                    IsDisableMatching = true;
                    IsDeleteRegistration = false;
                    Remarks = string.Empty;
                    TriggerLicensePlate = true;
                    // isDeselectAll is true, so the group is always cleared here.
                    UpdateApperanceBySelectedItem(itemSelected, true);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Adds the new LPR watch list item.
        /// </summary>
        public void AddOrCopyWatchListItem(OCRWatchListItem ocrWatchListItem = null)
        {
            try
            {
                if (OCRWatchListItems == null)
                {
                    return;
                }
                // Allows at most 12 items: with 12 already in the list, adding or copying only
                // shows a message.
                if (OCRWatchListItems.Count > 11)
                {
                    Utilities.ShowMessageBox(new MessageBoxView(Resources.PeopleWatchlistItemExceedMessage, Resources.VehicleWatchlistSetupTitle, Constants.MessageLayoutType.OKLayout));
                    return;
                }
                OCRWatchListItem itemWatch = null;
                // The candidate name is the resource prefix followed by the next position padded
                // to two digits; with 3 items it ends in "04". The number of existing names
                // containing it is passed with the count to Utilities.GenerateOCRWatchListName.
                var watchlistNameTemp = string.Format("{0} {1}", Resources.SuspiciousOCRWatchlistName, (OCRWatchListItems.Count + 1).ToString().PadLeft(2, '0'));
                var countitem = OCRWatchListItems.Where(a => a.MatchingListName.Contains(watchlistNameTemp)).Count();

                var cloneWatchlistName = Utilities.GenerateOCRWatchListName(OCRWatchListItems.Count, countitem);
                // Stops change tracking while the new item is loaded into the form through
                // OCRWatchListItemSelected below. SelectedChangeItem switches it back on when it
                // finishes.
                _IsCheckedChangeData = false;
                if (ocrWatchListItem != null)
                {
                    //copy data
                    itemWatch = (OCRWatchListItem)Utilities.DeepCopy(ocrWatchListItem);
                    itemWatch.MatchingListName = cloneWatchlistName;
                    itemWatch.MatchingListID = string.Empty;
                }
                else
                {
                    itemWatch = new OCRWatchListItem
                    {
                        IsEnableNotification = true,
                        MatchingListName = cloneWatchlistName,
                        MatchingListID = string.Empty,
                        ExpireDate = Utilities.ConvertLocalTimeToServerTime(DateTime.Now.AddMonths(1)).ToString(),
                        IsExpiredDateItem = false,
                        IsDisableMatchingItem = true,
                        Remarks = string.Empty,
                        MultiAIServerName = _AIServerSelectedItem
                    };
                    // A new item starts with every camera in the picker selected, each tagged with
                    // the name of its own server.
                    foreach (var ServerItem in CameraOCRWatchlistModel.Servers)
                    {
                        foreach (var CameraItem in ServerItem.CameraInfo)
                        {
                            var watchListCameraItem = new WatchlistCameraItem()
                            {
                                CameraId = CameraItem.CameraId,
                                ServerId = CameraItem.ServerId,
                                MultiAIServerName = ServerItem.ServerName
                            };
                            itemWatch.GroupRuleCameras.Add(watchListCameraItem);
                        }
                    }
                }
                if (itemWatch != null)
                {
                    // "AddNew" sends the item down the create path in SaveDataChanged. The
                    // IsChangedData setter below does not turn it into "Edit" because the id is
                    // empty.
                    itemWatch.ModifiedTextType = "AddNew";
                    OCRWatchListItems.Add(itemWatch);
                    OCRWatchListItemSelected = itemWatch;
                    // The working cache for the server is replaced with a new list taken from the
                    // visible items, so switching servers keeps the unsaved addition. Nothing
                    // happens if the server has no cache entry.
                    if (_OCRWatchlistByServer.ContainsKey(_AIServerSelectedItem))
                    {
                        List<OCRWatchListItem> currentItemLPRWatchList = null;
                        _OCRWatchlistByServer.TryGetValue(_AIServerSelectedItem, out currentItemLPRWatchList);
                        _OCRWatchlistByServer.TryUpdate(_AIServerSelectedItem, OCRWatchListItems.ToList(), currentItemLPRWatchList);
                    }
                    IsChangedData = true;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Removes the LPR wachlist item.
        /// </summary>
        /// <param name="item">The item.</param>
        public void RemoveLPRWachlistItem(OCRWatchListItem item)
        {
            if (item == null)
            {
                return;
            }
            try
            {
                if (OCRWatchListItems != null)
                {
                    // The item is matched by name and id. It is queued for deletion even when it
                    // was never saved; DeleteItemWatchListlist skips such entries. Clearing the
                    // selection afterwards runs the null branch of SelectedChangeItem, which sets
                    // IsChangedData to true.
                    OCRWatchListItem itemDelete = OCRWatchListItems.FirstOrDefault(a => a.MatchingListName.Equals(item.MatchingListName) && string.Equals(a.MatchingListID, item.MatchingListID));
                    if (itemDelete != null)
                    {
                        _DeleteLOCRWatchListDataItems.Add(itemDelete);
                        DeselectAllFeatureItem(itemDelete, true);
                        OCRWatchListItems.Remove(itemDelete);
                        OCRWatchListItemSelected = null;
                        // Updates the working cache of the item's own server with the remaining
                        // visible items.
                        if (_OCRWatchlistByServer.ContainsKey(itemDelete.MultiAIServerName))
                        {
                            List<OCRWatchListItem> currentItemLPRWatchList = null;
                            _OCRWatchlistByServer.TryGetValue(itemDelete.MultiAIServerName, out currentItemLPRWatchList);
                            _OCRWatchlistByServer.TryUpdate(itemDelete.MultiAIServerName, OCRWatchListItems.ToList(), currentItemLPRWatchList);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Saves the data changed.
        /// </summary>
        public void SaveDataChanged()
        {
            // Validates everything first, then creates or updates each modified item, then runs
            // the queued deletes, shows one summary, and refreshes both caches for the current
            // server.
            int intDeleteSuccess = 0;
            int intDeleteFailure = 0;
            int intAddItemsSuccess = 0;
            int intAddItemsFailure = 0;
            int intUpdateSuccess = 0;
            int intUpdateFailure = 0;

            string messageResult;
            try
            {
                if (OCRWatchListItems != null)
                {
                    // validate title
                    if (OCRWatchListItems.Where(a => string.IsNullOrEmpty(a.MatchingListName.Trim())).Any())
                    {
                        Utilities.ShowMessageBox(new MessageBoxView(Resources.WatchlistNameCanNotBeEmpty, Resources.OCRWatchlistSetupTitle, Constants.MessageLayoutType.OKLayout));
                        return;
                    }
                    var matchingNameDuplicate = OCRWatchListItems.ToList().GroupBy(x => x.MatchingListName).Where(g => g.Count() > 1).ToList();
                    if (matchingNameDuplicate.Count() > 0)
                    {
                        Utilities.ShowMessageBox(new MessageBoxView(string.Format(Resources.WatchlistItemNameDuplicateMessage, matchingNameDuplicate.Select(x => x.Key).FirstOrDefault()), Resources.OCRWatchlistSetupTitle, Constants.MessageLayoutType.OKLayout));
                        return;
                    }
                    List<string> lstCameraEmpty = OCRWatchListItems.Where(x => x.GroupRuleCameras == null || x.GroupRuleCameras.Count == 0).Select(x => x.MatchingListName).ToList();
                    if (lstCameraEmpty != null && lstCameraEmpty.Count > 0)
                    {
                        Utilities.ShowMessageBox(new MessageBoxView(String.Join(", ", lstCameraEmpty), Resources.OCRWatchlistSetupTitle, Constants.MessageLayoutType.OKLayout, Resources.NoCameraFilterSelect));
                        return;
                    }
                    // An item counts as modified here when its type is non-empty and differs from
                    // ModifiedType.None formatted with "d". Items whose type is null, such as
                    // those just loaded and viewed, pass this check.
                    List<string> lstMediaidEmpty = OCRWatchListItems.Where(a => !string.IsNullOrEmpty(a.ModifiedTextType) && !a.ModifiedTextType.Equals(Constants.ModifiedType.None.ToString("d")) && string.IsNullOrEmpty(a.GroupName)).Select(a => a.MatchingListName).ToList();
                    if (lstMediaidEmpty != null && lstMediaidEmpty.Count > 0)
                    {
                        Utilities.ShowMessageBox(new MessageBoxView(String.Join(", ", lstMediaidEmpty), string.Empty, Constants.MessageLayoutType.OKLayout, Resources.ValidationGroupNameMessage));
                        return;
                    }

                    foreach (OCRWatchListItem item in OCRWatchListItems)
                    {
                        if (!string.IsNullOrEmpty(item.ModifiedTextType))
                        {
                            // Here only types other than the name form of ModifiedType.None, for
                            // example "AddNew" or "Edit", are sent.
                            if (!item.ModifiedTextType.Equals(Constants.ModifiedType.None.ToString()))
                            {
                                var requestBody = CreateBodyContentRequest(item);
                                if (requestBody != null)
                                {
                                    // With no id the item is created, and the id from the response
                                    // is stored so the next save updates it instead.
                                    if (string.IsNullOrEmpty(item.MatchingListID))
                                    {
                                        SetMatchingResponse result = null;
                                        Guid msgId = Guid.NewGuid();
                                        if (Utilities.GetNetworkCommunicationMode() == (int)Constants.NetworkCommunicationMode.Proxy)
                                        {
                                            iAGMessage message = new iAGMessage
                                            {
                                                MessageId = msgId,
                                                ApiName = "SetMatchingList",
                                                Request = requestBody,
                                                ServerName = AIServerSelectedItem
                                            };
                                            DraroDexFactory.DraroDexMessage.Add(message);
                                            DraroDexFactory.SendRequestTo3rdServerCB(message);
                                            Utilities.WaitForReceiveRespone(message, 30);
                                            var reponseMessage = Utilities.GetProgressingMessage(msgId);
                                            if (reponseMessage != null && reponseMessage.Response != null)
                                            {
                                                result = JsonConvert.DeserializeObject<SetMatchingResponse>(reponseMessage.Response.ToString());
                                                DraroDexFactory.DraroDexMessage.Remove(message);
                                            }
                                        }
                                        else
                                        {
                                            result = RequestApi.GetInstance().SetMatchingList(requestBody, AIServerSelectedItem);
                                        }
                                        // Success means the status string is exactly "true". The
                                        // item is then marked as None so it is not sent again. A
                                        // failed item keeps its type and is sent again on the next
                                        // save.
                                        if (result != null && result.StatusBody != null && "true".Equals(result.StatusBody.Status))
                                        {
                                            item.MatchingListID = result.ResultBody.MatchingListID;
                                            item.ModifiedTextType = Constants.ModifiedType.None.ToString();
                                            intAddItemsSuccess++;
                                        }
                                        else
                                        {
                                            intAddItemsFailure++;
                                        }
                                    }
                                    else
                                    {
                                        SetMatchingResponse result = null;
                                        Guid msgId = Guid.NewGuid();
                                        if (Utilities.GetNetworkCommunicationMode() == (int)Constants.NetworkCommunicationMode.Proxy)
                                        {
                                            iAGMessage message = new iAGMessage
                                            {
                                                MessageId = msgId,
                                                ApiName = "UpdateMatchingList",
                                                MatchingListId = item.MatchingListID,
                                                Request = requestBody,
                                                ServerName = AIServerSelectedItem
                                            };
                                            DraroDexFactory.DraroDexMessage.Add(message);
                                            DraroDexFactory.SendRequestTo3rdServerCB(message);
                                            Utilities.WaitForReceiveRespone(message, 30);
                                            var reponseMessage = Utilities.GetProgressingMessage(msgId);
                                            if (reponseMessage != null && reponseMessage.Response != null)
                                            {
                                                result = JsonConvert.DeserializeObject<SetMatchingResponse>(reponseMessage.Response.ToString());
                                                DraroDexFactory.DraroDexMessage.Remove(message);
                                            }
                                        }
                                        else
                                        {
                                            result = RequestApi.GetInstance().UpdateMatchingList(requestBody, item.MatchingListID, AIServerSelectedItem);
                                        }
                                        if (result != null && result.StatusBody != null && "true".Equals(result.StatusBody.Status))
                                        {
                                            item.ModifiedTextType = Constants.ModifiedType.None.ToString();
                                            intUpdateSuccess++;
                                        }
                                        else
                                        {
                                            intUpdateFailure++;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // delete item
                DeleteItemWatchListlist(ref intDeleteSuccess, ref intDeleteFailure);
                // Only non-zero counters add a line to the summary. If every counter is zero, no
                // message box is shown.
                messageResult = string.Empty;
                if (intAddItemsSuccess > 0)
                {
                    messageResult = messageResult + string.Format(Resources.AddItemsSuccessMessage, intAddItemsSuccess) + Environment.NewLine;
                }
                if (intAddItemsFailure > 0)
                {
                    messageResult = messageResult + string.Format(Resources.AddItemsFailureMessage, intAddItemsFailure) + Environment.NewLine;
                }
                if (intUpdateSuccess > 0)
                {
                    messageResult = messageResult + string.Format(Resources.UpdateItemsSuccessMessage, intUpdateSuccess) + Environment.NewLine;
                }
                if (intUpdateFailure > 0)
                {
                    messageResult = messageResult + string.Format(Resources.UpdateItemsFailureMessage, intUpdateFailure) + Environment.NewLine;
                }
                if (intDeleteSuccess > 0)
                {
                    messageResult = messageResult + string.Format(Resources.DeleteItemsSuccessMessage, intDeleteSuccess) + Environment.NewLine;
                }
                if (intDeleteFailure > 0)
                {
                    messageResult += string.Format(Resources.DeleteItemsFailureMessage, intDeleteFailure);
                }
                if (!string.IsNullOrEmpty(messageResult))
                {
                    Utilities.ShowMessageBox(new MessageBoxView(messageResult, Resources.OCRWatchlistSetupTitle, Constants.MessageLayoutType.OKLayout, Resources.ReopenDraroDexMessage, false));
                }
                // update saved status data
                if (!string.IsNullOrEmpty(AIServerSelectedItem))
                {
                    List<OCRWatchListItem> savedLocalCurrentItem = new List<OCRWatchListItem>();
                    foreach (var item in OCRWatchListItems)
                    {
                        OCRWatchListItem itemClone = (OCRWatchListItem)Utilities.DeepCopy(item);
                        savedLocalCurrentItem.Add(itemClone);
                    }
                    if (_OCRWatchlistByServer != null && _OCRWatchlistByServer.ContainsKey(AIServerSelectedItem))
                    {
                        List<OCRWatchListItem> currentItemLPRWatchList = null;
                        _OCRWatchlistByServer.TryGetValue(AIServerSelectedItem, out currentItemLPRWatchList);
                        _OCRWatchlistByServer.TryUpdate(AIServerSelectedItem, savedLocalCurrentItem, currentItemLPRWatchList);
                    }
                    if (_SavedOCRWatchlistByServer != null && _SavedOCRWatchlistByServer.ContainsKey(AIServerSelectedItem))
                    {
                        List<OCRWatchListItem> savedCurrentItemLPRWatchList = null;
                        _SavedOCRWatchlistByServer.TryGetValue(AIServerSelectedItem, out savedCurrentItemLPRWatchList);
                        _SavedOCRWatchlistByServer.TryUpdate(AIServerSelectedItem, savedLocalCurrentItem, savedCurrentItemLPRWatchList);
                    }
                }

                // Clearing the flag hides the input form, so it is shown again when an item is
                // still selected.
                IsChangedData = false;
                if (_OCRWatchListItemSelected != null)
                {
                    IsVisibleInputForm = true;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Selecteds the change item.
        /// </summary>
        /// <param name="item">The item.</param>
        public void SelectedChangeItem(OCRWatchListItem item)
        {
            try
            {
                if (_CameraOCRWatchlistModel != null)
                {
                    IsEnableFeatureItem = true;
                    _CameraOCRWatchlistModel.IsExpandMapContainer = false;
                }
                if (item != null)
                {
                    // Change tracking stays off while the item's values are copied into the form
                    // fields, so loading an item does not mark it as changed.
                    _IsCheckedChangeData = false;
                    WatchlistName = item.MatchingListName;
                    DateTime dt;
                    // The stored string is parsed with the same default format it was written in;
                    // a missing or unreadable date leaves ExpiredDate null.
                    if (!string.IsNullOrEmpty(item.ExpireDate) && DateTime.TryParseExact(item.ExpireDate, Utilities.GetDefaultDateFormat(), CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dt))
                    {
                        ExpiredDate = dt;
                    }
                    else
                    {
                        ExpiredDate = null;
                    }
                    // Set after ExpiredDate so a parsed date is kept. If the date is null and the
                    // option is on, the IsCheckedExpiredDate setter fills in one month ahead.
                    IsCheckedExpiredDate = item.IsExpiredDateItem;
                    IsDisableMatching = item.IsDisableMatchingItem;
                    IsDeleteRegistration = item.IsDeleteRegistrationItem;
                    SetDeleteTypeForItemSelected();
                    if (OCRAttributeS != null)
                    {
                        OCRAttributeS.Clear();
                    }
                    // Restores the item's cached vehicle attributes, if any, by MatchingListID.
                    // Unsaved items have no cache entry.
                    if (_OCRAttributeItems != null && _OCRAttributeItems.Count > 0 && !string.IsNullOrEmpty(item.MatchingListID))
                    {
                        List<AttributeItem> currentItemAttribute = null;
                        _OCRAttributeItems.TryGetValue(item.MatchingListID, out currentItemAttribute);
                        if (currentItemAttribute != null)
                        {
                            OCRAttributeS = new ObservableCollection<AttributeItem>(currentItemAttribute);
                        }
                    }
                    IsEnableMatching = item.IsEnableNotification;
                    Remarks = item.Remarks;
                    TriggerLicensePlate = item.TriggerLicensePlate;
                    // Buttons stay disabled for items that have not been saved to the server yet.
                    IsDisableButton = string.IsNullOrEmpty(item.MatchingListID);
                    var isSetModifiedTextType = false;
                    // Notes whether the item had no modification type yet, so that any marking
                    // made while the camera boxes are ticked below can be undone and a merely
                    // viewed item stays out of the save set.
                    if (item.ModifiedTextType == null)
                    {
                        isSetModifiedTextType = true;
                    }
                    if (CameraOCRWatchlistModel != null && CameraOCRWatchlistModel.Servers != null)
                    {
                        foreach (var serverItem in CameraOCRWatchlistModel.Servers)
                        {
                            foreach (var cameraItem in serverItem.CameraInfo)
                            {
                                if (item.GroupRuleCameras == null)
                                {
                                    cameraItem.IsChecked = false;
                                }
                                else
                                {
                                    // A box is ticked only when the item has an entry with the
                                    // same camera id, server id and server name.
                                    cameraItem.IsChecked = item.GroupRuleCameras.FirstOrDefault(a => a.CameraId.Equals(cameraItem.CameraId) && a.ServerId.Equals(cameraItem.ServerId) && a.MultiAIServerName.Equals(serverItem.ServerName)) != null;
                                }
                            }
                        }
                    }

                    if (isSetModifiedTextType)
                    {
                        item.ModifiedTextType = null;
                    }

                    UpdateApperanceBySelectedItem(item, false);
                    // Change tracking is on again only after the group has been restored, so later
                    // user edits are recorded.
                    _IsCheckedChangeData = true;

                    if (_CameraOCRWatchlistModel != null)
                    {
                        _CameraOCRWatchlistModel.DisplaySelectedCamera(false);
                    }
                }
                else
                {
                    // With no selection the form is reset, the camera count is zeroed, and
                    // IsChangedData is set to true, which also blocks switching servers until Save
                    // or Cancel.
                    DeselectAllFeatureItem(item, true);
                    IsEnableFeatureItem = false;
                    if (_CameraOCRWatchlistModel != null)
                    {
                        _CameraOCRWatchlistModel.TotalCameraSelected = 0;
                    }
                    IsChangedData = true;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Releases the memory object.
        /// </summary>
        private void ReleaseMemoryObject()
        {
            // Disposes through the property so bindings are told it is gone. In Dispose,
            // RemoveHandleFeatureItem has normally already cleared it.
            if (CameraOCRWatchlistModel != null)
            {
                CameraOCRWatchlistModel.Dispose();
                CameraOCRWatchlistModel = null;
            }
        }

        /// <summary>
        /// Chooses the saved snapshot on cancel or the working cache otherwise, and replaces the
        /// visible items with copies of that list. If the server has no entry, the visible list
        /// stays as it is. The camera picker is then rebuilt from the host's model and the host is
        /// notified.
        /// </summary>
        private void OnServerItemSelectionChanged(string serverName, bool isCancelData = false)
        {
            try
            {
                if (string.IsNullOrEmpty(serverName))
                {
                    return;
                }
                // update OCR local cached
                List<OCRWatchListItem> ocrWatchlist = null;
                if (isCancelData)
                {
                    if (_SavedOCRWatchlistByServer != null && _SavedOCRWatchlistByServer.ContainsKey(serverName))
                    {
                        _SavedOCRWatchlistByServer.TryGetValue(serverName, out ocrWatchlist);
                    }
                    // On cancel a blank item is selected and the form is reset to defaults, so
                    // nothing from the discarded edit stays in the form fields.
                    OCRWatchListItemSelected = new OCRWatchListItem();
                    DeselectAllFeatureItem(OCRWatchListItemSelected);
                    _IsClickCancel = false;
                }
                else
                {
                    if (_OCRWatchlistByServer != null && _OCRWatchlistByServer.ContainsKey(serverName))
                    {
                        _OCRWatchlistByServer.TryGetValue(serverName, out ocrWatchlist);
                    }
                }
                if (ocrWatchlist != null)
                {
                    OCRWatchListItems.Clear();
                    foreach (var item in ocrWatchlist)
                    {
                        OCRWatchListItem itemClone = (OCRWatchListItem)Utilities.DeepCopy(item);
                        OCRWatchListItems.Add(itemClone);
                    }
                    IsChangedData = false;
                }
                CameraSearchViewModel cameraSearchModel = null;
                OnHandleGetCameraSearchViewModel?.Invoke(ref cameraSearchModel);
                InitializeCameraSearchSupportLPR(cameraSearchModel, serverName);
                OnHandleUpdateCameraSearchDataContext?.Invoke();
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Cancels the data changed.
        /// </summary>
        public void CancelDataChanged()
        {
            // Sets the cancel flag before IsChangedData is cleared, and drops all pending deletes
            // so removed items come back from the snapshot.
            _IsClickCancel = true;
            IsChangedData = false;
            if (_DeleteLOCRWatchListDataItems != null)
            {
                _DeleteLOCRWatchListDataItems.Clear();
            }
            if (_SavedOCRWatchlistByServer != null && !string.IsNullOrEmpty(AIServerSelectedItem))
            {
                List<OCRWatchListItem> listSavedLPRWatchlist = new List<OCRWatchListItem>();
                _SavedOCRWatchlistByServer.TryGetValue(AIServerSelectedItem, out listSavedLPRWatchlist);
                if (OCRWatchListItemSelected != null && listSavedLPRWatchlist != null)
                {
                    // Outside local mode the selection is pointed at the saved version with the
                    // same id. The reload below then replaces it with a blank item.
                    if (!DraroDexFactory.IsLocalMode)
                    {
                        var item = listSavedLPRWatchlist.FirstOrDefault(a => a.MatchingListID.Equals(OCRWatchListItemSelected.MatchingListID));
                        if (item != null)
                        {
                            OCRWatchListItemSelected = item;
                        }
                    }
                }
                foreach (var item in _SavedOCRWatchlistByServer)
                {
                    if (item.Key.Equals(AIServerSelectedItem))
                    {
                        // Removes snapshot entries that have no name or no id, so unsaved
                        // additions do not come back.
                        item.Value.RemoveAll(a => string.IsNullOrEmpty(a.MatchingListName) || string.IsNullOrEmpty(a.MatchingListID));
                    }
                }
                if (_OCRAttributeS != null)
                {
                    _OCRAttributeS.Clear();
                }
                // Clears the whole attribute cache for all items, not just the current server's.
                if (_OCRAttributeItems != null)
                {
                    _OCRAttributeItems.Clear();
                }
                OnServerItemSelectionChanged(AIServerSelectedItem, _IsClickCancel);
            }
        }
        /// <summary>
        /// Searches the watch list filter.
        /// </summary>
        /// <param name="inputText">The input text.</param>
        private void SearchWatchListFilter(string inputText)
        {
            if (OCRWatchListItems != null && inputText != null)
            {
                foreach (OCRWatchListItem item in OCRWatchListItems)
                {
                    // Matching is a trimmed, case-insensitive substring test on the watchlist
                    // name.
                    if (item.MatchingListName.Trim().ToLower().Contains(inputText.Trim().ToLower()))
                    {
                        item.IsVisibled = true;
                    }
                    else
                    {
                        item.IsVisibled = false;
                    }
                }
            }
        }
        /// <summary>
        /// Gets the groups.
        /// </summary>
        public void GetGroups()
        {
            // Fetches the current server's groups, through the proxy or directly, and replaces
            // Groups with them sorted by name. With no server, no result or no groups, Groups
            // becomes empty. SelectedGroup is not touched here.
            if (!string.IsNullOrEmpty(AIServerSelectedItem))
            {
                LPRGroupGetResponse result = null;
                Guid msgId = Guid.NewGuid();
                if (Utilities.GetNetworkCommunicationMode() == (int)Constants.NetworkCommunicationMode.Proxy)
                {
                    iAGMessage message = new iAGMessage
                    {
                        MessageId = msgId,
                        ApiName = "GetLPRGroup",
                        ServerName = AIServerSelectedItem,
                        AppType = Constants.SystemType.Genesis.ToString()
                    };
                    DraroDexFactory.DraroDexMessage.Add(message);
                    DraroDexFactory.SendRequestTo3rdServerCB(message);
                    Utilities.WaitForReceiveRespone(message, 30);
                    var reponseMessage = Utilities.GetProgressingMessage(msgId);
                    if (reponseMessage != null && reponseMessage.Response != null)
                    {
                        result = JsonConvert.DeserializeObject<LPRGroupGetResponse>(reponseMessage.Response.ToString());
                        DraroDexFactory.DraroDexMessage.Remove(message);
                    }
                }
                else
                {
                    result = RequestApi.GetInstance().GetLPRGroup(Constants.SystemType.Genesis.ToString(), AIServerSelectedItem);
                }

                List<OCRItem> lstGroups = new List<OCRItem>();
                if (result != null)
                {
                    foreach (var LPRGroupItem in result.ResultBody.LPRGroups)
                    {
                        OCRItem item = new OCRItem
                        {
                            DisplayText = (!string.IsNullOrEmpty(LPRGroupItem.GroupName)) ? LPRGroupItem.GroupName : string.Empty,
                            ValueText = LPRGroupItem.GroupName
                        };
                        lstGroups.Add(item);
                    }
                }
                if (lstGroups.Any())
                {
                    Groups = new ObservableCollection<OCRItem>(lstGroups.OrderBy(x => x.DisplayText).ToList());
                }
                else
                {
                    Groups = new ObservableCollection<OCRItem>();
                }
            }
            else
            {
                Groups = new ObservableCollection<OCRItem>();
            }
        }
        /// <summary>
        /// Watchlist names the preview key down.
        /// </summary>
        /// <param name="param">The parameter.</param>
        private void WatchlistName_PreviewKeyDown(object param)
        {
            // Removes leading spaces from the name box as keys are pressed. The parameter must be
            // an ObjectEventParameter wrapping a TextBox, otherwise the casts throw.
            var textbox = (TextBox)((ObjectEventParameter)param).Param;
            if (textbox != null)
            {
                var strValue = textbox.Text;
                if (!string.IsNullOrEmpty(strValue))
                {
                    textbox.Text = strValue.TrimStart();
                }
            }
        }

        /// <summary>
        /// Clears all filter.
        /// </summary>
        private void ClearAllFilter()
        {
            if (OCRWatchListItemSelected != null)
            {
                DeselectAllFeatureItem(OCRWatchListItemSelected);
            }
        }
        /// <summary>
        /// Deletes the watchlist item.
        /// </summary>
        /// <param name="sender">The sender.</param>
        private void DeleteWatchlistItem(object sender)
        {
            // The sender is the context menu item, and its DataContext is the row's watchlist
            // item.
            var menuItem = (MenuItem)sender;
            if (menuItem != null)
            {
                var dataItem = (OCRWatchListItem)menuItem.DataContext;
                if (dataItem != null)
                {
                    RemoveLPRWachlistItem(dataItem);
                }
            }
        }
        /// <summary>
        /// Copies the watchlist item.
        /// </summary>
        /// <param name="sender">The sender.</param>
        private void CopyWatchlistItem(object sender)
        {
            var menuItem = (MenuItem)sender;
            if (menuItem != null)
            {
                var dataItem = (OCRWatchListItem)menuItem.DataContext;
                if (dataItem != null)
                {
                    AddOrCopyWatchListItem(dataItem);
                }
            }
        }
        #region IDisposable Support
        /// <summary>
        /// To detect redundant calls
        /// </summary>
        private bool _DisposedValue;

        /// <summary>
        /// This code added to correctly implement the disposable pattern.
        /// </summary>
        /// <param name="disposing">If set to <c>true</c> [disposing].</param>
        protected virtual void Dispose(bool disposing)
        {
            // Disposes every visible item and the selection, clears the form fields, removes the
            // camera handlers, and disposes the camera model. It runs once, because _DisposedValue
            // is set at the end.
            if (!_DisposedValue)
            {
                if (disposing)
                {
                    if (OCRWatchListItems != null)
                    {
                        foreach (OCRWatchListItem item in OCRWatchListItems)
                        {
                            item.Dispose();
                        }
                        OCRWatchListItems.Clear();
                        OCRWatchListItems = null;
                    }
                    if (OCRWatchListItemSelected != null)
                    {
                        OCRWatchListItemSelected.Dispose();
                        OCRWatchListItemSelected = null;
                    }
                    // By this point the selection is null, so these setters copy nothing into an
                    // item.
                    WatchlistName = null;
                    ExpiredDate = null;
                    Remarks = null;
                    // Handlers are removed before the model is released, because
                    // RemoveHandleFeatureItem needs the model's camera lists to unhook them.
                    RemoveHandleFeatureItem();
                    ReleaseMemoryObject();
                }
            }
            _DisposedValue = true;
        }

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public void Dispose()
        {
            // Do not change this code.  Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
        }
        #endregion
    }
}
