/*
 * Wraps a server connection for one logged-in user. It holds a use reference on the connection,
 * builds the id generator, object factory, reader and writer over the connection's data manager,
 * and caches the login info that the rights, licence and organization properties read. A timer
 * asks the reader every three seconds to refresh outdated data, and reader changes are relayed to
 * listeners on the thread that created the session. Saves reported by the data manager are
 * recorded per object, so objects can be marked as created or changed in this session.
 * Reconnecting reads the login info again, and Dispose stops the timer and releases the
 * connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CentralServer;

namespace Garvanex.Data
{
    /// <summary>
    /// A logged-in administration session: the connection, the data cache and writer, the user's
    /// rights and the licence the server reported.
    /// </summary>
    public class Session : IDisposable
    {
        /// <summary>
        /// How often the server is asked whether data changed.
        /// </summary>
        private static readonly TimeSpan ChangePollInterval = TimeSpan.FromSeconds(3);

        private readonly Dictionary<ObjectId, TrackingInfo> _tracking = new Dictionary<ObjectId, TrackingInfo>();
        private readonly Timer _changePoll;
        /// <summary>
        /// Holds 1 while a poll is running. It is set and cleared with Interlocked because timer
        /// callbacks run on pool threads and can overlap.
        /// </summary>
        private int _polling;
        private LoginInfo _loginInfo;
        /// <summary>
        /// Set only by OverrideOrganizationId; while set, it takes the place of the login's
        /// organization.
        /// </summary>
        private int? _organizationId;
        private bool _disposed;
        private readonly IDisposable _connectionReference;
        /// <summary>
        /// Captured at construction. It is null when the session is created on a thread without a
        /// synchronization context, and then changes are raised directly.
        /// </summary>
        private readonly SynchronizationContext _context = SynchronizationContext.Current;

        public Session(GarvanexConnection connection)
        {
            Connection = connection ?? throw new ArgumentNullException(nameof(connection));
            // Holds a use reference on the connection for the session's lifetime; Dispose releases
            // it.
            _connectionReference = connection.UseRef();
            IdGenerator = new IdGenerator();
            ObjectFactory = new CsObjectFactory(IdGenerator);
            DataManager = connection.DataManager;
            DataReader = new DataReader(DataManager);
            // The writer is built over the reader, so the reader must exist first.
            DataWriter = new DataWriter(DataManager, DataReader);
            _loginInfo = connection.GetCurrentSession().LoginInfo;

            DataManager.ObjectsUpdated += OnObjectsUpdated;
            DataReader.DataChanged += OnDataChanged;
            connection.Connected += OnConnected;
            connection.Disconnected += OnDisconnected;
            // Started last, after every handler is attached. The first poll comes one interval
            // after construction, then one every three seconds.
            _changePoll = new Timer(PollChanges, null, ChangePollInterval, ChangePollInterval);
        }

        private void PollChanges(object state)
        {
            // Skips the tick when the session is disposed, the connection is down, or a previous
            // poll is still running. The exchange both tests the flag and claims it in one step.
            if (_disposed || !Connection.IsConnected || Interlocked.Exchange(ref _polling, 1) == 1)
                return;
            try
            {
                // Connection failures and server exceptions are only traced, so the next tick can
                // try again; other exceptions are not caught here.
                DataReader.RefreshOutdated();
            }
            catch (Exception ex) when (GarvanexConnection.IsConnectionFailure(ex) || ex is CSException)
            {
                System.Diagnostics.Trace.TraceWarning("Change poll failed: {0}", ex.Message);
            }
            finally
            {
                // Cleared in finally, so a failed poll does not block later ones.
                Interlocked.Exchange(ref _polling, 0);
            }
        }

        public event EventHandler Connected;

        public event EventHandler Disconnected;

        public event EventHandler<DataChangedEventArgs> DataChanged;

        public GarvanexConnection Connection { get; }

        public DataManager DataManager { get; }

        public DataReader DataReader { get; }

        public DataWriter DataWriter { get; }

        public IdGenerator IdGenerator { get; }

        public CsObjectFactory ObjectFactory { get; }

        public bool IsActive => !_disposed && Connection.IsConnected;

        public int UserId => _loginInfo.UserId;

        public string UserTitle => _loginInfo.UserTitle;

        /// <summary>
        /// The server this session is connected to.
        /// </summary>
        public Server Server => DataReader.GetCachedItem<Server>(_loginInfo.ServerId);

        public License License => _loginInfo.License;

        /// <summary>
        /// Each of these set properties builds a new sorted set from the login info, so changing
        /// the result does not alter the session. A session with no licence has no features.
        /// </summary>
        public SortedSet<Feature> Features => new SortedSet<Feature>(_loginInfo.License?.Features ?? new List<Feature>());

        public SortedSet<AdminPermissions> AdminPermissions => new SortedSet<AdminPermissions>(_loginInfo.AdminPermissions);

        public IEnumerable<AdminPermissions> AllAdminPermissions => Enum.GetValues(typeof(AdminPermissions)).Cast<AdminPermissions>();

        public SortedSet<CSObjectTypes> AllowedObjectTypes => new SortedSet<CSObjectTypes>(_loginInfo.AllowedObjectTypes);

        public IReadOnlyList<ResourceRelationType> RelationTypes => _loginInfo.RelationTypes;

        public IReadOnlyList<ResourcesPermission> ResourcesPermissions => _loginInfo.ResourcesPermissions;

        public bool IsFoldersAllowed => _loginInfo.IsFoldersAllowed;

        public int DefaultFolderId => _loginInfo.DefaultFolderId;

        /// <summary>
        /// The system (root) folder is reachable when the user may see it or folders are off.
        /// </summary>
        public bool IsSystemFolderAccessible
        {
            get
            {
                if (!IsFoldersAllowed)
                    return true;
                var lookup = DataReader.GetLookupData(DatabaseType.Main).GetUserFolderRelationsByUserIdLookup();
                // The user reaches the root folder only when one of their folder relations points
                // at it.
                return lookup[UserId].Any(x => x.FolderId == SystemId.RootFolder);
            }
        }

        /// <summary>
        /// Once set, the override wins over the login's organization; 0 means no organization.
        /// </summary>
        public int CurrentOrganizationId => _organizationId ?? _loginInfo.OrganizationId;

        /// <summary>
        /// Whether the session works on behalf of an organization.
        /// </summary>
        public bool IsOrganizationMode => CurrentOrganizationId != 0;

        /// <summary>
        /// Works on behalf of another organization from now on and reloads the data.
        /// </summary>
        public async Task OverrideOrganizationId(int organizationId)
        {
            _organizationId = organizationId;
            // The new id takes effect before the refresh starts. It stays in effect afterwards,
            // because RefreshAsync does not clear it.
            await DataReader.RefreshAllAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Whether the object was created or changed during this session.
        /// </summary>
        public RecordState GetObjectRecordState(ICSObject csObject)
        {
            lock (_tracking)
            {
                // A null object, or an object that is not tracked, reports None.
                if (csObject == null || !_tracking.TryGetValue(csObject.ObjectId, out var info))
                    return RecordState.None;
                // The flags combine: an object created and then changed in this session reports
                // Created | Updated.
                return (info.IsCreated ? RecordState.Created : RecordState.None) | (info.IsUpdated ? RecordState.Updated : RecordState.None);
            }
        }

        /// <summary>
        /// Reads the login data again and refreshes every loaded type.
        /// </summary>
        public async Task RefreshAsync()
        {
            // The login info is replaced before the data refresh, so rights and licence are read
            // from the new login info from this point on.
            _loginInfo = await DataManager.DoAsync(x => x.GetLoginInfo()).ConfigureAwait(false);
            await DataReader.RefreshAllAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Licence kind a device model's channels count against.
        /// </summary>
        public ModelLicenses GetDeviceLicenseForModel(int modelId)
        {
            // A model that is not in the cache gives None.
            var model = DataReader.GetCache<DeviceModelWrapper>().TryGetValue(modelId, out var wrapper) ? wrapper : null;
            return model?.GetModelLicenses() ?? ModelLicenses.None;
        }

        /// <summary>
        /// True when the licence has room for <paramref name="channelCount"/> more channels of the
        /// kind.
        /// </summary>
        public bool CanAddLicense(ModelLicenses license, int channelCount)
        {
            var used = DataManager.Do(x => x.GetActiveChannelCount());
            // A kind with no active channels is missing from the map and counts as 0.
            used.TryGetValue(license, out var count);
            // Example: with 10 slots of the kind and 7 in use, adding 3 fits (10 - 7 >= 3) but
            // adding 4 does not. With no licence there are 0 slots.
            return (License?.GetChannelSlots(license) ?? 0) - count >= channelCount;
        }

        /// <summary>
        /// Channel slots of the licence not taken by active channels.
        /// </summary>
        public async Task<int> GetFreeChannelCount(CancellationToken cancellationToken)
        {
            var used = await DataManager.DoAsync(x => x.GetActiveChannelCount(), cancellationToken).ConfigureAwait(false);
            // Sums the active channels of all kinds against the total slot count.
            var free = (License?.TotalChannelSlots ?? 0) - used.Values.Sum();
            // Clamped, so 20 channels in use against 16 slots reports 0 rather than -4.
            return Math.Max(0, free);
        }

        public Task EnsureConnectionAsync(CancellationToken cancellationToken = default)
        {
            return Connection.EnsureConnectionAsync(cancellationToken);
        }

        private void OnObjectsUpdated(object sender, ObjectsUpdatedEventArgs e)
        {
            lock (_tracking)
            {
                foreach (var requestObject in e.Request.UpdateRequestObjects)
                {
                    var csObject = requestObject.CSObject;
                    var id = csObject.Id;
                    // A new object carries a negative temporary id until it is saved. The result's
                    // map gives its real id, so the key matches the object as the server now knows
                    // it.
                    if (id < 0 && e.Result.Map.TryGetValue(id, out var realId))
                        id = realId;
                    var key = new ObjectId(csObject.ObjectType, id);
                    if (requestObject.OperationType == RequestOperationType.Delete)
                    {
                        // A deleted object loses its record and is not added again.
                        _tracking.Remove(key);
                        continue;
                    }
                    if (!_tracking.TryGetValue(key, out var info))
                    {
                        info = new TrackingInfo();
                        _tracking.Add(key, info);
                    }
                    // The flags only accumulate: New sets Created and any other operation sets
                    // Updated. Neither is cleared, except by removing the record on delete.
                    if (requestObject.OperationType == RequestOperationType.New)
                        info.IsCreated = true;
                    else
                        info.IsUpdated = true;
                }
            }
        }

        private void OnDataChanged(object sender, DataChangedEventArgs e)
        {
            // The change poll runs on a pool thread: listeners (the views) hear of a change on the thread that
            // opened the session.
            if (_context == null || SynchronizationContext.Current == _context)
                DataChanged?.Invoke(this, e);
            else
                _context.Post(_ => DataChanged?.Invoke(this, e), null);
        }

        private void OnConnected(object sender, EventArgs e)
        {
            // The login info is read again from the connection's current session after each
            // connect, before listeners hear of it.
            _loginInfo = Connection.GetCurrentSession().LoginInfo;
            Connected?.Invoke(this, EventArgs.Empty);
        }

        private void OnDisconnected(object sender, EventArgs e)
        {
            Disconnected?.Invoke(this, EventArgs.Empty);
        }

        public void Dispose()
        {
            if (_disposed)
                return;
            // Set first, so a poll tick running at the same time returns at its first check; a
            // second Dispose returns at once.
            _disposed = true;
            _changePoll.Dispose();
            Connection.Connected -= OnConnected;
            Connection.Disconnected -= OnDisconnected;
            _connectionReference.Dispose();
            Connection.Dispose();
        }
    }
}
