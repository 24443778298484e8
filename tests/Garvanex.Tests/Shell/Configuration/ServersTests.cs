/*
 * Drives the administration client's Servers table and server dialog against the central server
 * that the class fixture hosts on its port. Each dialog test opens a MainWindowSession on that
 * port and reaches the view models through the views it shows. It then checks what the view models
 * loaded, or what an OK click left behind. The last test opens no session: it only round-trips a
 * connection string through DbConnectionStringBuilder.
 */
using System;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Utils.Win;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Garvanex.Controls.UserControls;
using Garvanex.Shell;
using Garvanex.Shell.Views;
using Garvanex.Shell.Views.DetailViews;
using Garvanex.Shell.Views.DetailViews.Server;
using Garvanex.Shell.Views.DetailViews.Server.ExternalAudit;
using Garvanex.Shell.Views.TableViews.Configuration.Servers;
using Garvanex.Tests.Data;
using Xunit;

namespace Garvanex.Tests.Shell.Configuration
{
    /// <summary>
    /// The Servers table and the server dialog, against the central-server stand-in.
    /// </summary>
    public class ServersTests : IClassFixture<CentralServerHostFixture>
    {
        /// <summary>
        /// xUnit's IClassFixture gives every test of this class the same fixture instance, so data
        /// one test writes to the hosted server is still there for the tests that run after it.
        /// </summary>
        private readonly CentralServerHostFixture _host;

        public ServersTests(CentralServerHostFixture host)
        {
            _host = host;
        }

        [Fact]
        public void The_servers_table_lists_the_seed_server_whose_dialog_loads_every_server_page()
        {
            using (var client = new MainWindowSession(_host.Port))
            {
                // Single fails unless the table holds exactly one server. Any server added to the
                // hosted data would break this line, not only the title and host check below.
                var item = client.ShowTable<ServersTableViewModel>(ViewType.Servers).Items.Single();
                Assert.Equal(("Central server", "127.0.0.1"), (item.Title, item.Host));

                using (var form = new Form())
                using (var view = MainWindowSession.ShowDialog<ServerView>(form, item.CsObject))
                {
                    // Only the values of PageViewModelInfos are used. The first check needs a
                    // Storage page among them. The second needs every page's view model to report
                    // IsLoaded, and it names the failing page type in its message.
                    var pages = ((ServerViewModel)view.ViewModel).PageViewModelInfos.Values;
                    Assert.Contains(pages, x => x.PageViewType == PageViewType.Storage);
                    Assert.All(pages, x => Assert.True(((ICSObjectPageViewModel)x.ViewModel).IsLoaded, x.PageViewType.ToString()));
                }
            }
        }

        [Fact]
        public void PostgreSql_picked_in_the_external_audit_database_dialog_shows_its_connection_fields_and_is_kept()
        {
            // mainWindow: false opens the session without its main form. This test only needs
            // Globals.CurrentSession, to load the server object and to back the dialog.
            using (new MainWindowSession(_host.Port, mainWindow: false))
            {
                var page = new ExternalAuditViewModel();
                // Loads the server with id 1 from the Config database and hands it to the page.
                // Load must come before ConfigureCommand, which opens the database dialog for that
                // loaded server.
                page.Load(Globals.CurrentSession.DataManager.LoadObjectEx<CentralServer.Server>(1, CentralServer.DatabaseType.Config), null);
                // AnswerDialogs runs the command and passes the dialog form it shows to the
                // lambda. The assertions after this call check what the OK click left on the page.
                MainWindowSession.AnswerDialogs(() => page.ConfigureCommand.Execute(null), form =>
                {
                    // A click on the kind's drop-down glyph, then on PostgreSql in its list.
                    var edit = MainWindowSession.Find<LookUpEdit>(form);
                    // OnClick is protected on Control, so reflection raises it on the Label tagged
                    // with an EditorButton, which is the drop-down glyph. This opens the editor's
                    // popup the way a mouse click would.
                    typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(MainWindowSession.Find<Label>(edit, x => x.Tag is EditorButton), new object[] { EventArgs.Empty });
                    // The list is looked up inside the popup window, reached through
                    // IPopupControl. It is read only after the click above has opened that window.
                    var list = MainWindowSession.Find<ListBox>(((IPopupControl)edit).PopupWindow);
                    list.SelectedIndex = list.FindStringExact("PostgreSql");
                    edit.ClosePopup();

                    var connection = MainWindowSession.Find<PostgresConnectionView>(form);
                    Assert.NotNull(connection);
                    foreach (var (name, text) in new[] { ("_host", "db.local"), ("_username", "auditor") })
                    {
                        // Each box is found by control name under the connection view and filled
                        // through its mask box. DoValidate then makes the editor validate and post
                        // that text, as leaving the box would.
                        var box = MainWindowSession.Find<GarvanexTextBox>(connection, x => x.Name == name);
                        box.TextEdit.MaskBox.Text = text;
                        box.TextEdit.DoValidate();
                    }

                    // The header shows the title, the footer its buttons.
                    var footer = MainWindowSession.Find<DialogViewFooterControl>(form);
                    // A header of zero height, or a footer cut off above the bottom of its OK
                    // button, fails here before OK is pressed.
                    Assert.True(MainWindowSession.Find<GarvanexViewHeaderControl>(form).Height > 0 && footer.Height >= footer.OkButton.Bottom);
                    footer.OkButton.PerformClick();
                });

                Assert.Equal(DatabaseType.PostgreSql, page.DatabaseType);
                // ConnectionData is only checked for containing the typed host, not for any exact
                // format.
                Assert.Contains("db.local", page.ConnectionData);
            }
        }

        [Fact]
        public void A_PostgreSql_password_with_a_semicolon_reaches_the_connection_string_whole()
        {
            // The semicolon separates pairs in a connection string. GetConnectionString must
            // therefore quote or escape this password, or the parser below would cut it at the
            // semicolon.
            var connection = new PostgresConnectionViewModel { Host = "db.local", Username = "auditor", Password = "audit;2024" };
            var parsed = new DbConnectionStringBuilder { ConnectionString = connection.GetConnectionString() };
            Assert.Equal("audit;2024", parsed["Password"]);
        }
    }
}
