using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using CentralServer;
using Garvanex.Controls;
using Garvanex.Controls.Helpers;
using Garvanex.Data;
using Garvanex.Data.CyberSecurity;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Exceptions;
using Garvanex.Infrastructure.Tools;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Data;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views;
using Garvanex.Shell.Views.MainView;
using Garvanex.Shell.Views.TableViews;
using Action = System.Action;
using License = CentralServer.License;

namespace Garvanex.Shell
{
    /// <summary>
    ///     Represents a static collection of globally accessible session-scoped objects.
    /// </summary>
    public static class Globals
    {
        /// <summary>
        /// Reset replaces this instance, so handlers attached to the old Events no longer receive
        /// anything after a reset and must subscribe again.
        /// </summary>
        public static Events Events = null!;

        /// <summary>
        ///     Indicates whether the application is running in debug mode.
        /// </summary>
        /// <remarks>
        ///     When running in debug mode, some niceties are ignored, like logging exceptions, certain features are enabled and
        ///     other relaxed etc.
        /// </remarks>
        public static bool IsDebug { get; private set; }

        /// <summary>
        ///     Returns the <see cref="ConsoleApplicationSettings" /> object for the current session.
        /// </summary>
        internal static ConsoleApplication ConsoleApplication { get; set; } = null!;

        /// <summary>
        ///     Returns the <see cref="License" /> for the current session or <c>null</c> if there's no associated active session.
        /// </summary>
        public static License License => Globals.CurrentSession?.License;

        /// <summary>
        ///     Returns the UI <see cref="SynchronizationContext" />.
        /// </summary>
        public static SynchronizationContext SynchronizationContext { get; private set; } = null!;

        /// <summary>
        ///     Returns the global alert data.
        /// </summary>
        public static readonly Lookups Lookups;

        /// <summary>
        ///     Returns the <see cref="Session" /> object for the current application session, or <c>null</c> if application
        ///     session is not active.
        /// </summary>
        /// <remarks>Once set, returns the same Session of this value until it is reset with <see cref="Reset" />.</remarks>
        public static Session CurrentSession { get; set; } = null!;

        /// <summary>
        ///     Returns whether to bring up the main build-in login screen.
        /// </summary>
        public static bool ShowLogin;

        /// <summary>
        ///     Returns the <see cref="ConnectionData" /> object using for quick logon to the next session.
        /// </summary>
        public static ConnectionData QuickConnectionData = null!;

        /// <summary>
        ///     Returns a collection of <see cref="Feature" />s enabled for the current session.
        /// </summary>
        public static ICollection<Feature> Features
            => CurrentSession?.Features ?? new SortedSet<Feature>();

        /// <summary>
        ///     Returns a collection of <see cref="AdminPermissions" />s enabled for the current session.
        /// </summary>
        public static ICollection<AdminPermissions> AdminPermissions
            => CurrentSession?.AdminPermissions ?? new SortedSet<AdminPermissions>();

        /// <summary>
        ///     Returns a collection of <see cref="CSObjectTypes" /> enabled for the current session.
        /// </summary>
        public static ICollection<CSObjectTypes> AllowedObjectTypes
            => CurrentSession?.AllowedObjectTypes ?? new SortedSet<CSObjectTypes>();

        /// <summary>
        /// IsSessionClosed is set by CloseCurrentSession and TerminateSession and cleared only by
        /// Reset.
        /// </summary>
        public static bool KeepCurrentUser = true;
        public static bool IsSessionClosed;

        public static readonly FormatterCollection Formatters;

        /// <summary>
        /// When false, any attempt to show a dialog throws in DialogUtils_DialogShowing.
        /// </summary>
        public static bool IsUi = true;

        /// <summary>
        /// Field initializers run before the static constructor, so the getter never returns null,
        /// even before Reset first assigns the property.
        /// </summary>
        private static CyberSecuritySettings _currentCyberSecuritySettings = new CyberSecuritySettings();

        /// <summary>
        ///     Activates UX Feature to display database ObjectIds
        /// </summary>
        public static bool ShowIds = Settings.Default.ShowIds;

        /// <summary>
        ///     Singleton container for this Session that is shared with the Central Server
        /// </summary>
        public static IServiceProvider ServiceProvider => _serviceProvider;

