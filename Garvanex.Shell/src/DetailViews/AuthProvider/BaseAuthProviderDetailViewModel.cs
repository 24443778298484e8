/*
 * Edits an OAuth2 authentication provider record through bound, change-tracked properties. Load
 * copies the resource's fields into the backing fields and then resets change tracking, so loaded
 * values are not reported as edits. Save writes the same fields back onto a resource. The
 * configuration command asks for a discovery endpoint, downloads the OpenID Connect discovery
 * document and fills the authorization and token URLs from it. While that download runs, a busy
 * flag keeps the command from being executed again.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Extensions;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Properties;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using static CentralServer.OAuth2AuthProvider;

namespace Garvanex.Shell.Views.DetailViews.AuthProvider
{
    public class BaseAuthProviderDetailViewModel : GarvanexPageViewModel, ICSObjectPageViewModel, ITitleProvider
    {
        public BaseAuthProviderDetailViewModel()
        {
            // The can-execute check reads the busy flag, so the command cannot start a second
            // discovery request while one is in progress.
            GetConfigurationCommand = new HardCommand(ExecuteGetConfigurationCommand, CanExecuteGetConfigurationCommand);

            // Null, empty and whitespace-only titles fail this rule; for example "   " is
            // rejected.
            AddValidationRule(() => Title, () => this, x => !string.IsNullOrWhiteSpace(x.Title), x => string.Format(Resources.GenericValidation_FieldCannotBeEmptyOrSpaces_ErrorFormat));
        }

        #region AuthProvider

        private string _accessTokenUrl;
        private string _authUrl;
        /// <summary>
        /// Remembered between runs of the discovery command so the dialog is pre-filled with the
        /// last endpoint; it is never copied to or from the resource.
        /// </summary>
        private string _autoDiscoveryUrl;
        private string _callbackUrl;
        private string _clientId;
        private string _clientSecret;
        private bool _enabled;
        private GrantTypes _grantType;
        private bool _isBysy;
        /// <summary>
        /// Holds every provider flag; LocalCallbackWithDynamicPort reads and writes one bit of it,
        /// and Load and Save move the whole value at once.
        /// </summary>
        private Flags _providerFlags;
        private ProviderTypes _providerType;
        private OAuth2AuthProvider _resource;
        private string _scope;
        private string _title;
        private TimeSpan _tokenExpirationTime;

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public ProviderTypes ProviderType
        {
            get => _providerType;
            set => SetField(ref _providerType, value);
        }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public GrantTypes GrantType
        {
            get => _grantType;
            set => SetField(ref _grantType, value);
        }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public bool LocalCallbackWithDynamicPort
        {
            get => _providerFlags.HasFlag(Flags.HttpLocalCallbackWithDynamicPort);
            // The new flags value is built from the current one with this single bit set or
            // cleared, and it is assigned through SetField so the change is tracked on the flags
            // field.
            set => SetField(ref _providerFlags, _providerFlags.SetFlag(Flags.HttpLocalCallbackWithDynamicPort, value));
        }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public string CallbackUrl
        {
            get => _callbackUrl;
            set => SetField(ref _callbackUrl, value);
        }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public string ClientId
        {
            get => _clientId;
            set => SetField(ref _clientId, value);
        }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public string AccessTokenUrl
        {
            get => _accessTokenUrl;
            set => SetField(ref _accessTokenUrl, value);
        }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public string AuthUrl
        {
            get => _authUrl;
            set => SetField(ref _authUrl, value);
        }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public string ClientSecret
        {
            get => _clientSecret;
            set => SetField(ref _clientSecret, value);
        }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public string Scope
        {
            get => _scope;
            set => SetField(ref _scope, value);
        }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public bool Enabled
        {
            get => _enabled;
            set => SetField(ref _enabled, value);
        }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public TimeSpan TokenExpirationTime
        {
            get => _tokenExpirationTime;
            set => SetField(ref _tokenExpirationTime, value);
        }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public string Title
        {
            get => _title;
            [UsedImplicitly]
            set
            {
                // Update runs only when SetField reports that the title actually changed.
                if (SetField(ref _title, value))
                    Update();
            }
        }

        public ICommand GetConfigurationCommand { get; set; }

        public void Load(ICSObject resource, ObjectResult response)
        {
            // The cast throws if the resource is not an OAuth2AuthProvider.
            var provider = (OAuth2AuthProvider) resource;
            _resource = provider;
            Title = provider.Title;
            ProviderType = provider.ProviderType;
            CallbackUrl = provider.CallbackUrl;
            // Assigned to the field directly because the provider's flags are a whole value, not
            // the single bit the public property exposes.
            _providerFlags = provider.ProviderFlags;
            GrantType = provider.GrantType;
            ClientSecret = provider.ClientSecret;
            Scope = provider.Scope;
            ClientId = provider.ClientId;
            AccessTokenUrl = provider.AccessTokenUrl;
            AuthUrl = provider.AuthUrl;
            Enabled = provider.IsEnabled;
            // The resource stores whole seconds; for example 3600 becomes a one-hour TimeSpan.
            TokenExpirationTime = TimeSpan.FromSeconds(provider.TokenExpirationTimeSeconds);

            // A new provider gets its provider type name as a default title, except Slack, which
            // keeps the title from the resource.
            if (provider.IsNew() && provider.ProviderType != ProviderTypes.Slack)
                Title = provider.ProviderType.ToString();

            // Must follow every assignment above, so the loaded values and the default title count
            // as the starting state rather than as user edits.
            ResetChanges();
            UpdateState();
        }

        public void Save(ICSObject resource, UpdateRequest request)
        {
            var provider = (OAuth2AuthProvider) resource;
            provider.Title = Title;
            provider.ProviderType = ProviderType;
            provider.CallbackUrl = CallbackUrl;
            provider.ProviderFlags = _providerFlags;
            provider.GrantType = GrantType;
            provider.ClientSecret = ClientSecret;
            provider.Scope = Scope;
            provider.ClientId = ClientId;
            provider.AccessTokenUrl = AccessTokenUrl;
            provider.AuthUrl = AuthUrl;
            // The cast drops fractional seconds; a duration of 90.7 seconds is saved as 90.
            provider.TokenExpirationTimeSeconds = (int) TokenExpirationTime.TotalSeconds;
            provider.IsEnabled = Enabled;
        }

        public bool CanExecuteGetConfigurationCommand() => !_isBysy;

        private async void ExecuteGetConfigurationCommand()
        {
            var viewModel = new OpenIdConnectDiscoveryViewModel
            {
                EndpointUrl = _autoDiscoveryUrl ?? "https://{domain-name}/.well-known/openid-configuration"
            };

            using var view = new OpenIdConnectDiscoveryView {ViewModel = viewModel};

            // When the dialog is dismissed, nothing is fetched and the remembered endpoint stays
            // unchanged.
            if (!view.ShowDialogView())
                return;

            _autoDiscoveryUrl = viewModel.EndpointUrl;

            // The busy flag is set before the request starts, so the command cannot run again
            // until the finally block clears it.
            _isBysy = true;
            Update();
            var cancellationToken = new CancellationTokenSource();

            try
            {
                var httpClient = new HttpClient();
                // The request is started before the progress dialog opens so that the dialog can
                // wait on it; the same task is awaited again below to read its result.
                var request = httpClient.GetStringAsync(_autoDiscoveryUrl);

                await DialogUtils.DoWithUiProgressAsync(request, Resources.AuthProvider_OpenID_Connect_Discovery, Resources.Ui_Reading_data, cancellationToken);

                // If the response is not a JSON object, the cast yields null and both URLs stay as
                // they were.
                var configuration = JsonConvert.DeserializeObject(await request) as JObject;
                var authzUrl = configuration?.SelectToken("authorization_endpoint")?.ToString();
                var accessUrl = configuration?.SelectToken("token_endpoint")?.ToString();

                // Each URL is overwritten only when its key is present, so a document without
                // token_endpoint leaves AccessTokenUrl untouched.
                if (authzUrl != null)
                    AuthUrl = authzUrl;

                if (accessUrl != null)
                    AccessTokenUrl = accessUrl;
            }
            catch (TaskCanceledException)
            {
                // A cancellation requested through this token ends quietly with no error dialog;
                // other exceptions are shown to the user by the next handler.
                if (cancellationToken.Token.IsCancellationRequested)
                    return; /* No-op, user cancelled action */
            }
            catch (Exception e)
            {
                DialogUtils.ShowError(e.Message);
            }
            finally
            {
                // Runs after success, failure or cancellation, so the busy flag is always cleared
                // and the command can run again.
                _isBysy = false;
                Update();
                cancellationToken?.Dispose();
            }
        }
        #endregion
    }
}
