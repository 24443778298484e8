/*
 * Keeps the list of registered OCR codes for one chosen AI server and lets the user search, sort,
 * add, edit, import from CSV and delete them. Choosing a server through AIServerSelectedItem
 * reloads that server's groups and rebuilds a copy of the host's camera search model. Searches and
 * sorts run on two BackgroundWorkers that refill LicensePlateItems in pages of 100, adding each
 * row through the UI dispatcher; their completion handlers turn the grid back on. Every server
 * call either posts an iAGMessage to the shared DraroDexMessage list and waits for its reply, or
 * calls RequestApi directly, depending on the network mode. Check state lives on each item, and
 * HeaderItems[0].IsEnableLinkDelete together with SelectedMode follows it.
 */
using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.Common.CSVHelper;
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Domain.Request.Common;
using DraroDex.Plugins.OSS.Domain.Request.LicensePlateRequest;
using DraroDex.Plugins.OSS.Domain.Response.Common;
using DraroDex.Plugins.OSS.Domain.Response.LicensePlateResponse;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.Models.Class;
using DraroDex.Plugins.OSS.Models.Class.OCR;
using DraroDex.Plugins.OSS.Properties;
using DraroDex.Plugins.OSS.ViewModels.CameraSearch;
using DraroDex.Plugins.OSS.Views;
using DraroDex.Plugins.OSS.Views.UserControls;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using static DraroDex.Plugins.OSS.Common.Constants;

namespace DraroDex.Plugins.OSS.ViewModels
{
    /// <summary>
    /// Every request reads CodeAppType, and so do the group and camera lookups. A subclass that
    /// overrides it, or overrides GetLicensePlateRequest or CreateBodyContentRequest, therefore
    /// changes the app type and the body of each call this class makes.
    /// </summary>
    public class OCRCodeListViewModel : ViewModelBase
    {
        /// <summary>
        /// Runs one server search at a time. GetLicensePlateFromServer passes a CancellationToken
        /// as the worker argument, and DoWork hands that token on to FillDataToList, where it can
        /// stop the remaining pages.
        /// </summary>
        BackgroundWorker _BackgroundWorkerSearch;
        /// <summary>
        /// Refills the grid in sorted order. Its argument is the list given to
        /// LicensePlateSortData: index 0 holds the CancellationToken, 1 the DataGridColumn, 2 the
        /// items (already sorted when the worker starts) and 4 the delete-link flag to restore.
        /// </summary>
        BackgroundWorker _BackgroundWorkerSortData;
        public ICommand SaveCommand { get; set; }
        public ICommand CloseCodeEditCommand { get; set; }
        public ICommand CancelCommand { get; set; }
        public bool IsCancelSearchRequest { get; set; }
        private CancellationTokenSource _CancellationTokenSource;
        /// <summary>
        /// When this is set, RefreshGroupData subscribes OCRGroups_DataChanged to its
        /// OCRGroupsChanged event. Group edits made in that view then reach this list's filter
        /// groups.
        /// </summary>
        public OCRGroupViewModel GroupViewModel;
        /// <summary>
        /// Raised after a new server's groups and camera copy are ready, so the host can rebind
        /// views to the rebuilt CameraOCRWatchlistModel.
        /// </summary>
        public event Action OnHandleUpdateCameraSearchDataContext;
        /// <summary>
        /// The host fills the ref argument with its current camera search model. If no handler is
        /// attached, or the handler leaves the argument null, InitializeCameraSearchSupportOCR
        /// returns at once and the camera list is not rebuilt.
        /// </summary>
        public event OnHandleGetCameraSearchViewModelEventHandler OnHandleGetCameraSearchViewModel;
        /// <summary>
        /// Relays every group change to listeners, including changes for servers other than the one
        /// selected, after this list has updated its own filter groups.
        /// </summary>
        public event NotifyGetGroups EventLPRGroupChanged;
        /// <summary>
        /// Forwards each row check change once the header delete link and SelectedMode have been
        /// updated from it.
        /// </summary>
        public event NotifyLicensePlateChecked LicensePlateItemChecked;

        #region Fields
        private string _FilterButtonText;
        private string _OCRFilterTip;
        private string _OCRCodeTitle;
        private string _OCRAddNewButtonContent;

        private string _RegisteredOCRWatchlistTitle;
        private string _RegisteredOCRWatchlistFooter;
        private ObservableCollection<LicensePlateItem> _HeaderItems;
        private ObservableCollection<LicensePlateItem> _LicensePlateItems;
        private LicensePlateItem _OCRCodeItemSelected;
        private LicensePlateItem _LicensePlateItemOld;
        private FilterLicensePlateViewModel _FilterLicensePlateVM;
        private CameraSearchViewModel _CameraOCRWatchlistModel;
        private bool _IsChangedData;
        private ObservableCollection<string> _MultiAIServerList;
        private string _AIServerSelectedItem;
        private DataItem _SelectedGroupFilter;
        private bool _IsOpenChoicePopup;
        private bool _IsOpenSettingPopup;
        private bool _IsNotSingleCheck;
        /// <summary>
        /// Starts as DeselectAll, so a new list opens with nothing checked.
        /// </summary>
        private string _SelectedMode = Properties.Resources.DeselectAll;
        private ObservableCollection<DataItem> _Groups = new ObservableCollection<DataItem>();
        private DataItem _SelectedGroup;
        private LPRGroupViewModel _lprGroupManageVM;
        private bool _IsImporting;
        private string _OCRCodeCSVFile;
        /// <summary>
        /// Stays collapsed until a search returns at least one row. BackgroundWorkerSearch_DoWork
        /// switches it together with the request kept for CSV export.
        /// </summary>
        private Visibility _IsActiveExportCSV = Visibility.Collapsed;
        private double _GridResultOpacity;
        private bool _GridResultEnable;
        private int _LoadedCount;
        private int _TotalCount;
        private bool _IsLoaded = true;
        private bool _IsLicensePlateListScreen = true;
        private bool _IsNotPopup = true;
        private string _RegistrationPlateTitle;
        private bool _IsEnableFeatureItem;
        private bool _IsNewRegistration = true;
        private DataGridColumn _CurrentSortColumn;
        private bool _IsOCRCodeListScreen = true;
        private bool IsCheckedChangeData = true;
        private LicensePlateItem _OCRCodeItemOld;
        #endregion

        #region Properties
        public string FilterButtonText
        {
            get
            {
                return this._FilterButtonText;
            }
            set
            {
                this._FilterButtonText = value;
                OnPropertyChanged("FilterButtonText");
            }
        }

        public string OCRFilterTip
        {
            get
            {
                return this._OCRFilterTip;
            }
            set
            {
                this._OCRFilterTip = value;
                OnPropertyChanged("OCRFilterTip");
            }
        }

        public string OCRCodeTitle
        {
            get
            {
                return this._OCRCodeTitle;
            }
            set
            {
                this._OCRCodeTitle = value;
                OnPropertyChanged("OCRCodeTitle");
            }
        }

        public string OCRAddNewButtonContent
        {
            get
            {
                return this._OCRAddNewButtonContent;
            }
            set
            {
                this._OCRAddNewButtonContent = value;
                OnPropertyChanged("OCRAddNewButtonContent");
            }
        }

        public string RegisteredOCRWatchlistTitle
        {
            get
            {
                return this._RegisteredOCRWatchlistTitle;
            }
            set
            {
                this._RegisteredOCRWatchlistTitle = value;
                OnPropertyChanged("RegisteredOCRWatchlistTitle");
            }
        }

        public string RegisteredOCRWatchlistFooter
        {
            get
            {
                return this._RegisteredOCRWatchlistFooter;
            }
            set
            {
                this._RegisteredOCRWatchlistFooter = value;
                OnPropertyChanged("RegisteredOCRWatchlistFooter");
            }
        }

        public ObservableCollection<LicensePlateItem> HeaderItems
        {
            get
            {
                return this._HeaderItems;
            }
            set
            {
                this._HeaderItems = value;
                OnPropertyChanged("HeaderItems");
            }
        }

        /// <summary>
        /// Get LicensePlateItems based on filter set by users.
        /// </summary>
        public ObservableCollection<LicensePlateItem> LicensePlateItems
        {
            get
            {
                return this._LicensePlateItems;
            }
            set
            {
                this._LicensePlateItems = value;
                OnPropertyChanged("LicensePlateItems");
            }
        }

        /// <summary>
        /// view model properties after updating or adding a new watchlist number 
        /// </summary>
        public LicensePlateItem OCRCodeItemSelected
        {
            get
            {
                return this._OCRCodeItemSelected;
            }
            // Each assignment recomputes the header row's delete link from the items' IsChecked
            // flags. This keeps the link correct after an item is replaced, for example after a
            // save or a cancel.
            set
            {
                this._OCRCodeItemSelected = value;
                OnPropertyChanged("OCRCodeItemSelected");

                if (HeaderItems != null && HeaderItems.Any()
                    && LicensePlateItems != null)
                {
                    HeaderItems[0].IsEnableLinkDelete = LicensePlateItems.Any(x => x.IsChecked);
                }
            }
        }


        public LicensePlateItem LicensePlateItemOld
        {
            get
            {
                return this._LicensePlateItemOld;
            }
            set
            {
                this._LicensePlateItemOld = value;
                OnPropertyChanged("LicensePlateItemOld");
            }
        }

        /// <summary>
        /// User support filter data from server
        /// </summary>
        public FilterLicensePlateViewModel FilterLicensePlateVM
        {
            get
            {
                return this._FilterLicensePlateVM;
            }
            set
            {
                this._FilterLicensePlateVM = value;
                OnPropertyChanged("FilterLicensePlateVM");
            }
        }

        /// <summary>
        /// Show camera supported list to select cameras
        /// </summary>
        public CameraSearchViewModel CameraOCRWatchlistModel
        {
            get
            {
                return this._CameraOCRWatchlistModel;
            }
            set
            {
                this._CameraOCRWatchlistModel = value;
                OnPropertyChanged("CameraOCRWatchlistModel");
            }
        }

