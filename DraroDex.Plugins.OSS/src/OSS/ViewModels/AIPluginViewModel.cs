using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.Domain.Request.Common;
using DraroDex.Plugins.OSS.Domain.Request.MatchingRequest;
using DraroDex.Plugins.OSS.Domain.Request.Models;
using DraroDex.Plugins.OSS.Domain.Response.Models;
using DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.AlarmItem;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.Models.Class;
using DraroDex.Plugins.OSS.Models.ContainerMap;
using DraroDex.Plugins.OSS.ViewModels.CameraSearch;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;

namespace DraroDex.Plugins.OSS.ViewModels
{
    /// <summary>
    /// Base of the two search screens (recording search and past events). Its static part holds
    /// what every screen shares about the AI servers: their system information (time zone,
    /// alarm types, applications), the LPR brand list, the attribute settings and the alarm
    /// lists of the watchlist sections. OnRequestGetServers connects the plug-in to the AI
    /// servers the host handed to DraroDexFactory and loads the screen's camera tree.
    /// </summary>
    public class AIPluginViewModel : ViewModelBase
    {
        /// <summary>Section name of the custom (user defined) alarms in system/info.</summary>
        private const string CustomSection = "custom";

        /// <summary>The server that local mode's sample cameras and results belong to.</summary>
        public const string LocalServerName = "Local Server";
        public const string LocalServerId = "9999";

        public delegate void AIAppDataChangedEventHandler(List<DataItem> data, Constants.LPRDataType type);

        /// <summary>Raised when the LPR brand/model list of the AI servers has been read.</summary>
        public static event AIAppDataChangedEventHandler AIAppDataChanged;

        public static List<AttributeSettingItem> AttributeSettings { get; set; } = new List<AttributeSettingItem>();
        public static List<AttributeSettingItem> OldAttributeSettings { get; set; }

        /// <summary>Countries whose plates the LPR filter can name (code in ValueText).</summary>
        public static List<Country> Countries { get; set; } = CreateCountries();

        /// <summary>Time zone (minutes) and daylight saving of the AI server.</summary>
        public static OSInfo OSInfo { get; set; }

        /// <summary>The custom alarm names the AI servers report.</summary>
        public static List<string> CustomAlarmType { get; set; } = new List<string>();

        /// <summary>The face watchlist categories of the server last asked.</summary>
        public static List<string> FaceCategories { get; set; } = new List<string>();

        /// <summary>LPR brands (with their models) of every AI server.</summary>
        public static List<DataItem> AppDataItems { get; set; } = new List<DataItem>();

        public static ObservableCollection<AlarmEventItem> LPRAlarmEventItems { get; set; }
        public static ObservableCollection<AlarmEventItem> OCRAlarmEventItems { get; set; }
        public static ObservableCollection<AlarmEventItem> ContainerAlarmEventItems { get; set; }

        public static bool IsFaceAppSupported { get; set; }
        public static bool IsPeopleAppSupported { get; set; }
        public static bool IsVehicleAppSupported { get; set; }

        /// <summary>True when an AI server offers a newer web API than this plug-in speaks.</summary>
        public static bool HasNewerDraroDexServer { get; set; }

        /// <summary>Thumbnail information shown on the tiles, and above rather than below them.</summary>
        public static bool IsVisibleThumbnailInfo => DraroDexFactory.CurrentUser?.HasDisplayInformation ?? true;
        public static bool IsPositionTopOfInformation => "top".Equals(DraroDexFactory.CurrentUser?.InformationPosition, StringComparison.OrdinalIgnoreCase);

        private CameraSearchViewModel _CameraSearchModel;
        private List<AlarmType> _AlarmTypes = new List<AlarmType>();

        /// <summary>The camera tree of the screen.</summary>
        public CameraSearchViewModel CameraSearchModel
        {
            get => _CameraSearchModel;
            set { _CameraSearchModel = value; OnPropertyChanged(); }
        }

        /// <summary>The detection sections (system/info bestshot types) the AI servers report.</summary>
        public List<BestShotType> BestShotTypes { get; set; } = new List<BestShotType>();

