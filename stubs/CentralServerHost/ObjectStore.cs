// Stand-in for the central server: the in-memory object store, per object type with version stamps,
// seeded from a JSON data file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using CentralServer;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CentralServerHost
{
    public partial class ObjectStore
    {
        private class TypeStore
        {
            public readonly Dictionary<int, CsObject> Objects = new Dictionary<int, CsObject>();
            public readonly Dictionary<int, int> Stamps = new Dictionary<int, int>();
            public readonly Dictionary<int, int> Deleted = new Dictionary<int, int>();
            public int Version;
        }

        private readonly object _lock = new object();
        private readonly Dictionary<CSObjectTypes, TypeStore> _types = new Dictionary<CSObjectTypes, TypeStore>();
        private readonly List<DeviceModel> _deviceModels = new List<DeviceModel>();
        private readonly List<ResourceRelationType> _relationTypes = new List<ResourceRelationType>();
        private readonly List<ResourcesPermission> _resourcesPermissions = new List<ResourcesPermission>();
        private int _counter;
        private int _nextId;
        private int _serverId;
        private bool _isFoldersAllowed;
        private int _defaultFolderId;
        private int _organizationId;

        public static ObjectStore Load(string path)
        {
            var store = new ObjectStore();
            var root = JObject.Parse(File.ReadAllText(path));
            store._serverId = (int?)root["serverId"] ?? 0;
            store._isFoldersAllowed = (bool?)root["isFoldersAllowed"] ?? false;
            store._defaultFolderId = (int?)root["defaultFolderId"] ?? 0;
            store._organizationId = (int?)root["organizationId"] ?? 0;
            var serializer = JsonSerializer.CreateDefault();
            foreach (JObject item in (JArray)root["objects"] ?? new JArray())
            {
                var typeName = (string)item["ObjectType"];
                item.Remove("ObjectType");
                var objectType = (CSObjectTypes)Enum.Parse(typeof(CSObjectTypes), typeName);
                var type = CsObjectTypeMap.GetType(objectType) ?? throw new InvalidDataException("no class for " + typeName);
                var csObject = (CsObject)item.ToObject(type, serializer);
                if (csObject is User user && user.Password != null)
                    user.Password = Hash(user.Password);
                store.Put(csObject);
            }
            foreach (JObject item in (JArray)root["deviceModels"] ?? new JArray())
                store._deviceModels.Add(item.ToObject<DeviceModel>(serializer));
            foreach (JObject item in (JArray)root["relationTypes"] ?? new JArray())
                store._relationTypes.Add(item.ToObject<ResourceRelationType>(serializer));
            foreach (JObject item in (JArray)root["resourcesPermissions"] ?? new JArray())
                store._resourcesPermissions.Add(item.ToObject<ResourcesPermission>(serializer));
            foreach (var name in (JArray)root["externalUserGroups"] ?? new JArray())
                store._externalUserGroups.Add((string)name);
            foreach (var pair in (JObject)root["driverOptions"] ?? new JObject())
                store._driverOptions[int.Parse(pair.Key)] = (pair.Value["Device"]?.ToString(Formatting.None), pair.Value["Channel"]?.ToString(Formatting.None));
            foreach (var pair in (JObject)root["installationPackages"] ?? new JObject())
                store._installationPackages[(InstallationPackages)Enum.Parse(typeof(InstallationPackages), pair.Key)] = pair.Value.ToObject<InstallationPackageData>(serializer);
            store.LoadOpcNamespaces(root, serializer);
            store.LoadDiscoveryAndPackages(root, Path.GetDirectoryName(Path.GetFullPath(path)));
            store.LoadDataSourceProfileData(root);
            store.LoadServiceDescriptions(root);
            var maxId = store._types.Values.SelectMany(x => x.Objects.Keys).DefaultIfEmpty(0).Max();
            store._nextId = Math.Max(SystemId.LastSystemObjectId, maxId) + 1;
            return store;
        }

        private static string Hash(string password)
        {
            using (var sha = SHA256.Create())
            {
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(password ?? string.Empty)));
            }
        }

        private TypeStore GetTypeStore(CSObjectTypes objectType)
        {
            if (!_types.TryGetValue(objectType, out var store))
            {
                store = new TypeStore();
                _types.Add(objectType, store);
            }
            return store;
        }

        private void Put(CsObject csObject)
        {
            var store = GetTypeStore(csObject.ObjectType);
            var stamp = ++_counter;
            store.Objects[csObject.Id] = csObject;
            store.Stamps[csObject.Id] = stamp;
            store.Deleted.Remove(csObject.Id);
            store.Version = stamp;
        }

        private void Remove(CSObjectTypes objectType, int id)
        {
            var store = GetTypeStore(objectType);
            if (!store.Objects.Remove(id))
                return;
            var stamp = ++_counter;
            store.Stamps.Remove(id);
            store.Deleted[id] = stamp;
            store.Version = stamp;
        }

        private IEnumerable<CsObject> All => _types.Values.SelectMany(x => x.Objects.Values);

        private IEnumerable<Resource> Resources => All.OfType<Resource>();

        private T Find<T>(int id) where T : CsObject
        {
            var objectType = CsObjectTypeMap.GetCsObjectType(typeof(T));
            return _types.TryGetValue(objectType, out var store) && store.Objects.TryGetValue(id, out var item) ? item as T : null;
        }

        private Resource FindResource(int id)
        {
            return Resources.FirstOrDefault(x => x.Id == id);
        }

        /// <summary>
        /// A copy fit to send: passwords never leave the server, and a channel carries the model of
        /// its device.
        /// </summary>
        private ICSObject Outgoing(CsObject csObject)
        {
            var copy = (CsObject)csObject.Clone();
            if (copy is User user)
                user.Password = null;
            if (copy is OpcClientConfig opcClient)
                opcClient.Password = null;
            if (copy is DeviceChannel channel && Find<Device>(channel.ParentId) is Device device)
                channel.DeviceModelId = device.ModelId;
            return copy;
        }

        // ----- login and session data -----

        public int CheckLogin(string loginName, string password)
        {
            lock (_lock)
            {
                var user = All.OfType<User>().FirstOrDefault(x => string.Equals(x.LoginName, loginName, StringComparison.OrdinalIgnoreCase));
                if (user == null || !user.Enabled || user.Password != Hash(password))
                    throw new CSException(CSException.LoginFailed);
                return user.Id;
            }
        }

        public void ChangePassword(int userId, string oldPassword, string newPassword)
        {
            lock (_lock)
            {
                var user = Find<User>(userId) ?? throw new CSException(CSException.ObjectNotFound);
                if (user.Password != Hash(oldPassword))
                    throw new CSException(CSException.AccessDenied);
                var copy = (User)user.Clone();
                copy.Password = Hash(newPassword);
                Put(copy);
            }
        }

        public LoginInfo GetLoginInfo(int userId)
        {
            lock (_lock)
            {
                var user = Find<User>(userId) ?? throw new CSException(CSException.NotLoggedIn);
                var adminPermissions = GetAdminPermissions(userId);
                var allowedTypes = GetAllowedObjectTypes(adminPermissions);
                return new LoginInfo
                {
                    UserId = user.Id,
                    UserTitle = string.IsNullOrEmpty(user.FullName) ? user.Title : user.FullName,
                    ServerId = _serverId,
                    AdminPermissions = adminPermissions,
                    AllowedObjectTypes = allowedTypes,
                    OrganizationId = _organizationId,
                    DefaultFolderId = _defaultFolderId,
                    IsFoldersAllowed = _isFoldersAllowed,
                    RelationTypes = _relationTypes.ToList(),
                    ResourcesPermissions = _resourcesPermissions.ToList(),
                    License = StandInLicense(),
                };
            }
        }

        public List<DeviceModel> GetDeviceModels()
        {
            lock (_lock)
            {
                return _deviceModels.ToList();
            }
        }

        public Server GetServer(int serverId)
        {
            lock (_lock)
            {
                var server = Find<Server>(serverId) ?? throw new CSException(CSException.ObjectNotFound);
                return (Server)Outgoing(server);
            }
        }

        public Dictionary<ModelLicenses, int> GetActiveChannelCount()
        {
            lock (_lock)
            {
                var result = new Dictionary<ModelLicenses, int>();
                foreach (var channel in All.OfType<DeviceChannel>().Where(x => x.Enabled))
                {
                    var device = Find<Device>(channel.ParentId);
                    var model = device == null ? null : _deviceModels.FirstOrDefault(x => x.Id == device.ModelId);
                    var license = (ModelLicenses)(model?.LicenseId ?? 0);
                    result.TryGetValue(license, out var count);
                    result[license] = count + 1;
                }
                return result;
            }
        }

        public Dictionary<CSObjectTypes, int> GetVersions()
        {
            lock (_lock)
            {
                var versions = _types.ToDictionary(x => x.Key, x => x.Value.Version);
                versions[CSObjectTypes.Resource] = ResourceVersion();
                return versions;
            }
        }

        // ----- reads -----

        private int ResourceVersion()
        {
            return _types.Where(x => IsResourceType(x.Key)).Select(x => x.Value.Version).DefaultIfEmpty(0).Max();
        }

        private static bool IsResourceType(CSObjectTypes objectType)
        {
            var type = CsObjectTypeMap.GetType(objectType);
            return type != null && type != typeof(Resource) && typeof(Resource).IsAssignableFrom(type);
        }

        /// <summary>
        /// Objects changed after the client's version; a version below 0 gets the whole content.
        /// Plain resources are the untyped view of every typed resource.
        /// </summary>
        public ObjectResult GetObjects(ObjectRequest request)
        {
            lock (_lock)
            {
                var result = new ObjectResult();
                foreach (var pair in request.Versions)
                {
                    var typeResult = result.GetOrAdd(pair.Key);
                    var since = pair.Value;
                    typeResult.IsFull = since < 0;
                    if (pair.Key == CSObjectTypes.Resource)
                    {
                        typeResult.Version = ResourceVersion();
                        foreach (var store in _types.Where(x => IsResourceType(x.Key)).Select(x => x.Value))
                            AddChanges(store, since, typeResult, x => ((Resource)x).ToResource());
                        continue;
                    }
                    var typeStore = GetTypeStore(pair.Key);
                    typeResult.Version = typeStore.Version;
                    AddChanges(typeStore, since, typeResult, Outgoing);
                }
                return result;
            }
        }

        private static void AddChanges(TypeStore store, int since, ObjectTypeResult typeResult, Func<CsObject, ICSObject> project)
        {
            foreach (var pair in store.Objects)
            {
                if (since < 0 || store.Stamps[pair.Key] > since)
                    typeResult.Objects.Add(project(pair.Value));
            }
            if (since < 0)
                return;
            foreach (var pair in store.Deleted)
            {
                if (pair.Value > since)
                    typeResult.DeletedIds.Add(pair.Key);
            }
        }

        /// <summary>
        /// Objects tied to the given resources, see <see cref="ObjectRequestEx.Type"/>.
        /// </summary>
        public ObjectResult GetObjects(ObjectRequestEx request)
        {
            lock (_lock)
            {
                var ids = new HashSet<int>(request.Resources.Select(x => x.Id));
                IEnumerable<CsObject> found;
                switch (request.RequestType)
                {
                    case ObjectRequestEx.Type.DependantObjectRequest:
                        found = GetDependants(ids);
                        break;
                    case ObjectRequestEx.Type.Resource:
                        found = Resources.Where(x => ids.Contains(x.Id)).Cast<CsObject>()
                            .Concat(All.Where(x => request.ObjectTypes.Contains(x.ObjectType) && (ids.Contains(x.Id) || ids.Contains(x.GetParentResourceId()))));
                        break;
                    default:
                        // A permission or link is tied to both its ends, an event or action to
                        // the resource it takes as parameter too.
                        found = Resources.Where(x => ids.Contains(x.Id)).Cast<CsObject>()
                            .Concat(All.Where(x => request.ObjectTypes.Contains(x.ObjectType) && (ids.Count == 0 || RefersTo(x, ids) || TakesAsParameter(x, ids))));
                        break;
                }

                var result = new ObjectResult();
                foreach (var item in found.Distinct())
                {
                    var typeResult = result.GetOrAdd(item.ObjectType);
                    typeResult.Version = GetTypeStore(item.ObjectType).Version;
                    typeResult.Objects.Add(Outgoing(item));
                    if (item is Resource resource && request.RequestType != ObjectRequestEx.Type.Default)
                    {
                        var resources = result.GetOrAdd(CSObjectTypes.Resource);
                        resources.Version = ResourceVersion();
                        resources.Objects.Add(resource.ToResource());
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// The resources, the resources owned by them (ParentId) down the tree, and every object that
        /// refers to one of them.
        /// </summary>
        private List<CsObject> GetDependants(HashSet<int> ids)
        {
            var owned = new HashSet<int>(ids);
            var queue = new Queue<int>(ids);
            while (queue.Count > 0)
            {
                var id = queue.Dequeue();
                foreach (var child in Resources.Where(x => x.ParentId == id && owned.Add(x.Id)))
                    queue.Enqueue(child.Id);
            }
            return All.Where(x => owned.Contains(x.Id) && x is Resource || !(x is Resource) && RefersTo(x, owned)).ToList();
        }

        private static bool RefersTo(CsObject csObject, HashSet<int> ids)
        {
            switch (csObject)
            {
                case Relation relation:
                    return ids.Contains(relation.ParentId) || ids.Contains(relation.ChildId);
                case Permission permission:
                    return ids.Contains(permission.ResourceId) || ids.Contains(permission.RecipientId);
                case UserFolderRelation userFolder:
                    return ids.Contains(userFolder.UserId) || ids.Contains(userFolder.FolderId);
                case ResourceFolderRelation resourceFolder:
                    return ids.Contains(resourceFolder.ResourceId) || ids.Contains(resourceFolder.FolderId);
                default:
                    return ids.Contains(csObject.GetParentResourceId());
            }
        }

        // ----- writes -----

        private class UpdateFailure : Exception
        {
            public UpdateFailure(int errorCode, int cookie, string message)
                : base(message)
            {
                ErrorCode = errorCode;
                Cookie = cookie;
            }

            public int ErrorCode { get; }

            public int Cookie { get; }
        }

        /// <summary>
        /// Replaces temporary ids (the negative keys of the map) in an object's int values.
        /// </summary>
        private class IdRemapper : IObjectDataAccessor
        {
            private readonly Dictionary<int, int> _map;

            public IdRemapper(Dictionary<int, int> map)
            {
                _map = map;
            }

            public object Access(string name, Type type, object value)
            {
                if (value is int id && id < 0 && _map.TryGetValue(id, out var realId))
                    return realId;
                return value;
            }
        }

        /// <summary>
        /// Checks the whole request, then applies it: temporary objects first, then the others.
        /// Nothing is applied when a check fails.
        /// </summary>
        public UpdateResult Apply(UpdateRequest request)
        {
            lock (_lock)
            {
                var items = request.TempUpdateRequestObjects.Concat(request.UpdateRequestObjects).ToList();
                var map = new Dictionary<int, int>();
                try
                {
                    var nextId = _nextId;
                    foreach (var item in items)
                    {
                        var csObject = item.CSObject as CsObject
                            ?? throw new UpdateFailure(CSException.InvalidRequest, item.Cookie, "not a stored object kind");
                        if (item.OperationType == RequestOperationType.New && csObject.Id < 0 && !map.ContainsKey(csObject.Id))
                            map.Add(csObject.Id, nextId++);
                    }

                    var newChannels = 0;
                    foreach (var item in items)
                        newChannels += Check(item, map);
                    if (newChannels > 0)
                    {
                        var used = GetActiveChannelCount().Values.Sum();
                        // The licence this stand-in reports has no channel slot, so adding a
                        // channel is refused.
                        var slots = StandInLicense().TotalChannelSlots;
                        if (used + newChannels > slots)
                        {
                            var channelItem = items.First(x => x.OperationType == RequestOperationType.New && x.CSObject is DeviceChannel);
                            throw new UpdateFailure(CSException.NotEnoughLicenses, channelItem.Cookie, CSException.GetErrorMessage(CSException.NotEnoughLicenses));
                        }
                    }

                    _nextId = nextId;
                    var remapper = new IdRemapper(map);
                    foreach (var item in items)
                        ApplyItem(item, remapper);
                }
                catch (UpdateFailure failure)
                {
                    return new UpdateResult { ErrorCode = failure.ErrorCode, ErrorMsg = failure.Message, Cookie = failure.Cookie };
                }
                return new UpdateResult { ErrorCode = UpdateResult.ResultCode.NoError, Map = map, Cookie = request.Cookie };
            }
        }

        /// <summary>
        /// This stand-in has no licence to give: no licensed feature and no channel slot.
        /// </summary>
        private static License StandInLicense()
        {
            return new License { Type = LicenseTypes.None };
        }

        /// <summary>
        /// Validates one change; returns 1 for a new channel (it needs a licence slot), else 0.
        /// </summary>
        private int Check(UpdateRequestObject item, Dictionary<int, int> map)
        {
            var csObject = (CsObject)item.CSObject;
            var store = GetTypeStore(csObject.ObjectType);
            switch (item.OperationType)
            {
                case RequestOperationType.New:
                    if (csObject.Id >= 0 && store.Objects.ContainsKey(csObject.Id))
                        throw new UpdateFailure(CSException.InvalidRequest, item.Cookie, "the object exists already");
                    if (csObject is Resource newResource && newResource.ParentId != 0 && !ResourceExists(newResource.ParentId, map))
                        throw new UpdateFailure(CSException.ParentNotFound, item.Cookie, CSException.GetErrorMessage(CSException.ParentNotFound));
                    return csObject is DeviceChannel ? 1 : 0;
                case RequestOperationType.Update:
                    if (csObject is Permission && csObject.Id == 0)
                        return 0;
                    if (!store.Objects.ContainsKey(csObject.Id))
                        throw new UpdateFailure(CSException.ObjectNotFound, item.Cookie, CSException.GetErrorMessage(CSException.ObjectNotFound));
                    return 0;
                case RequestOperationType.Delete:
                    if (!store.Objects.TryGetValue(csObject.Id, out var toDelete))
                        throw new UpdateFailure(CSException.ObjectNotFound, item.Cookie, CSException.GetErrorMessage(CSException.ObjectNotFound));
                    if (toDelete.IsSystemObject)
                        throw new UpdateFailure(CSException.SystemObjectReadOnly, item.Cookie, CSException.GetErrorMessage(CSException.SystemObjectReadOnly));
                    return 0;
                default:
                    throw new UpdateFailure(CSException.InvalidRequest, item.Cookie, CSException.GetErrorMessage(CSException.InvalidRequest));
            }
        }

        private bool ResourceExists(int id, Dictionary<int, int> map)
        {
            return id < 0 ? map.ContainsKey(id) : FindResource(id) != null;
        }

        private void ApplyItem(UpdateRequestObject item, IdRemapper remapper)
        {
            var csObject = (CsObject)((CsObject)item.CSObject).Clone();
            if (item.OperationType == RequestOperationType.Delete)
            {
                Delete(csObject.ObjectType, csObject.Id);
                return;
            }

            csObject.AccessToData(remapper);
            if (csObject is Permission change && change.Id == 0)
            {
                ApplyPermissionChange(change);
                return;
            }
            // An object created without an id gets one of its own, as a temporary id does.
            if (item.OperationType == RequestOperationType.New && csObject.Id == 0)
                csObject.Id = _nextId++;
            if (csObject is User user)
            {
                var existing = Find<User>(user.Id);
                user.Password = user.Password != null ? Hash(user.Password) : existing?.Password;
            }
            if (csObject is OpcClientConfig opcClient)
            {
                // No password sent keeps the stored one.
                opcClient.Password = opcClient.Password ?? Find<OpcClientConfig>(opcClient.Id)?.Password;
                opcClient.IsPasswordSet = opcClient.Password != null;
            }
            Put(csObject);

            if (item.OperationType == RequestOperationType.New && csObject is Resource resource && resource.ParentId > 0)
            {
                var hasRelation = GetTypeStore(CSObjectTypes.Relation).Objects.Values.OfType<Relation>()
                    .Any(x => x.ParentId == resource.ParentId && x.ChildId == resource.Id);
                if (!hasRelation)
                    Put(new Relation { Id = _nextId++, ParentId = resource.ParentId, ChildId = resource.Id });
            }
        }

        /// <summary>
        /// Deletes an object; a resource takes along the objects that refer to it.
        /// </summary>
        private void Delete(CSObjectTypes objectType, int id)
        {
            Remove(objectType, id);
            if (!IsResourceType(objectType))
                return;
            var ids = new HashSet<int> { id };
            foreach (var dependant in All.Where(x => !(x is Resource) && RefersTo(x, ids)).ToList())
                Remove(dependant.ObjectType, dependant.Id);
        }
    }
}
