/*
 * Hosts the plug-in inside a sample window. It reads maps, users, server connections and the
 * current user, hands them to DraroDexFactory, and answers the factory's and CallBack's events by
 * saving those settings back to XML files under SampleData. Two menu tabs, plug-in setup and the
 * plug-in itself, open and close through button commands. Opening the plug-in tab with no saved
 * server connections loads local cameras and XML thumbnail results and puts the factory in local
 * mode. When the factory opens a recording, a SamplePlaybackControl is built, and transport
 * commands go as text messages over a named pipe; a background loop keeps the camera id to
 * snapshot file map that the snapshot callback reads.
 */
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Domain.Response.Models;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.SampleApp.Model;
using DraroDex.Plugins.OSS.SampleApp.Views;
using DraroDex.Plugins.OSS.ViewModels;
using DraroDex.Plugins.OSS.Views;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Xml;
using System.Xml.Serialization;
using CameraViewModel = DraroDex.Plugins.OSS.ViewModels.CameraSearch.CameraViewModel;
using Map = DraroDex.Plugins.OSS.Models.Map;
using Resources = DraroDex.Plugins.OSS.SampleApp.Properties.Resources;
using Constants = DraroDex.Plugins.OSS.Common.Constants;

namespace DraroDex.Plugins.OSS.SampleApp.ViewModels
{
    /// <summary>
    /// View model for the sample host window. The constructor loads the sample data and passes it
    /// to DraroDexFactory. It then subscribes to factory and CallBack events and starts a loop that
    /// rescans snapshot images every 10 seconds. Playback commands act only while a playback is
    /// shown and a demo video was found, and they reach the demo player through the named pipe.
    /// </summary>
    public class SampleAppViewModel : ViewModelBase,IDisposable
    {
        #region Declares
        public enum MenuIndex
        {
            PluginSetup,
            ThumbnailSearch
        }
        /// <summary>
        /// Pack URIs for the two play/pause button images, which GetImageSourceForPlayButton loads
        /// from this assembly's resources.
        /// </summary>
        private const string PausePNG = "pack://application:,,,/DraroDex.Plugins.OSS.SampleApp;component/Resources/Pause.png";
        private const string PlayPNG = "pack://application:,,,/DraroDex.Plugins.OSS.SampleApp;component/Resources/Play.png";
        /// <summary>
        /// Pipe name that SendMessage uses for every transport message.
        /// </summary>
        private const string PipeName = "PlaybackDemoPipe";
        /// <summary>
        /// Whether the view shows playback as running. SetMediaLayout sets it true and PlayPrevious
        /// flips it after each PlayPause message. No reply from the player is read, so this flag
        /// alone decides which icon and text are shown.
        /// </summary>
        bool IsPlaying = false;        
        /// <summary>
        /// Message texts sent over the pipe. PlayPause, Export, Snapshot, Next and Prev are sent on
        /// their own; Rewind and Fast are followed by a bar and the new rate.
        /// </summary>
        private const string messPlayPause = "PlayPause";
        private const string messExport = "Export";
        private const string messSnapshot = "Snapshot";
        private const string messRewind = "Rewind";
        private const string messFast = "Fast";
        private const string messNext = "Next";
        private const string messPrev = "Prev";
        /// <summary>
        /// Static, so every instance shares one source. The constructor creates it only while it is
        /// null, and Dispose cancels it to end the snapshot scan loop.
        /// </summary>
        private static CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Relative to the application base directory, unlike the other SampleData paths, which are
        /// built from the process working directory.
        /// </summary>
        private const string _PATH_FOLDER_IMAGE_SNAPSHOT = @"SampleData\InterestRegionSnapshot";
        /// <summary>
        /// Set by SetMediaLayout while a recording is shown and cleared by PlaybackClosing;
        /// AddPlaybackDemo does nothing while it is null.
        /// </summary>
        private SamplePlaybackControl PlaybackControl = null;
        public bool IsUsePluginSetup { get; set; } = false;
        /// <summary>
        /// Maps camera id to snapshot image path. The scan loop writes it on the thread pool while
        /// GetSnapShotCustom reads it from the factory's event, so the two can run at the same
        /// time.
        /// </summary>
        private ConcurrentDictionary<string, string> _SnapShotImage = null;
        #endregion
        #region Command define
        public ICommand CloseSampleAppCommand { get; set; }
        public ICommand CloseItemCommand { get; set; }
        public ICommand SelectItemCommand { get; set; }
        public ICommand PlayPreviousCommand { get; }
        public ICommand PreviousFrameCommand { get; }
        public ICommand NextFrameCommand { get; }
        public ICommand RewindCommand { get; }
        public ICommand FastPlaybackCommand { get; }
        public ICommand ExportVideoCommand { get; }
        public ICommand SnapshotCommand { get; }
        #endregion

        #region Properties/Fields
        private string windowTitle;
        private double _MaxHeight;
        public string WindowTitle
        {
            get { return windowTitle; }
            set
            {
                windowTitle = value;
                OnPropertyChanged("WindowTitle");
            }
        }
        public double MaxHeight
        {
            get { return _MaxHeight; }
            set
            {
                _MaxHeight = value;
                OnPropertyChanged("MaxHeight");
            }
        }
        private Visibility pluginSetupVisibility = Visibility.Collapsed;
        public Visibility PluginSetupVisibility
        {
            get { return pluginSetupVisibility; }
            set
            {
                pluginSetupVisibility = value;
                OnPropertyChanged("PluginSetupVisibility");
            }
        }
        private Visibility _iAGPluginVisibility = Visibility.Collapsed;
        public Visibility iAGPluginVisibility
        {
            get { return _iAGPluginVisibility; }
            set
            {
                _iAGPluginVisibility = value;
                OnPropertyChanged("iAGPluginVisibility");
            }
        }
        private List<MainMenuModel> listMenuItems;
        public List<MainMenuModel> ListMenuItems
        {
            get { return listMenuItems; }
            set
            {
                listMenuItems = value;
                OnPropertyChanged("ListMenuItems");
            }
        }
        private ObservableCollection<MainMenuModel> listMenuSelected = new ObservableCollection<MainMenuModel>();
        public ObservableCollection<MainMenuModel> ListMenuSelected
        {
            get { return listMenuSelected; }
            set
            {
                listMenuSelected = value;
                OnPropertyChanged("ListMenuSelected");
            }
        }
        private MainMenuModel _MenuSelected;
        public MainMenuModel MenuSelected
        {
            get { return _MenuSelected; }
            set
            {
                _MenuSelected = value;
                OnPropertyChanged("MenuSelected");
            }
        }
        private MainMenuModel _ActiveItem;
        public MainMenuModel ActiveItem
        {
            get { return _ActiveItem; }
            set
            {
                _ActiveItem = value;
                OnPropertyChanged("ActiveItem");
                // Every assignment, even of the item already active, reruns SelectMenuItem after
                // the change notification, so panel visibility and its side effects follow the
                // active item.
                SelectMenuItem();
            }
        }
        private List<Camera> _Cameras;
        public List<Camera> Cameras
        {
            get
            {
                return _Cameras;
            }
            set
            {
                _Cameras = value;
                OnPropertyChanged("Cameras");
            }
        }
        private List<Map> _Maps;

