/*
 * Serves the parent's UpgradeTasks as the table rows and turns four commands into installation
 * requests for the selected rows. A change to that list triggers RefreshAsync, and a selection
 * change re-evaluates every command. A request marks each selected row, sends one request to the
 * server, shows any server error and then calls Parent.RefreshData.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Shell.Views.TableViews;

namespace Garvanex.Shell.Views.MainView.SystemUpgrade
{
    /// <summary>
    /// The servers' upgrade tasks (the rows of <see cref="SystemUpgradeViewModel.UpgradeTasks"/>) with the
    /// requests that start, stop or clear the task of the selected servers. The upload and install commands
    /// take the <see cref="UpgradeType"/>.
    /// </summary>
    public class UpgradeTasksTableViewModel : BaseTableViewModel<UpgradeTaskGridItem>
    {
        public UpgradeTasksTableViewModel(SystemUpgradeViewModel parent)
        {
            Parent = parent;
            // Download and install cast their command parameter to UpgradeType, so the caller
            // passes the type; download sends the Upload action.
            DownloadCommand = new HardCommand(x => Request(InstallationTaskAction.Upload, (UpgradeType)x), x => CanRequest());
            InstallCommand = new HardCommand(x => Request(InstallationTaskAction.Install, (UpgradeType)x), x => CanRequest());
            // Cancel and reset carry UpgradeType.Unknown, which makes IsHotFix false.
            CancelCommand = new HardCommand(() => Request(InstallationTaskAction.Cancel, UpgradeType.Unknown), CanRequest);
            ResetConfigurationCommand = new HardCommand(() => Request(InstallationTaskAction.ResetConfiguration, UpgradeType.Unknown), CanRequest);
            Parent.UpgradeTasks.ListChanged += (s, e) => RefreshAsync();
            SelectedItemsChanged += (s, e) => RaiseCommands();
        }

        public SystemUpgradeViewModel Parent { get; }

        public HardCommand DownloadCommand { get; }

        public HardCommand InstallCommand { get; }

        public HardCommand CancelCommand { get; }

        public HardCommand ResetConfigurationCommand { get; }

        protected override Task<GetDataResponse> GetDataAsync(GetDataOptions options, CancellationToken cancellationToken)
        {
            // The rows are the parent's own items in a new list, so the request marks set in
            // Request show in the table.
            return Task.FromResult(new GetDataResponse(Parent.UpgradeTasks.ToList()) { IsSorted = true });
        }

        /// <summary>
        /// All commands are disabled while the parent is refreshing or when nothing is selected.
        /// </summary>
        private bool CanRequest() => !Parent.IsRefreshingData && SelectedCount > 0;

        private void RaiseCommands()
        {
            // All four commands share CanRequest, so they are raised together.
            DownloadCommand.RaiseCanExecuteChanged();
            InstallCommand.RaiseCanExecuteChanged();
            CancelCommand.RaiseCanExecuteChanged();
            ResetConfigurationCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Sends the request for the selected servers (an upload or install only when the server's packages
        /// are fit for it) and reads the tasks again.
        /// </summary>
        private async void Request(InstallationTaskAction action, UpgradeType upgradeType)
        {
            // Only upload and install are gated by the file locations page; if it is invalid,
            // nothing is marked or sent.
            if (action == InstallationTaskAction.Upload || action == InstallationTaskAction.Install)
            {
                Parent.CheckFilePackages();
                if (!Parent.FileLocationsPageViewModel.EnsureIsValid())
                    return;
            }

            // The list is built once, so the ids sent and the rows marked are the same set.
            var items = GetSelectedItems().ToList();
            // A single request object is shared by all the rows, and the package is always the
            // server package.
            var request = new InstallationTaskRequest
            {
                ServerIds = items.Select(x => x.Id).ToList(),
                Action = action,
                IsHotFix = upgradeType == UpgradeType.HotFix,
                Package = InstallationPackages.Server,
            };
            // Rows are marked before the send, so while it is awaited Status reads "<action>
            // requested" and StatusSort is -1.
            foreach (var item in items)
                item.InstallationTaskRequest = request;
            try
            {
                await Globals.CurrentSession.DataManager.DoAsync(x => x.RequestInstallation(request), CancellationToken.None);
            }
            catch (CSException ex)
            {
                // Only CSException is caught; the text joins the message for the error code with
                // the server's message.
                DialogUtils.ShowError(CSException.GetErrorMessage(ex.ErrorCode) + " " + ex.Message);
            }

            // The refresh runs whether the send succeeded or failed.
            Parent.RefreshData();
        }
    }
}
