// Stand-in for the central server: the remoted login entry point and administration session.
using System;
using System.Collections.Generic;
using BindingFoundation;
using CentralServer;

namespace CentralServerHost
{
    /// <summary>
    /// Checks logins against the store's users and opens sessions.
    /// </summary>
    public class SessionFactory : MarshalByRefObject, IAdminSessionFactory
    {
        private readonly ObjectStore _store;

        public SessionFactory(ObjectStore store)
        {
            _store = store;
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }

        public AdminSession Login(string loginName, string password)
        {
            int userId;
            try
            {
                userId = _store.CheckLogin(loginName, password);
            }
            catch (CSException)
            {
                _store.AuditUnsuccessfulLogin(loginName);
                throw;
            }
            return new AdminSessionImpl(_store, userId);
        }
    }

    /// <summary>
    /// One logged-in user's calls; every answer is computed from the store.
    /// </summary>
    public partial class AdminSessionImpl : MarshalByRefObject, AdminSession
    {
        private readonly ObjectStore _store;
        private readonly int _userId;
        private readonly long _connectionId;
        private readonly DateTime _loginTime = DateTime.UtcNow;
        private bool _loggedOut;

        public AdminSessionImpl(ObjectStore store, int userId)
        {
            _store = store;
            _userId = userId;
            _connectionId = store.AuditLogin(userId);
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }

        private void CheckSession()
        {
            if (_loggedOut)
                throw new CSException(CSException.NotLoggedIn);
        }

        public LoginInfo GetLoginInfo()
        {
            CheckSession();
            return _store.GetLoginInfo(_userId);
        }

        public void Logout()
        {
            if (!_loggedOut)
                _store.AuditLogout(_userId, _connectionId, _loginTime);
            _loggedOut = true;
            System.Runtime.Remoting.RemotingServices.Disconnect(this);
        }

        public ObjectResult GetObjects(ObjectRequest request)
        {
            CheckSession();
            return _store.GetObjects(request);
        }

        public ObjectResult GetObjects(ObjectRequestEx request)
        {
            CheckSession();
            return _store.GetObjects(request);
        }

        public List<UpdateResult> UpdateObjects(DatabaseType databaseType, List<UpdateRequest> requests)
        {
            CheckSession();
            var results = new List<UpdateResult>();
            foreach (var request in requests)
            {
                var result = _store.Apply(request);
                if (result.ErrorCode == UpdateResult.ResultCode.NoError)
                    _store.AuditChange(_userId, request, result);
                results.Add(result);
            }
            return results;
        }

        public Dictionary<CSObjectTypes, int> GetVersions(DatabaseType databaseType)
        {
            CheckSession();
            return _store.GetVersions();
        }

        public void ChangePassword(string oldPassword, string newPassword)
        {
            CheckSession();
            _store.ChangePassword(_userId, oldPassword, newPassword);
        }

        public IEnumerable<DeviceModel> GetDeviceModels()
        {
            CheckSession();
            return _store.GetDeviceModels();
        }

        public Server GetServerWithConnection(int serverId)
        {
            CheckSession();
            return _store.GetServer(serverId);
        }

        public Dictionary<ModelLicenses, int> GetActiveChannelCount()
        {
            CheckSession();
            return _store.GetActiveChannelCount();
        }

        public List<RecordingDiskInformation> GetRecordingDiskInformation()
        {
            CheckSession();
            return _store.GetRecordingDiskInformation();
        }

        public DirectoryInfoResult GetDirectoryInfo(StorageDirectory directory, string password)
        {
            CheckSession();
            return _store.GetDirectoryInfo(directory, password);
        }

        public TestMailServerResponse TestMailServer(TestMailServerRequest request)
        {
            CheckSession();
            return _store.TestMailServer(request);
        }

        public int TestOpcClient(int opcClientConfigId)
        {
            CheckSession();
            return _store.TestOpcClient(opcClientConfigId);
        }

        public List<DigitalOutputDef> GetDigitalOutputs(List<DeviceDigitalOutput> outputs)
        {
            CheckSession();
            return ObjectStore.GetDigitalOutputs(outputs);
        }