        public static CyberSecuritySettings CurrentCyberSecuritySettings
        {
            get => _currentCyberSecuritySettings;
            // Without the CyberSecuritySettings feature every value becomes the defaults, and null
            // also becomes the defaults. An equal value is ignored, so the refresh event is raised
            // only on a real change.
            set
            {
                // This check runs first, so a session without the feature always runs with default
                // settings whatever policies the server sends.
                if (!new FeatureRestriction(Feature.CyberSecuritySettings).CheckAccess())
                {
                    value = new CyberSecuritySettings();
                }

                value = value ?? new CyberSecuritySettings();
                if (CurrentCyberSecuritySettings?.Equals(value) == true)
                {
                    return;
                }

                _currentCyberSecuritySettings = value;
                // Reset = false asks subscribers to refresh their display rather than start over.
                Events.OnRefreshRequested(new Events.RefreshRequestedEventArgs {Reset = false});
            }
        }

        /// <summary>
        ///     Sets flag for logout and closes all app-form windows (views)
        /// </summary>
        public static void CloseCurrentSession()
        {
            IsSessionClosed = true;
            // Reverse buffers the whole sequence before yielding, so closing forms (which removes
            // them from OpenForms) does not break the loop. The most recently opened forms close
            // first.
            foreach (var openForm in Application.OpenForms.Cast<Form>().Reverse())
            {
                if (DialogUtils.IsAppForm(openForm))
                {
                    openForm.Close();
                }
            }
            ShowLogin = true;
        }

        private static readonly ServiceProvider _serviceProvider = new ServiceProvider();

        /// <summary>
        ///     Gets a <see cref="GarvanexConnection" /> for the specified <c>serverId</c>.
        /// </summary>
        /// <param name="serverId">Id of the server to get the connection for.</param>
        /// <returns>Connection to the server with the specified <c>serverId</c>.</returns>
        public static GarvanexConnection GetConnection(int serverId)
        {
            // Avoid DataManager and other unnecessary allocations when the serverId
            // is already the one that we are connected to.
            if (serverId == CurrentSession.Server?.Id)
            {
                // This is the session's own connection, not a new one. Disposing it would affect
                // the session, while the other path returns a connection the caller alone holds.
                return CurrentSession.Connection;
            }

            var otherServer = CurrentSession.DataManager.Do(x => x.GetServerWithConnection(serverId));
            var connectionArgs = CurrentSession.Connection.GetConnectionArgs();
            // The sibling connection reuses the current connection's arguments with the target's
            // host and key, and does not reconnect by itself.
            connectionArgs.AutoReconnect = false;
            connectionArgs.Host = otherServer.Host;
            connectionArgs.ServerUid = otherServer.Key;
            connectionArgs.IsCloudConnection = false;
            return GarvanexConnection.CreateConnection(connectionArgs);
        }

        /// <summary>
        ///     Retrieves a <see cref="GarvanexConnection" /> for the specified <c>serverId</c>.
        /// </summary>
        /// <param name="serverId">Id of the server to get the connection for.</param>
        /// <returns>Connection to the server with the specified <c>serverId</c>.</returns>
        public static async Task<GarvanexConnection> GetConnectionAsync(int serverId)
        {
            // The session is read once so that a Reset during the awaits cannot mix two sessions'
            // data.
            var session = CurrentSession;

            // Avoid DataManager and other unnecessary allocations when the serverId
            // is already the one that we are connected to.
            if (serverId == session.Server?.Id)
            {
                return session.Connection;
            }

            var otherServer = await session.DataManager.DoAsync(x => x.GetServerWithConnection(serverId));
            var connectionArgs = session.Connection.GetConnectionArgs();
            connectionArgs.AutoReconnect = false;
            connectionArgs.Host = otherServer.Host;
            connectionArgs.ServerUid = otherServer.Key;
            connectionArgs.IsCloudConnection = false;
            var connection = await GarvanexConnection.CreateConnectionAsync(connectionArgs);

            return connection;
        }

        /// <summary>
        ///     Returns the edit restriction for the specified object type.
        /// </summary>
        /// <param name="csObjectType">Specifies <see cref="CSObjectTypes" />.</param>
        public static IRestriction GetCsObjectEditRestriction(CSObjectTypes csObjectType)
        {
            switch (csObjectType)
            {
                case CSObjectTypes.Partition:
                    // Editing a partition is checked against both Partition and AlarmRoute.
                    return new ObjectTypesRestriction(CSObjectTypes.Partition, CSObjectTypes.AlarmRoute);
                case CSObjectTypes.Playback:
                case CSObjectTypes.MonitoringStation:
                    // These types are editable regardless of AllowedObjectTypes.
                    return FixedRestriction.Allowed;
                default:
                    return new ObjectTypesRestriction(csObjectType);
            }
        }

