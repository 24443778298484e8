using System;
using System.Collections;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Threading;
using System.Threading.Tasks;
using CentralServer;

namespace Garvanex.Data
{
    /// <summary>
    /// Where and as whom to connect to a central server.
    /// </summary>
    [Serializable]
    public class ConnectionArgs
    {
        public string Host { get; set; } = "127.0.0.1";

        public int Port { get; set; }

        public bool IsHttps { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        /// <summary>
        /// Key of the server installation to reach; empty accepts whichever answers.
        /// </summary>
        public string ServerUid { get; set; }

        public bool IsCloudConnection { get; set; }

        public bool AutoReconnect { get; set; } = true;

        public ConnectionArgs Clone()
        {
            return (ConnectionArgs)MemberwiseClone();
        }
    }

    /// <summary>
    /// A logged-in session of one connection.
    /// </summary>
    public class ConnectionSession
    {
        internal ConnectionSession(AdminSession adminSession, LoginInfo loginInfo)
        {
            AdminSession = adminSession;
            LoginInfo = loginInfo;
        }

        public AdminSession AdminSession { get; }

        public LoginInfo LoginInfo { get; }
    }

    /// <summary>
    /// The client's link to a central server: a .NET Remoting TCP channel to the server's session
    /// factory at tcp://host:port/CentralServer, and the session opened by logging in.
    /// </summary>
    public class GarvanexConnection : IDisposable
    {
        public const string EndpointName = "CentralServer";

        private static readonly object ChannelLock = new object();
        private static bool _channelRegistered;

        private readonly object _sync = new object();
        private readonly ConnectionArgs _args;
        private ConnectionSession _session;
        private DataManager _dataManager;
        private bool _disposed;
        private int _references;

        private GarvanexConnection(ConnectionArgs args)
        {
            _args = args.Clone();
        }

        public event EventHandler Connected;

        public event EventHandler Disconnected;

        /// <summary>
        /// Runs calls on this connection's session.
        /// </summary>
        public DataManager DataManager
        {
            get
            {
                lock (_sync)
                {
                    return _dataManager ?? (_dataManager = new DataManager(this));
                }
            }
        }

        public string Host => _args.Host;

        public int Port => _args.Port;

        public string Username => _args.Username;

        /// <summary>
        /// The password used for the next login; see <see cref="UpdatePassword"/>.
        /// </summary>
        public string Password
        {
            get => _args.Password;
            set => _args.Password = value;
        }

        public bool IsConnected
        {
            get
            {
                lock (_sync)
                {
                    return _session != null;
                }
            }
        }

        /// <summary>
        /// Connects and logs in. Throws <see cref="CSException"/> when the server refuses the login
        /// and <see cref="RemotingException"/> or <see cref="SocketException"/> when it cannot be
        /// reached.
        /// </summary>
        public static GarvanexConnection CreateConnection(ConnectionArgs args)
        {
            if (args == null)
                throw new ArgumentNullException(nameof(args));
            var connection = new GarvanexConnection(args);
            connection.Connect();
            return connection;
        }

        public static Task<GarvanexConnection> CreateConnectionAsync(ConnectionArgs args, CancellationToken cancellationToken = default)
        {
            return Task.Run(() => CreateConnection(args), cancellationToken);
        }

        public ConnectionArgs GetConnectionArgs()
        {
            return _args.Clone();
        }

        public void GetConnectionInfo(out string server, out string login, out string password)
        {
            server = _args.Host + ":" + _args.Port;
            login = _args.Username;
            password = _args.Password;
        }

        /// <summary>
        /// The current session; connects again first when the link was lost and reconnecting is
        /// allowed.
        /// </summary>
        public ConnectionSession GetCurrentSession()
        {
            lock (_sync)
            {
                if (_session != null)
                    return _session;
            }
            if (_disposed || !_args.AutoReconnect)
                throw new CSException(CSException.NotLoggedIn);
            Connect();
            lock (_sync)
            {
                return _session ?? throw new CSException(CSException.NotLoggedIn);
            }
        }

