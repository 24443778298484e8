using System;
using System.Collections.Generic;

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
    public interface AdminSession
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
    }
}
