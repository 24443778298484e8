/*
 * Connects the past-event filter section's sub view models to this view model and prepares its
 * AI-related state. GetAIServerInformation tests AI server connections when none are ready,
 * requests servers and creates the section models, then builds the camera support list and
 * initializes the event tabs in parallel, blocking until both finish. AddHandlerEventMonitorTab
 * subscribes methods here to events on each filter model and on the result model. Filter edits
 * then set IsFilterDataSearchChanged, and the result model pulls details, permissions and server
 * lists back through ref-parameter callbacks. The watchlist flags from GetUserPermision combine
 * user rights with camera capabilities, and they drive both ValidPermissionWatchlist and which
 * tabs OpenWatchlistSetUp builds.
 */
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.Domain.Response.MatchingResponse;
using DraroDex.Plugins.OSS.EventMonitorPlugin.Models;
using DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.AlarmItem;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.ViewModels;
using DraroDex.Plugins.OSS.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using static DraroDex.Plugins.OSS.Common.Constants;
using static DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.SectionAlarmViewModels.SectionAlarmEvent;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels
{
    public partial class PastEventFilterSectionViewModel : AIPluginViewModel, IDisposable
    {
        #region Check AI camera is available to load search AI function
        ///<summary>
        /// Check AI camera is available to load search AI function
        ///</summary>
        public void CheckAICameraIsAvailable()
        {
            // Any exception, for example a server whose CameraInfo is null, is logged, and
            // IsEnableSearchButton keeps its previous value.
            try
            {
                // Starts false, so a null model, a null server list or servers that all have empty
                // camera lists leave search disabled.
                bool hasAnyServers = false;
                if(CameraSearchModel != null && CameraSearchModel.Servers != null)
                {
                    foreach (var server in CameraSearchModel.Servers)
                    {
                        // For servers with 0 and then 3 cameras, the first is skipped, the second
                        // sets the flag, and the loop stops without checking the rest.
                        if(server.CameraInfo.Count > 0)
                        {
                            hasAnyServers = true;
                            break;
                        }
                    }
                }
                IsEnableSearchButton = hasAnyServers;
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
        /// <summary>
        /// Adds the handler event monitor tab.
        /// </summary>
        private void AddHandlerEventMonitorTab()
        {
            // Each subscription is guarded against a null model, so models not yet created are
            // skipped. Nothing here unsubscribes, so every call adds another subscription to each
            // model present.
            if (SearchTimePastEventModel != null)
                SearchTimePastEventModel.OnHandleFilterItemSelectionChanged += FilterItem_SelectionChanged;

            if (CameraSearchModel != null)
                CameraSearchModel.OnHandleCameraItemCheckedChanged += FilterItem_SelectionChanged;

            if (FacePastEventModel != null)
            {
                // Face, People, AIVMD, Sound, LPR, Anomaly and Custom models also forward
                // border-brush refreshes. Vehicle, Other, OCR, Container and Occupancy only report
                // filter changes.
                FacePastEventModel.OnHandleFilterControlChanged += FilterItem_SelectionChanged;
                FacePastEventModel.OnHandleRefreshBorderBrush += RefreshFilterControl;
            }

            if (PeoplePastEventModel != null)
            {
                PeoplePastEventModel.OnHandleFilterControlChanged += FilterItem_SelectionChanged;
                PeoplePastEventModel.OnHandleRefreshBorderBrush += RefreshFilterControl;
            }

            if (VehiclePastEventModel != null)
                VehiclePastEventModel.OnHandleFilterControlChanged += FilterItem_SelectionChanged;

            if (OtherPastEventModel != null)
                OtherPastEventModel.OnHandleFilterControlChanged += FilterItem_SelectionChanged;

            if (OCRPastEventModel != null)
                OCRPastEventModel.OnHandleFilterControlChanged += FilterItem_SelectionChanged;

            if (ContainerPastEventModel != null)
                ContainerPastEventModel.OnHandleFilterControlChanged += FilterItem_SelectionChanged;

            if (OccupancyPastEventModel != null)
                OccupancyPastEventModel.OnHandleFilterControlChanged += FilterItem_SelectionChanged;

            if (AIVMDPastEventModel != null)
            {
                AIVMDPastEventModel.OnHandleFilterControlChanged += FilterItem_SelectionChanged;
                AIVMDPastEventModel.OnHandleRefreshBorderBrush += RefreshFilterControl;
            }

            if (SoundPastEventModel != null)
            {
                SoundPastEventModel.OnHandleFilterControlChanged += FilterItem_SelectionChanged;
                SoundPastEventModel.OnHandleRefreshBorderBrush += RefreshFilterControl;
            }
            if (LPRPastEventModel != null)
            {
                LPRPastEventModel.OnHandleFilterControlChanged += FilterItem_SelectionChanged;
                LPRPastEventModel.OnHandleRefreshBorderBrush += RefreshFilterControl;
            }
            if (AnomalyPastEventModel != null)
            {
                AnomalyPastEventModel.OnHandleFilterControlChanged += FilterItem_SelectionChanged;
                AnomalyPastEventModel.OnHandleRefreshBorderBrush += RefreshFilterControl;
            }
            if (CustomPastEventModel != null)
            {
                CustomPastEventModel.OnHandleFilterControlChanged += FilterItem_SelectionChanged;
                CustomPastEventModel.OnHandleRefreshBorderBrush += RefreshFilterControl;
            }

            // The result model gets data from this view model through these handlers, which fill
            // ref parameters instead of returning values.
            if (_PastEventResultModel != null)
            {
                _PastEventResultModel.OnHandleGetDetailPeopleAlarmItem += GetDetailPeopleAlarmItem;
                _PastEventResultModel.OnHandleGetDetailVehicleAlarmItem += GetDetailVehicleAlarmItem;
                _PastEventResultModel.OnHandleGetDetailLPRAlarmItem += GetDetailLRPAlarmItem;
                _PastEventResultModel.OnHandleValidPermissionWatchlist += ValidPermissionWatchlist;
                _PastEventResultModel.OnHandleGetMultiAIServerList += GetMultiAIServerBySystemType;
                _PastEventResultModel.OnHandleSearchAlarmBySearchButton += SearchAlarmPastEventTab;
                _PastEventResultModel.OnHandleSearchAlarmByLoadMoreButton += SearchAlarmByLoadMoreButton;
                _PastEventResultModel.OnHandleSearchAlarmByScrollChanged += SearchAlarmByScrollChanged;
                // Relies on PluginMenuModel being set whenever _PastEventResultModel exists,
                // because it is dereferenced without its own check.
                _PastEventResultModel.PluginMenuModel.OnHandleDisplayAlertWorkspace += DisplayAlertWorkspace;
            }
        }

        /// <summary>
        /// Reports the cached flag for the requested watchlist type. A type with no case here
        /// leaves hasPermission as the caller passed it. The flags reflect the last
        /// GetUserPermision run.
        /// </summary>
        private void ValidPermissionWatchlist(PermissionWatchlistType watchlistType, ref bool hasPermission)
        {
            switch (watchlistType)
            {
                case PermissionWatchlistType.FaceWatchlist:
                    hasPermission = HasFacewatchlistPermission;
                    break;

                case PermissionWatchlistType.PeopleWatchlist:
                    hasPermission = HasPeoplewatchlistPermission;
                    break;

                case PermissionWatchlistType.VehicleWatchlist:
                    hasPermission = HasVehiclewatchlistPermission;
                    break;
                case PermissionWatchlistType.LPRWatchlist:
                    hasPermission = HasLPRWatchlistPermission;
                    break;

                case PermissionWatchlistType.OCRWatchList:
                    hasPermission = HasOCRWatchlistPermission;
                    break;

                case PermissionWatchlistType.ContainerWatchlist:
                    hasPermission = HasContainerWatchlistPermission;
                    break;
            }
        }

        /// <summary>
        /// Updates the filter control border brush.
        /// </summary>
        /// <param name="filterItem">The filter item.</param>
        /// <param name="value">The value.</param>
        /// <param name="selectedTab">The selected tab.</param>
        public void UpdateFilterControlBorderBrush(FilterSearchItemType filterItem, FilterBorderThicknessStyle value, EventMonitorTabSelected selectedTab)
        {
            // Writes only when selectedTab is the past-event tab. A filter type without a case
            // leaves every border unchanged. The target model is not null-checked, so it must
            // already exist.
            switch (filterItem)
            {
                case FilterSearchItemType.DatetimeSearch:
                    if (selectedTab == EventMonitorTabSelected.PastEventTab)
                        SearchtimePastEventBorderthickness = value;
                    break;

                case FilterSearchItemType.CameraSearch:
                    if (selectedTab == EventMonitorTabSelected.PastEventTab)
                        CameraSearchModel.CameraBorderthickness = value;
                    break;

                case FilterSearchItemType.FaceSearch:
                    if (selectedTab == EventMonitorTabSelected.PastEventTab)
                        FacePastEventModel.FilterBorderThickness = value;
                    break;

                case FilterSearchItemType.PeopleSearch:
                    if (selectedTab == EventMonitorTabSelected.PastEventTab)
                        PeoplePastEventModel.FilterBorderThickness = value;
                    break;

                case FilterSearchItemType.VehicleSearch:
                    if (selectedTab == EventMonitorTabSelected.PastEventTab)
                        VehiclePastEventModel.FilterBorderThickness = value;
                    break;

                case FilterSearchItemType.AIVMDAlarmEvent:
                    if (selectedTab == EventMonitorTabSelected.PastEventTab)
                        AIVMDPastEventModel.FilterBorderThickness = value;
                    break;

                case FilterSearchItemType.SoundAlarmEvent:
                    if (selectedTab == EventMonitorTabSelected.PastEventTab)
                        SoundPastEventModel.FilterBorderThickness = value;
                    break;

                case FilterSearchItemType.LPRSearch:
                    if (selectedTab == EventMonitorTabSelected.PastEventTab)
                        LPRPastEventModel.FilterBorderThickness = value;
                    break;

                // VCA events set the border on VCAEventSearchModel, not on a past-event model.
                case FilterSearchItemType.VCAEvent:
                    if (selectedTab == EventMonitorTabSelected.PastEventTab)
                        VCAEventSearchModel.FilterBorderThickness = value;
                    break;

                case FilterSearchItemType.OCREvent:
                    if (selectedTab == EventMonitorTabSelected.PastEventTab)
                        OCRPastEventModel.FilterBorderThickness = value;
                    break;

                case FilterSearchItemType.ContainerEvent:
                    if (selectedTab == EventMonitorTabSelected.PastEventTab)
                        ContainerPastEventModel.FilterBorderThickness = value;
                    break;

                case FilterSearchItemType.OccupancyEvent:
                    if (selectedTab == EventMonitorTabSelected.PastEventTab)
                        OccupancyPastEventModel.FilterBorderThickness = value;
                    break;
            }
        }

        /// <summary>
        /// Changes raised before IsInitializeModels is true are ignored, so building the filters
        /// does not mark the search as changed. The flag is only set here, never cleared.
        /// </summary>
        public void FilterItem_SelectionChanged()
        {
            if (IsInitializeModels)
                IsFilterDataSearchChanged = true;
        }

        /// <summary>
        /// Always replaces the caller's list, so the caller gets an empty list when
        /// CameraSearchModel is null. SystemType.Face becomes "face" and is tested with Contains
        /// against each camera's Capability. A server is added once however many of its cameras
        /// match.
        /// </summary>
        public void GetMultiAIServerBySystemType(ref List<string> serverList, SystemType systemType)
        {
            serverList = new List<string>();
            if (CameraSearchModel != null)
            {
                foreach (var server in CameraSearchModel.Servers)
                {
                    if (server.CameraInfo.Where(a => a.Capability.Contains(systemType.ToString().ToLower())).Any())
                        serverList.Add(server.ServerName);
                }
            }
        }

        /// <summary>
        /// The found item is cast directly. A null result passes through as null, but an item of
        /// another runtime type throws InvalidCastException.
        /// </summary>
        private void GetDetailPeopleAlarmItem(ref PeopleAlarmEventItem peopleDetailAlarmItem, string matchingListId)
        {
            peopleDetailAlarmItem = (PeopleAlarmEventItem)GetDetailPeopleAlarmByMatchingListID(matchingListId);
        }

        /// <summary>
        /// Same lookup-and-cast pattern as the people and LPR handlers, using the vehicle lookup by
        /// matching list id.
        /// </summary>
        private void GetDetailVehicleAlarmItem(ref VehicleAlarmEventItem vehicleDetailAlarmItem, string matchingListId)
        {
            vehicleDetailAlarmItem = (VehicleAlarmEventItem)GetDetailVehicleAlarmByMatchingListID(matchingListId);
        }

        private void GetDetailLRPAlarmItem(ref LPRAlarmEventItem lprDetailAlarmItem, string matchingListId)
        {
            lprDetailAlarmItem = (LPRAlarmEventItem)GetDetailLPRAlarmByMatchingListID(matchingListId);
        }

        /// <summary>
        /// Returns null unless the past-event tab is selected and LPRPastEventModel has a list.
        /// Otherwise it returns the first item whose MatchingListId equals the given id, or null if
        /// none does.
        /// </summary>
        private AlarmEventItem GetDetailLPRAlarmByMatchingListID(string matchingListId)
        {
            AlarmEventItem lprDetailAlarmItem = null;
            if (SelectedTab == EventMonitorTabSelected.PastEventTab)
            {
                if (LPRPastEventModel != null && LPRPastEventModel.AlarmEventList != null)
                    lprDetailAlarmItem = LPRPastEventModel.AlarmEventList.FirstOrDefault(a => a.MatchingListId.Equals(matchingListId));
            }
    
            return lprDetailAlarmItem;
        }

        /// <summary>
        /// Leaves the ref argument untouched when FaceAlarmDetails is null, and sets it to null
        /// when no entry has the given matchingListId.
        /// </summary>
        private void GetDetailFaceAlarmItem(ref SectionFaceGetResponseItem detailFaceAlarmItem, string matchingListId)
        {
            if (FaceAlarmDetails != null)
            {
                detailFaceAlarmItem = FaceAlarmDetails.FirstOrDefault(a => a.matchingListId.Equals(matchingListId));
            }
        }

        /// <summary>
        /// Hands out CameraSearchModel itself, so the caller shares the same camera selection
        /// model.
        /// </summary>
        private void GetCameraPeopleWatchlist(ref CameraSearchViewModel cameraPeopleWatchlist)
        {
            cameraPeopleWatchlist = CameraSearchModel;
        }

        /// <summary>
        /// Resolves the camera through ConvertToCameraInfo, passing null as its second argument.
        /// </summary>
        private void GetCameraByCameraID(ref AICameraInfo aiCameraInfo, string cameraId)
        {
            aiCameraInfo = ConvertToCameraInfo(cameraId, null);
        }

        /// <summary>
        /// Forwards to SettingAlertWorkspace with the second argument fixed at true and the fourth
        /// at false; only the success flag and message come from the caller.
        /// </summary>
        private void DisplayAlertWorkspace(bool isSuccessfully, string message)
        {
            SettingAlertWorkspace(isSuccessfully, true, message, false);
        }

        /// <summary>
        /// Relays the system type to subscribers of OnHandleRefreshBorderBrushColor and does
        /// nothing when there are none.
        /// </summary>
        private void RefreshFilterControl(SystemType systemType)
        {
            OnHandleRefreshBorderBrushColor?.Invoke(systemType);
        }

        /// <summary>
        /// Leaves selectedTab unchanged when FacePastEventModel is null.
        /// </summary>
        private void GetFaceControlTabSelected(ref int selectedTab)
        {
            if (FacePastEventModel != null)
            {
                selectedTab = FacePastEventModel.SelectedFaceAlarmTab;
            }
        }

        /// <summary>
        /// Opens the watchlist set up.
        /// </summary>
        private void OpenWatchlistSetUp()
        {
            // Recomputes permissions first, so the window, its view model and the tab builder all
            // receive the same current six flags.
            GetUserPermision();
            // The on-screen placement of ResultContentLayout is passed to the window along with
            // the flags and the RecordingSearch workspace type.
            Rect pluginRect = Utilities.GetAbsolutePlacement(ResultContentLayout, true);
            WatchlistSetupWindow watchlistSetupWindow = new WatchlistSetupWindow(HasFacewatchlistPermission,
                                                                                HasPeoplewatchlistPermission,
                                                                                HasVehiclewatchlistPermission,
                                                                                HasLPRWatchlistPermission,
                                                                                HasOCRWatchlistPermission,
                                                                                HasContainerWatchlistPermission,
                                                                                pluginRect,
                                                                                PluginWorkspaceType.RecordingSearch);


            WatchlistSetupViewModel watchlistSetupModel = new WatchlistSetupViewModel(HasFacewatchlistPermission,
                                                                                    HasPeoplewatchlistPermission,
                                                                                    HasVehiclewatchlistPermission,
                                                                                    HasLPRWatchlistPermission,
                                                                                    HasOCRWatchlistPermission,
                                                                                    HasContainerWatchlistPermission);
            // Tabs are added to the window's layouts before the DataContext is assigned and the
            // dialog is shown.
            CreateTabItemWatchlistControl(ref watchlistSetupWindow);

            watchlistSetupWindow.DataContext = watchlistSetupModel;
            watchlistSetupWindow.ShowInTaskbar = false;
            // Shown as a dialog through Utilities, and kept off the taskbar by the line above.
            Utilities.ShowDialog(watchlistSetupWindow);
        }

        /// <summary>
        /// Gets the user permision.
        /// </summary>
        public void GetUserPermision()
        {
            // When CameraSearchModel is null, all six flags keep their previous values.
            if (CameraSearchModel != null)
            {
                // Flattens every server's cameras into one list, so each capability check below
                // covers all servers at once.
                var cameraList = CameraSearchModel.Servers.SelectMany(x => x.CameraInfo)?.ToList();
                bool cameraHasFace = false;
                bool cameraHasPeople = false;
                bool cameraHasVehicle = false;
                bool cameraHasLPR = false;
                bool cameraHasOCR = false;
                bool cameraHasContainer = false;
                if (cameraList != null)
                {
                    cameraHasFace = cameraList.Where(a => a.Capability.Contains(SystemType.Face.ToString().ToLower())).Any();
                    cameraHasPeople = cameraList.Where(a => a.Capability.Contains(SystemType.People.ToString().ToLower())).Any();
                    cameraHasVehicle = cameraList.Where(a => a.Capability.Contains(SystemType.Vehicle.ToString().ToLower())).Any();
                    cameraHasLPR = cameraList.Where(a => a.Capability.Contains(SystemType.LPR.ToString().ToLower())).Any();
                    // OCR availability is decided by the Genesis capability name, not by an OCR
                    // one.
                    cameraHasOCR = cameraList.Where(a => a.Capability.Contains(SystemType.Genesis.ToString().ToLower())).Any();
                    cameraHasContainer = cameraList.Where(a => a.Capability.Contains(SystemType.Container.ToString().ToLower())).Any();
                }

                // Each flag needs both the user's right and at least one camera with the matching
                // capability. For example, a user allowed LPR with no LPR-capable camera gets
                // HasLPRWatchlistPermission false. Vehicle, LPR, OCR and Container rights are read
                // through .Value, while Face and People are used directly.
                User user = DraroDexFactory.CurrentUser;
                HasFacewatchlistPermission = user.AllowFaceWatchlist && cameraHasFace;
                HasPeoplewatchlistPermission = user.AllowPeopleWatchlist && cameraHasPeople;
                HasVehiclewatchlistPermission = user.AllowVehicleWatchlist.Value && cameraHasVehicle;
                HasLPRWatchlistPermission = user.AllowLPRWatchlist.Value && cameraHasLPR;
                HasOCRWatchlistPermission = user.AllowOCRWatchlist.Value && cameraHasOCR;
                HasContainerWatchlistPermission = user.AllowContainerWatchlist.Value && cameraHasContainer;


            }
        }

        /// <summary>
        /// Creates the tab item watchlist control.
        /// </summary>
        /// <param name="watchlistSetupWindow">The watchlist setup window.</param>
        public void CreateTabItemWatchlistControl(ref WatchlistSetupWindow watchlistSetupWindow)
        {
            // Builds one tab per granted flag. The People, Vehicle, LPR, OCR and Container
            // controls receive CameraSearchModel, while the face control is built around its own
            // view model.
            if (HasPeoplewatchlistPermission)
            {
                var peopleWatchlistControl = new Views.PeopleWatchlistControl(CameraSearchModel);
                watchlistSetupWindow.LayoutPeopleWatchlistControl.Children.Add(peopleWatchlistControl);
            }

            if (HasFacewatchlistPermission)
            {
                var faceWatchlistControl = new Views.FaceWatchlistControl();
                // The face condition search is limited to servers that have at least one
                // face-capable camera. An error while collecting them yields an empty list.
                var listServer = GetAIServerSupportType(CameraSearchModel);
                var faceWatchlistviewmodel = new FaceWatchlistViewModel();
                // The condition search control is bound to the view model's ConditionSearchModel
                // before that model's server list is initialized.
                faceWatchlistControl.ConditionSearchControl.DataContext = faceWatchlistviewmodel.ConditionSearchModel;
                faceWatchlistviewmodel.ConditionSearchModel.InitializeMultiAIServers(listServer);
                faceWatchlistControl.DataContext = faceWatchlistviewmodel;
                watchlistSetupWindow.LayoutFaceWatclistControl.Children.Add(faceWatchlistControl);
            }

            if (HasVehiclewatchlistPermission)
            {
                var vehicleWatchlistControl = new VehicleWatchlistControl(CameraSearchModel);
                watchlistSetupWindow.LayoutVehicleWatchlistControl.Children.Add(vehicleWatchlistControl);
            }

            if (HasLPRWatchlistPermission)
            {
                var lprWatchlistControl = new LPRWatchlistControl(CameraSearchModel);
                watchlistSetupWindow.LayoutLPRWatchlistControl.Children.Add(lprWatchlistControl);
            }

            if (HasOCRWatchlistPermission)
            {
                var ocrWatchlistControl = new OCRWatchlistControl(CameraSearchModel);
                watchlistSetupWindow.LayoutOCRWatchlistControl.Children.Add(ocrWatchlistControl);
            }

            if (HasContainerWatchlistPermission)
            {
                var containerWatchlistControl = new ContainerWatchListControl(CameraSearchModel);
                watchlistSetupWindow.LayoutContainerWatchlistControl.Children.Add(containerWatchlistControl);
            }
        }


        /// <summary>
        /// Gets the ai server support type.
        /// </summary>
        /// <param name="cameraServerModel">The camera server model.</param>
        private List<string> GetAIServerSupportType(CameraSearchViewModel cameraServerModel)
        {
            // Collects the names of servers having any face-capable camera. A null model or a null
            // server list yields an empty list.
            var listServer = new List<string>();
            try
            {
                if (cameraServerModel != null && cameraServerModel.Servers != null)
                {
                    foreach (var server in cameraServerModel.Servers)
                    {
                        if (server.CameraInfo.Any(a => a.Capability.Contains(SystemType.Face.ToString().ToLower())))
                            listServer.Add(server.ServerName);
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.ToString(), MethodBase.GetCurrentMethod().Name);
                // Cleared so that a list filled only partly before the exception is not returned.
                listServer.Clear();
            }
            return listServer;
        }

        /// <summary>
        /// Gets the ai server information.
        /// </summary>
        public void GetAIServerInformation()
        {
            // The connection test runs only when no AI server connection is ready.
            if (AIServerHelper.ReadyAIServerConnections.Count < 1)
                AIServerHelper.TestConnectAIServer();

            // Servers are requested and the section models created synchronously before the tasks
            // start, because both tasks use CameraSearchModel and the section models.
            OnRequestGetServers(PluginWorkspaceType.EventMonitor);
            CreateSectionModels();


            CameraSearchModel.DisplaySelectedCamera(false);


            // Runs on the thread pool in parallel with the tab initialization below. Both tasks
            // touch view model state at the same time.
            Task createListCameraSupportSearchAI = Task.Factory.StartNew(() =>
            {
                CameraSearchModel.CreateCameraSupportedList(PluginWorkspaceType.EventMonitor, SystemType.None, null);
            });

            Task initializeEvents = Task.Factory.StartNew(() =>
            {
                // Within this task the live event tab is always initialized before the past-event
                // tab.
                InitializeControlEventTab(AlarmTypes);
                InitializeControlPastEventTab();
            });

            // Blocks the calling thread until both tasks finish. An exception from either surfaces
            // here as an AggregateException.
            Task.WaitAll(initializeEvents, createListCameraSupportSearchAI);

        }

        /// <summary>
        /// Initializes the control past event tab.
        /// </summary>
        private void InitializeControlPastEventTab()
        {
            // One try covers all five models, so an exception in one skips the initialization of
            // those after it. Models that are null are simply skipped.
            try
            {
                if (PeoplePastEventModel != null)
                {
                    this.PeoplePastEventModel.InitPeopleAlarmEventPastEventTab();
                }

                if (VehiclePastEventModel != null)
                {
                    this.VehiclePastEventModel.InitVehicleAlarmEventPastEventTab();
                }

                if (LPRPastEventModel != null)
                {
                    this.LPRPastEventModel.InitLPRAlarmEventPastEventTab();
                }

                if (AIVMDPastEventModel != null)
                {
                    this.AIVMDPastEventModel.InitAIVMDAlarmEventPastEventTab();
                }

                if (SoundPastEventModel != null)
                {
                    this.SoundPastEventModel.InitSoundAlarmEventPastEventTab();
                }
            }
            catch (Exception ex)
            {
                // The exception is logged by message only, and the method returns normally to the
                // task in GetAIServerInformation.
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