        /// <summary>
        /// Logs in again with the current <see cref="Password"/>, so the new password is checked and
        /// used from now on.
        /// </summary>
        public void UpdatePassword()
        {
            var old = ReplaceSession(null);
            TryLogout(old);
            Connect();
        }

        /// <summary>
        /// Checks the link with a call to the server and connects again when it was lost.
        /// </summary>
        public Task EnsureConnectionAsync(CancellationToken cancellationToken = default)
        {
            return Task.Run(() =>
            {
                cancellationToken.ThrowIfCancellationRequested();
                ConnectionSession session;
                lock (_sync)
                {
                    session = _session;
                }
                if (session != null)
                {
                    try
                    {
                        session.AdminSession.GetLoginInfo();
                        return;
                    }
                    catch (Exception ex) when (IsConnectionFailure(ex))
                    {
                        OnConnectionLost(session);
                    }
                }
                cancellationToken.ThrowIfCancellationRequested();
                Connect();
            }, cancellationToken);
        }

        /// <summary>
        /// Called when a call failed because the link broke: drops the session and tells listeners.
        /// </summary>
        internal void OnConnectionLost(ConnectionSession session)
        {
            lock (_sync)
            {
                if (_session != session || session == null)
                    return;
                _session = null;
            }
            Disconnected?.Invoke(this, EventArgs.Empty);
        }

        internal static bool IsConnectionFailure(Exception ex)
        {
            return ex is RemotingException || ex is SocketException || ex is System.IO.IOException;
        }

        private void Connect()
        {
            if (_disposed)
                throw new ObjectDisposedException(nameof(GarvanexConnection));
            EnsureChannel();
            var url = string.Format("tcp://{0}:{1}/{2}", _args.Host, _args.Port, EndpointName);
            var factory = (IAdminSessionFactory)Activator.GetObject(typeof(IAdminSessionFactory), url);
            var adminSession = factory.Login(_args.Username, _args.Password);
            var loginInfo = adminSession.GetLoginInfo();
            ReplaceSession(new ConnectionSession(adminSession, loginInfo));
            Connected?.Invoke(this, EventArgs.Empty);
        }

        private ConnectionSession ReplaceSession(ConnectionSession session)
        {
            lock (_sync)
            {
                var old = _session;
                _session = session;
                return old;
            }
        }

        private static void TryLogout(ConnectionSession session)
        {
            if (session == null)
                return;
            try
            {
                session.AdminSession.Logout();
            }
            catch (Exception ex) when (IsConnectionFailure(ex) || ex is CSException)
            {
                // The session is gone either way; the failure is only noted.
                System.Diagnostics.Trace.TraceInformation("Logout failed: {0}", ex.Message);
            }
        }

        private static void EnsureChannel()
        {
            lock (ChannelLock)
            {
                if (_channelRegistered)
                    return;
                IDictionary properties = new Hashtable();
                properties["name"] = "GarvanexConnection";
                var clientProvider = new BinaryClientFormatterSinkProvider();
                ChannelServices.RegisterChannel(new TcpClientChannel(properties, clientProvider), false);
                _channelRegistered = true;
            }
        }

        /// <summary>
        /// Takes a reference to the connection for a piece of work; disposing the result gives it
        /// back. The connection closes when its last reference is given back, so a connection made
        /// for one job closes after it, while a session's own connection stays open (the session
        /// holds a reference until it is disposed).
        /// </summary>
        public IDisposable UseRef()
        {
            Interlocked.Increment(ref _references);
            return new ConnectionReference(this);
        }

        private void ReleaseRef()
        {
            if (Interlocked.Decrement(ref _references) == 0)
                Dispose();
        }

        private sealed class ConnectionReference : IDisposable
        {
            private GarvanexConnection _connection;

            public ConnectionReference(GarvanexConnection connection)
            {
                _connection = connection;
            }

            public void Dispose()
            {
                Interlocked.Exchange(ref _connection, null)?.ReleaseRef();
            }
        }

        public void Dispose()
        {
            if (_disposed)
                return;
            var old = ReplaceSession(null);
            _disposed = true;
            TryLogout(old);
            if (old != null)
                Disconnected?.Invoke(this, EventArgs.Empty);
        }
    }
}