        public List<Map> Maps
        {
            get
            {
                return _Maps;
            }
            set
            {
                _Maps = value;
                OnPropertyChanged("Maps");
            }
        }
        private List<UserMng> _UserMngs;

        public List<UserMng> UserMngs
        {
            get
            {
                return _UserMngs;
            }
            set
            {
                _UserMngs = value;
                OnPropertyChanged("UserMngs");
            }
        }
        private int menuItemIndex;
        public int MenuItemIndex
        {
            get { return menuItemIndex; }
            set
            {
                menuItemIndex = value;
                OnPropertyChanged("MenuItemIndex");
            }
        }
        private List<ServerConnection> _ServerConnections;

        public List<ServerConnection> ServerConnections
        {
            get
            {
                return _ServerConnections;
            }
            set
            {
                _ServerConnections = value;
                OnPropertyChanged("ServerConnections");
            }
        }
        private User _CurrentUser;

        public User CurrentUser
        {
            get
            {
                return _CurrentUser;
            }
            set
            {
                _CurrentUser = value;
                OnPropertyChanged("CurrentUser");
            }
        }
        #region Demo Properties
        private DraroDex.Plugins.OSS.Domain.Models.BaseThumbnail _CurrentThumbnail;
        public DraroDex.Plugins.OSS.Domain.Models.BaseThumbnail CurrentThumbnail
        {
            get { return _CurrentThumbnail; }
            set
            {
                _CurrentThumbnail = value;
                OnPropertyChanged("CurrentThumbnail");
            }
        }
        /// <summary>
        /// IsDisplayPlayback and IsHaveVideo together gate every transport command. The first
        /// follows the open and close recording events, the second the result of the last
        /// demo-video check.
        /// </summary>
        private bool _IsDisplayPlayback = false;
        public bool IsDisplayPlayback
        {
            get { return _IsDisplayPlayback; }
            set
            {
                _IsDisplayPlayback = value;
                OnPropertyChanged("IsDisplayPlayback");
            }
        }
        private bool _IsHaveVideo = false;
        public bool IsHaveVideo
        {
            get { return _IsHaveVideo; }
            set
            {
                _IsHaveVideo = value;
                OnPropertyChanged("IsHaveVideo");
            }
        }
        private BitmapImage _PlayImageSource;
        public BitmapImage PlayImageSource
        {
            get { return _PlayImageSource; }
            set
            {
                _PlayImageSource = value;
                OnPropertyChanged("PlayImageSource");
            }
        }
        /// <summary>
        /// Playback rate sent with Rewind and Fast messages. It starts at 1 and the two rate
        /// ladders keep it within -32 to 32.
        /// </summary>
        private float _CurrentRate = 1;
        public float CurrentRate
        {
            get { return _CurrentRate; }
            set
            {
                _CurrentRate = value;
                // The text is written to the backing field directly, so this one setter raises
                // both notifications. ToString uses the current culture, so under a comma-decimal
                // culture 0.5 shows as 0,5x.
                _CurrentRateText = _CurrentRate.ToString() + "x";
                OnPropertyChanged("CurrentRate");
                OnPropertyChanged("CurrentRateText");
            }
        }
        private string _CurrentRateText;
        public string CurrentRateText
        {
            get { return _CurrentRateText; }
            // Setting the text alone leaves CurrentRate unchanged; the rewind and fast ladders
            // read only CurrentRate.
            set
            {
                _CurrentRateText = value;
                OnPropertyChanged("CurrentRateText");
            }
        }
        private string _PlayPauseText;
        public string PlayPauseText
        {
            get { return _PlayPauseText; }
            set
            {
                _PlayPauseText = value;
                OnPropertyChanged("PlayPauseText");
            }
        }
        #endregion
        private List<LocalModeCamera> _LocalModeCameras;
        public List<LocalModeCamera> LocalModeCameras
        {
            get
            {
                return _LocalModeCameras;
            }
            set
            {
                _LocalModeCameras = value;
                OnPropertyChanged("LocalModeCameras");
            }
        }
        private iAGPluginView _iAGPluginView;
        public iAGPluginView iAGPluginView
        {
            get
            {
                return _iAGPluginView;
            }
            set
            {
                _iAGPluginView = value;
                OnPropertyChanged("iAGPluginView");
            }
        }
        /// <summary>
        /// Created anew each time SelectItem opens the plug-in tab, and passed to the new
        /// iAGPluginView.
        /// </summary>
        private iAGPluginViewModel ViewModel;
        private int _RetryCount = 0;
        public int RetryCount
        {
            get
            {
                return _RetryCount;
            }
            set
            {
                _RetryCount = value;
                OnPropertyChanged("RetryCount");
            }
        }
        #endregion
        public SampleAppViewModel()
        {
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                // Avoid running design code at design time.
                return;
            }

