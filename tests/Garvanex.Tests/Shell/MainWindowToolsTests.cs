/*
 * Drives the application-menu tools against one server host, which xUnit shares across the class
 * through IClassFixture. Each test opens its own MainWindowSession, and disposing it logs out and
 * resets Globals. Some tests build a tool's view model directly. Others open the real dialog
 * through its menu command or Utils.ShowCloudConnector inside AnswerDialogs, which runs the checks
 * once the dialog is shown and closes it afterwards if it is still open. The cloud tests start a
 * TcpListener on a free loopback port to get an address they can register and reach. The last test
 * writes the server's cloud address back in its finally block, because the server is shared with
 * later tests.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using CentralServer;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Grids.CustomGrid;
using Garvanex.Shell;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common;
using Garvanex.Shell.Views.MainView.CloudConnector;
using Garvanex.Shell.Views.MainView.CyberSecurity;
using Garvanex.Shell.Views.MainView.SystemUpgrade;
using Garvanex.Tests.Data;
using Xunit;

namespace Garvanex.Tests.Shell
{
    /// <summary>
    /// The tools of the main window's application menu (cloud connector, system upgrade, cyber-security report)
    /// against the central-server stand-in, through the view models their menu commands open.
    /// </summary>
    public class MainWindowToolsTests : IClassFixture<CentralServerHostFixture>
    {
        /// <summary>
        /// Only the fixture's Port is used, to point each session at the shared server.
        /// </summary>
        private readonly CentralServerHostFixture _host;

        public MainWindowToolsTests(CentralServerHostFixture host)
        {
            _host = host;
        }

        [Fact]
        public void The_cyber_security_report_lists_the_seed_devices_without_a_strong_password_and_its_search_narrows_them()
        {
            using (new MainWindowSession(_host.Port))
            {
                var commands = Globals.GetMainView().MainViewModel.ApplicationCommands;
                // The captions are compared with the resource strings, so the check follows
                // whatever language the resources hold.
                Assert.All(new[] { Resources.SettingsViewModel_Caption, Resources.CloudConnectorViewModel_Cloud_connector, Resources.UpgradeSettingsViewModel_Caption }, x => Assert.Contains(x, commands.Select(c => c.Text)));

                // These are sorted, but listed below is not. So the grid must show its rows in
                // this same order for the equality at the end to hold.
                var devices = Globals.CurrentSession.DataReader.GetData<Device>().Values.Select(x => x.Title).OrderBy(x => x).ToArray();
                // These are filled inside the dialog callback and asserted after AnswerDialogs
                // returns; dialog is kept so its Result can be read once it is closed.
                string[] listed = null, searched = null;
                CyberSecurityReportDetailDialogViewModel dialog = null;
                MainWindowSession.AnswerDialogs(() => commands.Single(x => x.Text == "Cybersecurity report").Execute(null), form =>
                {
                    dialog = (CyberSecurityReportDetailDialogViewModel)MainWindowSession.Find<CyberSecurityReportDetailView>(form).ViewModel;
                    var report = dialog.InnerModel;
                    // The report fills asynchronously; the test waits for one item per device
                    // before checking them.
                    MainWindowSession.WaitFor(() => report.Items.Count == devices.Length);
                    Assert.All(report.Items, x => Assert.Equal(Resources.DevicePasswordValidator_EmptyPassword, x.Problem));
                    var grid = (GarvanexGridView)MainWindowSession.Find<GarvanexGridControl>(form).MainView;
                    // Rows are read through DataRowCount and GetRow, which reflect the grid's
                    // current filter and sort, not the report's raw list.
                    listed = Enumerable.Range(0, grid.DataRowCount).Select(x => ((CyberSecurityReportGridItem)grid.GetRow(x)).Source).ToArray();
                    MainWindowSession.Find<GarvanexSearchControl>(form).SearchText = "Parking";
                    // The search filter applies later. If "Parking" matched every device, the
                    // count would never drop, and WaitFor would time out after 20 s.
                    MainWindowSession.WaitFor(() => grid.DataRowCount < devices.Length);
                    searched = Enumerable.Range(0, grid.DataRowCount).Select(x => ((CyberSecurityReportGridItem)grid.GetRow(x)).Source).ToArray();
                    // Clicking OK closes the dialog, so AnswerDialogs' finally finds it hidden. It
                    // also sets the success result asserted below.
                    MainWindowSession.Find<GarvanexSimpleButton>(form, x => x.Name == "_ok").PerformClick();
                });

                Assert.Equal(devices, listed);
                Assert.Equal(new[] { "Parking encoder" }, searched);
                Assert.True(dialog.Result.IsSuccess);
            }
        }

        [Fact]
        public void Under_the_stand_in_licence_the_system_upgrade_shows_only_the_server_packages()
        {
            using (new MainWindowSession(_host.Port))
            {
                var upgrade = new SystemUpgradeViewModel();
                upgrade.Load();
                // Load reads the packages asynchronously; the two expected packages must arrive
                // before the page list and package texts are compared.
                MainWindowSession.WaitFor(() => upgrade.FileLocationsPageViewModel.Packages.Count == 2);

                // Under this licence the wizard has only the base file-locations page, which is
                // why the next test builds the task page itself.
                Assert.Equal(new[] { typeof(BaseFileLocationsPageViewModel) }, upgrade.Pages.Select(x => x.GetType()));
                Assert.Equal(new[] { "Server: 5.2.0 (x64, 55 bytes)", "Client: 5.2.0 (x64, 55 bytes)" }, upgrade.FileLocationsPageViewModel.Packages);
                Assert.True(upgrade.FileLocationsPageViewModel.EnsureIsValid());
            }
        }

        [Fact]
        public void An_upgrade_task_requested_for_a_server_is_reported_pending_until_it_is_reset()
        {
            using (new MainWindowSession(_host.Port))
            {
                // The task pages need a Standard licence: tried here from their own classes.
                var upgrade = new SystemUpgradeViewModel();
                // The task page is constructed before Load and RefreshData run; its TableViewModel
                // is the server list that the commands act on.
                var table = new UpgradeTasksPageViewModel(upgrade, UpgradeType.Upgrade).TableViewModel;
                upgrade.Load();
                upgrade.RefreshData();
                // The wait needs both the single server row and the two packages before the row's
                // title and target version are read.
                MainWindowSession.WaitFor(() => table.Items.Count == 1 && upgrade.FileLocationsPageViewModel.Packages.Count == 2);
                var server = table.Items.Single();
                Assert.Equal("Central server", server.Title);
                Assert.Equal("5.2.0", server.TargetVersion);

                // InstallCommand works on the selection, so the row is selected first.
                table.SetSelectedItems(new[] { server });
                table.InstallCommand.Execute(UpgradeType.Upgrade);
                // The request is finished once the row holds no InstallationTaskRequest and its
                // Status string equals the enum name Pending.
                MainWindowSession.WaitFor(() => server.InstallationTaskRequest == null && server.Status == InstallationState.Pending.ToString());
                Assert.Equal("Upgrade 5.2.0 installation requested", server.Message);

                // Resetting returns the row to Idle and clears its message, checked the same way
                // as the install.
                table.ResetConfigurationCommand.Execute(null);
                MainWindowSession.WaitFor(() => server.InstallationTaskRequest == null && server.Status == InstallationState.Idle.ToString());
                Assert.Null(server.Message);
            }
        }

        [Fact]
        public void The_cloud_connector_registers_the_server_at_the_address_and_reaches_it()
        {
            // Port 0 lets the system choose a free port. Accept is never called, so the started
            // listener only makes the address reachable.
            var cloud = new TcpListener(IPAddress.Loopback, 0);
            cloud.Start();
            try
            {
                using (new MainWindowSession(_host.Port))
                {
                    var connector = new CloudConnectorViewModel();
                    connector.Load();
                    var local = connector.LocalServerSettingsPageViewModel;
                    // IsRegistered is read only after the load task has completed, so it reflects
                    // the server.
                    MainWindowSession.WaitFor(() => connector.LoadTask().IsCompleted);
                    Assert.False(local.IsRegistered);

                    // The address is built from the port the listener actually got.
                    local.CloudUrl = "http://127.0.0.1:" + ((IPEndPoint)cloud.LocalEndpoint).Port + "/";
                    local.RegisterServerCommand.Execute(null);
                    Assert.Equal("Registered at " + local.CloudUrl, local.ServerStatus);
                    // The server's stored address is read back through DataManager, so the check
                    // is against the server rather than the page.
                    Assert.Equal(local.CloudUrl, Globals.CurrentSession.DataManager.Do(x => x.GetCloudServiceUrl()));

                    // The connection test is asynchronous, and only the prefix of its status text
                    // is checked.
                    var status = connector.CloudStatusPageViewModel.TestCloudConnectionAsync();
                    MainWindowSession.WaitFor(() => status.IsCompleted);
                    Assert.StartsWith("Connected", status.Result);

                    // Unregistering clears the stored address on the server, so it reads back as
                    // null.
                    local.UnRegisterServerCommand.Execute(null);
                    Assert.False(local.IsRegistered);
                    Assert.Null(Globals.CurrentSession.DataManager.Do(x => x.GetCloudServiceUrl()));
                }
            }
            finally
            {
                // The listener is stopped even when an assertion fails, so its port is freed.
                cloud.Stop();
            }
        }

        [Fact]
        public void The_cloud_connector_opened_without_an_edit_is_not_changed_and_offers_no_Apply()
        {
            using (new MainWindowSession(_host.Port))
            {
                MainWindowSession.AnswerDialogs(Utils.ShowCloudConnector, form =>
                {
                    var dialog = (CloudConnectorDialogViewModel)MainWindowSession.Find<CloudConnectorView>(form).ViewModel;
                    // After the load completes, DoEvents lets the view update the Apply button
                    // from the unchanged state before it is checked.
                    MainWindowSession.WaitFor(() => ((CloudConnectorViewModel)dialog.MultiPageViewModel).LoadTask().IsCompleted);
                    Application.DoEvents();

                    Assert.False(dialog.IsChanged);
                    Assert.False(MainWindowSession.Find<GarvanexSimpleButton>(form, x => x.Name == "_apply").Enabled);
                });
            }
        }

        [Fact]
        public void The_address_changed_on_the_connection_page_is_saved_by_Apply_and_OK_and_shown_on_the_other_pages()
        {
            var cloud = new TcpListener(IPAddress.Loopback, 0);
            cloud.Start();
            var url = "http://127.0.0.1:" + ((IPEndPoint)cloud.LocalEndpoint).Port + "/";
            // Walks from the dialog's view to its view model, then to the multi-page
            // CloudConnectorViewModel that holds the pages.
            CloudConnectorViewModel Connector(Form form) => (CloudConnectorViewModel)((CloudConnectorDialogViewModel)MainWindowSession.Find<CloudConnectorView>(form).ViewModel).MultiPageViewModel;
            void Type(Form form, string text)
            {
                // Switching to page 1 and pumping messages puts the _cloudUrl box on screen before
                // Find searches for it.
                Connector(form).ActivePageIndex = 1;
                Application.DoEvents();
                MainWindowSession.Find<TextBox>(form, x => x.Name == "_cloudUrl").Text = text;
            }
            void Click(Form form, string name) => MainWindowSession.Find<GarvanexSimpleButton>(form, x => x.Name == name).PerformClick();

            try
            {
                using (new MainWindowSession(_host.Port))
                {
                    MainWindowSession.AnswerDialogs(Utils.ShowCloudConnector, form =>
                    {
                        MainWindowSession.WaitFor(() => Connector(form).LoadTask().IsCompleted);
                        Type(form, url);
                        // Apply saves while the dialog stays open, so the server value and the
                        // other pages can be checked inside the same callback.
                        Click(form, "_apply");

                        Assert.Equal(url, Globals.CurrentSession.DataManager.Do(x => x.GetCloudServiceUrl()));
                        MainWindowSession.WaitFor(() => Connector(form).LocalServerSettingsPageViewModel.ServerStatus == "Registered at " + url);
                        var status = Connector(form).CloudStatusPageViewModel.TestCloudConnectionAsync();
                        MainWindowSession.WaitFor(() => status.IsCompleted);
                        Assert.StartsWith("Connected", status.Result);

                        // A second edit is saved by OK. The next opening of the dialog must load
                        // it as the current address, with nothing pending.
                        Type(form, url + "next/");
                        Click(form, "_okButton");
                    });
                    MainWindowSession.AnswerDialogs(Utils.ShowCloudConnector, form =>
                    {
                        // The page loads asynchronously, so the test waits until the address saved
                        // by OK appears.
                        MainWindowSession.WaitFor(() => Connector(form).ConnectionSettingsPageViewModel.CloudUrl == url + "next/");
                        Assert.False(Connector(form).ConnectionSettingsPageViewModel.IsChanged);
                    });
                }
            }
            finally
            {
                // The listener is stopped, and a session without the main window sends a setting
                // change with null for the cloud address. This keeps the shared server from
                // staying registered at a closed port for later tests.
                cloud.Stop();
                using (new MainWindowSession(_host.Port, false))
                {
                    var request = new UpdateRequest();
                    ConnectionSettingsPageViewModel.AddSettingChange(request, null);
                    Utils.UpdateObjects(new List<UpdateRequest> { request });
                }
            }
        }
    }
}
