/*
 * Edits the connection settings of one access-control configuration and moves them to and from the
 * JSON text in its Configuration property. ReadConfig parses that text, or falls back to the
 * Settings defaults, and copies the values straight into the backing fields before resetting
 * change tracking. The tracked properties and their validation rules then serve the bound view.
 * SaveConfig builds a fresh Settings from the current properties and serializes it over the old
 * text. The password is handled apart from the tracked properties: ReadConfig keeps the stored one
 * in _password, and PasswordBlock decides on save whether it is kept, replaced or dropped.
 */
using CentralServer;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Serialization;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.AccessControlConfig.InnerRangeIntegriti
{
    /// <summary>
    /// Connection settings of an Inner Range Integriti system (its web API), kept as JSON in the
    /// configuration. The password is written only when one was entered.
    /// </summary>
    [View(typeof(InnerRangeIntegitiConfigView))]
    public class InnerRangeIntegritiConfigViewModel : ChangeableViewModel, IAccessControlConfigViewModel
    {
        private string _host;
        private int _port;
        private string _username;
        private string _pathPrefix;
        private string _apiKey;
        private int _connectionTimeout;
        private int _tempUnlockTime;
        private bool _secure;
        /// <summary>
        /// Holds the stored password from the last ReadConfig. It has no property and no change
        /// tracking; SaveConfig writes it back only when the block is set but nothing new was
        /// typed.
        /// </summary>
        private string _password;

        public InnerRangeIntegritiConfigViewModel()
        {
            PasswordBlock = new PasswordBlockProperty();
            RegisterSubModel(() => PasswordBlock);

            // Port must lie in 1..65535 and ConnectionTimeout must be above zero. TempUnlockTime
            // and the remaining text fields get no rule here.
            AddValidationRule(() => Host, () => this, x => ValidationHelpers.IsValidHostName(x.Host),
                x => Resources.GenericValidation_Field_NotValidHost_ErrorFormat);
            AddValidationRule(() => Port, () => this, x => x.Port > 0 && x.Port <= 65535,
                x => Resources.GenericValidation_FieldValueIsNotSelected_ErrorFormat);
            AddValidationRule(() => ConnectionTimeout, () => this, x => x.ConnectionTimeout > 0,
                x => Resources.GenericValidation_FieldValueIsNotSelected_ErrorFormat);
        }

        [TrackChanges]
        public string Host { get => _host; [UsedImplicitly] set => SetProperty2(ref _host, value, nameof(Host)); }

        [TrackChanges]
        public int Port { get => _port; [UsedImplicitly] set => SetProperty2(ref _port, value, nameof(Port)); }

        [TrackChanges]
        public string Username { get => _username; [UsedImplicitly] set => SetProperty2(ref _username, value, nameof(Username)); }

        [TrackChanges(TrackChangesDetectionOptions.StructurallyEqual)]
        public PasswordBlockProperty PasswordBlock { get; }

        [TrackChanges]
        public string PathPrefix { get => _pathPrefix; [UsedImplicitly] set => SetProperty2(ref _pathPrefix, value, nameof(PathPrefix)); }

        [TrackChanges]
        public string ApiKey { get => _apiKey; [UsedImplicitly] set => SetProperty2(ref _apiKey, value, nameof(ApiKey)); }

        /// <summary>
        /// Seconds to wait for the system.
        /// </summary>
        [TrackChanges]
        public int ConnectionTimeout { get => _connectionTimeout; [UsedImplicitly] set => SetProperty2(ref _connectionTimeout, value, nameof(ConnectionTimeout)); }

        /// <summary>
        /// Seconds a door stays unlocked when it is unlocked for a while.
        /// </summary>
        [TrackChanges]
        public int TempUnlockTime { get => _tempUnlockTime; [UsedImplicitly] set => SetProperty2(ref _tempUnlockTime, value, nameof(TempUnlockTime)); }

        [TrackChanges]
        public bool Secure { get => _secure; [UsedImplicitly] set => SetProperty2(ref _secure, value, nameof(Secure)); }

        public void ReadConfig(CentralServer.AccessControlConfig resource)
        {
            // A null resource, a null Configuration or text that fails to parse all give a
            // Settings with its initial values, for example Port 443 and ConnectionTimeout 30.
            if (!JsonHelper.TryDeserialize(resource?.Configuration, out Settings settings))
                settings = new Settings();

            // Values go straight into the backing fields between SuspendUpdates and ResumeUpdates,
            // so SetProperty2 does not run for each value. ResetChanges runs only after every
            // field and the password block are loaded, so it sees the complete loaded state.
            SuspendUpdates();
            _host = settings.Host;
            _port = settings.Port;
            _username = settings.Username;
            _password = settings.Password;
            _pathPrefix = settings.PathPrefix;
            _apiKey = settings.ApiKey;
            _connectionTimeout = settings.ConnectionTimeout;
            _tempUnlockTime = settings.TempUnlockTime;
            _secure = settings.Secure;
            // The block learns only whether a password is stored, not the password itself; an
            // empty stored string counts as none.
            PasswordBlock.Reset(!string.IsNullOrEmpty(settings.Password));
            ResetChanges();
            ResumeUpdates(true);
        }

        /// <summary>
        /// Replaces resource.Configuration entirely. Unlike ReadConfig, it dereferences resource,
        /// so a null resource throws.
        /// </summary>
        public void SaveConfig(CentralServer.AccessControlConfig resource)
        {
            // If IsPasswordSet is true and Password1 holds typed text, that text is saved. If
            // IsPasswordSet is true and Password1 is null, the _password from ReadConfig is saved
            // again. If IsPasswordSet is false or null, the JSON gets no password; the static
            // Equals on the boxed value gives false for null instead of throwing.
            resource.Configuration = JsonHelper.Serialize(new Settings
            {
                Host = Host,
                Port = Port,
                Username = Username,
                Password = Equals(PasswordBlock.IsPasswordSet.Value, true) ? (string)PasswordBlock.Password1.Value ?? _password : null,
                PathPrefix = PathPrefix,
                ApiKey = ApiKey,
                ConnectionTimeout = ConnectionTimeout,
                TempUnlockTime = TempUnlockTime,
                Secure = Secure,
            });
        }

        /// <summary>
        /// The settings as stored; a new configuration starts with the system's usual ones.
        /// </summary>
        private class Settings
        {
            public string Host { get; set; }
            public int Port { get; set; } = 443;
            public string Username { get; set; }
            public string Password { get; set; }
            public string PathPrefix { get; set; }
            public string ApiKey { get; set; }
            public int ConnectionTimeout { get; set; } = 30;
            public int TempUnlockTime { get; set; } = 5;
            public bool Secure { get; set; } = true;
        }
    }
}
