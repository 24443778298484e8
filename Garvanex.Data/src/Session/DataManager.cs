using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CentralServer;

namespace Garvanex.Data
{
    /// <summary>
    /// Runs calls on the session's <see cref="AdminSession"/>. A call that fails because the link
    /// broke is tried once more on a new connection.
    /// </summary>
    public class DataManager
    {
        private readonly GarvanexConnection _connection;

        public DataManager(GarvanexConnection connection)
        {
            _connection = connection;
        }

        /// <summary>
        /// Raised after an update the server accepted, with the request and its result.
        /// </summary>
        public event EventHandler<ObjectsUpdatedEventArgs> ObjectsUpdated;

        public AdminSession AdminSession => _connection.GetCurrentSession().AdminSession;

        public T Do<T>(Func<AdminSession, T> func)
        {
            var session = _connection.GetCurrentSession();
            try
            {
                return func(session.AdminSession);
            }
            catch (Exception ex) when (GarvanexConnection.IsConnectionFailure(ex))
            {
                _connection.OnConnectionLost(session);
                return func(_connection.GetCurrentSession().AdminSession);
            }
        }

        public void Do(Action<AdminSession> action)
        {
            Do(x =>
            {
                action(x);
                return true;
            });
        }

        public Task<T> DoAsync<T>(Func<AdminSession, T> func, CancellationToken cancellationToken = default)
        {
            return Task.Run(() => Do(func), cancellationToken);
        }

        public Task DoAsync(Action<AdminSession> action, CancellationToken cancellationToken = default)
        {
            return Task.Run(() => Do(action), cancellationToken);
        }

        public ObjectResult GetObjects(ObjectRequest request)
        {
            return Do(x => x.GetObjects(request));
        }

        public ObjectResult GetObjects(ObjectRequestEx request)
        {
            return Do(x => x.GetObjects(request));
        }

        /// <summary>
        /// Sends the requests; the server answers each with one result, in order.
        /// </summary>
        public List<UpdateResult> UpdateObjects(DatabaseType databaseType, List<UpdateRequest> requests)
        {
            var results = Do(x => x.UpdateObjects(databaseType, requests));
            for (var i = 0; i < requests.Count && i < results.Count; i++)
            {
                if (results[i].ErrorCode == UpdateResult.ResultCode.NoError)
                    ObjectsUpdated?.Invoke(this, new ObjectsUpdatedEventArgs(databaseType, requests[i], results[i]));
            }
            return results;
        }

        public UpdateResult UpdateObjects(UpdateRequest request, DatabaseType databaseType = DatabaseType.Main)
        {
            return UpdateObjects(databaseType, new List<UpdateRequest> { request }).Single();
        }

        /// <summary>
        /// Reads one object straight from the server; null when the server has no such object.
        /// </summary>
        public T LoadObjectEx<T>(int id, DatabaseType databaseType = DatabaseType.Main) where T : ICSObject
        {
            var csObjectType = ServerDataExtensions.GetCsObjectType<T>();
            var request = new ObjectRequestEx
            {
                RequestType = ObjectRequestEx.Type.Resource,
                DatabaseType = databaseType,
                Resources = { new Resource { Id = id } },
                ObjectTypes = { csObjectType }
            };
            return GetObjects(request).GetCsObjects<T>().FirstOrDefault(x => x.Id == id);
        }
    }

    public class ObjectsUpdatedEventArgs : EventArgs
    {
        public ObjectsUpdatedEventArgs(DatabaseType databaseType, UpdateRequest request, UpdateResult result)
        {
            DatabaseType = databaseType;
            Request = request;
            Result = result;
        }

        public DatabaseType DatabaseType { get; }

        public UpdateRequest Request { get; }

        public UpdateResult Result { get; }
    }

    /// <summary>
    /// Writes changes to the server and brings the session cache up to date with them.
    /// </summary>
    public class DataWriter
    {
        private readonly DataManager _dataManager;
        private readonly DataReader _dataReader;

        public DataWriter(DataManager dataManager, DataReader dataReader)
        {
            _dataManager = dataManager;
            _dataReader = dataReader;
        }

        /// <summary>
        /// Sends the request; on success the types it touched are refreshed in the cache.
        /// </summary>
        public UpdateResult Persist(UpdateRequest request, DatabaseType databaseType)
        {
            var result = _dataManager.UpdateObjects(request, databaseType);
            if (result.ErrorCode == UpdateResult.ResultCode.NoError)
            {
                var types = request.UpdateRequestObjects.Concat(request.TempUpdateRequestObjects)
                    .Select(x => x.CSObject.ObjectType)
                    .Distinct()
                    .ToList();
                if (types.Any(x => x != CSObjectTypes.Resource && x.GetObjectType() != null && typeof(Resource).IsAssignableFrom(x.GetObjectType())))
                    types.Add(CSObjectTypes.Resource);
                _dataReader.Refresh(types.Where(x => x.GetObjectType() != null), databaseType);
            }
            return result;
        }
    }
}
