using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using Garvanex.Data;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Views.Common.Login;
using Garvanex.Shell.Views.MainView;

[assembly: InternalsVisibleTo("Garvanex.Tests")]

namespace Garvanex.Shell
{
    /// <summary>
    ///     Starts the administration client: login, session, main window, and back to the login after a logout.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            // The language chosen in the settings takes effect from the next start on.
            Thread.CurrentThread.CurrentUICulture = CultureInfoConfiguration.GetUserPreferredCultureInfo();
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Globals captures the UI context when it is first touched, so the context is installed before that.
            WindowsFormsSynchronizationContext.AutoInstall = false;
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            Globals.ConsoleApplication = ConsoleApplication.Load(
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Garvanex"));

            while (true)
            {
                Session session;
                using (var login = new LoginView(Globals.ConsoleApplication.Settings))
                {
                    if (login.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }

                    session = login.Session;
                }

                if (!RunSession(session))
                {
                    return;
                }
            }
        }

        /// <summary>
        ///     Shows the main window of the session until it closes and ends the session; true when a logout
        ///     (CloseCurrentSession) asks for the login again, false when closing the window ends the program.
        /// </summary>
        internal static bool RunSession(Session session)
        {
            using (var form = CreateMainForm(session))
            {
                Application.Run(form);
            }

            // Under Mono, Application.Run leaves a plain context behind; Reset captures the context for the next
            // session, whose continuations must run on the UI thread.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            var showLogin = Globals.ShowLogin;
            Globals.Reset();
            return showLogin;
        }

        /// <summary>
        ///     Connects to the central server and opens a session; a refused login throws.
        /// </summary>
        internal static Session Connect(ConnectionArgs args) => new Session(GarvanexConnection.CreateConnection(args));

        /// <summary>
        ///     Makes the session current and builds the main window on a new <see cref="MainViewModel" />.
        /// </summary>
        internal static Form CreateMainForm(Session session)
        {
            Globals.CurrentSession = session;
            var sessionHandler = new Globals.UiSessionHandler(session);
            var mainViewModel = new MainViewModel();
            Globals.RegisterMainViewModel(mainViewModel);

            var form = new Form
            {
                Name = "MainFormView",
                Text = $"{session.UserTitle}@{session.Connection.Host}:{session.Connection.Port}",
                Size = new System.Drawing.Size(1280, 800),
                StartPosition = FormStartPosition.CenterScreen
            };
            form.Controls.Add(new MainView { Dock = DockStyle.Fill, ViewModel = mainViewModel });
            form.FormClosed += (sender, e) =>
            {
                Globals.RegisterMainViewModel(null);
                sessionHandler.Dispose();
            };
            return form;
        }
    }
}
