/*
 * Maintains the LPR matching rules for a fixed list of AI servers. GetLPRMatchingFromServer reads
 * every server's rules in parallel into a cache, either directly or through the proxy. Selecting a
 * server shows deep copies of its cached rules, so edits stay out of the cache until a save
 * succeeds. It also builds a narrowed copy of the host's camera search and loads that server's
 * plate groups. Any edit to the selected rule sets IsChangedData, which blocks switching servers.
 * Save sends the added and changed rules and refreshes the cache on full success; Cancel reloads
 * from the cache.
 */
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Domain.Request.Common;
using DraroDex.Plugins.OSS.Domain.Request.MatchingRequest;
using DraroDex.Plugins.OSS.Domain.Request.Models;
using DraroDex.Plugins.OSS.Domain.Response.MatchingResponse;
using DraroDex.Plugins.OSS.Domain.Response.LicensePlateResponse;
using DraroDex.Plugins.OSS.Models.Class;
using DraroDex.Plugins.OSS.Properties;
using DraroDex.Plugins.OSS.ViewModels.CameraSearch;
using DraroDex.Plugins.OSS.Views;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using static DraroDex.Plugins.OSS.Common.Constants;

namespace DraroDex.Plugins.OSS.ViewModels
{
    /// <summary>
    /// The LPR watchlist (section_lpr matching rules) of the AI servers that have LPR cameras:
    /// the rules of every server are read once, the selected server's rules, cameras and plate
    /// groups are shown. The OCR watchlist does the same on section_genesis. Add New puts a rule
    /// on the selected server's LPR cameras into the form, Save sends the added and changed rules
    /// (POST or PUT matchinglist), Cancel goes back to what the server holds.
    /// </summary>
    public class LPRWatchlistViewModel : ViewModelBase
    {
        /// <summary>
        /// The handler hands over the host's camera search model through the ref. Without it, read
        /// rules keep no cameras and no camera panel is built.
        /// </summary>
        public delegate void OnHandleGetCameraSearchViewModelEventHandler(ref CameraSearchViewModel cameraSearchModel);
        public event OnHandleGetCameraSearchViewModelEventHandler OnHandleGetCameraSearchViewModel;
        /// <summary>
        /// Raised after the camera copy is replaced, so the view can bind to the new model.
        /// </summary>
        public event Action OnHandleUpdateCameraSearchDataContext;

        public bool StopParentScrollMapContainer { get; set; } = true;
        public bool StopParentScrollCameraList { get; set; } = true;
        public bool StopParentScrollMapList { get; set; } = true;

        /// <summary>The plate groups of the selected server; the plate list and group window share it.</summary>
        public LPRGroupViewModel GroupViewModel;

        /// <summary>
        /// Keyed by server name and written by the parallel read tasks. This cache holds what the
        /// server has; the shown list holds copies.
        /// </summary>
        private readonly ConcurrentDictionary<string, List<LPRWatchListItem>> _LPRWatchlistByServer = new ConcurrentDictionary<string, List<LPRWatchListItem>>();
        private ObservableCollection<LPRWatchListItem> _LPRWatchListItems = new ObservableCollection<LPRWatchListItem>();
        private ObservableCollection<string> _MultiAIServerList = new ObservableCollection<string>();
        private ObservableCollection<DataItem> _Groups = new ObservableCollection<DataItem>();
        private CameraSearchViewModel _CameraLPRWatchlistModel;
        private string _AIServerSelectedItem;
        private bool _IsChangedData;
        private bool _IsDetectVehicleAppearance;
        private bool _IsLPRWatchlistPanel = true;
        private LPRWatchListItem _LPRWatchListItemSelected;

        public LPRWatchlistViewModel(List<string> serverList)
        {
            if (serverList != null)
            {
                _MultiAIServerList = new ObservableCollection<string>(serverList);
            }
            IsChangedData = false;
            // Add New needs a selected server.
            AddNewCommand = new RelayCommand<object>(param => !string.IsNullOrEmpty(AIServerSelectedItem), param => AddNewWatchListItem());
            SaveCommand = new RelayCommand<object>(param => true, param => SaveDataChanged());
            CancelCommand = new RelayCommand<object>(param => true, param => CancelDataChanged());
        }