            // The map and the token source must exist before RunBackgroundTask starts below,
            // because the loop uses both right away.
            if (_SnapShotImage == null)
            {
                _SnapShotImage = new ConcurrentDictionary<string, string>();
            }
            if (_cancellationTokenSource == null)
            {
                _cancellationTokenSource = new CancellationTokenSource();
            }
            // Every can-execute returns true. The playback commands check IsDisplayPlayback and
            // IsHaveVideo themselves and do nothing otherwise.
            CloseSampleAppCommand = new RelayCommand<object>(param => true, param => CloseSampleApp(param));
            CloseItemCommand = new RelayCommand<object>(param => true, param => CloseItem(param));
            SelectItemCommand = new RelayCommand<object>(param => true, param => SelectItem(param));
            PlayPreviousCommand = new RelayCommand<object>(param => true, param => PlayPrevious());
            PreviousFrameCommand = new RelayCommand<object>(param => true, param => PreviousFrame());
            NextFrameCommand = new RelayCommand<object>(param => true, param => NextFrame());
            RewindCommand = new RelayCommand<object>(param => true, param => Rewind());
            FastPlaybackCommand = new RelayCommand<object>(param => true, param => FastPlayback());
            ExportVideoCommand = new RelayCommand<object>(param => true, param => ExportVideo());
            SnapshotCommand = new RelayCommand<object>(param => true, param => Snapshot());
            LoadMenuItems();
            // Data is loaded before the factory setters below, so they receive the loaded lists.
            // Whatever a failed loader, and the loaders after it, left unset is passed on as it
            // is.
            LoadDataSample();
            // Started before the event subscriptions; until its first scan has run, snapshot
            // requests find no images.
            Task.Run(() => RunBackgroundTask());
            DraroDexFactory.SetMaps(Maps);
            DraroDexFactory.SetServerConnections(ServerConnections);
            DraroDexFactory.SetCurrentUser(CurrentUser);
            DraroDexFactory.SetUserMngConfig(UserMngs);
            // Each handler below is how the factory and CallBack call back into this view model:
            // opening and closing recordings, saving settings, right-click actions, demo-video
            // checks and snapshot requests.
            DraroDexFactory.OnHandleOpenRecordingEvent += SetMediaLayout;
            CallBack.OnHandleAddPlaybackDemoEvent += AddPlaybackDemo;
            DraroDexFactory.OnHandleCloseRecordingEvent += PlaybackClosing;
            DraroDexFactory.OnHandleSaveServerConnectionsEvent += SaveServerConnections;
            DraroDexFactory.OnHandleSaveCurrentUserEvent += SaveCurrentUser;
            DraroDexFactory.OnHandleSaveUserManagementEvent += SaveUserConfiguration;
            DraroDexFactory.OnHandleSavePresetEvent += SavePreset;
            DraroDexFactory.OnHandleRightClickEvent += RightClickAction;
            CallBack.OnHandleCheckExistsVideoDemoEvent += CheckExistsVideoDemo;
            DraroDexFactory.OnHandleGetSnapshotEvent += GetSnapShotCustom;
            // Height of a maximized window on the primary display, exposed to the view through
            // MaxHeight.
            MaxHeight = SystemParameters.MaximizedPrimaryScreenHeight;
        }        

        private List<DraroDex.Plugins.OSS.Domain.Response.Models.AlarmType> GetAlarmTypeEvent()
        {
            var alarmTypeResponse = new List<AlarmType>();
            return alarmTypeResponse;
        }
        /// <summary>
        /// Answers the factory's snapshot request. The camera id is looked up among the scanned
        /// files, whose names without extension are the ids, and the file bytes come back
        /// base64-encoded in imageBase64. For id cam01 and file cam01.jpg, the whole jpg is read
        /// and encoded. An empty id, or an id with no file, returns false.
        /// </summary>
        private bool GetSnapShotCustom(string cameraId, ref string imageBase64)
        {
            // Cleared first, so every false return leaves imageBase64 empty for the caller.
            imageBase64 = string.Empty;
            if (cameraId == string.Empty) return false;
            if (_SnapShotImage.ContainsKey(cameraId))
            {
                string _url = string.Empty;
                if (_SnapShotImage.TryGetValue(cameraId, out _url))
                {
                    // The file is read at request time, so its current content is returned. A file
                    // deleted since the last scan makes ReadAllBytes throw to the caller.
                    byte[] _bites = File.ReadAllBytes(_url);
                    imageBase64 = Convert.ToBase64String(_bites);
                    return true;
                }

            }

            return false;
        }
        /// <summary>
        /// Scans once at start and then every 10000 ms. Cancellation is checked only between
        /// rounds, so after Dispose the loop ends when the current delay finishes.
        /// </summary>
        private async Task RunBackgroundTask()
        {
            while (!_cancellationTokenSource.IsCancellationRequested)
            {
                GetImageToListLocalTest();
                await Task.Delay(10000);
            }
        }
        /// <summary>
        /// Rebuilds the camera map from the snapshot folder. The map is emptied before the folder
        /// check, so a missing or empty folder leaves no images. For
        /// InterestRegionSnapshot\cam01.png the key is cam01. When two files share a base name,
        /// TryAdd keeps the one GetFiles lists first.
        /// </summary>
        private void GetImageToListLocalTest()
        {

            string _pathing = AppDomain.CurrentDomain.BaseDirectory + _PATH_FOLDER_IMAGE_SNAPSHOT;
            _SnapShotImage.Clear();
            if (!Directory.Exists(_pathing)) return;
            var imagePaths = Directory.GetFiles(_pathing, "*.*").ToArray();
            if (imagePaths.Length == 0) return;
            foreach (var path in imagePaths)
            {
                var cameraId = Path.GetFileNameWithoutExtension(path);
                _SnapShotImage.TryAdd(cameraId, path);
            }
        }

        /// <summary>
        /// The ids matter: SelectMenuItem, CloseItem and SelectItem branch on 1 for plug-in setup
        /// and 2 for the plug-in, and the menu buttons' Tag must hold these ids as text.
        /// </summary>
        public void LoadMenuItems()
        {
            ListMenuItems = new List<MainMenuModel>
             {
                 new MainMenuModel{Id = 1,ParentId = 0,Name = "Plugin Setup" },
                 new MainMenuModel { Id = 2, ParentId = 0, Name = "DraroDex Plugin" },
              };
        }

