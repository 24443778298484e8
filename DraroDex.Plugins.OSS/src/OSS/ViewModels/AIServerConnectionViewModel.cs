/*
 * Drives the server connection form. LoadConnections reads the server list through AIServerHelper
 * and selects the first entry, and the SelectedConnection setter copies that entry into the form
 * fields. TestConnection and Save each build a fresh model from the form with CreateModel, so the
 * listed models are never edited directly. Save rebuilds the factory's whole list, replacing the
 * entry that has the selected IP, then triggers storage, a retest and client setup. Finally it
 * reloads the list and reselects the saved server by its IP.
 */
using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.Models.Class;
using DraroDex.Plugins.OSS.Properties;
using DraroDex.Plugins.OSS.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows.Input;

namespace DraroDex.Plugins.OSS.ViewModels
{
    /// <summary>
    /// The Connection tab of the plug-in setup: the AI servers the host handed to
    /// DraroDexFactory, an edit form for one of them, a connection test (system info, then the
    /// web-console address), and Save, which hands the list back to the factory, tells the host to
    /// store it and rebuilds the API clients of the servers that answer.
    /// </summary>
    public class AIServerConnectionViewModel : ViewModelBase
    {
        private ObservableCollection<ServerConnectionModel> _Connections = new ObservableCollection<ServerConnectionModel>();
        private ServerConnectionModel _SelectedConnection;
        private string _ServerName;
        private string _IPAddress;
        private string _HttpPort;
        private string _HttpsPort;
        private string _UserName;
        private string _ConnectionStatus;
        private string _WebAccess;

        public ICommand AddNewCommand { get; set; }
        public ICommand TestCommand { get; set; }
        public ICommand SaveCommand { get; set; }
        public ICommand CancelCommand { get; set; }
        public ICommand OpenWebAccessCommand { get; set; }

        /// <summary>Set by the view from its PasswordBox, which cannot be bound.</summary>
        public string Password { get; set; }

        public AIServerConnectionViewModel()
        {
            // Clearing the selection empties every form field, so the next Save appends an entry
            // with a new id.
            AddNewCommand = new RelayCommand<object>(param => true, param => SelectedConnection = null);
            // Testing requires a non-blank address.
            TestCommand = new RelayCommand<object>(param => !string.IsNullOrWhiteSpace(IPAddress), param => TestConnection());
            SaveCommand = new RelayCommand<object>(param => true, param => Save());
            CancelCommand = new RelayCommand<object>(param => true, param => LoadConnections());
            // Process.Start opens the web-console address with the system's default handler for
            // it.
            OpenWebAccessCommand = new RelayCommand<object>(param => !string.IsNullOrEmpty(WebAccess), param => System.Diagnostics.Process.Start(WebAccess));
            // The form starts filled with the first server, or empty when there is none.
            LoadConnections();
        }

        public ObservableCollection<ServerConnectionModel> Connections
        {
            get { return _Connections; }
            set { _Connections = value; OnPropertyChanged("Connections"); }
        }

        /// <summary>Selecting a server fills the form with it; null empties the form for a new server.</summary>
        public ServerConnectionModel SelectedConnection
        {
            get { return _SelectedConnection; }
            set
            {
                _SelectedConnection = value;
                ServerName = value?.ServerName;
                IPAddress = value?.IPAddress;
                HttpPort = value?.HttpPort;
                HttpsPort = value?.HttpsPort;
                UserName = value?.Username;
                // Password has no change notification, so a bound view is not told about this new
                // value.
                Password = value?.Password;
                ConnectionStatus = value?.ConnectionStatus;
                WebAccess = value?.WebAccess;
                OnPropertyChanged("SelectedConnection");
            }
        }

        public string ServerName { get { return _ServerName; } set { _ServerName = value; OnPropertyChanged("ServerName"); } }
        public string IPAddress { get { return _IPAddress; } set { _IPAddress = value; OnPropertyChanged("IPAddress"); } }
        public string HttpPort { get { return _HttpPort; } set { _HttpPort = value; OnPropertyChanged("HttpPort"); } }
        public string HttpsPort { get { return _HttpsPort; } set { _HttpsPort = value; OnPropertyChanged("HttpsPort"); } }
        public string UserName { get { return _UserName; } set { _UserName = value; OnPropertyChanged("UserName"); } }
        public string ConnectionStatus { get { return _ConnectionStatus; } set { _ConnectionStatus = value; OnPropertyChanged("ConnectionStatus"); } }
        public string WebAccess { get { return _WebAccess; } set { _WebAccess = value; OnPropertyChanged("WebAccess"); } }

