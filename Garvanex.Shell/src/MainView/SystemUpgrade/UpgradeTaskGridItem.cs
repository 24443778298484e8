/*
 * Models one grid row per server id, showing the last reported installation status and, after a
 * send, the request made for that server. Update swaps in the newest status and server and raises
 * a change of every property through an empty name. Setting InstallationTaskRequest raises only
 * Status and StatusSort. Before the first Update the row has a default status and no server.
 */
using System.Collections.Generic;
using CentralServer;
using Garvanex.Data;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Views.TableViews;

namespace Garvanex.Shell.Views.MainView.SystemUpgrade
{
    /// <summary>
    /// The upgrade state of one server as its installation status reports it.
    /// </summary>
    public class UpgradeTaskGridItem : TableItem
    {
        private InstallationTaskRequest _installationTaskRequest;
        /// <summary>
        /// Starts as an empty status so the status getters have an object to read before Update
        /// runs.
        /// </summary>
        private ServerInstallationStatus _status = new ServerInstallationStatus();
        private Server _server;

        public UpgradeTaskGridItem(int id)
        {
            Id = id;
        }

        public int Id { get; }

        /// <summary>
        /// With no server yet, the title is built from the id alone.
        /// </summary>
        public string Title => _server != null ? _server.GetDisplayTitle() : CsObjectHelpers.ComposeTitleWithId(Id, nameof(Server));

        public ImageType ImageType => _server?.GetImageType() ?? ImageType.ServerType1;

        /// <summary>
        /// For example, host srv and port 8080 give "srv:8080"; null until a server is set.
        /// </summary>
        public string Connection => _server == null ? null : _server.Host + ":" + _server.Port;

        public string ProductArchitecture => _status.ProductArchitecture;

        public string ProductVersion => _status.ProductVersion;

        public string TargetVersion => _status.TargetVersion;

        /// <summary>
        /// The state, or the request sent for the server while no refresh has reported on it yet.
        /// </summary>
        public string Status => InstallationTaskRequest != null ? InstallationTaskRequest.Action + " requested" : _status.State.ToString();

        /// <summary>
        /// A value of -1 sorts a pending request before every state whose int value is zero or
        /// more.
        /// </summary>
        public int StatusSort => InstallationTaskRequest != null ? -1 : (int)_status.State;

        public string Message => _status.Message;

        /// <summary>
        /// Progress 40 while Running gives "40 %"; in any other state this returns null, which
        /// leaves the cell empty.
        /// </summary>
        public string Progress => _status.State == InstallationState.Running ? _status.Progress + " %" : null;

        public InstallationTaskRequest InstallationTaskRequest
        {
            get => _installationTaskRequest;
            set
            {
                // Status and StatusSort are derived from the request, so they are raised only when
                // the setter reports a change.
                if (SetProperty(ref _installationTaskRequest, value))
                {
                    RaisePropertyChanged(nameof(Status));
                    RaisePropertyChanged(nameof(StatusSort));
                }
            }
        }

        public void Update(ServerInstallationStatus status, Server server, Dictionary<InstallationPackages, InstallationPackageData> packages)
        {
            _status = status;
            _server = server;
            // The target version is filled only when the status brings none and the server package
            // differs from the installed version. For example, installed 5.1 with package 5.2
            // gives 5.2; with package 5.1 it stays null.
            if (_status.TargetVersion == null && packages != null && packages.TryGetValue(InstallationPackages.Server, out var package) && package.Version != status.ProductVersion)
                _status.TargetVersion = package.Version;
            RaisePropertyChanged(string.Empty);
        }
    }
}