        public bool IsChangedData
        {
            get
            {
                return this._IsChangedData;
            }
            // Setting true marks the selected item as Edit only when it already has a PlateListID,
            // meaning it exists on the server. A new item keeps its current ModifiedTextType, such
            // as AddNew, so SaveDataChanged still sends it as an add and not as an update.
            set
            {
                this._IsChangedData = value;
                if (_IsChangedData && OCRCodeItemSelected != null
                    && !String.IsNullOrEmpty(OCRCodeItemSelected.PlateListID))
                {
                    OCRCodeItemSelected.ModifiedTextType = Constants.ModifiedType.Edit.ToString();
                }
                OnPropertyChanged("IsChangedData");
            }
        }

        public ObservableCollection<string> MultiAIServerList
        {
            get
            {
                return this._MultiAIServerList;
            }
            set
            {
                this._MultiAIServerList = value;
                OnPropertyChanged("MultiAIServerList");
            }
        }

        public string AIServerSelectedItem
        {
            get
            {
                return this._AIServerSelectedItem;
            }
            // OnServerItemSelectionChanged runs on every assignment, even when the same server is
            // set again, so each assignment reloads groups and the camera copy. Setting null or an
            // empty string returns there without doing anything, and Dispose relies on that.
            set
            {
                this._AIServerSelectedItem = value;
                OnPropertyChanged("AIServerSelectedItem");
                OnServerItemSelectionChanged(this._AIServerSelectedItem);
            }
        }

        public DataItem SelectedGroupFilter
        {
            get
            {
                return this._SelectedGroupFilter;
            }
            set
            {
                this._SelectedGroupFilter = value;
                OnPropertyChanged("SelectedGroupFilter");
            }
        }

        public bool IsOpenChoicePopup
        {
            get
            {
                return this._IsOpenChoicePopup;
            }
            set
            {
                this._IsOpenChoicePopup = value;
                OnPropertyChanged("IsOpenChoicePopup");
            }
        }

        public bool IsOpenSettingPopup
        {
            get
            {
                return this._IsOpenSettingPopup;
            }
            set
            {
                this._IsOpenSettingPopup = value;
                OnPropertyChanged("IsOpenSettingPopup");
            }
        }

        public bool IsNotSingleCheck
        {
            get
            {
                return this._IsNotSingleCheck;
            }
            set
            {
                this._IsNotSingleCheck = value;
                OnPropertyChanged("IsNotSingleCheck");
            }
        }

        public string SelectedMode
        {
            get
            {
                return this._SelectedMode;
            }
            // The setter pushes the mode onto items only when IsNotSingleCheck is false, meaning
            // the value came from the select-all popup. When LicensePlateItem_Checked sets it with
            // IsNotSingleCheck true, the items already hold their state, and the setter only
            // closes the popup and refreshes the link. Example: picking SelectAll on three rows
            // checks all three and enables the delete link.
            set
            {
                this._SelectedMode = value;
                OnPropertyChanged("SelectedMode");
                if (!_IsNotSingleCheck)
                {
                    if(LicensePlateItems!= null && LicensePlateItems.Any()
                        && value != null)
                    {
                        foreach (var item in LicensePlateItems)
                        {
                            if (this._SelectedMode == Properties.Resources.SelectAll)
                            {
                                item.IsChecked = true;
                            }
                            else if (this._SelectedMode == Properties.Resources.DeselectAll)
                            {
                                item.IsChecked = false;
                            }
                        }
                    }
                    else if (LicensePlateItems != null)
                    {
                        foreach (var item in LicensePlateItems)
                        {
                            item.IsChecked = false;
                        }
                    }

                }

                // Every assignment closes the choice popup, including ones that come from item
                // check events.
                this.IsOpenChoicePopup = false;
                if (HeaderItems != null && HeaderItems.Any()
                    && LicensePlateItems != null)
                {
                    HeaderItems[0].IsEnableLinkDelete = LicensePlateItems.Any(x => x.IsChecked);
                }
            }
        }

        public ObservableCollection<DataItem> Groups
        {
            get
            {
                return this._Groups;
            }
            set
            {
                this._Groups = value;
                OnPropertyChanged("Groups");
            }
        }

        public DataItem SelectedGroup
        {
            get
            {
                return this._SelectedGroup;
            }
            // Copies the group's display text, not its ValueText id, onto the selected item, so
            // items hold group names. Setting null clears the item's group. RefreshGroupData
            // depends on this to clear a group that no longer exists on the server.
            set
            {
                this._SelectedGroup = value;
                OnPropertyChanged("SelectedGroup");

                if (OCRCodeItemSelected != null)
                {
                    if (value != null)
                    {
                        OCRCodeItemSelected.GroupName = _SelectedGroup.DisplayText;
                    }
                    else
                    {
                        OCRCodeItemSelected.GroupName = null;
                    }
                }
            }
        }

        /// <summary>
        /// create viewmodel to get groups from server
        /// </summary>   
        public LPRGroupViewModel LPRGroupManageVM
        {
            get
            {
                return this._lprGroupManageVM;
            }
            set
            {
                this._lprGroupManageVM = value;
                OnPropertyChanged("LPRGroupManageVM");
            }
        }

        public bool IsSliderValueChanged { get; set; }

        public bool IsImporting
        {
            get
            {
                return this._IsImporting;
            }
            set
            {
                this._IsImporting = value;
                OnPropertyChanged("IsImporting");
            }
        }

        public string OCRCodeCSVFile
        {
            get
            {
                return this._OCRCodeCSVFile;
            }
            set
            {
                this._OCRCodeCSVFile = value;
                OnPropertyChanged("OCRCodeCSVFile");
            }
        }

        public Visibility IsActiveExportCSV
        {
            get
            {
                return this._IsActiveExportCSV;
            }
            set
            {
                this._IsActiveExportCSV = value;
                OnPropertyChanged("IsActiveExportCSV");
            }
        }

        public bool IsLoaded
        {
            get
            {
                return this._IsLoaded;
            }
            // While a worker loads, false disables the grid and dims it to half opacity, and true
            // restores full opacity. Both workers set false at the start and their completion
            // handlers set true.
            set
            {
                this._IsLoaded = value;
                this.GridResultEnable = value;
                if (value)
                {
                    GridResultOpacity = 1.0d;
                }
                else
                {
                    GridResultOpacity = 0.5d;
                }
                OnPropertyChanged("IsLoaded");
                OnPropertyChanged("GridResultEnable");
                OnPropertyChanged("GridResultOpacity");

            }
        }

        public double GridResultOpacity
        {
            get
            {
                return this._GridResultOpacity;
            }
            set
            {
                this._GridResultOpacity = value;
                OnPropertyChanged("GridResultOpacity");
            }
        }

        public bool GridResultEnable
        {
            get
            {
                return this._GridResultEnable;
            }
            set
            {
                this._GridResultEnable = value;
                OnPropertyChanged("GridResultEnable");
            }
        }

        public int LoadedCount
        {
            get
            {
                return this._LoadedCount;
            }
            set
            {
                this._LoadedCount = value;
                OnPropertyChanged("LoadedCount");
            }
        }

        public int TotalCount
        {
            get
            {
                return this._TotalCount;
            }
            set
            {
                this._TotalCount = value;
                OnPropertyChanged("TotalCount");
            }
        }

        public bool IsLicensePlateListScreen
        {
            get
            {
                return this._IsLicensePlateListScreen;
            }
            set
            {
                this._IsLicensePlateListScreen = value;
                OnPropertyChanged("IsLicensePlateListScreen");
            }
        }

        public bool IsNotPopup
        {
            get
            {
                return this._IsNotPopup;
            }
            set
            {
                this._IsNotPopup = value;
                OnPropertyChanged("IsNotPopup");
            }
        }

        public string RegistrationPlateTitle
        {
            get
            {
                return this._RegistrationPlateTitle;
            }
            set
            {
                this._RegistrationPlateTitle = value;
                OnPropertyChanged("RegistrationPlateTitle");
            }
        }

        public bool IsEnableFeatureItem
        {
            get
            {
                return this._IsEnableFeatureItem;
            }
            set
            {
                this._IsEnableFeatureItem = value;
                OnPropertyChanged("IsEnableFeatureItem");
            }
        }

        public bool IsNewRegistration
        {
            get
            {
                return this._IsNewRegistration;
            }
            set
            {
                this._IsNewRegistration = value;
                OnPropertyChanged("IsNewRegistration");
            }
        }

        public DataGridColumn CurrentSortColumn
        {
            get
            {
                return this._CurrentSortColumn;
            }
            set
            {
                this._CurrentSortColumn = value;
                OnPropertyChanged("CurrentSortColumn");
            }
        }

        public bool IsOCRCodeListScreen
        {
            get
            {
                return this._IsOCRCodeListScreen;
            }
            set
            {
                this._IsOCRCodeListScreen = value;
                OnPropertyChanged("IsOCRCodeListScreen");
            }
        }

        public LicensePlateItem OCRCodeItemOld
        {
            get
            {
                return this._OCRCodeItemOld;
            }
            set
            {
                this._OCRCodeItemOld = value;
                OnPropertyChanged("OCRCodeItemOld");
            }
        }
        #endregion

        #region Constructor
        /// <summary>The app type of the codes this list reads and writes on the licence-plate routes.</summary>
        protected virtual SystemType CodeAppType => SystemType.Genesis;