        public void LoadConnections()
        {
            // AIServerConnections is refreshed first and then copied, so later changes to
            // Connections leave the helper's list untouched.
            AIServerHelper.GetServerConnection();
            Connections = new ObservableCollection<ServerConnectionModel>(AIServerHelper.AIServerConnections);
            SelectedConnection = Connections.FirstOrDefault();
        }

        /// <summary>The form as a connection model; the HTTPS port wins when both ports are filled.</summary>
        private ServerConnectionModel CreateModel()
        {
            // Example: HttpPort 80 with HttpsPort 443 gives a model with only HttpsPort 443 and
            // HttpsCheck set, while a blank HttpsPort keeps port 80 over HTTP. A blank name falls
            // back to the untrimmed address.
            bool ssl = !string.IsNullOrWhiteSpace(HttpsPort);
            return new ServerConnectionModel
            {
                ServerName = string.IsNullOrWhiteSpace(ServerName) ? IPAddress : ServerName.Trim(),
                IPAddress = IPAddress?.Trim(),
                HttpPort = ssl ? string.Empty : HttpPort?.Trim(),
                HttpsPort = ssl ? HttpsPort.Trim() : string.Empty,
                HttpCheck = !ssl,
                HttpsCheck = ssl,
                Username = UserName,
                Password = Password
            };
        }

        public void TestConnection()
        {
            try
            {
                var model = CreateModel();
                // On failure the shown status is the failure text, whatever status the helper set.
                // WebAccess is taken from the model in both cases.
                if (!AIServerHelper.TestAndUpdateServerConnection(model))
                {
                    model.ConnectionStatus = Resources.ConnectFailed;
                }
                ConnectionStatus = model.ConnectionStatus;
                WebAccess = model.WebAccess;
            }
            catch (Exception ex)
            {
                // Only the status changes here, and WebAccess keeps its previous value.
                ConnectionStatus = Resources.ConnectFailed;
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// The edited server replaces the selected one (or is added); the factory checks the list
        /// and keeps its old one when an entry is invalid.
        /// </summary>
        public void Save()
        {
            var model = CreateModel();
            string port = model.HttpsCheck ? model.HttpsPort : model.HttpPort;
            // The chosen port must parse as an integer. Example: "8443" passes, while "84a3" shows
            // the error message and nothing is saved.
            if (string.IsNullOrWhiteSpace(model.IPAddress) || !int.TryParse(port, out int portNumber))
            {
                Utilities.ShowMessageBox(new MessageBoxView(Resources.ConnectToServerErrorMessage, string.Empty, Constants.MessageLayoutType.OKLayout));
                return;
            }
            // The match uses the selected server's IP, not the address in the form. The matched
            // entry keeps its ItemId even when the address was edited, and a new server gets a
            // fresh Guid.
            var edited = SelectedConnection == null ? null : DraroDexFactory.GetServerConnections().FirstOrDefault(c => c.IPAddress.Equals(SelectedConnection.IPAddress));
            // Every entry sharing the selected IP is dropped and the others are copied into new
            // ServerConnection objects. The edited server therefore ends up last in the list.
            var connections = DraroDexFactory.GetServerConnections()
                .Where(c => SelectedConnection == null || !c.IPAddress.Equals(SelectedConnection.IPAddress))
                .Select(c => new ServerConnection { ItemId = c.ItemId, Name = c.Name, IPAddress = c.IPAddress, Port = c.Port, SSL = c.SSL, UserName = c.UserName, Password = c.Password })
                .ToList();
            connections.Add(new ServerConnection
            {
                ItemId = edited != null ? edited.ItemId : Guid.NewGuid(),
                Name = model.ServerName,
                IPAddress = model.IPAddress,
                Port = portNumber,
                SSL = model.HttpsCheck,
                UserName = model.Username,
                Password = model.Password
            });
            // The factory holds the new list before the save callback is invoked.
            DraroDexFactory.SetServerConnections(connections);
            DraroDexFactory.SaveServerConnectionsCB();
            // The API clients are rebuilt from the servers that pass the connection test.
            AIServerHelper.TestConnectAIServer();
            // Wait blocks the caller until the clients have been rebuilt.
            ResponseWrapper.InitAIServerConnection().Wait();
            string savedIp = model.IPAddress;
            LoadConnections();
            // Reselection goes by address because the reloaded list holds new model objects. When
            // the saved server is not listed, the first entry is chosen.
            SelectedConnection = Connections.FirstOrDefault(c => savedIp.Equals(c.IPAddress)) ?? Connections.FirstOrDefault();
        }
    }
}