        /// <summary>
        ///     Registers MainViewModel instance in the service provider, <c>null</c> will unregister the service.
        /// </summary>
        public static void RegisterMainViewModel(MainViewModel? mainViewModel)
        {
            // Unregistering first keeps at most one instance registered. Passing null only clears
            // it.
            _serviceProvider.UnregisterService(typeof(MainViewModel));
            if (mainViewModel != null)
            {
                _serviceProvider.RegisterService(mainViewModel);
            }
        }

        /// <summary>
        ///     Returns main application window.
        /// </summary>
        public static MainView GetMainView()
            => Application.OpenForms["MainFormView"].QueryControls(c => c is MainView).OfType<MainView>().Single();

        /// <summary>
        ///     Posts the <c>action</c> to the UI thread, or executes it directly when there is no UI context.
        /// </summary>
        /// <param name="action">Action to execute.</param>
        public static void PostOnUi(Action action)
        {
            try
            {
                var synchronizationContext = SynchronizationContext;
                // The context is captured by Reset from the thread that calls it. When null, the
                // action runs inline on the caller's thread and its exceptions reach the caller.
                if (synchronizationContext != null)
                {
                    // Post queues the action, so it runs later, and its exceptions are not caught
                    // here.
                    synchronizationContext.Post(x => action.Invoke(), null);
                }
                else
                {
                    action.Invoke();
                }
            }
            // happens when the SynchronizationContext is invalid,
            // common for tests, since synchronization context is not always kept throughout tests
            catch (InvalidAsynchronousStateException)
            {
            }
        }

        /// <summary>
        /// Subscribes to a session's connect and disconnect events. It reloads Policies on each
        /// connect and pushes the resulting settings into CurrentCyberSecuritySettings.
        /// </summary>
        internal class UiSessionHandler : IDisposable
        {
            public UiSessionHandler(Session session)
            {
                _session = session;
                _session.Connected += Session_Connected;
                _session.Disconnected += Session_Disconnected;

                // An already active session raises no Connected event for its current connection,
                // so the first refresh starts here.
                if (_session.IsActive)
                {
                    ProcessConnectionAsync();
                }
            }

            public void Dispose()
            {
                // Dispose may be called more than once. Only the first call unsubscribes and
                // cancels.
                if (_disposed)
                {
                    return;
                }

                _disposed = true;
                _session.Connected -= Session_Connected;
                _session.Disconnected -= Session_Disconnected;
                _syncCancellationTokenSource?.Cancel();
                _syncCancellationTokenSource?.Dispose();
            }

            /// <summary>
            /// async void: exceptions would escape to the synchronization context, which is why
            /// RefreshCyberSecurity swallows them.
            /// </summary>
            private async void ProcessConnectionAsync()
            {
                // Cancels the previous refresh so only the latest connection's policies are
                // applied.
                _syncCancellationTokenSource?.Cancel();
                using var syncCancellationTokenSource = new CancellationTokenSource();
                _syncCancellationTokenSource = syncCancellationTokenSource;
                try
                {
                    await RefreshCyberSecurity(syncCancellationTokenSource.Token);
                }
                catch (OperationCanceledException)
                {
                    // do nothing
                }
                finally
                {
                    // A newer call may already have replaced the field. Only our own source is
                    // cleared. This finally runs before the using disposes the source.
                    if (_syncCancellationTokenSource == syncCancellationTokenSource)
                    {
                        _syncCancellationTokenSource = null;
                    }
                }
            }

            private async Task RefreshCyberSecurity(CancellationToken cancellationToken)
            {
                try
                {
                    await _session.DataReader.RefreshAsync(new List<CSObjectTypes> {CSObjectTypes.Policies},
                        cancellationToken);
                    // A disconnect during the refresh must not apply policies loaded for the
                    // dropped connection.
                    cancellationToken.ThrowIfCancellationRequested();

                    var policies = _session.DataReader.GetCache<Policies>().Values.FirstOrDefault();
                    // With no Policies cached this passes null, which the setter turns into
                    // defaults. On any failure the previous settings stay in place.
                    Globals.CurrentCyberSecuritySettings = policies?.GetCyberSecuritySettings();
                }
                catch (OperationCanceledException)
                {
                    // do nothing
                }
                catch
                {
                    // do nothing
                }
            }

            private void Session_Connected(object? sender, EventArgs e)
            {
                if (_disposed)
                {
                    return;
                }

                ProcessConnectionAsync();
            }

            private void Session_Disconnected(object? sender, EventArgs e)
            {
                if (_disposed)
                {
                    return;
                }

                // Only the in-flight refresh stops. The settings already applied remain until the
                // next connect.
                _syncCancellationTokenSource?.Cancel();
            }