        public ICommand AddNewCommand { get; set; }
        public ICommand SaveCommand { get; set; }
        public ICommand CancelCommand { get; set; }

        /// <summary>The rule the form edits; an edit marks it changed.</summary>
        public LPRWatchListItem LPRWatchListItemSelected
        {
            get { return _LPRWatchListItemSelected; }
            set
            {
                // The previous rule is unsubscribed, so only edits to the current selection mark
                // the data as changed. Selecting the same rule again does not add a second
                // handler.
                if (_LPRWatchListItemSelected != null)
                {
                    _LPRWatchListItemSelected.PropertyChanged -= SelectedItemChanged;
                }
                _LPRWatchListItemSelected = value;
                if (value != null)
                {
                    value.PropertyChanged += SelectedItemChanged;
                }
                OnPropertyChanged("LPRWatchListItemSelected");
            }
        }

        public ObservableCollection<LPRWatchListItem> LPRWatchListItems
        {
            get { return _LPRWatchListItems; }
            set
            {
                _LPRWatchListItems = value;
                OnPropertyChanged("LPRWatchListItems");
            }
        }

        public ObservableCollection<string> MultiAIServerList
        {
            get { return _MultiAIServerList; }
            set
            {
                _MultiAIServerList = value;
                OnPropertyChanged("MultiAIServerList");
            }
        }

        public ObservableCollection<DataItem> Groups
        {
            get { return _Groups; }
            set
            {
                _Groups = value;
                OnPropertyChanged("Groups");
            }
        }

        public CameraSearchViewModel CameraLPRWatchlistModel
        {
            get { return _CameraLPRWatchlistModel; }
            set
            {
                _CameraLPRWatchlistModel = value;
                OnPropertyChanged("CameraLPRWatchlistModel");
            }
        }

        /// <summary>
        /// Switching server is refused while there are unsaved changes. Otherwise the server's
        /// rules, cameras and plate groups are loaded.
        /// </summary>
        public string AIServerSelectedItem
        {
            get { return _AIServerSelectedItem; }
            set
            {
                // While changes are unsaved, the field keeps the old server and nothing is loaded
                // or raised. The user must save or cancel first.
                if (IsChangedData)
                {
                    return;
                }
                _AIServerSelectedItem = value;
                OnPropertyChanged("AIServerSelectedItem");
                // Rules and cameras load first. Then a new group view model for this server is
                // created, whose change event reloads Groups, and the groups are read.
                OnServerItemSelectionChanged(value);
                GroupViewModel = new LPRGroupViewModel(value, SystemType.LPR.ToString(), false);
                GroupViewModel.LPRGroupsChanged += (data, serverName) => GetGroups();
                GetGroups();
            }
        }

        public bool IsChangedData
        {
            get { return _IsChangedData; }
            set
            {
                _IsChangedData = value;
                OnPropertyChanged("IsChangedData");
            }
        }

        /// <summary>Whether rules also match on the vehicle's appearance (type, colour, brand, model).</summary>
        public bool IsDetectVehicleAppearance
        {
            get { return _IsDetectVehicleAppearance; }
            set
            {
                _IsDetectVehicleAppearance = value;
                OnPropertyChanged("IsDetectVehicleAppearance");
            }
        }

        /// <summary>True while the rule panel is shown, false while the plate list replaces it.</summary>
        public bool IsLPRWatchlistPanel
        {
            get { return _IsLPRWatchlistPanel; }
            set
            {
                _IsLPRWatchlistPanel = value;
                OnPropertyChanged("IsLPRWatchlistPanel");
            }
        }

        public void OpenDefaultAIServerSelected()
        {
            // This goes through the setter, so it is refused while there are unsaved changes.
            if (MultiAIServerList != null && MultiAIServerList.Count > 0)
            {
                AIServerSelectedItem = MultiAIServerList[0];
            }
        }

