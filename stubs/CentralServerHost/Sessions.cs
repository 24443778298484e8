// Stand-in for the central server: the remoted login entry point and administration session.
using System;
using System.Collections.Generic;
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
            var userId = _store.CheckLogin(loginName, password);
            return new AdminSessionImpl(_store, userId);
        }
    }

    /// <summary>
    /// One logged-in user's calls; every answer is computed from the store.
    /// </summary>
    public class AdminSessionImpl : MarshalByRefObject, AdminSession
    {
        private readonly ObjectStore _store;
        private readonly int _userId;
        private bool _loggedOut;

        public AdminSessionImpl(ObjectStore store, int userId)
        {
            _store = store;
            _userId = userId;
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
                results.Add(_store.Apply(request));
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
    }
}