            private readonly Session _session;
            private bool _disposed;
            private CancellationTokenSource? _syncCancellationTokenSource;
        }

        /// <summary>
        /// Lookups needs Formatters, so Formatters is created first. Reset captures
        /// SynchronizationContext.Current of the thread that first touches Globals, so that should
        /// be the UI thread.
        /// </summary>
        static Globals()
        {
            Formatters = new FormatterCollection { DataReaderProvider = () => CurrentSession?.DataReader };
            UiGlobals.FormaterCollection = Formatters;
            // The id formatters show the titles the running session has cached.
            Formatters.DataReaderProvider = () => CurrentSession?.DataReader;
            Lookups = new Lookups(Formatters);
            Reset();
            DialogUtils.DialogShowing += DialogUtils_DialogShowing;
            DialogUtils.DialogProcessed += DialogUtilsDialogProcessed;
        }

        public static void Reset()
        {
            // Events must exist before CurrentCyberSecuritySettings is assigned below, because its
            // setter raises a refresh on it.
            Events = new Events();
            SynchronizationContext = SynchronizationContext.Current;
            CurrentSession?.Dispose();
            CurrentSession = null;
            ShowLogin = false;
            IsSessionClosed = false;
            CurrentCyberSecuritySettings = new CyberSecuritySettings();
        }

        /// <summary>
        /// Unlike Reset, this leaves Events, ShowLogin and the security settings unchanged and
        /// keeps IsSessionClosed true.
        /// </summary>
        public static void TerminateSession()
        {
            CurrentSession?.Dispose();
            CurrentSession = null;
            IsSessionClosed = true;
        }

        [Conditional("DEBUG")]
        private static void CheckDebug()
        {
            IsDebug = true;
        }

        private static void DialogUtils_DialogShowing(object? sender, DialogUtils.DialogShowingEventArgs e)
        {
            if (!IsUi)
            {
                throw new GarvanexException($"Dialog cannon be shown: {e.Form.Name}:{e.Form.Text}")
                {
                    ExceptionType = GarvanexExceptionType.InvalidOperation
                };
            }

            if (e.Form is not IDefaultDialogResultProvider defaultDialogResult)
            {
                return;
            }

            if (defaultDialogResult.Id == null)
            {
                return;
            }

            var dialogResult = ConsoleApplication.DialogSettings.DialogResults.FirstOrDefault(x => x.Id == defaultDialogResult.Id);

            if (dialogResult == null)
            {
                return;
            }

            // A null ExpiresOn never expires. The comparison uses UtcNow, so ExpiresOn must be
            // stored as UTC.
            if (dialogResult.ExpiresOn != null)
            {
                var utcNow = DateTime.UtcNow;
                if (utcNow >= dialogResult.ExpiresOn)
                {
                    return;
                }
            }

            var apply = defaultDialogResult.Apply(dialogResult.DialogResult);
            if (!apply)
            {
                return;
            }

            // Cancelling skips the dialog only after Apply accepted the stored answer.
            e.Cancel = true;
        }

        private static void DialogUtilsDialogProcessed(object? sender, DialogUtils.DialogProcessedEventArgs e)
        {
            var form = e.Form;

            if (form is not IDefaultDialogResultProvider defaultDialogResult)
            {
                return;
            }

            if (defaultDialogResult.Id == null)
            {
                return;
            }

            var dialogResult = ConsoleApplication.DialogSettings.DialogResults.FirstOrDefault(x => x.Id == defaultDialogResult.Id);

            if (defaultDialogResult.IsBypass)
            {
                // An entry that already exists is not rewritten when the dialog was bypassed
                // automatically, so its expiry is not pushed forward on each automatic answer.
                if (dialogResult == null || !defaultDialogResult.IsBypassed)
                {
                    if (dialogResult == null)
                    {
                        dialogResult = new DefaultDialogResult {Id = defaultDialogResult.Id};
                        ConsoleApplication.DialogSettings.DialogResults.Add(dialogResult);
                    }

                    // No snooze interval gives a null expiry, so the answer is remembered
                    // indefinitely.
                    dialogResult.ExpiresOn = defaultDialogResult.SnoozeInterval?.GetExpirationTime();
                    dialogResult.DialogResult = defaultDialogResult.DialogResult;
                    ConsoleApplication.DialogSettings.Save();
                }
            }
            else
            {
                // When the form does not ask to remember, any stored answer is removed.
                if (dialogResult != null)
                {
                    ConsoleApplication.DialogSettings.DialogResults.Remove(dialogResult);
                    ConsoleApplication.DialogSettings.Save();
                }
            }
        }
    }
}
