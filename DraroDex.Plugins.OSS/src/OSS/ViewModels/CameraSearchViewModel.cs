/*
 * Keeps the camera selection of a search screen consistent across four ways of choosing cameras:
 * ticking a camera, a server, an AI application or a facility map. LoadServers fills the tree and
 * subscribes to each server's and camera's change events. CreateCameraSupportedList then decides
 * which applications are offered and which cameras are visible. Group choices go through
 * SetChecked, which sets the _IsUpdatingSelection flag so per-camera callbacks are ignored, then
 * recomputes the tri-state server boxes and the selected count once. DisplaySelectedCamera reports
 * each change to the owner through OnHandleCameraItemCheckedChanged, except during the initial
 * load.
 */
using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.Models.Class;
using DraroDex.Plugins.OSS.Properties;
using DraroDex.Plugins.OSS.ViewModels.CameraSearch;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace DraroDex.Plugins.OSS.ViewModels
{
    /// <summary>
    /// The camera selection of a search screen: the AI servers with their cameras, the AI
    /// applications offered (SupportedCameraList; checking one checks its cameras) and the
    /// facility maps the host handed over.
    /// </summary>
    public class CameraSearchViewModel : ViewModelBase
    {
        private ObservableCollection<ServerViewModel> _Servers = new ObservableCollection<ServerViewModel>();
        private ObservableCollection<SupportedCameraModel> _SupportedCameraList = new ObservableCollection<SupportedCameraModel>();
        private ObservableCollection<MapItemViewModel> _MaplocationItemList = new ObservableCollection<MapItemViewModel>();
        private int _TotalCameraSelected;
        private string _AvailableCameraText;
        private Constants.FilterBorderThicknessStyle _CameraBorderthickness = Constants.FilterBorderThicknessStyle.Bottom;
        private bool _IsExpandMapContainer;
        private bool _IsOpenCameraPopup;
        /// <summary>
        /// True while this class changes several check states itself. Every change handler returns
        /// early while it is set, so one group action leads to one recount instead of one per
        /// camera.
        /// </summary>
        private bool _IsUpdatingSelection;

        public delegate void OnHandleCameraItemCheckedChangedEventHandler();

        /// <summary>Raised when the set of checked cameras changes.</summary>
        public event OnHandleCameraItemCheckedChangedEventHandler OnHandleCameraItemCheckedChanged;

        public CameraSearchViewModel()
        {
            OpenCameraPopupCommand = new RelayCommand<object>(param => true, param => OpenCameraPopup());
            ClosePopupCommand = new RelayCommand<object>(param => true, param => ClosePopup(param));
            CameraPopupKeyDownCommand = new RelayCommand<object>(param => true, param => CameraPopup_KeyDown(param));
            OpenMapLocationCommand = new RelayCommand<object>(param => true, param => OpenMapLocation(param));
            CloseMapContainerCommand = new RelayCommand<object>(param => true, param => CloseMapContainer());
        }

        public ICommand OpenCameraPopupCommand { get; set; }
        public ICommand ClosePopupCommand { get; set; }
        public ICommand CameraPopupKeyDownCommand { get; set; }
        public ICommand OpenMapLocationCommand { get; set; }
        public ICommand CloseMapContainerCommand { get; set; }

        public ObservableCollection<ServerViewModel> Servers
        {
            get => _Servers;
            set { _Servers = value; OnPropertyChanged(); }
        }

        /// <summary>Every camera of every server.</summary>
        public IEnumerable<CameraViewModel> CameraModels => Servers == null
            ? Enumerable.Empty<CameraViewModel>()
            : Servers.SelectMany(s => s.CameraInfo ?? new ObservableCollection<CameraViewModel>());

        public ObservableCollection<SupportedCameraModel> SupportedCameraList
        {
            get => _SupportedCameraList;
            set { _SupportedCameraList = value; OnPropertyChanged(); }
        }

        public ObservableCollection<MapItemViewModel> MaplocationItemList
        {
            get => _MaplocationItemList;
            set { _MaplocationItemList = value; OnPropertyChanged(); }
        }

        public int TotalCameraSelected
        {
            get => _TotalCameraSelected;
            set { _TotalCameraSelected = value; OnPropertyChanged(); }
        }

        public string AvailableCameraText
        {
            get => _AvailableCameraText;
            set { _AvailableCameraText = value; OnPropertyChanged(); }
        }

        public Constants.FilterBorderThicknessStyle CameraBorderthickness
        {
            get => _CameraBorderthickness;
            set { _CameraBorderthickness = value; OnPropertyChanged(); }
        }

        public bool IsExpandMapContainer
        {
            get => _IsExpandMapContainer;
            set { _IsExpandMapContainer = value; OnPropertyChanged(); }
        }

        private MapItemViewModel _SelectedMapItem;

        /// <summary>The facility map shown in the map container.</summary>
        public MapItemViewModel SelectedMapItem
        {
            get => _SelectedMapItem;
            set { _SelectedMapItem = value; OnPropertyChanged(); }
        }

        public bool IsOpenCameraPopup
        {
            get => _IsOpenCameraPopup;
            set { _IsOpenCameraPopup = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Fills the server/camera tree from the cameras the AI servers reported and keeps every
        /// camera's check change flowing back to this model.
        /// </summary>
        public void LoadServers(IEnumerable<ServerViewModel> servers)
        {
            // Handlers are detached from the previous servers and cameras first, so replaced
            // objects no longer call into this model and reloading does not attach a second
            // handler. CameraInfo must be non-null for every server here, unlike in CameraModels.
            foreach (var server in Servers)
            {
                server.OnHandleSelectCameraItemByServer -= SelectCameraItemByServer;
                foreach (var camera in server.CameraInfo)
                {
                    camera.OnHandleCameraCheckedChanged -= CameraCheckedChanged;
                }
            }
            Servers = new ObservableCollection<ServerViewModel>(servers);
            foreach (var server in Servers)
            {
                server.OnHandleSelectCameraItemByServer += SelectCameraItemByServer;
                foreach (var camera in server.CameraInfo)
                {
                    camera.OnHandleCameraCheckedChanged += CameraCheckedChanged;
                }
            }
            // Maps are built after Servers is replaced because LoadMaps looks up camera names and
            // check states through CameraModels.
            LoadMaps();
            // Passing true updates the count and caption without raising
            // OnHandleCameraItemCheckedChanged.
            DisplaySelectedCamera(true);
        }

        /// <summary>
        /// Builds the list of AI applications offered for the screen. The event monitor offers
        /// every application some camera runs; a search screen offers only its own application,
        /// on the given server when one is named. Cameras without the offered applications are
        /// hidden and unchecked.
        /// </summary>
        public void CreateCameraSupportedList(Constants.PluginWorkspaceType workspaceType, Constants.SystemType systemType, string serverName)
        {
            // The old application items are detached before the list is rebuilt, for the same
            // reason as in LoadServers.
            foreach (var item in SupportedCameraList)
            {
                item.OnHandleSelectCameraBySupportedApp -= SelectCameraBySupportedApp;
            }

            List<string> applications;
            // With no system type, every capability of every camera is offered, lower-cased,
            // de-duplicated and sorted: capabilities "Face", "face" and "Body" give "body" then
            // "face". Otherwise the single entry is the enum name in lower case.
            if (systemType == Constants.SystemType.None)
            {
                applications = CameraModels.SelectMany(c => c.Capability ?? new List<string>())
                    .Select(c => c.ToLower()).Distinct().OrderBy(c => c).ToList();
            }
            else
            {
                applications = new List<string> { systemType.ToString().ToLower() };
            }

            var list = new ObservableCollection<SupportedCameraModel>();
            var index = 0;
            foreach (var application in applications)
            {
                // TextSupported shows the enum name when the string converts to a known system
                // type and the raw lower-case string otherwise. SortIndex follows the order of the
                // applications list.
                var type = Utilities.ConvertStringToSystemTypeEnum(application);
                var item = new SupportedCameraModel
                {
                    IsUpdateSupportCameraItem = true,
                    SupportedValue = application,
                    TextSupported = type != Constants.SystemType.None ? type.ToString() : application,
                    SortIndex = index++,
                    HasRecordingWindowType = workspaceType == Constants.PluginWorkspaceType.RecordingSearch,
                };
                // The handler is attached only after this initial unchecking, so building the list
                // never reaches SelectCameraBySupportedApp.
                item.IsSupportedAppChecked = false;
                item.IsUpdateSupportCameraItem = false;
                item.OnHandleSelectCameraBySupportedApp += SelectCameraBySupportedApp;
                list.Add(item);
            }
            SupportedCameraList = list;

            // Visibility and unchecking are applied under the flag, so any CameraCheckedChanged
            // they cause returns early. A camera stays visible only when its server matches
            // serverName (or no server is named) and it runs at least one offered application,
            // compared in lower case.
            _IsUpdatingSelection = true;
            foreach (var server in Servers)
            {
                var serverMatches = string.IsNullOrEmpty(serverName) || server.ServerName == serverName;
                foreach (var camera in server.CameraInfo)
                {
                    var runs = camera.Capability != null && camera.Capability.Any(c => applications.Contains(c.ToLower()));
                    camera.IsVisible = serverMatches && runs;
                    if (!camera.IsVisible)
                    {
                        camera.IsChecked = false;
                    }
                }
            }
            _IsUpdatingSelection = false;
            // One recount runs after all cameras are settled. Passing false also notifies the
            // owner.
            DisplaySelectedCamera(false);
        }

        /// <summary>
        /// Marks the function (attribute, photo or free-text search) of an application as the
        /// one in use, unmarking the application's other functions.
        /// </summary>
        public void CheckedCameraSupportedFuntion(string supportedApp, string functionSupported)
        {
            // Returns without any change when the application is not listed or has no function
            // list.
            var application = SupportedCameraList.FirstOrDefault(a => a.SupportedValue == supportedApp);
            if (application?.SupportedFuntions == null)
            {
                return;
            }
            foreach (var function in application.SupportedFuntions)
            {
                function.IsUpdateSupportFuntion = true;
                // Exactly the functions whose text equals functionSupported end up checked.
                // IsUpdateSupportFuntion is set before each assignment and cleared right after it.
                function.IsSupportedFuntionChecked = function.TextSupportedFuntion == functionSupported;
                function.IsUpdateSupportFuntion = false;
            }
        }

        /// <summary>True when the camera can search by photo for the given application.</summary>
        public bool GetSupportPhotoByCameraId(string cameraId, string systemType)
        {
            // The application name is compared in lower case on both sides. A null systemType or
            // an unknown cameraId gives false.
            var application = systemType?.ToLower();
            return CameraModels.Any(c => c.CameraId == cameraId
                                         && c.PhotoSupportedMatching != null
                                         && c.PhotoSupportedMatching.Any(p => p.ToLower() == application));
        }

        /// <summary>Counts the checked cameras and updates the caption.</summary>
        public void DisplaySelectedCamera(bool isLoaded)
        {
            // Only visible cameras count. With five visible cameras of which two are checked,
            // TotalCameraSelected is 2 and the caption is the AvailableCameras text followed by "
            // (5)". Hidden cameras, checked or not, are left out of both numbers.
            var visible = CameraModels.Where(c => c.IsVisible).ToList();
            TotalCameraSelected = visible.Count(c => c.IsChecked == true);
            AvailableCameraText = string.Format("{0} ({1})", Resources.AvailableCameras, visible.Count);
            if (!isLoaded)
            {
                OnHandleCameraItemCheckedChanged?.Invoke();
            }
        }

        public void OpenCameraPopup()
        {
            IsOpenCameraPopup = true;
        }

        public void ClosePopup(object param)
        {
            IsOpenCameraPopup = false;
        }

        public void CameraPopup_KeyDown(object param)
        {
            // Only the Escape key closes the popup; other keys and other parameter types are
            // ignored.
            if (param is KeyEventArgs e && e.Key == Key.Escape)
            {
                ClosePopup(param);
            }
        }

        /// <summary>Opens the facility map chosen (the map item or its id).</summary>
        public void OpenMapLocation(object param)
        {
            // The command may pass a map item or its id as a string. An id with no matching map
            // clears SelectedMapItem and collapses the container.
            var mapId = param is MapItemViewModel map ? map.MapItemID : param as string;
            SelectedMapItem = MaplocationItemList.FirstOrDefault(m => m.MapItemID == mapId);
            IsExpandMapContainer = SelectedMapItem != null;
        }

        public void CloseMapContainer()
        {
            IsExpandMapContainer = false;
        }

        private void LoadMaps()
        {
            // Old map items are detached before they are replaced.
            foreach (var item in MaplocationItemList)
            {
                item.OnCheckedChangeMapItem -= CheckedChangeMapItem;
            }
            var maps = new ObservableCollection<MapItemViewModel>();
            // A null result from GetMaps gives an empty map list.
            foreach (var map in DraroDexFactory.GetMaps() ?? new List<Map>())
            {
                var item = new MapItemViewModel
                {
                    MapItemID = map.MapID,
                    Name = map.MapName,
                    CameraItems = map.CameraMaps.Select(c =>
                    {
                        // Each placed camera is matched by id against the loaded cameras. An id
                        // with no loaded camera keeps its id but gets no name or server and starts
                        // unchecked. The check state is copied once, at load time.
                        var camera = CameraModels.FirstOrDefault(x => x.CameraId == c.CameraID);
                        return new MapCameraItem
                        {
                            CameraId = c.CameraID,
                            CameraName = camera?.CameraName,
                            SrvIdCamera = camera?.ServerId,
                            IsChecked = camera?.IsChecked == true
                        };
                    }).ToList()
                };
                item.OnCheckedChangeMapItem += CheckedChangeMapItem;
                maps.Add(item);
            }
            MaplocationItemList = maps;
        }

        /// <summary>Checking a map checks the cameras placed on it.</summary>
        private void CheckedChangeMapItem(string mapItemID, bool? state)
        {
            // A null state (the mixed state of a map box) is ignored, as are changes raised while
            // the flag is set.
            if (_IsUpdatingSelection || state == null)
            {
                return;
            }
            var map = MaplocationItemList.FirstOrDefault(m => m.MapItemID == mapItemID);
            if (map == null)
            {
                return;
            }
            var ids = map.CameraItems.Select(c => c.CameraId).ToList();
            // Only visible cameras on the map are changed; hidden ones keep their state.
            SetChecked(CameraModels.Where(c => c.IsVisible && ids.Contains(c.CameraId)), state.Value);
        }

        private void SelectCameraItemByServer(string serverName, bool status)
        {
            if (_IsUpdatingSelection)
            {
                return;
            }
            var server = Servers.FirstOrDefault(s => s.ServerName == serverName);
            if (server != null)
            {
                // Ticking a server sets all its visible cameras to the same state. An unknown
                // server name does nothing.
                SetChecked(server.CameraInfo.Where(c => c.IsVisible), status);
            }
        }

        private void SelectCameraBySupportedApp(bool? status, string supportedItem)
        {
            if (_IsUpdatingSelection || status == null)
            {
                return;
            }
            // supportedItem is compared with lower-cased capabilities, matching the lower-case
            // SupportedValue given to each application item.
            SetChecked(CameraModels.Where(c => c.IsVisible && c.Capability != null && c.Capability.Any(x => x.ToLower() == supportedItem)), status.Value);
        }

        private void SetChecked(IEnumerable<CameraViewModel> cameras, bool status)
        {
            // The query is materialized before any camera changes, and the flag keeps the
            // per-camera callbacks silent. The server states and the count are then recomputed
            // once at the end.
            _IsUpdatingSelection = true;
            foreach (var camera in cameras.ToList())
            {
                camera.IsChecked = status;
            }
            _IsUpdatingSelection = false;
            UpdateServerStates();
            DisplaySelectedCamera(false);
        }

        private void CameraCheckedChanged(CameraViewModel camera)
        {
            // A single camera change made outside a group action recomputes the server boxes and
            // the count right away.
            if (_IsUpdatingSelection)
            {
                return;
            }
            UpdateServerStates();
            DisplaySelectedCamera(false);
        }

        /// <summary>A server is checked when all its shown cameras are, unchecked when none is.</summary>
        private void UpdateServerStates()
        {
            // With three visible cameras all checked a server gets true, with one of three it gets
            // null (mixed), and with none it gets false. A server with no visible camera is always
            // false. AllowSelectServerItem is turned off while IsServerChecked is written and back
            // on afterwards.
            foreach (var server in Servers)
            {
                var shown = server.CameraInfo.Where(c => c.IsVisible).ToList();
                bool? state = shown.Count > 0 && shown.All(c => c.IsChecked == true) ? true
                    : shown.Any(c => c.IsChecked == true) ? (bool?)null : false;
                server.AllowSelectServerItem = false;
                server.IsServerChecked = state;
                server.AllowSelectServerItem = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Detaching every handler removes the references that the servers, cameras and
                // application items hold to this model. The owner's subscription is dropped as
                // well.
                foreach (var server in Servers)
                {
                    server.OnHandleSelectCameraItemByServer -= SelectCameraItemByServer;
                    foreach (var camera in server.CameraInfo)
                    {
                        camera.OnHandleCameraCheckedChanged -= CameraCheckedChanged;
                    }
                }
                foreach (var item in SupportedCameraList)
                {
                    item.OnHandleSelectCameraBySupportedApp -= SelectCameraBySupportedApp;
                }
                OnHandleCameraItemCheckedChanged = null;
            }
            base.Dispose(disposing);
        }
    }
}