        /// <summary>
        /// Shows the panel for ActiveItem. Id 1 shows setup, hides the plug-in and reloads user
        /// management. Id 2 hides setup and shows the plug-in. Any other id changes nothing.
        /// </summary>
        public void SelectMenuItem()
        {
            if (ActiveItem == null)
                return;
            switch (ActiveItem.Id)
            {
                case 1:
                    {
                        PluginSetupVisibility = Visibility.Visible;
                        iAGPluginVisibility = Visibility.Collapsed;
                        IsUsePluginSetup = true;
                        LoadUserManagement();
                        break;
                    }

                case 2:
                    {
                        PluginSetupVisibility = Visibility.Collapsed;
                        // Not awaited, so the plug-in panel becomes visible before local data may
                        // have loaded, and an exception from LoadDataFromText stays inside this
                        // task.
                        var taskDraroDex = Task.Run(async () =>
                        {
                            // With no saved server connections, the factory is switched to local
                            // mode and given the cameras and thumbnails read from SampleData.
                            if (ServerConnections.Count == 0)
                            {
                                LoadDataFromText();
                                DraroDexFactory.IsLocalMode = true;
                                CallBack.SetLocalModeCameras(LocalModeCameras);
                            }
                        });
                        iAGPluginVisibility = Visibility.Visible;
                        break;
                    }
            }
        }
        /// <summary>
        /// One try covers all four loaders in order. An exception in one is logged by its message
        /// and skips the loaders after it.
        /// </summary>
        public void LoadDataSample()
        {
            try
            {
                LoadMapsInfo();
                LoadUserManagement();
                LoadDraroDexServerConnection();
                LoadCurrentLoginUser();               
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Maps.xml must exist, or File.OpenRead throws and LoadDataSample logs it. Maps is set to
        /// an empty list first, and that list remains if reading fails.
        /// </summary>
        private void LoadMapsInfo()
        {
            Maps = new List<Map>();
            // From here on, paths are built from Environment.CurrentDirectory, so SampleData must
            // sit under the directory the app is started from.
            string pathSetting = System.Environment.CurrentDirectory + @"\SampleData\Maps.xml";
            var serializer = new XmlSerializer(typeof(List<Map>));
            using (FileStream file = File.OpenRead(pathSetting))
            {
                Maps = (List<Map>)serializer.Deserialize(file);
                file.Close();
            }
        }
        private void LoadCurrentLoginUser()
        {
            CurrentUser = DataHelper.GetCurrentUser();
        }
        /// <summary>
        /// A missing ServerConnections.xml leaves an empty list, which SelectMenuItem and
        /// SelectItem treat as local mode.
        /// </summary>
        public void LoadDraroDexServerConnection()
        {
            ServerConnections = new List<ServerConnection>();
            string pathServerConnection = System.Environment.CurrentDirectory + @"\SampleData\ServerConnections.xml";
            if (File.Exists(pathServerConnection))
            {
                var serializer = new XmlSerializer(typeof(List<ServerConnection>));
                using (FileStream file = File.OpenRead(pathServerConnection))
                {
                    ServerConnections = (List<ServerConnection>)serializer.Deserialize(file);
                    file.Close();
                }
            }
        }

        public void LoadUserManagement()
        {
            UserMngs = DataHelper.GetListOfUserMng();
        }
        /// <summary>
        /// Loads local-mode data in two parts. Cameras come from Cameras.xml, whose root element is
        /// ArrayOfCamera instead of XmlSerializer's default root for List&lt;LocalModeCamera&gt;.
        /// Thumbnail results come from each XML file in SampleData\TextData. Each result file is
        /// sorted by its root element into the person, face, vehicle or LocalModeLPR list, and the
        /// four lists become DraroDexFactory.LocalThumbnail.
        /// </summary>
        public void LoadDataFromText()
        {
            //get camera
            XmlSerializer SerializerObj = null;
            // A missing Cameras.xml leaves this list empty.
            LocalModeCameras = new List<LocalModeCamera>();
            string pathSetting = System.Environment.CurrentDirectory + @"\SampleData\Cameras.xml";            
            SerializerObj = new XmlSerializer(typeof(List<LocalModeCamera>), new XmlRootAttribute("ArrayOfCamera"));
            if (File.Exists(pathSetting))
            {
                using (FileStream file = File.OpenRead(pathSetting))
                {
                    var reader = new CustomXmlReader(file);
                    LocalModeCameras = (List<LocalModeCamera>)SerializerObj.Deserialize(reader);
                    file.Close();
                }
            }
            //get result
            string pathTextData = System.Environment.CurrentDirectory + @"\SampleData\TextData\";
            var lstPerson = new List<LocalModePerson>();
            var lstVehicle = new List<LocalModeVehicle>();
            var lstFace = new List<LocalModeFace>();
            var lstLPR = new List<LocalModeLPR>();
            // The TextData folder must exist, or GetFiles throws out of this method. Only *.xml
            // files are read.
            foreach (var item in Directory.GetFiles(pathTextData, "*.xml"))
            {
                using (FileStream fs = File.OpenRead(item))
                {

                    // At most one branch matches, because the root name is compared with four
                    // different type names. Each check parses the file again with XmlDocument;
                    // only the matching Deserialize reads the stream fs. A file whose root matches
                    // none of the types is skipped.
                    if (IsXmlMatchingObjectStructure<LocalModePerson>(item))
                    {
                        SerializerObj = new XmlSerializer(typeof(LocalModePerson));
                        LocalModePerson obj = (LocalModePerson)SerializerObj.Deserialize(fs);
                        // Dates are normalized to yyyy-MM-dd HH:mm:ss.fff. The thumbnail file name
                        // is the XML file's name without its extension, e.g. p001 for p001.xml.
                        obj.GeneralInfo.ShotDateTime = ConvertShotDateTime(obj.GeneralInfo.ShotDateTime);
                        obj.GeneralInfo.ThumbnailFileName = Path.GetFileNameWithoutExtension(item);
                        lstPerson.Add(obj);
                    }
                    if (IsXmlMatchingObjectStructure<LocalModeFace>(item))
                    {
                        SerializerObj = new XmlSerializer(typeof(LocalModeFace));
                        LocalModeFace obj = (LocalModeFace)SerializerObj.Deserialize(fs);
                        obj.GeneralInfo.ShotDateTime = ConvertShotDateTime(obj.GeneralInfo.ShotDateTime);
                        obj.GeneralInfo.ThumbnailFileName = Path.GetFileNameWithoutExtension(item);
                        lstFace.Add(obj);
                    }
                    if (IsXmlMatchingObjectStructure<LocalModeVehicle>(item))
                    {
                        SerializerObj = new XmlSerializer(typeof(LocalModeVehicle));
                        LocalModeVehicle obj = (LocalModeVehicle)SerializerObj.Deserialize(fs);
                        obj.GeneralInfo.ShotDateTime = ConvertShotDateTime(obj.GeneralInfo.ShotDateTime);
                        obj.GeneralInfo.ThumbnailFileName = Path.GetFileNameWithoutExtension(item);
                        lstVehicle.Add(obj);
                    }
                    if (IsXmlMatchingObjectStructure<LocalModeLPR>(item))
                    {
                        SerializerObj = new XmlSerializer(typeof(LocalModeLPR));
                        LocalModeLPR obj = (LocalModeLPR)SerializerObj.Deserialize(fs);
                        obj.GeneralInfo.ShotDateTime = ConvertShotDateTime(obj.GeneralInfo.ShotDateTime);
                        obj.GeneralInfo.ThumbnailFileName = Path.GetFileNameWithoutExtension(item);
                        lstLPR.Add(obj);
                    }
                }
            }
            // Replaced as a whole on each run, so results from an earlier load do not remain.
            DraroDexFactory.LocalThumbnail = new LocalModeThumbnail
            {
                LocalModePeople = lstPerson,
                LocalModeFaces = lstFace,
                LocalModeVehicles = lstVehicle,
                LocalModeLPRs = lstLPR,
            };
        }
        /// <summary>
        /// Always returns a full yyyy-MM-dd HH:mm:ss.fff text. Text already in that form comes back
        /// unchanged. A time-only value such as 08:15:30.250 is put on yesterday's date, giving
        /// yesterday's date, a space and 08:15:30.250. Anything else, null included, becomes the
        /// current time one day back.
        /// </summary>
        private string ConvertShotDateTime(string shotDateTime)
        {
            string defaultValue;
            DateTime datetim = DateTime.Now;
            datetim = datetim.AddDays(-1);
            defaultValue = datetim.ToString("yyyy-MM-dd HH:mm:ss.fff");
            
            try
            {
                string[] validFormat = { "yyyy-MM-dd HH:mm:ss.fff" };
                string[] validFormat1 = { "HH:mm:ss.fff" };
                if (DateTime.TryParseExact(shotDateTime, validFormat, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime parsedDate))
                {
                    return shotDateTime;
                }
                else if (DateTime.TryParseExact(shotDateTime, validFormat1, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out parsedDate))
                {
                    datetim = DateTime.Now;
                    datetim = datetim.AddDays(-1);
                    return datetim.ToString("yyyy-MM-dd") + " " + shotDateTime;
                }
                else
                {
                    return defaultValue;
                }
            }
            catch
            {
                return defaultValue;
            }
        }
        /// <summary>
        /// Compares only the root element name with the type's simple name, ignoring case: a root
        /// named localmodeperson matches LocalModePerson. Child elements are not checked, and a
        /// malformed file makes Load throw.
        /// </summary>
        private bool IsXmlMatchingObjectStructure<T>(string filePath)
        {
            var serializer = new XmlSerializer(typeof(T));
            XmlDocument doc = new XmlDocument();
            doc.Load(filePath);
            string fileRoot = doc.DocumentElement.Name;
            string objectName = typeof(T).Name;
            return fileRoot.Equals(objectName, StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>
        /// Handles the factory's open-recording event. It builds a playback control for the camera
        /// and date from GetMediaInfo and sets this view model as its DataContext. It resets the
        /// display to 1x with the pause icon and text, because playback is taken to be running,
        /// then hands the control to the factory.
        /// </summary>
        public void SetMediaLayout()
        {
            var mediaInfo = DraroDexFactory.GetMediaInfo();
            PlaybackControl = new SamplePlaybackControl(mediaInfo.CameraID, mediaInfo.PlayDate);
            IsDisplayPlayback = true;
            CurrentRateText = "1x";
            PlaybackControl.DataContext = this;
            IsPlaying = true;
            GetImageSourceForPlayButton(PausePNG);
            PlayPauseText = DraroDex.Plugins.OSS.Properties.Resources.BtnPause;

            var startTime = DraroDexFactory.CurrentUser.StartPlaybackTime;
            var playTime = Utilities.ConvertUTCTimeToServerTime(mediaInfo.PlayDate.AddSeconds(startTime));

            CameraViewModel ret = new CameraViewModel();

            // Kept for AddPlaybackDemo, which needs it to find the demo video; RightClickAction
            // also replaces it.
            CurrentThumbnail = DraroDexFactory.GetCurrentThumbnail();
            // The demo player starts once the plug-in has placed the control in its window.
            PlaybackControl.Loaded += PlaybackControl_Loaded;

            DraroDexFactory.SetMediaElement(PlaybackControl);
        }
        /// <summary>
        /// Loaded can fire more than once for a WPF element, so the handler removes itself before
        /// asking CallBack to add the demo, and the request goes out once per control.
        /// </summary>
        private void PlaybackControl_Loaded(object sender, RoutedEventArgs e)
        {
            ((SamplePlaybackControl)sender).Loaded -= PlaybackControl_Loaded;
            CallBack.AddPlaybackDemoCB();
        }
        /// <summary>
        /// Handles CallBack's add-demo event. Nothing happens if no demo video is found for
        /// CurrentThumbnail, or if playback has already closed and PlaybackControl was cleared.
        /// </summary>
        public void AddPlaybackDemo()
        {
            if (CallBack.CheckExistsVideoDemo(CurrentThumbnail) && PlaybackControl != null)
            {
                PlaybackControl.HandlePlaybackdemo(CurrentThumbnail);
            }
        }

        /// <summary>
        /// Handles the factory's close-recording event. It kills the demo player process by name
        /// and drops the control; clearing IsDisplayPlayback turns off every transport command.
        /// </summary>
        public void PlaybackClosing()
        {
            IsDisplayPlayback = false;
            KillPlaybackDemoProcess();
            PlaybackControl = null;
        }
        /// <summary>
        /// The window comes in as the command parameter. The plug-in is closed before the window,
        /// and then the whole application shuts down, not only this window.
        /// </summary>
        public void CloseSampleApp(object window)
        {
            DraroDexFactory.ClosePlugin();
            (window as Window).Close();
            Application.Current.Shutdown();
        }

        #region Handle Playback        
        /// <summary>
        /// Toggles play and pause. The icon is picked from the state before the toggle: pausing a
        /// running playback shows the Play icon and text. The same PlayPause message is sent in
        /// both directions.
        /// </summary>
        private void PlayPrevious()
        {
            if (IsDisplayPlayback && IsHaveVideo)
            {
                GetImageSourceForPlayButton(IsPlaying ? PlayPNG : PausePNG);
                SendMessage(messPlayPause);
                IsPlaying = !IsPlaying;
                PlayPauseText = IsPlaying ? DraroDex.Plugins.OSS.Properties.Resources.BtnPause : DraroDex.Plugins.OSS.Properties.Resources.BtnPlay;
            }
        }

        /// <summary>
        /// Frame steps send only Prev or Next; the rate and the play state here do not change.
        /// </summary>
        private void PreviousFrame()
        {
            if (IsDisplayPlayback && IsHaveVideo)
            {
                SendMessage(messPrev);
            }
        }

        private void NextFrame()
        {
            if (IsDisplayPlayback && IsHaveVideo)
            {
                SendMessage(messNext);
            }
        }

        private void Rewind()
        {
            if (IsDisplayPlayback && IsHaveVideo)
            {
                // Rate ladder for rewind. From 1x, presses give 0.5x, then -0.5x, -1x, -2x and so
                // on down to -32x, where no branch matches, so -32x is the floor. From a positive rate the rate
                // halves, so 32x falls to 16x. The message is sent even when the rate did not
                // change.
                if (CurrentRate <= -0.5f && CurrentRate > -32f)
                {
                    CurrentRate *= 2f;
                }
                else if (CurrentRate > 0.5f && CurrentRate <= 32f)
                {
                    CurrentRate /= 2f;
                }
                else if (Math.Abs(CurrentRate - 0.5f) < float.Epsilon)
                {
                    CurrentRate = -0.5f;
                }
                // The pipe message is the command name, a bar and the new rate, e.g. "Rewind|0.5".
                // The rate is formatted with the invariant culture, which the player reads it in.
                SendMessage($"{messRewind}|{CurrentRate.ToString(System.Globalization.CultureInfo.InvariantCulture)}");
            }
        }

        /// <summary>
        /// Mirrors Rewind. Positive rates double from 0.5x up to the 32x ceiling. Negative rates
        /// halve toward zero, so -32x gives -16x and -1x gives -0.5x, and -0.5x jumps to 0.5x. The
        /// message is sent even when the rate did not change, e.g. Fast|32 at the ceiling.
        /// </summary>
        private void FastPlayback()
        {
            if (IsDisplayPlayback && IsHaveVideo)
            {
                if (CurrentRate >= 0.5f && CurrentRate < 32f)
                {
                    CurrentRate *= 2f;
                }
                else if (CurrentRate < -0.5f)
                {
                    CurrentRate /= 2f;
                }
                else if (Math.Abs(CurrentRate + 0.5f) < float.Epsilon)
                {
                    CurrentRate = 0.5f;
                }
                SendMessage($"{messFast}|{CurrentRate.ToString(System.Globalization.CultureInfo.InvariantCulture)}");
            }
        }

        /// <summary>
        /// Export and Snapshot send only their message names, and no reply is read here.
        /// </summary>
        private void ExportVideo()
        {
            if (IsDisplayPlayback && IsHaveVideo)
            {
                SendMessage(messExport);
            }
        }

        private void Snapshot()
        {
            if (IsDisplayPlayback && IsHaveVideo)
            {
                SendMessage(messSnapshot);
            }
        }

        /// <summary>
        /// Loads a pack URI image into PlayImageSource. OnLoad caching reads the whole image during
        /// EndInit, which lets the using block dispose the stream right after; without it the
        /// bitmap would read from a closed stream. If GetResourceStream returns null, the current
        /// image stays.
        /// </summary>
        private void GetImageSourceForPlayButton(string buttonName)
        {
            Uri uri = new Uri(buttonName);
            var resourceInfo = Application.GetResourceStream(uri);
            if (resourceInfo != null)
            {
                using (var stream = resourceInfo.Stream)
                {
                    var bitmap = new BitmapImage();
                    bitmap.BeginInit();
                    bitmap.StreamSource = stream;
                    bitmap.CacheOption = BitmapCacheOption.OnLoad;
                    bitmap.EndInit();
                    PlayImageSource = bitmap;
                }
            }
        }
        #endregion

        #region Save
        /// <summary>
        /// Handles the factory's save-connections event. Each connection is copied field by field
        /// with Password set empty; user name, address, port, SSL and name are kept. File.Create
        /// replaces any earlier content, and no exception is caught here.
        /// </summary>
        public void SaveServerConnections()
        {
            List<ServerConnection> serverConnections = DraroDexFactory.GetServerConnections();
            List<ServerConnection> servers = new List<ServerConnection>();
            foreach (var server in serverConnections)
            {
                var temp = new ServerConnection
                {
                    UserName = server.UserName,
                    Password = string.Empty,
                    IPAddress = server.IPAddress,
                    Port = server.Port,
                    SSL = server.SSL,
                    Name = server.Name
                };
                servers.Add(temp);
            }
            //Save server connections
            string pathServerConnection = System.Environment.CurrentDirectory + @"\SampleData\ServerConnections.xml";
            var serializer = new XmlSerializer(typeof(List<ServerConnection>));
            if (!File.Exists(pathServerConnection))
            {
                var xDoc = new XmlDocument();
                var writer = new XmlTextWriter(pathServerConnection, null);
                xDoc.Save(writer);
                writer.Dispose();
            }
            using (FileStream file = File.Create(pathServerConnection))
            {
                serializer.Serialize(file, servers);
            }
        }

        /// <summary>
        /// Handles the factory's save-user event. It writes DraroDexFactory.CurrentUser to
        /// CurrentUser.xml, then MaxSearchResult to the registry through Utilities. An exception in
        /// either step sets IsSaveCurrentUserSuccess false, even when the file was already written.
        /// </summary>
        public void SaveCurrentUser()
        {
            try
            {
                string pathCurrentUser = System.Environment.CurrentDirectory + @"\SampleData\CurrentUser.xml";
                var serializer = new XmlSerializer(typeof(User));
                if (!File.Exists(pathCurrentUser))
                {
                    var xDoc = new XmlDocument();
                    var writer = new XmlTextWriter(pathCurrentUser, null);
                    xDoc.Save(writer);
                    writer.Dispose();
                }
                var userConfig = DraroDexFactory.CurrentUser;
                using (FileStream file = File.Create(pathCurrentUser))
                {
                    serializer.Serialize(file, userConfig);
                    file.Close();
                }
                // Save max search result value to registry
                Utilities.VISetRegistryValue("MaxSearchResult", userConfig.MaxSearchResult);
                DraroDexFactory.IsSaveCurrentUserSuccess = true;
            }
            catch
            {
                DraroDexFactory.IsSaveCurrentUserSuccess = false;
            }
        }

        /// <summary>
        /// Handles the user-management save. The entry whose user name equals the current user's,
        /// case-sensitive, has its six watchlist flags copied onto CurrentUser, which
        /// SaveCurrentUser saves first. Then the full list goes to UserMng.xml. With no match, the
        /// current-user file is left alone. The flag here covers only this method; SaveCurrentUser
        /// sets its own.
        /// </summary>
        public void SaveUserConfiguration()
        {
            try
            {
                List<UserMng> users = DraroDexFactory.GetUserMngConfig();
                UserMng user = users.FirstOrDefault(x => x.UserName == DraroDexFactory.GetCurrentUser().UserName);
                if (user != null)
                {
                    DraroDexFactory.CurrentUser.AllowPeopleWatchlist = user.AllowPeopleWatchlist;
                    DraroDexFactory.CurrentUser.AllowFaceWatchlist = user.AllowFaceWatchlist;
                    DraroDexFactory.CurrentUser.AllowVehicleWatchlist = user.AllowVehicleWatchlist;
                    DraroDexFactory.CurrentUser.AllowLPRWatchlist = user.AllowLPRWatchlist;
                    DraroDexFactory.CurrentUser.AllowOCRWatchlist = user.AllowOCRWatchlist;
                    DraroDexFactory.CurrentUser.AllowContainerWatchlist = user.AllowContainerWatchlist;
                    SaveCurrentUser();
                }
                string pathUsers = System.Environment.CurrentDirectory + @"\SampleData\UserMng.xml";
                var serializer = new XmlSerializer(typeof(List<UserMng>));
                if (!File.Exists(pathUsers))
                {
                    var xDoc = new XmlDocument();
                    var writer = new XmlTextWriter(pathUsers, null);
                    xDoc.Save(writer);
                    writer.Dispose();
                }
                using (FileStream file = File.Create(pathUsers))
                {
                    serializer.Serialize(file, users);
                    file.Close();
                }
                DraroDexFactory.IsSaveUserConfigSuccess = true;
            }
            catch
            {
                DraroDexFactory.IsSaveUserConfigSuccess = false;
            }
        }
        #endregion
        /// <summary>
        /// Closes a tab from its close button, whose Tag holds the menu id as text; a non-numeric
        /// Tag makes int.Parse throw. Closing one tab while the other is open shows and selects the
        /// other. Closing the plug-in tab also calls ClosePlaybackCB.
        /// </summary>
        public void CloseItem(object sender)
        {
            Button bnt = (Button)sender;
            MainMenuModel menu = ListMenuSelected.FirstOrDefault(x => x.Id == int.Parse(bnt.Tag.ToString()));
            if (menu != null)
            {
                ListMenuSelected.Remove(menu);
                if (menu.Id == 1)
                {
                    PluginSetupVisibility = Visibility.Collapsed;
                    if (ListMenuSelected.Count == 1)
                    {
                        iAGPluginVisibility = Visibility.Visible;
                        MenuSelected = ListMenuItems.FirstOrDefault(x => x.Id == 2);
                    }
                }
                else if (menu.Id == 2)
                {
                    iAGPluginVisibility = Visibility.Collapsed;
                    if (ListMenuSelected.Count == 1)
                    {
                        PluginSetupVisibility = Visibility.Visible;
                        MenuSelected = ListMenuItems.FirstOrDefault(x => x.Id == 1);
                    }
                    DraroDexFactory.ClosePlaybackCB();
                }
                if (ListMenuSelected.Count == 0)
                {
                    MenuSelected = null;
                }
            }
            // Also runs when the id was not among the open tabs, so an empty tab list always ends
            // with both panels hidden.
            if (ListMenuSelected.Count == 0)
            {
                PluginSetupVisibility = Visibility.Collapsed;
                iAGPluginVisibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Opens or switches to a tab from its menu button, whose Tag holds the id. A tab already
        /// open is only activated. Opening the plug-in tab rereads ServerConnections.xml, loads
        /// local data off the UI thread when it has no entries, and builds a new iAGPluginViewModel
        /// and view before the tab is added.
        /// </summary>
        public async void SelectItem(object sender)
        {
            Button bnt = (Button)sender;
            var menu = ListMenuItems.FirstOrDefault(x => x.Id == int.Parse(bnt.Tag.ToString()));
            MenuSelected = menu;
            if (!ListMenuSelected.Contains(MenuSelected))
            {
                if(MenuSelected.Id == 2)
                {
                    ServerConnections = new List<ServerConnection>();
                    string pathServerConnection = System.Environment.CurrentDirectory + @"\SampleData\ServerConnections.xml";
                    if (File.Exists(pathServerConnection))
                    {
                        var serializer = new XmlSerializer(typeof(List<ServerConnection>));
                        using (FileStream file = File.OpenRead(pathServerConnection))
                        {
                            ServerConnections = (List<ServerConnection>)serializer.Deserialize(file);
                            file.Close();
                        }
                    }                    
                    var taskRun = Task.Run(async () =>
                    {
                        if (ServerConnections.Count == 0)
                        {
                            LoadDataFromText();
                            DraroDexFactory.IsLocalMode = true;
                            CallBack.SetLocalModeCameras(LocalModeCameras);
                        }
                    });
                    // Awaited so the local cameras and thumbnails are in the factory before the
                    // plug-in view is created. The await resumes on the UI thread, where the view
                    // is built.
                    await taskRun;
                    ViewModel = new iAGPluginViewModel();
                    iAGPluginView = new iAGPluginView(ViewModel);
                }
                ListMenuSelected.Add(MenuSelected);
            }
            // This setter runs SelectMenuItem, and its plug-in case repeats the empty-connections
            // check in a task that is not awaited.
            ActiveItem = MenuSelected;
        }
        public void SavePreset(string workSapce)
        {
            return;
        }
        /// <summary>
        /// Event handle for thumbnail right click
        /// </summary>
        /// <param name="mediaInfo">Media information of the thumbnail that was clicked</param>
        /// <param name="actionName">Event handle type</param>
        public void RightClickAction(MediaInfo mediaInfo, string actionName)
        {
            // Only the Export video clip action is handled; any other action name is ignored.
            if (actionName == "Export video clip")
            {
                mediaInfo.PlayDate = DateTime.SpecifyKind(mediaInfo.PlayDate, DateTimeKind.Local);
                // The thumbnail gets a new camera info holding only the clicked camera's IP, and
                // DateThumbnailItem taken from ItemDate, which goes into the exported file name.
                CurrentThumbnail = DraroDexFactory.GetCurrentThumbnail();
                CurrentThumbnail.CameraInfo = new DraroDex.Plugins.OSS.Domain.Models.AICameraInfo();
                CurrentThumbnail.CameraInfo.CameraIP = mediaInfo.CameraIP;
                CurrentThumbnail.DateThumbnailItem = mediaInfo.ItemDate;
                HandleExportVideo(CurrentThumbnail);
            }
        }

        /// <summary>
        /// Exports a thumbnail's demo video by copying it. A missing or empty Videos folder, an
        /// empty DemoVideoFileName or no matching file shows the no-video message. Otherwise a save
        /// dialog in the temporary file directory proposes the video's base name, an underscore and
        /// DateThumbnailItem as MMddyyyy_HHmmss.
        /// </summary>
        private void HandleExportVideo(DraroDex.Plugins.OSS.Domain.Models.BaseThumbnail curThumb)
        {
            // Check the video file results exist or not
            string videoDirectory = System.Environment.CurrentDirectory + @"\SampleData\Videos\";
            if (!System.IO.Directory.Exists(videoDirectory))
            {
                MessageBoxView noVideoResult = new MessageBoxView(DraroDex.Plugins.OSS.Properties.Resources.NoVideoExport, DraroDex.Plugins.OSS.Properties.Resources.ExportVideoClip, Constants.MessageLayoutType.Information);
                Utilities.ShowMessageBox(noVideoResult);
                return;
            }
            var files = System.IO.Directory.GetFiles(videoDirectory);
            if (files.Length == 0)
            {
                MessageBoxView noVideoResult = new MessageBoxView(DraroDex.Plugins.OSS.Properties.Resources.NoVideoExport, DraroDex.Plugins.OSS.Properties.Resources.ExportVideoClip, Constants.MessageLayoutType.Information);
                Utilities.ShowMessageBox(noVideoResult);
                return;
            }
            VideoFile videoFile = null;
            if (!string.IsNullOrEmpty(curThumb.DemoVideoFileName))
            {
                foreach (var item in files)
                {
                    string fileName = System.IO.Path.GetFileName(item);
                    // The extension is the text after the last dot: for clip.v1.mp4 it is mp4, and
                    // the name is clip.v1.
                    var array = fileName.Split('.');
                    string extension = array[array.Length - 1];
                    string name = fileName.Substring(0, fileName.Length - extension.Length - 1);
                    string camIP = curThumb.CameraInfo.CameraIP;
                    // Compared case-sensitively with the full file name, extension included.
                    if (fileName.Equals(curThumb.DemoVideoFileName))
                    {
                        videoFile = new VideoFile
                        {
                            FilePath = item,
                            Filename = name,
                            CamIP = camIP,
                            Extension = extension
                        };
                        break;
                    }
                }

            }
            if (videoFile != null)
            {
                Microsoft.Win32.SaveFileDialog dialog = new Microsoft.Win32.SaveFileDialog();
                dialog.Title = Properties.Resources.SaveFileDialogTitle;
                dialog.Filter = "All Files|*.*";
                dialog.FileName = videoFile.Filename + "_" + curThumb.DateThumbnailItem.ToString("MMddyyyy_HHmmss");
                dialog.InitialDirectory = Utilities.GetTemproraryFileDirectory();
                if (dialog.ShowDialog().Value)
                {
                    // The source file's extension is appended to the name chosen in the dialog
                    // before copying.
                    string locationEx = dialog.FileName + "." + videoFile.Extension;
                    string videoPath = videoFile.FilePath;
                    try
                    {
                        // An existing target is overwritten only after the user confirms;
                        // declining skips the copy without any message.
                        if (File.Exists(locationEx))
                        {
                            MessageBoxView confirmResult = new MessageBoxView(string.Format(DraroDex.Plugins.OSS.Properties.Resources.ReplaceExistsFileConfirm, locationEx), DraroDex.Plugins.OSS.Properties.Resources.ExportVideoClip, Constants.MessageLayoutType.YesNo);
                            if (Utilities.ShowDialog(confirmResult).Value)
                            {
                                File.Copy(videoPath, locationEx, true);
                                MessageBoxView exportSuccess = new MessageBoxView(DraroDex.Plugins.OSS.Properties.Resources.ExportedSuccessfully, DraroDex.Plugins.OSS.Properties.Resources.ExportVideoClip, Constants.MessageLayoutType.Information);
                                Utilities.ShowMessageBox(exportSuccess);
                            }
                        }
                        else
                        {
                            File.Copy(videoPath, locationEx, true);
                            MessageBoxView exportSuccess = new MessageBoxView(DraroDex.Plugins.OSS.Properties.Resources.ExportedSuccessfully, DraroDex.Plugins.OSS.Properties.Resources.ExportVideoClip, Constants.MessageLayoutType.Information);
                            Utilities.ShowMessageBox(exportSuccess);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Copy failures are only logged; the user sees no message.
                        DraroDex.Plugins.OSS.Common.Logs.Logger.WriteException(ex, System.Reflection.MethodBase.GetCurrentMethod().Name);
                    }
                }
            }
            else
            {
                MessageBoxView noVideoResult = new MessageBoxView(DraroDex.Plugins.OSS.Properties.Resources.NoVideoExport, DraroDex.Plugins.OSS.Properties.Resources.ExportVideoClip, Constants.MessageLayoutType.Information);
                Utilities.ShowMessageBox(noVideoResult);
            }
        }

        /// <summary>
        /// Handles CallBack's demo-video check. It searches SampleData\Videos for a file with one
        /// of the listed extensions, matched ignoring case, whose name equals DemoVideoFileName.
        /// The first match sets path and IsHaveVideo. IsHaveVideo gates every transport command, so
        /// this check turns them on or off. When nothing matches, path is left as passed.
        /// </summary>
        private bool CheckExistsVideoDemo(DraroDex.Plugins.OSS.Domain.Models.BaseThumbnail thumbnail,ref string path)
        {
            string videoDirectory = System.Environment.CurrentDirectory + @"\SampleData\Videos\";
            if (Directory.Exists(videoDirectory))
            {
                string[] videoExtensions = { ".mp4", ".avi", ".mkv", ".wmv", ".mov", ".flv", ".mpg" };
                foreach (string file in Directory.GetFiles(videoDirectory))
                {
                    string extension = Path.GetExtension(file);
                    if (Array.Exists(videoExtensions, ext => ext.Equals(extension, StringComparison.OrdinalIgnoreCase)))
                    {
                        // Base name plus the file's own extension is the file name itself, so
                        // DemoVideoFileName must include the extension in the same letter case.
                        string filename = Path.GetFileNameWithoutExtension(file) + extension;
                        if (filename.Equals(thumbnail.DemoVideoFileName))
                        {
                            path = file;
                            IsHaveVideo = true;
                            return true;
                        }
                    }
                }
            }            
            IsHaveVideo = false; 
            return false;
        }

        /// <summary>
        /// Each message gets a new PipeClient on PipeName, which is started, used once and stopped;
        /// no client is kept between commands.
        /// </summary>
        public void SendMessage(string message)
        {
            NamedPipesServerClient.Client.PipeClient clientInstance = new NamedPipesServerClient.Client.PipeClient(PipeName);
            clientInstance.Start();
            clientInstance.SendMessage(message);
            clientInstance.Stop();
        }

        /// <summary>
        /// Kills every running process with the demo player's name, including any this app did not
        /// start.
        /// </summary>
        public void KillPlaybackDemoProcess()
        {
            var process = Process.GetProcessesByName("DraroDex.Plugins.OSS.PlaybackDemo");

            if (process.Length > 0)
            {
                foreach (var item in process)
                {
                    item.Kill();
                }
            }
        }

        /// <summary>
        /// Cancels the shared source, so RunBackgroundTask stops after its current delay, then
        /// disposes it.
        /// </summary>
        public void Dispose()
        {
            _cancellationTokenSource.Cancel();
            _cancellationTokenSource.Dispose();
        }
    }
}