        /// <summary>Reads the LPR rules of every listed server in parallel into the cache.</summary>
        public void GetLPRMatchingFromServer()
        {
            try
            {
                // The cache is emptied first. A server whose read fails is left without an entry.
                _LPRWatchlistByServer.Clear();
                CameraSearchViewModel cameraSearchModel = null;
                // One camera model is taken before the tasks start; each task only reads its
                // camera list.
                OnHandleGetCameraSearchViewModel?.Invoke(ref cameraSearchModel);
                var tasks = new List<Task>();
                if (RequestApi.GetInstance().ClientAPIByServer != null)
                {
                    foreach (var clientApi in RequestApi.GetInstance().ClientAPIByServer)
                    {
                        var serverName = clientApi.Key;
                        // Only servers that have a client API and appear in the list are read,
                        // matched trimmed and ignoring case.
                        if (MultiAIServerList.Any(a => a.Trim().ToLower().Equals(serverName.Trim().ToLower())))
                        {
                            // serverName is declared inside the loop, so each task captures its
                            // own server.
                            tasks.Add(Task.Factory.StartNew(() => SearchLPRWatchingListByServer(cameraSearchModel, serverName)));
                        }
                    }
                }
                // This blocks until every task ends. A task's exception surfaces here and is
                // caught and logged below, and entries already added by other tasks stay.
                Task.WaitAll(tasks.ToArray());
                if (DraroDexFactory.IsLocalMode)
                {
                    // In local mode, each listed server without an entry gets an empty list.
                    // TryAdd leaves lists that were already read unchanged.
                    foreach (var serverName in MultiAIServerList)
                    {
                        _LPRWatchlistByServer.TryAdd(serverName, new List<LPRWatchListItem>());
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        private void SearchLPRWatchingListByServer(CameraSearchViewModel cameraSearchModel, string serverName)
        {
            var matchingRequest = new GetMatchingRequests();
            SectionLPRGetResponse result = null;
            // In proxy mode the request goes as a message with the API name to the third-party
            // server; otherwise it is sent directly.
            if (Utilities.GetNetworkCommunicationMode() == (int)NetworkCommunicationMode.Proxy)
            {
                result = Utilities.CreateAndSendMessageTo3rdServer<SectionLPRGetResponse>(new iAGMessage
                {
                    ApiName = "GetLPRWatchlist",
                    Request = matchingRequest,
                    ServerName = serverName
                });
            }
            else
            {
                result = RequestApi.GetInstance().GetLPRWatchlist(matchingRequest, serverName);
            }
            var items = new List<LPRWatchListItem>();
            if (result != null && result.ResultBody != null)
            {
                foreach (var rule in result.ResultBody.MatchingList)
                {
                    var item = new LPRWatchListItem
                    {
                        MatchingListName = rule.MatchingName ?? string.Empty,
                        MatchingListID = rule.matchingListId,
                        MatchingStatus = rule.MatchingStatus,
                        MatchingType = rule.MatchingType,
                        DeleteType = rule.DeleteType,
                        Remarks = rule.Remarks,
                        CountryCode = rule.CountryCode,
                        IssuingEntity = rule.IssuingEntity,
                        VehicleType = rule.VehicleType,
                        VehicleColor = rule.VehicleColor,
                        VehicleBrand = rule.VehicleBrand,
                        VehicleModel = rule.VehicleModel,
                        Direction = rule.Direction,
                        MultiAIServerName = serverName,
                        IsEnableNotification = "enable".Equals(rule.MatchingStatus),
                        TriggerLicensePlate = "registered-plate".Equals(rule.MatchingRule),
                        IsDetectVehicleAppearance = IsDetectVehicleAppearance
                    };
                    if (rule.Cameras != null && cameraSearchModel != null)
                    {
                        // A rule keeps only the cameras the host's camera model knows. Save sends
                        // GroupRuleCameras, so only these kept cameras go back to the server.
                        foreach (var camera in rule.Cameras.Where(c => cameraSearchModel.CameraModels.Any(a => a.CameraId.Equals(c.CameraId))))
                        {
                            item.GroupRuleCameras.Add(new WatchlistCameraItem { CameraId = camera.CameraId, ServerId = camera.ServerId, MultiAIServerName = serverName });
                        }
                    }
                    if (rule.TargetGroups != null && rule.TargetGroups.Count > 0)
                    {
                        // Only the first target group is kept, and a save sends it back as a
                        // one-group list.
                        item.GroupName = rule.TargetGroups[0];
                    }
                    // The date is read as UTC, moved to server time and shown in the default
                    // format. A date that does not parse leaves ExpireDate null.
                    if (!string.IsNullOrEmpty(rule.ExpireDate) && DateTime.TryParse(rule.ExpireDate, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime expire))
                    {
                        item.ExpireDate = Utilities.ConvertUTCTimeToServerTime(expire).ToString(Utilities.GetDefaultDateFormat(), CultureInfo.InvariantCulture);
                    }
                    // IsExpiredDateItem is true only when a date was parsed.
                    item.IsExpiredDateItem = item.ExpireDate != null;
                    // "physical" and "stop-matching" set one flag each; any other delete type
                    // leaves both false.
                    item.IsDeleteRegistrationItem = "physical".Equals(item.DeleteType);
                    item.IsDisableMatchingItem = "stop-matching".Equals(item.DeleteType);
                    items.Add(item);
                }
            }
            // TryAdd keeps an existing entry, but the cache was emptied before the read, so
            // normally none exists.
            _LPRWatchlistByServer.TryAdd(serverName, items);
        }

        /// <summary>Shows the cached rules of the server and the server's LPR cameras.</summary>
        private void OnServerItemSelectionChanged(string serverName)
        {
            try
            {
                if (string.IsNullOrEmpty(serverName))
                {
                    return;
                }
                if (_LPRWatchlistByServer.TryGetValue(serverName, out List<LPRWatchListItem> rules))
                {
                    // The shown rules are deep copies, so edits leave the cache alone until a
                    // save. Without a cache entry, the list and IsChangedData keep their values.
                    LPRWatchListItems = new ObservableCollection<LPRWatchListItem>(rules.Select(x => (LPRWatchListItem)Utilities.DeepCopy(x)));
                    IsChangedData = false;
                }
                CameraSearchViewModel cameraSearchModel = null;
                // The camera panel is rebuilt on every selection, even when the server has no
                // cached rules.
                OnHandleGetCameraSearchViewModel?.Invoke(ref cameraSearchModel);
                InitializeCameraSearchSupportLPR(cameraSearchModel, serverName);
                OnHandleUpdateCameraSearchDataContext?.Invoke();
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>A copy of the host's camera search, narrowed to the server's LPR cameras.</summary>
        private void InitializeCameraSearchSupportLPR(CameraSearchViewModel cameraSearchModel, string serverName)
        {
            if (cameraSearchModel == null)
            {
                return;
            }
            // Narrowing works on a copy, so the host's camera search is not changed. The commands
            // are set anew to call this copy's methods.
            var model = (CameraSearchViewModel)Utilities.DeepCopy(cameraSearchModel);
            model.OpenCameraPopupCommand = new RelayCommand<object>(param => true, param => { model.OpenCameraPopup(); });
            model.ClosePopupCommand = new RelayCommand<object>(param => true, param => { model.ClosePopup(param); });
            model.CameraPopupKeyDownCommand = new RelayCommand<object>(param => true, param => { model.CameraPopup_KeyDown(param); });
            model.OpenMapLocationCommand = new RelayCommand<object>(param => true, param => { model.OpenMapLocation(param); });
            model.CloseMapContainerCommand = new RelayCommand<object>(param => true, param => { model.CloseMapContainer(); });
            model.IsExpandMapContainer = false;
            model.CameraBorderthickness = FilterBorderThicknessStyle.Both;
            model.CreateCameraSupportedList(PluginWorkspaceType.LPRWatchlistMenu, SystemType.LPR, serverName);
            model.TotalCameraSelected = 0;
            // The shown count sums the cameras of every server group; groups with 3 and 2 cameras
            // give "(5)".
            int cameraCount = model.Servers.Sum(s => s.CameraInfo.Count);
            model.AvailableCameraText = string.Format("{0} ({1})", Resources.AvailableCameras, cameraCount);
            model.DisplaySelectedCamera(true);
            CameraLPRWatchlistModel = model;
        }

        private void SelectedItemChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var item = (LPRWatchListItem)sender;
            // ModifiedTextType changes are skipped. Otherwise setting it below would raise this
            // handler again, and a save's reset to None would mark the data as changed.
            if (e.PropertyName == "ModifiedTextType")
            {
                return;
            }
            // Only rules that already exist on the server become Edit; new rules keep AddNew.
            if (!string.IsNullOrEmpty(item.MatchingListID))
            {
                item.ModifiedTextType = ModifiedType.Edit.ToString();
            }
            IsChangedData = true;
        }

        /// <summary>A new rule named after the next free number, on every LPR camera of the server.</summary>
        public void AddNewWatchListItem()
        {
            // A server holds at most 12 rules.
            if (LPRWatchListItems.Count > 11)
            {
                Utilities.ShowMessageBox(new MessageBoxView(Resources.PeopleWatchlistItemExceedMessage, Resources.VehicleWatchlistSetupTitle, MessageLayoutType.OKLayout));
                return;
            }
            // The second call passes how many rule names start with the base name, so the
            // generator can tell a clash apart.
            var name = Utilities.GenerateLPRWatchListName(LPRWatchListItems.Count, 0);
            var item = new LPRWatchListItem
            {
                MatchingListName = Utilities.GenerateLPRWatchListName(LPRWatchListItems.Count, LPRWatchListItems.Count(a => a.MatchingListName.StartsWith(name))),
                MatchingListID = string.Empty,
                IsEnableNotification = true,
                IsDisableMatchingItem = true,
                IsDetectVehicleAppearance = IsDetectVehicleAppearance,
                MultiAIServerName = AIServerSelectedItem,
                ModifiedTextType = ModifiedType.AddNew.ToString()
            };
            // The new rule gets every visible camera of the narrowed list, or none if no camera
            // model was built.
            foreach (var camera in CameraLPRWatchlistModel?.CameraModels.Where(c => c.IsVisible) ?? Enumerable.Empty<CameraViewModel>())
            {
                item.GroupRuleCameras.Add(new WatchlistCameraItem { CameraId = camera.CameraId, ServerId = camera.ServerId, MultiAIServerName = AIServerSelectedItem });
            }
            LPRWatchListItems.Add(item);
            // Selecting the rule subscribes to its edits. IsChangedData is set here because
            // creating the rule raises no change.
            LPRWatchListItemSelected = item;
            IsChangedData = true;
        }

        /// <summary>Sends every added or changed rule of the server and reports the counts.</summary>
        public void SaveDataChanged()
        {
            // Rules marked AddNew or Edit are sent; unmarked rules and those marked None are
            // skipped.
            var changed = LPRWatchListItems.Where(a => !string.IsNullOrEmpty(a.ModifiedTextType) && a.ModifiedTextType != ModifiedType.None.ToString()).ToList();
            // Every changed rule is checked before anything is sent, so one rule without a name or
            // group stops the whole save.
            if (changed.Any(a => string.IsNullOrWhiteSpace(a.MatchingListName)))
            {
                Utilities.ShowMessageBox(new MessageBoxView(Resources.WatchlistNameCanNotBeEmpty, Resources.VehicleWatchlistSetupTitle, MessageLayoutType.OKLayout));
                return;
            }
            var noGroup = changed.Where(a => string.IsNullOrEmpty(a.GroupName)).Select(a => a.MatchingListName).ToList();
            if (noGroup.Count > 0)
            {
                // The message lists the names of the rules that have no group.
                Utilities.ShowMessageBox(new MessageBoxView(string.Join(", ", noGroup), string.Empty, MessageLayoutType.OKLayout, Resources.ValidationGroupNameMessage));
                return;
            }
            int added = 0, addFailed = 0, updated = 0, updateFailed = 0;
            foreach (var item in changed)
            {
                var request = new SetMatchingRequests { SectionLPR = CreateSectionRequest(item) };
                var isNew = string.IsNullOrEmpty(item.MatchingListID);
                // New rules are added and existing ones updated by id. Both always use the direct
                // API, without a proxy branch.
                var result = isNew ? RequestApi.GetInstance().SetMatchingList(request, AIServerSelectedItem)
                                   : RequestApi.GetInstance().UpdateMatchingList(request, item.MatchingListID, AIServerSelectedItem);
                // A request counts as done only when the status is exactly "true".
                var ok = result != null && result.StatusBody != null && "true".Equals(result.StatusBody.Status);
                if (ok)
                {
                    if (isNew)
                    {
                        // The returned id is stored, so the next save updates this rule instead of
                        // adding it again.
                        item.MatchingListID = result.ResultBody.MatchingListID;
                    }
                    // Only successful rules lose their mark; failed ones stay marked and are sent
                    // again on the next save.
                    item.ModifiedTextType = ModifiedType.None.ToString();
                }
                if (isNew) { if (ok) added++; else addFailed++; }
                else { if (ok) updated++; else updateFailed++; }
            }
            // One line is written for each non-zero count. For example, 2 added and 1 update
            // failed give two lines.
            var message = string.Empty;
            if (added > 0) message += string.Format(Resources.AddItemsSuccessMessage, added) + Environment.NewLine;
            if (addFailed > 0) message += string.Format(Resources.AddItemsFailureMessage, addFailed) + Environment.NewLine;
            if (updated > 0) message += string.Format(Resources.UpdateItemsSuccessMessage, updated) + Environment.NewLine;
            if (updateFailed > 0) message += string.Format(Resources.UpdateItemsFailureMessage, updateFailed);
            if (!string.IsNullOrEmpty(message))
            {
                Utilities.ShowMessageBox(new MessageBoxView(message, Resources.VehicleWatchlistSetupTitle, MessageLayoutType.OKLayout));
            }
            // The cache is replaced with copies only when nothing failed. Otherwise IsChangedData
            // stays true and switching servers remains blocked.
            if (addFailed + updateFailed == 0)
            {
                _LPRWatchlistByServer[AIServerSelectedItem] = LPRWatchListItems.Select(x => (LPRWatchListItem)Utilities.DeepCopy(x)).ToList();
                IsChangedData = false;
            }
        }

        /// <summary>Drops the unsaved changes: the server's rules as last read or saved.</summary>
        public void CancelDataChanged()
        {
            // The flag and the selection are cleared first, and the cached rules are shown again
            // as fresh copies.
            IsChangedData = false;
            LPRWatchListItemSelected = null;
            OnServerItemSelectionChanged(AIServerSelectedItem);
        }

        private static SectionLPRSetRequest CreateSectionRequest(LPRWatchListItem item)
        {
            // The matching type is always "platelist", and the rule targets only its one group.
            var request = new SectionLPRSetRequest
            {
                MatchingListName = item.MatchingListName.Trim(),
                MatchingType = "platelist",
                MatchingStatus = item.IsEnableNotification ? "enable" : "disable",
                TargetGroupList = new List<string> { item.GroupName },
                MatchingRule = item.TriggerLicensePlate ? "registered-plate" : "unregistered-plate",
                Cameras = item.GroupRuleCameras.Select(c => new CameraSectionItem { CameraId = c.CameraId, ServerId = c.ServerId }).ToList(),
                Remarks = item.Remarks,
                DeleteType = item.IsDisableMatchingItem ? "stop-matching" : "physical"
            };
            // The date is sent only when its flag is set and the text parses in the default
            // format. It is converted to UTC as "yyyy-MM-dd HH:mm"; otherwise no date is sent.
            if (item.IsExpiredDateItem && DateTime.TryParseExact(item.ExpireDate, Utilities.GetDefaultDateFormat(), CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime expire))
            {
                request.ExpireDate = Utilities.ConvertServerTimeToUTCTime(expire).ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
            }
            return request;
        }

        /// <summary>Reads the plate groups (LPR app type) of the selected server.</summary>
        public void GetGroups()
        {
            // Without a selected server, Groups becomes empty.
            var groups = new List<DataItem>();
            if (!string.IsNullOrEmpty(AIServerSelectedItem))
            {
                LPRGroupGetResponse result = null;
                if (Utilities.GetNetworkCommunicationMode() == (int)NetworkCommunicationMode.Proxy)
                {
                    result = Utilities.CreateAndSendMessageTo3rdServer<LPRGroupGetResponse>(new iAGMessage
                    {
                        ApiName = "GetLPRGroup",
                        ServerName = AIServerSelectedItem,
                        AppType = SystemType.LPR.ToString()
                    });
                }
                else
                {
                    result = RequestApi.GetInstance().GetLPRGroup(SystemType.LPR.ToString(), AIServerSelectedItem);
                }
                if (result != null && result.ResultBody != null && result.ResultBody.LPRGroups != null)
                {
                    // The group name is both the shown text and the value; a null name shows as
                    // empty text.
                    groups.AddRange(result.ResultBody.LPRGroups.Select(g => new DataItem { DisplayText = g.GroupName ?? string.Empty, ValueText = g.GroupName }));
                }
            }
            // Groups are sorted by their shown text.
            Groups = new ObservableCollection<DataItem>(groups.OrderBy(x => x.DisplayText));
        }
    }
}
