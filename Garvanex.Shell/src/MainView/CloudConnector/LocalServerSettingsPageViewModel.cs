/*
 * Two cloud addresses meet here. CloudUrl is the one edited on the connection page, and
 * Parent.CloudUrl is the one saved for the server, which decides IsRegistered. Register writes the
 * edited address to the server and Unregister writes null; only after the server reports success
 * are both addresses updated and any shown token cleared. UpdateState recomputes the status text
 * and the three commands' enabled state, and it runs after load, on every edit of the address and
 * after every save.
 */
using System.Collections.Generic;
using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Views;

namespace Garvanex.Shell.Views.MainView.CloudConnector
{
    /// <summary>
    /// Registers the server at the cloud service of the connection page (or removes it), and shows the
    /// token clients give to reach the server through the cloud: the server's connection key.
    /// </summary>
    [View(typeof(LocalServerSettingsPageView))]
    public class LocalServerSettingsPageViewModel : PageViewModel
    {
        private string _clientToken;
        private string _serverStatus;

        public LocalServerSettingsPageViewModel(CloudConnectorViewModel parent)
        {
            Parent = parent;
            // Register needs an unsaved state and a non-blank edited address, while unregistering
            // and viewing the token need a saved address.
            RegisterServerCommand = new HardCommand(ExecuteRegisterServerCommand, () => !IsRegistered && !string.IsNullOrWhiteSpace(CloudUrl));
            UnRegisterServerCommand = new HardCommand(ExecuteUnRegisterServerCommand, () => IsRegistered);
            ViewDefaultTokenCommand = new HardCommand(ExecuteViewDefaultTokenCommand, () => IsRegistered);
        }

        public CloudConnectorViewModel Parent { get; }

        public HardCommand RegisterServerCommand { get; }

        public HardCommand UnRegisterServerCommand { get; }

        public HardCommand ViewDefaultTokenCommand { get; }

        /// <summary>
        /// The address the connection page edits.
        /// </summary>
        public string CloudUrl
        {
            get => Parent.ConnectionSettingsPageViewModel.CloudUrl;
            set
            {
                Parent.ConnectionSettingsPageViewModel.CloudUrl = value;
                // Setting the connection page's property notifies that object only, so this view
                // model raises its own notification before re-evaluating the commands.
                RaisePropertyChanged(nameof(CloudUrl));
                UpdateState();
            }
        }

        public string ClientToken
        {
            get => _clientToken;
            private set => SetField(ref _clientToken, value);
        }

        public string ServerStatus
        {
            get => _serverStatus;
            private set => SetField(ref _serverStatus, value);
        }

        /// <summary>
        /// The server keeps a cloud address.
        /// </summary>
        public bool IsRegistered => !string.IsNullOrWhiteSpace(Parent.CloudUrl);

        public override async void Load()
        {
            base.Load();
            ClientToken = null;
            // Removing the handler before adding it leaves a single handler when Load runs more
            // than once.
            Parent.ConnectionSettingsPageViewModel.PropertyChanged -= ConnectionSettings_PropertyChanged;
            Parent.ConnectionSettingsPageViewModel.PropertyChanged += ConnectionSettings_PropertyChanged;
            // UpdateState runs only after the parent's load, so IsRegistered reads the saved
            // address.
            await Parent.LoadTask();
            UpdateState();
        }

        private void ConnectionSettings_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Edits made on the connection page itself reach this page through this handler, under
            // the same property name.
            if (e.PropertyName == nameof(CloudUrl))
                UpdateState();
        }

        private void ExecuteRegisterServerCommand() => SaveCloudUrl(CloudUrl);

        private void ExecuteUnRegisterServerCommand() => SaveCloudUrl(null);

        private void ExecuteViewDefaultTokenCommand()
        {
            var serverId = Globals.CurrentSession.Server.Id;
            // The token is the Key of the server record fetched together with its connection, for
            // the current session's server id.
            ClientToken = Globals.CurrentSession.DataManager.Do(x => x.GetServerWithConnection(serverId)).Key;
        }

        /// <summary>
        /// Writes the server's cloud address now; the status follows what the server accepted.
        /// </summary>
        private void SaveCloudUrl(string url)
        {
            var request = new UpdateRequest();
            // AddSettingChange puts the address change into the request; a null url clears the
            // address.
            ConnectionSettingsPageViewModel.AddSettingChange(request, url);
            var result = Common.Utils.UpdateObjects(new List<UpdateRequest> { request });
            // Success needs exactly one result whose ErrorCode is NoError. A null result, any
            // other count or an error leaves both addresses and the token as they were.
            if (result != null && result.Count == 1 && result[0]?.ErrorCode == UpdateResult.ResultCode.NoError)
            {
                Parent.CloudUrl = url;
                CloudUrl = url;
                ClientToken = null;
            }

            // This runs on failure too, so the status and the commands match whatever state the
            // server kept.
            UpdateState();
        }

        private void UpdateState()
        {
            // A saved address gives "Registered at " followed by that address, and a blank or
            // whitespace address gives the not-registered text.
            ServerStatus = IsRegistered ? "Registered at " + Parent.CloudUrl : "Not registered at a cloud service";
            RegisterServerCommand.RaiseCanExecuteChanged();
            UnRegisterServerCommand.RaiseCanExecuteChanged();
            ViewDefaultTokenCommand.RaiseCanExecuteChanged();
        }
    }
}
