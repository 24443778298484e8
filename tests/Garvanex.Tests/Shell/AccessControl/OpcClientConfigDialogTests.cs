/*
 * Opens the OPC client configuration with id 18020 in its view's dialog, inside a logged-in
 * session without the main window, and drives its view model as a user would. It checks that the
 * host box shows the stored host and that a ProgId of whitespace fails validation. It then applies
 * a new ProgId, host and password and reloads the configuration from the config database to see
 * them stored. ApplyChanges comes before Close because the reload after the dialog is disposed
 * sees only what was applied.
 */
using System.Windows.Forms;
using CentralServer;
using Garvanex.Shell;
using Garvanex.Shell.Views.DetailViews.OpcClientConfig;
using Garvanex.Tests.Data;
using Xunit;

namespace Garvanex.Tests.Shell.AccessControl
{
    /// <summary>
    /// The seed OPC client configuration in the dialog its kind opens: the details page shows it, an
    /// empty OPC server id is refused, and a changed host and a new password are saved.
    /// </summary>
    public class OpcClientConfigDialogTests : IClassFixture<CentralServerHostFixture>
    {
        private readonly CentralServerHostFixture _host;

        public OpcClientConfigDialogTests(CentralServerHostFixture host)
        {
            _host = host;
        }

        [Fact]
        public void A_changed_host_and_password_are_saved_and_an_empty_prog_id_is_refused()
        {
            // With mainWindow: false the session logs in without building the main window; the
            // loads below read Globals.CurrentSession within this session.
            using (new MainWindowSession(_host.Port, mainWindow: false))
            {
                var config = Globals.CurrentSession.DataManager.LoadObjectEx<CentralServer.OpcClientConfig>(18020, DatabaseType.Config);
                using (var form = new Form())
                using (var view = MainWindowSession.ShowDialog<OpcClientConfigView>(form, config))
                {
                    var dialog = (OpcClientConfigViewModel)view.ViewModel;
                    Assert.Equal("127.0.0.1", ((Garvanex.Controls.UserControls.GarvanexTextBox)form.Controls.Find("_host", true)[0]).Edit.EditValue);
                    // The server id picker cannot run here, so the ServerId of 1 checked at the
                    // end comes from the stored configuration and not from a pick.
                    Assert.False(dialog.SelectServerIdCommand.CanExecute(null));

                    // A single space counts as empty, so Validate refuses it.
                    dialog.ProgId = " ";
                    Assert.False(dialog.Validate());
                    dialog.ProgId = "Simulation.OpcServer.2";
                    dialog.Host = "opc-host";
                    dialog.PasswordBlock.IsPasswordSet.Value = true;
                    dialog.PasswordBlock.Password1.Value = "secret";
                    Assert.True(dialog.Validate());
                    Assert.True(dialog.ApplyChanges(false));
                    dialog.Close(false);
                }

                var saved = Globals.CurrentSession.DataManager.LoadObjectEx<CentralServer.OpcClientConfig>(18020, DatabaseType.Config);
                Assert.Equal("opc-host", saved.Host);
                Assert.Equal("Simulation.OpcServer.2", saved.ProgId);
                Assert.True(saved.IsPasswordSet);
                Assert.Equal(1, saved.ServerId);
            }
        }
    }
}