        public List<OpcItemInfo> BrowseOpcClient(int opcClientConfigId, string parentItemId)
        {
            CheckSession();
            return _store.BrowseOpcClient(opcClientConfigId, parentItemId);
        }

        public ServiceCommandResponse ExecuteServiceCommand(int externalServiceId, string request)
        {
            CheckSession();
            return _store.ExecuteServiceCommand(externalServiceId, request);
        }

        public List<TitleIdPair> GetAccessControlActions(int accessControlConfigId)
        {
            CheckSession();
            return _store.GetAccessControlActions(accessControlConfigId);
        }

        public DeviceConfigurationDefinitions GetDeviceConfigurationDefinitions(int deviceId, DeviceConfigurationDefinitions.DefinitionFlags flags)
        {
            CheckSession();
            return _store.GetDeviceConfigurationDefinitions(deviceId, flags);
        }

        public int GetAvailableVideoAnalyticsConfigurations(string siteDomain, out string configurations)
        {
            CheckSession();
            return _store.GetAvailableVideoAnalyticsConfigurations(siteDomain, out configurations);
        }

        public List<VcaRuleDef> GetVcaRules(DeviceChannel channel)
        {
            CheckSession();
            return _store.GetVcaRules(channel);
        }

        public List<NetworkDevicesSearchDevice> SearchNetworkDevices(int serverId)
        {
            CheckSession();
            return _store.SearchNetworkDevices(serverId);
        }

        public AuditData.AuditRecordsResult GetAuditRecords(AuditData.SourceDatabase database, int serverId, AuditData.AuditRecordsFilter filter)
        {
            CheckSession();
            return _store.GetAuditRecords(database, serverId, filter);
        }

        public string GetZoneDataFromAnalyticsConfiguration(string json)
        {
            CheckSession();
            var config = Newtonsoft.Json.Linq.JObject.Parse(json);
            var classes = config["Classes"] as Newtonsoft.Json.Linq.JArray ?? new Newtonsoft.Json.Linq.JArray();
            var zones = config["ZoneCounterConfig"]?["Zones"] as Newtonsoft.Json.Linq.JArray ?? new Newtonsoft.Json.Linq.JArray();
            var result = new Newtonsoft.Json.Linq.JArray();
            foreach (var zone in zones)
            {
                var counters = new Newtonsoft.Json.Linq.JArray();
                foreach (var cls in classes)
                {
                    counters.Add(new Newtonsoft.Json.Linq.JObject
                    {
                        ["Id"] = (string)zone["Id"] + ":" + (string)cls["Id"],
                        ["Name"] = (string)zone["Title"] + " - " + (string)cls["Title"],
                        ["ClassId"] = cls["Id"],
                        ["ClassName"] = cls["Title"],
                    });
                }

                result.Add(new Newtonsoft.Json.Linq.JObject { ["Id"] = zone["Id"], ["Counters"] = counters, ["Events"] = new Newtonsoft.Json.Linq.JArray() });
            }

            return new Newtonsoft.Json.Linq.JObject { ["Zones"] = result }.ToString();
        }

        public List<TitleIdPair> GetPTZPresets(DeviceChannel channel)
        {
            CheckSession();
            return _store.GetPTZPresets(channel);
        }

        public List<Counter> GetCounters()
        {
            CheckSession();
            return _store.GetCounters();
        }

        public List<ExternalUserGroup> GetExternalUserGroups()
        {
            CheckSession();
            return _store.GetExternalUserGroups();
        }

        public Dictionary<InstallationPackages, InstallationPackageData> GetInstallationPackages()
        {
            CheckSession();
            return _store.GetInstallationPackages();
        }

        public InstallationStatus GetInstallationStatus()
        {
            CheckSession();
            return _store.GetInstallationStatus();
        }

        public InstallationStatus RequestInstallation(InstallationTaskRequest request)
        {
            CheckSession();
            return _store.RequestInstallation(request);
        }

        public string GetCloudServiceUrl()
        {
            CheckSession();
            return _store.GetCloudServiceUrl();
        }
    }
}