        /// <summary>
        /// Only this constructor creates the collections, titles, workers and commands. The
        /// parameterless one leaves all of them unset.
        /// </summary>
        public OCRCodeListViewModel(List<string> serverList)
        {
            if (_LicensePlateItems == null)
            {
                _LicensePlateItems = new ObservableCollection<LicensePlateItem>();
            }

            if (_HeaderItems == null)
            {
                _HeaderItems = new ObservableCollection<LicensePlateItem>();
            }

            if (_MultiAIServerList == null)
            {
                _MultiAIServerList = new ObservableCollection<string>();
            }

            if (serverList != null)
            {
                // A supplied server list replaces the empty default. A null list leaves
                // MultiAIServerList empty, and OpenDefaultAIServerSelected then accepts no server.
                _MultiAIServerList = new ObservableCollection<string>(serverList);
            }

            // All titles are built from the current user's display name for the code, so
            // DraroDexFactory.CurrentUser must be set before construction.
            OCRFilterTip = string.Format(Properties.Resources.OCRFilterTip, DraroDexFactory.CurrentUser.OCRCodeDisplayName);
            OCRAddNewButtonContent = string.Format(Properties.Resources.RegistrationPlateTitle, DraroDexFactory.CurrentUser.OCRCodeDisplayName);
            FilterLicensePlateVM = new FilterLicensePlateViewModel();
            OCRCodeTitle = DraroDexFactory.CurrentUser.OCRCodeDisplayName;
            RegistrationPlateTitle = string.Format(Properties.Resources.RegistrationPlateTitle, OCRCodeTitle);
            RegisteredOCRWatchlistTitle = string.Format(Properties.Resources.RegisteredOCRWatchlistTitle, OCRCodeTitle);
            RegisteredOCRWatchlistFooter = string.Format(Properties.Resources.RegisteredOCRWatchlistFooter, OCRCodeTitle);

            // The completion handlers set IsLoaded and FilterButtonText directly without the
            // dispatcher. When RunWorkerAsync is called from the UI thread, BackgroundWorker
            // raises RunWorkerCompleted on that thread.
            _BackgroundWorkerSearch = new BackgroundWorker();
            _BackgroundWorkerSearch.WorkerSupportsCancellation = true;
            _BackgroundWorkerSearch.DoWork += new DoWorkEventHandler(BackgroundWorkerSearch_DoWork);
            _BackgroundWorkerSearch.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BackgroundWorkerSearch_RunWorkerCompleted);

            _BackgroundWorkerSortData = new BackgroundWorker();
            _BackgroundWorkerSortData.WorkerSupportsCancellation = true;
            _BackgroundWorkerSortData.DoWork += new DoWorkEventHandler(BackgroundWorkerSort_InProgress);
            _BackgroundWorkerSortData.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BackgroundWorkerSort_WorkerCompleted);




            // Always executable. The parameter is the edit control, which SaveOCRCode removes from
            // its parent Grid when no edit window is open.
            SaveCommand = new RelayCommand<object>(
            (param) =>
            {
                return true;
            },
           (param) =>
           {
               SaveOCRCode(param);
           }
            );

            // Always executable. CancelUC rolls back the edit before closing the window or
            // control, using the parameter in the same way as SaveCommand.
            CancelCommand = new RelayCommand<object>(
           (param) =>
           {
               return true;
           },
          (param) =>
          {
              CancelUC(param);
          }
           );

