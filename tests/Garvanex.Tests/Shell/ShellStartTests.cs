/*
 * Starts the administration client against the fixture's central server the way the program does.
 * A LoginView logs in, Program.CreateMainForm or Program.RunSession builds the main window from
 * the resulting session, and Globals.CloseCurrentSession ends it. xUnit makes a new class instance
 * per test, so each test loads a fresh ConsoleApplication from its own temp folder. Its settings
 * point at the fixture's port with user admin. Tests that open a main form close the session,
 * dispose the form and call Globals.Reset in finally, because Globals holds static state that
 * later tests reuse.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Garvanex.Controls.NavBar;
using Garvanex.Controls.NavBar.NavigationTree;
using Garvanex.Shell;
using Garvanex.Shell.Views;
using Garvanex.Shell.Views.Common.Login;
using Garvanex.Shell.Views.MainView;
using Garvanex.Tests.Data;
using Xunit;

namespace Garvanex.Tests.Shell
{
    /// <summary>
    /// The start of the administration client against the central-server stand-in: the login dialog, the main
    /// window it opens, and the way back to the login.
    /// </summary>
    public class ShellStartTests : IClassFixture<CentralServerHostFixture>
    {
        private readonly CentralServerHostFixture _host;

        public ShellStartTests(CentralServerHostFixture host)
        {
            _host = host;
            // A new Guid per instance gives every test its own settings folder, so settings saved
            // by one test never reach another.
            Globals.ConsoleApplication = ConsoleApplication.Load(Path.Combine(Path.GetTempPath(), "garvanex-shell-tests-" + Guid.NewGuid().ToString("N")));
            var settings = Globals.ConsoleApplication.Settings;
            settings.Host = "127.0.0.1";
            settings.Port = _host.Port;
            settings.UserName = "admin";
        }

        private static LoginView LogIn(string password)
        {
            var login = new LoginView(Globals.ConsoleApplication.Settings);
            // The Password box is found by control name among all descendants; Single throws
            // unless there is exactly one.
            login.Controls.Find("Password", true).Single().Text = password;
            // LogIn completes before it returns, so DialogResult, Session and the Error text can
            // be checked at once.
            login.LogIn();
            return login;
        }

        [Fact]
        public void The_seed_user_opens_the_main_window_and_logging_out_asks_for_the_login_again()
        {
            using (var login = LogIn("admin"))
            {
                Assert.Equal(DialogResult.OK, login.DialogResult);
                // The form is built from the logged-in session but only loads once it is shown and
                // messages are pumped.
                var form = Program.CreateMainForm(login.Session);
                try
                {
                    form.Show();
                    Application.DoEvents();

                    // The shown form is registered in Application.OpenForms under the name
                    // MainFormView.
                    Assert.Same(form, Application.OpenForms["MainFormView"]);
                    Assert.Single(form.Controls.Find("_navigationTreeView", true).OfType<NavigationTreeView>());
                    var mainViewModel = Globals.GetMainView().MainViewModel;
                    Assert.Equal("Administrator", mainViewModel.UserDisplayName);
                    Assert.NotEmpty(mainViewModel.NavBarGroups);

                    // Closing the session disposes the main form and sets ShowLogin, which asks
                    // for the login again.
                    Globals.CloseCurrentSession();

                    Assert.True(form.IsDisposed);
                    Assert.True(Globals.ShowLogin);
                }
                finally
                {
                    // Dispose is repeated in finally so a failing assert still releases the form;
                    // disposing a Form twice is harmless.
                    form.Dispose();
                    Globals.Reset();
                }
            }
        }

        [Fact]
        public void Pinned_events_and_actions_stay_hidden_where_the_licence_hides_their_group()
        {
            // Pinned before login. Events and Actions must stay hidden because the licence hides
            // their group, while Devices is still shown.
            Globals.ConsoleApplication.Settings.NavigationTreeConfiguration = new NavigationTreeConfiguration { PinnedItems = { "Events", "Actions", "Devices" } };
            using (var login = LogIn("admin"))
            {
                var form = Program.CreateMainForm(login.Session);
                try
                {
                    form.Show();
                    Application.DoEvents();

                    var tree = form.Controls.Find("_navigationTreeView", true).OfType<NavigationTreeView>().Single().Controls.OfType<TreeView>().Single();
                    // A recursive local function that flattens the tree depth first, so nodes at
                    // every level are checked.
                    IEnumerable<TreeNode> All(TreeNodeCollection nodes) => nodes.Cast<TreeNode>().SelectMany(x => new[] { x }.Concat(All(x.Nodes)));
                    var shown = All(tree.Nodes).Select(x => x.Tag).OfType<INavBarItem>().Select(x => x.Value).ToList();
                    // The first root node's children are the pinned items actually shown, and only
                    // Devices remains among them.
                    Assert.Equal(new object[] { ViewType.Devices }, tree.Nodes[0].Nodes.Cast<TreeNode>().Select(x => ((INavBarItem)x.Tag).Value));
                    Assert.DoesNotContain(ViewType.Events, shown);
                    Assert.DoesNotContain(ViewType.Actions, shown);
                }
                finally
                {
                    Globals.CloseCurrentSession();
                    form.Dispose();
                    Globals.Reset();
                }
            }
        }

        [Fact]
        public void After_a_logout_the_next_session_runs_its_continuations_on_the_ui_thread()
        {
            using (var login = LogIn("admin"))
            using (var logout = new System.Windows.Forms.Timer { Interval = 100 })
            {
                // The user logs out of the main window that the program runs.
                logout.Tick += (s, e) => { logout.Stop(); Globals.CloseCurrentSession(); };
                // The timer ticks on the UI thread inside the message loop that RunSession runs;
                // its logout after 100 ms is what ends that run.
                logout.Start();

                Assert.True(Program.RunSession(login.Session));
            }

            int? ranOn = null;
            // The action is posted from a thread-pool thread, yet after the logout it must still
            // run on this test's thread.
            Task.Run(() => ScheduledAction.PostOnce(() => ranOn = Thread.CurrentThread.ManagedThreadId)).Wait();
            MainWindowSession.WaitFor(() => ranOn != null);

            Assert.Equal(Thread.CurrentThread.ManagedThreadId, ranOn);
        }

        [Fact]
        public void A_wrong_password_shows_the_error_and_stays_on_the_login()
        {
            using (var login = LogIn("wrong"))
            {
                // A failed login leaves DialogResult at None, creates no session and fills the
                // Error control.
                Assert.Equal(DialogResult.None, login.DialogResult);
                Assert.Null(login.Session);
                Assert.False(string.IsNullOrEmpty(login.Controls.Find("Error", true).Single().Text));
            }
        }
    }
}
