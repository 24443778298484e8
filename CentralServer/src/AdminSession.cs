using System;
using System.Collections.Generic;
using BindingFoundation;

namespace CentralServer
{
    /// <summary>
    /// Entry point of a central server: checks a login and opens an administration session.
    /// </summary>
    public interface IAdminSessionFactory
    {
        /// <summary>
        /// Throws <see cref="CSException"/> with <see cref="CSException.LoginFailed"/> for an unknown
        /// user or a wrong password.
        /// </summary>
        AdminSession Login(string loginName, string password);
    }

    /// <summary>
    /// What the server tells a session about its user at login.
    /// </summary>
    [Serializable]
    public class LoginInfo
    {
        public int UserId { get; set; }

        public string UserTitle { get; set; }

        public int ServerId { get; set; }

        public List<AdminPermissions> AdminPermissions { get; set; } = new List<AdminPermissions>();

        public List<CSObjectTypes> AllowedObjectTypes { get; set; } = new List<CSObjectTypes>();

                public int OrganizationId { get; set; }

        public int DefaultFolderId { get; set; }

        public bool IsFoldersAllowed { get; set; }

        public License License { get; set; }

        public List<ResourceRelationType> RelationTypes { get; set; } = new List<ResourceRelationType>();

        public List<ResourcesPermission> ResourcesPermissions { get; set; } = new List<ResourcesPermission>();
    }

    /// <summary>
    /// The administration calls of a logged-in session.
    /// </summary>
    public partial interface AdminSession
    {
        LoginInfo GetLoginInfo();

        void Logout();

        ObjectResult GetObjects(ObjectRequest request);

        ObjectResult GetObjects(ObjectRequestEx request);

        List<UpdateResult> UpdateObjects(DatabaseType databaseType, List<UpdateRequest> requests);

        /// <summary>
        /// Current version per type, for change polling.
        /// </summary>
        Dictionary<CSObjectTypes, int> GetVersions(DatabaseType databaseType);

        void ChangePassword(string oldPassword, string newPassword);

        IEnumerable<DeviceModel> GetDeviceModels();

        Server GetServerWithConnection(int serverId);

        /// <summary>
        /// Channels in use per licence kind.
        /// </summary>
        Dictionary<ModelLicenses, int> GetActiveChannelCount();

        /// <summary>
        /// Disks of the server on which local storage directories can be placed.
        /// </summary>
        List<RecordingDiskInformation> GetRecordingDiskInformation();

        /// <summary>
        /// Checks a directory for a new storage location; <paramref name="password"/> opens an
        /// encrypted archive found there.
        /// </summary>
        DirectoryInfoResult GetDirectoryInfo(StorageDirectory directory, string password);

        TestMailServerResponse TestMailServer(TestMailServerRequest request);

        /// <summary>
        /// Tests the OPC client configuration; a negative result is an error code.
        /// </summary>
        int TestOpcClient(int opcClientConfigId);

        /// <summary>
        /// The children of a node of the OPC server's namespace; a null item id asks for the root.
        /// </summary>
        List<OpcItemInfo> BrowseOpcClient(int opcClientConfigId, string parentItemId);

        /// <summary>
        /// The outputs among a device's digital outputs that an action can switch, each with the
        /// modes it can be switched to.
        /// </summary>
        List<DigitalOutputDef> GetDigitalOutputs(List<DeviceDigitalOutput> outputs);

        /// <summary>
        /// Runs a JSON command on an external service.
        /// </summary>
        ServiceCommandResponse ExecuteServiceCommand(int externalServiceId, string request);

        /// <summary>
        /// Actions the access control system of the configuration offers.
        /// </summary>
        List<TitleIdPair> GetAccessControlActions(int accessControlConfigId);

        DeviceConfigurationDefinitions GetDeviceConfigurationDefinitions(int deviceId, DeviceConfigurationDefinitions.DefinitionFlags flags);

        /// <summary>
        /// Video analytics configurations the server offers, as JSON in <paramref name="configurations"/>;
        /// returns a negative error code when it offers none.
        /// </summary>
        int GetAvailableVideoAnalyticsConfigurations(string siteDomain, out string configurations);

        List<VcaRuleDef> GetVcaRules(DeviceChannel channel);

        List<TitleIdPair> GetPTZPresets(DeviceChannel channel);

        List<Counter> GetCounters();

        List<ExternalUserGroup> GetExternalUserGroups();

        Dictionary<InstallationPackages, InstallationPackageData> GetInstallationPackages();

        InstallationStatus GetInstallationStatus();

        /// <summary>
        /// Starts, stops or clears the upgrade task of the servers; the status after the request.
        /// </summary>
        InstallationStatus RequestInstallation(InstallationTaskRequest request);

        /// <summary>
        /// Address of the cloud service the server is linked to, null when it is not linked.
        /// </summary>
        string GetCloudServiceUrl();

        /// <summary>
        /// Has the recording server <paramref name="serverId"/> search its network for devices;
        /// what it found, each with the drivers that recognised it.
        /// </summary>
        List<NetworkDevicesSearchDevice> SearchNetworkDevices(int serverId);

        /// <summary>
        /// The records of server <paramref name="serverId"/>'s audit journal (current or archive)
        /// that the filter lets through, in its order and up to its limit.
        /// </summary>
        AuditData.AuditRecordsResult GetAuditRecords(AuditData.SourceDatabase database, int serverId, AuditData.AuditRecordsFilter filter);

        /// <summary>
        /// The zone counters (JSON {"Zones":[{"Id","Counters":[{"Id","Name","ClassId","ClassName"}]}]}) that a
        /// video-analytics configuration (JSON) gives: one counter per zone and detected class.
        /// </summary>
        string GetZoneDataFromAnalyticsConfiguration(string json);
    }
}