            // Adds the header placeholder row that the delete-link logic reads as HeaderItems[0].
            InitData();
        }

        /// <summary>
        /// Resets the edit flags and adds a placeholder header item. Every check and sort path
        /// reads only index 0 of HeaderItems, so calling this again only appends unused entries.
        /// </summary>
        public void InitData()
        {
            this.IsChangedData = false;
            this.IsEnableFeatureItem = false;
            this.IsNewRegistration = false;
            HeaderItems.Add(new LicensePlateItem());
        }

        /// <summary>
        /// Leaves the workers, commands, collections and titles null. Searching, sorting and saving
        /// need the constructor that takes a server list.
        /// </summary>
        public OCRCodeListViewModel()
        {

        }
        #endregion
        /// <summary>
        /// Rebuilds the filter groups only when the change belongs to the selected server. The new
        /// group items are sorted by display name. New DataItem objects never equal the old ones,
        /// so the previous filter is found again by DisplayText. Example: with "Staff" selected, a
        /// reload that still has "Staff" keeps it selected; if "Staff" is gone, SelectedGroupFilter
        /// keeps the old object.
        /// </summary>
        public void OCRGroups_DataChanged(ObservableCollection<OCRGroupItem> data, string serverName)
        {
            DataItem preGroupSelected = this.SelectedGroupFilter;
            if (AIServerSelectedItem != null
               && AIServerSelectedItem.Equals(serverName)
               && data != null)
            {
                List<DataItem> lstGroup = new List<DataItem>();
                foreach (OCRGroupItem item in data)
                {
                    lstGroup.Add(new DataItem { DisplayText = item.GroupName, ValueText = item.GroupId });
                }
                lstGroup = lstGroup.OrderBy(x => x.DisplayText).ToList();
                FilterLicensePlateVM.Groups = new ObservableCollection<DataItem>(lstGroup);
                if(preGroupSelected!= null)
                {
                    DataItem group = FilterLicensePlateVM.Groups.FirstOrDefault(x => x.DisplayText.Equals(preGroupSelected.DisplayText));
                    if(group != null)
                    {
                        SelectedGroupFilter = group;
                    }
                }

            }
            // The event fires whatever the server or the data, so listeners also see changes for
            // servers that are not selected and changes with null data.
            EventLPRGroupChanged?.Invoke(data, serverName);
        }

        /// <summary>
        /// Called from each row's LicensePlateItemChecked event. Checking always enables the delete
        /// link. With IsNotSingleCheck set, SelectedMode becomes SelectAll once no row is left
        /// unchecked and null otherwise. Unchecking does the mirror image with DeselectAll.
        /// Example: three rows, two checked, check the third, so no unchecked row remains and the
        /// mode becomes SelectAll. The setter does not touch the rows here, because
        /// IsNotSingleCheck is true.
        /// </summary>
        public void LicensePlateItem_Checked(bool isChecked)
        {
            if (HeaderItems == null || !HeaderItems.Any())
            {
                return;
            }

            if (isChecked)
            {
                HeaderItems[0].IsEnableLinkDelete = true;

                if (IsNotSingleCheck)
                {
                    var isDeselectAll = LicensePlateItems.Any(x => !x.IsChecked);
                    SelectedMode = isDeselectAll ? null : Properties.Resources.SelectAll;
                }
            }
            else
            {
                HeaderItems[0].IsEnableLinkDelete = LicensePlateItems.Any(x => x.IsChecked);

                if (IsNotSingleCheck)
                {
                    var isDeselectAll = LicensePlateItems.Any(x => x.IsChecked);
                    SelectedMode = isDeselectAll ? null : Properties.Resources.DeselectAll;
                }

            }

            LicensePlateItemChecked?.Invoke(isChecked);
        }

        /// <summary>
        /// A name missing from MultiAIServerList is ignored, which leaves the current server,
        /// groups and cameras unchanged.
        /// </summary>
        public void OpenDefaultAIServerSelected(string serverName)
        {
            if (MultiAIServerList != null && MultiAIServerList.Count > 0
                && !string.IsNullOrEmpty(serverName)
                && MultiAIServerList.Contains(serverName))
            {
                this.AIServerSelectedItem = serverName;
            }
        }

        /// <summary>
        /// Works on a deep copy, so changes to the expansion, border, supported list and selection
        /// count stay out of the host's model. The copy is narrowed to cameras supported for the
        /// OCR watchlist, for this app type and this server, before the cameras are counted and the
        /// map is filtered. Both of those steps read the narrowed list.
        /// </summary>
        private void InitializeCameraSearchSupportOCR(CameraSearchViewModel cameraSearchModel, string serverName)
        {
            if (cameraSearchModel == null)
            {
                return;
            }

            CameraOCRWatchlistModel = (CameraSearchViewModel)Utilities.DeepCopy(cameraSearchModel);

            CameraOCRWatchlistModel.IsExpandMapContainer = false;
            CameraOCRWatchlistModel.CameraBorderthickness = FilterBorderThicknessStyle.Both;

            CameraOCRWatchlistModel.CreateCameraSupportedList(PluginWorkspaceType.OCRWatchlistMenu, CodeAppType, serverName);
            CameraOCRWatchlistModel.TotalCameraSelected = 0;

            List<CameraViewModel> lstCameraInfo = new List<CameraViewModel>();
            // Flattens the cameras of every server in the copy into one list. The same list gives
            // the count shown in the label and the camera ids kept on the map.
            foreach (var server in CameraOCRWatchlistModel.Servers)
            {
                foreach (var item in server.CameraInfo)
                {
                    lstCameraInfo.Add(item);
                }
            }
            // Example: twelve cameras across two servers give the AvailableCameras text followed
            // by "(12)".
            CameraOCRWatchlistModel.AvailableCameraText = string.Format("{0} ({1})", Properties.Resources.AvailableCameras, lstCameraInfo.Count);

            // Any change to a supported camera marks the edit as changed. Through IsChangedData,
            // an item that already exists on the server then switches to Edit.
            foreach (var item in CameraOCRWatchlistModel.SupportedCameraList)
            {
                item.OnHandleSupportedCameraChange += SupportedCameraItemChanged;
            }

            LoadMapItemByCamera(lstCameraInfo);

            CameraOCRWatchlistModel.DisplaySelectedCamera(true);
        }

        /// <summary>
        /// Keeps only map locations that contain at least one available camera, and adds each
        /// location once even if several of its cameras match. Example: location A holds cameras 1
        /// and 5, and only 5 is available, so A is kept once. A null location list is left as it
        /// is.
        /// </summary>
        private void LoadMapItemByCamera(List<CameraViewModel> lstCameraInfo)
        {
            if (CameraOCRWatchlistModel.MaplocationItemList != null)
            {
                List<MapItemViewModel> actualMapItemList = new List<MapItemViewModel>();

                foreach (var item in CameraOCRWatchlistModel.MaplocationItemList)
                {
                    foreach (var mapCameraItem in item.CameraItems)
                    {
                        if (!actualMapItemList.Any(a => a.MapItemID.Equals(item.MapItemID)))
                        {
                            var camera = lstCameraInfo.FirstOrDefault(a => a.CameraId.Equals(mapCameraItem.CameraId));
                            if (camera != null)
                            {
                                actualMapItemList.Add(item);
                            }
                        }
                    }
                }
                CameraOCRWatchlistModel.MaplocationItemList = new ObservableCollection<MapItemViewModel>(actualMapItemList);
            }
        }

        /// <summary>
        /// The handler subscribed in InitializeCameraSearchSupportOCR for changes to supported
        /// cameras.
        /// </summary>
        public void SupportedCameraItemChanged()
        {
            this.IsChangedData = true;
        }

        #region Searching event handler

        /// <summary>
        /// Starts the search worker with the token as its argument. When a search is already
        /// running, the call is dropped without queuing, and the current filter is read only when
        /// the running search builds its request.
        /// </summary>
        public void GetLicensePlateFromServer(CancellationToken token)
        {
            try
            {
                if (!_BackgroundWorkerSearch.IsBusy)
                {
                    _BackgroundWorkerSearch.RunWorkerAsync(token);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Builds the search filter from FilterLicensePlateVM. The plate number is trimmed and sent
        /// only when it is not blank. The expiry filter is added only when enabled and when the
        /// value's ToString output parses in the default date format; it is then converted from
        /// server time to UTC and written as "yyyy-MM-dd HH:mm". If the value does not parse, the
        /// request has no date. The group filter sends the display name.
        /// </summary>
        protected virtual GetLicensePlateRequest GetLicensePlateRequest()
        {
            GetLicensePlateRequest licensePlateRequest = new GetLicensePlateRequest();

            licensePlateRequest.AppType = CodeAppType.ToString().ToLower();

            if (!String.IsNullOrWhiteSpace(FilterLicensePlateVM.LicensePlateNumber))
            {
                licensePlateRequest.LicensePlateNumber = this.FilterLicensePlateVM.LicensePlateNumber.Trim();
            }

            if (this.FilterLicensePlateVM.SearchWithExpireDate)
            {
                DateTime expireDateBeforeConverting = new DateTime();

                if (FilterLicensePlateVM.ExpireDate != null)
                {
                    if (DateTime.TryParseExact(FilterLicensePlateVM.ExpireDate.ToString(), Utilities.GetDefaultDateFormat(), CultureInfo.InvariantCulture, DateTimeStyles.None, out expireDateBeforeConverting))
                    {
                        DateTime utcTime = Utilities.ConvertServerTimeToUTCTime(expireDateBeforeConverting);
                        licensePlateRequest.ExpireDate = utcTime.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
                    }
                }
            }

            if (SelectedGroupFilter != null)
            {
                licensePlateRequest.GroupName = SelectedGroupFilter.DisplayText;
            }


            return licensePlateRequest;
        }

        /// <summary>
        /// Shows the list after an import. It clears every filter so the full list comes back, and
        /// shows at most recordNumber rows, capped at 1000. Example: recordNumber 1500 becomes
        /// 1000; if the server returns 1200 rows, all 1200 are built but only the first 1000 are
        /// added, and LoadedCount and TotalCount both become 1000.
        /// </summary>
        public void DisplayOCRCodeListAfterImport(int recordNumber)
        {
            try
            {
                this.FilterLicensePlateVM.LicensePlateNumber = string.Empty;
                this.FilterLicensePlateVM.SearchWithExpireDate = false;
                this.SelectedGroupFilter = null;
                int numberItemDisplay = 0;
                int count = 0;

                recordNumber = recordNumber > 1000 ? 1000 : recordNumber;
                Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    IsLoaded = false;
                    FilterButtonText = Properties.Resources.Cancel;
                }));

                // Replacing the collection, instead of clearing it, drops old rows even when the
                // request below fails or no server is selected.
                LicensePlateItems = new ObservableCollection<LicensePlateItem>();

                if (string.IsNullOrEmpty(AIServerSelectedItem))
                {
                    return;
                }

                GetLicensePlateResponse apiResponse = null;
                Guid requestId = Guid.NewGuid();
                // In message-queue mode the request is queued with a new id. The code then waits
                // up to 30 (the unit the wait helper uses) for a reply, which is matched by that
                // id. The message is removed from DraroDexMessage only when a reply arrives.
                if (Utilities.GetNetworkCommunicationMode() == (int)SDK_Net_Comm_Mode.MESSAGE_QUEUE)
                {
                    var iAGMessage = new iAGMessage()
                    {
                        MessageId = requestId,
                        ApiName = "GetLicensePlateList",
                        Request = GetLicensePlateRequest(),
                        ServerName = AIServerSelectedItem
                    };

                    DraroDexFactory.DraroDexMessage.Add(iAGMessage);
                    DraroDexFactory.SendRequestTo3rdServerCB(iAGMessage);

                    Utilities.WaitForReceiveRespone(iAGMessage,30);

                    // The reply is looked up by requestId. A null result or one without a response
                    // leaves apiResponse null, which ends in the same empty-result message as a
                    // server with no rows.
                    var progresMessage = Utilities.GetProgressingMessage(requestId);

                    if (progresMessage != null && progresMessage.Response != null)
                    {
                        apiResponse = JsonConvert.DeserializeObject<GetLicensePlateResponse>((progresMessage.Response).ToString());
                        DraroDexFactory.DraroDexMessage.Remove(iAGMessage);
                    }    
                }
                else
                {
                    apiResponse = RequestApi.GetInstance().GetLicensePlateList(GetLicensePlateRequest(), AIServerSelectedItem);
                }

                // Expiry dates come as strings that are parsed with the invariant culture,
                // converted from UTC to server time and formatted in the default date format. A
                // missing or unparseable date leaves ExpireDate null, and IsExpiredDateItem
                // becomes false.
                if (apiResponse != null && apiResponse.ResultBody != null
                            && apiResponse.ResultBody.LicensePlateList != null)
                {
                    var watchLists = apiResponse.ResultBody.LicensePlateList;
                    foreach (LicensePlateDetailResponse watchList in watchLists)
                    {
                        LicensePlateItem plateItem = new LicensePlateItem();

                        plateItem.PlateListID = watchList.PlateListID;
                        plateItem.LicensePlateNumber = watchList.LicensePlateNumber;
                        plateItem.GroupName = watchList.GroupName;
                        plateItem.Remarks = watchList.Remarks;

                        DateTime dateTime;
                        if (!string.IsNullOrEmpty(watchList.ExpireDate)
                            && DateTime.TryParse(watchList.ExpireDate, CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTime))
                        {

                            plateItem.ExpireDate = Utilities.ConvertUTCTimeToServerTime(dateTime).ToString(Utilities.GetDefaultDateFormat(), CultureInfo.InvariantCulture);
                        }

                        plateItem.IsExpiredDateItem = (plateItem.ExpireDate != null);
                        plateItem.DeleteType = watchList.DeleteType;
                        plateItem.MultiAIServerName = AIServerSelectedItem;
                        CopyPlateListFields(watchList, plateItem);

                        // count goes up for every returned record, while numberItemDisplay goes up
                        // only for rows actually added. Both are compared on the UI thread,
                        // because each row's subscription and add run inside the dispatcher call.
                        Application.Current.Dispatcher.Invoke((Action)(() =>
                        {
                            plateItem.LicensePlateItemChecked += LicensePlateItem_Checked;
                            if(count < recordNumber)
                            {
                                numberItemDisplay++;
                                LicensePlateItems.Add(plateItem);
                            }

                        }));
                        count++;
                    }
                }

                //Access the number of matched records for the specified params.
                if (LicensePlateItems.Count == 0)
                {
                    // Shown on the UI thread whenever no row was added: when there is no reply, a
                    // null list, an empty list, or a recordNumber of 0.
                    Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        Utilities.ShowMessageBox(new MessageBoxView(Properties.Resources.TrySearchAgainMessage, Properties.Resources.LicensePlateTitle, Constants.MessageLayoutType.OKLayout));
                    }));
                }

                LoadedCount = numberItemDisplay;
                TotalCount = recordNumber > 1000 ? 1000 : recordNumber;
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                // Runs after every outcome, including the early return when no server is selected.
                Utilities.SetProcessWorkingSetSize(Utilities.GetCurrentProcess(), -1, -1);
            }

        }

        /// <summary>
        /// Runs on the worker thread. The counters and button text are reset through the dispatcher
        /// first, so the progress display starts at zero. With no server selected it returns before
        /// any request, and the completion handler still restores the grid. e.Result is true on
        /// success and false after a logged exception.
        /// </summary>
        private void BackgroundWorkerSearch_DoWork(object sender, DoWorkEventArgs e)
        {
            CancellationToken cancellationToken = (CancellationToken)e.Argument;
            try
            {

                Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    IsLoaded = false;
                    LoadedCount = 0;
                    TotalCount = 0;
                    FilterButtonText = Properties.Resources.Cancel;
                }));

                // The collection is replaced before the request, so a failed search leaves an
                // empty grid rather than the previous results.
                LicensePlateItems = new ObservableCollection<LicensePlateItem>();

                if (string.IsNullOrEmpty(AIServerSelectedItem))
                {
                    return;
                }

                GetLicensePlateResponse apiResponse = null;
                Guid requestId = Guid.NewGuid();
                if (Utilities.GetNetworkCommunicationMode() == (int)SDK_Net_Comm_Mode.MESSAGE_QUEUE)
                {
                    var iAGMessage = new iAGMessage()
                    {
                        MessageId = requestId,
                        ApiName = "GetLicensePlateList",
                        Request = GetLicensePlateRequest(),
                        ServerName = AIServerSelectedItem
                    };

                    DraroDexFactory.DraroDexMessage.Add(iAGMessage);
                    DraroDexFactory.SendRequestTo3rdServerCB(iAGMessage);

                    Utilities.WaitForReceiveRespone(iAGMessage,30);

                    var progresMessage = Utilities.GetProgressingMessage(requestId);

                    if (progresMessage != null && progresMessage.Response != null)
                    {
                        apiResponse = JsonConvert.DeserializeObject<GetLicensePlateResponse>((progresMessage.Response).ToString());
                        DraroDexFactory.DraroDexMessage.Remove(iAGMessage);
                    }
                }
                else
                {
                    apiResponse = RequestApi.GetInstance().GetLicensePlateList(GetLicensePlateRequest(), AIServerSelectedItem);
                }

                if (apiResponse != null && apiResponse.ResultBody != null
                            && apiResponse.ResultBody.LicensePlateList != null)
                {

                    if (apiResponse != null && apiResponse.ResultBody != null
                                && apiResponse.ResultBody.LicensePlateList != null
                                && apiResponse != null && apiResponse.ResultBody != null
                                && apiResponse.ResultBody.LicensePlateList != null)
                    {
                        // A non-empty result stores the same filter request in the static
                        // CSVExportRequest.OCRRequest, so an export reproduces this search. An
                        // empty result hides the export button and clears the stored request.
                        if (apiResponse.ResultBody.LicensePlateList.Count > 0)
                        {
                            this.IsActiveExportCSV = Visibility.Visible;
                            CSVExportRequest.OCRRequest = GetLicensePlateRequest();
                        }
                        else
                        {
                            this.IsActiveExportCSV = Visibility.Collapsed;
                            CSVExportRequest.OCRRequest = null;
                        }

                        // Receives the worker's DoWorkEventArgs and the token. Rows arrive page by
                        // page while the grid stays disabled.
                        FillDataToList(apiResponse.ResultBody.LicensePlateList, cancellationToken, e);
                    }
                }

                //Access the number of matched records for the specified params.
                if (LicensePlateItems.Count == 0)
                {
                    Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        Utilities.ShowMessageBox(new MessageBoxView(Properties.Resources.TrySearchAgainMessage, Properties.Resources.LicensePlateTitle, Constants.MessageLayoutType.OKLayout));
                    }));

                }

                // The completion handler does not read this result: it restores the grid in every
                // case.
                e.Result = true;
            }

            catch (Exception ex)
            {
                e.Result = false;
                Utilities.WriteLogException(ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                GC.Collect();
                GC.SuppressFinalize(this);
                Utilities.SetProcessWorkingSetSize(Utilities.GetCurrentProcess(), -1, -1);
            }

        }

        /// <summary>
        /// The plate and container lists share this route and carry their own fields: the plate's
        /// country, issuing entity and owner, the container's size code and owner.
        /// </summary>
        private static void CopyPlateListFields(LicensePlateDetailResponse watchList, LicensePlateItem plateItem)
        {
            plateItem.Country = watchList.Country;
            plateItem.IssuingEntity = watchList.IssuingEntity;
            plateItem.OwnerFirstName = watchList.OwnerFirstName;
            plateItem.OwnerLastName = watchList.OwnerLastName;
            plateItem.Image = watchList.Image;
            plateItem.SizeCode = watchList.SizeCode;
            plateItem.OwnerCity = watchList.OwnerCity;
            plateItem.OwnerCompany = watchList.OwnerCompany;
        }

        /// <summary>
        /// Sets TotalCount first, so the UI can show LoadedCount against it while rows arrive. Rows
        /// are built in slices of 100, for example 250 rows give slices of 100, 100 and 50. Each
        /// slice runs on a task that is waited on, so slices stay in order, and each row is added
        /// through its own dispatcher call. If the token is already cancelled when a slice starts,
        /// Wait throws, the catch logs it, and the rows already added stay.
        /// </summary>
        private void FillDataToList(List<LicensePlateDetailResponse> licensePlates, CancellationToken cancellationToken, DoWorkEventArgs e)
        {
            try
            {
                var totalItem = licensePlates.Count;
                Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    TotalCount = totalItem;
                }));

                int rows = 100;
                int numPages = (int)Math.Ceiling((double)totalItem / rows);
                if (totalItem % rows > 0)
                {
                    numPages += 1;
                }

                // Replaced again here, so only rows from this response are in the grid, even
                // though the caller has already emptied it.
                LicensePlateItems = new ObservableCollection<LicensePlateItem>();
                for (int i = 1; i <= numPages; i++)
                {
                    var licensePage = licensePlates.Skip((i - 1) * rows).Take(rows).ToList();


                    Task.Factory.StartNew(() =>
                    {
                        foreach (LicensePlateDetailResponse watchList in licensePage)
                        {
                            LicensePlateItem plateItem = new LicensePlateItem();

                            plateItem.PlateListID = watchList.PlateListID;
                            plateItem.LicensePlateNumber = watchList.LicensePlateNumber;
                            plateItem.GroupName = watchList.GroupName;
                            plateItem.Remarks = watchList.Remarks;

                            DateTime dateTime;
                            if (!string.IsNullOrEmpty(watchList.ExpireDate)
                                && DateTime.TryParse(watchList.ExpireDate, CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTime))
                            {

                                plateItem.ExpireDate = Utilities.ConvertUTCTimeToServerTime(dateTime).ToString(Utilities.GetDefaultDateFormat(), CultureInfo.InvariantCulture);
                            }

                            plateItem.IsExpiredDateItem = (plateItem.ExpireDate != null);
                            plateItem.DeleteType = watchList.DeleteType;
                            // The server name is read as each row is built. A server change during
                            // loading would therefore be recorded on the rows built after it.
                            plateItem.MultiAIServerName = AIServerSelectedItem;
                            CopyPlateListFields(watchList, plateItem);

                            // LoadedCount goes up by one per added row, so when loading finishes
                            // it equals the number of rows added.
                            Application.Current.Dispatcher.Invoke((Action)(() =>
                            {
                                LoadedCount++;

                                plateItem.LicensePlateItemChecked += LicensePlateItem_Checked;
                                LicensePlateItems.Add(plateItem);
                            }));
                        }
                    }, cancellationToken).Wait();
                    GC.Collect();
                    GC.SuppressFinalize(this);
                    // Pauses between slices, so the UI thread gets time to render each batch of
                    // 100 rows before the next one arrives.
                    Thread.Sleep(1000);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                GC.Collect();
                GC.SuppressFinalize(this);
                Utilities.SetProcessWorkingSetSize(Utilities.GetCurrentProcess(), -1, -1);
            }

        }

        /// <summary>
        /// Runs whatever the result, including after a caught exception. It re-enables the grid and
        /// turns the Cancel caption back into Search.
        /// </summary>
        private void BackgroundWorkerSearch_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                IsLoaded = true;
                FilterButtonText = Properties.Resources.Search;
                GC.Collect();
                GC.SuppressFinalize(this);
                Utilities.SetProcessWorkingSetSize(Utilities.GetCurrentProcess(), -1, -1);
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region Sort event handler
        /// <summary>
        /// Sorts on the caller's thread, then puts the sorted collection back into arguments[2] so
        /// the worker re-adds rows in that order; this also changes the caller's list. If the sort
        /// throws, the result is null and the worker does not start. An empty list, or a worker
        /// that is still busy, also leaves the grid as it is.
        /// </summary>
        public void LicensePlateSortData(List<object> arguments)
        {
            try
            {
                DataGridColumn dataGridColumn = (DataGridColumn)arguments[1];
                ObservableCollection<LicensePlateItem> licensePlateItemsBeforeSorting = (ObservableCollection<LicensePlateItem>)arguments[2];
                var licensePlates = GetLicensePlateSortData((DataGridColumn)arguments[1], licensePlateItemsBeforeSorting.ToList());
                arguments[2] = new ObservableCollection<LicensePlateItem>(licensePlates);

                if (!_BackgroundWorkerSortData.IsBusy
                    && licensePlates != null && licensePlates.Any())
                {
                    _BackgroundWorkerSortData.RunWorkerAsync(arguments);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Re-adds the same item objects instead of rebuilding them, in slices of 100 with the same
        /// per-row dispatcher adds and pauses as FillDataToList. A token cancelled before a slice
        /// starts makes Wait throw, and the catch logs it. When no server is selected it returns
        /// after emptying the grid.
        /// </summary>
        private void BackgroundWorkerSort_InProgress(object sender, DoWorkEventArgs e)
        {
            try
            {
                List<object> arguments = (List<object>)e.Argument;
                CancellationToken cancellationToken = (CancellationToken)arguments[0];
                DataGridColumn dataGridColumn = (DataGridColumn)arguments[1];
                ObservableCollection<LicensePlateItem> licensePlateItemsBeforeSorting = (ObservableCollection<LicensePlateItem>)arguments[2];
                bool isLinkDelete = (bool)arguments[4];

                Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    IsLoaded = false;
                    LoadedCount = 0;
                    FilterButtonText = Properties.Resources.Cancel;
                }));

                this.LicensePlateItems = new ObservableCollection<LicensePlateItem>();

                if (string.IsNullOrEmpty(AIServerSelectedItem))
                {
                    return;
                }

                if (licensePlateItemsBeforeSorting != null && licensePlateItemsBeforeSorting.Any())
                {
                    int totalItem = licensePlateItemsBeforeSorting.Count;

                    var rows = 100;
                    var numPages = (int)Math.Ceiling((double)totalItem / rows);
                    if (totalItem % rows > 0)
                    {
                        numPages += 1;
                    }
                    for (int i = 1; i <= numPages; i++)
                    {

                        var licensePage = licensePlateItemsBeforeSorting.Skip((i - 1) * rows).Take(rows).ToList();

                        Task.Factory.StartNew(() =>
                        {
                            foreach (LicensePlateItem plateItem in licensePage)
                            {
                                Application.Current.Dispatcher.Invoke((Action)(() =>
                                {
                                    LoadedCount++;

                                    plateItem.LicensePlateItemChecked += LicensePlateItem_Checked;
                                    this.LicensePlateItems.Add(plateItem);
                                }));
                            }
                        }, cancellationToken).Wait();
                        GC.Collect();
                        GC.SuppressFinalize(this);
                        Utilities.SetProcessWorkingSetSize(Utilities.GetCurrentProcess(), -1, -1);
                        Thread.Sleep(1000);
                    }
                    // The delete link comes from the flag captured before sorting, arguments[4],
                    // and is not recomputed from the re-added rows.
                    if (HeaderItems != null && HeaderItems.Any()
                        && LicensePlateItems != null)
                    {
                        //Set a value for linkDelete item when after sorting data.
                        HeaderItems[0].IsEnableLinkDelete = isLinkDelete;
                    }
                }

                e.Result = true;
            }
            catch (Exception ex)
            {
                e.Result = false;
                Utilities.WriteLogException(ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                GC.Collect();
                GC.SuppressFinalize(this);
                Utilities.SetProcessWorkingSetSize(Utilities.GetCurrentProcess(), -1, -1);
            }

        }

        /// <summary>
        /// Handles only the ExpireDate, LicensePlateNumber and GroupName columns; any other column
        /// keeps the incoming order. Expiry sorts by ExpireDateValue, not by the display string, so
        /// rows come out in date order. Any SortDirection other than Ascending, including null,
        /// sorts descending. OrderBy is stable, so rows with equal keys keep their earlier order.
        /// </summary>
        private ObservableCollection<LicensePlateItem> GetLicensePlateSortData(DataGridColumn dataGridColumn, List<LicensePlateItem> licensePlates)
        {
            try
            {
                switch (dataGridColumn.SortMemberPath)
                {
                    case "ExpireDate":
                        if (ListSortDirection.Ascending.Equals(dataGridColumn.SortDirection))
                        {
                            licensePlates = licensePlates.OrderBy(x => x.ExpireDateValue).ToList();
                        }
                        else
                        {
                            licensePlates = licensePlates.OrderByDescending(x => x.ExpireDateValue).ToList();
                        }
                        break;
                    case "LicensePlateNumber":
                        if (ListSortDirection.Ascending.Equals(dataGridColumn.SortDirection))
                        {
                            licensePlates = licensePlates.OrderBy(x => x.LicensePlateNumber).ToList();
                        }
                        else
                        {
                            licensePlates = licensePlates.OrderByDescending(x => x.LicensePlateNumber).ToList();
                        }
                        break;
                    case "GroupName":
                        if (ListSortDirection.Ascending.Equals(dataGridColumn.SortDirection))
                        {
                            licensePlates = licensePlates.OrderBy(x => x.GroupName).ToList();
                        }
                        else
                        {
                            licensePlates = licensePlates.OrderByDescending(x => x.GroupName).ToList();
                        }
                        break;
                }
                return new ObservableCollection<LicensePlateItem>(licensePlates);
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.ToString(), MethodBase.GetCurrentMethod().Name);
                return null;
            }
        }

        private void BackgroundWorkerSort_WorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                IsLoaded = true;
                FilterButtonText = Properties.Resources.Search;
                GC.Collect();
                GC.SuppressFinalize(this);
                Utilities.SetProcessWorkingSetSize(Utilities.GetCurrentProcess(), -1, -1);
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion
        /// <summary>
        /// Has two modes. With a CSV file name, the body carries only the OCRCodeCSVFile property
        /// value. Otherwise it maps the item: trimmed number, group name, remarks, lowercase
        /// AppType, DeleteType and, when IsExpiredDateItem is set and has a value, the expiry
        /// converted to UTC as "yyyy-MM-dd HH:mm". A null item, or an exception such as a null
        /// number or AppType, returns null, which the callers treat as nothing to send.
        /// </summary>
        protected virtual SetLicensePlateRequest CreateBodyContentRequest(LicensePlateItem item, string csvFile=null)
        {
            SetLicensePlateRequest setLicensePlateRequest = null;

            if (!string.IsNullOrEmpty(csvFile))
            {
                setLicensePlateRequest = new SetLicensePlateRequest();
                setLicensePlateRequest.OCRCodeCSVFile = OCRCodeCSVFile;

            }
            else
            {
                try
                {
                    if (item != null)
                    {
                        setLicensePlateRequest = new SetLicensePlateRequest();

                        setLicensePlateRequest.LicensePlateNumber = item.LicensePlateNumber.Trim();
                        setLicensePlateRequest.GroupName = item.GroupName;
                        setLicensePlateRequest.Remarks = item.Remarks;
                        setLicensePlateRequest.AppType = item.AppType.ToLower();

                        var dateFormat = Utilities.GetDefaultDateFormat();

                        if (item.IsExpiredDateItem)
                        {
                            if (item.ExpireDateValue != null)
                            {
                                DateTime utcTime = Utilities.ConvertServerTimeToUTCTime(item.ExpireDateValue.Value);
                                setLicensePlateRequest.ExpireDate = utcTime.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
                            }
                        }

                        setLicensePlateRequest.DeleteType = item.DeleteType;
                    }
                }

                catch (Exception e)
                {
                    Utilities.WriteLogException(e.Message, MethodBase.GetCurrentMethod().Name);
                    setLicensePlateRequest = null;
                }
            }

            return setLicensePlateRequest;
        }
        /// <summary>
        /// Deletes the checked rows one by one and counts results through the ref totals. The
        /// checked rows are collected into a list first, so removing successful rows does not
        /// disturb the loop. Rows without a PlateListID have never been saved and are skipped
        /// without being counted. Example: five checked rows, cancelled after two successful
        /// deletes, leaves intDeleteSuccess at 2 and the other three checked again.
        /// </summary>
        public void DeleteLicensePlates(ref int intDeleteSuccess, ref int intDeleteFailure, CancellationToken token)
        {
            if (LicensePlateItems != null && LicensePlateItems.Any())
            {
                string selectedMode = this.SelectedMode;
                List<LicensePlateItem> licensePlateDelete = LicensePlateItems.Where(x => x.IsChecked).ToList();
                if (licensePlateDelete != null)
                {
                    foreach (LicensePlateItem item in licensePlateDelete)
                    {
                        // On cancel the check state is rebuilt. Under SelectAll, the mode is
                        // applied again with IsNotSingleCheck false, so the setter checks every
                        // remaining row. Otherwise the rows still in the list whose PlateListID
                        // matches one that was to be deleted are checked again.
                        if (token.IsCancellationRequested)
                        {
                            if (Properties.Resources.SelectAll.Equals(selectedMode))
                            {
                                IsNotSingleCheck = false;
                                SelectedMode = Properties.Resources.SelectAll;
                            }
                            else
                            {
                                var licenseUnDelete = (List<LicensePlateItem>)(LicensePlateItems.Where(x => licensePlateDelete.Any(c => c.PlateListID.Equals(x.PlateListID))).ToList());
                                foreach (LicensePlateItem watchlistNumberItem in licenseUnDelete)
                                {
                                    watchlistNumberItem.IsChecked = true;
                                }
                            }

                            return;
                        }
                        else
                        {
                            //Filter by Delete Items
                            if (!string.IsNullOrEmpty(item.PlateListID))
                            {
                                BaseResponse apiResponse = null;
                                Guid requestId = Guid.NewGuid();
                                if (Utilities.GetNetworkCommunicationMode() == (int)SDK_Net_Comm_Mode.MESSAGE_QUEUE)
                                {
                                    var iAGMessage = new iAGMessage()
                                    {
                                        MessageId = requestId,
                                        ApiName = "DeleteLicensePlateList",
                                        PlateListID = item.PlateListID,
                                        ServerName = item.MultiAIServerName
                                    };

                                    DraroDexFactory.DraroDexMessage.Add(iAGMessage);
                                    DraroDexFactory.SendRequestTo3rdServerCB(iAGMessage);
                                    Utilities.WaitForReceiveRespone(iAGMessage,30);

                                    var progresMessage = Utilities.GetProgressingMessage(requestId);

                                    if (progresMessage != null && progresMessage.Response != null)
                                    {
                                        apiResponse = JsonConvert.DeserializeObject<BaseResponse>((progresMessage.Response).ToString());
                                        DraroDexFactory.DraroDexMessage.Remove(iAGMessage);
                                    }
                                }
                                else
                                {
                                    apiResponse = RequestApi.GetInstance().DeleteLicensePlateList(item.PlateListID, item.MultiAIServerName);
                                }

                                // Success needs the status text to be exactly "true"; the
                                // comparison is case-sensitive. Any other reply counts as a
                                // failure, and the row stays in the grid.
                                if (apiResponse != null && apiResponse.StatusBody != null
                                && "true".Equals(apiResponse.StatusBody.Status))
                                {
                                    intDeleteSuccess++;
                                    // Both counters drop and the row is removed on the UI thread,
                                    // so the grid and the progress numbers stay in step.
                                    Application.Current.Dispatcher.Invoke((Action)(() =>
                                    {
                                        TotalCount--;
                                        LoadedCount--;
                                        BindingOperations.EnableCollectionSynchronization(LicensePlateItems, new object());
                                        LicensePlateItems.Remove(item);
                                    }));
                                }
                                else
                                {
                                    intDeleteFailure++;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks the selected item, then sends it as an add or an update. A blank number, a number
        /// over 32 characters, or remarks over 250 characters each stop the save with a message.
        /// These lengths are checked before trimming, so 31 characters with a leading and a
        /// trailing space (33) are rejected. With no selected item, nothing is sent and the method
        /// returns true.
        /// </summary>
        public bool SaveDataChanged()
        {
            try
            {
                if (OCRCodeItemSelected != null)
                {
                    if (OCRCodeItemSelected.LicensePlateNumber == null || String.IsNullOrEmpty(OCRCodeItemSelected.LicensePlateNumber.Trim()))
                    {
                        Utilities.ShowMessageBox(new MessageBoxView(string.Format(Properties.Resources.OCRNumberBlankMessage, DraroDexFactory.CurrentUser.OCRCodeDisplayName), Properties.Resources.LicensePlateTitle, Constants.MessageLayoutType.OKLayout, null, true));
                        return false;
                    }
                    else if (OCRCodeItemSelected.LicensePlateNumber.Length > 32)
                    {
                        Utilities.ShowMessageBox(new MessageBoxView(Properties.Resources.LicensePlateNumberExceedMessage, Properties.Resources.LicensePlateTitle, Constants.MessageLayoutType.OKLayout, null, true));
                        return false;
                    }

                    if (OCRCodeItemSelected.Remarks != null && OCRCodeItemSelected.Remarks.Length > 250)
                    {
                        Utilities.ShowMessageBox(new MessageBoxView(Properties.Resources.PeopleWatchlistRemarkExceedMessage, Properties.Resources.LicensePlateTitle, Constants.MessageLayoutType.OKLayout, null, true));
                        return false;
                    }
                    // The disable-matching checkbox chooses the DeleteType sent with the item:
                    // "stop-matching" when set, "physical" otherwise.
                    if (OCRCodeItemSelected.IsDisableMatching)
                    {
                        OCRCodeItemSelected.DeleteType = "stop-matching";
                    }
                    else
                    {
                        OCRCodeItemSelected.DeleteType = "physical";
                    }
                    // Without the expiry flag, both the display string and the value are cleared,
                    // so no date is sent and no old date remains after the save.
                    if (!this.OCRCodeItemSelected.IsExpiredDateItem)
                    {
                        this.OCRCodeItemSelected.ExpireDate = null;
                        this.OCRCodeItemSelected.ExpireDateValue = null;
                    }

                    // The item is bound to the server selected at save time. The add or update
                    // below is sent to that server.
                    this.OCRCodeItemSelected.MultiAIServerName = this.AIServerSelectedItem;
                    //Trim whitespace
                    this.OCRCodeItemSelected.LicensePlateNumber = this.OCRCodeItemSelected.LicensePlateNumber.Trim();
                    if (!String.IsNullOrEmpty(this.OCRCodeItemSelected.Remarks))
                    {
                        this.OCRCodeItemSelected.Remarks = this.OCRCodeItemSelected.Remarks.Trim();
                    }

                    // Stored as the enum name. CreateBodyContentRequest lowercases it when it
                    // builds the body.
                    this.OCRCodeItemSelected.AppType = CodeAppType.ToString();
                    SetLicensePlateRequest setLicensePlateRequest = this.CreateBodyContentRequest(OCRCodeItemSelected);
                    if (setLicensePlateRequest != null)
                    {
                        // AddNew decides between the two paths. An item that already has a
                        // PlateListID switches to Edit through IsChangedData and takes the update
                        // path.
                        if (this.OCRCodeItemSelected.ModifiedTextType == Constants.ModifiedType.AddNew.ToString())
                        {
                            //Add new Item
                            LicensePlateResultResponse apiResponse = null;
                            Guid requestId = Guid.NewGuid();
                            if (Utilities.GetNetworkCommunicationMode() == (int)SDK_Net_Comm_Mode.MESSAGE_QUEUE)
                            {
                                var iAGMessage = new iAGMessage()
                                {
                                    MessageId = requestId,
                                    ApiName = "SetLicensePlateList",
                                    Request = setLicensePlateRequest,
                                    ServerName = OCRCodeItemSelected.MultiAIServerName
                                };

                                DraroDexFactory.DraroDexMessage.Add(iAGMessage);
                                DraroDexFactory.SendRequestTo3rdServerCB(iAGMessage);
                                Utilities.WaitForReceiveRespone(iAGMessage,30);

                                var progresMessage = Utilities.GetProgressingMessage(requestId);

                                if (progresMessage != null && progresMessage.Response != null)
                                {
                                    apiResponse = JsonConvert.DeserializeObject<LicensePlateResultResponse>((progresMessage.Response).ToString());
                                    DraroDexFactory.DraroDexMessage.Remove(iAGMessage);
                                }
                            }
                            else
                            {
                                apiResponse = RequestApi.GetInstance().SetLicensePlateList(setLicensePlateRequest, OCRCodeItemSelected.MultiAIServerName, 20000);
                            }

                            if (apiResponse != null && apiResponse.StatusBody != null
                            && "true".Equals(apiResponse.StatusBody.Status))
                            {

                                OCRCodeItemSelected.ModifiedTextType = Constants.ModifiedType.None.ToString();
                                OCRCodeItemSelected.IsEdited = false;
                                // Storing the new PlateListID means later edits of this item are
                                // sent as updates.
                                OCRCodeItemSelected.PlateListID = apiResponse.ResultBody.PlateListID;

                                Application.Current.Dispatcher.Invoke((Action)(() =>
                                {
                                    // After an add, the grid shows only the new item: both
                                    // counters are zeroed on the UI thread and then incremented
                                    // below, giving 1 of 1.
                                    this.TotalCount = 0;
                                    this.LoadedCount = 0;
                                    LicensePlateItems.Clear();
                                    LicensePlateItems.Add(this.OCRCodeItemSelected);
                                    this.OCRCodeItemSelected.LicensePlateItemChecked += LicensePlateItem_Checked;
                                }));

                                this.TotalCount++;
                                this.LoadedCount++;

                                this.IsChangedData = false;
                                // Reads back the UTC string that was sent, so the item's date is
                                // shown again in server time as the server stored it.
                                ResetExpireDateValue(setLicensePlateRequest.ExpireDate);
                                DisplayMessageAfterSave(string.Format(Properties.Resources.AddItemsSuccessMessage, 1));
                            }
                            else
                            {
                                DisplayMessageAfterSave(string.Format(Properties.Resources.AddItemsFailureMessage, 1));
                                return false;
                            }

                        }
                        else
                        {
                            //Update Item
                            BaseResponse apiResponse = null;
                            Guid requestId = Guid.NewGuid();
                            // Updates send the PlateListID next to the body, both in the queue
                            // message and in the direct call, to name the record to change.
                            if (Utilities.GetNetworkCommunicationMode() == (int)SDK_Net_Comm_Mode.MESSAGE_QUEUE)
                            {
                                var iAGMessage = new iAGMessage()
                                {
                                    MessageId = requestId,
                                    ApiName = "UpdateLicensePlateList",
                                    PlateListID = OCRCodeItemSelected.PlateListID,
                                    Request = setLicensePlateRequest,
                                    ServerName = OCRCodeItemSelected.MultiAIServerName
                                };

                                DraroDexFactory.DraroDexMessage.Add(iAGMessage);
                                DraroDexFactory.SendRequestTo3rdServerCB(iAGMessage);
                                Utilities.WaitForReceiveRespone(iAGMessage,30);

                                var progresMessage = Utilities.GetProgressingMessage(requestId);

                                if (progresMessage != null && progresMessage.Response != null)
                                {
                                    apiResponse = JsonConvert.DeserializeObject<BaseResponse>((progresMessage.Response).ToString());
                                    DraroDexFactory.DraroDexMessage.Remove(iAGMessage);
                                }
                            }
                            else
                            {
                                apiResponse = RequestApi.GetInstance().UpdateLicensePlateList(setLicensePlateRequest, OCRCodeItemSelected.PlateListID, OCRCodeItemSelected.MultiAIServerName);
                            }

                            if (apiResponse != null && apiResponse.StatusBody != null
                            && "true".Equals(apiResponse.StatusBody.Status))
                            {

                                OCRCodeItemSelected.ModifiedTextType = Constants.ModifiedType.None.ToString();
                                OCRCodeItemSelected.IsEdited = false;

                                IsChangedData = false;
                                ResetExpireDateValue(setLicensePlateRequest.ExpireDate);
                                DisplayMessageAfterSave(string.Format(Properties.Resources.UpdateItemsSuccessMessage, 1));
                            }
                            else
                            {
                                DisplayMessageAfterSave(string.Format(Properties.Resources.UpdateItemsFailureMessage, 1));
                                return false;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Utilities.WriteLogException(e.Message, MethodBase.GetCurrentMethod().Name);
                return false;
            }
            // false is returned after an exception has been logged, after validation failures
            // and after a rejected server reply.
            return true;
        }

        /// <summary>
        /// Replaces the selected item with a new placeholder bound to the current server, so any
        /// earlier selection is dropped. The body carries only the CSV file field. The direct call
        /// passes 40000 where a single add passes 20000. On success the returned PlateListID is
        /// stored on the placeholder and the change flag is cleared.
        /// </summary>
        public bool ImportCSV()
        {
            try
            {
                SetLicensePlateRequest setLicensePlateRequest = null;
                if (!string.IsNullOrEmpty(OCRCodeCSVFile))
                {
                    OCRCodeItemSelected = new LicensePlateItem { MultiAIServerName = AIServerSelectedItem };
                    setLicensePlateRequest = this.CreateBodyContentRequest(OCRCodeItemSelected, OCRCodeCSVFile);
                }


                if (setLicensePlateRequest != null)
                {

                    LicensePlateResultResponse apiResponse = null;
                    Guid requestId = Guid.NewGuid();
                    if (Utilities.GetNetworkCommunicationMode() == (int)SDK_Net_Comm_Mode.MESSAGE_QUEUE)
                    {
                        var iAGMessage = new iAGMessage()
                        {
                            MessageId = requestId,
                            ApiName = "SetLicensePlateList",
                            Request = setLicensePlateRequest,
                            ServerName = OCRCodeItemSelected.MultiAIServerName
                        };

                        DraroDexFactory.DraroDexMessage.Add(iAGMessage);
                        DraroDexFactory.SendRequestTo3rdServerCB(iAGMessage);
                        Utilities.WaitForReceiveRespone(iAGMessage,30);

                        var progresMessage = Utilities.GetProgressingMessage(requestId);

                        if (progresMessage != null && progresMessage.Response != null)
                        {
                            apiResponse = JsonConvert.DeserializeObject<LicensePlateResultResponse>((progresMessage.Response).ToString());
                            DraroDexFactory.DraroDexMessage.Remove(iAGMessage);
                        }
                    }
                    else
                    {
                        apiResponse = RequestApi.GetInstance().SetLicensePlateList(setLicensePlateRequest, OCRCodeItemSelected.MultiAIServerName,40000);
                    }

                    if (apiResponse != null && apiResponse.StatusBody != null
                    && "true".Equals(apiResponse.StatusBody.Status))
                    {

                        OCRCodeItemSelected.ModifiedTextType = Constants.ModifiedType.None.ToString();
                        OCRCodeItemSelected.IsEdited = false;

                        OCRCodeItemSelected.PlateListID = apiResponse.ResultBody.PlateListID;

                        this.IsChangedData = false;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                Utilities.WriteLogException(e.Message, MethodBase.GetCurrentMethod().Name);
                return false;
            }
            // true is returned when no file is set. A logged exception and a missing or rejected
            // server reply return false.
            return true;
        }

        /// <summary>
        /// Parses the UTC string with the invariant culture and converts it to server time. It then
        /// sets both the display string, in the default date format, and ExpireDateValue, so
        /// sorting and the next save use the same moment. A null or unparseable value leaves the
        /// item unchanged.
        /// </summary>
        private void ResetExpireDateValue(string expireDate)
        {
            var dateFormat = Utilities.GetDefaultDateFormat();
            DateTime expireDateBeforeConverting;

            if (!string.IsNullOrEmpty(expireDate) && DateTime.TryParse(expireDate, CultureInfo.InvariantCulture, DateTimeStyles.None, out expireDateBeforeConverting))
            {
                var dateTime = Utilities.ConvertUTCTimeToServerTime(expireDateBeforeConverting);
                OCRCodeItemSelected.ExpireDate = dateTime.ToString(dateFormat, CultureInfo.InvariantCulture);
                OCRCodeItemSelected.ExpireDateValue = dateTime;
            }

        }

        /// <summary>
        /// An empty message shows nothing. Otherwise the box adds the ReopenDraroDexMessage text
        /// below the given message.
        /// </summary>
        public void DisplayMessageAfterSave(string strMessage)
        {
            if (!string.IsNullOrEmpty(strMessage))
            {
                Utilities.ShowMessageBox(new MessageBoxView(strMessage, Properties.Resources.LicensePlateTitle, Constants.MessageLayoutType.OKLayout, Properties.Resources.ReopenDraroDexMessage));
            }
        }

        /// <summary>
        /// Disposes and clears the three child view models this list owns: the camera copy, the
        /// filter and the group model. Dispose calls it last.
        /// </summary>
        private void ReleaseMemoryObject()
        {
            if (CameraOCRWatchlistModel != null)
            {
                CameraOCRWatchlistModel.Dispose();
                CameraOCRWatchlistModel = null;
            }
            if (FilterLicensePlateVM != null)
            {
                FilterLicensePlateVM.Dispose();
                FilterLicensePlateVM = null;
            }
            if (LPRGroupManageVM != null)
            {
                LPRGroupManageVM.Dispose();
                LPRGroupManageVM = null;
            }
        }
        /// <summary>
        /// Reloads groups first, then asks the host for its camera model and builds the OCR camera
        /// copy, and finally tells the host to rebind. An exception in any step is logged and skips
        /// the steps after it.
        /// </summary>
        private void OnServerItemSelectionChanged(string serverName, bool isCancelData = false)
        {
            try
            {
                if (string.IsNullOrEmpty(serverName))
                {
                    return;
                }
                RefreshGroupData(serverName);

                CameraSearchViewModel cameraSearchViewModel = null;
                OnHandleGetCameraSearchViewModel?.Invoke(ref cameraSearchViewModel);
                InitializeCameraSearchSupportOCR(cameraSearchViewModel, serverName);
                OnHandleUpdateCameraSearchDataContext?.Invoke();
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Creates a new group view model for the server and app type, then fills the filter groups
        /// and the edit groups from its LPRGroupItems in the order they arrive, without sorting.
        /// The selected item's group is looked up again by name. If the name is no longer in the
        /// list, SelectedGroup becomes null, and its setter clears the item's GroupName.
        /// </summary>
        public void RefreshGroupData(string serverName)
        {
            DataItem preGroupSelected = this.SelectedGroupFilter;
            //create viewmodel to get groups from server
            LPRGroupManageVM = new LPRGroupViewModel(serverName, CodeAppType.ToString(), false);
            // Clears the existing filter collection instead of replacing it, so views bound to it
            // see the new entries.
            this.FilterLicensePlateVM.Groups.Clear();
            string preGroupName = string.Empty;
            if (OCRCodeItemSelected != null)
            {
                preGroupName = OCRCodeItemSelected.GroupName;
            }
            Groups.Clear();
            if (LPRGroupManageVM.LPRGroupItems != null
               && LPRGroupManageVM.LPRGroupItems.Count > 0)
            {
                foreach (LPRGroupItem groupItem in LPRGroupManageVM.LPRGroupItems)
                {
                    this.FilterLicensePlateVM.Groups.Add(new DataItem { ValueText = groupItem.LPRGroupID, DisplayText = groupItem.LPRGroupName });
                    Groups.Add(new DataItem { ValueText = groupItem.LPRGroupID, DisplayText = groupItem.LPRGroupName });
                }
            }
            if (!string.IsNullOrEmpty(preGroupName))
            {
                SelectedGroup = Groups.FirstOrDefault(x => x.DisplayText.Equals(preGroupName));
            }

            if (GroupViewModel != null)
            {
                GroupViewModel.OCRGroupsChanged += OCRGroups_DataChanged;
            }

            // Like OCRGroups_DataChanged, this matches the earlier filter by DisplayText against
            // the new items. With no match, SelectedGroupFilter keeps the old object.
            if (preGroupSelected != null)
            {
                DataItem group = this.FilterLicensePlateVM.Groups.FirstOrDefault(x => x.DisplayText.Equals(preGroupSelected.DisplayText));
                if (group != null)
                {
                    SelectedGroupFilter = group;
                }
            }
        }
        /// <summary>
        /// Rolls back an edit by putting the LicensePlateItemOld snapshot back at the edited item's
        /// position in the grid and selecting it. LicensePlateItemOld must hold that snapshot
        /// before editing starts. If the selected item is not in the grid, for example a new
        /// unsaved one, nothing changes.
        /// </summary>
        public void CancelDataChanged()
        {
            try
            {
                if (this.OCRCodeItemSelected != null)
                {
                    if (this.LicensePlateItems != null)
                    {
                        var index = this.LicensePlateItems.IndexOf(this.OCRCodeItemSelected);

                        if (index >= 0)
                        {
                            this.LicensePlateItems[index] = this.LicensePlateItemOld;
                            this.OCRCodeItemSelected = this.LicensePlateItemOld;
                            // The restored object is a separate instance, so it gets the check
                            // handler that the grid's other rows use.
                            this.OCRCodeItemSelected.LicensePlateItemChecked += LicensePlateItem_Checked;
                        }
                    }

                }
            }

            catch (Exception e)
            {
                Utilities.WriteLogException(e.ToString(), MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Closes the editor only after a successful save, through the edit window if one is open
        /// or by removing the embedded control and showing the list again. On failure the editor
        /// stays open so the user can correct the input.
        /// </summary>
        private void SaveOCRCode(object sender)
        {
            if (SaveDataChanged())
            {
                var assignWindow = Application.Current.Windows.OfType<Window>().Where(w => w is OCRCodeEditWindow).FirstOrDefault();
                if (assignWindow != null)
                {
                    this.ClearDataAndClose();
                    assignWindow.Close();
                }
                else
                {
                    var oCRCodeEditControl = sender as OCRCodeEditControl;
                    if (oCRCodeEditControl != null)
                    {
                        var ucParent = oCRCodeEditControl.Parent as Grid;
                        if (ucParent != null)
                        {
                            ucParent.Children.Remove(oCRCodeEditControl);
                        }
                    }
                    IsLicensePlateListScreen = true;
                    this.ClearDataAndClose();
                }
            }
        }
        /// <summary>
        /// Resets the screen flag and replaces the selection with a deep copy of OCRCodeItemOld, so
        /// later changes to the selection do not reach the stored item. OCRCodeItemOld is then
        /// cleared.
        /// </summary>
        private void ClearDataAndClose()
        {
            try
            {
                IsOCRCodeListScreen = true;
                this.OCRCodeItemSelected = (LicensePlateItem)Utilities.DeepCopy(this.OCRCodeItemOld);
                this.OCRCodeItemOld = null;
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Rolls back before closing, so the grid already holds the snapshot when the editor
        /// disappears. Only the embedded-control path switches IsLicensePlateListScreen back.
        /// </summary>
        private void CancelUC(object sender)
        {
            try
            {
                this.CancelDataChanged();

                var detailWindow = Application.Current.Windows.OfType<Window>().Where(w => w is OCRCodeEditWindow).FirstOrDefault();
                if (detailWindow != null)
                {
                    detailWindow.Close();
                }
                else
                {
                    if (sender != null)
                    {
                        var oCRCodeEditControl = sender as OCRCodeEditControl;
                        if (oCRCodeEditControl != null)
                        {
                            var ucParent = oCRCodeEditControl.Parent as Grid;
                            if (ucParent != null)
                            {
                                ucParent.Children.Remove(oCRCodeEditControl);
                            }
                        }

                    }
                    IsLicensePlateListScreen = true;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }
        }
        #region IDisposable Support
        private bool _DisposedValue = false;

        /// <summary>
        /// Nulls the grid collection before SelectedMode, so the SelectedMode setter finds no rows
        /// to uncheck. Setting AIServerSelectedItem to null reaches OnServerItemSelectionChanged,
        /// which returns at once without reloading anything.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_DisposedValue)
            {
                if (disposing)
                {
                    if (LicensePlateItems != null)
                    {
                        LicensePlateItems = null;
                    }
                    if (OCRCodeItemSelected != null)
                    {
                        OCRCodeItemSelected = null;
                    }
                    this.AIServerSelectedItem = null;
                    this.SelectedMode = null;
                    this.SelectedGroupFilter = null;
                    this.FilterButtonText = null;
                    this.HeaderItems = null;
                    this.CurrentSortColumn = null;
                    ReleaseMemoryObject();
                }
            }
            _DisposedValue = true;
        }

        /// <summary>
        /// Releases the bound state and the owned child view models through Dispose(true).
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion

        #region Delegate
        /// <summary>
        /// Passed by ref so the handler can give back the host's camera model through the same
        /// argument; a null left in it skips camera setup.
        /// </summary>
        public delegate void OnHandleGetCameraSearchViewModelEventHandler(ref CameraSearchViewModel cameraSearchModel);
        public delegate void NotifyGetGroups(ObservableCollection<OCRGroupItem> data, string serverName);
        public delegate void NotifyLicensePlateChecked(bool isChecked);
        #endregion
    }
}