        /// <summary>The alarm types (per section) the AI servers report.</summary>
        public List<AlarmType> AlarmTypes
        {
            get => _AlarmTypes;
            set { _AlarmTypes = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Connects to the AI servers (once), reads their system and camera information and
        /// fills the screen's camera tree. Servers that do not answer are shown as not connected.
        /// </summary>
        public void OnRequestGetServers(Constants.PluginWorkspaceType workspaceType)
        {
            try
            {
                // The API clients are (re)built from the connections that passed the connection test.
                var readyNames = AIServerHelper.ReadyAIServerConnections.Select(c => c.ServerName).ToList();
                if (readyNames.Any(n => !RequestApi.GetInstance().ClientAPIByServer.ContainsKey(n)))
                {
                    ResponseWrapper.InitAIServerConnection().Wait();
                }

                var alarmTypes = new List<AlarmType>();
                var customAlarms = new List<string>();
                var servers = new List<ServerViewModel>();
                var applications = new List<string>();
                var bestShotTypes = new List<BestShotType>();
                var hasNewer = false;

                foreach (var connection in AIServerHelper.AIServerConnections)
                {
                    var server = new ServerViewModel
                    {
                        ServerName = connection.ServerName,
                        IsConnected = RequestApi.GetInstance().ClientAPIByServer.ContainsKey(connection.ServerName),
                        ServerType = Constants.ServerType.AIServer,
                        IsExpanded = true
                    };
                    servers.Add(server);
                    if (!server.IsConnected)
                    {
                        continue;
                    }

                    var systemInfo = RequestApi.GetInstance().GetSystemInfo(connection.ServerName);
                    var body = systemInfo?.ResultBody;
                    if (body != null)
                    {
                        if (OSInfo == null && body.OSInfo != null)
                        {
                            OSInfo = body.OSInfo;
                        }
                        foreach (var alarmType in body.AlarmTypes ?? new List<AlarmType>())
                        {
                            var known = alarmTypes.FirstOrDefault(a => a.Section == alarmType.Section);
                            if (known == null)
                            {
                                alarmTypes.Add(new AlarmType { Section = alarmType.Section, AlarmTypes = new List<string>(alarmType.AlarmTypes ?? new List<string>()) });
                            }
                            else
                            {
                                known.AlarmTypes.AddRange((alarmType.AlarmTypes ?? new List<string>()).Where(t => !known.AlarmTypes.Contains(t)));
                            }
                            if (CustomSection.Equals(alarmType.Section, StringComparison.OrdinalIgnoreCase))
                            {
                                customAlarms.AddRange((alarmType.AlarmTypes ?? new List<string>()).Where(t => !customAlarms.Contains(t)));
                            }
                        }
                        applications.AddRange((body.BestshotTypes ?? new List<BestShotType>()).Select(b => b.Section?.ToLower()).Where(s => s != null));
                        bestShotTypes.AddRange((body.BestshotTypes ?? new List<BestShotType>()).Where(b => b.Section != null && !bestShotTypes.Any(k => b.Section.Equals(k.Section, StringComparison.OrdinalIgnoreCase))));
                        hasNewer |= (body.WebAPIVersion ?? new List<string>()).Any(v => AIServerHelper.SupportVersion.All(s => Utilities.IsNewerVersion(s, v)));
                    }

                    var cameraResponse = RequestApi.GetInstance().GetCameraList(new CameraInfoRequest(), connection.ServerName);
                    var serverItems = cameraResponse?.ResultBody?.SystemTypes?.SelectMany(t => t.ServerItems ?? new List<SrvIdItem>()) ?? Enumerable.Empty<SrvIdItem>();
                    foreach (var serverItem in serverItems)
                    {
                        server.ServerId = serverItem.ServerId;
                        AddCameras(server, serverItem.Cameras);
                    }
                    applications.AddRange(server.CameraInfo.SelectMany(c => c.Capability).Select(c => c.ToLower()));
                }

                // In local mode the host hands over sample cameras (CallBack.SetLocalModeCameras)
                // instead of AI servers: they form the one connected server the sample results name.
                if (DraroDexFactory.IsLocalMode)
                {
                    var localServer = new ServerViewModel
                    {
                        ServerName = LocalServerName,
                        ServerId = LocalServerId,
                        IsConnected = true,
                        ServerType = Constants.ServerType.AIServer,
                        IsExpanded = true
                    };
                    AddCameras(localServer, DraroDexFactory.CamerasInfoItems);
                    servers.Add(localServer);
                    applications.AddRange(localServer.CameraInfo.SelectMany(c => c.Capability).Select(c => c.ToLower()));
                }

                AlarmTypes = alarmTypes;
                CustomAlarmType = customAlarms;
                HasNewerDraroDexServer = hasNewer;
                BestShotTypes = bestShotTypes;
                IsFaceAppSupported = applications.Contains(Constants.SystemType.Face.ToString().ToLower());
                IsPeopleAppSupported = applications.Contains(Constants.SystemType.People.ToString().ToLower());
                IsVehicleAppSupported = applications.Contains(Constants.SystemType.Vehicle.ToString().ToLower());

                if (CameraSearchModel == null)
                {
                    CameraSearchModel = new CameraSearchViewModel();
                }
                CameraSearchModel.LoadServers(servers);
                LoadAIAppData();
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>Adds the enabled cameras to the server's tree node.</summary>
        private static void AddCameras(ServerViewModel server, IEnumerable<CamerasInfoItem> cameras)
        {
            foreach (var camera in cameras ?? new List<CamerasInfoItem>())
            {
                if ("false".Equals(camera.IsEnabled, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                server.CameraInfo.Add(new CameraViewModel
                {
                    ServerId = server.ServerId,
                    ServerName = server.ServerName,
                    CameraId = camera.CameraId,
                    CameraName = camera.CameraName,
                    CameraIP = camera.CameraIP,
                    CameraModel = camera.CameraModel,
                    Capability = camera.AICapability ?? new List<string>(),
                    LocationInfo = camera.AILocationInfo ?? new List<string>(),
                    PhotoSupportedMatching = camera.ImageMatching ?? new List<string>(),
                    FreeTextMatching = camera.FreeTextMatching
                });
            }
        }

        /// <summary>The camera's details as the result lists show them; an unknown camera gives its ids only.</summary>
        public AICameraInfo ConvertToCameraInfo(string cameraId, string serverId)
        {
            var camera = CameraSearchModel?.CameraModels.FirstOrDefault(c => c.CameraId == cameraId && (string.IsNullOrEmpty(serverId) || c.ServerId == serverId));
            var cameraInfo = new AICameraInfo
            {
                CameraID = cameraId,
                ServerID = serverId
            };
            if (camera != null)
            {
                cameraInfo.CameraName = camera.CameraName;
                cameraInfo.CameraIP = camera.CameraIP;
                cameraInfo.CameraModel = camera.CameraModel;
                cameraInfo.ServerName = camera.ServerName;
                cameraInfo.AIServerName = camera.ServerName;
                if (RequestApi.ServerIpByServerName.TryGetValue(camera.ServerName, out var ip))
                {
                    cameraInfo.ServerIP = ip;
                }
            }
            return cameraInfo;
        }

        /// <summary>Reads the categories of the face watchlist of one AI server.</summary>
        public static void RefreshFaceCategories(string serverName)
        {
            var categories = new List<string>();
            try
            {
                var request = new GetMatchingRequests { SectionFace = new SectionFaceGetRequest() };
                var response = RequestApi.GetInstance().GetMatchingFaceList(request, serverName);
                var items = response?.ResultBody?.MatchingList;
                if (items != null)
                {
                    categories = items.Select(i => i.Category).Where(c => !string.IsNullOrEmpty(c)).Distinct().OrderBy(c => c).ToList();
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
            FaceCategories = categories;
        }

        /// <summary>
        /// Deletes every people watchlist entry on every AI server (their attributes no longer
        /// match the attribute settings) and counts what was deleted and what failed.
        /// </summary>
        public static void DeletePeopleWatchlist(ref int success, ref int failure)
        {
            foreach (var serverName in RequestApi.GetInstance().ClientAPIByServer.Keys.ToList())
            {
                var response = RequestApi.GetInstance().GetPeopleWatchlist(new GetMatchingRequests(), serverName);
                var ids = response?.ResultBody?.MatchingList?.Select(m => m.matchingListId).ToList() ?? new List<string>();
                DeleteMatchingLists("people", ids, serverName, ref success, ref failure);
            }
        }

        /// <summary>Deletes every vehicle watchlist entry on every AI server.</summary>
        public static void DeleteVehicleWatchlist(ref int success, ref int failure)
        {
            foreach (var serverName in RequestApi.GetInstance().ClientAPIByServer.Keys.ToList())
            {
                var response = RequestApi.GetInstance().GetVehicleWatchlist(new GetMatchingRequests(), serverName);
                var ids = response?.ResultBody?.MatchingList?.Select(m => m.matchingListId).ToList() ?? new List<string>();
                DeleteMatchingLists("vehicle", ids, serverName, ref success, ref failure);
            }
        }

        /// <summary>Deletes every LPR watchlist (rule) entry on every AI server.</summary>
        public static void DeleteLPRWatchlist(ref int success, ref int failure)
        {
            foreach (var serverName in RequestApi.GetInstance().ClientAPIByServer.Keys.ToList())
            {
                var response = RequestApi.GetInstance().GetLPRWatchlist(new GetMatchingRequests(), serverName);
                var ids = response?.ResultBody?.MatchingList?.Select(m => m.matchingListId).ToList() ?? new List<string>();
                DeleteMatchingLists("lpr", ids, serverName, ref success, ref failure);
            }
        }

        private static void DeleteMatchingLists(string section, List<string> ids, string serverName, ref int success, ref int failure)
        {
            foreach (var id in ids.Where(i => !string.IsNullOrEmpty(i)))
            {
                var result = RequestApi.GetInstance().DeleteMatchingList(section, id, serverName);
                if (result != null && result.StatusBody != null && "true".Equals(result.StatusBody.Status))
                {
                    success++;
                }
                else
                {
                    failure++;
                }
            }
        }

        /// <summary>Reads the LPR brand/model list of every AI server and announces it.</summary>
        private static void LoadAIAppData()
        {
            var items = new List<DataItem>();
            foreach (var serverName in RequestApi.GetInstance().ClientAPIByServer.Keys.ToList())
            {
                var response = RequestApi.GetInstance().GetDataAIAppInfo(serverName);
                var section = response?.ResultBody?.SectionLPR;
                if (section?.AllList != null)
                {
                    items.AddRange(section.AllList.Where(b => !string.IsNullOrEmpty(b.DisplayText)).Select(b => new DataItem
                    {
                        DisplayText = b.DisplayText,
                        ValueText = b.DisplayText,
                        Models = b.Models ?? new List<string>(),
                        ServerName = serverName
                    }));
                }
                else if (section?.Brand != null)
                {
                    items.AddRange(section.Brand.Where(b => !string.IsNullOrEmpty(b)).Select(b => new DataItem
                    {
                        DisplayText = b,
                        ValueText = b,
                        Models = new List<string>(),
                        ServerName = serverName
                    }));
                }
            }
            AppDataItems = items;
            AIAppDataChanged?.Invoke(items, Constants.LPRDataType.Brand);
        }

        /// <summary>The countries with a state list, named by their culture's English name.</summary>
        private static List<Country> CreateCountries()
        {
            return AppConstant.CountryCodeSupport.Select((code, index) => new Country
            {
                CountryCode = code,
                ValueText = code.ToUpper(),
                DisplayText = index < AppConstant.CountryNameSupport.Count
                    ? System.Globalization.CultureInfo.InvariantCulture.TextInfo.ToTitleCase(AppConstant.CountryNameSupport[index])
                    : code.ToUpper()
            }).ToList();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                CameraSearchModel?.Dispose();
                CameraSearchModel = null;
            }
            base.Dispose(disposing);
        }
    }
}
